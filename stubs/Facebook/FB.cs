// Stand-in for the Facebook SDK for Unity (FB, FB.Canvas, FBResult, FBSettings, the delegates, OGActionType,
// Facebook.HttpMethod): a plain sign-in service answered from a local settings file, no network.
//
// Settings file: the path comes from the environment variable FB_USERS (nothing is read without it; the
// sample stubs/Facebook/users.json is only used when FB_USERS points at it). JSON:
//   {
//     "app_ids": ["live", "test", "dev", "qa"],            optional; FB.AppId is the entry FBSettings selects
//     "me":      {"id": "100", "name": "Me", "picture": "http://.../me.png"},
//     "friends": [{"id": "101", "name": "Ann", "installed": true, "picture": "http://..."}, ...],
//     "apprequests": [{"id": "900", "from": "101", "data": "kGiftRainbowForDaily", "message": "...",
//                      "created_time": "2015-06-01T10:00:00+0000"}]   created_time optional (default: login time)
//   }
// Init always succeeds. Login reads the file: with a "me" entry the user is signed in (all asked scopes
// granted); without the variable or file the user stays signed out and Login answers as a cancel.
// As the SDK keeps its sign-in on the device, a sign-in is kept in facebook.json under GAME_DATA_DIR (the user's
// id and scopes): Init signs that user in again while the settings file still has them as "me"; Logout drops it.
// Graph paths answered: me (fields name, picture, installed, apprequests), me/friends (installed friends),
// me/invitable_friends (the others), me/permissions, GET/DELETE of a received request id, POST anything
// (Open Graph actions: recorded, answered with a new id). AppRequest, Feed and POSTs are recorded in FB.Sent.
// Canvas.Pay answers unpaid (the user-cancelled order, error_code 1383010).
// Every callback runs on the next frame, like the SDK's asynchronous answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	// Runs the queued SDK answers on the next frame.
	public class FacebookStandInRunner : MonoBehaviour
	{
		static FacebookStandInRunner inst_;
		static readonly List<Action> queue_ = new List<Action>();

		public static void Post(Action action)
		{
			queue_.Add(action);
			if (inst_ == null)
			{
				var go = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(go);
				inst_ = go.AddComponent<FacebookStandInRunner>();
			}
		}

		void Update()
		{
			var run = queue_.ToArray();
			queue_.Clear();
			foreach (var action in run)
				action();
		}
	}
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public enum OGActionType
{
	Send,
	AskFor,
	Turn,
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }

	public override string ToString()
	{
		return Error != null ? "FBResult error: " + Error : "FBResult: " + Text;
	}
}

public class FBSettings
{
	static FBSettings instance_;
	int selected_app_index_;

	public static FBSettings Instance
	{
		get { return instance_ ?? (instance_ = new FBSettings()); }
	}

	public int SelectedAppIndex
	{
		get { return selected_app_index_; }
	}

	public void SetAppIndex(int index)
	{
		selected_app_index_ = index;
	}
}

// One AppRequest, Feed or Graph POST the game sent (tests read FB.Sent).
public class FBSentItem
{
	public string Kind;			// "apprequest", "feed" or "api"
	public string Path;			// Graph path for "api"; action type and object id for "apprequest"
	public string Id;			// id the stand-in answered with
	public string[] To;
	public string Message;
	public string Data;
	public string Title;
	public string Link;
	public Dictionary<string, string> Fields;

	public override string ToString()
	{
		return string.Format("{0} {1} id={2} to=[{3}] message={4} data={5}", Kind, Path, Id, To == null ? "" : string.Join(",", To), Message, Data);
	}
}

public static class FB
{
	public const string kUsersEnvVar = "FB_USERS";

	public static readonly List<FBSentItem> Sent = new List<FBSentItem>();

	static bool is_initialized_;
	static Dictionary<string, object> settings_;		// the settings file as read at the last Init/Login
	static Dictionary<string, object> me_;				// signed-in user, null when signed out
	static List<Dictionary<string, object>> friends_ = new List<Dictionary<string, object>>();
	static List<Dictionary<string, object>> requests_ = new List<Dictionary<string, object>>();
	static List<string> permissions_ = new List<string>();
	static long next_id_ = 1000000000000001;

