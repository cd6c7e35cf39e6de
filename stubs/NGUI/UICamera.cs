// Stand-in for the NGUI UI kit (UICamera event system): reads Input each frame, raycasts through the camera and
// sends OnPress/OnClick/OnDrag by SendMessage, for running the game's scripts under .NET.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dispatches events for the left mouse button only: each frame it raycasts the mouse position
/// through the deepest enabled UICamera and sends OnPress, OnDrag and OnClick through SendMessage.
/// It sends no OnHover, OnSelect, OnDoubleClick, touch or keyboard events, unlike NGUI. OnDrag is
/// sent on any movement while the button is pressed, with no drag threshold.
/// </summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public bool dragStarted;
	}

	static List<UICamera> mList = new List<UICamera>();
	static int mLastFrame = -1;

	public static GameObject hoveredObject;
	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	// Movement in pixels past which a press no longer counts as a click.
	public float mouseClickThreshold = 10f;
	public LayerMask eventReceiverMask = -1;

	Camera mCam;

	public Camera cachedCamera
	{
		get { if (mCam == null) mCam = NGUIFind.Get<Camera>(this); return mCam; }
	}

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }

	void OnDisable() { mList.Remove(this); }

	void OnDestroy() { mList.Remove(this); }

	// The first UICamera updated in a frame dispatches the mouse for all of them.
	void Update()
	{
		if (Time.frameCount == mLastFrame) return;
		mLastFrame = Time.frameCount;
		ProcessMouse();
	}

	static int CompareDepth(UICamera a, UICamera b)
	{
		float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f;
		float db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
		return db.CompareTo(da);
	}

	// The highest-depth camera whose ray hits a collider on its layers wins (Physics.Raycast prefers the
	// object the host aims at, EngineHost.ClickTarget).
	static bool Raycast(Vector3 screenPos, out GameObject hitObject, out UICamera hitCam)
	{
		hitObject = null;
		hitCam = null;
		List<UICamera> cams = new List<UICamera>();
		for (int i = 0; i < mList.Count; ++i)
		{
			UICamera uc = mList[i];
			if (uc == null || !uc.enabled || !uc.gameObject.activeInHierarchy) continue;
			Camera cam = uc.cachedCamera;
			if (cam == null || !cam.enabled) continue;
			cams.Add(uc);
		}
		cams.Sort(CompareDepth);

		for (int i = 0; i < cams.Count; ++i)
		{
			UICamera uc = cams[i];
			Camera cam = uc.cachedCamera;
			int mask = cam.cullingMask & (int)uc.eventReceiverMask;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity, mask))
			{
				hitObject = hit.collider.gameObject;
				hitCam = uc;
				return true;
			}
		}
		return false;
	}

	static void Notify(GameObject go, string funcName, object arg)
	{
		if (go == null) return;
		if (arg == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
	}

	static void ProcessMouse()
	{
		MouseOrTouch touch = currentTouch;
		Vector3 mouse = Input.mousePosition;
		Vector2 pos = new Vector2(mouse.x, mouse.y);
		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);
		bool held = Input.GetMouseButton(0);

		touch.lastPos = down ? pos : touch.pos;
		touch.pos = pos;
		touch.delta = pos - touch.lastPos;

		GameObject hitObject;
		UICamera hitCam;
		Raycast(mouse, out hitObject, out hitCam);
		hoveredObject = hitObject;
		touch.current = hitObject;
		current = hitCam;
		currentCamera = hitCam != null ? hitCam.cachedCamera : null;

		if (down)
		{
			touch.pressed = hitObject;
			touch.dragStarted = false;
			touch.totalDelta = Vector2.zero;
			if (hitObject != null)
			{
				if (hitCam != null) currentCamera = hitCam.cachedCamera;
				Notify(hitObject, "OnPress", true);
			}
		}
		else if (held && touch.pressed != null && touch.delta.sqrMagnitude > 0f)
		{
			touch.totalDelta += touch.delta;
			if (touch.totalDelta.magnitude > 0f) touch.dragStarted = true;
			Notify(touch.pressed, "OnDrag", touch.delta);
		}

		if (up)
		{
			GameObject pressed = touch.pressed;
			touch.pressed = null;
			if (pressed != null)
			{
				Notify(pressed, "OnPress", false);
				bool isClick = touch.totalDelta.magnitude < (hitCam != null ? hitCam.mouseClickThreshold : 10f);
				if (isClick && pressed == hitObject) Notify(pressed, "OnClick", null);
			}
			touch.dragStarted = false;
			touch.totalDelta = Vector2.zero;
		}
		current = null;
	}
}
