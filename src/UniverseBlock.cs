using UnityEngine;

public class UniverseBlock : Block {

	int colorIndex;

	string[] sptNameAry = {"blockred" , "blockgreen" , "blockblue" , "blockyellow" , "blockpurple" , "blockorange" , "blockcyan"};

	// Use this for initialization
	void Start () {
		// Swaps the sprite every 0.1 s, starting 0.1 s after Start.
		InvokeRepeating("repeatChangeColor", 0.1f, 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void repeatChangeColor() {
		tk2dSprite spr = GetComponent<tk2dSprite>();
		// Only the first five names are used.
		spr.SetSprite(sptNameAry[colorIndex++ % 5]);
	}
}
