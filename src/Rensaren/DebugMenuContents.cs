using UnityEngine;

namespace Rensaren
{
	/// <summary>One page of the debug menu; DebugMenu opens it by menuName and calls Debug() in each GUI pass.</summary>
	public abstract class DebugMenuContents : MonoBehaviour
	{
		public abstract string menuName { get; }

		public abstract void Debug();
		public virtual void OnStert() {}
		public virtual void OnEnd() {}

		/// <summary>x, y, width and height as fractions (0-1) of the screen, in pixels.</summary>
		protected Rect GetOffsetRect(float x, float y, float width, float height)
		{
			return new Rect(Screen.width * x, Screen.height * y, Screen.width * width, Screen.height * height);
		}
	}
}
