using System;
using System.IO;
using System.Linq;
using GameServer;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J2 login and session, J7 user data and stage sync, through the title's Play and the game's own calls.
	public class LoginTests
	{
		// Play while the server answers the next call with an error code.
		internal static void PressPlayFailing(GameRun run, int code, string msg = null)
		{
			run.TitleUp();
			run.Server.Service.FailNext(code, 1, msg);
			run.Do("click " + Title + "btn_play");
		}

		// The title has handed over to the game: GameManager.InitGame has built the HUD for the world map or the first stage.
		static bool Started()
		{
			return GameManager.Scene != GameManager.eScene.kLoading || UiManager.Inst.hud_ != null;
		}

		static User LoggedIn(GameRun run)
		{
			run.PressPlay();
			Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && Started()));
			return run.Server.Service.Users.Values.Single();
		}

		[Fact]
		public void NewPlayerGetsAUserAndSession()
		{
			using (GameRun run = new GameRun())
			{
				User u = LoggedIn(run);
				Assert.Equal(u.Id, NewUserData.UserID);
				Assert.Equal(1, u.SessionCount);
				Assert.Equal(u.GameId, AHPlayerPrefs.GetString("GameID", "0"));
				Assert.Equal(u.Password, AHPlayerPrefs.GetString("GamePW", "0"));
			}
		}

		[Fact]
		public void ReturningPlayerKeepsDataAndLogsInWithStoredId()
		{
			using (GameRun run = new GameRun())
			{
				User u = LoggedIn(run);
				run.Restart();
				// The saved user data is back before any call to the server.
				Assert.Equal(u.Id, NewUserData.UserID);
				Assert.False(NewNetManager.Self.IsLogin);
				run.PressPlay();
				Assert.True(run.WaitFor(() => u.SessionCount == 2 && NewNetManager.Self.IsLogin && Started()));
				Assert.Single(run.Server.Service.Users);
				Assert.Equal(u.Id, NewUserData.UserID);
			}
		}

		[Fact]
		public void StageClearSyncsWithServer()
		{
			using (GameRun run = new GameRun())
			{
				User u = LoggedIn(run);
				Assert.True(run.WaitFor(() => Idle()));
				// Meanwhile on another device: stage 2 cleared and crystals bought.
				lock (run.Server.Service)
				{
					u.Stages[2] = new StageRecord { Id = 77, StageNo = 2, Score = 900, Star = 2 };
					u.StageStep = 2;
					u.Crystal = 42;
				}
				NewUserData.UpdateStage(1, 1, 5000, 3, 30f);
				Assert.True(run.WaitFor(() => NewUserData.GetStage(2) != null && NewUserData.GetStage(2).mScore == 900));
				Assert.Equal(5000, u.Stages[1].Score);
				Assert.Equal(3, (int)u.Stages[1].Star);
				// The server's count: the 42 plus the reward for the first 3-star clear of stage 1.
				Assert.Equal(43, u.Crystal);
				Assert.Equal(43, NewUserData.Crystal);
				Assert.NotNull(NewUserData.GetStage(3));
			}
		}

		// The title's Play signed in to Facebook calls LoginFromNewUser with the Facebook id (the connect result
		// popup in between has no button yet); a second device with the same id gets the same account.
		[Fact]
		public void FacebookIdIsLinkedAndFindsTheAccountAgain()
		{
			using (GameRun run = new GameRun())
			{
				run.TitleUp();
				bool done = false;
				NewNetManager.Self.LoginFromNewUser(() => done = true, "10000001");
				Assert.True(run.WaitFor(() => done));
				User u = run.Server.Service.Users.Values.Single();
				Assert.Equal("10000001", u.SocialId);
				Assert.Equal(u.Id, NewUserData.UserID);

				PlayerPrefs.DeleteAll();
				run.Restart();
				run.TitleUp();
				Assert.Equal(0, NewUserData.UserID);
				done = false;
				NewNetManager.Self.LoginFromNewUser(() => done = true, "10000001");
				Assert.True(run.WaitFor(() => done && NewUserData.UserID != 0));
				Assert.Single(run.Server.Service.Users);
				Assert.Equal(u.Id, NewUserData.UserID);
				Assert.Equal(2, u.SessionCount);
			}
		}

		[Fact]
		public void ForcedUpdateCodeOpensUpdatePopup()
		{
			using (GameRun run = new GameRun())
			{
				const string Popup = "UI_Root/popup_update(Clone)/";
				PressPlayFailing(run, -10801);
				Assert.True(run.WaitFor(() => run.Find("UI_Root/popup_update(Clone)") != null && run.Find("UI_Root/popup_update(Clone)").GetComponent<UpdatePopup>() != null));
				Assert.Empty(run.Server.Service.Users);
				// Forced: the message says that closing quits, and its Quit quits.
				Assert.Contains("quits the game", run.Text(Popup + "label_msg"));
				Assert.Equal("Update", run.Text(Popup + "btn_update/Label"));
				Assert.Equal("Quit", run.Text(Popup + "btn_close/Label"));
				run.Do("click " + Popup + "btn_close");
				Assert.Contains("[Application.Quit]", run.Log);
			}
		}

		[Fact]
		public void LoginElsewhereDropsTheSession()
		{
			using (GameRun run = new GameRun())
			{
				LoggedIn(run);
				Assert.True(run.WaitFor(() => Idle()));
				run.Server.Service.FailNext(-10010, 1);
				NewUserData.UpdateStage(1, 1, 5000, 3, 30f);
				Assert.True(run.WaitFor(() => !NewNetManager.Self.IsLogin));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kNetError));
			}
		}

		// A signed-in Facebook player reopens the game (back in stage 1-1): the login check's first call to the server
		// fails; the check after the next wait (300 s) logs in.
		[Fact]
		public void FacebookLoginFailingOnceIsTriedAgain()
		{
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, Path.Combine(GameRun.Root, "stubs/Facebook/users.json"));
			try
			{
				using (GameRun run = new GameRun())
				{
					Assert.True(run.WaitFor(() => run.Active(Title + "btn_connect")));
					run.Do("click " + Title + "btn_connect", "wait 1", "click " + Popups + "popup_fbresult/btn_ok");
					Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
					User u = run.Server.Service.Users.Values.Single();
					run.Restart();
					Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kMatch3));
					run.Server.Service.FailNext(-9999, 1);
					Assert.True(run.WaitFor(() => NewNetManager.Self.IsLogin, 310f));
					Assert.Equal(2, u.SessionCount);
				}
			}
			finally
			{
				FB.Logout();
				Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
			}
		}
	}
}
