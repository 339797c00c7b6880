// Replacement of NGUI's event side: EventDelegate, UIButton, UIButtonMessage, UIToggle, UIInput,
// UIProgressBar/UISlider/UIScrollBar, UICamera and UIDragScrollView. Clicks arrive as the
// "OnClick" message, as NGUI's UICamera sends it; a disabled collider means no click.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A call to make later: a method of a MonoBehaviour by name, or a callback.</summary>
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour mTarget;
	public string mMethodName = "";
	public Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName ?? ""; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value ?? ""; } }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget != null && !string.IsNullOrEmpty(mMethodName)) return Engine.Call(mTarget, mMethodName);
		return false;
	}

	/// <summary>Runs every delegate of the list; the list may change while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d.mCallback == callback) return d;
		var ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		return list.RemoveAll(d => d.mCallback == callback) > 0;
	}
}

/// <summary>Helpers shared by the clickable components.</summary>
static class NGUIEvents
{
	/// <summary>An object takes clicks unless its collider is switched off (how NGUI disables a button).</summary>
	internal static bool Clickable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white, hover = Color.white, pressed = Color.gray, disabledColor = Color.gray;
	public bool mEnabled = true;
	public bool mColorsRead;

	/// <summary>A disabled button takes no clicks: its collider is switched off and it shows disabledColor.</summary>
	public bool isEnabled
	{
		get { return enabled && mEnabled && (gameObject == null || NGUIEvents.Clickable(gameObject)); }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			ShowState();
		}
	}

	/// <summary>Plays the click sound the button object is set up with.</summary>
	public static void PlayButtonSound(GameObject go)
	{
		if (go != null) go.SendMessage("PlaySound", SendMessageOptions.DontRequireReceiver);
	}

	UIWidget Target() { return gameObject != null ? GetComponent<UIWidget>() : null; }
	void Awake() { ReadColor(); }
	void ReadColor()
	{
		UIWidget w = Target();
		if (w != null && !mColorsRead) { defaultColor = w.color; mColorsRead = true; }
	}
	void ShowState()
	{
		ReadColor();
		UIWidget w = Target();
		if (w != null) w.color = mEnabled ? defaultColor : disabledColor;
	}
	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>On a click, sends functionName to the target (this object when none), passing the clicked object.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || !NGUIEvents.Clickable(gameObject) || string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A check box: a click flips its value, unless the toggle is disabled.</summary>
public class UIToggle : MonoBehaviour
{
	public bool mValue;
	public bool value { get { return mValue; } set { mValue = value; } }

	void OnClick()
	{
		if (enabled && NGUIEvents.Clickable(gameObject)) value = !value;
	}
}

/// <summary>A text box: holds the typed text and shows it on its label. Typed text arrives as the
/// "OnInput" message (a backspace character deletes the last letter).</summary>
public class UIInput : MonoBehaviour
{
	public string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			UILabel l = GetComponentInChildren<UILabel>();
			if (l != null) l.text = mValue;
		}
	}
	void OnInput(object typed)
	{
		// Typed digits arrive as a number.
		string text = typed == null ? null : typed.ToString();
		if (!enabled || text == null) return;
		string v = mValue;
		foreach (char c in text)
			if (c == '\b') { if (v.Length > 0) v = v.Substring(0, v.Length - 1); }
			else v += c;
		value = v;
	}
}

/// <summary>A bar filled from 0 to 1.</summary>
public class UIProgressBar : MonoBehaviour
{
	public float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
public class UISlider : UIProgressBar { }
public class UIScrollBar : UIProgressBar { }

/// <summary>The event camera: which layers it sends events to, and the catcher of unhandled events.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
	public LayerMask eventReceiverMask = -1;
}

/// <summary>Lets a child of a scroll view drag that scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
