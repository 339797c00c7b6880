// Replacement of NGUI's tweens (UITweener, TweenPosition/Scale/Alpha/Color/Rotation) and SpringPanel:
// while enabled they move their value over the frames by Time.deltaTime, then switch themselves
// off and run onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float mFactor;
	public float mDirection = 1f;
	public bool mStarted;
	public float mStartTime;

	/// <summary>How far the tween has gone, 0 (from) to 1 (to).</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	/// <summary>Sets the value for a factor from 0 to 1.</summary>
	protected abstract void OnUpdate(float factor);
	/// <summary>Makes the present value the start of the tween.</summary>
	public abstract void SetStartToCurrentValue();

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	/// <summary>Turns the direction round and plays on from where it is.</summary>
	public void Toggle() { Play(mDirection < 0f); }
	/// <summary>Puts the tween back at the start of its present direction.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
		if (Time.time < mStartTime) return;
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		bool done = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f) { value = from + (to - from) * f; }
	public override void SetStartToCurrentValue() { from = value; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f) { value = from + (to - from) * f; }
	public override void SetStartToCurrentValue() { from = value; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f) { value = Quaternion.Euler(from + (to - from) * f); }
	public override void SetStartToCurrentValue() { from = value.eulerAngles; }
}

/// <summary>Fades the widget or the panel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}
	protected override void OnUpdate(float f) { value = from + (to - from) * f; }
	public override void SetStartToCurrentValue() { from = value; }
}

/// <summary>Changes the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}
	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }
	public override void SetStartToCurrentValue() { from = value; }
}

/// <summary>Moves a panel (and the opposite way its clip offset, so the clip stays put) towards a target, easing in.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.0001f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= (Vector2)(after - before);
		if (done) enabled = false;
	}
}
