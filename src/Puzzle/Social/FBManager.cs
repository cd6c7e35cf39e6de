/*
 * Wraps the Facebook SDK as a lazily created Unity singleton. It picks an app index per
 * environment, initializes, logs in, then loads the player's profile and game friends through
 * Graph API GET requests. Login callbacks open a result popup. The profile and friends callbacks
 * each set their own flag, and is_loaded_my_info_ turns true only once both are set, in whichever
 * order the replies arrive. Friends are cached by ID, and Release resets the flags, the profile
 * and that cache. A separate static decoder flattens deserialized JSON into a shared list of
 * depth/key/value entries.
 */
namespace Puzzle.Social
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Reflection;
	using com.eldaza.ph.gen;
	using Facebook;
	using Facebook.MiniJSON;
	using Puzzle;
	using Puzzle.Popup.GamePopup;
	using Puzzle.Popup;
	using UnityEngine;

	public class FBManager : MonoBehaviour
	{
		private static FBManager inst_ = null;
		const string kGOName = "FBManager";

		const string kScopeEmail = "email";
		const string kScopePublishAction = "publish_actions";
		const string kScopeUserFriend = "user_friends";		

		/// <summary>
		/// Null until a profile reply is parsed, and set back to null by Release.
		/// </summary>
		NewFBProfile my_profile_;

		bool is_loaded_my_info_ = false;
		bool is_loaded_my_profile_ = false;
		bool is_loaded_friends_ = false;

		string user_currency_ = "USD";

		/// <summary>
		/// Keyed by Facebook user ID, so a repeated ID replaces the earlier profile instead of
		/// adding a second one.
		/// </summary>
		Dictionary<string, NewFBProfile> game_friends_ = new Dictionary<string, NewFBProfile>();

		public static FBManager Inst
		{
			get
			{
				if (inst_ == null)
				{
					// Reuses an FBManager already on the found or created GameObject before adding
					// one, so repeated access returns one component.
					var go = Common.GO.FindAndCreateItIfNotExist(kGOName);

					inst_ = go.GetComponent<FBManager>();
					if (inst_ == null)
					{
						inst_ = go.AddComponent<FBManager>();
					}
				}

				return inst_;
			}
		}

		public string UserCurrency
		{
			get { return user_currency_; }
			set { user_currency_ = value; }
		}

		public NewFBProfile MyProfile
		{
			get { return my_profile_; }
		}

		public Dictionary<string, NewFBProfile> GameFriends
		{
			get { return game_friends_; }
		}

		public bool IsLoadedMyInfo
		{
			get { return is_loaded_my_info_; }
			set { is_loaded_my_info_ = value; }
		}

		public void Update()
		{

		}

		public void Release()
		{
			is_loaded_my_info_ = false;
			is_loaded_my_profile_ = false;
			is_loaded_friends_ = false;
			my_profile_ = null;
			game_friends_.Clear();

			Common.GO.RelaseChilds(this.gameObject);
		}

		public void InitFB(EnvironmentType type)
		{
			Debug.Log(string.Format("EnvironmentType:{0}", type));

			// Maps environments to FBSettings app indexes: LIVE 0, TEST 1, DEV 2, QA 3. Any other
			// value keeps 0.
			int app_idx = 0;

			switch (type)
			{
				case EnvironmentType.DEV:	{ app_idx = 2; } break;
				case EnvironmentType.LIVE:	{ app_idx = 0; } break;
				case EnvironmentType.TEST:	{ app_idx = 1; } break;
				case EnvironmentType.QA:	{ app_idx = 3; } break;
			}

			FBSettings.Instance.SetAppIndex(app_idx);

			// Callbacks are bound to the singleton instance, not necessarily to the instance this
			// was called on.
			FB.Init(Inst.OnInitComplete, Inst.OnHideUnity);
		}

		public void InitFB(EnvironmentType type, InitDelegate onInitComplete)
		{
			Debug.Log(string.Format("EnvironmentType:{0}", type));

			int app_idx = 0;

			switch (type)
			{
				case EnvironmentType.DEV:	{ app_idx = 2; } break;
				case EnvironmentType.LIVE:	{ app_idx = 0; } break;
				case EnvironmentType.TEST:	{ app_idx = 1; } break;
				case EnvironmentType.QA:	{ app_idx = 3; } break;
			}

			FBSettings.Instance.SetAppIndex(app_idx);

			// Only the caller's init callback is passed; no hide-Unity callback is registered on
			// this path.
			FB.Init(onInitComplete, null);
		}

		void OnInitComplete()
		{
			Debug.Log("is logged in? " + FB.IsLoggedIn);

			if (! FB.IsLoggedIn)
			{
			}
		}

		/// <summary>
		/// Serves as the init callback when a world-map login finds the SDK uninitialized, so the
		/// login resumes once init finishes.
		/// </summary>
		void OnInitCompleteAndLogin()
		{
			LoginFBFromWorldMap();
		}

		void OnHideUnity(bool is_game_shown)
		{
			Debug.Log("is game showing? " + is_game_shown);
		}

		public void LoginFBFromLoading()
		{
			// 내정보 Flag
			is_loaded_my_info_ = false;
			// Clearing the flags makes RequestMyProfile and the combined flag start over after the
			// new login.
			is_loaded_my_profile_ = false;
			is_loaded_friends_ = false;

			// Does nothing when the SDK is uninitialized or already logged in; no callback or
			// popup follows.
			if (FB.IsInitialized && FB.IsLoggedIn == false)
			{
				FB.Login("user_friends, email, public_profile, publish_actions", OnLoginFBFromLoading);
			}
		}

		void OnLoginFBFromLoading(FBResult result)
		{
			// An error and a cancelled login (no error but still logged out) both show the failure
			// popup and re-enable the title's connect button.
			if (!string.IsNullOrEmpty(result.Error))
			{
				Puzzle.Popup.GamePopup.ResultConnectFB.Open(false);
				Debug.Log(result.Error);

				NewTitle.Self.EnableConnectFB();
			}
			else
			{
				if (FB.IsLoggedIn == false)
				{
					Puzzle.Popup.GamePopup.ResultConnectFB.Open(false);
					Debug.Log("Login cancelled by Player");

					NewTitle.Self.EnableConnectFB();
				}
				else
				{
					Puzzle.Popup.GamePopup.ResultConnectFB.Open(true);
					Debug.Log("Login was successful!");
				}
			}
		}

		public void LoginFBFromWorldMap()
		{
			// Without init, shows the bad-connection popup and initializes with
			// OnInitCompleteAndLogin, which calls this method again to log in.
			if (! FB.IsInitialized)
			{
				Puzzle.Popup.GamePopup.WaitResponsePopup.Close();
				Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);

				FB.Init(Inst.OnInitCompleteAndLogin, Inst.OnHideUnity);
			}
			else
			{
				// 내정보 Flag
				is_loaded_my_info_ = false;
				is_loaded_my_profile_ = false;
				is_loaded_friends_ = false;

				FB.Login("user_friends, email, public_profile, publish_actions", OnLoginFBFromWorldMap);
			}
		}

		void OnLoginFBFromWorldMap(FBResult result)
		{
			Debug.Log("OnLoginFBFromWorldMap");
			Puzzle.Popup.GamePopup.WaitResponsePopup.Close();
			// The leaderboard Facebook button is re-enabled before the result is checked, whatever
			// the outcome.
			if (NewLeaderBoard.Self.mFBBtn != null)
				NewLeaderBoard.Self.mFBBtn.SetEnabled(true);

			// On error or cancel the new-account reward popup is switched off, so it is not shown
			// for a failed connection.
			if (!string.IsNullOrEmpty(result.Error))
			{
				// 보상 팝업 호출 끊기
				GameManager.Inst.ShowNewAccountRewardPopup = false;

				Puzzle.Popup.GamePopup.ResultConnectFB.Open(false);
				Debug.Log(result.Error);
			}
			else
			{
				if (FB.IsLoggedIn == false)
				{
					// 보상 팝업 호출 끊기
					GameManager.Inst.ShowNewAccountRewardPopup = false;

					Puzzle.Popup.GamePopup.ResultConnectFB.Open(false);
					Debug.Log("Login cancelled by Player");
				}
				else
				{
					Puzzle.Popup.GamePopup.ResultConnectFB.Open(true);
					Debug.Log("Login was successful!");
				}
			}
		}

		public void LogoutFB()
		{
			FB.Logout();

			Debug.Log(FB.IsLoggedIn);

			GameManager.Inst.EnterToLobby();
		}

		public void RequestMyProfile()
		{
			// Skipped once the profile is loaded; only Release or a new login clears that flag.
			if (is_loaded_my_profile_ == false)
			{
				RequestApi(eGraphApiQueryType.kMyProfile, OnMyProflieRequest);
			}
		}

		void OnMyProflieRequest(FBResult result)
		{
			if (string.IsNullOrEmpty(result.Error))
			{
				try
				{
					// A missing "id" or "picture" key or a wrong type throws inside the try; the
					// catch logs the raw text and still marks the world profile as owner.
					var dic_data = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
					my_profile_ = new NewFBProfile();

					var fb_picture = dic_data["picture"] as Dictionary<string, object>;
					my_profile_.PictureUrl = GetProfilePictureUrl(fb_picture);
					
					my_profile_.ID = (string)dic_data["id"];
					object fb_name_obj = null;
					my_profile_.Name = string.Empty;

					if (dic_data.TryGetValue("name", out fb_name_obj))
					{
						my_profile_.Name= (string)fb_name_obj;
					}

					is_loaded_my_profile_ = true;

					// Whichever of the profile or friends reply arrives second sets the combined
					// flag.
					if (is_loaded_my_profile_ && is_loaded_friends_)
					{
						is_loaded_my_info_ = true;
					}
					if (NewWorldManager.Self.MyProfile != null)
						NewWorldManager.Self.MyProfile.SetOwner(true);
				}
				catch (Exception ex)
				{
					ExceptionHandler.Self.HandleLog("OnMyProflieRequest Error : " + result.Text + "\nEX : " + ex.Message, string.Empty, LogType.Error);
					if (NewWorldManager.Self.MyProfile != null)
						NewWorldManager.Self.MyProfile.SetOwner(true);
				}
			}
			else
			{
				Debug.Log(result.Error);
			}
		}

		public void RequestFriends()
		{
			Debug.Log("RequestFriends : " + game_friends_.Count);
			// Only an empty cache triggers a Graph request; otherwise the cached friends are
			// reused and the same completion steps as OnFriendsRequest run at once.
			if (game_friends_.Count == 0)
				RequestApi(eGraphApiQueryType.kGameFriendsProfile, OnFriendsRequest);
			else
			{
				is_loaded_friends_ = true;
				if (is_loaded_my_profile_ && is_loaded_friends_)
				{
					is_loaded_my_info_ = true;
				}
				NewNetManager.Self.LoadFriends();
			}
		}

		void OnFriendsRequest(FBResult result)
		{
			Debug.Log("OnFriendsRequest");
			if (string.IsNullOrEmpty(result.Error))
			{
				var dic_data = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;

				// Every top-level value that is a List<object> is read as a friend list; other
				// top-level values are skipped. Each friend entry needs "id", "name" and
				// "picture", and nothing here catches a missing key.
				foreach (var item in dic_data)
				{
					if (item.Value.GetType() == typeof(List<object>))
					{
						var friends_data = (item.Value as List<object>);
						foreach (var friend in friends_data)
						{
							var dic_friend = friend as Dictionary<string, object>;
							NewFBProfile profile = new NewFBProfile();

							profile.ID = dic_friend["id"].ToString();
							profile.Name = dic_friend["name"].ToString();

							var fb_picture = dic_friend["picture"] as Dictionary<string, object>;
							profile.PictureUrl = GetProfilePictureUrl(fb_picture);

							if (game_friends_.ContainsKey(profile.ID))
							{
								game_friends_[profile.ID] = profile;
							}
							else
							{
								game_friends_.Add(profile.ID, profile);
							}
						}
					}
				}
					

				
				is_loaded_friends_ = true;
				if (is_loaded_my_profile_ && is_loaded_friends_)
				{
					is_loaded_my_info_ = true;
				}
				NewNetManager.Self.LoadFriends();
			}
			else
			{
				Debug.Log(result.Error);
			}
		}

		/// <summary>
		/// Reads picture.data.url; for {"data":{"url":"x"}} it returns "x", and it returns an empty
		/// string when "data" or "url" is absent.
		/// </summary>
		private string GetProfilePictureUrl(Dictionary<string, object> fb_picture_field)
		{
			if (fb_picture_field.ContainsKey("data"))
			{
				Dictionary<string, object> data_field = fb_picture_field["data"] as Dictionary<string, object>;
				if (data_field.ContainsKey("url"))
				{
					object fb_url = data_field["url"];
					return fb_url.ToString();
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// IDs come out in the dictionary's enumeration order.
		/// </summary>
		public List<string> GetFriendsId()
		{
			var id_list = new List<string>();
			foreach (var item in game_friends_)
			{
				id_list.Add(item.Key);
			}
			return id_list;
		}

		/// <summary>
		/// query_option is appended directly to the base query string. When not logged in, the
		/// callback is never invoked.
		/// </summary>
		public static void RequestApi(eGraphApiQueryType query_type, FacebookDelegate CallBack, string query_option = "")
		{
			if (FB.IsLoggedIn)
			{
				string query = GetGraphApiQuery(query_type) + query_option;
				FB.API(query, Facebook.HttpMethod.GET, CallBack, null);
			}
			else
			{
				Debug.Log("Not being into facebook");
			}
		}

		/// <summary>
		/// Returns the enum member's DescriptionAttribute text when present, else the member name
		/// itself.
		/// </summary>
		static string GetGraphApiQuery(eGraphApiQueryType query_type)
		{
			var type = query_type.GetType();
			MemberInfo[] memInfo = type.GetMember(query_type.ToString());
			if (memInfo != null && memInfo.Length > 0)
			{
				object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (attrs != null && attrs.Length > 0)
					return ((DescriptionAttribute)attrs[0]).Description;
			}

			return query_type.ToString();
		}

		/// <summary>
		/// One flattened JSON node: its nesting depth, the key it sits under, and a value that is
		/// empty for containers.
		/// </summary>
		public class DecodeData
		{
			public int depth_;
			public string key_ = null;
			public string value_ = null;

			public DecodeData(int depth, string key, string value)
			{
				depth_ = depth;
				key_ = key;
				value_ = value;
			}
		}

		/// <summary>
		/// DecodeFBResult does not clear this shared list, so entries accumulate across calls.
		/// </summary>
		public static List<DecodeData> decode_list_ = new List<DecodeData>();

		/// <summary>
		/// Walks depth-first. A dictionary raises depth and adds an empty entry per key unless the
		/// new depth equals ignore_depth. A list raises depth and adds an empty entry per element
		/// under the parent key. Anything else becomes a string leaf at the current depth. For
		/// {"a":"x"} with depth 0 and ignore_depth 0 it adds (1,"a","") and then (1,"a","x").
		/// </summary>
		public static void DecodeFBResult(object val, int depth, string key, int ignore_depth)
		{
			var type = GetDataType(val);

			switch (type)
			{
				case eDataType.kDictionay:
					{
						depth++;
						var dic = GetDictionary(val);

						foreach (var item in dic)
						{
							key = item.Key;

							if (depth != ignore_depth)
								decode_list_.Add(new DecodeData(depth, key, string.Empty));

							DecodeFBResult(item.Value, depth, key, ignore_depth);
						}
					}
					break;
				case eDataType.kList:
					{
						depth++;
						var list = GetList(val);

						foreach (var item in list)
						{
							decode_list_.Add(new DecodeData(depth, key, string.Empty));
							DecodeFBResult(item, depth, key, ignore_depth);
						}
					}
					break;
				case eDataType.kString:
					{
						decode_list_.Add(new DecodeData(depth, key, val.ToString()));
					}
					break;
			}
		}

		enum eDataType
		{
			kString,
			kDictionay,
			kList,
		}

		/// <summary>
		/// Type checks are exact, so numbers, booleans and other dictionary or list types all fall
		/// through to kString.
		/// </summary>
		static eDataType GetDataType(object obj)
		{
			if (IsDictionary(obj))
				return eDataType.kDictionay;

			if (IsList(obj))
				return eDataType.kList;

			return eDataType.kString;
		}

		static bool IsDictionary(object obj)
		{
			return obj.GetType() == typeof(Dictionary<string, object>);
		}

		static bool IsList(object obj)
		{
			return obj.GetType() == typeof(List<object>);
		}

		static Dictionary<string, object> GetDictionary(object obj)
		{
			return obj as Dictionary<string, object>;
		}

		static List<object> GetList(object obj)
		{
			return obj as List<object>;
		}

		/// <summary>
		/// Searches NewFriends.GameFriends linearly and returns the first match's FbId, or null
		/// when no entry has that game ID.
		/// </summary>
		public static string GetFBId(int gameID)
		{
			foreach (var item in NewFriends.GameFriends)
			{
				if (item.Value.GameId == gameID)
					return item.Value.FbId;
			}
			return null;
		}
	}
}
