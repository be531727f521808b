using UnityEngine;

public class StatusPanel : MonoBehaviour {
	public tk2dTextMesh ttcount;
	public tk2dTextMesh tttime;
	public tk2dTextMesh maxCombo;
	public tk2dTextMesh highScore;
	public tk2dTextMesh highLv;
	public tk2dTextMesh onceNum;

	// Use this for initialization
	void Start () {
		// Labels are filled once, when the panel opens.
		ttcount.text = GData.totalCount + "";
		ttcount.Commit();
		// Adds this session's seconds so far, so the total is current when the panel opens.
		TotalTime.instance.updateTime();
		tttime.text = TotalTime.instance.time;
		tttime.Commit();
		maxCombo.text = SaveData.getInt("maxCombo") + "";
		maxCombo.Commit();
		highScore.text = SaveData.getInt("maxScore") + "";
		highScore.Commit();
		highLv.text = SaveData.getInt("maxLv") + "";
		highLv.Commit();
		onceNum.text = SaveData.getInt("onceNum") + "";
		onceNum.Commit();
		// The banner stays up until closeThis hides it, so close the panel only through closeThis.
		ADMgr.instance.showBanner();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void closeThis() {
		ADMgr.instance.hideBanner();
		Destroy(gameObject);
	}
}
