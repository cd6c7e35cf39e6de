// Stand-in for the NGUI UI kit (widgets: UIRect, UIWidget, UILabel, UISprite, UITexture, UIFont, BetterList): plain state-only implementation for running the game's scripts under .NET.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
	/// <summary>
	/// Starts with eight slots and doubles when full; NGUI's BetterList starts with no buffer and
	/// grows to at least 32 slots.
	/// </summary>
	public T[] buffer = new T[8];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		EqualityComparer<T> comp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i)
		{
			if (comp.Equals(buffer[i], item))
			{
				--size;
				for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
				buffer[size] = default(T);
				return true;
			}
		}
		return false;
	}

	public void Clear() { size = 0; }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}
}

// Component look-ups that never add a missing component (placeholder objects add on GetComponent).
internal static class NGUIFind
{
	public static T Get<T>(Component c) where T : Component
	{
		T[] found = c.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	public static T InParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t != null)
		{
			T comp = Get<T>(t);
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}
}

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;

	public bool autoResizeBoxCollider = false;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	/// <summary>
	/// Only stores the value in this stub; in NGUI a new depth also re-sorts the widget's draw
	/// order in its panel.
	/// </summary>
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); if (autoResizeBoxCollider) ResizeCollider(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); if (autoResizeBoxCollider) ResizeCollider(); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(2, w);
		mHeight = Mathf.Max(2, h);
		if (autoResizeBoxCollider) ResizeCollider();
	}

	// Offset of the widget's rectangle centre from its pivot, in local units.
	public Vector2 pivotCenterOffset
	{
		get
		{
			float x = 0f, y = 0f;
			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) x = mWidth * 0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = -mWidth * 0.5f;
			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) y = -mHeight * 0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = mHeight * 0.5f;
			return new Vector2(x, y);
		}
	}

	// Fits an existing BoxCollider on this object to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = NGUIFind.Get<Collider>(this) as BoxCollider;
		if (box == null) return;
		Vector2 c = pivotCenterOffset;
		box.center = new Vector3(c.x, c.y, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	/// <summary>
	/// Empty in this stub; NGUI's widget snaps its position and size to whole pixels here.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public static BetterList<UILabel> mList = new BetterList<UILabel>();

	string mText = "";

	public UIFont bitmapFont;
	public Font trueTypeFont;
	// Name of the font the label was made with, used to find it again when it has none.
	public string OriFontName = "";
	public int fontSize = 16;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	protected virtual void OnEnable()
	{
		mList.Add(this);
	}

	protected virtual void OnDisable()
	{
		mList.Remove(this);
	}

	// Nothing is drawn, so there are no glyph caches to drop when a font texture is rebuilt.
	public static void OnFontTextureChanged() { }
}

public class UISprite : UIWidget
{
	string mSpriteName = "";
	float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Shader shader;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>
/// Holds no data in this stub, unlike NGUI, whose UIFont carries a bitmap font's glyphs and atlas.
/// </summary>
public class UIFont : MonoBehaviour
{
}
