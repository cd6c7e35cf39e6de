using System;
using GameServer;
using Puzzle;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J8 world map, J9 episode gate, J10 stage info and start: a returning player on the world map, driven by clicks.
	public class WorldMapTests
	{
		const string StageIn = "UI_Root/PopupManager/popup_stagein/";

		// A new guest with 50 crystals on the server who has cleared the given stages (episode, stage pairs) reopens
		// the app and Play goes to the world map.
		static GameRun OnWorldMap(params int[] clearedEpStage)
		{
			return GameRun.OnWorldMap(u => u.Crystal = 50, null, clearedEpStage);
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
				Assert.Equal("1", run.Text(StageIn + "wappen/stagecount"));
				Assert.False(string.IsNullOrEmpty(run.Text(StageIn + "4_content1_stroke/label_mission")));
				run.NoExceptions();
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
				run.NoExceptions();
			}
		}

		// The last gate with episode 2 cleared but few stars: the under-construction popup with the star counts.
		[Fact]
		public void LastGateWithTooFewStarsShowsUnderConstruction()
		{
			using (GameRun run = OnWorldMap(1, 1, 2, 25))
			{
				run.Do("click " + Map + "Episode_3/Root/Gate/obj_gate", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kUnderConstruction));
				run.NoExceptions();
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
				Assert.Equal("12", run.Text("UI_Root/PopupManager/popup_key/label_crystal_count"));
				run.Do("click UI_Root/PopupManager/popup_key/btn_buy_crystal");
				Assert.True(run.WaitFor(() => NewUserData.GetLastEpisodeIndex() == 2));
				Assert.Equal(2, NewUserData.GetLastEpisodeIndex());
				Assert.True(NewUserData.IsOpenStage(2, 1));
				User u = run.Server.Service.Users[NewUserData.UserID];
				Assert.True(run.WaitFor(() => Idle() && u.EpisodeOpenStep == 2));
				Assert.Equal(38, u.Crystal);
				run.NoExceptions();
			}
		}

		// With episode 2 open (the marker's walk to its gate over), a drag up the map brings stage 2-1's icon to its place
		// in episode 2, and it opens its stage-in popup and plays.
		[Fact]
		public void OpenedEpisodeShowsItsFirstStageWhenScrolledTo()
		{
			using (GameRun run = OnWorldMap(1, 1, 1, 25))
			{
				run.Do("click " + Map + "Episode_2/Root/Gate/obj_gate", "wait 1", "click UI_Root/PopupManager/popup_key/btn_buy_crystal");
				Assert.True(run.WaitFor(() => NewUserData.GetLastEpisodeIndex() == 2));
				run.Do("wait 6", "drag 360,900 360,300", "wait 1");
				Vector3 place = run.Find(Map + "Episode_2/Root/Stage/stage_1").transform.position;
				NewStageIcon icon = Array.Find(UnityEngine.Object.FindObjectsOfType<NewStageIcon>(), i => i.transform.position == place);
				Assert.NotNull(icon);
				Player.Commands.Click(icon.gameObject);
				run.Do("wait 1");
				Assert.Equal("26", run.Text(StageIn + "wappen/stagecount"));
				run.Do("click " + StageIn + "btn_play");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kMatch3));
				Assert.Equal(26, NewMatch3Manager.Self.StageIndex);
				run.NoExceptions();
			}
		}
	}
}
