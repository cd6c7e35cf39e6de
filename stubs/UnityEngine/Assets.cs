// Stand-in for the Unity engine (UnityEngine): plain implementation for running the game's scripts under .NET.
// Assets: Resources (data files under Resources/, blank art, placeholder prefabs), TextAsset, ScriptableObject data,
// PlayerPrefs, AssetBundle, Caching, textures/materials/renderers/sprites/fonts, audio, animation and GUI (all state only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] mBytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { mBytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public byte[] bytes { get { return mBytes; } }
		public string text
		{
			get
			{
				var b = mBytes;
				if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
				return Encoding.UTF8.GetString(b);
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		internal static string FindFile(string path, params string[] exts)
		{
			string root = EngineHost.ResourcesPath;
			foreach (var ext in exts)
			{
				string p = Path.Combine(root, path + ext);
				if (File.Exists(p)) return p;
			}
			// case-insensitive fallback, as the engine's asset lookup ignores case
			string dir = root;
			var parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir)) return null;
				var d = Directory.GetDirectories(dir).FirstOrDefault(x => string.Equals(Path.GetFileName(x), parts[i], StringComparison.OrdinalIgnoreCase));
				if (d == null) return null;
				dir = d;
			}
			if (!Directory.Exists(dir)) return null;
			var files = Directory.GetFiles(dir);
			foreach (var ext in exts)
			{
				var f = files.FirstOrDefault(x => string.Equals(Path.GetFileName(x), parts[parts.Length - 1] + ext, StringComparison.OrdinalIgnoreCase));
				if (f != null) return f;
			}
			return null;
		}
		static string LastPart(string path) { int i = path.LastIndexOf('/'); return i >= 0 ? path.Substring(i + 1) : path; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			var type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path.ToLowerInvariant();
			Object o;
			if (sCache.TryGetValue(key, out o) && o != null) return o;
			o = LoadNew(path, type);
			if (o != null) sCache[key] = o;
			return o;
		}
		static Object LoadNew(string path, Type type)
		{
			string name = LastPart(path);
			if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
			{
				var f = FindFile(path, ".bytes", ".txt", ".json", ".xml", ".csv");
				if (f != null) return new TextAsset { name = name, mBytes = File.ReadAllBytes(f) };
				if (type != typeof(Object)) return null;
			}
			// ScriptableObject subclasses come from a .json file filled by JsonFill, where Unity
			// loads a serialized asset; a parse error is only logged, and the partly filled object
			// is still returned.
			if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
			{
				var f = FindFile(path, ".json");
				if (f == null) return null;
				var so = ScriptableObject.CreateInstance(type);
				so.name = name;
				try { using (var doc = JsonDocument.Parse(File.ReadAllBytes(f))) JsonFill.Fill(so, doc.RootElement); }
				catch (Exception e) { Debug.LogException(e); }
				return so;
			}
			// Unlike Unity, whose Resources.Load gives null when nothing exists at the path, this
			// stub builds a placeholder GameObject for Object, GameObject and component requests
			// even when no file is found.
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, true);
				go.mPlaceholder = true;
				// A prefab's layout (one child path a line) gives the blank prefab the children its scripts search by name.
				var layout = FindFile(path, ".prefab");
				if (layout != null)
					foreach (var line in File.ReadAllLines(layout))
						if (line.Trim().Length > 0 && !line.StartsWith("#")) go.transform.Find(line.Trim());
				Action<GameObject> build;
				if (EngineHost.Prefabs.TryGetValue(path.ToLowerInvariant(), out build)) build(go);
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return go.GetOrAdd(type);
			}
			// Any other concrete type is made by reflection with no asset behind it, where Unity
			// would return null; only a type that cannot be constructed gives null.
			if (type.IsAbstract) return null;
			try { var o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; }
			catch { return null; }
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).OfType<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var r = new List<Object>();
			Sprite[] sheet;
			if (path != null && EngineHost.SpriteSheets.TryGetValue(path.ToLowerInvariant(), out sheet))
				r.AddRange(sheet.Where(x => (systemTypeInstance ?? typeof(Object)).IsInstanceOfType(x)));
			string dir = Path.Combine(EngineHost.ResourcesPath, path ?? "");
			if (Directory.Exists(dir))
				foreach (var f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
				{
					var rel = (path.Length > 0 ? path.TrimEnd('/') + "/" : "") + Path.GetFileNameWithoutExtension(f);
					var o = Load(rel, systemTypeInstance);
					if (o != null && !r.Contains(o)) r.Add(o);
				}
			return r.ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// Does nothing, unlike Unity, which unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	internal static class JsonFill
	{
		internal static void Fill(object target, JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			for (var t = target.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					JsonElement v;
					if (!e.TryGetProperty(f.Name, out v)) continue;
					f.SetValue(target, Read(v, f.FieldType));
				}
		}
		internal static object Read(JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			var u = Nullable.GetUnderlyingType(t);
			if (u != null) t = u;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (v.ValueKind == JsonValueKind.String) return Convert.ChangeType(v.GetString(), t, System.Globalization.CultureInfo.InvariantCulture);
				if (t == typeof(float)) return (float)v.GetDouble();
				if (t == typeof(double)) return v.GetDouble();
				if (t == typeof(decimal)) return v.GetDecimal();
				return Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t)) return v.ValueKind == JsonValueKind.String ? Resources.Load(v.GetString(), t) : null;
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var items = v.EnumerateArray().Select(x => Read(x, et)).ToList();
				var a = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				var et = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateArray()) l.Add(Read(x, et));
				return l;
			}
			if (typeof(IDictionary).IsAssignableFrom(t) && t.IsGenericType)
			{
				var ga = t.GetGenericArguments();
				var d = (IDictionary)Activator.CreateInstance(t);
				foreach (var p in v.EnumerateObject())
				{
					object k = ga[0] == typeof(string) ? p.Name : ga[0].IsEnum ? Enum.Parse(ga[0], p.Name) : Convert.ChangeType(p.Name, ga[0], System.Globalization.CultureInfo.InvariantCulture);
					d[k] = Read(p.Value, ga[1]);
				}
				return d;
			}
			object o;
			try { o = Activator.CreateInstance(t, true); } catch { o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			Fill(o, v);
			return o;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> sData;
		static string sFile;
		static Dictionary<string, string[]> Data
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (sData == null || sFile != f)
				{
					sFile = f;
					sData = new Dictionary<string, string[]>();
					try { if (File.Exists(f)) sData = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)) ?? sData; }
					catch (Exception e) { Console.WriteLine("[Warning] PlayerPrefs file unreadable: " + e.Message); }
				}
				return sData;
			}
		}
		/// <summary>
		/// Writes the whole file on every change, whereas Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		static void Set(string key, string type, string value) { Data[key] = new[] { type, value }; Save(); }
		static string Get(string key, string type) { string[] v; return Data.TryGetValue(key, out v) && v.Length == 2 && v[0] == type ? v[1] : null; }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { var s = Get(key, "int"); return s == null ? defaultValue : int.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { var s = Get(key, "float"); return s == null ? defaultValue : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
		public static void Save()
		{
			var d = Data;
			try { File.WriteAllText(sFile, JsonSerializer.Serialize(d)); }
			catch (Exception e) { Console.WriteLine("[Warning] PlayerPrefs not saved: " + e.Message); }
		}
	}

	public class AssetBundle : Object
	{
		internal readonly Dictionary<string, Object> mAssets = new Dictionary<string, Object>();
		public Object mainAsset { get; internal set; }
		public bool Contains(string name) { return mAssets.ContainsKey(name); }
		public Object Load(string name) { return LoadAsset(name, typeof(Object)); }
		public Object Load(string name, Type type) { return LoadAsset(name, type); }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type) { Object o; return mAssets.TryGetValue(name, out o) && type.IsInstanceOfType(o) ? o : null; }
		public Object[] LoadAll() { return mAssets.Values.ToArray(); }
		public Object[] LoadAll(Type type) { return mAssets.Values.Where(type.IsInstanceOfType).ToArray(); }
		public Object[] LoadAllAssets() { return LoadAll(); }
		public void Unload(bool unloadAllLoadedObjects) { mAssets.Clear(); mainAsset = null; }
		/// <summary>
		/// The bytes are ignored and the bundle is always empty, unlike Unity, which loads the
		/// bundle's assets from them.
		/// </summary>
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool enabled { get; set; } = true;
		/// <summary>
		/// Fixed values: 1L &lt;&lt; 30 bytes are always reported free and none occupied, and
		/// IsVersionCached is always false, whatever is on disk.
		/// </summary>
		public static long spaceFree { get { return 1L << 30; } }
		public static long spaceOccupied { get { return 0; } }
		public static long maximumAvailableDiskSpace { get; set; } = 1L << 30;
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	// ---- rendering (state only) ----

	public class Texture : Object
	{
		internal int mWidth = 2, mHeight = 2;
		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] mPixels;
		public Texture2D() { }
		public Texture2D(int width, int height) { mWidth = width; mHeight = height; }
		Color[] Px { get { if (mPixels == null || mPixels.Length != mWidth * mHeight) mPixels = new Color[Math.Max(0, mWidth * mHeight)]; return mPixels; } }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < mWidth && y < mHeight) Px[y * mWidth + x] = c; }
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < mWidth && y < mHeight ? Px[y * mWidth + x] : new Color(); }
		/// <summary>
		/// Unlike Unity, there is no interpolation and no wrapping: the lower nearest pixel is
		/// taken, so u of 1 gives x equal to width, which is out of range and returns new Color().
		/// </summary>
		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * mWidth), (int)(v * mHeight)); }
		public void SetPixels(Color[] colors) { if (colors != null) Array.Copy(colors, Px, Math.Min(colors.Length, Px.Length)); }
		public Color[] GetPixels() { return (Color[])Px.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height) { mWidth = width; mHeight = height; mPixels = null; return true; }
		public bool LoadImage(byte[] data)
		{
			// Only width and height are read, as big-endian integers from bytes 16 to 23 of PNG
			// data; no pixels are decoded, and any other non-empty data returns true with the size
			// unchanged, where Unity returns false for data it cannot decode.
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50)
			{
				mWidth = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				mHeight = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				mPixels = null;
				return true;
			}
			return data != null && data.Length > 0;
		}
		/// <summary>
		/// Always an empty array, unlike Unity, which returns the encoded image.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		/// <summary>
		/// A new blank 4x4 texture on each call, with no white or black pixels set, unlike Unity's
		/// shared textures.
		/// </summary>
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}

	public class Sprite : Object
	{
		public Rect rect { get; internal set; }
		public Rect textureRect { get { return rect; } }
		public Texture2D texture { get; internal set; }
		public Vector2 pivot { get; internal set; }
		public Vector4 border { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
		/// <summary>
		/// Never null: any name creates and caches a shader, where Unity returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s; if (!sShaders.TryGetValue(name, out s)) sShaders[name] = s = new Shader { name = name }; return s; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
		public int renderQueue { get { return 2000; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { if (source != null) { shader = source.shader; CopyPropertiesFromMaterial(source); name = source.name; renderQueue = source.renderQueue; } }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public int passCount { get { return 1; } }
		public bool HasProperty(string name) { return mProps.ContainsKey(name); }
		public void SetColor(string name, Color c) { mProps[name] = c; }
		public Color GetColor(string name) { object v; return mProps.TryGetValue(name, out v) && v is Color c ? c : Color.white; }
		public void SetFloat(string name, float f) { mProps[name] = f; }
		public float GetFloat(string name) { object v; return mProps.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void SetInt(string name, int i) { mProps[name] = (float)i; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 v) { mProps[name] = v; }
		public Vector4 GetVector(string name) { object v; return mProps.TryGetValue(name, out v) && v is Vector4 x ? x : Vector4.zero; }
		public void SetTexture(string name, Texture t) { mProps[name] = t; }
		public Texture GetTexture(string name) { object v; return mProps.TryGetValue(name, out v) ? v as Texture : null; }
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.mProps) mProps[kv.Key] = kv.Value; }
	}

	public class Font : Object
	{
		public delegate void FontTextureRebuildCallback();
		public FontTextureRebuildCallback textureRebuildCallback;
		public static event Action<Font> textureRebuilt;
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public int fontSize { get { return 16; } }
		public string[] fontNames { get; set; }
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
	}

	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return mMaterials.Length > 0 ? mMaterials[0] : null; } set { mMaterials = value == null ? new Material[0] : new[] { value }; } }
		public Material material
		{
			get { if (mMaterials.Length == 0) mMaterials = new[] { new Material() }; return mMaterials[0]; }
			set { sharedMaterial = value; }
		}
		public Material[] sharedMaterials { get { return mMaterials; } set { mMaterials = value ?? new Material[0]; } }
		public Material[] materials { get { return mMaterials; } set { mMaterials = value ?? new Material[0]; } }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public override Bounds bounds
		{
			get { return sprite == null ? base.bounds : Physics.WorldBounds(transform, Vector3.zero, sprite.bounds.size); }
		}
	}

	// ---- audio (no sound: state only) ----
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get { return (int)(length * frequency); } }
		public int channels { get { return 2; } }
		public int frequency { get { return 44100; } }
	}

	public class AudioSource : Behaviour
	{
		bool mPlaying, mPaused;
		float mStart;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public float time { get { return mPlaying ? Time.time - mStart : 0f; } set { mStart = Time.time - value; } }
		public bool isPlaying
		{
			get
			{
				if (!mPlaying || mPaused) return false;
				if (loop) return true;
				float len = clip != null ? clip.length : 0f;
				if (Time.time - mStart >= len) mPlaying = false;
				return mPlaying;
			}
		}
		public void Play() { mPlaying = clip != null; mPaused = false; mStart = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); mStart += delay; }
		/// <summary>
		/// Silent and with no effect on isPlaying, unlike Unity, where the clip is played.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { mPlaying = false; mPaused = false; }
		public void Pause() { if (mPlaying) mPaused = true; }
		public void UnPause() { mPaused = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// ---- animation (state only) ----
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> mParams = new Dictionary<string, object>();
		string mState; float mStart;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public bool isInitialized { get { return true; } }
		public int layerCount { get { return 1; } }
		public static int StringToHash(string name) { unchecked { int h = 0; foreach (var c in name) h = h * 31 + c; return h; } }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { mState = stateName; mStart = Time.time - normalizedTime; }
		public void Play(int stateNameHash) { Play(stateNameHash.ToString(), -1, 0f); }
		/// <summary>
		/// Switches state at once; the transition duration is ignored, where Unity blends over that
		/// time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
		/// <summary>
		/// Nothing consumes the trigger here, so it stays set until ResetTrigger or Rebind.
		/// </summary>
		public void SetTrigger(string name) { mParams[name] = true; }
		public void ResetTrigger(string name) { mParams.Remove(name); }
		public void SetBool(string name, bool value) { mParams[name] = value; }
		public bool GetBool(string name) { object v; return mParams.TryGetValue(name, out v) && v is bool b && b; }
		public void SetInteger(string name, int value) { mParams[name] = value; }
		public int GetInteger(string name) { object v; return mParams.TryGetValue(name, out v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { mParams[name] = value; }
		public float GetFloat(string name) { object v; return mParams.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void Rebind() { mState = null; mParams.Clear(); }
		public void Update(float deltaTime) { }
	}

	// ---- immediate-mode GUI (draws nothing) ----
	public class GUIStyle { }
	public class GUIContent
	{
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image) { this.image = image; }
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
	}
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		/// <summary>
		/// With no input, buttons never report a click and TextField returns its text unchanged.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static string TextField(Rect position, string text) { return text; }
	}
}
