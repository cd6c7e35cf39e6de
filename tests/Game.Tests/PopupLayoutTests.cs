using System.Reflection;
using MatchThree;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Popups whose scripts search their layout for children by name, run as the player reaches them.
	public class PopupLayoutTests
	{
		static void PressPlayFailing(GameRun run, int code, string msg = null)
		{
			LoginTests.PressPlayFailing(run, code, msg);
			run.Do("wait 2");
		}

		// Any other server error shows its text; Refresh reloads the game to the title, whose Play then gets in.
		[Fact]
		public void ServerErrorShowsItsTextAndRefreshReloadsTheGame()
		{
			using (GameRun run = new GameRun())
			{
				PressPlayFailing(run, -5);
				Assert.Equal("error -5", run.Text(Popups + "popup_servererror/label_msg_error_code"));
				Assert.Equal(0, NewUserData.UserID);
				run.Do("click " + Popups + "popup_servererror/btn_refresh");
				run.PressPlay();
				Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kNetError));
				run.NoExceptions();
			}
		}

		// Maintenance shows the minutes left; its button closes it and the title's Play is back.
		[Fact]
		public void MaintenanceShowsTimeLeftAndItsButtonClosesIt()
		{
			using (GameRun run = new GameRun())
			{
				PressPlayFailing(run, -10900, "maintenance-900");
				Assert.Equal("15 min. left", run.Text(Popups + "popup_maintanance/time"));
				Assert.Empty(run.Server.Service.Users);
				run.Do("click " + Popups + "popup_maintanance/btn_mint", "wait 2");
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kInspect));
				Assert.True(run.Active(Title + "btn_play"));
				run.NoExceptions();
			}
		}

		// With the server gone, Play opens the weak network popup; its close button closes it.
		[Fact]
		public void WeakNetworkPopupCloses()
		{
			using (GameRun run = new GameRun())
			{
				run.TitleUp();
				run.Server.Stop();
				run.Do("click " + Title + "btn_play", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kInternetBadConnection));
				run.Do("click " + Popups + "popup_weaknetwork/btn_quit", "wait 1");
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kInternetBadConnection));
				run.NoExceptions();
			}
		}

		// Settings on the map: how-to pages forward, back (wrapping) and closes; support sends its mail.
		[Fact]
		public void SettingsHowToPagesAndSupportSendsMail()
		{
			using (GameRun run = OnWorldMap())
			{
				const string HowTo = Popups + "popup_howto/", Setting = Popups + "popup_setting/";
				run.Do("click UI_Root/hud_ex/btn_setting", "wait 1", "click " + Setting + "btn_howtoplay", "wait 1");
				Assert.Equal("01/05", run.Text(HowTo + "label_pagenum"));
				run.Do("click " + HowTo + "btn_next");
				Assert.Equal("02/05", run.Text(HowTo + "label_pagenum"));
				run.Do("click " + HowTo + "btn_prev", "click " + HowTo + "btn_prev");
				Assert.Equal("05/05", run.Text(HowTo + "label_pagenum"));
				run.Do("click " + HowTo + "btn_quit", "wait 1");
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kHowTo));
				run.Do("click " + Setting + "btn_support", "wait 1", "click " + Popups + "popup_support/btn_mint2");
				Assert.True(run.WaitFor(() => !UiManager.Inst.popup_.IsOpen(ePopup.kSupport)));
				lock (run.Log) Assert.Contains("MailManager.SendMail Game Play", run.Log);
				run.NoExceptions();
			}
		}

		// Stage 1-2 picked on the map: its popup shows each tile to collect with its count, and Play's caption.
		[Fact]
		public void StageInPopupShowsTheTilesToCollect()
		{
			using (GameRun run = OnWorldMap())
			{
				Player.Commands.Click(run.Find(Map + "Episode_1/Root/Stage/stage_1").GetComponentsInChildren<NewStageIcon>()[1].gameObject);
				run.Do("wait 1");
				const string StageIn = Popups + "popup_stagein/";
				foreach (var goal in Puzzle.Model.GameData.GetStageModel(1, 2, 2).goal_tile_)
					Assert.Equal(goal.Value.ToString(), run.Text(StageIn + "4_content1_stroke/mission/collect/obj_stage_tile_" +
						MatchThree.Heroes.HeroColor.GetHeroColor((eTileType)goal.Key) + "(Clone)/count"));
				Assert.NotEqual("", run.Text(StageIn + "btn_play/Label"));
				run.NoExceptions();
			}
		}

		// Out of turns on a count goal (1-3 clouds) or a goal of several (1-7 prisoners): the play on shows the goal's icon
		// and what is left.
		[Theory]
		[InlineData(3, "play_on_defence/AchieveConditionLeft/window/item/cloud", "play_on_defence/AchieveConditionLeft/balloon/Label1")]
		[InlineData(7, "play_on_score/AchieveConditionLeftMultiple/bg1/window/item/squirrel", "play_on_score/AchieveConditionLeftMultiple/bg1/balloon/Label1")]
		public void TurnsPlayOnShowsTheGoalLeft(int n, string icon, string left)
		{
			using (GameRun run = StartStage(n))
			{
				// 1-3's tutorial: moves wait until its opening balloons are over and it waits for the red skill.
				if (n == 3) Assert.True(run.WaitFor(() => NewTutorialManager.Self.IsWaitSkill));
				typeof(NewMatch3Stage).GetField("mTurn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(NewMatch3Stage.Self, (AHInt)1);
				MissionTests.DragLowest(run);
				const string Goal = Popups + "popup_playon/4_content_stroke/3_content_bg/";
				Assert.True(run.WaitFor(() => run.Active(Goal + icon), 30f));
				Assert.NotEqual("", run.Text(Goal + left));
				run.NoExceptions();
			}
		}
	}
}
