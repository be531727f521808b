/*
 * Logs each distinct character of the text asset once, after removing carriage returns, ASCII
 * letters, digits, spaces and newlines. Pressing Space plays the assigned particle system.
 */
using UnityEngine;
using System.Text.RegularExpressions;
public class ForBitmapFnt : MonoBehaviour
{

		public ParticleSystem ss;

		public TextAsset txt;

		// Use this for initialization
		void Start ()
		{
		string a = txt.text;
		string  str = string.Empty;
		//清除空白及换行符
		a = Regex.Replace(a, @"\r|[A-Z]|[a-z]|\d| ", string.Empty);
		
		Debug.Log(a);
		for (int i = 0; i < a.Length; i++){
			char b = a[i];
			if(b == ' ' || b == '\n'){
				continue;	
			}
			if(str.IndexOf(b) == -1){
				str += b;	
			}
		}
		
		Debug.Log(str);
		}

		// Update is called once per frame
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Space)) {
						ss.Play ();
				}
		}
}
