/*
 * Holds the screen scaling and touch state for other scripts. Awake picks a factor that maps the
 * real screen width to 540 units on a 3:4 screen or 480 otherwise, and derives the corrected size
 * and how far the corrected height goes past 720. Each call to SettingTouchPosition moves
 * TouchState 0 or 3 to 1 on a press, 1 to 2 while held, 1 or 2 to 3 on release, and 3 to 0. It
 * stores the touch point in corrected units. GetTouchStateNotStateUpdate works out the same values
 * into its ref arguments and does not change the stored fields.
 */
using UnityEngine;

namespace FieldAndBattle
{
	public class PositionData : MonoBehaviour
	{
		public float TouchPositionX;
		[HideInInspector]
		public float TouchPositionY;
		[HideInInspector]
		public int CorrectionedScreenWidth;
		[HideInInspector]
		public int CorrectionedScreenHeight;
		[HideInInspector]
		public float DirrectionCorrectionHeight;
		[HideInInspector]
		public float ScreenCorrection;

		[HideInInspector]
		public int TouchState;
		[HideInInspector]
		public int TouchGuard;
		
		private void Awake()
		{
			Init();
		}
		/// <summary>
		/// インスタンス化
		/// </summary>
		private void Init()
		{
			//リサイズ
			if (Screen.width / 3 == Screen.height / 4) {
				ScreenCorrection = 540.0f / Screen.width;
			} else {
				ScreenCorrection = 480.0f / Screen.width;
			}
			CorrectionedScreenWidth = (int)(Screen.width * ScreenCorrection);
			CorrectionedScreenHeight = (int)(Screen.height * ScreenCorrection);
			DirrectionCorrectionHeight = CorrectionedScreenHeight - 720.0f;
		}
		
		/// <summary>
		/// getTouchState is only written when the state changes; while held in state 2, or idle in
		/// 0, the caller's value is left as it was.
		/// </summary>
		public void GetTouchStateNotStateUpdate(ref int getTouchState, ref float PositionX, ref float PositionY) {
			
			//リサイズ後のマウス位置
			PositionX = TouchPositionX;
			PositionY = TouchPositionY;
			
			// On the release step conversion is skipped, because the stored position is already
			// corrected and would otherwise be scaled twice.
			int ConversNow = 1;
			
			if (Input.GetMouseButton(0) && TouchGuard == 0) {
				if (TouchState == 0 || TouchState == 3) {
					getTouchState = 1;
				} else if (TouchState == 1) {
					getTouchState = 2;
				}
				PositionX = Input.mousePosition.x;
				// Mouse y counts up from the bottom; subtracting from the height makes y count
				// down from the top.
				PositionY = Screen.height - Input.mousePosition.y;
				
			} else if (TouchState == 2 || TouchState == 1) {
				getTouchState = 3;
				ConversNow = 0;
			} else if (TouchState == 3) {
				getTouchState = 0;
				PositionX = -5000;
				PositionY = -5000;
			} else if (TouchState == 0) {
				// The -5000 placeholder is also scaled and shifted below, so the result is not
				// exactly -5000.
				PositionX = -5000;
				PositionY = -5000;
			}
			if (ConversNow == 1) {
				//リサイズ後のマウス位置
				PositionX = PositionX * ScreenCorrection;
				PositionY = PositionY * ScreenCorrection;
				
				//左によっている分の減算
				if (Screen.width / 3 == Screen.height / 4) {
					// On 3:4 screens x drops by 30; on other screens y drops by the extra height,
					// e.g. 133 on 720x1280.
					PositionX = PositionX - 30;
				} else {
					PositionY = PositionY - DirrectionCorrectionHeight;
				}
			}
		}// public void getTouchStateNotStateUpdate() {
		
		public void SettingTouchPosition() {

			int ConversNow = 1;
			
			if (Input.GetMouseButton(0) && TouchGuard == 0)
			{
				if (TouchState == 0 || TouchState == 3)
				{
					TouchState = 1;
				}
				else if( TouchState == 1)
				{
					TouchState = 2;
				}
				//ここでVector3のマウスポジションが取れるようにする。
				TouchPositionX = Input.mousePosition.x;
				// Stored top-down like the read-only version, then scaled below.
				TouchPositionY = Screen.height - Input.mousePosition.y;
				
			} else if( TouchState == 2 || TouchState == 1)
			{
				TouchState = 3;
				ConversNow = 0;
			}else if( TouchState == 3)
			{
				TouchState = 0;
				TouchPositionX = -5000;
				TouchPositionY = -5000;
			}else if( TouchState == 0)
			{
				TouchPositionX = -5000;
				TouchPositionY = -5000;
			}
			if( ConversNow == 1)
			{
				//		ここから画面修正


				TouchPositionX *= ScreenCorrection;
				TouchPositionY *= ScreenCorrection;

				//左によっている分の減算
				if( Screen.width/3 == Screen.height/4 ){
				   TouchPositionX-=30;
				}else{
					TouchPositionY -= DirrectionCorrectionHeight;
				}
			}
		}//public void SettingTouchPosition() {
		
		/* ========== ここからpublic ========== */
		/// <summary>
		/// Y座標の変更をする。
		/// </summary>
		public void ConversionPosition(ref float positionX, ref float positionY)
		{
			// Only y is negated; positionX is left as it was.
			positionY = positionY * -1.0f;
		}//
		/// <summary>
		/// Unityとj座標係数があうぶんの修正をする
		/// </summary>
		public void ConversionPositionFromUnity(ref float positionX, ref float positionY, Vector3 basePosition)
		{
			// Copies x and the negated y from a Unity position.
			positionX = basePosition.x;
			positionY = basePosition.y * -1.0f;
		}//
	}
}
