// Stand-in for the Unity engine (UnityEngine): plain implementation for running the game's scripts under .NET.
// The frame loop, lifecycle, coroutines, invokes, messages, instantiation, destruction, host control, Time, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float mSeconds; public WaitForSeconds(float seconds) { mSeconds = seconds; } }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Operations start out done in this stub, so progress reads only 0 or 1, and a coroutine
		/// waiting on one resumes on the next frame. Unity's operations complete over time and
		/// report progress in between.
		/// </summary>
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal IEnumerator mRoot;
		internal string mMethod;
		internal object mWait;
		internal float mUntil;
		internal int mFrame;
		internal bool mDone;
	}

	public static class Time
	{
		internal static float sTime, sReal, sDelta = 1f / 30f, sUnscaledDelta = 1f / 30f, sLevelLoad;
		internal static int sFrame;
		public static float time { get { return sTime; } }
		public static float deltaTime { get { return sDelta; } }
		public static float unscaledDeltaTime { get { return sUnscaledDelta; } }
		public static float unscaledTime { get { return sReal; } }
		/// <summary>
		/// This returns the plain frame delta here, whereas Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return sDelta; } }
		/// <summary>
		/// This advances by EngineHost.FrameStep on each Step instead of by wall-clock time, so it
		/// always equals unscaledTime. In Unity it follows the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return sReal; } }
		public static float timeSinceLevelLoad { get { return sTime - sLevelLoad; } }
		public static int frameCount { get { return sFrame; } }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// FixedUpdate runs once per Step in this stub whatever this value is, while Unity runs it
		/// zero or more times per frame at this interval.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// This equals time here, not the time of the latest fixed step as in Unity.
		/// </summary>
		public static float fixedTime { get { return sTime; } }
		/// <summary>
		/// Step always sets deltaTime to FrameStep times timeScale, so this cap does not limit it
		/// here the way it does in Unity.
		/// </summary>
		public static float maximumDeltaTime { get; set; } = 0.333f;
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		[ThreadStatic] static bool sInCallback;
		static readonly object sLock = new object();
		/// <summary>
		/// This is always true in this stub, while Unity reports true only in the editor and in
		/// development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static void Write(LogType type, string text, string stack)
		{
			string line = type == LogType.Log ? text : type == LogType.Warning ? "[Warning] " + text : type == LogType.Exception ? "[Exception] " + text : "[Error] " + text;
			if (type == LogType.Exception && EngineHost.LogStacks) line += "\n" + stack;
			lock (sLock) { try { (EngineHost.Log ?? Console.WriteLine)(line); } catch { } }
			// Plain Log messages are not raised to the Application log event here, whereas Unity's
			// log callbacks also receive ordinary Log messages. A callback that logs again is not
			// re-entered on the same thread.
			if (type == LogType.Log || sInCallback) return;
			sInCallback = true;
			try { Application.RaiseLog(text, stack ?? "", type); }
			finally { sInCallback = false; }
		}
		static string Stack() { return new System.Diagnostics.StackTrace(2, false).ToString(); }
		public static void Log(object message) { Write(LogType.Log, Str(message), null); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message), Stack()); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message), Stack()); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), Stack()); }
		public static void LogError(object message) { Write(LogType.Error, Str(message), Stack()); }
		public static void LogError(object message, Object context) { Write(LogType.Error, Str(message), Stack()); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), Stack()); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", Stack()); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, Stack()); }
		/// <summary>
		/// The drawing methods and Break do nothing in this stub. In Unity the drawing methods show
		/// the lines in the Scene view, and Break pauses the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
		static string Str(object o) { return o == null ? "Null" : o.ToString(); }
	}

	public static class EngineHost
	{
		internal static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		public static float FrameStep = 1f / 30f;
		public static Action<string> Log = Console.WriteLine;
		public static GameObject ClickTarget;
		public static bool LogStacks = Environment.GetEnvironmentVariable("GAME_LOG_STACKS") == "1";
		public static bool QuitRequested;
		static string sResPath;
		public static string ResourcesPath
		{
			get
			{
				if (sResPath != null) return sResPath;
				foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
					for (var d = new System.IO.DirectoryInfo(start); d != null; d = d.Parent)
					{
						string r = System.IO.Path.Combine(d.FullName, "Resources");
						if (System.IO.Directory.Exists(r) && System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "src"))) return sResPath = r;
					}
				return sResPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			}
			set { sResPath = value; }
		}
		public static NetworkReachability Reachability { get { return Application.internetReachability; } set { Application.internetReachability = value; } }

		// The host's builders for prefabs whose scripts the project needs (path in lower case); art stays blank.
		public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
		// The host's sprite sheets (path in lower case): the sprites an atlas texture is cut into, for Resources.LoadAll.
		public static readonly Dictionary<string, Sprite[]> SpriteSheets = new Dictionary<string, Sprite[]>();
		public static void RegisterScene(string name, Action build) { sScenes[name] = build; }
		// The host's start: the device's settings of this start (GAME_NETWORK: a NetworkReachability name, GAME_LANGUAGE:
		// a SystemLanguage name; unset leaves them as they are), then the scene.
		public static void LoadScene(string name)
		{
			NetworkReachability network;
			SystemLanguage language;
			if (Enum.TryParse(Environment.GetEnvironmentVariable("GAME_NETWORK"), true, out network)) Application.internetReachability = network;
			if (Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out language)) Application.systemLanguage = language;
			Engine.LoadScene(name);
		}
		// The app goes to the background (true) or comes back (false): the engine tells every script, focus first on
		// the way out and last on the way back.
		public static void Pause(bool paused)
		{
			if (paused) Engine.SendAll("OnApplicationFocus", false);
			Engine.SendAll("OnApplicationPause", paused);
			if (!paused) Engine.SendAll("OnApplicationFocus", true);
		}
		public static void Step() { Engine.Step(); }
		public static void Run(float seconds)
		{
			float end = Time.sReal + seconds - FrameStep * 0.5f;
			while (Time.sReal < end) Engine.Step();
		}
		public static List<GameObject> Roots() { return Engine.sRoots.Where(g => !g.mDestroyed).ToList(); }
		public static GameObject FindPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var parts = path.Split('/');
			foreach (var r in Roots())
			{
				if (r.name != parts[0]) continue;
				Transform cur = r.transform;
				for (int i = 1; i < parts.Length && cur != null; i++)
				{
					// A step "name[n]" is the n-th child of that name (from 1); "name" is the first.
					string step = parts[i];
					int n = 1, open = step.LastIndexOf('[');
					if (open > 0 && step.EndsWith("]") && int.TryParse(step.Substring(open + 1, step.Length - open - 2), out n)) step = step.Substring(0, open);
					else n = 1;
					Transform next = null;
					foreach (var c in cur.mChildren) if (!c.mDestroyed && c.mGameObject.name == step && --n == 0) { next = c; break; }
					cur = next;
				}
				if (cur != null) return cur.mGameObject;
			}
			return null;
		}
		public static void MouseMove(Vector3 screenPos) { Input.sMouse = screenPos; }
		public static void MouseDown() { Input.sPendDown = true; }
		public static void MouseUp() { Input.sPendUp = true; }
		public static void KeyPress(KeyCode k) { Input.sPendKeys.Add(k); }
		public static Vector3 ScreenPointOf(GameObject go)
		{
			if (go == null) return Vector3.zero;
			Vector3 world = go.transform.position;
			var col = go.FindComp(typeof(Collider)) as Collider;
			if (col != null) world = col.bounds.center;
			else { var c2 = go.FindComp(typeof(Collider2D)) as Collider2D; if (c2 != null) world = c2.bounds.center; }
			Camera cam = Camera.ForLayer(go.layer);
			return cam != null ? cam.WorldToScreenPoint(world) : new Vector3(world.x, world.y, 0);
		}
		public static bool Placeholder(GameObject go) { return go != null && go.mPlaceholder; }
		public static GameObject MakePlaceholder(string name) { var go = new GameObject(name); go.mPlaceholder = true; return go; }
		public static void Reset()
		{
			foreach (var r in Engine.sRoots.ToArray()) Engine.DestroyNow(r);
			Engine.sRoots.Clear(); Engine.sCoroutines.Clear(); Engine.sInvokes.Clear(); Engine.sPending.Clear(); Engine.sDelayed.Clear();
			Engine.sBehaviours.Clear(); Engine.sPendingLevel = null; ClickTarget = null;
			// The clock starts again, as in a new process.
			Time.sTime = Time.sReal = Time.sLevelLoad = 0f;
		}
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> sRoots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static readonly List<Invocation> sInvokes = new List<Invocation>();
		internal static readonly List<Object> sPending = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> sDelayed = new List<KeyValuePair<float, Object>>();
		internal static string sPendingLevel;
		internal static string sLevelName = "";
		internal static int sLevelIndex, sLoads;
		[ThreadStatic] internal static GameObject sConstructing;

		internal sealed class Invocation { public MonoBehaviour mb; public string method; public float at; public float repeat; }

		// ---- construction ----
		internal static Component Construct(Type t, GameObject go)
		{
			var prev = sConstructing;
			sConstructing = go;
			try
			{
				var c = (Component)Activator.CreateInstance(t, true);
				c.mGameObject = go;
				return c;
			}
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { sConstructing = prev; }
		}
		internal static Component AddComponent(GameObject go, Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) { Debug.LogError("AddComponent: cannot add " + t); return null; }
			if (t == typeof(Transform)) return go.mTransform;
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && go.FindComp(rt) == null) { var at = AddableType(rt); if (at != null) AddComponent(go, at); }
			var c = Construct(t, go);
			go.mComps.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) { sBehaviours.Add(mb); if (go.Live) Activate(mb); }
			return c;
		}
		internal static Type AddableType(Type t)
		{
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(Collider2D)) return typeof(BoxCollider2D);
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters) return null;
			return t;
		}
		internal static Transform MakeChild(Transform parent, string name)
		{
			var go = new GameObject(name);
			go.mPlaceholder = true;
			go.layer = parent.mGameObject.layer;
			go.transform.SetParent(parent, false);
			return go.transform;
		}
		static readonly Dictionary<string, Type> sTypeCache = new Dictionary<string, Type>();
		internal static Type TypeByName(string name)
		{
			Type t;
			if (sTypeCache.TryGetValue(name, out t)) return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (var x in types) if (x.Name == name || x.FullName == name) { t = x; break; }
				if (t != null) break;
			}
			return sTypeCache[name] = t;
		}

		// ---- component queries ----
		internal static List<Component> Comps(GameObject go, Type t)
		{
			var r = new List<Component>();
			foreach (var c in go.mComps) if (!c.mDestroyed && t.IsInstanceOfType(c)) r.Add(c);
			return r;
		}
		internal static T[] Cast<T>(List<Component> l) { var r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i]; return r; }
		internal static Component InChildren(GameObject go, Type t, bool inactive)
		{
			if (!inactive && !go.Live) return null;
			var c = go.FindComp(t);
			if (c != null) return c;
			foreach (var ch in go.mTransform.mChildren) { c = InChildren(ch.mGameObject, t, inactive); if (c != null) return c; }
			return null;
		}
		internal static List<Component> AllInChildren(GameObject go, Type t, bool inactive)
		{
			var r = new List<Component>();
			Collect(go, t, inactive, r, true);
			return r;
		}
		static void Collect(GameObject go, Type t, bool inactive, List<Component> r, bool top)
		{
			if (!inactive && !go.mActiveSelf) return;
			if (!inactive && top && !go.Live && !go.mIsAsset && go.transform.mParent != null && !go.transform.mParent.mGameObject.Live) return;
			r.AddRange(Comps(go, t));
			foreach (var ch in go.mTransform.mChildren) Collect(ch.mGameObject, t, inactive, r, false);
		}
		internal static Component InParent(GameObject go, Type t)
		{
			for (var tr = go.mTransform; tr != null; tr = tr.mParent)
			{
				if (!tr.mGameObject.Live) continue;
				var c = tr.mGameObject.FindComp(t);
				if (c != null) return c;
			}
			return null;
		}
		internal static IEnumerable<GameObject> AllSceneObjects(bool activeOnly)
		{
			foreach (var r in sRoots.ToArray())
				foreach (var g in Subtree(r))
					if (!g.mDestroyed && (!activeOnly || g.Live)) yield return g;
		}
		internal static List<GameObject> Subtree(GameObject go)
		{
			var r = new List<GameObject>();
			void Walk(GameObject g) { r.Add(g); foreach (var c in g.mTransform.mChildren) Walk(c.mGameObject); }
			Walk(go);
			return r;
		}
		internal static GameObject FindGameObject(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool abs = name[0] == '/';
				var parts = name.TrimStart('/').Split('/');
				foreach (var g in AllSceneObjects(true))
				{
					if (g.name != parts[0] || (abs && g.transform.mParent != null)) continue;
					Transform cur = g.transform;
					for (int i = 1; i < parts.Length && cur != null; i++)
					{
						Transform next = null;
						foreach (var c in cur.mChildren) if (c.mGameObject.name == parts[i] && c.mGameObject.Live) { next = c; break; }
						// Unlike Unity's GameObject.Find, which returns null for a missing path, a
						// step under a placeholder object here creates the missing child as a new
						// placeholder that inherits the parent's layer.
						if (next == null && cur.mGameObject.mPlaceholder) next = MakeChild(cur, parts[i]);
						cur = next;
					}
					if (cur != null) return cur.mGameObject;
				}
				return null;
			}
			foreach (var g in AllSceneObjects(true)) if (g.name == name) return g;
			return null;
		}

		// ---- lifecycle ----
		sealed class ScriptInfo { public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnLevelWasLoaded, OnApplicationQuit; }
		static readonly Dictionary<Type, ScriptInfo> sInfos = new Dictionary<Type, ScriptInfo>();
		static ScriptInfo Info(Type t)
		{
			ScriptInfo i;
			if (!sInfos.TryGetValue(t, out i))
			{
				i = new ScriptInfo
				{
					Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
					Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0), FixedUpdate = FindMethod(t, "FixedUpdate", 0),
					OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
					OnLevelWasLoaded = FindMethod(t, "OnLevelWasLoaded", 1), OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0)
				};
				sInfos[t] = i;
			}
			return i;
		}
		static readonly Dictionary<(Type, string), List<MethodInfo>> sMethods = new Dictionary<(Type, string), List<MethodInfo>>();
		static List<MethodInfo> Methods(Type t, string name)
		{
			List<MethodInfo> l;
			if (sMethods.TryGetValue((t, name), out l)) return l;
			l = new List<MethodInfo>();
			for (var x = t; x != null && x != typeof(object); x = x.BaseType)
				foreach (var m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
			sMethods[(t, name)] = l;
			return l;
		}
		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			foreach (var m in Methods(t, name)) if (m.GetParameters().Length == args) return m;
			return null;
		}
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
		internal static void CallIfExists(object target, string name) { Call(target, FindMethod(target.GetType(), name, 0), null); }

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				Call(mb, Info(mb.GetType()).Awake, null);
			}
			if (mb.mEnabled && !mb.mDestroyed && mb.mGameObject.Live) Enable(mb);
		}
		internal static void Enable(MonoBehaviour mb)
		{
			if (!mb.mAwoken) { Activate(mb); return; }
			if (mb.mEnabledCalled) return;
			mb.mEnabledCalled = true;
			Call(mb, Info(mb.GetType()).OnEnable, null);
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.mEnabledCalled) return;
			mb.mEnabledCalled = false;
			Call(mb, Info(mb.GetType()).OnDisable, null);
		}
		internal static void Refresh(GameObject root)
		{
			foreach (var go in Subtree(root))
			{
				if (go.mDestroyed) continue;
				bool live = go.Live;
				foreach (var c in go.mComps.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null || mb.mDestroyed) continue;
					if (live && go.Live) { if (!mb.mAwoken || (mb.mEnabled && !mb.mEnabledCalled)) Activate(mb); }
					else if (!live)
					{
						Disable(mb);
						foreach (var co in sCoroutines) if (co.mOwner == mb) co.mDone = true;
					}
				}
			}
		}

		// ---- coroutines / invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (mb.mGameObject == null || !mb.mGameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { mOwner = mb, mRoot = e, mMethod = method };
			co.mStack.Push(e);
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> pred)
		{
			foreach (var co in sCoroutines) if (co.mOwner == mb && pred(co)) co.mDone = true;
		}
		static void Advance(Coroutine co)
		{
			while (!co.mDone)
			{
				var top = co.mStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.mDone = true; return; }
				if (co.mDone) return;
				if (!moved)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) { co.mDone = true; return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator ie) { co.mStack.Push(ie); continue; }
				co.mWait = y;
				co.mFrame = Time.sFrame;
				if (y is WaitForSeconds ws) co.mUntil = Time.sTime + ws.mSeconds;
				return;
			}
		}
		static bool Ready(Coroutine co)
		{
			var w = co.mWait;
			if (w is WaitForSeconds) return Time.sTime >= co.mUntil - 1e-5f;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine c) return c.mDone;
			// Any other yielded object, such as a WaitForEndOfFrame, resumes on a later Step here,
			// whereas Unity resumes end-of-frame waits within the same frame.
			return Time.sFrame > co.mFrame;
		}
		static void RunCoroutines()
		{
			foreach (var co in sCoroutines.ToArray())
			{
				if (co.mDone) continue;
				if (co.mOwner.mDestroyed || co.mOwner.mGameObject == null || !co.mOwner.mGameObject.Live) { co.mDone = true; continue; }
				if (co.mFrame == Time.sFrame && !(co.mWait is WaitForSeconds) && !(co.mWait is Coroutine) && !(co.mWait is WWW)) continue;
				bool ready;
				try { ready = Ready(co); } catch (Exception e) { Debug.LogException(e); co.mDone = true; continue; }
				if (ready) Advance(co);
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			sInvokes.Add(new Invocation { mb = mb, method = method, at = Time.sTime + time, repeat = repeat });
		}
		static void RunInvokes()
		{
			foreach (var inv in sInvokes.ToArray())
			{
				if (!sInvokes.Contains(inv)) continue;
				if (inv.mb.mDestroyed) { sInvokes.Remove(inv); continue; }
				if (Time.sTime + 1e-5f < inv.at) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat; else if (inv.repeat == 0f) inv.at = Time.sTime + Time.sDelta; else sInvokes.Remove(inv);
				var m = FindMethod(inv.mb.GetType(), inv.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.mb, m, null);
			}
		}

		// ---- messages ----
		internal static bool SendTo(GameObject go, string name, object value, bool hasValue)
		{
			bool found = false;
			foreach (var c in go.mComps.ToArray())
			{
				if (c.mDestroyed || !(c is MonoBehaviour)) continue;
				var list = Methods(c.GetType(), name);
				if (list.Count == 0) continue;
				MethodInfo pick = null; object[] args = null;
				if (hasValue)
					foreach (var m in list)
					{
						var ps = m.GetParameters();
						if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value)))
						{ pick = m; args = new[] { value }; break; }
					}
				if (pick == null) foreach (var m in list) if (m.GetParameters().Length == 0) { pick = m; break; }
				if (pick == null)
				{
					Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name);
					found = true;
					continue;
				}
				found = true;
				Call(c, pick, args);
			}
			return found;
		}
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions opt)
		{
			if (go.mDestroyed || !go.Live) return;
			bool found = SendTo(go, name, value, hasValue);
			if (!found && opt == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions opt)
		{
			bool found = false;
			foreach (var g in Subtree(go)) if (g.Live && !g.mDestroyed) found |= SendTo(g, name, value, hasValue);
			if (!found && opt == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}
		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions opt)
		{
			bool found = false;
			for (var t = go.mTransform; t != null; t = t.mParent) if (!t.mDestroyed && t.mGameObject.Live) found |= SendTo(t.mGameObject, name, value, hasValue);
			if (!found && opt == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) { sDelayed.Add(new KeyValuePair<float, Object>(Time.sTime + t, obj)); return; }
			if (obj.mPendingDestroy) return;
			obj.mPendingDestroy = true;
			sPending.Add(obj);
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.mDestroyed) return;
			var go = obj as GameObject;
			if (go != null) { DestroyGameObject(go); return; }
			var c = obj as Component;
			if (c != null)
			{
				if (c is Transform) { DestroyGameObject(c.mGameObject); return; }
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					Disable(mb);
					if (mb.mAwoken) Call(mb, Info(mb.GetType()).OnDestroy, null);
					sBehaviours.Remove(mb);
					foreach (var co in sCoroutines) if (co.mOwner == mb) co.mDone = true;
					sInvokes.RemoveAll(i => i.mb == mb);
				}
				c.mDestroyed = true;
				c.mGameObject?.mComps.Remove(c);
				return;
			}
			Engine.CallIfExists(obj, "OnDestroy");
			obj.mDestroyed = true;
		}
		static void DestroyGameObject(GameObject go)
		{
			if (go.mDestroyed) return;
			var all = Subtree(go);
			foreach (var g in all) foreach (var c in g.mComps.ToArray()) if (c is MonoBehaviour mb && !mb.mDestroyed) Disable(mb);
			foreach (var g in all)
				foreach (var c in g.mComps.ToArray())
					if (c is MonoBehaviour mb && !mb.mDestroyed && mb.mAwoken) Call(mb, Info(mb.GetType()).OnDestroy, null);
			var tr = go.mTransform;
			if (tr.mParent != null) tr.mParent.mChildren.Remove(tr);
			sRoots.Remove(go);
			foreach (var g in all)
			{
				g.mDestroyed = true;
				foreach (var c in g.mComps)
				{
					c.mDestroyed = true;
					if (c is MonoBehaviour mb)
					{
						sBehaviours.Remove(mb);
						foreach (var co in sCoroutines) if (co.mOwner == mb) co.mDone = true;
						sInvokes.RemoveAll(i => i.mb == mb);
					}
				}
			}
			if (EngineHost.ClickTarget != null && EngineHost.ClickTarget.mDestroyed) EngineHost.ClickTarget = null;
		}
		static void FlushDestroy()
		{
			for (int i = sDelayed.Count - 1; i >= 0; i--)
				if (sDelayed[i].Key <= Time.sTime + 1e-5f) { ScheduleDestroy(sDelayed[i].Value, 0f); sDelayed.RemoveAt(i); }
			while (sPending.Count > 0)
			{
				var list = sPending.ToArray();
				sPending.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		// ---- scenes / frame ----
		internal static void LoadScene(string name)
		{
			Action build;
			if (!EngineHost.sScenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (var r in sRoots.ToArray()) if (!r.mDontDestroy) DestroyNow(r);
			foreach (var o in sPending.ToArray()) if (o.mDestroyed) sPending.Remove(o);
			int index = EngineHost.sScenes.Keys.ToList().IndexOf(name);
			sLevelName = name;
			sLevelIndex = index;
			Time.sLevelLoad = Time.sTime;
			build();
			if (sLoads++ == 0) return;
			foreach (var mb in sBehaviours.ToArray())
			{
				if (mb.mDestroyed || !mb.mGameObject.Live) continue;
				var m = Info(mb.GetType()).OnLevelWasLoaded;
				if (m != null) Call(mb, m, new object[] { index });
			}
		}
		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (var mb in sBehaviours.ToArray())
				{
					if (mb.mStarted || mb.mDestroyed || !mb.mEnabledCalled) continue;
					mb.mStarted = true;
					any = true;
					var m = Info(mb.GetType()).Start;
					if (m == null) continue;
					var r = Call(mb, m, null) as IEnumerator;
					if (r != null && !mb.mDestroyed) StartCoroutine(mb, r, "Start");
				}
				if (!any) break;
			}
		}
		static void RunPhase(Func<ScriptInfo, MethodInfo> pick)
		{
			foreach (var mb in sBehaviours.ToArray())
			{
				if (!mb.mStarted || mb.mDestroyed || !mb.mEnabledCalled) continue;
				var m = pick(Info(mb.GetType()));
				if (m != null) Call(mb, m, null);
			}
		}
		internal static void Step()
		{
			float scale = Time.timeScale;
			Time.sUnscaledDelta = EngineHost.FrameStep;
			Time.sDelta = EngineHost.FrameStep * scale;
			Time.sTime += Time.sDelta;
			Time.sReal += EngineHost.FrameStep;
			Time.sFrame++;
			WWW.WaitInFlight();
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per Step, before Update, and no physics simulation is
			// stepped. Unity runs FixedUpdate zero or more times per frame by fixedDeltaTime and
			// simulates physics after each run.
			RunPhase(i => i.FixedUpdate);
			RunPhase(i => i.Update);
			RunCoroutines();
			RunInvokes();
			RunStarts();
			RunPhase(i => i.LateUpdate);
			FlushDestroy();
			if (sPendingLevel != null) { var l = sPendingLevel; sPendingLevel = null; LoadScene(l); }
		}
		internal static void SendAll(string message, bool value)
		{
			foreach (var mb in sBehaviours.ToArray())
			{
				if (mb.mDestroyed || !mb.mAwoken) continue;
				var m = FindMethod(mb.GetType(), message, 1) ?? FindMethod(mb.GetType(), message, 0);
				if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
		}
		internal static void Quit()
		{
			foreach (var mb in sBehaviours.ToArray()) if (!mb.mDestroyed && mb.mAwoken) Call(mb, Info(mb.GetType()).OnApplicationQuit, null);
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.mGameObject;
			if (srcGo == null)
			{
				var copy = (Object)CloneObject(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var gos = Subtree(srcGo);
			foreach (var g in gos)
			{
				var ng = new GameObject(g.name, true);
				ng.mActiveSelf = g.mActiveSelf; ng.layer = g.layer; ng.tag = g.tag; ng.mPlaceholder = g.mPlaceholder; ng.hideFlags = g.hideFlags;
				var t = g.mTransform; var nt = ng.mTransform;
				nt.mLocalPos = t.mLocalPos; nt.mLocalRot = t.mLocalRot; nt.mLocalScale = t.mLocalScale;
				map[g] = ng; map[t] = nt;
				if (g != srcGo) { var np = (Transform)map[t.mParent]; nt.mParent = np; np.mChildren.Add(nt); }
			}
			foreach (var g in gos)
			{
				var ng = (GameObject)map[g];
				foreach (var c in g.mComps)
				{
					if (c is Transform || c.mDestroyed) continue;
					var nc = Construct(c.GetType(), ng);
					ng.mComps.Add(nc);
					map[c] = nc;
				}
			}
			foreach (var g in gos)
				foreach (var c in g.mComps)
				{
					if (c is Transform || c.mDestroyed) continue;
					var nc = (Component)map[c];
					if (c is Behaviour b) ((Behaviour)nc).mEnabled = b.mEnabled;
					CopyFields(c, nc, map, !(c is MonoBehaviour) || c.GetType().Namespace == "UnityEngine");
				}
			var root = (GameObject)map[srcGo];
			root.name = srcGo.name + "(Clone)";
			var rt = root.mTransform;
			if (pos.HasValue) rt.mLocalPos = pos.Value;
			if (rot.HasValue) rt.mLocalRot = rot.Value;
			foreach (var g in gos) foreach (var c in ((GameObject)map[g]).mComps) if (c is MonoBehaviour mb) sBehaviours.Add(mb);
			root.mIsAsset = false;
			if (parent != null)
			{
				Vector3 wp = rt.mLocalPos; Quaternion wr = rt.mLocalRot;
				rt.mParent = parent; parent.mChildren.Add(rt);
				if (worldSpace || pos.HasValue) { rt.position = wp; rt.rotation = wr; }
			}
			else sRoots.Add(root);
			if (root.Live) Refresh(root);
			if (original is Component) return map[original] as Object;
			return root;
		}
		static object CloneObject(object o)
		{
			var t = o.GetType();
			var copy = Activator.CreateInstance(t, true);
			for (var x = t; x != null && x != typeof(Object) && x != typeof(object); x = x.BaseType)
				foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, f.GetValue(o));
			return copy;
		}
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
		{
			for (var x = src.GetType(); x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(object); x = x.BaseType)
				foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (all)
					{
						var v = f.GetValue(src);
						object m;
						if (v != null && map.TryGetValue(v, out m)) v = m;
						f.SetValue(dst, v);
						continue;
					}
					if (!Serialized(f)) continue;
					bool ok;
					var nv = CopyValue(f.GetValue(src), f.FieldType, map, 0, out ok);
					if (ok) f.SetValue(dst, nv);
				}
		}
		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			return t.IsSerializable;
		}
		static object CopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out bool ok)
		{
			ok = IsSerializableType(declared) && depth < 8;
			if (!ok) return null;
			if (v == null) return null;
			var t = v.GetType();
			if (v is Object uo) { object m; if (map.TryGetValue(uo, out m)) return m; return uo.mDestroyed ? null : uo; }
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (t.IsArray)
			{
				var a = (Array)v; var et = t.GetElementType();
				var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) { bool e; na.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1, out e), i); }
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var et = t.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) { bool k; nl.Add(CopyValue(e, et, map, depth + 1, out k)); }
				return nl;
			}
			if (t.Namespace == "UnityEngine" && t.IsValueType) return v;
			object copy;
			try { copy = Activator.CreateInstance(t, true); } catch { copy = RuntimeHelpers.GetUninitializedObject(t); }
			for (var x = t; x != null && x != typeof(object) && x != typeof(ValueType); x = x.BaseType)
				foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f)) continue;
					bool k;
					var nv = CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out k);
					if (k) f.SetValue(copy, nv);
				}
			return copy;
		}
	}
}
