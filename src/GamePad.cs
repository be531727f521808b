/*
 * Turns touches into handler calls. Each touch casts a ray up to 100 units, and the name of the
 * hit object's parent picks the handler, so hit colliders need a parent. Holding a touch on a
 * joystick side calls leftdHandler or rightdHandler every frame. btnJ calls jumpdHandler only on
 * Began. A held touch that hits nothing, or a touch ending on either joystick side, calls
 * idleHandler. Each handler must be assigned before touches arrive, since they are called
 * directly.
 */
using UnityEngine;

public class GamePad : MonoBehaviour
{
		public delegate void btnDownHandler ();
		/// <summary>
		/// 左按钮
		/// </summary>
		public GamePadBtn btnLeft;

		/// <summary>
		/// 右按钮
		/// </summary>
		public GamePadBtn btnRight;

		/// <summary>
		/// 按钮J
		/// </summary>
		public GamePadBtn btnJ;

		/// <summary>
		/// 按钮K
		/// </summary>
		public GamePadBtn btnK;

		/// <summary>
		/// 左按钮被按下时调用的事件，可用作角色左移
		/// </summary>
		public btnDownHandler leftdHandler;

		/// <summary>
		/// 右按钮被按下时调用的事件，可用作角色右移
		/// </summary>
		public btnDownHandler rightdHandler;

		/// <summary>
		/// 按钮（J）按下时调用的事件
		/// </summary>
		public btnDownHandler jumpdHandler;

		
		/// <summary>
		/// Called when a held touch hits no collider or a joystick touch ends; it can serve to stop
		/// movement.
		/// </summary>
		public btnDownHandler idleHandler;
	
		private bool isLeftDown;

		private string debugInfo;

	
		// Use this for initialization
		void Start ()
		{
				
		}
		
		void OnGUI ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
				foreach (Touch touch in Input.touches) {
						if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
								Ray touchRay = Camera.main.ScreenPointToRay (touch.position);
								RaycastHit ht;
								
								if (Physics.Raycast (touchRay, out ht, 100f)) {
										if (ht.transform.parent.name == "JoystickLeft") {
												leftdHandler ();
										}
										if (ht.transform.parent.name == "JoystickRight") {
												rightdHandler ();
										}
										// Only the first frame of a btnJ touch fires, so holding
										// it jumps once.
										if (touch.phase == TouchPhase.Began) {
												if (ht.transform.parent.name == "btnJ") {
														
														jumpdHandler ();
												}
										}
								} else {
										idleHandler();
								}
						} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
								Ray touchRay = Camera.main.ScreenPointToRay (touch.position);
								RaycastHit ht;
                                
								if (Physics.Raycast (touchRay, out ht, 100f)) {
										if (ht.transform.parent.name == "JoystickLeft" || ht.transform.parent.name == "JoystickRight") {
												idleHandler();
										}
								}
						}
				}
		}
}
