// Replacement of NGUI's layout: UIRoot (scales the UI so its height is manualHeight units),
// UIGrid (places children in cells), UIScrollView (moves a clipped panel over its content),
// UICenterOnChild (springs the panel so a child sits in the middle) and UIAnchor.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 960;
	public int activeHeight { get { return manualHeight; } }

	void Awake() { Scale(); }
	void Update() { Scale(); }
	void Scale()
	{
		if (activeHeight > 0) transform.localScale = Vector3.one * (2f / activeHeight);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool sorted, hideInactive = true, keepWithinPanel, animateSmoothly;
	public bool repositionNow;

	void Start() { Reposition(); }
	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Places the children in rows (Horizontal) or columns (Vertical) of maxPerLine cells.</summary>
	public void Reposition()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i, across = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 p = list[i].localPosition;
			if (arrangement == Arrangement.Horizontal) { p.x = along * cellWidth; p.y = -across * cellHeight; }
			else { p.x = across * cellWidth; p.y = -along * cellHeight; }
			list[i].localPosition = p;
		}
	}
}

/// <summary>Scrolls by moving its panel one way and the panel's clip offset the other, so the clip stays put.</summary>
public class UIScrollView : MonoBehaviour
{
	public bool mHasStart;
	public Vector3 mStartPos;
	public Vector2 mStartOffset;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { Remember(); }
	void Remember()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
		UIPanel p = panel;
		mStartOffset = p != null ? p.clipOffset : Vector2.zero;
	}

	/// <summary>Puts the content back where it was when the scroll view started.</summary>
	public void ResetPosition()
	{
		Remember();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		UIPanel p = panel;
		if (p != null) p.clipOffset = mStartOffset;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= (Vector2)relative;
	}

	/// <summary>Shows the part of the content at x (0 left .. 1 right) and y (0 top .. 1 bottom),
	/// on each axis where the content is larger than the clip.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		Vector3 min, max;
		if (p == null || !ContentBounds(out min, out max)) return;
		Vector4 c = p.finalClipRegion;
		Vector3 move = Vector3.zero;
		if (max.x - min.x > c.z) move.x = Mathf.Lerp(min.x + c.z * 0.5f, max.x - c.z * 0.5f, x) - c.x;
		if (max.y - min.y > c.w) move.y = Mathf.Lerp(max.y - c.w * 0.5f, min.y + c.w * 0.5f, y) - c.y;
		MoveRelative(-move);
	}

	bool ContentBounds(out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue);
		max = new Vector3(float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			foreach (Vector3 wc in w.worldCorners)
			{
				Vector3 l = transform.InverseTransformPoint(wc);
				min = new Vector3(Mathf.Min(min.x, l.x), Mathf.Min(min.y, l.y));
				max = new Vector3(Mathf.Max(max.x, l.x), Mathf.Max(max.y, l.y));
				any = true;
			}
		return any;
	}
}

/// <summary>Springs the panel above it so that a child comes to the middle of the clip.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public GameObject mCenteredObject;
	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }

	public void CenterOn(Transform target)
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (target == null || panel == null) return;
		mCenteredObject = target.gameObject;
		Vector4 c = panel.finalClipRegion;
		Vector3 p = panel.transform.InverseTransformPoint(target.position);
		Vector3 offset = new Vector3(p.x - c.x, p.y - c.y, 0f);
		SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength);
	}

	/// <summary>Centres the active child nearest to the middle of the clip.</summary>
	public void Recenter()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel == null) return;
		Vector4 c = panel.finalClipRegion;
		Transform best = null;
		float bestDist = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = panel.transform.InverseTransformPoint(t.position);
			float d = new Vector2(p.x - c.x, p.y - c.y).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}
}

/// <summary>Keeps its object at a side of the screen seen by the UI camera.</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public Side side = Side.Center;
	public Camera uiCamera;

	void Update()
	{
		Camera cam = uiCamera;
		if (cam == null)
			foreach (Camera c in Camera.allCameras)
				if ((c.cullingMask & (1 << gameObject.layer)) != 0) { cam = c; break; }
		if (cam == null) return;
		float vx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
			: side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1f : 0.5f;
		float vy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
			: side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
		Vector3 screen = new Vector3(vx * Screen.width, vy * Screen.height, 0f);
		Vector3 w = cam.ScreenToWorldPoint(screen);
		w.z = transform.position.z;
		transform.position = w;
		enabled = false;
	}
}
