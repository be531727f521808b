using UnityEngine;

public class GameOverPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Restarts the current game through the shared Slots instance.
	/// </summary>
	void GameOverHandler() {
		Slots.instance.restart();
	}

	// Update is called once per frame
	void Update () {
	
	}


}
