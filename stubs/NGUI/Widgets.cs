// Stand-in for the NGUI plug-in: widgets and panels that keep their state (text, sprite, colour, size, depth, clipping); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	GameObject mGo;
	Transform mTrans;

	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public abstract float alpha { get; set; }
	public abstract Vector3[] worldCorners { get; }
	public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject) ?? transform.root.gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
		set { mPanel = value; }
	}

	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}
	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	public override void ParentHasChanged() { mPanel = null; }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] int mSpacingX;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;
	// Kept as Object so that a view leaves an unset atlas unset, as NGUI does.
	[SerializeField] Object mAtlas;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public UIAtlas atlas { get { return mAtlas as UIAtlas; } set { mAtlas = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

/// <summary>
/// Holds no sprites or material, unlike NGUI's atlas, so a sprite's name is kept but never resolved
/// against anything.
/// </summary>
public class UIAtlas : MonoBehaviour { }

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	/// <summary>
	/// A plain component with only a render queue number; NGUI's draw call builds and renders the
	/// panel's geometry.
	/// </summary>
	public int renderQueue;
}

// NGUI's growable list; the game reads buffer and size.
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }
	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(8, size * 2));
		buffer[size++] = item;
	}
	public bool Remove(T item)
	{
		int i = System.Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return false;
		System.Array.Copy(buffer, i + 1, buffer, i, --size - i);
		buffer[size] = default(T);
		return true;
	}
	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

public class UIPanel : UIRect
{
	/// <summary>
	/// The stub never adds to this list; NGUI's panel fills it with the draw calls it renders.
	/// </summary>
	public BetterList<UIDrawCall> drawCalls = new BetterList<UIDrawCall>();
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	// The visible area in the panel's space: the clip region, or the whole screen when the panel does not clip.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}
	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = cachedTransform;
			return new[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping == UIDrawCall.Clipping.None) return new Vector2(Screen.width, Screen.height);
		return new Vector2(mClipRange.z, mClipRange.w);
	}

	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float ox = cr.z * 0.5f, oy = cr.w * 0.5f;
		return NGUIMath.ConstrainRect(min, max, new Vector2(cr.x - ox, cr.y - oy), new Vector2(cr.x + ox, cr.y + oy));
	}

	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude <= 0f) return false;
		if (immediate) target.localPosition += offset;
		else SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		return true;
	}

	/// <summary>
	/// An empty body here; NGUI's panel rebuilds its draw calls.
	/// </summary>
	public void Refresh() { }
}

public class UIAnchor : MonoBehaviour
{
	// Kept as Object so that a view leaves an unset camera unset, as NGUI does.
	[SerializeField] Object mCamera;

	/// <summary>
	/// Only keeps the camera; NGUI's anchor also moves its object to a chosen side of the screen on
	/// update, which this one never does.
	/// </summary>
	public Camera uiCamera { get { return mCamera as Camera; } set { mCamera = value; } }
}
