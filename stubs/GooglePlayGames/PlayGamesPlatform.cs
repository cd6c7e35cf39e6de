// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform): the social platform that
// Social.Active is set to. It accepts and logs every call: sign-in makes a local player, and achievements and
// scores are accepted.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance_;
		readonly PlayGamesLocalUser local_user_ = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance
		{
			get { return instance_ ?? (instance_ = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate");
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return local_user_; }
		}

		/// <summary>
		/// Always marks the local user as signed in and reports success, with or without silent
		/// mode, unlike the Play Games plug-in, whose sign-in can fail or be cancelled.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			Debug.Log("PlayGamesPlatform.Authenticate silent=" + silent);
			local_user_.mAuthenticated = true;
			if (callback != null)
				callback(true);
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		public void SignOut()
		{
			Debug.Log("PlayGamesPlatform.SignOut");
		}

		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.LoadFriends");
			if (callback != null)
				callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.ReportProgress " + achievementID + " " + progress);
			if (callback != null)
				callback(true);
		}

		/// <summary>
		/// Reports success though no score leaves the device; the plug-in reports the result of the
		/// upload.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.ReportScore " + board + " " + score);
			if (callback != null)
				callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform.ShowAchievementsUI");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("PlayGamesPlatform.ShowLeaderboardUI");
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		internal bool mAuthenticated;

		public bool authenticated
		{
			get { return mAuthenticated; }
		}

		public IUserProfile[] friends
		{
			get { return new IUserProfile[0]; }
		}

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Instance.Authenticate(callback, false);
		}

		public void LoadFriends(Action<bool> callback)
		{
			PlayGamesPlatform.Instance.LoadFriends(this, callback);
		}
	}
}
