/*
 * Vertical bar that drains from full to empty over a set number of seconds by scaling bar's y,
 * then refills and runs again for 60 seconds. setValue sets the fill directly instead, clamped to
 * 0..1.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	public GameObject bar;
	float totalValue;
	float curValue;
	bool isStartUp;

	Vector3 trVc3;

	// Use this for initialization
	void Start () {
		trVc3 = new Vector3(1, 1, 1);
	}

	public void startUp(float sec) {
		bar.transform.localScale = new Vector3(1, 1, 1);
		totalValue = sec;
		curValue = totalValue;
		isStartUp = true;
	}

	public void setValue(float value) {
		if (value > 1) {
			value = 1;
		}
		if (value < 0) {
			value = 0;
		}
		bar.transform.localScale = new Vector3(1, value, 1);
	}

	// Update is called once per frame
	void Update () {
		if (isStartUp) {
			curValue -= Time.deltaTime;
			// Fraction left, e.g. startUp(10) after 4 seconds gives 0.6.
			float rate = curValue / totalValue;
			trVc3.y = rate;
			bar.transform.localScale = trVc3;
			
			if (curValue <= 0) {
				bar.transform.localScale = new Vector3(1, 0, 1);
				isStartUp = false;
				startUp(60);
				Debug.Log("completed");
			}
		}

	}
}
