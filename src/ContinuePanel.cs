/*
 * Popup that lets the player resume a saved board (OK: Slots.load then init) or discard it
 * (Cancel: delete "slots", then init fresh); both clear HUD's popup flag and log the choice.
 */
using UnityEngine;

public class ContinuePanel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		HUD.instance.isAnyPopup = true;
		TrackData.instance.logEvt("C_Continue");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void onCancel(){
		HUD.instance.isAnyPopup = false;
		SaveData.removeKey("slots");
		Slots.instance.init();
		TrackData.instance.logEvt("C_Cancel");
		Destroy(gameObject);
	}
	
	private void onOK(){
		HUD.instance.isAnyPopup = false;
		Slots.instance.load();
		Slots.instance.init();
		TrackData.instance.logEvt("C_OK");
		Destroy(gameObject);
	}
}
