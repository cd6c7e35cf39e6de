using System;
using System.IO;
using System.Linq;
using com.eldaza.ph.gen;
using GameServer;
using Puzzle;
using Puzzle.Popup;
using Puzzle.Social;
using Puzzle.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J22-J25: a Facebook user (the stand-in's users file) with two playing friends and one to invite.
	public class SocialTests : IDisposable
	{
		const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		const string Map = "UI_Root/cam/WorldMap(Clone)/";
		const string Popups = "UI_Root/PopupManager/";
		const string MeId = "10000001", Friend1 = "10000002", Friend2 = "10000003", Invitable = "10000004";

		readonly string usersFile = Path.Combine(Path.GetTempPath(), "fb-users-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string wwwDir = Path.Combine(Path.GetTempPath(), "fb-www-" + Guid.NewGuid().ToString("N"));
		string requests = string.Empty;
		int friend1Id;		// received app requests in the users file (JSON objects, comma-separated)

		public SocialTests()
		{
			// The server's files plus the profile pictures (1x1 PNGs) it serves.
			foreach (string f in Directory.GetFiles(Path.Combine(GameRun.Root, "stubs/GameServer/www"), "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(wwwDir, Path.GetRelativePath(Path.Combine(GameRun.Root, "stubs/GameServer/www"), f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			Directory.CreateDirectory(Path.Combine(wwwDir, "pictures"));
			byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
			foreach (string id in new[] { MeId, Friend1, Friend2, Invitable })
				File.WriteAllBytes(Path.Combine(wwwDir, "pictures", id + ".png"), png);
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, usersFile);
			FB.Logout();
			FB.Sent.Clear();
		}

		public void Dispose()
		{
			FB.Logout();
			FB.Sent.Clear();
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
			File.Delete(usersFile);
			Directory.Delete(wwwDir, true);
		}

		// The users file: the player, two friends who play, one to invite; pictures on the server.
		void WriteUsers(string baseUrl)
		{
			Func<string, string, bool, string> user = (id, name, installed) => "{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"installed\":"
				+ (installed ? "true" : "false") + ",\"picture\":\"" + baseUrl + "pictures/" + id + ".png\"}";
			File.WriteAllText(usersFile, "{\"app_ids\":[\"100000000000001\"],\"me\":" + user(MeId, "Me", true)
				+ ",\"friends\":[" + user(Friend1, "Ann", true) + "," + user(Friend2, "Bob", true) + "," + user(Invitable, "Cid", false) + "],"
				+ "\"apprequests\":[" + requests + "]}");
		}

		static bool Idle()
		{
			return GameObject.Find("GameServer").GetComponent<NewServer>().IsNotWork;
		}

		// A friend who plays: an account made and linked through the server's own calls, with a score on stage 1.
		static int MakeFriend(GameRun run, string fbId, int score)
		{
			GameService s = run.Server.Service;
			NewUserP nu = s.saveNewUser(UserIdType.SYSTEM, PlatformType.ANDROID, fbId);
			HeaderP h = s.loadSession(UserIdType.SYSTEM, "{\"user_id\":\"" + nu.GameId + "\",\"user_pw\":\"" + nu.GameIdPw + "\"}", EnvironmentType.LIVE);
			s.synchronizeUserData(h, h.Id, new SyncDataP
			{
				EpisodeOpenStep = 1, StageStep = 3,
				StageList = new System.Collections.Generic.List<StageP> { new StageP { StageNo = 1, Score = score, Star = 3, PlayCount = 1, ClearCount = 1 } }
			}, 0);
			return h.Id;
		}

		// Connect on the title signs in and makes the account (stage 1-1 starts); stage 1 is cleared and the app
		// reopened: the signed-in player goes straight to the world map.
		GameRun OnMapSignedIn(int friendScore = 9000)
		{
			EngineHost.LogStacks = true;
			GameRun run = new GameRun(null, wwwDir);
			WriteUsers(run.Server.BaseUrl);
			friend1Id = MakeFriend(run, Friend1, friendScore);
			MakeFriend(run, Friend2, 100);
			NewWorldManager.Self.Destroy();
			Assert.True(run.WaitFor(() => run.Active(Title + "btn_connect")));
			run.Do("click " + Title + "btn_connect", "wait 1", "click " + Popups + "popup_fbresult/btn_ok");
			Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
			NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
			Assert.True(run.WaitFor(() => Idle()));
			run.Restart();
			NewWorldManager.Self.Destroy();
			Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
			run.Do("wait 2");
			return run;
		}

		static string Text(GameRun run, string path)
		{
			return run.Find(path).GetComponent<UILabel>().text;
		}

		static void NoExceptions(GameRun run)
		{
			Assert.True(run.Exceptions().Count == 0, string.Join("\n", run.Exceptions()));
		}

		[Fact]
		public void LoginLinksTheIdAndListsFriends()
		{
			using (GameRun run = OnMapSignedIn())
			{
				Assert.Equal(MeId, run.Server.Service.FindUser(NewUserData.UserID).SocialId);
				Assert.Equal(new[] { Friend1, Friend2 }, NewFriends.GameFriends.Values.Select(f => f.FbId).OrderBy(x => x).ToArray());
				// Each friend's profile stands on the map at the friend's stage.
				Assert.True(run.WaitFor(() => run.Find(Map + friend1Id + " Profile") != null));
				Assert.Equal(Friend1, NewFriends.GetFriend(friend1Id).FbId);
				NoExceptions(run);
			}
		}
	
		const string Board = "NewLeaderBoard/4_content_stroke/3_content_bg/Scroll View/Grid/";

		// J23: the stage popup's leaderboard ranks the friends' scores on the stage with the player's; a friend's
		// slot sends a rainbow (J24), which the server records.
		[Fact]
		public void StageLeaderboardListsFriendsAndSendsARainbow()
		{
			using (GameRun run = OnMapSignedIn())
			{
				run.Do("click " + Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)", "wait 2");
				// Invite slot first, then by score: Ann 9000, the player 5000, Bob 100.
				Assert.Equal("Ann", Text(run, Board + "1/3_username"));
				Assert.Equal("9,000", Text(run, Board + "1/3_score"));
				Assert.Equal("5,000", Text(run, Board + "2/3_score"));
				Assert.Equal("Bob", Text(run, Board + "3/3_username"));
				Assert.True(run.Active(Board + "1/3_icon"));

				run.Do("click " + Board + "1", "wait 1");
				Assert.Contains(FB.Sent, x => x.Kind == "apprequest" && x.To.SequenceEqual(new[] { Friend1 }) && x.Data == "kGiftRainbowForDaily");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Contains(run.Server.Service.Requests, r => r.SenderId == NewUserData.UserID && r.Code == 4001001 && r.To == Friend1);
				Assert.False(run.Active(Board + "1/3_icon"));
				NoExceptions(run);
			}
		}
	
		// J24: a friend's rainbow gift (a Facebook request) shows in the HUD's message center; accepting it asks the
		// server for the reward, adds the rainbow and deletes the request.
		[Fact]
		public void AcceptedRainbowGiftGrantsItsReward()
		{
			requests = ("{\"id\":\"20000001\",\"from\":\"" + Friend1 + "\",\"data\":\"kGiftRainbowForDaily\",\"message\":\"A rainbow\"}");
			using (GameRun run = OnMapSignedIn())
			{
				NewUserData.Rainbow = 2;
				int serverRainbow = run.Server.Service.FindUser(NewUserData.UserID).Rainbow;
				run.Do("click UI_Root/hud_ex/btn_msg_center", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kMessageCenter));
				Assert.Equal("Ann", Text(run, Popups + "popup_message/scroll_view/Table/0/username"));
				run.Do("click " + Popups + "popup_message/scroll_view/Table/0/btn_mint", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Equal(3, NewUserData.Rainbow);
				Assert.Equal(serverRainbow + 1, run.Server.Service.FindUser(NewUserData.UserID).Rainbow);
				// The list is empty now: the popup offers to send rainbows instead.
				Assert.False(run.Active(Popups + "popup_message/scroll_view/Table/0"));
				Assert.True(run.Active(Popups + "popup_message/btn_ok"));
				NoExceptions(run);
			}
		}
	
		// J25: the HUD's invite button lists the friends who don't play, all selected; Send invites them through
		// Facebook and the server records the invite and answers its rewards.
		[Fact]
		public void InviteRecordsItsReward()
		{
			using (GameRun run = OnMapSignedIn())
			{
				int crystal = run.Server.Service.FindUser(NewUserData.UserID).Crystal;
				run.Do("click UI_Root/hud_ex/go_invite/button", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kInviteToFriend));
				run.Do("click " + Popups + "popup_invite1/btn_invite", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Contains(FB.Sent, x => x.Kind == "apprequest" && x.To.SequenceEqual(new[] { Invitable }) && x.Data == "kInvite");
				Assert.Equal(new[] { Invitable }, run.Server.Service.FindUser(NewUserData.UserID).Invited.ToArray());
				Assert.True(run.Server.Service.FindUser(NewUserData.UserID).Crystal > crystal);
				NoExceptions(run);
			}
		}
	
		// Without a users file the player stays a guest: the ranking button offers the connect popup, and connecting
		// there fails (cancelled sign-in) with the failure popup, leaving the player a guest.
		[Fact]
		public void GuestRankingOffersConnectAndSignInFails()
		{
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
			EngineHost.LogStacks = true;
			using (GameRun run = new GameRun(null, wwwDir))
			{
				NewWorldManager.Self.Destroy();
				Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon") || run.Active(Title + "btn_play")));
				if (run.Active(Title + "guide_balloon"))
					run.Do("click " + Title + "guide_balloon");
				run.Do("click " + Title + "btn_play");
				Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
				NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
				run.Restart();
				NewWorldManager.Self.Destroy();
				Assert.True(run.WaitFor(() => run.Active(Title + "btn_play")));
				run.Do("click " + Title + "btn_play");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
				run.Do("wait 1", "click UI_Root/hud_ex/LT/left_ranking/button", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kConnectFB));
				run.Do("click " + Popups + "popup_connectfb/btn_connect", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kFBConnectResult));
				Assert.False(FB.IsLoggedIn);
				Assert.Equal("0", run.Server.Service.FindUser(NewUserData.UserID).SocialId);
				NoExceptions(run);
			}
		}
	}
}
