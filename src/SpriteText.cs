/*
 * Wraps a UILabel so callers can read and set its text and colour without null checks, giving
 * empty text or a default Color when no label exists; Awake finds or adds the label. Text and text
 * are the same accessor under two names.
 */
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public UILabel label;
	
	public string Text {
		get { return label == null ? string.Empty : label.text; }
		set { if ( label != null ) { label.text = value; } }
	}

	public string text {
		get { return label == null ? string.Empty : label.text; }
		set { if ( label != null ) label.text = value; }
	}

	public Color color {
		get { return label == null ? new Color() : label.color; }
		set { if ( label != null ) label.color = value; }
	}

	private void Awake()
	{
		if ( label == null && ( label = gameObject.GetComponent<UILabel>() ) == null )
		{
			label = gameObject.AddComponent<UILabel>();
		}
	}

	/// <summary>
	/// flg goes straight to SetActive: true shows the object, false hides it.
	/// </summary>
	public void Hide( bool flg )
	{
		gameObject.SetActive( flg );
	}

	public bool IsHidden()
	{
		return gameObject.activeSelf;
	}
}
