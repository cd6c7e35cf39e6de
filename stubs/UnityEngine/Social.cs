// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): the social platform front and
// the engine's local platform used until a plug-in sets Social.Active; calls are logged.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Imitates Unity's social API: Social forwards each call to Active, which becomes a new Local
	/// on first read unless a platform was set. Local logs calls and keeps one user, which it uses
	/// whatever user is passed in. Authenticate marks that user authenticated and reports true, the
	/// other callbacks report that flag, and friends is always empty.
	/// </summary>
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}
	public interface ILocalUser
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
	}
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform
	{
		sealed class LocalUser : ILocalUser
		{
			internal Local mPlatform;
			internal bool mAuthenticated;
			public bool authenticated { get { return mAuthenticated; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void Authenticate(Action<bool> callback) { mPlatform.Authenticate(this, callback); }
			public void LoadFriends(Action<bool> callback) { mPlatform.LoadFriends(this, callback); }
		}
		readonly LocalUser mUser;
		public Local() { mUser = new LocalUser { mPlatform = this }; }
		public ILocalUser localUser { get { return mUser; } }
		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			Debug.Log("Social.Local: Authenticate");
			mUser.mAuthenticated = true;
			callback?.Invoke(true);
		}
		public void LoadFriends(ILocalUser user, Action<bool> callback) { callback?.Invoke(mUser.mAuthenticated); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.Local: ReportProgress " + achievementID + " " + progress);
			callback?.Invoke(mUser.mAuthenticated);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.Local: ReportScore " + board + " " + score);
			callback?.Invoke(mUser.mAuthenticated);
		}
		public void ShowAchievementsUI() { Debug.Log("Social.Local: ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Debug.Log("Social.Local: ShowLeaderboardUI"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform sActive;
		public static ISocialPlatform Active { get { return sActive ?? (sActive = new Local()); } set { sActive = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
