using UnityEngine;

public class GamePadBtn : MonoBehaviour
{
		public tk2dSprite stateSpt;

		// Use this for initialization
		void Start ()
		{
		
		}

		public void tapedState ()
		{
				// Tinted half-transparent red while pressed.
				stateSpt.color = new Color (1, 0.5f, 0.5f, 0.5f);
		}

		public void normalState ()
		{

				stateSpt.color = new Color (1, 1, 1, 1);
		}

		// Update is called once per frame
		void Update ()
		{
		
		}
}
