/*
 * Start menu. Awake initialises SaveData before Start reads from it. When no TotalTime object
 * exists yet, Start runs one-time setup: tracking, the TotalTime and SoundMgr objects, music, the
 * saved totalCount, a login after 0.5 s, and the Chartboost prefab. Otherwise it resets the time
 * and reports it. It then shows the saved best score and level and the mute icon. The remaining
 * methods load the game scene, open the help or status panel, show leaderboards or achievements,
 * or toggle mute, each logging a tracking event.
 */
using UnityEngine;

public class SceneStartMain : MonoBehaviour
{
	public tk2dTextMesh maxScoreTxt;
	
	public tk2dTextMesh maxLvTxt;
	
	public tk2dSprite muteIcon;

	public GameObject chartboostPrb;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		SaveData.init();
	}
	
	// Use this for initialization
	void Start ()
	{
		AchievementMgr.instance.init();
		
		// After a successful login, reportTTime sends TotalTime.instance.secondTime to the
		// achievement service and to tracking.
		AchievementMgr.instance.loginSuccess = reportTTime;
		
        // An existing GameObject named TotalTime marks that the one-time setup has already run.
        if(GameObject.Find("TotalTime")==null){
		    TrackData.instance.init();
		
		    GameObject time = new GameObject("TotalTime");
		    time.AddComponent<TotalTime>();
	        
		    GameObject music = new GameObject("SoundMgr");
		    SoundMgr mgr = music.AddComponent<SoundMgr>();
		    mgr.init(5);
			
			SoundMgr.instance.playBgm("bgm1",true,1);
	        
	        GData.totalCount = SaveData.getInt("totalCount");
		
			//增加一个延迟，因为ios登陆的时候，要弹出一个授权的界面
			Invoke("delayLogin",0.5f);
			
			Instantiate(chartboostPrb);
		
		}else{
			TotalTime.instance.initTime();
			reportTTime();
		}
		
		maxScoreTxt.text = SaveData.getInt("maxScore")+string.Empty;
		maxScoreTxt.Commit();
		
		maxLvTxt.text = SaveData.getInt("maxLv")+string.Empty;
		maxLvTxt.Commit();
		
		if(SoundMgr.instance.isMute()){
			muteIcon.SetSprite("muteOn");
		}else{
			muteIcon.SetSprite("muteOff");
		}
	}
	
	void reportTTime(){
		//report time to game center google play
		AchievementMgr.instance.totalTimeReport(TotalTime.instance.secondTime);
		//上报群统计论坛你，时长上报，就是为了在群游戏论坛界面，按时长排名
		TrackData.instance.setLv(TotalTime.instance.secondTime);
	}
	
	void delayLogin(){
		AchievementMgr.instance.login(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void gotoGameScene(){
		Application.LoadLevel("block");
		
		// TT_START is logged only while the saved isNewUser value is 0.
		if(SaveData.getInt("isNewUser") == 0){
			TrackData.instance.logEvt("TT_START");
		}
		
		ChartboostSDK.Chartboost.setShouldRequestInterstitialsInFirstSession(false);
	}
	
	void showHelpPanel(){
		Object prefab = Resources.Load ("HowToPlay") as GameObject;

		GameObject obj = Instantiate (prefab) as GameObject;
		obj.transform.position = new Vector3(0,0,-5);
		
		TrackData.instance.logEvt("btnHelp");
	}
	
	void showStatusPanel(){
		Object prefab = Resources.Load ("StatusPanel") as GameObject;

		GameObject obj = Instantiate (prefab) as GameObject;
		obj.transform.position = new Vector3(0,0,-5);
		
		TrackData.instance.logEvt("btnStatus");
	}
	
	void showLeaderboard(){
		AchievementMgr.instance.showLeaderboardUI();
		TrackData.instance.logEvt("btnLeaderboard");
	}
	
	void showAchievement(){
		AchievementMgr.instance.showAchievementsUI();
		TrackData.instance.logEvt("btnAchievement");
	}
	
	void onToggleBgm(){
		TrackData.instance.logEvt("btnMute");
		if(SoundMgr.instance.isMute()){
			muteIcon.SetSprite("muteOff");
			SoundMgr.instance.mute(false);
		}
		else{
			SoundMgr.instance.mute(true);
			muteIcon.SetSprite("muteOn");
		}
	}
}
