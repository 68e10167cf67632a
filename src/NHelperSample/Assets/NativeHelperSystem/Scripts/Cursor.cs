/*
 * Makes this object follow the mouse in world space at z 0 and fades its material alpha. Dragging
 * with the left button fades it in toward 1, while holding still or releasing fades it out toward
 * 0. IsEnable reports true while the button is held, moving or not, and false once it is released.
 */
using UnityEngine;

namespace Garvevik
{
	public class Cursor : MonoBehaviour
	{
		private const float ON_TIME  = 0.1f;
		private const float OFF_TIME = 0.2f;
		private const float CURSOR_Y = 15f;
	
		private float AlphaAim;
		private float Alpha;
		private float AlphaTimer;
		private bool enable;
		Vector3 currentPos;
	
		void Start ()
		{
			Alpha      = 0f;
			AlphaAim   = 0f;
			AlphaTimer = 0f;
			enable     = false;
		}
	
		// Update is called once per frame
		void Update ()
		{
			// ScreenToViewportPoint
			Vector3 mouse_pos = Input.mousePosition;
			Vector3 wPos = Camera.main.ScreenToWorldPoint (mouse_pos);
		
			//カーソルをドラッグしてきたら
			if (Input.GetMouseButton (0) && (currentPos.x != wPos.x || currentPos.y != wPos.y)) {
				On ();
				currentPos = wPos;
			} else if (Input.GetMouseButton (0)) {
				//カーソルをドラッグしないで押し込み続けたら
				Off ();
				//アイテムを掴んでいる状態
				enable = true;
			} else {
				//カーソルから指を離したら
				Off ();
			}
		
			SetPos (wPos);
		
			// Alphaの透明度的な速度を制御
			float delta = Time.deltaTime;
			// Each frame, Alpha closes delta/AlphaTimer of its remaining gap to AlphaAim. On or
			// Off resets the timer every frame, so holding still with delta 0.02 and OFF_TIME 0.2
			// cuts alpha by a tenth per frame: 1, then 0.9, then 0.81.
			if (AlphaTimer - delta > 0f) {
				if (AlphaTimer < 0f) {
					AlphaTimer = 0f;
					Alpha = AlphaAim;
				} else
					Alpha += ((AlphaAim - Alpha) * delta / AlphaTimer);
			
				AlphaTimer -= delta;
			} else {
				AlphaTimer = 0f;
				Alpha = AlphaAim;
			}
		
			Color rgb = GetComponent<Renderer> ().material.color;
			rgb.a = Alpha;
			GetComponent<Renderer> ().material.color = rgb;
		}
	
		void On ()
		{
			Vector3 mouse_pos = Input.mousePosition;
			SetPos (Camera.main.ScreenToWorldPoint (mouse_pos));
			if (Alpha < 0.5f)
				Alpha = 0.5f;
		
			AlphaAim = 1f;
			AlphaTimer = ON_TIME;
			enable = true;
		}
	
		void Off ()
		{
			AlphaAim = 0f;
			AlphaTimer = OFF_TIME;
			enable = false;
		}
	
		float GetAlpha ()
		{
			return Alpha;
		}
	
		void SetPos (Vector3 pos)
		{
			pos.z = 0f;
			transform.position = pos;
		}
	
		public bool IsEnable ()
		{
			return enable;
		}
	}
}
