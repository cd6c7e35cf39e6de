using System;
using System.Reflection;
using GameServer;
using MatchThree;
using Puzzle;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J17 stage clear (score, stars, result, back on the map), J18 fail / play on / give up / pause-quit, J16 potions.
	public class StageEndTests
	{
		const string Clear = Popups + "popup_stageclear/";
		const string PlayOn = Popups + "popup_playon/";
		const int W = 7;

		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }

		static User ServerUser(GameRun run) { return run.Server.Service.Users[NewUserData.UserID]; }

		// A new guest presses Play: stage 1-1 starts at once (its tutorial allows only slot 11 <-> 18 first).
		static GameRun StartFirstStage()
		{
			EngineHost.LogStacks = true;
			GameRun run = new GameRun();
			run.PressPlay();
			Assert.True(run.WaitFor(Ready, 30f));
			return run;
		}

		// A returning player who has cleared episode 1 to stage 24 starts stage 25 (the first with potions) from the map.
		static GameRun StartStage25(int crystals)
		{
			GameRun run = GameRun.OnWorldMap(u => u.Crystal = crystals, null, 1, 1, 1, 24);
			// The map's pooled stage icons sit side by side under stage_1, in stage order.
			NewStageIcon[] icons = run.Find(Map + "Episode_1/Root/Stage/stage_1").GetComponentsInChildren<NewStageIcon>();
			Player.Commands.Click(icons[24].gameObject);
			run.Do("wait 1", "click " + Popups + "popup_stagein/btn_play");
			Assert.True(run.WaitFor(Ready, 30f));
			Assert.Equal(25, NewMatch3Manager.Self.StageIndex);
			// Its first-potion tutorial comes first: the potion button, then the free orange potion.
			run.Do("click NewMatch3UI/btn_item", "wait 3", "click " + Items + "orange", "wait 1");
			return run;
		}

		// The stage's monsters are left with 1 HP, so the next match beats them and clears the stage.
		internal static void WeakenMonsters()
		{
			foreach (NewMonster m in NewMonsters.Self.Monsters)
				typeof(NewMonster).GetField("mHp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, (AHFloat)1f);
		}

		static void LastTurn()
		{
			typeof(NewMatch3Stage).GetField("mTurn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Stage, (AHInt)1);
		}

		static void TutorialSwap(GameRun run)
		{
			run.Do("drag " + Slots + (1 * W + 4) + " " + Slots + (2 * W + 4));
		}

		static bool Enabled(GameRun run, string path)
		{
			UIButton b = run.Find(path).GetComponent<UIButton>();
			return run.Active(path) && b.isEnabled;
		}

		// J17: the last match beats the monster, the rainbow magic spends the turns left, the result shows the score
		// and stars; Continue goes back to the map where stage 1 shows them and stage 2 is open; the server has them.
		[Fact]
		public void ClearedStageScoreAndStarsAreStoredAndShownOnTheMap()
		{
			using (GameRun run = StartFirstStage())
			{
				WeakenMonsters();
				TutorialSwap(run);
				Assert.True(run.WaitFor(() => run.Active(Clear + "btn_continue"), 30f));
				Assert.True(Stage.IsClearStage);
				int score = NewScoreManager.score_total_, stars = NewScoreManager.star_count_;
				// The turns left went into the bonus; the total is game + bonus + hero score, the stars its thresholds.
				Assert.True(NewScoreManager.bonus_score_ > 0);
				Assert.Equal(score, NewScoreManager.game_score_ + NewScoreManager.bonus_score_ + NewScoreManager.hero_score_);
				Assert.Equal(NewScoreManager.GetStarCount(1, score), stars);
				Assert.InRange(stars, 1, 3);
				// The new stars level a hero up: the level bar offers it free, the heroes popup shows it and is closed.
				Assert.True(run.WaitFor(() => Enabled(run, Clear + "btn_continue") || run.Active(Clear + "obj_lvgauge/btn_getfree"), 20f));
				if (run.Active(Clear + "obj_lvgauge/btn_getfree"))
				{
					run.Do("click " + Clear + "obj_lvgauge/btn_getfree", "wait 2");
					run.Do("click " + Popups + "popup_heroes_new/btn_quit", "wait 1");
				}
				Assert.True(run.WaitFor(() => Enabled(run, Clear + "btn_continue"), 20f));
				Assert.Equal(ePopup.kResultMatch3Clear, UiManager.Inst.popup_.GetLastPopupType());
				Assert.Equal(score, (int)NewUserData.GetStage(1).mScore);
				Assert.Equal(stars, (int)NewUserData.GetStage(1).mStar);
				Assert.Equal(score.ToString("N0"), run.Text(Clear + "4_content1_stroke/score/scorecount"));
				run.Do("click " + Clear + "btn_continue");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1")));
				run.Do("wait 2");
				NewStageIcon icon = run.Find(Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)").GetComponent<NewStageIcon>();
				// The map plays the new stars on the stage's icon.
				Assert.True(run.WaitFor(() => icon.mStarAnimator.LastAnimationName == "stage_ico_star" + stars + "_idle", 15f), icon.mStarAnimator.LastAnimationName);
				Assert.True(NewUserData.IsOpenStage(1, 2));
				Assert.True(run.WaitFor(() => Idle() && ServerUser(run).Stages.ContainsKey(1) && ServerUser(run).Stages[1].Score == score));
				Assert.Equal(stars, (int)ServerUser(run).Stages[1].Star);
				run.NoExceptions();
			}
		}

		// Stage 25's boss is beaten by the next match; Continue on the result (after the level bar's free level, if any).
		static void BeatBossAndContinue(GameRun run)
		{
			Assert.Equal(Puzzle.Model.eStageGoalType.kBossBattle, Stage.GoalType);
			WeakenMonsters();
			MissionTests.DragLowest(run);
			Assert.True(run.WaitFor(() => run.Active(Clear + "btn_continue"), 30f));
			Assert.True(run.WaitFor(() => Enabled(run, Clear + "btn_continue") || run.Active(Clear + "obj_lvgauge/btn_getfree"), 20f));
			if (run.Active(Clear + "obj_lvgauge/btn_getfree"))
			{
				run.Do("click " + Clear + "obj_lvgauge/btn_getfree", "wait 2");
				run.Do("click " + Popups + "popup_heroes_new/btn_quit", "wait 1");
			}
			Assert.True(run.WaitFor(() => Enabled(run, Clear + "btn_continue"), 20f));
			Assert.True(NewWorldManager.Self.IsClearNewStage);
			run.Do("click " + Clear + "btn_continue", "wait 0.5");
			Assert.True(run.Active(Popups + "popup_episodeclear(Clone)"));
			Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kResultMatch3Clear));
		}

		// J15/J17: beating the episode's boss on its last stage (25, just opened) as a guest: Continue on the result opens
		// the episode clear, which without Facebook (no beat-boss share) clears the stage and goes back to the map.
		[Fact]
		public void BeatingTheEpisodeBossShowsTheEpisodeClearThenTheMap()
		{
			using (GameRun run = StartStage25(0))
			{
				BeatBossAndContinue(run);
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap));
				Assert.False(run.Active(Popups + "popup_episodeclear(Clone)"));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kBeatBoss));
				Assert.True(NewUserData.GetStage(25).mScore > 0);
				run.NoExceptions();
			}
		}

		// J17: signed in to Facebook, the episode clear is followed by the beat-boss popup; Share posts the episode's
		// feed story and goes back to the map.
		[Fact]
		public void SignedInBossClearSharesTheEpisodeOnFacebook()
		{
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, System.IO.Path.Combine(GameRun.Root, "stubs/Facebook/users.json"));
			try
			{
				using (GameRun run = StartStage25(0))
				{
					FB.Login("public_profile");
					Assert.True(run.WaitFor(() => FB.IsLoggedIn));
					BeatBossAndContinue(run);
					const string Beat = Popups + "kBeatBoss/popup_beatboss(Clone)/";
					Assert.True(run.WaitFor(() => run.Active(Beat + "btn_mint"), 10f));
					Assert.False(run.Active(Popups + "popup_episodeclear(Clone)"));
					run.Do("click " + Beat + "btn_mint");
					Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap));
					Assert.Contains(FB.Sent, x => x.Kind == "feed" && x.To[0] == FB.UserId);
					run.NoExceptions();
				}
			}
			finally
			{
				FB.Logout();
				FB.Sent.Clear();
				Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
			}
		}

		// J18: out of turns, play on sells 5 more turns for crystals (first price tier) and the stage goes on.
		[Fact]
		public void BuyingTurnsSpendsCrystalsAndContinues()
		{
			using (GameRun run = StartFirstStage())
			{
				lock (run.Server.Service) ServerUser(run).Crystal = 50;
				NewUserData.Crystal = 50;
				LastTurn();
				TutorialSwap(run);
				Assert.True(run.WaitFor(() => run.Active(PlayOn + "btn_playon_1"), 30f));
				Assert.Equal("+5", run.Text(PlayOn + "btn_playon_1/Label_amount"));
				Assert.Equal("6", run.Text(PlayOn + "btn_playon_1/Label_cost"));
				Assert.True(Stage.Pause);
				run.Do("click " + PlayOn + "btn_playon_1");
				Assert.True(run.WaitFor(() => Ready() && !Stage.Pause, 20f));
				Assert.Equal(5, Stage.Turn);
				Assert.Equal(44, NewUserData.Crystal);
				Assert.Equal(44, ServerUser(run).Crystal);
				Assert.Equal(1, Stage.PlayLogger.TurnBuyCount);
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kResultPlayOn));
				run.NoExceptions();
			}
		}

		// J18: Give Up on play on opens the failed result; Quit goes back to the map with the play logged as lost.
		[Fact]
		public void GivingUpShowsTheFailPopupAndQuitReturnsToTheMap()
		{
			using (GameRun run = StartFirstStage())
			{
				LastTurn();
				TutorialSwap(run);
				Assert.True(run.WaitFor(() => run.Active(PlayOn + "btn_quit"), 30f));
				run.Do("click " + PlayOn + "btn_quit", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kResultMatch3Fail));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kResultPlayOn));
				Assert.Equal("1", run.Text(Popups + "popup_stagefailed_new/wappen/stagecount"));
				run.Do("click " + Popups + "popup_stagefailed_new/btn_quit");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap));
				Assert.Contains("\"is_clear_\":\"False\"", Stage.PlayLogger.ToJsonString());
				Assert.Equal(0, (int)NewUserData.GetStage(1).mScore);
				run.NoExceptions();
			}
		}

		const string Items = "NewMatch3UI/popup_item1/";
		static readonly string[] kColours = { "red", "orange", "yellow", "green", "blue", "purple" };

		// The potion menu opens from the item button; the first colour whose hero is in the party.
		static int OpenPotions(GameRun run)
		{
			run.Do("wait 2");
			Assert.True(run.WaitFor(Ready));
			run.Do("click NewMatch3UI/btn_item", "wait 1");
			Assert.True(run.Active(Items.TrimEnd('/')));
			for (int i = 0; i < kColours.Length; i++)
				if (run.Active(Items + kColours[i])) return i;
			throw new InvalidOperationException("no potion shown");
		}

		// J16: on stage 25 the potion menu sells a colour potion for crystals, which fills that hero's skill gauge.
		[Fact]
		public void PotionBoughtWithCrystalsFillsTheSkillGauge()
		{
			using (GameRun run = StartStage25(50))
			{
				int c = OpenPotions(run);
				ModelProduct_Data.Data potion = GameData.TableData.GetProduct(GameData.TableKey.GetProduct(Puzzle.Global.eProductType.kPotionByColor, c + 1));
				Assert.Equal("+" + potion.amount_, run.Text(Items + kColours[c] + "/label_value"));
				Assert.Equal(potion.crystal_price_.ToString(), run.Text(Items + kColours[c] + "/label_cost"));
				NewSkillGauge gauge = NewHeroes.Self.GetHero((Puzzle.Global.eHeroType)(c + 1)).SkillGauge;
				int before = gauge.SkillPoint;
				run.Do("click " + Items + kColours[c]);
				Assert.True(run.WaitFor(() => Ready() && gauge.SkillPoint > before, 10f));
				Assert.Equal(50 - potion.crystal_price_, NewUserData.Crystal);
				Assert.Equal(50 - potion.crystal_price_, ServerUser(run).Crystal);
				Assert.False(run.Active(Items.TrimEnd('/')));
				run.NoExceptions();
			}
		}

		// J16: with too few crystals for the potion the crystal shop opens instead, and nothing is bought.
		[Fact]
		public void PotionWithTooFewCrystalsOpensTheShop()
		{
			using (GameRun run = StartStage25(1))
			{
				int c = OpenPotions(run);
				NewSkillGauge gauge = NewHeroes.Self.GetHero((Puzzle.Global.eHeroType)(c + 1)).SkillGauge;
				int before = gauge.SkillPoint;
				run.Do("click " + Items + kColours[c], "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCrystal));
				Assert.Equal(1, NewUserData.Crystal);
				Assert.Equal(1, ServerUser(run).Crystal);
				Assert.Equal(before, gauge.SkillPoint);
				run.NoExceptions();
			}
		}

		// J18: the pause menu's quit leaves the stage for the map and logs the play as quit, not cleared.
		[Fact]
		public void PauseQuitReturnsToTheMapWithThePlayLogged()
		{
			using (GameRun run = StartStage25(0))
			{
				run.Do("click NewMatch3UI/btn_group_anchor/btn_group/btn_quit", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kPauseGame));
				run.Do("click " + Popups + "popup_quit/btn_continue");
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap));
				string log = Stage.PlayLogger.ToJsonString();
				Assert.Contains("\"is_quit_\":\"True\"", log);
				Assert.Contains("\"is_clear_\":\"False\"", log);
				Assert.Equal(25, (int)Stage.PlayLogger.WorldStageNo);
				run.NoExceptions();
			}
		}

		// Stage 1-1, replayed from the map and cleared: its result shows no free crystal, which the first stage has none of.
		[Fact]
		public void FirstStageClearShowsNoFreeCrystal()
		{
			using (GameRun run = GameRun.OnWorldMap())
			{
				Player.Commands.Click(run.Find(Map + "Episode_1/Root/Stage/stage_1/obj_stage(Clone)").gameObject);
				run.Do("wait 1", "click " + Popups + "popup_stagein/btn_play");
				Assert.True(run.WaitFor(() => NewMatch3Manager.Self.StageIndex == 1 && Ready(), 30f));
				WeakenMonsters();
				TutorialSwap(run);
				Assert.True(run.WaitFor(() => run.Active(Clear + "btn_continue"), 30f));
				Assert.False(run.Active(Clear + "wappen/obj_freecrystal"));
				run.NoExceptions();
			}
		}
	}
}
