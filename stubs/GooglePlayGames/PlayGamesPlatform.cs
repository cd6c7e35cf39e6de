// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform): the social platform that
// Social.Active is set to. It accepts and logs every call; no Google account is reachable, so sign-in answers
// false and the user stays unauthenticated.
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

		public void Authenticate(Action<bool> callback, bool silent)
		{
			Debug.Log("PlayGamesPlatform.Authenticate silent=" + silent + ": no Play Games account, not signed in");
			if (callback != null)
				callback(false);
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
			Debug.Log("PlayGamesPlatform.LoadFriends: not signed in");
			if (callback != null)
				callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.ReportProgress " + achievementID + " " + progress + ": not signed in");
			if (callback != null)
				callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.ReportScore " + board + " " + score + ": not signed in");
			if (callback != null)
				callback(false);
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
		public bool authenticated
		{
			get { return false; }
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
