// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real HTTP through HttpClient. GAME_HOSTS (a base URL such
// as http://127.0.0.1:PORT/) replaces the scheme, host and port of every request; without it only loopback hosts are
// called and any other host fails with an error, so no run reaches an outside host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		internal static readonly List<WWW> sInFlight = new List<WWW>();
		public static int FrameWaitMilliseconds = 10000;

		readonly string mUrl;
		readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		Task mTask;
		volatile bool mDone;
		bool mShown;	// done as the game sees it: the engine hands an answer over between frames, never within one
		string mError;
		byte[] mBytes = new byte[0];
		Dictionary<string, string> mHeaders = new Dictionary<string, string>();
		Texture2D mTexture;
		AssetBundle mBundle;

		public WWW(string url) : this(url, null, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, headers == null ? null : headers.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString()), null) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers, object unused)
		{
			mUrl = url;
			string err;
			string target = Rewrite(url, out err);
			if (target == null) { Finish(null, err, null); mShown = true; return; }
			lock (sInFlight) sInFlight.Add(this);
			mTask = Task.Run(() => Send(target, postData, headers));
		}

		internal static string Rewrite(string url, out string error)
		{
			error = null;
			Uri u;
			if (url == null || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out u)) { error = "Malformed URL: " + url; return null; }
			if (u.Scheme == "file") return u.AbsoluteUri;
			string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
			if (!string.IsNullOrEmpty(hosts))
			{
				Uri b;
				if (!Uri.TryCreate(hosts, UriKind.Absolute, out b)) { error = "Bad GAME_HOSTS: " + hosts; return null; }
				return b.Scheme + "://" + b.Authority + b.AbsolutePath.TrimEnd('/') + u.PathAndQuery;
			}
			if (u.IsLoopback) return u.AbsoluteUri;
			error = "Couldn't resolve host '" + u.Host + "' (outside hosts are not called)";
			return null;
		}

		async Task Send(string target, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (target.StartsWith("file:", StringComparison.Ordinal))
				{
					var path = new Uri(target).LocalPath;
					if (File.Exists(path)) Finish(File.ReadAllBytes(path), null, null);
					else Finish(null, "Couldn't open file " + path, null);
					return;
				}
				using (var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target))
				{
					string contentType = "application/x-www-form-urlencoded";
					if (headers != null)
						foreach (var h in headers)
						{
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
							req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					using (var resp = await sClient.SendAsync(req, mCancel.Token).ConfigureAwait(false))
					{
						var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						var hd = new Dictionary<string, string>();
						hd["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
						foreach (var h in resp.Headers) hd[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (var h in resp.Content.Headers) hd[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						string err = resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase;
						Finish(body, err, hd);
					}
				}
			}
			catch (OperationCanceledException) { Finish(null, mCancel.IsCancellationRequested ? "Request aborted" : "Request timeout", null); }
			catch (Exception e) { Finish(null, (e.InnerException ?? e).Message, null); }
		}
		void Finish(byte[] body, string error, Dictionary<string, string> headers)
		{
			if (mDone) return;
			mBytes = body ?? new byte[0];
			mError = error;
			if (headers != null) mHeaders = headers;
			mDone = true;
		}
		internal static void WaitInFlight()
		{
			WWW[] list;
			lock (sInFlight) list = sInFlight.ToArray();
			if (list.Length == 0) return;
			var deadline = DateTime.UtcNow.AddMilliseconds(FrameWaitMilliseconds);
			foreach (var w in list)
			{
				var left = deadline - DateTime.UtcNow;
				if (left <= TimeSpan.Zero) break;
				try { w.mTask?.Wait(left); } catch { }
			}
			lock (sInFlight)
				foreach (var w in list)
					if (w.mDone) { w.mShown = true; sInFlight.Remove(w); }
		}

		public string url { get { return mUrl; } }
		public bool isDone { get { return mShown; } }
		/// <summary>
		/// Progress in this stub jumps from 0 to 1 when the answer is handed over, unlike Unity,
		/// which reports fractions while the transfer runs.
		/// </summary>
		public float progress { get { return mShown ? 1f : 0f; } }
		public float uploadProgress { get { return mShown ? 1f : 0f; } }
		public string error { get { return mShown ? mError : null; } }
		public byte[] bytes { get { return mShown ? mBytes : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text
		{
			get
			{
				var b = bytes;
				if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
				return Encoding.UTF8.GetString(b);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return mShown ? mHeaders : new Dictionary<string, string>(); } }
		public Texture2D texture { get { if (mTexture == null) { mTexture = new Texture2D(2, 2); mTexture.LoadImage(bytes); } return mTexture; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (tex != null) tex.LoadImage(bytes); }
		/// <summary>
		/// The bundle here is an empty AssetBundle named after the URL's file name, built without
		/// the downloaded bytes, unlike Unity, which loads the bundle from the data.
		/// </summary>
		public AssetBundle assetBundle { get { return mBundle ?? (mBundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(mUrl, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(mUrl).AbsolutePath : mUrl) }); } }
		/// <summary>
		/// Each audio call gives a new empty AudioClip in this stub, unlike Unity, which builds the
		/// clip from the downloaded bytes.
		/// </summary>
		public AudioClip audioClip { get { return new AudioClip(); } }
		public AudioClip GetAudioClip(bool threeD) { return new AudioClip(); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip(); }
		public void Dispose()
		{
			if (!mDone) { mCancel.Cancel(); Finish(null, "Request aborted", null); }
			mShown = true;
			lock (sInFlight) sInFlight.Remove(this);
		}

		/// <summary>
		/// Version and crc are ignored and nothing is cached in this stub, unlike Unity, which
		/// keeps downloaded bundles in its cache by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		/// <summary>
		/// The Encoding argument is ignored here and UTF-8 is always used, unlike Unity, which
		/// escapes with the given encoding.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
		public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> mFields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string> mFileNames = new List<string>();
		readonly List<string> mTypes = new List<string>();
		bool mMultipart;
		readonly string mBoundary = "----engine" + Guid.NewGuid().ToString("N").Substring(0, 16);

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { Add(fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			mMultipart = true;
			Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
		}
		void Add(string name, byte[] data, string file, string type) { mFields.Add(new KeyValuePair<string, byte[]>(name, data)); mFileNames.Add(file); mTypes.Add(type); }

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", mMultipart ? "multipart/form-data; boundary=\"" + mBoundary + "\"" : "application/x-www-form-urlencoded" } };
			}
		}
		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				if (!mMultipart)
				{
					var s = string.Join("&", mFields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.Value))));
					return Encoding.UTF8.GetBytes(s);
				}
				void W(string x) { var b = Encoding.UTF8.GetBytes(x); ms.Write(b, 0, b.Length); }
				for (int i = 0; i < mFields.Count; i++)
				{
					W("--" + mBoundary + "\r\n");
					if (mFileNames[i] != null) W("Content-Disposition: form-data; name=\"" + mFields[i].Key + "\"; filename=\"" + mFileNames[i] + "\"\r\n");
					else W("Content-Disposition: form-data; name=\"" + mFields[i].Key + "\"\r\n");
					W("Content-Type: " + mTypes[i] + "\r\n\r\n");
					ms.Write(mFields[i].Value, 0, mFields[i].Value.Length);
					W("\r\n");
				}
				W("--" + mBoundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
