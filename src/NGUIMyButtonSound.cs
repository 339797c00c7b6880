using UnityEngine;
using Rensaren;

/// <summary>
/// NGUIマイボタン音
/// </summary>
public class NGUIMyButtonSound : MonoBehaviour {

	public Trigger trigger;

	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	public enum Sound
	{
		/// <summary>
		/// None is -1 so that a newly added component stays silent until an index is chosen.
		/// </summary>
		None = -1,
		SE01,
		SE02,
		SE03,
		SE04,
		SE05,
		SE06,
	}

	public Sound seIndex = Sound.None;
	/// <summary>
	/// Raises the hover event.
	/// マウスホバー
	/// </summary>
	/// <param name="isOver">If set to <c>true</c> is over.</param>
	void OnHover (bool isOver) {
		if (enabled) {
			// And binds tighter than or, so each trigger pairs only with its own hover or press
			// state.
			if (isOver && trigger == Trigger.OnMouseOver ||
			   !isOver && trigger == Trigger.OnMouseOut) {
				PlaySound ();
			}
		}
	}
	/// <summary>
	/// Raises the press event.
	/// </summary>
	/// <param name="isPressed">If set to <c>true</c> is pressed.</param>
	void OnPress (bool isPressed) {
		if (enabled) {
			if (isPressed && trigger == Trigger.OnPress ||
			   !isPressed && trigger == Trigger.OnRelease) {
				PlaySound ();
			}
		}
	}
	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick () {
		if (enabled) {
			if (trigger == Trigger.OnClick) {
				PlaySound ();
			}
		}
	}

	/// <summary>
	/// 音を鳴らすメソッド
	/// </summary>
	private void PlaySound(){
		// Each entry maps to the clip name of the same spelling at half volume; a new Sound value
		// also needs a case here.
		switch (seIndex) {
			case Sound.None :
				break;
			case Sound.SE01 :
				SoundManager.Instance.PlaySE ("SE01", 0.5f);
				break;
			case Sound.SE02 :
				SoundManager.Instance.PlaySE ("SE02", 0.5f);
				break;
			case Sound.SE03 :
				SoundManager.Instance.PlaySE ("SE03", 0.5f);
				break;
			case Sound.SE04 :
				SoundManager.Instance.PlaySE ("SE04", 0.5f);
				break;
			case Sound.SE05 :
				SoundManager.Instance.PlaySE ("SE05", 0.5f);
				break;
			case Sound.SE06 :
				SoundManager.Instance.PlaySE ("SE06", 0.5f);
				break;
		}
	}

}
