using System;
using Puzzle;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using UnityEngine;
using static Puzzle.Model.GameData;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J26 daily reward, J27 settings and language, J28 tutorials, J32 back key.
	public class MiscTests
	{
		// J26: the first visit of a new day shows that day's reward; Collect grants it once; the same day brings no popup.
		[Fact]
		public void DailyRewardIsGrantedOncePerDay()
		{
			using (GameRun run = OnWorldMap())
			{
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kDailyReward));
				run.Server.Service.ClockOffset += 86400;
				run.Reopen();
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kDailyReward));
				Assert.Equal("2", run.Text(Popups + "popup_daily/label_day_count"));
				int crystals = NewUserData.Crystal;
				run.Do("click " + Popups + "popup_daily/btn_collect");
				Assert.True(run.WaitFor(() => !UiManager.Inst.popup_.IsOpen(ePopup.kDailyReward) && Idle()));
				int reward = TableData.GetReward(DailyRewardPool.GetRewardIdForDay(2)).crystal_;
				Assert.True(reward > 0);
				Assert.True(run.WaitFor(() => NewUserData.Crystal == crystals + reward));

				run.Reopen();
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kDailyReward));
				run.NoExceptions();
			}
		}

		static void CollectNextDay(GameRun run)
		{
			run.Server.Service.ClockOffset += 86400;
			run.Reopen();
			Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kDailyReward));
			run.Do("click " + Popups + "popup_daily/btn_collect");
			Assert.True(run.WaitFor(() => !UiManager.Inst.popup_.IsOpen(ePopup.kDailyReward) && Idle()));
			run.Do("wait 1");
		}

		// J26: on a play day listed in the popup conditions (day 3) the collected reward is followed by the like popup,
		// whose button opens the fan page; day 2 is not listed.
		[Fact]
		public void LikePopupFollowsTheRewardOnAListedDay()
		{
			using (GameRun run = OnWorldMap())
			{
				CollectNextDay(run);
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kLikeUS));
				CollectNextDay(run);
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kLikeUS));
				run.Do("click " + Popups + "popup_like/btn_like", "wait 1");
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kLikeUS));
				Assert.Contains("[Application.OpenURL] https://fans.example/gamefans", run.Log);
				run.NoExceptions();
			}
		}

		// J26/J32: connecting Facebook from the settings makes the account, reloads the game (fade, then scene rebuilt)
		// and then shows the new-account reward popup, once.
		[Fact]
		public void NewAccountRewardFollowsTheFacebookConnect()
		{
			using (GameRun run = OnWorldMap())
			{
				Environment.SetEnvironmentVariable(FB.kUsersEnvVar, System.IO.Path.Combine(GameRun.Root, "stubs/Facebook/users.json"));
				try
				{
					run.Do("click UI_Root/hud_ex/btn_setting", "wait 1", "click " + Popups + "popup_setting/btn_fb", "wait 3");
					run.Do("click " + Popups + "popup_fbresult/btn_ok");
					Assert.True(run.WaitFor(() => UiManager.Inst.popup_.IsOpen(ePopup.kNewAccountReward)));
					Assert.Contains("ReloadGame", run.Log);
					Assert.False(GameManager.Inst.ShowNewAccountRewardPopup);
					run.Do("click " + Popups + "popup_fbresult/btn_mint", "wait 3");
					Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kNewAccountReward));
					run.NoExceptions();
				}
				finally
				{
					FB.Logout();
					Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
				}
			}
		}

		// J27: the HUD's settings button, the language list, German: the settings title is German, and stays so on the
		// next start after the settings went to the server.
		[Fact]
		public void LanguageSwitchChangesTheTexts()
		{
			using (GameRun run = OnWorldMap())
			{
				run.Do("click UI_Root/hud_ex/btn_setting", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kGameSetting));
				Assert.Equal("Settings", run.Text(Popups + "popup_setting/6_title"));
				run.Do("click " + Popups + "popup_setting/btn_language", "wait 1");
				run.Do("click " + Popups + "popup_languagelist/scroll_view/slot_de", "wait 1");
				Assert.Equal("Einstellungen", run.Text(Popups + "popup_setting/6_title"));
				run.Do("click " + Popups + "popup_setting/btn_close", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kGameSetting));

				run.Reopen();
				run.Do("click UI_Root/hud_ex/btn_setting", "wait 1");
				Assert.Equal("Einstellungen", run.Text(Popups + "popup_setting/6_title"));
				run.NoExceptions();
			}
		}

		// J32: the back key on the map opens the exit popup; a second press closes it.
		[Fact]
		public void BackOnTheMapOpensTheExitPopup()
		{
			using (GameRun run = OnWorldMap())
			{
				run.Do("key escape", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kExitGame));
				Assert.Equal("Are you sure you want to exit the game?", run.Text(Popups + "popup_exit/label1"));
				run.Do("key escape", "wait 1");
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kExitGame));
				run.NoExceptions();
			}
		}

		// J31: an error the game logs goes through ExceptionHandler to the error logger (code -10001), and a stage quit
		// from the pause popup posts the play log (is_quit_) to the play logger, both on the server through GAME_HOSTS.
		[Fact]
		public void ErrorsAndPlayLogsReachTheLogger()
		{
			using (GameRun run = new GameRun())
			{
				System.Collections.Generic.List<string> logged = new System.Collections.Generic.List<string>();
				run.Server.Log = s => { lock (logged) logged.Add(s); };
				Func<string, bool> got = text => { lock (logged) return logged.Exists(l => l.StartsWith("[logger]") && l.Contains(text)); };
				run.PressPlay();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kMatch3));
				run.Do("wait 6");
				Debug.LogError("test error to log");
				Assert.True(run.WaitFor(() => got("test error to log")));
				Assert.True(got("\"errorcode\":-10001"));
				run.Do("key escape", "wait 1", "click " + Popups + "popup_quit/btn_continue");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && got("is_quit_")));
				Assert.True(got("\\\"is_quit_\\\":\\\"True\\\""));
			}
		}

		static void ClearStage(GameRun run)
		{
			typeof(NewMatch3Stage).GetMethod("OnBtMsgClear", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(NewMatch3Stage.Self, null);
			Assert.True(run.WaitFor(() => run.Find(Popups + "popup_stageclear/btn_continue")?.GetComponent<UIButton>().isEnabled == true, 20f));
			run.Do("click " + Popups + "popup_stageclear/btn_continue");
		}

		static bool StageEventShown(GameRun run)
		{
			return NewTutorialManager.Self.IsStageEvent && NewTutorialManager.Self.IsBlock && run.Active(Popups + "obj_tut_dialog_3(Clone)");
		}

		// J28: a new player's stage 1-1 runs its tutorial, which lets only the shown swap through; the first clear of
		// stage 1 plays its story event on the map once, a second clear does not.
		[Fact]
		public void TutorialsRunOnceAndBlockOtherInput()
		{
			EngineHost.LogStacks = true;
			using (GameRun run = new GameRun())
			{
				run.PressPlay();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kMatch3));
				run.Do("wait 6");
				Assert.True(NewTutorialManager.Self.IsTutorialHintBlock);
				Assert.True(NewTutorialManager.Self.IsMovingStartSlot(11));
				Assert.False(NewTutorialManager.Self.IsMovingStartSlot(0));

				// The stage's clear button (the board's own play is another job), then the result popup's continue.
				ClearStage(run);
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && StageEventShown(run)));
				Assert.Equal(1, AHPlayerPrefs.GetInt("Clear Stage Event 1", 0));
				run.Do("wait 5");
				Assert.False(NewTutorialManager.Self.IsBlock);
				Assert.True(run.WaitFor(() => Idle()));

				NewUserData.Rainbow = NewUserData.MaxRainbow;
				run.Do("click " + Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)", "wait 1", "click " + Popups + "popup_stagein/btn_play");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kMatch3));
				run.Do("wait 6");
				ClearStage(run);
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap));
				run.Do("wait 2");
				Assert.False(StageEventShown(run));
				// The result popup's score animation is the stage-clear job's part.
				Assert.Empty(run.Exceptions().FindAll(e => !e.Contains("NewStageClear")));
			}
		}
	}
}
