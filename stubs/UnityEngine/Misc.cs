// Stand-in for the Unity engine (UnityEngine): plain implementation for running the game's scripts under .NET.
// Input, screen, device, application and Android bridge (the Android calls are logged; the device answers its state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Vector3 sMouse, sLastMouse;
		internal static bool sPendDown, sPendUp, sHeld, sDown, sUp;
		static Touch[] sTouches = new Touch[0];
		internal static readonly HashSet<KeyCode> sPendKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> sKeyDown = new HashSet<KeyCode>(), sKeyUp = new HashSet<KeyCode>(), sKeyUpNext = new HashSet<KeyCode>();
		internal static void BeginFrame()
		{
			sDown = sPendDown; sUp = sPendUp; sPendDown = sPendUp = false;
			if (sDown) sHeld = true;
			if (sUp) sHeld = false;
			// On this mobile platform the pointer is also the one finger: its press is a touch that begins, moves or
			// stays while held, and ends on release.
			Vector2 pos = sMouse, delta = sMouse - sLastMouse;
			sLastMouse = sMouse;
			TouchPhase phase = sDown ? TouchPhase.Began : sUp ? TouchPhase.Ended : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
			sTouches = sDown || sUp || sHeld ? new[] { new Touch { position = pos, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } } : new Touch[0];
			sKeyUp = sKeyUpNext;
			sKeyDown = new HashSet<KeyCode>(sPendKeys);
			sKeyUpNext = new HashSet<KeyCode>(sPendKeys);
			sPendKeys.Clear();
		}
		public static Vector3 mousePosition { get { return sMouse; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		/// <summary>
		/// Only the left button (0) is tracked in this stub, so other buttons always give false,
		/// unlike Unity, which also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }
		public static bool GetKeyDown(KeyCode key) { return sKeyDown.Contains(key) || (key == KeyCode.Mouse0 && sDown); }
		public static bool GetKeyUp(KeyCode key) { return sKeyUp.Contains(key) || (key == KeyCode.Mouse0 && sUp); }
		/// <summary>
		/// In this stub a keyboard key counts as held only in the frame it was pressed, and
		/// GetKeyUp reports it in the frame after, unlike Unity, where GetKey stays true while the
		/// key is down and GetKeyUp fires on release.
		/// </summary>
		public static bool GetKey(KeyCode key) { return sKeyDown.Contains(key) || (key == KeyCode.Mouse0 && sHeld); }
		/// <summary>
		/// An unknown key name gives KeyCode.None here and so false, unlike Unity, which throws an
		/// ArgumentException; names are matched to enum member names, so Unity spellings such as
		/// "left shift" are not found.
		/// </summary>
		static KeyCode Parse(string name) { KeyCode k; return Enum.TryParse(name, true, out k) ? k : KeyCode.None; }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool anyKey { get { return sHeld || sKeyDown.Count > 0; } }
		public static bool anyKeyDown { get { return sDown || sKeyDown.Count > 0; } }
		/// <summary>
		/// Axes and buttons always read 0 or false in this stub, unlike Unity, which reads the
		/// inputs set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static int touchCount { get { return sTouches.Length; } }
		public static Touch GetTouch(int index) { if (index < 0 || index >= sTouches.Length) throw new ArgumentException("Index out of bounds."); return sTouches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static bool mousePresent { get { return true; } }
		/// <summary>
		/// A fixed value in this stub, unlike Unity, which reads the device's accelerometer each
		/// frame.
		/// </summary>
		public static Vector3 acceleration { get { return new Vector3(0, 0, -1); } }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		static int sW = 720, sH = 1280;
		public static int width { get { return sW; } }
		public static int height { get { return sH; } }
		public static float dpi { get { return 320f; } }
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = sW, height = sH, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { sW = width; sH = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "device-" + Environment.MachineName.ToLowerInvariant(); } }
		public static string deviceModel { get { return "Host Device"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
		public static string processorType { get { return "ARMv7"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static bool supportsVibration { get { return true; } }
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28,
		Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
		Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback sLogCallback, sLogCallbackThreaded;
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static void RegisterLogCallback(LogCallback handler) { sLogCallback = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { sLogCallbackThreaded = handler; }
		internal static void RaiseLog(string condition, string stack, LogType type)
		{
			void Safe(LogCallback cb) { if (cb == null) return; try { cb(condition, stack, type); } catch (Exception e) { Console.WriteLine("[Exception] in log callback: " + e); } }
			Safe(sLogCallback); Safe(sLogCallbackThreaded); Safe(logMessageReceived); Safe(logMessageReceivedThreaded);
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return Engine.sPendingLevel != null; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0"; } }
		public static string bundleIdentifier { get { return "com.example.game"; } }
		public static string identifier { get { return bundleIdentifier; } }
		public static string unityVersion { get { return "4.6.0f3"; } }
		// The data folder, not made (the Facebook stand-in looks for its kept sign-in there).
		internal static string DataFolder
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(p) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data") : p;
			}
		}
		public static string persistentDataPath { get { string p = DataFolder; System.IO.Directory.CreateDirectory(p); return p; } }
		public static string temporaryCachePath { get { var p = System.IO.Path.Combine(persistentDataPath, "cache"); System.IO.Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return EngineHost.ResourcesPath; } }
		public static string streamingAssetsPath { get { return System.IO.Path.Combine(EngineHost.ResourcesPath, "StreamingAssets"); } }
		public static string loadedLevelName { get { return Engine.sLevelName; } }
		public static int loadedLevel { get { return Engine.sLevelIndex; } }
		public static int levelCount { get { return EngineHost.sScenes.Count; } }
		public static void LoadLevel(string name) { Engine.sPendingLevel = name; }
		public static void LoadLevel(int index)
		{
			int i = 0;
			foreach (var k in EngineHost.sScenes.Keys) { if (i++ == index) { LoadLevel(k); return; } }
			Debug.LogError("Level " + index + " couldn't be loaded.");
		}
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		/// <summary>
		/// OpenURL and CaptureScreenshot only log in this stub, unlike Unity, which opens the
		/// address or writes an image file.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		public static void ExternalEval(string script) { Debug.Log("[Application.ExternalEval] " + script); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("[Application.ExternalCall] " + functionName); }
		public static void CaptureScreenshot(string filename) { Debug.Log("[Application.CaptureScreenshot] " + filename); }
		public static void Quit() { Debug.Log("[Application.Quit]"); EngineHost.QuitRequested = true; Engine.Quit(); }
	}

	public delegate void AndroidJavaRunnable();

	// A Java class or object of the device: each call without a result is logged ("[Android] class.method(args)").
	// Results are what the device holds: nothing but the game plays audio, so the game has audio focus
	// (AudioManager.AUDIOFOCUS_GAIN, 1); others are the type's default.
	public class AndroidJavaObject : IDisposable
	{
		readonly string mClass;
		public AndroidJavaObject(string className, params object[] args) { mClass = className; }
		void Log(string method, object[] args) { Debug.Log("[Android] " + mClass + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")"); }
		static T Answer<T>(string method)
		{
			if (method == "GetAudioFocusState" && typeof(T) == typeof(int)) return (T)(object)1;
			return default(T);
		}
		public void Call(string methodName, params object[] args) { Log(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		/// <summary>
		/// Field reads give the type's default and field writes do nothing in this stub, unlike
		/// Unity, which reaches the Java field through JNI.
		/// </summary>
		public T Get<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void SetStatic<T>(string fieldName, T val) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
