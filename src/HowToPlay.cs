/*
 * Help panel whose button can be retargeted through setBtnMsg; closeThis destroys it.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour {
	public tk2dButton btn;

	void Start () {
		
	}

	void Update () {
	
	}

	void closeThis() {
		Destroy(gameObject);
	}

	public void setBtnMsg(GameObject obj, string msgName) {
		btn.targetObject = obj;
		btn.messageName = msgName;
	}
}
