using System;
using GameServer;
using Puzzle;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J8 world map, J9 episode gate, J10 stage info and start: a returning player on the world map, driven by clicks.
	public class WorldMapTests
	{
		const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		const string Map = "UI_Root/cam/WorldMap(Clone)/";
		const string StageIn = "UI_Root/PopupManager/popup_stagein/";

		static void PressPlay(GameRun run)
		{
			Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon") || run.Active(Title + "btn_play")));
			if (run.Active(Title + "guide_balloon"))
				run.Do("click " + Title + "guide_balloon");
			run.Do("click " + Title + "btn_play");
		}

		static bool Idle()
		{
			return GameObject.Find("GameServer").GetComponent<NewServer>().IsNotWork;
		}

		// A new guest plays (stage 1-1 starts at once), the given stages are cleared through the game's own update
		// and synced, then the app is reopened and Play goes to the world map. The world map's singleton is let go
		// on each start, as a fresh process would.
		static GameRun OnWorldMap(params int[] clearedEpStage)
		{
			GameRun run = new GameRun();
			NewWorldManager.Self.Destroy();
			PressPlay(run);
			Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
			lock (run.Server.Service) run.Server.Service.Users[NewUserData.UserID].Crystal = 50;
			for (int i = 0; i < clearedEpStage.Length; i += 2)
			{
				NewUserData.UpdateStage(clearedEpStage[i], clearedEpStage[i + 1], 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
			}
			run.Restart();
			NewWorldManager.Self.Destroy();
			PressPlay(run);
			Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
			run.Do("wait 1");
			return run;
		}

		static void NoExceptions(GameRun run)
		{
			Assert.True(run.Exceptions().Count == 0, string.Join("\n", run.Exceptions()));
		}

		static string Text(GameRun run, string path)
		{
			return run.Find(path).GetComponent<UILabel>().text;
		}

		[Fact]
		public void StageIconShowsStarsAndOpensStageInPopup()
		{
			using (GameRun run = OnWorldMap(1, 1))
			{
				// The first pooled icon went to stage 1: cleared with 2 stars.
				NewStageIcon icon = run.Find(Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)").GetComponent<NewStageIcon>();
				Assert.True(icon.mStarAnimator.gameObject.activeSelf);
				Assert.Equal("stage_ico_star2_idle", icon.mStarAnimator.LastAnimationName);
				Assert.Equal("stage_btn_unclear_idle", icon.mBaseAnimator.LastAnimationName);

				run.Do("click " + Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kStageInfo));
				Assert.Equal("1", Text(run, StageIn + "wappen/stagecount"));
				Assert.False(string.IsNullOrEmpty(Text(run, StageIn + "4_content1_stroke/label_mission")));
				NoExceptions(run);
			}
		}

		[Fact]
		public void PlaySpendsARainbowAndStartsTheStage()
		{
			using (GameRun run = OnWorldMap(1, 1))
			{
				NewUserData.Rainbow = NewUserData.MaxRainbow;
				DateTime before = DateTime.Now;
				run.Do("click " + Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)", "wait 1", "click " + StageIn + "btn_play");
				Assert.Equal(NewUserData.MaxRainbow - 1, NewUserData.Rainbow);
				// The rainbow was full, so its recharge clock starts now.
				Assert.True(NewUserData.RainbowCoolTime >= before.AddSeconds(-1));
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kMatch3));
				Assert.Equal(1, NewMatch3Manager.Self.StageIndex);
				Assert.True(NewMatch3Manager.Self.gameObject.activeInHierarchy);
			}
		}

		[Fact]
		public void PlayWithoutRainbowOpensRecharge()
		{
			using (GameRun run = OnWorldMap(1, 1))
			{
				NewUserData.Rainbow = 0;
				run.Do("click " + Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)", "wait 1", "click " + StageIn + "btn_play", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kRechargeRainbow));
				Assert.Equal(GameManager.eScene.kWorldMap, GameManager.Scene);
				Assert.Equal(0, NewUserData.Rainbow);
				NoExceptions(run);
			}
		}

		// The last gate with episode 9 cleared but few stars: the under-construction popup with the star counts.
		[Fact]
		public void LastGateWithTooFewStarsShowsUnderConstruction()
		{
			using (GameRun run = OnWorldMap(1, 1, 9, 25))
			{
				run.Do("click " + Map + "Episode_10/Root/Gate/obj_gate", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kUnderConstruction));
				NoExceptions(run);
			}
		}

		// Episode 1 cleared to stage 25: the gate asks the server for keys, the missing keys are bought with crystals
		// and episode 2 opens and syncs.
		[Fact]
		public void GateKeysBoughtWithCrystalsOpenTheNextEpisode()
		{
			using (GameRun run = OnWorldMap(1, 1, 1, 25))
			{
				run.Do("click " + Map + "Episode_2/Root/Gate/obj_gate", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kGateKey));
				Assert.Equal("12", Text(run, "UI_Root/PopupManager/popup_key/label_crystal_count"));
				run.Do("click UI_Root/PopupManager/popup_key/btn_buy_crystal");
				Assert.True(run.WaitFor(() => NewUserData.GetLastEpisodeIndex() == 2));
				Assert.Equal(2, NewUserData.GetLastEpisodeIndex());
				Assert.True(NewUserData.IsOpenStage(2, 1));
				User u = run.Server.Service.Users[NewUserData.UserID];
				Assert.True(run.WaitFor(() => Idle() && u.EpisodeOpenStep == 2));
				Assert.Equal(38, u.Crystal);
				NoExceptions(run);
			}
		}
	}
}