	public static bool IsInitialized
	{
		get { return is_initialized_; }
	}

	public static bool IsLoggedIn
	{
		get { return me_ != null; }
	}

	public static string UserId
	{
		get { return me_ != null ? Str(me_, "id") : string.Empty; }
	}

	public static string AppId
	{
		get
		{
			var ids = settings_ != null && settings_.ContainsKey("app_ids") ? settings_["app_ids"] as List<object> : null;
			int idx = FBSettings.Instance.SelectedAppIndex;
			if (ids != null && idx >= 0 && idx < ids.Count && ids[idx] != null)
				return ids[idx].ToString();
			return string.Empty;
		}
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Debug.Log("FB.Init");
		FacebookStandInRunner.Post(() =>
		{
			if (settings_ == null)
				settings_ = ReadSettings();
			Restore();
			is_initialized_ = true;
			if (onInitComplete != null)
				onInitComplete();
		});
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.Login scope: " + scope);
		FacebookStandInRunner.Post(() =>
		{
			var settings = ReadSettings();
			var me = settings != null ? settings["me"] as Dictionary<string, object> : null;
			if (me == null || string.IsNullOrEmpty(Str(me, "id")))
			{
				Debug.Log("FB.Login: no user (set " + kUsersEnvVar + " to a settings file), login cancelled");
				Answer(callback, "{\"is_logged_in\":false,\"user_id\":\"\",\"access_token\":\"\",\"cancelled\":true}", null);
				return;
			}

			SignIn(settings, me, scope);
			var kept = new Dictionary<string, object>();
			kept["id"] = UserId;
			kept["scope"] = string.Join(",", permissions_);
			File.WriteAllText(KeptFile(Application.persistentDataPath), Json.Serialize(kept));

			Debug.Log("FB.Login: signed in as " + Str(me_, "name") + " (" + UserId + ")");
			var text = new Dictionary<string, object>();
			text["is_logged_in"] = true;
			text["user_id"] = UserId;
			text["access_token"] = "token-" + UserId;
			Answer(callback, Json.Serialize(text), null);
		});
	}

	static void SignIn(Dictionary<string, object> settings, Dictionary<string, object> me, string scope)
	{
		settings_ = settings;
		me_ = me;
		friends_ = Dicts(settings.ContainsKey("friends") ? settings["friends"] : null);
		requests_ = Dicts(settings.ContainsKey("apprequests") ? settings["apprequests"] : null);
		string now = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture);
		foreach (var r in requests_)
		{
			if (!r.ContainsKey("created_time"))
				r["created_time"] = now;
		}
		permissions_ = (scope ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
		if (!permissions_.Contains("public_profile"))
			permissions_.Insert(0, "public_profile");
	}

	static string KeptFile(string dataFolder)
	{
		return Path.Combine(dataFolder, "facebook.json");
	}

	// The sign-in kept by an earlier start, while its user is still "me" in the settings file.
	static void Restore()
	{
		string file = KeptFile(Application.DataFolder);
		if (me_ != null || !File.Exists(file))
			return;
		var kept = Json.Deserialize(File.ReadAllText(file)) as Dictionary<string, object>;
		var settings = ReadSettings();
		var me = settings != null ? settings["me"] as Dictionary<string, object> : null;
		if (kept == null || me == null || Str(me, "id") != Str(kept, "id"))
			return;
		SignIn(settings, me, Str(kept, "scope"));
		Debug.Log("FB.Init: still signed in as " + Str(me_, "name") + " (" + UserId + ")");
	}

