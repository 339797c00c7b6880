// Replacement of NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UI2DSprite), UIAtlas and UIPanel:
// they hold what the game sets (text, sprite, colour, size, depth, clipping) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color mColor = Color.white;
	public int mDepth;
	public int mWidth = 100, mHeight = 100;
	public Pivot mPivot = Pivot.Center;
	internal bool changed;

	public Color color { get { return mColor; } set { mColor = value; changed = true; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; changed = true; } }
	public int depth { get { return mDepth; } set { mDepth = value; changed = true; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 0); changed = true; } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 0); changed = true; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; changed = true; } }

	/// <summary>Where the pivot lies in the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	/// <summary>The rectangle's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			Transform t = transform;
			return new[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)),
				t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
		}
	}

	public UIRoot root { get { return GetComponentInParent<UIRoot>(); } }
	public void MarkAsChanged() { changed = true; }

	/// <summary>Fits a BoxCollider on the same object to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 po = pivotOffset;
		box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Effect { None, Shadow, Outline }

	public string mText = "";
	public int mFontSize = 16;
	public Font mTrueTypeFont;
	public Overflow mOverflow = Overflow.ShrinkContent;
	public Effect mEffectStyle = Effect.None;
	public Color mEffectColor = Color.black;
	public Vector2 mEffectDistance = Vector2.one;
	public Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value ?? ""; changed = true; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; changed = true; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
}

public class UISpriteData
{
	public string name = "";
	public int width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

/// <summary>An atlas: the list of its sprites. An atlas whose art is not shipped (empty list) is a
/// blank placeholder that answers every name with a blank sprite.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> mSprites = new List<UISpriteData>();
	public bool mPlaceholder;

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		if (mSprites.Count > 0 && !mPlaceholder) return null;
		mPlaceholder = true;
		var blank = new UISpriteData { name = name, width = 100, height = 100 };
		mSprites.Add(blank);
		return blank;
	}
}

public class UISprite : UIWidget
{
	public UIAtlas mAtlas;
	public string mSpriteName = "";
	public float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; changed = true; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; changed = true; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); changed = true; } }
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
	/// <summary>The sliced borders of the sprite: left, bottom, right, top.</summary>
	public Vector4 border
	{
		get
		{
			UISpriteData s = GetAtlasSprite();
			return s == null ? Vector4.zero : new Vector4(s.borderLeft, s.borderBottom, s.borderRight, s.borderTop);
		}
	}
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget { }

public class UI2DSprite : UIWidget
{
	public Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; changed = true; } }
}

/// <summary>A panel: groups widgets, fades them together and clips them to a region.</summary>
public class UIPanel : MonoBehaviour
{
	public static List<UIPanel> list = new List<UIPanel>();

	public float mAlpha = 1f;
	public int mDepth;
	public Vector4 mClipRegion = Vector4.zero;
	public Vector2 mClipOffset = Vector2.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>Centre (x, y) and size (z, w) of the clipping region, before the offset.</summary>
	public Vector4 baseClipRegion { get { return mClipRegion; } set { mClipRegion = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	/// <summary>The clipping region with the offset applied.</summary>
	public Vector4 clipRange
	{
		get { return new Vector4(mClipRegion.x + mClipOffset.x, mClipRegion.y + mClipOffset.y, mClipRegion.z, mClipRegion.w); }
		set { baseClipRegion = new Vector4(value.x - mClipOffset.x, value.y - mClipOffset.y, value.z, value.w); }
	}
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipRegion.z > 0f && mClipRegion.w > 0f) return clipRange;
			UIRoot r = root;
			float h = r != null ? r.activeHeight : Screen.height;
			return new Vector4(mClipOffset.x, mClipOffset.y, h * Screen.width / Screen.height, h);
		}
	}
	public UIRoot root { get { return GetComponentInParent<UIRoot>(); } }

	/// <summary>The clipping region's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 c = finalClipRegion;
			float x0 = c.x - c.z * 0.5f, y0 = c.y - c.w * 0.5f, x1 = x0 + c.z, y1 = y0 + c.w;
			Transform t = transform;
			return new[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)),
				t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
		}
	}

	void OnEnable() { list.RemoveAll(p => p == null); if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void OnDestroy() { list.Remove(this); }
}
