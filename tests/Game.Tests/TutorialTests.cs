using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J28 tutorials from the shipped Tutorial.bytes: stage 1-1's monster attack and red skill, stage 1-25's first potion,
	// stage 1-2's red strike, 1-4's skill move, 1-10's green shot and 1-14's first shape.
	public class TutorialTests
	{
		const string Items = "NewMatch3UI/popup_item1/";

		// 1-1: past the tutorial's move it waits for the monster's first attack, which puts the red hero to sleep, and then
		// for the hero to wake; then it waits for the red skill and pulses the red gauge each turn. When the skill is due
		// it waits for the last dialog; after its continue a tap strikes and the tutorial is done.
		[Fact]
		public void FirstStageTutorialWaitsForTheAttackTheWakeAndTheRedSkill()
		{
			using (GameRun run = StartStage(1))
			{
				run.Do("drag " + Slots + "11 " + Slots + "18");
				run.PlayToFirstAttack();
				NewHero bear = NewHeroes.Self.GetHero(eHeroType.kRed);
				Assert.True(bear.IsStun);
				Assert.False(NewTutorialManager.Self.IsWaitSkill);
				bear.AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroRecovery), true, false);
				Assert.True(NewTutorialManager.Self.IsWaitSkill);
				bear.AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroSkillPoint), true, false);
				MissionTests.DragLowest(run);
				Transform gauge = Match3Hierarchy.Self.ShowSkillGauge("red").transform;
				Assert.True(run.WaitFor(() => gauge.localScale.x > 1.1f, 5f));
				Assert.True(run.WaitFor(() => TutorialContinue() != null, 15f));
				run.Do("wait 3");
				Assert.True(bear.SkillGauge.IsMaxGauge);
				Player.Commands.Click(TutorialContinue());
				run.Do("wait 3");
				Assert.NotNull(GameObject.Find("obj_skill_red(Clone)"));
				run.Do("drag " + Slots + "24 " + Slots + "24");
				Assert.True(run.WaitFor(() => GameObject.Find("obj_skill_red(Clone)") == null, 10f));
				Assert.False(NewTutorialManager.Self.IsWaitSkill);
				Assert.Equal(1, AHPlayerPrefs.GetInt("Stage Tutorial N_001_001", 0));
				run.NoExceptions();
			}
		}

		// 1-1: cascades may fill the red gauge before the monster's first attack (here a gauge's worth of points before
		// the move of the attack's turn): the skill fires while the tutorial waits for the attack, a tap takes its aim and
		// empties the gauge, and the attack and its dialogs follow in that turn.
		[Fact]
		public void FirstStageSkillDueBeforeTheAttackTakesItsAim()
		{
			using (GameRun run = StartStage(1))
			{
				run.Do("drag " + Slots + "11 " + Slots + "18");
				Assert.True(run.WaitFor(Ready));
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(Ready));
				NewHero bear = NewHeroes.Self.GetHero(eHeroType.kRed);
				bear.AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroSkillPoint), true, false);
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(() => GameObject.Find("obj_skill_red(Clone)") != null, 15f));
				run.Do("wait 2", "drag " + Slots + "24 " + Slots + "24");
				Assert.True(run.WaitFor(() => GameObject.Find("obj_skill_red(Clone)") == null, 10f));
				Assert.False(bear.SkillGauge.IsMaxGauge);
				Assert.True(run.WaitFor(() => TutorialContinue() != null, 20f));
				Assert.True(bear.IsStun);
				run.NoExceptions();
			}
		}

		// The potion button is lit and moves wait; opening the potions shows only the orange one, and taking it fills
		// the orange hero's gauge without spending crystals and ends the tutorial.
		[Fact]
		public void FirstPotionTutorialGivesTheOrangePotion()
		{
			using (GameRun run = StartStage(25))
			{
				Assert.True(NewTutorialManager.Self.IsCustom(NewTutorialManager.FlickCustomType.kFirstItemOpen));
				Assert.False(NewTutorialManager.Self.IsMovingStartSlot(0));
				int crystals = NewUserData.Crystal;
				NewSkillGauge gauge = NewHeroes.Self.GetHero(eHeroType.kOrange).SkillGauge;
				int before = gauge.SkillPoint;
				run.Do("click NewMatch3UI/btn_item", "wait 3");
				Assert.True(run.Active(Items + "orange"));
				Assert.False(run.Active(Items + "red"));
				run.Do("click " + Items + "orange", "wait 1");
				Assert.True(gauge.SkillPoint > before);
				Assert.Equal(crystals, NewUserData.Crystal);
				Assert.False(NewTutorialManager.Self.IsCustom(NewTutorialManager.FlickCustomType.kFirstItemOpen));
				Assert.True(NewTutorialManager.Self.IsMovingStartSlot(0));
				run.NoExceptions();
			}
		}

		// 1-4: once the opening balloon is gone the tutorial waits for the orange skill; when it fires, the hand marks
		// column 3, a release in another column is not taken, one in column 3 fires the beam, and the tutorial then
		// waits for the next firing.
		[Fact]
		public void SkillMoveTutorialTakesTheAimOnlyInItsColumn()
		{
			using (GameRun run = StartStage(4))
			{
				run.Do("wait 2");
				Assert.True(NewTutorialManager.Self.IsWaitSkill);
				NewSkillGauge gauge = NewHeroes.Self.GetHero(eHeroType.kOrange).SkillGauge;
				NewHeroes.Self.GetHero(eHeroType.kOrange).AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroSkillPoint), true, false);
				int[,] g = MissionTests.Grid();
				for (int x = 0; x < 8; x++)
					for (int y = 0; y < 8; y++)
						if (NewMatch3Stage.Self.GetSlot(x, y).IsFixed) g[x, y] = -1;
				int[] s = MissionTests.LowestSwap(g);
				MissionTests.Drag(run, s[0], s[1], s[2], s[3]);
				Assert.True(run.WaitFor(() => MissionTests.TutorialAim() != null, 15f));
				Assert.Equal(3, MissionTests.TutorialAim().Index);
				run.Do("drag " + Slots + "0 " + Slots + "40", "wait 1");
				Assert.True(gauge.IsMaxGauge);
				Assert.NotNull(MissionTests.TutorialAim());
				run.Do("drag " + Slots + "3 " + Slots + "43");
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.False(gauge.IsMaxGauge);
				Assert.True(run.WaitFor(() => NewTutorialManager.Self.IsWaitSkill, 5f));
				run.NoExceptions();
			}
		}

		// 1-10: the opening lights the board, then the tutorial waits for the green skill; when it fires, the skill's
		// own frame stays in view (no tutorial dim) and the hand marks slot 27, yet a press on another tile shoots it
		// (the green skill ends the step itself), and the tutorial goes on to the boss's darks and waits again; the
		// second firing's balloon is gone after the next turn and not shown again.
		[Fact]
		public void GreenShotTutorialTakesAnyTileThenWaitsForTheNext()
		{
			using (GameRun run = StartStage(10))
			{
				Assert.True(run.WaitFor(() => GameObject.Find("DimmFrameRoot") != null, 5f));
				Assert.True(run.WaitFor(() => NewTutorialManager.Self.IsWaitSkill, 5f));
				NewHero frog = NewHeroes.Self.GetHero(eHeroType.kGreen);
				NewSkillGauge gauge = frog.SkillGauge;
				frog.AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroSkillPoint), true, false);
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_target_4(Clone)") != null, 15f));
				Assert.Equal(NewMatch3Stage.Self.GetSlot(27).transform.localPosition.x, GameObject.Find("obj_tut_target_4(Clone)").transform.localPosition.x);
				Assert.False(NewTutorialManager.Self.IsWaitSkill);
				Assert.Null(GameObject.Find("DimmFrameRoot"));
				Assert.Null(GameObject.Find("obj_tut_balloon_7(Clone)"));
				run.Do("drag " + Slots + "0 " + Slots + "0");
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_balloon_7(Clone)") != null, 20f));
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.False(gauge.IsMaxGauge);
				Assert.True(NewTutorialManager.Self.IsWaitSkill);
				frog.AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroSkillPoint), true, false);
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_dialog_10(Clone)") != null, 15f));
				run.Do("wait 1", "drag " + Slots + "0 " + Slots + "0");
				Assert.True(run.WaitFor(Ready, 20f));
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(Ready, 20f));
				GameObject last = GameObject.Find("obj_tut_dialog_10(Clone)");
				Assert.True(last == null || !last.activeSelf);
				run.NoExceptions();
			}
		}

		// 1-2: past the opening balloons the tutorial waits for the red skill; when it is due, the skill waits while a
		// dialog explains it, and after its continue the hand marks slot 24: a tap elsewhere is not taken, one there
		// strikes, and the tutorial then waits for the next firing.
		[Fact]
		public void RedStrikeWaitsForTheTutorialAndTakesItsSpot()
		{
			using (GameRun run = StartStage(2))
			{
				run.Do("wait 4");
				Assert.True(NewTutorialManager.Self.IsWaitSkill);
				NewHero bear = NewHeroes.Self.GetHero(eHeroType.kRed);
				bear.AddSkillPoint(GameData.TableData.GetDefaultSetting(eDefaultSetting.kHeroSkillPoint), true, false);
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(() => TutorialContinue() != null, 15f));
				run.Do("wait 3");
				Assert.True(NewTutorialManager.Self.IsBlock);
				Assert.Null(MissionTests.TutorialAim());
				Player.Commands.Click(TutorialContinue());
				Assert.True(run.WaitFor(() => MissionTests.TutorialAim() != null, 10f));
				Assert.Equal(24, MissionTests.TutorialAim().Index);
				run.Do("drag " + Slots + "0 " + Slots + "0", "wait 1");
				Assert.True(bear.SkillGauge.IsMaxGauge);
				Assert.NotNull(MissionTests.TutorialAim());
				run.Do("drag " + Slots + "24 " + Slots + "24");
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.False(bear.SkillGauge.IsMaxGauge);
				Assert.True(NewTutorialManager.Self.IsWaitSkill);
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_balloon_1(Clone)") != null, 5f));
				run.NoExceptions();
			}
		}

		// 1-14: past the signpost's dialogs the hand shows the swap into the L's corner; another swap is not taken, the
		// hand's swap makes the orange L, and with one shape left the tutorial goes on: the side balloon asks for the
		// last shape, and stays up (once) through the next turn.
		[Fact]
		public void ShapeTutorialGuidesTheFirstShapeThenAsksForTheNext()
		{
			using (GameRun run = StartStage(14))
			{
				Assert.Equal(2, NewShapeMatch.Self.Count);
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_dialog_10(Clone)") != null, 10f));
				int turns = NewMatch3Stage.Self.Turn;
				run.Do("drag " + Slots + "0 " + Slots + "1", "wait 1");
				Assert.Equal(turns, NewMatch3Stage.Self.Turn);
				run.Do("drag " + Slots + "34 " + Slots + "35");
				Assert.True(run.WaitFor(() => NewShapeMatch.Self.Count == 1, 10f));
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_balloon_8-1(Clone)") != null &&
					GameObject.Find("obj_tut_balloon_8-1(Clone)").transform.FindChild("script").GetComponent<UILabel>().text.Contains("green"), 10f));
				Assert.True(run.WaitFor(() => Ready() && NewTutorialManager.Self.IsMovingStartSlot(0), 10f));
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(() => NewMatch3Stage.Self.Turn == turns - 2 && Ready(), 20f));
				run.Do("wait 1");
				// The balloon stays, once.
				Assert.Equal(2, Player.Commands.Show("Match3Hierarchy/UI").Split("obj_tut_balloon_8-1(Clone)").Length);
				run.NoExceptions();
			}
		}
	}
}