	public static void Logout()
	{
		Debug.Log("FB.Logout");
		string kept = KeptFile(Application.DataFolder);
		if (File.Exists(kept))
			File.Delete(kept);
		me_ = null;
		friends_ = new List<Dictionary<string, object>>();
		requests_ = new List<Dictionary<string, object>>();
		permissions_ = new List<string>();
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Debug.Log("FB.API " + method + " " + query);
		FacebookStandInRunner.Post(() =>
		{
			if (me_ == null)
			{
				Answer(callback, null, "(#2500) An active access token must be used to query information about the current user.");
				return;
			}

			string path = query ?? string.Empty;
			var args = new Dictionary<string, string>();
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				foreach (var pair in path.Substring(q + 1).Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0)
						args[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
				}
				path = path.Substring(0, q);
			}
			path = path.Trim('/');

			switch (method)
			{
				case HttpMethod.GET:
					Get(path, args, callback);
					break;
				case HttpMethod.POST:
					{
						string id = NewId();
						Sent.Add(new FBSentItem { Kind = "api", Path = path, Id = id, Fields = formData != null ? new Dictionary<string, string>(formData) : null });
						Debug.Log("FB.API POST recorded: " + path + " -> " + id);
						Answer(callback, "{\"id\":\"" + id + "\"}", null);
					}
					break;
				case HttpMethod.DELETE:
					{
						var req = requests_.FirstOrDefault(r => Str(r, "id") == path);
						if (req == null)
						{
							Answer(callback, null, "(#803) Some of the aliases you requested do not exist: " + path);
							return;
						}
						requests_.Remove(req);
						Answer(callback, "{\"success\":true}", null);
					}
					break;
			}
		});
	}

	static void Get(string path, Dictionary<string, string> args, FacebookDelegate callback)
	{
		string fields_arg;
		var fields = args.TryGetValue("fields", out fields_arg)
			? fields_arg.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList()
			: new List<string> { "name" };

		if (path == "me")
		{
			var answer = new Dictionary<string, object>();
			foreach (var field in fields)
			{
				switch (field)
				{
					case "name": answer["name"] = Str(me_, "name"); break;
					case "picture": answer["picture"] = Picture(me_); break;
					case "installed": answer["installed"] = true; break;
					case "apprequests":
						if (requests_.Count > 0)
						{
							var data = new List<object>();
							foreach (var r in requests_)
								data.Add(RequestObject(r));
							var box = new Dictionary<string, object>();
							box["data"] = data;
							answer["apprequests"] = box;
						}
						break;
				}
			}
			answer["id"] = UserId;
			Answer(callback, Json.Serialize(answer), null);
		}
		else if (path == "me/friends" || path == "me/invitable_friends")
		{
			bool installed = path == "me/friends";
			if (!installed)
				fields = new List<string> { "name", "picture" };
			var data = new List<object>();
			foreach (var f in friends_)
			{
				if (Bool(f, "installed") != installed)
					continue;
				var item = new Dictionary<string, object>();
				foreach (var field in fields)
				{
					if (field == "name")
						item["name"] = Str(f, "name");
					else if (field == "picture")
						item["picture"] = Picture(f);
				}
				item["id"] = Str(f, "id");
				data.Add(item);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			Answer(callback, Json.Serialize(answer), null);
		}
		else if (path == "me/permissions")
		{
			var data = new List<object>();
			foreach (var p in permissions_)
			{
				var item = new Dictionary<string, object>();
				item["permission"] = p;
				item["status"] = "granted";
				data.Add(item);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			Answer(callback, Json.Serialize(answer), null);
		}
		else
		{
			var req = requests_.FirstOrDefault(r => Str(r, "id") == path);
			if (req != null)
				Answer(callback, Json.Serialize(RequestObject(req)), null);
			else
				Answer(callback, null, "(#100) Unsupported get request: " + path);
		}
	}

	// A received request in the Graph key order: application, created_time, data, from, message, to, id.
	static Dictionary<string, object> RequestObject(Dictionary<string, object> r)
	{
		var app = new Dictionary<string, object>();
		app["name"] = string.Empty;
		app["namespace"] = string.Empty;
		app["id"] = AppId;

		string from_id = Str(r, "from");
		var friend = friends_.FirstOrDefault(f => Str(f, "id") == from_id);
		var from = new Dictionary<string, object>();
		from["name"] = friend != null ? Str(friend, "name") : string.Empty;
		from["id"] = from_id;

		var to = new Dictionary<string, object>();
		to["id"] = UserId;
		to["name"] = Str(me_, "name");

		var o = new Dictionary<string, object>();
		o["application"] = app;
		o["created_time"] = Str(r, "created_time");
		o["data"] = Str(r, "data");
		o["from"] = from;
		o["message"] = Str(r, "message");
		o["to"] = to;
		o["id"] = Str(r, "id");
		return o;
	}

	public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
	{
		SendAppRequest(message, actionType + " " + objectId, to, data, title, callback);
	}

	/// <summary>
	/// filters, excludeIds and maxRecipients are ignored here and no friend selector opens; the SDK
	/// passes them to its request dialog, so the recipients are only the ones given in to.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		SendAppRequest(message, string.Empty, to, data, title, callback);
	}

	static void SendAppRequest(string message, string kind, string[] to, string data, string title, FacebookDelegate callback)
	{
		Debug.Log("FB.AppRequest " + kind + " to " + (to == null ? 0 : to.Length) + ": " + message);
		FacebookStandInRunner.Post(() =>
		{
			if (me_ == null)
			{
				Answer(callback, null, "(#2500) An active access token must be used to query information about the current user.");
				return;
			}
			if (to == null || to.Length == 0)
			{
				// No recipients: the friend selector is closed without choosing anyone.
				Answer(callback, "{\"cancelled\":true}", null);
				return;
			}
			string id = NewId();
			Sent.Add(new FBSentItem { Kind = "apprequest", Id = id, To = (string[])to.Clone(), Message = message, Data = data, Title = title, Path = kind });
			var answer = new Dictionary<string, object>();
			answer["request"] = id;
			answer["to"] = to.Cast<object>().ToList();
			Answer(callback, Json.Serialize(answer), null);
		});
	}

	/// <summary>
	/// Only toId, link, linkName, linkCaption, linkDescription and callback are used here, and no
	/// share dialog opens; the SDK passes the picture, media, action, reference and properties
	/// arguments on to its feed dialog.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed to " + toId + ": " + linkName);
		FacebookStandInRunner.Post(() =>
		{
			if (me_ == null)
			{
				Answer(callback, null, "(#2500) An active access token must be used to query information about the current user.");
				return;
			}
			string target = string.IsNullOrEmpty(toId) ? UserId : toId;
			string id = target + "_" + NewId();
			Sent.Add(new FBSentItem { Kind = "feed", Id = id, To = new[] { target }, Message = linkName, Title = linkCaption, Data = linkDescription, Link = link });
			Answer(callback, "{\"id\":\"" + id + "\"}", null);
		});
	}

	public static class Canvas
	{
		/// <summary>
		/// All arguments but product and requestId go unused and no payment dialog opens, unlike
		/// the SDK, which shows the dialog for the given quantity and price point.
		/// </summary>
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			Debug.Log("FB.Canvas.Pay " + product + " request " + requestId + ": not paid");
			FacebookStandInRunner.Post(() => Answer(callback, "{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}", null));
		}
	}

	static Dictionary<string, object> ReadSettings()
	{
		string path = Environment.GetEnvironmentVariable(kUsersEnvVar);
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
			return null;
		var settings = Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
		if (settings == null)
			Debug.LogError("FB: " + path + " is not a JSON object");
		else if (!settings.ContainsKey("me"))
			settings["me"] = null;
		return settings;
	}

	static void Answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null)
			callback(new FBResult(text, error));
	}

	static string NewId()
	{
		return (next_id_++).ToString(CultureInfo.InvariantCulture);
	}

	static Dictionary<string, object> Picture(Dictionary<string, object> user)
	{
		var data = new Dictionary<string, object>();
		data["is_silhouette"] = false;
		data["url"] = Str(user, "picture");
		var picture = new Dictionary<string, object>();
		picture["data"] = data;
		return picture;
	}

	static List<Dictionary<string, object>> Dicts(object list)
	{
		var result = new List<Dictionary<string, object>>();
		var items = list as List<object>;
		if (items != null)
		{
			foreach (var item in items)
			{
				var d = item as Dictionary<string, object>;
				if (d != null)
					result.Add(new Dictionary<string, object>(d));
			}
		}
		return result;
	}

	static string Str(Dictionary<string, object> d, string key)
	{
		object v;
		return d != null && d.TryGetValue(key, out v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : string.Empty;
	}

	static bool Bool(Dictionary<string, object> d, string key)
	{
		object v;
		return d.TryGetValue(key, out v) && v is bool && (bool)v;
	}
}
