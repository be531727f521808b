/*
 * Singleton in-game HUD: instance is set in Awake and cleared in OnDestroy. It shows score, level,
 * clear progress, combos and new-record tips, and it runs the pause, level-clear and game-over
 * panels. The pause and game-over panels are shown and hidden by moving them on and off screen,
 * not by deactivating them. Pausing sets Time.timeScale to 0 and shows an ad banner; hidePauseObj
 * restores both.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
	
	public tk2dTextMesh scoreNum;
	
	public GameObject newScore;
	
	public tk2dTextMesh comboTxt;
	
	public tk2dTextMesh lvNum;
	
	public GameObject newLv;
	
	public tk2dTextMesh curClearNum;
	
	public LevelClearPanel lvClearPanel;
	
	public GameObject gameOverObj;
	
	public GameObject pauseObj; 
	
	public ProgressBar bar;
	//star particle
	public ParticleSystem particle;
	
	/// <summary>
	/// While set, showPausePanel does nothing, so the pause panel never covers another popup.
	/// </summary>
	public bool isAnyPopup;
	
	public static HUD instance;
	
	/// <summary>
	/// Makes the star particles play only once per level; showLvClear resets it.
	/// </summary>
	private bool particleOncePlay;
	
	void Awake(){
		instance = this;
		
		//1 init info
		
		scoreNum.text = "0";
		scoreNum.Commit();
		
		comboTxt.gameObject.SetActive(false);
		
		newScore.SetActive(false);
		newLv.SetActive(false);
		
	}

	void OnDestroy(){
		instance = null;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void continueGame(){
		hidePauseObj();
	}
	
	void OnApplicationPause(bool pause) {
		
		//统计
		showPausePanel();
		
		if(pause){
			TrackData.instance.lvFail(Slots.instance.getLevel()+string.Empty,"pause");
		}else{
			TrackData.instance.lvBegin(Slots.instance.getLevel(),Slots.instance.getLevel()+string.Empty);
		}
		
		// The board is saved only when the app is paused during a game that is ready and not over.
		if(pause && !GData.isGameOver && GData.isReady){
			Slots.instance.save();	
		}
	}

	public void hidePauseObj(){
		Time.timeScale = 1;
		ADMgr.instance.hideBanner();
		pauseObj.transform.position = new Vector3(1000,1000,pauseObj.transform.position.z);
	}
 
	public void showPausePanel(){
		
		if(! GData.isGameOver && ! isAnyPopup){
			ADMgr.instance.showBanner();
			Time.timeScale = 0;
			pauseObj.transform.position = new Vector3(0,0,pauseObj.transform.position.z);
		}
	}
	
	public void showLvClear(int score, int maxCombo){

		SoundMgr.instance.playEft("win",false,1,1);
		
		particleOncePlay = false;

		lvClearPanel.showInfo(score, maxCombo);
	}

	public GameObject loadPanel(string resPath, Vector3 vc3){
		Object prefab = Resources.Load (resPath) as GameObject;

		GameObject obj = Instantiate (prefab) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localPosition = vc3;
		
		return obj;
	}
	
	/// <summary>
	/// The new-level tip appears once num exceeds the saved maxLv, with 0 read as 1. For example,
	/// maxLv 0 and num 2 shows it. Once shown, it stays until a call passes needHideTip.
	/// </summary>
	public void updateLvNum(int num, bool needHideTip = false){
		if(! newLv.activeSelf){
			int max = SaveData.getInt("maxLv");
			if(max == 0){
				max = 1;	
			}
			if(num > max){
				newLv.SetActive(true);
			}
		}
		
		if(needHideTip){
			newLv.SetActive(false);
		}

		lvNum.text = num + string.Empty;
		lvNum.Commit();
	}
	
	public void updateClearNum(int cur,int amount){
		curClearNum.text =  cur+"/"+amount;
		curClearNum.Commit();
		
		// Progress fraction, e.g. 15 of 20 gives 0.75. Reaching 1 places and plays the star
		// particles once.
		float v = (float)cur/amount;
		bar.setValue(v);
		
		if(v >= 1 && ! particleOncePlay){
			particle.transform.position = new Vector3(bar.transform.position.x,-10,-11.11f);
			particle.Play();
			particleOncePlay = true;
		}
	}
	
	public void showGameOverObj(){
		iTween.MoveTo(gameOverObj,iTween.Hash("y",0,"speed",1000,"easeType",iTween.EaseType.easeOutBack,"oncomplete","showAD","oncompletetarget",this.gameObject));	
	}
	
	public void showAD(){
		ADMgr.instance.showInterstitial();
	}
	
	public void hideGameOverObj(){
		gameOverObj.transform.position = new Vector3(0,601.2708f,gameOverObj.transform.position.z);	
	}
	
	/// <summary>
	/// Works like updateLvNum against the saved maxScore, and plays a sound the moment the tip
	/// first appears.
	/// </summary>
	public void showScore(int score, bool needHideTip = false){
		//new score tip
		if(! newScore.activeSelf){
			int max = SaveData.getInt("maxScore");
			if(max == 0){
				max = 1;	
			}
			if(score > max){
				newScore.SetActive(true);
				
				SoundMgr.instance.playEft("newScore",false,1f,1f);
			}
		}
		
		if(needHideTip){
			newScore.SetActive(false);
		}
		
		scoreNum.text = score + string.Empty;
		scoreNum.Commit();
	}
	
	public void showCombo(int count){
		comboTxt.gameObject.SetActive(true);
		comboTxt.text = "COMBO "+count;
		comboTxt.Commit();
		
		// Scale grows 0.15 per combo step above 1, so COMBO 3 is drawn at 1.3.
		comboTxt.gameObject.transform.localScale = new Vector3((count-1)*0.15f+1,(count-1)*0.15f+1,(count-1)*0.15f+1);
		
		// The first combo starts a ping-pong tween and a 1.8 s hide. Later combos only restart the
		// timer, so tweens do not stack.
		if(! IsInvoking("hideComboTxt")){
			GameObject obj = comboTxt.gameObject;
			iTween.MoveFrom(obj,iTween.Hash("y",obj.transform.position.y-40,"speed",200,"looptype",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeInOutCirc));
			Invoke("hideComboTxt",1.8f);
		}else{
			CancelInvoke("hideComboTxt");
			Invoke("hideComboTxt",1.8f);
		}
	}
	
	void hideComboTxt(){
		iTween.Stop(comboTxt.gameObject);
		comboTxt.gameObject.SetActive(false);
		// Restores the text's y, which the stopped tween may have left displaced.
		comboTxt.gameObject.transform.position = new Vector3(comboTxt.gameObject.transform.position.x, 103.2563f, comboTxt.gameObject.transform.position.z);
	}
}
