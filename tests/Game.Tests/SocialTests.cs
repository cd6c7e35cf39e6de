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

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J22-J25: a Facebook user (the stand-in's users file) with two playing friends and one to invite.
	public class SocialTests : IDisposable
	{
		const string MeId = "10000001", Friend1 = "10000002", Friend2 = "10000003", Invitable = "10000004", Friend3 = "10000005";

		readonly string usersFile = Path.Combine(Path.GetTempPath(), "fb-users-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string wwwDir = Path.Combine(Path.GetTempPath(), "fb-www-" + Guid.NewGuid().ToString("N"));
		string requests = string.Empty;
		int friend1Id;		// received app requests in the users file (JSON objects, comma-separated)
		bool thirdFriend;	// a third friend who plays (Dan) in the users file
		static readonly string[] MoreInvitables = { "10000006", "10000007", "10000008", "10000009" };
		bool moreInvitables;	// four more friends to invite in the users file
		static readonly string[] FiftyInvitables = Enumerable.Range(10001000, 50).Select(i => i.ToString()).ToArray();
		bool fiftyInvitables;	// fifty more friends to invite in the users file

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
			foreach (string id in new[] { MeId, Friend1, Friend2, Invitable, Friend3 }.Concat(MoreInvitables).Concat(FiftyInvitables))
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
				+ ",\"friends\":[" + user(Friend1, "Ann", true) + "," + user(Friend2, "Bob", true) + "," + user(Invitable, "Cid", false)
				+ (thirdFriend ? "," + user(Friend3, "Dan", true) : "")
				+ (moreInvitables ? string.Concat(MoreInvitables.Select(id => "," + user(id, "Eve" + id, false))) : "")
				+ (fiftyInvitables ? string.Concat(FiftyInvitables.Select(id => "," + user(id, "Fay" + id, false))) : "") + "],"
				+ "\"apprequests\":[" + requests + "]}");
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
			Assert.True(run.WaitFor(() => run.Active(Title + "btn_connect")));
			run.Do("click " + Title + "btn_connect", "wait 1", "click " + Popups + "popup_fbresult/btn_ok");
			Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
			NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
			Assert.True(run.WaitFor(() => Idle()));
			run.Restart();
			Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
			run.Do("wait 2");
			return run;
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
				run.NoExceptions();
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
				Assert.Equal("Ann", run.Text(Board + "1/3_username"));
				Assert.Equal("9,000", run.Text(Board + "1/3_score"));
				Assert.Equal("5,000", run.Text(Board + "2/3_score"));
				Assert.Equal("Bob", run.Text(Board + "3/3_username"));
				Assert.True(run.Active(Board + "1/3_icon"));

				run.Do("click " + Board + "1", "wait 1");
				Assert.Contains(FB.Sent, x => x.Kind == "apprequest" && x.To.SequenceEqual(new[] { Friend1 }) && x.Data == "kGiftRainbowForDaily");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Contains(run.Server.Service.Requests, r => r.SenderId == NewUserData.UserID && r.Code == (int)Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily && r.To == Friend1);
				Assert.False(run.Active(Board + "1/3_icon"));
				run.NoExceptions();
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
				Assert.Equal("Ann", run.Text(Popups + "popup_message/scroll_view/Table/0/username"));
				run.Do("click " + Popups + "popup_message/scroll_view/Table/0/btn_mint", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Equal(3, NewUserData.Rainbow);
				Assert.Equal(serverRainbow + 1, run.Server.Service.FindUser(NewUserData.UserID).Rainbow);
				// The list is empty now: the popup offers to send rainbows instead.
				Assert.False(run.Active(Popups + "popup_message/scroll_view/Table/0"));
				Assert.True(run.Active(Popups + "popup_message/btn_ok"));
				run.NoExceptions();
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
				run.NoExceptions();
			}
		}
	
		// J25: five invites pass both milestones: the first shows and gives its 10 crystals, the fifth shows the cape alone.
		[Fact]
		public void FiveInvitesGiveTheCrystalsAndTheCapeOnce()
		{
			moreInvitables = true;
			using (GameRun run = OnMapSignedIn())
			{
				int crystal = run.Server.Service.FindUser(NewUserData.UserID).Crystal;
				run.Do("click UI_Root/hud_ex/go_invite/button", "wait 1", "click " + Popups + "popup_invite1/btn_invite");
				Assert.True(run.WaitFor(() => run.Active(Popups + "popup_friendreward/reward/crystal")));
				Assert.Equal("+10", run.Text(Popups + "popup_friendreward/reward/crystal/Label"));
				Assert.False(run.Active(Popups + "popup_friendreward/reward/cape"));
				run.Do("click " + Popups + "popup_friendreward/btn_mint");
				Assert.True(run.WaitFor(() => run.Active(Popups + "popup_friendreward/reward/cape")));
				Assert.False(run.Active(Popups + "popup_friendreward/reward/crystal"));
				Assert.Equal(crystal + 10, run.Server.Service.FindUser(NewUserData.UserID).Crystal);
				run.NoExceptions();
			}
		}

		// J24: rainbows sent to more than 50 friends at once (from the empty message center) go out as two app requests,
		// the second started when the first is recorded; the popup stays busy until the second is recorded too, and then
		// the game closes it.
		[Fact]
		public void RainbowsToMoreThanFiftyFriendsGoOutInTwoRequests()
		{
			fiftyInvitables = true;
			using (GameRun run = OnMapSignedIn())
			{
				run.Do("click UI_Root/hud_ex/btn_msg_center");
				Assert.True(run.WaitFor(() => Idle() && run.Active(Popups + "popup_message/btn_ok")));
				run.Do("click " + Popups + "popup_message/btn_ok");
				Assert.True(run.WaitFor(() => Idle() && run.Find(Popups + "popup_selectfriend/btn_mint").GetComponent<UIButton>().isEnabled));
				run.Do("click " + Popups + "popup_selectfriend/btn_mint");
				Assert.True(run.WaitFor(() => FB.Sent.Count(x => x.Kind == "apprequest" && x.Data == "kGiftRainbowForDaily") == 2));
				// While the second is on its way the wait overlay stays up, so no button of the popup takes a press.
				Assert.True(run.Active("popup_loading"));
				Assert.True(run.WaitFor(() => Idle() && !UiManager.Inst.popup_.IsOpen(ePopup.kRequestToFriend)));
				Assert.Equal(53, run.Server.Service.Requests.Count(r => r.SenderId == NewUserData.UserID && r.Code == (int)Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily));
				run.NoExceptions();
			}
		}

		// J22: the settings popup's Facebook button logs out while signed in; the game reloads to the title as a guest.
		[Fact]
		public void SettingsLogoutReturnsToTheTitle()
		{
			using (GameRun run = OnMapSignedIn())
			{
				run.Do("click UI_Root/hud_ex/btn_setting", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kGameSetting));
				run.Do("click " + Popups + "popup_setting/btn_fb", "wait 2");
				Assert.False(FB.IsLoggedIn);
				Assert.True(run.WaitFor(() => GameManager.Scene != GameManager.eScene.kWorldMap && run.Active(Title + "btn_connect")));
				run.NoExceptions();
			}
		}

		const string Ranking = "popup_ranking/4_content_stroke/3_content_bg/Scroll View/Table/";

		// J23: the HUD's ranking button lists the player with the friends by stage reached.
		[Fact]
		public void RankingListsFriendsByStage()
		{
			using (GameRun run = OnMapSignedIn())
			{
				run.Do("click UI_Root/hud_ex/LT/left_ranking/button", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kRanking));
				Assert.True(run.WaitFor(() => Idle() && run.Active(Popups + Ranking + "2")));
				// Ann and Bob share first place at stage 3; the player, at stage 2, is third and has no send button.
				Assert.Equal(new[] { "Ann 3", "Bob 3", "Me 2" }, Enumerable.Range(0, 3)
					.Select(i => run.Text(Popups + Ranking + i + "/username") + " " + run.Text(Popups + Ranking + i + "/amount/stage/Label")).ToArray());
				Assert.True(run.Active(Popups + Ranking + "1/rank/1st") && run.Active(Popups + Ranking + "2/rank/3rd"));
				Assert.True(run.Active(Popups + Ranking + "0/rainbow_send"));
				Assert.False(run.Active(Popups + Ranking + "2/rainbow_send"));
				run.NoExceptions();
			}
		}

		// J24: with episode 1 cleared, the gate key popup's ask button lists every friend checked; Ann is unchecked, the
		// others are asked for a key through Facebook, and the server records the request to the friend who plays.
		// Opening the gate then (J23) posts the Open Graph story.
		[Fact]
		public void GateKeyRequestIsSentAndRecorded()
		{
			using (GameRun run = OnMapSignedIn())
			{
				NewUserData.UpdateStage(1, 25, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
				lock (run.Server.Service) run.Server.Service.FindUser(NewUserData.UserID).Crystal = 50;
				run.Restart();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_2")));
				run.Do("wait 2", "click " + Map + "Episode_2/Root/Gate/obj_gate", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kGateKey));
				run.Do("click " + Popups + "popup_key/btn_ask_friends", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kRequestToFriend));
				Assert.True(run.WaitFor(() => Idle()));
				string table = Popups + "popup_selectfriend/scroll_view/Table/";
				string ann = Enumerable.Range(0, 18).Select(i => table + i).First(x => run.Active(x) && run.Text(x + "/label_name") == "Ann");
				run.Do("click " + ann, "click " + Popups + "popup_selectfriend/btn_mint", "wait 1");
				Assert.Contains(FB.Sent, x => x.Kind == "apprequest" && x.To.SequenceEqual(new[] { Friend2, Invitable }) && x.Data == "kRequestGateKey");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Contains(run.Server.Service.Requests, r => r.SenderId == NewUserData.UserID && r.Code == (int)Puzzle.Global.eSocialReqeustCode.kRequestGateKey && r.To == Friend2);
				Assert.DoesNotContain(run.Server.Service.Requests, r => r.Code == (int)Puzzle.Global.eSocialReqeustCode.kRequestGateKey && r.To == Friend1);
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kRequestToFriend));
				// Back on the gate popup, the keys bought with crystals open episode 2: the Open Graph "open" story is posted.
				run.Do("click " + Popups + "popup_key/btn_buy_crystal");
				Assert.True(run.WaitFor(() => NewUserData.GetLastEpisodeIndex() == 2 && Idle()));
				Assert.Contains(FB.Sent, x => x.Kind == "api" && x.Path.StartsWith("me/") && x.Path.EndsWith(":open") && x.Fields.ContainsKey("new_episode"));
				run.NoExceptions();
			}
		}

		// J24: Ann's request for a gate key shows in the message center; accepting it gives her the player's key on the
		// server and deletes the Facebook request.
		[Fact]
		public void AcceptedGateKeyRequestGivesTheKey()
		{
			requests = ("{\"id\":\"20000002\",\"from\":\"" + Friend1 + "\",\"data\":\"kRequestGateKey\",\"message\":\"A key\"}");
			using (GameRun run = OnMapSignedIn())
			{
				Assert.True(run.WaitFor(() => Idle() && !UiManager.Inst.popup_.IsActivatePopup()));
				run.Do("click UI_Root/hud_ex/btn_msg_center");
				Assert.True(run.WaitFor(() => run.Active(Popups + "popup_message/scroll_view/Table/0")));
				// A request is answered with Send, not accepted like a gift.
				Assert.Equal("Ann", run.Text(Popups + "popup_message/scroll_view/Table/0/username"));
				Assert.False(run.Active(Popups + "popup_message/scroll_view/Table/0/btn_mint"));
				run.Do("click " + Popups + "popup_message/scroll_view/Table/0/btn_blue", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				User ann = run.Server.Service.FindUser(friend1Id);
				Assert.Contains(NewUserData.UserID, ann.Keys[ann.EpisodeOpenStep + 1].FriendIds);
				string error = null;
				FB.API("20000002", Facebook.HttpMethod.GET, r => error = r.Error);
				Assert.True(run.WaitFor(() => error != null));
				Assert.False(run.Active(Popups + "popup_message/scroll_view/Table/0"));
				run.NoExceptions();
			}
		}

		// J23: back on the map after clearing stage 20, the player's marker passes Ann, who is at stage 20: the passing
		// popup shows, and Share posts a feed story to her.
		[Fact]
		public void PassingAFriendOffersAFeedStory()
		{
			using (GameRun run = OnMapSignedIn())
			{
				NewUserData.UpdateStage(1, 19, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
				lock (run.Server.Service) run.Server.Service.FindUser(friend1Id).StageStep = 20;
				run.Restart();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
				run.Do("wait 2");
				// What the stage result's Continue does after a new clear of stage 20.
				NewWorldManager.Self.IsClearNewStage = true;
				NewUserData.UpdateStage(1, 20, 5000, 2, 30f);
				GameManager.Inst.ClearStageAndReturnToWorldMap(20, 5000, 2);
				Assert.True(run.WaitFor(() => UiManager.Inst.popup_.IsOpen(ePopup.kStagePassing), 15f));
				// The popup loads its layout as a plain clone under the popup object.
				Assert.True(run.Active(Popups + "kStagePassing/popup_stagepassing(Clone)/btn_mint"));
				run.Do("click " + Popups + "kStagePassing/popup_stagepassing(Clone)/btn_mint", "wait 1");
				Assert.Contains(FB.Sent, x => x.Kind == "feed" && x.To.SequenceEqual(new[] { Friend1 }));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kStagePassing));
				run.NoExceptions();
			}
		}

		// J23: a hero level bought in the heroes popup while signed in posts the Open Graph "level_up" story.
		[Fact]
		public void HeroLevelUpPostsItsStory()
		{
			using (GameRun run = OnMapSignedIn())
			{
				for (int i = 2; i <= 16; i++)
					NewUserData.UpdateStage(1, i, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle() && run.Server.Service.FindUser(NewUserData.UserID).Stages.Count == 16));
				lock (run.Server.Service) run.Server.Service.FindUser(NewUserData.UserID).Crystal = 1000;
				run.Restart();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1") && Idle()));
				const string Heroes = Popups + "popup_heroes_new/";
				run.Do("wait 1", "click UI_Root/hud_ex/btn_hero", "wait 2", "click " + Heroes + "obj_lvgauge/btn_getnow", "wait 1",
					"click " + Heroes + "popup_levelupconfirm/btn_buy");
				Assert.True(run.WaitFor(() => FB.Sent.Any(x => x.Kind == "api" && x.Path.EndsWith(":level_up")), 10f));
				Assert.Contains("og_hero_01_02.png", FB.Sent.First(x => x.Path.EndsWith(":level_up")).Fields["hero"]);
				run.NoExceptions();
			}
		}

		// J17/J23: with three friends ahead of the player on stage 20 (loaded by its stage popup), clearing it takes first
		// place: the Open Graph "become" story is posted, Continue opens the achieve popup, and Share posts a feed story.
		[Fact]
		public void FirstPlaceOnAStagePostsItsStoryAndOffersToShare()
		{
			thirdFriend = true;
			using (GameRun run = OnMapSignedIn())
			{
				for (int i = 2; i <= 19; i++)
					NewUserData.UpdateStage(1, i, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle() && run.Server.Service.FindUser(NewUserData.UserID).Stages.Count == 19));
				MakeFriend(run, Friend3, 100);
				lock (run.Server.Service)
					foreach (User u in run.Server.Service.Users.Values.Where(u => u.Id != NewUserData.UserID))
						u.Stages[20] = new StageRecord { Id = u.Id, StageNo = 20, Score = 100 + u.Id % 100, Star = 1, PlayCount = 1, ClearCount = 1 };
				run.Restart();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1") && Idle()));
				run.Do("wait 2");
				NewStageIcon[] icons = run.Find(Map + "Episode_1/Root/Stage/stage_1").GetComponentsInChildren<NewStageIcon>();
				Player.Commands.Click(icons[19].gameObject);
				Assert.True(run.WaitFor(() => Idle() && NewLeaderBoard.Self.GetCount(20) == 3));
				run.Do("click " + Popups + "popup_stagein/btn_play");
				Assert.True(run.WaitFor(() => Ready(), 30f));
				Assert.Equal(20, NewMatch3Manager.Self.StageIndex);
				StageEndTests.WeakenMonsters();
				// Each match hits one monster: the lowest match is played until both are beaten.
				for (int i = 0; i < 10 && !NewMatch3Stage.Self.IsClearStage; i++)
				{
					MissionTests.DragLowest(run);
					run.WaitFor(() => Ready() || NewMatch3Stage.Self.IsClearStage, 8f);
				}
				const string Clear = Popups + "popup_stageclear/";
				Assert.True(run.WaitFor(() => run.Active(Clear + "btn_continue") && run.Find(Clear + "btn_continue").GetComponent<UIButton>().isEnabled
					|| run.Active(Clear + "obj_lvgauge/btn_getfree"), 30f));
				if (run.Active(Clear + "obj_lvgauge/btn_getfree"))
					run.Do("click " + Clear + "obj_lvgauge/btn_getfree", "wait 2", "click " + Popups + "popup_heroes_new/btn_quit", "wait 1");
				Assert.True(run.WaitFor(() => run.Find(Clear + "btn_continue").GetComponent<UIButton>().isEnabled, 20f));
				Assert.Equal(0, NewLeaderBoard.Self.GetRank(20));
				Assert.Contains(FB.Sent, x => x.Kind == "api" && x.Path.Contains("me/") && x.Path.EndsWith(":become") && x.Fields.ContainsKey("first_place"));
				run.Do("click " + Clear + "btn_continue", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kAchieve));
				run.Do("click " + Popups + "kAchieve/popup_achieve(Clone)/btn_mint", "wait 1");
				Assert.Contains(FB.Sent, x => x.Kind == "feed" && x.To.SequenceEqual(new[] { MeId }));
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
				run.NoExceptions();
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
				run.PressPlay();
				Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
				NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
				run.Restart();
				Assert.True(run.WaitFor(() => run.Active(Title + "btn_play")));
				run.Do("click " + Title + "btn_play");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
				run.Do("wait 1", "click UI_Root/hud_ex/LT/left_ranking/button", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kConnectFB));
				run.Do("click " + Popups + "popup_connectfb/btn_connect", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kFBConnectResult));
				Assert.False(FB.IsLoggedIn);
				Assert.Equal("0", run.Server.Service.FindUser(NewUserData.UserID).SocialId);
				run.NoExceptions();
			}
		}
	}
}
