/*
 * Wraps Unity's Social API on top of the Google Play Games plugin, keeping all state in static
 * fields. Init activates the plugin once, and LogIn and LogInSilent start authentication.
 * HandleAuthenticated stores the outcome under the "GameCenter Login" key in AHPlayerPrefs and, on
 * success, loads friends and reports achievements for existing progress. Reporting and UI calls
 * check Social.localUser.authenticated first, so they do nothing while signed out.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

//플랫폼 연동 관련.
public class SocialPlatforms {

	/// <summary>
	/// Blocks overlapping LogIn calls: set before Authenticate and cleared in HandleAuthenticated,
	/// so LogIn stays blocked until that callback runs.
	/// </summary>
	private static bool		mIsLogin = false;
	public static bool IsShowGCBtn;
	
	/// <summary>
	/// Null until HandleAchievementsLoaded runs; while null, ReportProgress sends every id without
	/// the completed check.
	/// </summary>
	private static IAchievement[] mAchievementDescriptions;

	/// <summary>
	/// Makes repeated Init calls harmless, so Activate runs only once.
	/// </summary>
	private static bool mIsInit = false;

	// Initialize the Social Platforms
	public static void Init()
	{
		if (mIsInit == false)
		{
			// gpgs
			GooglePlayGames.PlayGamesPlatform.Activate();
			
			mIsInit = true;
		}
	}

	// 조용히 로그인.
	public static void LogInSilent()
	{
		// The cast of Social.Active below holds only after Init has activated the plugin; true
		// requests silent sign-in, and unlike LogIn there is no mIsLogin or authenticated check.
		Init();

		// gpgs
		((GooglePlayGames.PlayGamesPlatform)Social.Active).Authenticate( HandleAuthenticated , true );
	}
	
	// Try to login
	public static void LogIn()
	{
		Init();
		
		// Authenticate if this is the first time
		if (Social.localUser.authenticated == false)
		{
			// A sign-in already in progress makes this call return at once.
			if( mIsLogin == true )
				return;
			mIsLogin = true;

			// gpgs
			Social.localUser.Authenticate( HandleAuthenticated );
		}
	}
	
	// Try to logout
	public static void LogOut()
	{
		// Only requires logout when authenticated
		if (Social.localUser.authenticated == true)
		{
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
		}
	}
	
	/// <summary>
	/// Clears mIsLogin before anything else so a failed attempt can be retried through LogIn.
	/// </summary>
	private static void HandleAuthenticated( bool success )
	{
		Debug.Log("Social HandleAuthenticated : success = " + success);

		mIsLogin = false;

		if( success == true )
		{
			AHPlayerPrefs.SetInt("GameCenter Login", 1);
			AHPlayerPrefs.Save();

			Social.localUser.LoadFriends( HandleFriendsLoaded );

			// Reported on every successful sign-in, whatever the player's progress.
			ReportProgress("ACHIEVEMENT_HERO_1_CLASS_1", 100.0f);
			// Only players who cleared stage 1 get the stage and hero reports, based on their last
			// reached episode and stage.
			if (NewUserData.IsClearStage(1))
			{
				ReportProgress("ACHIEVEMENT_CLEAR_FIRST_STAGE", 100.0f);
				int episode = NewUserData.GetLastEpisodeIndex();
				int stageIndex = NewUserData.GetLastStageIndex();
				ReportStage(episode, stageIndex);
				ReportHero();
			}
			
		}
		else
		{
			AHPlayerPrefs.SetInt("GameCenter Login", 0);
			AHPlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Only logs each friend; the list is not stored.
	/// </summary>
	private static void HandleFriendsLoaded( bool success )
	{
		Debug.Log("Social HandleFriendsLoaded: success = " + success);
		
		foreach (IUserProfile friend in Social.localUser.friends)
		{
			Debug.Log ("friend = " + friend);
		}
	}
	
	private static void HandleAchievementsLoaded( IAchievement[] achievements )
	{
		Debug.Log("Social HandleAchievementsLoaded");

		// Cache the achievements
		mAchievementDescriptions = achievements;
	}

	private static void HandleAchievementDescriptionsLoaded( IAchievementDescription[] achievementDescriptions )
	{
		Debug.Log("Social HandleAchievementDescriptionsLoaded");
	}
	
	/// <summary>
	/// Cumulative: for (3, 10) it reports first stage, episode 1 and episode 2 because epIndex is
	/// larger, but not episode 3, since that needs stage 25.
	/// </summary>
	public static void ReportStage(int epIndex, int stageIndex)
	{
		if (epIndex > 1 || (epIndex == 1 && stageIndex == 1))  //1에피 1스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_FIRST_STAGE", 100.0f);

		if (epIndex > 1 || (epIndex == 1 && stageIndex == 25))  //1에피 25스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_1", 100.0f);

		if (epIndex > 2 || (epIndex == 2 && stageIndex == 25))  //2에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_2", 100.0f);

		if (epIndex > 3 || (epIndex == 3 && stageIndex == 25))  //3에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_3", 100.0f);

		if (epIndex > 4 || (epIndex == 4 && stageIndex == 25))  //4에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_4", 100.0f);

		if (epIndex > 5 || (epIndex == 5 && stageIndex == 25))  //5에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_5", 100.0f);

		if (epIndex > 6 || (epIndex == 6 && stageIndex == 25))  //6에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_6", 100.0f);

		if (epIndex > 7 || (epIndex == 7 && stageIndex == 25))  //7에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_7", 100.0f);

		if (epIndex > 8 || (epIndex == 8 && stageIndex == 25))  //8에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_8", 100.0f);

		if (epIndex > 9 || (epIndex == 9 && stageIndex == 25))  //9에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_9", 100.0f);

		if (epIndex > 10 || (epIndex == 10 && stageIndex == 25))  //10에피 모든 스테이지.
			ReportProgress("ACHIEVEMENT_CLEAR_EPISODE_10", 100.0f);
	}
	
	/// <summary>
	/// For each of the six heroes, reports the first nCount class achievements; nCount must stay
	/// within 0 to 7, the length of each row, so 3 gives CLASS_1 to CLASS_3.
	/// </summary>
	public static void ReportHero()
	{
		string[][] strArr = new string[][]
				{
				new string[]{"ACHIEVEMENT_HERO_1_CLASS_1", "ACHIEVEMENT_HERO_1_CLASS_2", "ACHIEVEMENT_HERO_1_CLASS_3", "ACHIEVEMENT_HERO_1_CLASS_4", "ACHIEVEMENT_HERO_1_CLASS_5", "ACHIEVEMENT_HERO_1_CLASS_6", "ACHIEVEMENT_HERO_1_CLASS_7"},//고지기.
				new string[]{"ACHIEVEMENT_HERO_2_CLASS_1", "ACHIEVEMENT_HERO_2_CLASS_2", "ACHIEVEMENT_HERO_2_CLASS_3", "ACHIEVEMENT_HERO_2_CLASS_4", "ACHIEVEMENT_HERO_2_CLASS_5", "ACHIEVEMENT_HERO_2_CLASS_6", "ACHIEVEMENT_HERO_2_CLASS_7"},//다이아.
				new string[]{"ACHIEVEMENT_HERO_3_CLASS_1", "ACHIEVEMENT_HERO_3_CLASS_2", "ACHIEVEMENT_HERO_3_CLASS_3", "ACHIEVEMENT_HERO_3_CLASS_4", "ACHIEVEMENT_HERO_3_CLASS_5", "ACHIEVEMENT_HERO_3_CLASS_6", "ACHIEVEMENT_HERO_3_CLASS_7"},//시리우스.
				new string[]{"ACHIEVEMENT_HERO_4_CLASS_1", "ACHIEVEMENT_HERO_4_CLASS_2", "ACHIEVEMENT_HERO_4_CLASS_3", "ACHIEVEMENT_HERO_4_CLASS_4", "ACHIEVEMENT_HERO_4_CLASS_5", "ACHIEVEMENT_HERO_4_CLASS_6", "ACHIEVEMENT_HERO_4_CLASS_7"},//시슬린.
				new string[]{"ACHIEVEMENT_HERO_5_CLASS_1", "ACHIEVEMENT_HERO_5_CLASS_2", "ACHIEVEMENT_HERO_5_CLASS_3", "ACHIEVEMENT_HERO_5_CLASS_4", "ACHIEVEMENT_HERO_5_CLASS_5", "ACHIEVEMENT_HERO_5_CLASS_6", "ACHIEVEMENT_HERO_5_CLASS_7"},//에릭.
				new string[]{"ACHIEVEMENT_HERO_6_CLASS_1", "ACHIEVEMENT_HERO_6_CLASS_2", "ACHIEVEMENT_HERO_6_CLASS_3", "ACHIEVEMENT_HERO_6_CLASS_4", "ACHIEVEMENT_HERO_6_CLASS_5", "ACHIEVEMENT_HERO_6_CLASS_6", "ACHIEVEMENT_HERO_6_CLASS_7"},//웨슬리.
				};

		// Hero types are numbered from 1, so row iHero belongs to hero type iHero + 1.
		for (int iHero = 0; iHero < 6; iHero ++)
		{
			int nCount = Puzzle.Model.EquipmentStats.GetEquipClassForStarCount( (Puzzle.Global.eHeroType)( iHero + 1 ), NewUserData.GetStarCountForHeroLv() );
			
			for (int i = 0; i < nCount; i ++)
			{
				ReportProgress( strArr[iHero][i], 100.0f );
			}
		}
	}

	/// <summary>
	/// Sends nothing while signed out or when the cached list marks this id completed; callers in
	/// this file always pass 100.0.
	/// </summary>
	public static void ReportProgress(string achievementId, double progress)
	{
		if (Social.localUser.authenticated)
		{
			if( mAchievementDescriptions != null )
			{
				for (int i = 0; i < mAchievementDescriptions.Length; i ++)
				{
					if (mAchievementDescriptions[i].id == achievementId && mAchievementDescriptions[i].completed == true)
						return;
				}
			}

			Debug.Log( achievementId );
			Social.ReportProgress(achievementId, progress, HandleProgressReported);
		}
	}
	
	private static void HandleProgressReported( bool success )
	{
		Debug.Log("Social HandleProgressReported: success = " + success);
	}
	
	public static void ShowAchievements()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}
	
	/// <summary>
	/// Social.ReportScore takes the score first and the leaderboard id second, the reverse of this
	/// method's parameters.
	/// </summary>
	public static void ReportScore(string leaderboardId, long score)
	{
		if (Social.localUser.authenticated)
		{
            Debug.Log(leaderboardId);
            Debug.Log(score);

            Social.ReportScore( score, leaderboardId, HandleScoreReported);
		}
	}

	private static void HandleScoreReported(bool success)
	{
		Debug.Log("Social HandleScoreReported: success = " + success);
	}

	/// <summary>
	/// Opens the leaderboard UI only when signed in; otherwise the call does nothing.
	/// </summary>
	public static void ShowLeaderboard()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
	}
}
