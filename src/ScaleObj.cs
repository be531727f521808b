//for offset background image in 3.5 inch screen
using UnityEngine;

public class ScaleObj : MonoBehaviour {
	
	public bool isOnlyScaleH;
	public bool isOffsetBottom = true;
	
	void Awake(){
		
		// 0.5625 is 9:16; on a 2:3 screen ratio is about 1.185, stretching height too unless
		// isOnlyScaleH.
		float defRatio = 0.5625f;
		float ratio = ((float)Screen.width/Screen.height)/defRatio;
		
		transform.localScale = new Vector3(ratio,isOnlyScaleH ? transform.localScale.y : ratio, 1);
		
		if(isOffsetBottom){
			//offset
			Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,0));
			// Shifts by the top edge's world y times the extra scale, so the stretched image keeps
			// the same edge.
			float offsetY = screenPos.y * (ratio-1);
			
			transform.Translate(new Vector3(0,offsetY,0));
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
