// Stand-in for the NGUI UI kit (UIScrollView, UIDragScrollView, UICenterOnChild): plain implementation that moves
// the content and the panel's clip offset, for running the game's scripts under .NET.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	// The prefabs' settings are not known here, so content may move both ways.
	public Movement movement = Movement.Unrestricted;
	public bool restrictWithinPanel = true;
	public Vector3 currentMomentum = Vector3.zero;

	internal System.Action onDragReleased;

	UIPanel mPanel;
	bool mHomeSet = false;
	Vector3 mHomePos;
	bool mPressed = false;

	public UIPanel panel
	{
		get { Init(); return mPanel; }
	}

	void Awake() { Init(); }

	void Init()
	{
		if (mPanel == null)
		{
			mPanel = NGUIFind.Get<UIPanel>(this);
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
		}
		if (!mHomeSet)
		{
			// The starting position is taken as content top-left aligned with the clip region.
			mHomeSet = true;
			mHomePos = transform.localPosition - new Vector3(-mPanel.clipOffset.x, -mPanel.clipOffset.y, 0f);
		}
	}

	// Moves the content by relative (parent space) while the clip region stays where it is.
	public void MoveRelative(Vector3 relative)
	{
		Init();
		transform.localPosition = transform.localPosition + relative;
		Vector2 co = mPanel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		mPanel.clipOffset = co;
	}

	// Extent of the content beyond the clip region: x to the right, y downwards (never negative).
	Vector2 Overflow()
	{
		Init();
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		Component[] widgets = GetComponentsInChildren(typeof(UIWidget));
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i] as UIWidget;
			if (w == null || !w.enabled || !w.gameObject.activeInHierarchy) continue;
			Vector2 c = w.pivotCenterOffset;
			for (int k = 0; k < 4; ++k)
			{
				Vector3 corner = new Vector3(c.x + ((k & 1) == 0 ? -0.5f : 0.5f) * w.width, c.y + ((k & 2) == 0 ? -0.5f : 0.5f) * w.height, 0f);
				Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { min = p; max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		if (!any) return Vector2.zero;
		Vector2 clip = mPanel.clipSize;
		return new Vector2(Mathf.Max(0f, (max.x - min.x) - clip.x), Mathf.Max(0f, (max.y - min.y) - clip.y));
	}

	void MoveTo(Vector3 target)
	{
		Vector3 rel = target - transform.localPosition;
		if (rel.x != 0f || rel.y != 0f || rel.z != 0f) MoveRelative(rel);
	}

	public void ResetPosition()
	{
		Init();
		currentMomentum = Vector3.zero;
		MoveTo(mHomePos);
	}

	// 0..1 of the scrollable range on each axis; 0,0 is the starting (top-left) position.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Init();
		Vector2 over = Overflow();
		Vector3 pos = mHomePos;
		if (movement != Movement.Vertical) pos.x -= Mathf.Clamp01(x) * over.x;
		if (movement != Movement.Horizontal) pos.y += Mathf.Clamp01(y) * over.y;
		pos.z = transform.localPosition.z;
		MoveTo(pos);
	}

	// Brings content moved past either end back inside the scrollable range.
	public bool RestrictWithinBounds(bool instant)
	{
		Init();
		Vector2 over = Overflow();
		Vector3 pos = transform.localPosition;
		Vector3 target = pos;
		target.x = Mathf.Clamp(pos.x, mHomePos.x - over.x, mHomePos.x);
		target.y = Mathf.Clamp(pos.y, mHomePos.y, mHomePos.y + over.y);
		if (target == pos) return false;
		MoveTo(target);
		return true;
	}

	// No scroll bars are drawn.
	public void UpdateScrollbars(bool recalculateBounds) { }

	// Moves are applied at once, so there is no spring to stop.
	public void DisableSpring() { }

	internal void Press(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
		if (!pressed)
		{
			if (restrictWithinPanel) RestrictWithinBounds(false);
			if (onDragReleased != null) onDragReleased();
		}
	}

	// Drags the content by a screen-space delta seen through the camera that dispatched it.
	internal void Drag(Vector2 screenDelta)
	{
		if (!enabled) return;
		Camera cam = UICamera.currentCamera;
		Vector3 offset;
		if (cam != null)
		{
			Vector3 pos = UICamera.currentTouch.pos;
			Vector3 w1 = cam.ScreenToWorldPoint(pos);
			Vector3 w0 = cam.ScreenToWorldPoint(pos - new Vector3(screenDelta.x, screenDelta.y, 0f));
			Transform p = transform.parent;
			offset = p != null ? p.InverseTransformPoint(w1) - p.InverseTransformPoint(w0) : w1 - w0;
		}
		else offset = new Vector3(screenDelta.x, screenDelta.y, 0f);
		offset.z = 0f;
		if (movement == Movement.Horizontal) offset.y = 0f;
		else if (movement == Movement.Vertical) offset.x = 0f;
		currentMomentum = offset;
		MoveRelative(offset);
	}

	void LateUpdate()
	{
		if (!mPressed)
		{
			currentMomentum *= 0.9f;
			if (currentMomentum.sqrMagnitude < 0.0001f) currentMomentum = Vector3.zero;
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Find()
	{
		if (scrollView == null) scrollView = NGUIFind.InParents<UIScrollView>(gameObject);
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		UIScrollView sv = Find();
		if (enabled && sv != null) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = Find();
		if (enabled && sv != null) sv.Drag(delta);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public float nextPageThreshold = 0f;
	public OnFinished onFinished;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView FindView()
	{
		if (mScrollView == null)
		{
			mScrollView = NGUIFind.InParents<UIScrollView>(gameObject);
			if (mScrollView != null) mScrollView.onDragReleased += OnDragReleased;
		}
		return mScrollView;
	}

	void OnEnable() { FindView(); }

	void OnDragReleased()
	{
		if (enabled) Recenter();
	}

	// Centres on the active child closest to the middle of the clip region.
	public void Recenter()
	{
		UIScrollView sv = FindView();
		if (sv == null) return;
		Vector3 center = sv.transform.TransformPoint(sv.panel.clipCenter);
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		if (closest != null) CenterOn(closest);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = FindView();
		if (sv == null || target == null) return;
		Vector3 center = sv.transform.TransformPoint(sv.panel.clipCenter);
		Transform p = sv.transform.parent;
		Vector3 offset = p != null ? p.InverseTransformPoint(target.position) - p.InverseTransformPoint(center) : target.position - center;
		offset.z = 0f;
		if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		sv.currentMomentum = Vector3.zero;
		sv.MoveRelative(-offset);
		mCenteredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}
}
