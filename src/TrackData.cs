/*
 * Forwards gameplay analytics to the DC agent: level begin, complete and fail, plus named events.
 * The instance getter builds its own GameObject on first access; Start keeps it across scene loads
 * and initialises the agent with a channel name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackData : MonoBehaviour {

	private static TrackData _instance;
	
	public static TrackData instance {
		get {
			if(_instance == null) {
				_instance = new GameObject ("TrackData").AddComponent<TrackData>();
			}
			
			return _instance;
		}
	}
	
	public void init(){
		
	}
	
	void Start () {	
		DontDestroyOnLoad(gameObject);
		
		DCAgent.setReportMode(DCReportMode.DC_DEFAULT);
		DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DC_APP_ID", "GooglePlay");
	}
	
	public void setLv(int ttime){
		
		// Integer division by 600: 1250 becomes level 2, 599 becomes 0.
		DCAccount.setLevel(ttime / 600);
	}
	
	public void lvBegin(int lv, string lvid){
		DCLevels.begin(lvid);
	}
	
	public void lvCom(string lvid){
		DCLevels.complete(lvid);
	}
	
	public void lvFail(string lvid, string reason){
		DCLevels.fail(lvid, reason);
	}
	
	public void logEvt(string evtName){
		DCEvent.onEvent(evtName);
	}
	
	public void logEvt(string evtName, Dictionary<string, string> dc){
		DCEvent.onEvent(evtName, dc);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
