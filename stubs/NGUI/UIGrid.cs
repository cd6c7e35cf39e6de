// Stand-in for the NGUI UI kit (UIGrid, UITable, UIWrapContent): plain layout of child
// transforms, for running the game's scripts under .NET.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	// Children are ordered by name (the callers rename slots to move them first).
	public Sorting sorting = Sorting.Alphabetic;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	bool mReposition = false;

	public bool repositionNow
	{
		set { if (value) { mReposition = true; enabled = true; } }
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public bool hideInactive = true;

	bool mReposition = false;

	public bool repositionNow
	{
		set { if (value) { mReposition = true; enabled = true; } }
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void LateUpdate()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// Bounds of the widgets under t, in t's local space; false when there are none.
	static bool Bounds(Transform t, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero; max = Vector3.zero;
		bool any = false;
		Component[] widgets = t.GetComponentsInChildren(typeof(UIWidget));
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i] as UIWidget;
			if (w == null || !w.enabled) continue;
			Vector2 c = w.pivotCenterOffset;
			for (int k = 0; k < 4; ++k)
			{
				Vector3 corner = new Vector3(c.x + ((k & 1) == 0 ? -0.5f : 0.5f) * w.width, c.y + ((k & 2) == 0 ? -0.5f : 0.5f) * w.height, 0f);
				Vector3 p = t.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { min = p; max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		return any;
	}

	// Lays children out in rows of `columns` (0: one row), each cell sized to its widgets' bounds.
	// Children with no widgets keep their position.
	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		int rows = (list.Count + cols - 1) / cols;
		Vector3[] mins = new Vector3[list.Count];
		Vector3[] maxs = new Vector3[list.Count];
		bool[] has = new bool[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Mathf.Max(1, rows)];
		for (int i = 0; i < list.Count; ++i)
		{
			has[i] = Bounds(list[i], out mins[i], out maxs[i]);
			if (!has[i]) continue;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
		}
		for (int i = 0; i < list.Count; ++i)
		{
			// NGUI's table still places such a child, as a cell of zero size, whereas here it
			// keeps its position.
			if (!has[i]) continue;
			float x = 0f, y = 0f;
			for (int c = 0; c < i % cols; ++c) x += colWidth[c];
			for (int r = 0; r < i / cols; ++r) y += rowHeight[r];
			Transform t = list[i];
			t.localPosition = new Vector3(x - mins[i].x, -y - maxs[i].y, t.localPosition.z);
		}
	}
}

// The project's wrap content: rows of `colum` items, itemSize apart downwards, re-used as the list scrolls.
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int colum = 1;
	/// <summary>
	/// Never read here, so no item is ever hidden; NGUI's wrap content, when this is set, switches
	/// off items that fall outside the panel's clip region.
	/// </summary>
	public bool cullContent = true;
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mPanel != null) mPanel.onClipMove += OnMove;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mScroll = NGUIFind.InParents<UIScrollView>(gameObject);
		if (mScroll == null) return false;
		mPanel = mScroll.panel;
		return true;
	}

	public void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		ResetChildPositions();
	}

	protected virtual void ResetChildPositions()
	{
		if (mTrans == null) CacheScrollView();
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i) mChildren.Add(mTrans.GetChild(i));
		int cols = Mathf.Max(1, colum);
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = new Vector3((i % cols) * itemSize, -(i / cols) * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	protected virtual int GetRealIndex(Vector3 pos)
	{
		return Mathf.RoundToInt(-pos.y / itemSize) * Mathf.Max(1, colum) + Mathf.RoundToInt(pos.x / itemSize);
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			int realIndex = GetRealIndex(item.localPosition);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	// Moves rows that left the clip region to the other end, when the index they get is within min..maxIndex.
	public virtual void WrapContent()
	{
		if (mTrans == null && !CacheScrollView()) return;
		if (mPanel == null) return;
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < mTrans.childCount; ++i) items.Add(mTrans.GetChild(i));
		if (items.Count == 0) return;

		int cols = Mathf.Max(1, colum);
		int rows = (items.Count + cols - 1) / cols;
		float extents = itemSize * rows * 0.5f;
		Vector3 center = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(mPanel.clipCenter));
		bool allWithinRange = true;
		float ext2 = extents * 2f;

		for (int i = 0; i < items.Count; ++i)
		{
			Transform t = items[i];
			float distance = t.localPosition.y - center.y;
			if (distance < -extents)
			{
				Vector3 pos = t.localPosition;
				pos.y += ext2;
				int realIndex = GetRealIndex(pos);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					UpdateItem(t, i);
				}
				else allWithinRange = false;
			}
			else if (distance > extents)
			{
				Vector3 pos = t.localPosition;
				pos.y -= ext2;
				int realIndex = GetRealIndex(pos);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					UpdateItem(t, i);
				}
				else allWithinRange = false;
			}
		}
		if (mScroll != null) mScroll.restrictWithinPanel = !allWithinRange;
	}
}
