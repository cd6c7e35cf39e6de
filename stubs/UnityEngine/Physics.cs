// Stand-in for the Unity engine (UnityEngine): plain implementation for running the game's scripts under .NET.
// Cameras (screen <-> world), colliders and ray casts against the colliders of active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		internal static readonly List<Camera> sAll = new List<Camera>();
		public Camera() { sAll.Add(this); }
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public int eventMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool useOcclusionCulling = true;
		float mAspect = -1f;
		public float aspect { get { return mAspect > 0 ? mAspect : pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } set { mAspect = value; } }
		public void ResetAspect() { mAspect = -1f; }
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, where Render draws the camera's view into its
		/// target texture or the screen.
		/// </summary>
		public void Render() { }

		static IEnumerable<Camera> Live()
		{
			sAll.RemoveAll(c => c.mDestroyed);
			return sAll.Where(c => c.enabled && c.mGameObject != null && c.mGameObject.Live);
		}
		public static Camera main { get { return Live().FirstOrDefault(c => c.mGameObject.tag == "MainCamera"); } }
		public static Camera current { get; internal set; }
		public static Camera[] allCameras { get { return Live().ToArray(); } }
		public static int allCamerasCount { get { return Live().Count(); } }
		internal static Camera ForLayer(int layer)
		{
			var c = Live().Where(x => (x.cullingMask & (1 << layer)) != 0).OrderByDescending(x => x.depth).FirstOrDefault();
			if (c == null) c = sAll.Where(x => !x.mDestroyed && (x.cullingMask & (1 << layer)) != 0).OrderByDescending(x => x.depth).FirstOrDefault();
			return c ?? main;
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			var t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (world - t.position);
			float hx, hy;
			if (orthographic) { hy = orthographicSize; hx = hy * aspect; }
			else { float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z; hy = z * TanHalf; hx = hy * aspect; }
			return new Vector3(l.x / hx * 0.5f + 0.5f, l.y / hy * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hx, hy;
			if (orthographic) { hy = orthographicSize; hx = hy * aspect; }
			else { hy = v.z * TanHalf; hx = hy * aspect; }
			var l = new Vector3((v.x - 0.5f) * 2f * hx, (v.y - 0.5f) * 2f * hy, v.z);
			var t = transform;
			return t.position + t.rotation * l;
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			var o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return orthographic ? new Ray(o, transform.forward) : new Ray(o, o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}

	public class Collider : Component
	{
		internal static readonly List<Collider> sAll = new List<Collider>();
		public Collider() { sAll.Add(this); }
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// A plain collider reports no hit here, so among the types shown only box colliders can be
		/// struck by a ray, whereas Unity tests each collider's real shape.
		/// </summary>
		internal virtual bool Hit(Vector3 o, Vector3 d, out float t) { t = 0; return false; }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float t;
			hitInfo = new RaycastHit();
			if (!Hit(ray.origin, ray.direction, out t) || t > maxDistance) return false;
			// The normal here is always the reverse of the ray's direction, while Unity gives the
			// surface normal at the hit point.
			hitInfo = new RaycastHit { mCollider = this, distance = t, point = ray.GetPoint(t), normal = -ray.direction };
			return true;
		}
		public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
		internal override bool Hit(Vector3 o, Vector3 d, out float t)
		{
			var m = transform.worldToLocalMatrix;
			return Physics.RayBox(m.MultiplyPoint3x4(o), m.MultiplyVector(d), center - size * 0.5f, center + size * 0.5f, out t);
		}
	}

	public class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> sAll = new List<Collider2D>();
		public Collider2D() { sAll.Add(this); }
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual bool Hit(Vector2 o, Vector2 d, out float t) { t = 0; return false; }
		public bool OverlapPoint(Vector2 p) { float t; return Hit(p, Vector2.zero, out t); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center { get { return offset; } set { offset = value; } }
		public override Bounds bounds { get { return Physics.WorldBounds(transform, offset, new Vector3(size.x, size.y, 0)); } }
		internal override bool Hit(Vector2 o, Vector2 d, out float t)
		{
			var tr = transform;
			var m = tr.worldToLocalMatrix;
			var lo = m.MultiplyPoint3x4(new Vector3(o.x, o.y, tr.position.z));
			var ld = m.MultiplyVector(new Vector3(d.x, d.y, 0));
			lo.z = 0; ld.z = 0;
			Vector3 mn = new Vector3(offset.x - size.x * 0.5f, offset.y - size.y * 0.5f, -1), mx = new Vector3(offset.x + size.x * 0.5f, offset.y + size.y * 0.5f, 1);
			if (lo.x >= mn.x && lo.x <= mx.x && lo.y >= mn.y && lo.y <= mx.y) { t = 0; return true; }
			if (ld.sqrMagnitude < 1e-12f) { t = 0; return false; }
			return Physics.RayBox(lo, ld, mn, mx, out t);
		}
	}

	public struct RaycastHit
	{
		internal Collider mCollider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return mCollider; } }
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D mCollider;
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Collider2D collider { get { return mCollider; } }
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
		public static implicit operator bool(RaycastHit2D h) { return h.mCollider != null; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			var m = t.localToWorldMatrix;
			Vector3 h = size * 0.5f;
			var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
		}
		internal static bool RayBox(Vector3 o, Vector3 d, Vector3 mn, Vector3 mx, out float t)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] - 1e-5f || o[i] > mx[i] + 1e-5f) return false; continue; }
				float a = (mn[i] - o[i]) / d[i], b = (mx[i] - o[i]) / d[i];
				if (a > b) { var x = a; a = b; b = x; }
				tmin = Math.Max(tmin, a); tmax = Math.Min(tmax, b);
				if (tmin > tmax + 1e-6f) return false;
			}
			if (tmax < 0) return false;
			t = Math.Max(tmin, 0f);
			if (float.IsNegativeInfinity(tmin)) t = 0;
			return true;
		}
		static bool Usable(GameObject go, int mask) { return go != null && go.Live && (mask & (1 << go.layer)) != 0; }
		internal static List<RaycastHit> Cast(Vector3 origin, Vector3 dir, float maxDistance, int mask)
		{
			var res = new List<RaycastHit>();
			dir = dir.normalized;
			Collider.sAll.RemoveAll(c => c.mDestroyed);
			IEnumerable<Collider> cands = Collider.sAll.Where(c => c.enabled && Usable(c.mGameObject, mask));
			var target = EngineHost.ClickTarget;
			Collider own = null;
			if (target != null && target.Live)
			{
				own = target.FindComp(typeof(Collider)) as Collider;
				// Unlike any Unity query, a ray cast here can add a BoxCollider to the click
				// target when that target is a placeholder without a collider.
				if (own == null && target.mPlaceholder) own = (Collider)target.GetOrAdd(typeof(BoxCollider)); // the prefab's collider
				if (own != null && own.enabled && Usable(target, mask))
				{
					// The object aimed at is the nearest hit; the other colliders under the point follow it.
					float t;
					// The click target's collider is put first even when the ray misses it, and
					// its distance then comes from projecting its bounds centre onto the ray. The
					// maxDistance limit is not applied to it, whereas Unity orders hits by
					// geometry alone.
					if (!own.Hit(origin, dir, out t)) t = Math.Max(0f, Vector3.Dot(own.bounds.center - origin, dir));
					res.Add(new RaycastHit { mCollider = own, distance = t, point = origin + dir * t, normal = -dir });
					cands = cands.Where(c => c != own);
				}
				// A disabled collider on the click target makes the whole cast come back empty,
				// even where other colliders lie under the ray that Unity would still hit.
				if (own != null && !own.enabled) return res; // switched off: the object aimed at takes no click
				// When the target has no collider at all, only colliders on the target or beneath
				// it in the hierarchy are tested, which Unity does not do.
				if (own == null) cands = cands.Where(c => c.transform.IsChildOf(target.transform));
			}
			foreach (var c in cands.ToArray())
			{
				float t;
				if (c.Hit(origin, dir, out t) && t <= maxDistance)
					res.Add(new RaycastHit { mCollider = c, distance = t, point = origin + dir * t, normal = -dir });
			}
			return res.OrderBy(h => h.mCollider != own).ThenBy(h => h.distance).ToList();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var l = Cast(ray.origin, ray.direction, maxDistance, layerMask);
			hitInfo = l.Count > 0 ? l[0] : new RaycastHit();
			return l.Count > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray.origin, ray.direction, maxDistance, layerMask).ToArray(); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Cast(origin, direction, maxDistance, layerMask).ToArray(); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		static bool Usable(GameObject go, int mask) { return go != null && go.Live && (mask & (1 << go.layer)) != 0; }
		internal static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int mask)
		{
			var res = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			Collider2D.sAll.RemoveAll(c => c.mDestroyed);
			IEnumerable<Collider2D> cands = Collider2D.sAll.Where(c => c.enabled && Usable(c.mGameObject, mask));
			var target = EngineHost.ClickTarget;
			if (target != null && target.Live)
			{
				var own = target.FindComp(typeof(Collider2D)) as Collider2D;
				if (own == null && target.mPlaceholder) own = (Collider2D)target.GetOrAdd(typeof(BoxCollider2D));
				if (own != null && own.enabled && Usable(target, mask))
				{
					// When the click target's own 2D collider is usable, the cast returns that
					// collider alone at distance 0 and the ray's origin. It skips the shape test,
					// the distance limit and every other collider, unlike Unity.
					res.Add(new RaycastHit2D { mCollider = own, point = origin, normal = -d });
					return res;
				}
				if (own == null) cands = cands.Where(c => c.transform.IsChildOf(target.transform));
			}
			foreach (var c in cands.ToArray())
			{
				float t;
				if (c.Hit(origin, d, out t) && t <= distance)
					res.Add(new RaycastHit2D { mCollider = c, distance = t, fraction = float.IsInfinity(distance) ? 0 : t / distance, point = origin + d * t, normal = -d });
			}
			res.Sort((a, b) => a.distance.CompareTo(b.distance));
			return res;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { var l = Cast(origin, direction, distance, layerMask); return l.Count > 0 ? l[0] : new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Cast(origin, direction, distance, layerMask).ToArray(); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { var l = Cast(point, Vector2.zero, 0f, layerMask); return l.Count > 0 ? l[0].collider : null; }
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
	}
}
