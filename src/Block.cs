using UnityEngine;
using System.Collections;

/// <summary>
/// One coloured block of the grid or of a falling piece; its type decides the sprite.
/// </summary>
public class Block : MonoBehaviour {
	public enum eType { A, B, C, D, E, F, G }

	static string[] sptNameAry = {"blockred", "blockyellow", "blockgreen", "blockblue", "blockpurple", "blockorange", "blockcyan"};

	private eType _type;

	public Slot slot;

	public bool isNeedClear;

	public eType type {
		get {
			return _type;
		}
		set {
			_type = value;
			GetComponent<tk2dSprite>().SetSprite(sptNameAry[(int)value]);
		}
	}

	/// <summary>
	/// Blinks the sprite three times over about half a second, then hands this block to callback.
	/// </summary>
	public void flash(System.Action<Block> callback) {
		StartCoroutine(flashAnima(callback));
	}

	IEnumerator flashAnima(System.Action<Block> callback) {
		tk2dSprite spr = GetComponent<tk2dSprite>();
		for (int i = 0; i < 3; i++) {
			spr.color = new Color(1, 1, 1, 0.2f);
			yield return new WaitForSeconds(0.08f);
			spr.color = new Color(1, 1, 1, 1);
			yield return new WaitForSeconds(0.08f);
		}
		callback(this);
	}

	public void toBlackColor() {
		GetComponent<tk2dSprite>().color = new Color(0.2f, 0.2f, 0.2f, 1);
	}
}
