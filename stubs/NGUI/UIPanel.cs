// Stand-in for the NGUI UI kit (UIPanel): plain state-only implementation for running the game's scripts under .NET.
using UnityEngine;

public class UIPanel : UIRect
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

	public delegate void OnClippingMoved(UIPanel panel);

	// Called whenever clipOffset changes (a scroll view moved its content).
	public OnClippingMoved onClipMove;

	float mAlpha = 1f;
	int mDepth = 0;
	Vector2 mClipOffset = Vector2.zero;

	public Clipping clipping = Clipping.None;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public int sortingOrder = 0;
	public string sortingLayerName = "";

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x != value.x || mClipOffset.y != value.y)
			{
				mClipOffset = value;
				if (onClipMove != null) onClipMove(this);
			}
		}
	}

	// Centre of the visible region in the panel's local space.
	public Vector3 clipCenter
	{
		get { return new Vector3(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, 0f); }
	}

	public Vector2 clipSize
	{
		get { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
	}

	// Without clipping the whole panel counts as seen; with it, the widget must overlap the clip region.
	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy) return false;
		if (clipping == Clipping.None) return true;
		Vector3 c = clipCenter;
		Vector2 half = clipSize * 0.5f;
		Vector2 wc = w.pivotCenterOffset;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int k = 0; k < 4; ++k)
		{
			Vector3 corner = new Vector3(wc.x + ((k & 1) == 0 ? -0.5f : 0.5f) * w.width, wc.y + ((k & 2) == 0 ? -0.5f : 0.5f) * w.height, 0f);
			Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
			minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x);
			minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
		}
		return !(maxX < c.x - half.x || minX > c.x + half.x || maxY < c.y - half.y || minY > c.y + half.y);
	}

	// Nothing is drawn, so there is no geometry to rebuild.
	public void Invalidate(bool includeChildren) { }

	public void SetDirty() { }
}
