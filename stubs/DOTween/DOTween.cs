// Stand-in for DOTween (DG.Tweening): tweens advanced each frame by a hidden runner object, for running the game's
// scripts under .NET.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

	public delegate void TweenCallback();

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public abstract class Tween
	{
		public object target;
		public object id;
		public float delay;
		public float duration;
		public bool autoKill = true;
		public TweenCallback onComplete;

		internal float elapsed;
		internal bool started;
		internal bool active = true;
		internal bool completed;

		// Reads the start value when the tween starts playing (after its delay).
		internal abstract void Startup();
		// Applies the value at eased position t (0..1).
		internal abstract void Apply(float t);

		internal bool TargetGone()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return target is UnityEngine.Object && o == null;
		}

		// Default ease (out quad).
		internal static float Ease(float t)
		{
			return -t * (t - 2f);
		}

		internal void Advance(float dt)
		{
			if (!active || completed) return;
			if (TargetGone()) { active = false; return; }
			elapsed += dt;
			if (elapsed < delay) return;
			if (!started) { started = true; Startup(); }
			float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
			Apply(Ease(t));
			if (t >= 1f) Complete();
		}

		internal void Complete()
		{
			if (completed) return;
			if (!started) { started = true; Startup(); }
			Apply(1f);
			completed = true;
			if (autoKill) active = false;
			if (onComplete != null) onComplete();
		}
	}

	public class Tweener : Tween
	{
		internal System.Func<Vector3> getter;
		internal System.Action<Vector3> setter;
		internal Vector3 endValue;
		internal Vector3[] path;
		Vector3[] mPoints;
		float[] mLengths;
		Vector3 mStart;

		internal override void Startup()
		{
			mStart = getter();
			if (path == null) return;
			mPoints = new Vector3[path.Length + 1];
			mPoints[0] = mStart;
			for (int i = 0; i < path.Length; ++i) mPoints[i + 1] = path[i];
			mLengths = new float[mPoints.Length];
			for (int i = 1; i < mPoints.Length; ++i) mLengths[i] = mLengths[i - 1] + Vector3.Distance(mPoints[i - 1], mPoints[i]);
		}

		internal override void Apply(float t)
		{
			if (path == null)
			{
				setter(mStart + (endValue - mStart) * t);
				return;
			}
			if (mPoints == null || mPoints.Length == 0) return;
			float total = mLengths[mLengths.Length - 1];
			if (total <= 0f || t >= 1f) { setter(mPoints[mPoints.Length - 1]); return; }
			// Linear path: constant speed along the waypoints.
			float d = total * t;
			for (int i = 1; i < mPoints.Length; ++i)
			{
				if (d <= mLengths[i])
				{
					float seg = mLengths[i] - mLengths[i - 1];
					float f = seg > 0f ? (d - mLengths[i - 1]) / seg : 1f;
					setter(Vector3.Lerp(mPoints[i - 1], mPoints[i], f));
					return;
				}
			}
			setter(mPoints[mPoints.Length - 1]);
		}
	}

	// Hidden object whose Update drives every tween with the frame clock.
	internal class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(Time.deltaTime);
		}
	}

	public static class DOTween
	{
		class Init_ : IDOTweenInit
		{
			/// <summary>
			/// SetCapacity reserves nothing and returns this, and Init ignores recycleAllByDefault,
			/// useSafeMode and logBehaviour, unlike DOTween, which applies them when given; here
			/// Init only creates the runner object.
			/// </summary>
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
		}

		static List<Tween> mTweens = new List<Tween>();
		static DOTweenComponent mRunner;

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			EnsureRunner();
			return new Init_();
		}

		static void EnsureRunner()
		{
			if (mRunner != null) return;
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mRunner = go.AddComponent<DOTweenComponent>();
		}

		internal static void Add(Tween t)
		{
			EnsureRunner();
			mTweens.Add(t);
		}

		internal static void Step(float dt)
		{
			Tween[] copy = mTweens.ToArray();
			for (int i = 0; i < copy.Length; ++i) copy[i].Advance(dt);
			mTweens.RemoveAll(t => !t.active);
		}

		// Kills the tweens whose target or id is targetOrId; with complete, they jump to their end first.
		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			Tween[] copy = mTweens.ToArray();
			for (int i = 0; i < copy.Length; ++i)
			{
				Tween t = copy[i];
				if (!t.active) continue;
				if (!Equals(t.target, targetOrId) && !Equals(t.id, targetOrId)) continue;
				if (complete) t.Complete();
				t.active = false;
				++n;
			}
			mTweens.RemoveAll(t => !t.active);
			return n;
		}

		public static int KillAll(bool complete = false)
		{
			Tween[] copy = mTweens.ToArray();
			for (int i = 0; i < copy.Length; ++i)
			{
				if (complete && copy[i].active) copy[i].Complete();
				copy[i].active = false;
			}
			mTweens.Clear();
			return copy.Length;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener Make(object target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration)
		{
			Tweener t = new Tweener();
			t.target = target;
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.duration = duration;
			DOTween.Add(t);
			return t;
		}

		/// <summary>
		/// snapping is ignored here, so positions are never rounded to whole numbers as DOTween
		/// does when snapping is true.
		/// </summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		// Moves from the current local position through the waypoints (straight segments).
		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// pathType, pathMode, resolution and gizmoColor are ignored, so a CatmullRom path
			// still runs along straight segments, whereas DOTween curves it through the waypoints.
			Tweener t = Make(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration);
			t.path = path != null ? (Vector3[])path.Clone() : new Vector3[0];
			return t;
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
