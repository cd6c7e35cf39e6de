namespace Puzzle.Social
{
	using System;
	using System.Collections.Generic;
	using Facebook;
	using Facebook.MiniJSON;
	using Puzzle.Global;
	using Puzzle.Popup.GamePopup;
	using UnityEngine;

	/// <summary>
	/// Keeps the Facebook friends who can be invited (Graph me/invitable_friends) by id, and sends
	/// invitations: a Facebook app request to at most kMaxInviteCount friends at a time, then
	/// NewNetManager.InviteFriends, whose answer is the list of reward ids earned. Larger
	/// selections wait in a buffer; NewNetManager sends the next part with
	/// RequestInviteForWaitFriends once a part is answered, and collects the rewards with AddReward.
	/// </summary>
	public class InviteFriendsManager
	{
		/// <summary>
		/// Product id of the red hero's cape, the costume the second invite milestone gives; it
		/// shows up among the owned items.
		/// </summary>
		public const int PRODUCTID_CAPE = 2112001;

		/// <summary>
		/// Recipients per Facebook app request.
		/// </summary>
		const int kMaxInviteCount = 50;

		static Dictionary<string, SocialFriend> friends_ = new Dictionary<string, SocialFriend>();
		static List<int> rewards_ = new List<int>();
		static List<string> wait_friends_ = new List<string>();
		static List<string> without_ = new List<string>();

		static List<Action> loaded_callbacks_ = new List<Action>();
		static Action<List<int>> invite_callback_ = null;
		static Action cancel_callback_ = null;

		/// <summary>
		/// Invitable friends by Facebook id.
		/// </summary>
		public static Dictionary<string, SocialFriend> Friends
		{
			get { return friends_; }
		}

		/// <summary>
		/// Reward ids earned by the invitations sent since the last RequestInvite.
		/// </summary>
		public static List<int> Rewards
		{
			get { return rewards_; }
		}

		/// <summary>
		/// Friends of the current selection still waiting for their app request.
		/// </summary>
		public static int WaitInviteFriendsCount
		{
			get { return wait_friends_.Count; }
		}

		public static void RequestInvitableFriends()
		{
			RequestInvitableFriends(OnInvitableFirends, null);
		}

		/// <summary>
		/// Asks Facebook for the invitable friends and hands the answer to on_result. callback runs
		/// once the list is in (OnInvitableFirendsAndOpenPopup runs it); signed out, the list is
		/// emptied and callback runs at once.
		/// </summary>
		public static void RequestInvitableFriends(FacebookDelegate on_result, Action callback)
		{
			RequestInvitableFriends(on_result, callback, new List<string>());
		}

		static void RequestInvitableFriends(FacebookDelegate on_result, Action callback, List<string> without)
		{
			without_ = without;
			if (callback != null)
				loaded_callbacks_.Add(callback);

			if (!FB.IsLoggedIn)
			{
				friends_.Clear();
				RunLoadedCallback();
				return;
			}

			FBManager.RequestApi(eGraphApiQueryType.kInvitableFriends, on_result);
		}

		/// <summary>
		/// Same as RequestInvitableFriends, leaving out the given Facebook ids (friends already
		/// asked), then runs callback.
		/// </summary>
		public static void RequestInvitableFriendsWithout(List<string> without, Action callback)
		{
			RequestInvitableFriends(OnInvitableFirendsAndOpenPopup, callback, (without != null) ? new List<string>(without) : new List<string>());
		}

		/// <summary>
		/// Graph answer handler: fills Friends, then runs the callback given with the request
		/// (the invite popup's set-up).
		/// </summary>
		public static void OnInvitableFirendsAndOpenPopup(FBResult result)
		{
			OnInvitableFirends(result);
			RunLoadedCallback();
		}

		/// <summary>
		/// Graph answer handler: rebuilds Friends from the "data" array (id, name,
		/// picture.data.url), leaving out friends already invited. An error keeps the old list.
		/// </summary>
		static void OnInvitableFirends(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("OnInvitableFirends : " + result.Error);
				return;
			}

			try
			{
				var dic_data = Json.Deserialize(result.Text) as Dictionary<string, object>;
				var list = dic_data["data"] as List<object>;

				friends_.Clear();
				foreach (var item in list)
				{
					var dic_friend = item as Dictionary<string, object>;
					string id = dic_friend["id"].ToString();
					if (IsExcluded(id))
						continue;

					object name = null;
					dic_friend.TryGetValue("name", out name);
					object picture = null;
					dic_friend.TryGetValue("picture", out picture);

					friends_[id] = new SocialFriend(id, (name != null) ? name.ToString() : string.Empty, GetPictureUrl(picture));
				}
			}
			catch (Exception ex)
			{
				Debug.Log("OnInvitableFirends Error : " + result.Text + "\nEX : " + ex.Message);
			}
		}

		static bool IsExcluded(string id)
		{
			if (without_.Contains(id))
				return true;
			List<string> invited = NewFriends.InvitedFriends;
			return invited != null && invited.Contains(id);
		}

		static string GetPictureUrl(object picture)
		{
			var fb_picture = picture as Dictionary<string, object>;
			if (fb_picture == null || !fb_picture.ContainsKey("data"))
				return string.Empty;
			var data = fb_picture["data"] as Dictionary<string, object>;
			if (data == null || !data.ContainsKey("url"))
				return string.Empty;
			return data["url"].ToString();
		}

		/// <summary>
		/// Runs every callback waiting for the list, including those of requests still unanswered.
		/// </summary>
		static void RunLoadedCallback()
		{
			List<Action> callbacks = loaded_callbacks_;
			loaded_callbacks_ = new List<Action>();
			foreach (Action callback in callbacks)
				callback();
		}

		/// <summary>
		/// Picture address of a random invitable friend, or an empty string when there is none.
		/// </summary>
		public static string GetRandomPicUrl()
		{
			if (friends_.Count == 0)
				return string.Empty;

			int index = UnityEngine.Random.Range(0, friends_.Count);
			foreach (var pair in friends_)
			{
				if (index-- == 0)
					return pair.Value.PicUrl;
			}
			return string.Empty;
		}

		public static void RemoveFriendInBuffer(string fb_id)
		{
			friends_.Remove(fb_id);
		}

		public static void AddReward(List<int> rewards)
		{
			if (rewards != null)
				rewards_.AddRange(rewards);
		}

		/// <summary>
		/// Invites the given Facebook ids. on_complete gets the reward ids of each part answered by
		/// the server; on_cancel (may be null) runs when Facebook reports an error or the player
		/// cancels, and the rest of the selection is dropped.
		/// </summary>
		public static void RequestInvite(List<string> fb_ids, Action<List<int>> on_complete, Action on_cancel)
		{
			rewards_.Clear();
			wait_friends_ = new List<string>(fb_ids);
			invite_callback_ = on_complete;
			cancel_callback_ = on_cancel;

			RequestInviteForWaitFriends();
		}

		/// <summary>
		/// Sends the app request for the next part of the waiting friends.
		/// </summary>
		public static void RequestInviteForWaitFriends()
		{
			if (wait_friends_.Count == 0)
				return;

			int count = Mathf.Min(kMaxInviteCount, wait_friends_.Count);
			List<string> to = wait_friends_.GetRange(0, count);
			wait_friends_.RemoveRange(0, count);

			string message = string.Empty;
			string title = string.Empty;
			var app_request = Puzzle.Model.GameData.TableData.GetRequestInfo(eSocialReqeustCode.kInvite);
			if (app_request != null)
			{
				message = Puzzle.Model.GameData.TableData.GetScript(app_request.fb_message_sid_, Language.Language.Inst.Type);
				title = Puzzle.Model.GameData.TableData.GetScript(app_request.fb_title_sid_, Language.Language.Inst.Type);
			}

			// The request code's name travels as the request data, as for the other app requests.
			FB.AppRequest(message, to.ToArray(), null, null, null, eSocialReqeustCode.kInvite.ToString(), title,
				delegate(FBResult result)
				{
					if (IsCancelled(result))
					{
						wait_friends_.Clear();
						if (cancel_callback_ != null)
							cancel_callback_();
						return;
					}

					NewNetManager.Self.InviteFriends(to, delegate(List<int> reward)
					{
						if (invite_callback_ != null)
							invite_callback_(reward != null ? reward : new List<int>());
					});
				});
		}

		/// <summary>
		/// An error, or an answer with "cancelled" or "error" in it, means nothing was sent.
		/// </summary>
		static bool IsCancelled(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
				return true;

			var dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (dic == null)
				return true;

			object cancelled = null;
			if (dic.TryGetValue("cancelled", out cancelled) && cancelled != null && cancelled.ToString().ToLower() == "true")
				return true;

			return dic.ContainsKey("error") || dic.ContainsKey("error_code");
		}

		public static void OpenInvitableFriendsPopup()
		{
			OpenInvitableFriendsPopup(new List<int>(), 0);
		}

		public static void OpenInvitableFriendsPopup(List<int> rewards)
		{
			OpenInvitableFriendsPopup(rewards, 0);
		}

		/// <summary>
		/// Opens the invite popup with the reward gauge while invite rewards are on, the plain one
		/// otherwise. open_stage_pop_num is the world stage whose stage popup reopens on close.
		/// </summary>
		public static void OpenInvitableFriendsPopup(List<int> rewards, int open_stage_pop_num)
		{
			if (NewUserData.Self.EnableInviteReward > 0)
			{
				NewInviteToFriendPopup.Open(rewards, open_stage_pop_num);
			}
			else
			{
				InviteFriendsPopup.Open(open_stage_pop_num);
			}
		}
	}
}
