using UnityEngine;

public class ConsoleView : MonoBehaviour
{
		private static string infoStr = string.Empty;
		// Use this for initialization
		void Start ()
		{

		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Text shown in the top-left corner until replaced.
		/// </summary>
		public static void show (string info)
		{
				infoStr = info;
		}

		void OnGUI ()
		{
				GUI.Label (new Rect (0, 0, 500, 30), infoStr);
		}
}
