/*
 * Declares one callback per input event, so a listener can take touch gestures, the mobile back
 * button and controller events without polling, receiving positions as Vector2 and durations as
 * float time.
 */
using UnityEngine;

namespace Rensaren
{
	/// <summary>Listener that ZDInputManager sends touch, back-key and controller events to.</summary>
	public interface ZDInputInterface
	{
		void InputTouchStart(Vector2 pos);
		void InputTouchEnd(Vector2 pos, float time);
		void InputTouchMove(Vector2 pos, Vector2 delta);
		void InputTouchCancel(Vector2 pos);
		void InputTouchTap(Vector2 pos);
		void InputTouchPinch(float delta);
		/// <summary>
		/// A flick comes with both a Vector2 vecLength and a single float pxLength, besides its
		/// position and time.
		/// </summary>
		void InputTouchFlick(Vector2 pos, Vector2 vecLength, float pxLength, float time);
		void InputButtonBackMobile();
		void InputCtrlConnectIn();
		void InputCtrlConnectOut();
		void InputCtrlStart(ZDInputManager.CtrlButton button);
		void InputCtrlEnd(ZDInputManager.CtrlButton button, float time);
		/// <summary>
		/// Unlike InputCtrlStart and InputCtrlEnd, this callback also carries a float level beside
		/// the time.
		/// </summary>
		void InputCtrlNow(ZDInputManager.CtrlButton button, float time, float level);
	}
}
