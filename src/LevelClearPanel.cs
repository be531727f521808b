/*
 * Level-clear popup. showInfo writes the score and best combo, hides the continue button and
 * slides the panel down; when the slide ends, playParticle starts each particle system 0.2 seconds
 * apart and then shows the button again. startNextLevel marks the popup closed, moves it back
 * off-screen and builds the next level.
 */
using UnityEngine;
using System.Collections;

public class LevelClearPanel : MonoBehaviour {
	public tk2dTextMesh scoreTxt;
	public tk2dTextMesh comboTxt;

	public GameObject btn;
	public GameObject rateBtn;

	public ParticleSystem[] particles;


	// Use this for initialization
	void Start () {
		// The rate button appears only once secondTime reaches 600 and rateGame() has never stored
		// 1.
		if (TotalTime.instance.secondTime >= 600 && SaveData.getInt("rateGame") != 1) {	
			rateBtn.SetActive(true);
		}
		else {
			rateBtn.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void showInfo(int score, int maxCombo) {
		HUD.instance.isAnyPopup = true;
		scoreTxt.text = score + "";
		scoreTxt.Commit();
		comboTxt.text = maxCombo + "";
		comboTxt.Commit();
		btn.SetActive(false);

		iTween.MoveTo(gameObject, iTween.Hash("y", 0, "speed", 1000, "delay", 0.5f, "easeType", iTween.EaseType.easeOutBack, 
		                                      "oncomplete", "playParticle"));
		


		// No banner on every third level: level 6 gives 0, while level 4 gives 1 and shows one.
		if (Slots.instance.getLevel() % 3 != 0) {
			ADMgr.instance.showBanner();
		}

	}

	void playParticle() {
		// Interstitial only on levels 4, 8, 12 and so on.
		if (Slots.instance.getLevel() % 4 == 0) {
			ADMgr.instance.showInterstitial();
		}

		StartCoroutine(stepPlay());
	}

	IEnumerator stepPlay() {
		foreach (ParticleSystem pt in particles) {
			pt.Play();
			yield return new WaitForSeconds(0.2f);
		}
		
		btn.SetActive(true);
	}


	void rateGame () {
		Application.OpenURL("market://details?id=com.quanera.clearcan");
		// Stored so that Start keeps the rate button hidden on later panels.
		SaveData.setInt("rateGame", 1);
		rateBtn.SetActive(false);
	}

	void startNextLevel() {
		HUD.instance.isAnyPopup = false;
		transform.position = new Vector3(0, 706, -10);
		Slots.instance.createUniverseBlock();
		TrackData.instance.lvBegin(Slots.instance.getLevel(), Slots.instance.getLevel() + "");
		ADMgr.instance.hideBanner();
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

	}
}
