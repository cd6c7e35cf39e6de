using System;
using System.Linq;
using MatchThree;
using Puzzle;
using Puzzle.Model;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J14 heroes and skills, J15 mission types: stages started as the game starts them (NewNetManager.StartMatch3 from
	// the world map of a returning player) and played by drags.
	public class MissionTests
	{
		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }
		static int W { get { return Stage.StageData.w_count_; } }
		static int H { get { return Stage.StageData.h_count_; } }

		internal static int[,] Grid()
		{
			int[,] g = new int[W, H];
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
				{
					NewSlot s = Stage.GetSlot(x, y);
					g[x, y] = s == null || s.LinkedTile == null ? -1 : (int)s.LinkedTile.Type;
				}
			return g;
		}

		// The tiles a line through (x, y) would clear: the row and column runs of three or more.
		static int LineAt(int[,] g, int x, int y)
		{
			int v = g[x, y], c = 1, d = 1;
			if (v < 1 || v > 6) return 0;
			for (int i = x - 1; i >= 0 && g[i, y] == v; i--) c++;
			for (int i = x + 1; i < W && g[i, y] == v; i++) c++;
			for (int i = y - 1; i >= 0 && g[x, i] == v; i--) d++;
			for (int i = y + 1; i < H && g[x, i] == v; i++) d++;
			return (c >= 3 ? c : 0) + (d >= 3 ? d : 0);
		}

		static bool NearDark(int[,] g, int x, int y)
		{
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
			{
				int a = x + d[0], b = y + d[1];
				if (a >= 0 && b >= 0 && a < W && b < H && g[a, b] == (int)eTileType.kDarkJumping) return true;
			}
			return false;
		}

		// The matching swap next to a dark jumping tile, else the biggest match (four, five, L), else the lowest one,
		// as x1, y1, x2, y2.
		internal static int[] LowestSwap(int[,] g)
		{
			int[] best = null;
			int bestY = int.MaxValue;
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
					{
						int x2 = x + d[0], y2 = y + d[1];
						if (x2 >= W || y2 >= H || g[x, y] == g[x2, y2] || g[x, y] < 1 || g[x, y] > 6 || g[x2, y2] < 1 || g[x2, y2] > 6) continue;
						int[,] s = (int[,])g.Clone();
						s[x, y] = g[x2, y2];
						s[x2, y2] = g[x, y];
						int size = Math.Max(LineAt(s, x, y), LineAt(s, x2, y2));
						int key = (NearDark(s, x, y) || NearDark(s, x2, y2) ? y - 100 : y) - (size > 3 ? 20 : 0);
						if (size > 0 && key < bestY) { bestY = key; best = new[] { x, y, x2, y2 }; }
					}
			return best;
		}

		internal static void Drag(GameRun run, int x1, int y1, int x2, int y2)
		{
			run.Do("drag " + Slots + (y1 * W + x1) + " " + Slots + (y2 * W + x2));
		}

		// Drags the swap LowestSwap picks on the board as it is.
		internal static void DragLowest(GameRun run)
		{
			int[] s = LowestSwap(Grid());
			Drag(run, s[0], s[1], s[2], s[3]);
		}

		static bool Over() { return Stage.IsClearStage || Stage.IsFailedStage; }

		// The slot a tutorial's skill move marks for the red or the orange hero's aim, if one is shown.
		internal static NewSlot TutorialAim()
		{
			GameObject mark = GameObject.Find("obj_tut_target_1(Clone)") ?? GameObject.Find("obj_tut_target_2(Clone)");
			if (mark == null) return null;
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
				{
					NewSlot s = Stage.GetSlot(x, y);
					if (s != null && s.transform.localPosition.x == mark.transform.localPosition.x && s.transform.localPosition.y == mark.transform.localPosition.y) return s;
				}
			return null;
		}

		// What the goal's counter shows (the remaining amount).
		static int Remaining()
		{
			switch (Stage.GoalType)
			{
				case eStageGoalType.kBattle:
				case eStageGoalType.kBossBattle: return (int)NewMonsters.Self.Monsters.Sum(m => m.Hp);
				case eStageGoalType.kRemoveCloud: return NewCloud.Self.Count;
				case eStageGoalType.kCollectTile: return NewCollectTile.Self.GetTileCount(eTileType.kNormal_1) + NewCollectTile.Self.GetTileCount(eTileType.kNormal_2);
				case eStageGoalType.kRescue: return NewRescue.Self.Cages.Sum(c => (int)c.count);
				case eStageGoalType.kShapeMatch: return NewShapeMatch.Self.Count;
				case eStageGoalType.kCurse: return (int)Math.Round((1f - NewGoalScore.Self.Percent) * Stage.StageData.goal_score_);
				case eStageGoalType.kDefence: return NewDefence.Self.ClearCount;
			}
			return -1;
		}

		// Stage 1-20 (red to blue): the first move's line charges the hero of its colour alone, and its attack hits the
		// monster.
		[Fact]
		public void MatchChargesItsHeroAndItsAttackHitsTheMonster()
		{
			using (GameRun run = StartStage(20))
			{
				NewMonster monster = NewMonsters.Self.Monsters[0];
				Assert.Equal(monster.MaxHp, monster.Hp);
				int[,] g = Grid(), after = Grid();
				int[] s = LowestSwap(g);
				after[s[0], s[1]] = g[s[2], s[3]];
				after[s[2], s[3]] = g[s[0], s[1]];
				eTileType lined = (eTileType)(LineAt(after, s[0], s[1]) > 0 ? after[s[0], s[1]] : after[s[2], s[3]]);
				Drag(run, s[0], s[1], s[2], s[3]);
				Assert.True(run.WaitFor(Ready));
				Assert.True(NewHeroes.Self.GetHero(lined).SkillGauge.SkillPoint > 0);
				// Its gauge's fill is shown.
				Assert.True(run.Active("Match3Hierarchy/UI/obj_skillgauge/gauge_" + MatchThree.Heroes.HeroColor.GetTag(lined) + "/wheel/color"));
				for (eTileType t = eTileType.kNormal_1; t <= eTileType.kNormal_5; t++)
					if (t != lined) Assert.Equal(0, NewHeroes.Self.GetHero(t).SkillGauge.SkillPoint);
				Assert.True(monster.Hp < monster.MaxHp);
				Assert.Empty(run.Exceptions());
			}
		}

		// A full gauge (here filled as a bought potion fills it) fires the hero's skill at the end of the next move:
		// on stage 1-20 the yellow hero's lion puts counts on the tiles around the board's centre and its gauge empties.
		[Fact]
		public void FullGaugeFiresTheHerosSkill()
		{
			using (GameRun run = StartStage(20))
			{
				NewHero lion = NewHeroes.Self.GetHero(eTileType.kNormal_3);
				lion.AddSkillPoint(GameData.TableData.GetDefaultSetting(Puzzle.Global.eDefaultSetting.kHeroSkillPoint), true, false);
				Assert.True(lion.SkillGauge.IsMaxGauge);
				DragLowest(run);
				Assert.True(run.WaitFor(() => Stage.Match3State == NewMatch3Global.MATCH3_STATE.HEROSKILL));
				bool counted = false;
				Assert.True(run.WaitFor(() =>
				{
					for (int x = 0; x < W; x++)
						for (int y = 0; y < H; y++)
						{
							NewTile t = Stage.GetSlot(x, y).LinkedTile;
							if (t != null && t.BuffCount > 0) counted = true;
						}
					return counted;
				}, 10f));
				Assert.True(run.WaitFor(Ready));
				Assert.False(lion.SkillGauge.IsMaxGauge);
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-4 has two monsters: tapping the second makes it the target, so the next match's attack hits it and not
		// the first (on which the game's own pick may have put it); when its attack countdown runs out it hits back.
		[Fact]
		public void TappedMonsterIsTheTargetAndHitsBack()
		{
			using (GameRun run = StartStage(4))
			{
				run.Do("wait 5");
				NewMonster first = NewMonsters.Self.Monsters[0], second = NewMonsters.Self.Monsters[1];
				NewMonsters.Self.SetTarget(first);
				Player.Commands.Click(second.transform.FindChild("img").gameObject);
				second.mAttackCoolTime = 1;
				first.mAttackCoolTime = 9;
				NewHero[] heroes = Enumerable.Range(1, 5).Select(i => NewHeroes.Self.GetHero((Puzzle.Global.eHeroType)i)).ToArray();
				int shields = heroes.Sum(h => h.ShieldCount);
				// Iced tiles don't move: the swap is picked among the others.
				int[,] g = Grid();
				for (int x = 0; x < W; x++)
					for (int y = 0; y < H; y++)
						if (Stage.GetSlot(x, y) != null && Stage.GetSlot(x, y).IsFixed) g[x, y] = -1;
				int[] s = LowestSwap(g);
				Drag(run, s[0], s[1], s[2], s[3]);
				Assert.True(run.WaitFor(() => Ready() || Over(), 15f));
				Assert.True(second.Hp < second.MaxHp);
				Assert.Equal(first.MaxHp, first.Hp);
				// The hit takes a hero's shield, or stuns it when it has none.
				Assert.True(heroes.Any(h => h.IsStun) || heroes.Sum(h => h.ShieldCount) < shields);
				Assert.Empty(run.Exceptions());
			}
		}

		// Time attack (stage 1-17): the clock runs down while the board waits; at zero the stage fails and play on
		// offers more time.
		[Fact]
		public void TimeAttackRunsOutIntoPlayOnForTime()
		{
			using (GameRun run = StartStage(17))
			{
				Assert.Equal(eStageType.kTimeAttack, Stage.StageData.type_);
				typeof(NewMatch3Stage).GetField("mTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Stage, (AHFloat)2f);
				Assert.True(run.WaitFor(() => run.Active("UI_Root/PopupManager/popup_playon/btn_playon_1"), 20f));
				Assert.Equal(NewMatch3Global.MATCH3_STATE.FAILEDSTAGE, Stage.Match3State);
				Assert.Equal(Puzzle.Popup.GamePopup.PlayOnPopup.Mode.TimeAttack, Puzzle.Popup.GamePopup.PlayOnPopup.mode_);
				ModelProduct_Data.Data time = GameData.TableData.GetProduct(GameData.TableKey.GetProduct(Puzzle.Global.eProductType.kTimeAttackTime, Puzzle.Popup.GamePopup.PlayOnPopup.mReplayCount));
				Assert.Equal("+" + time.amount_, run.Find("UI_Root/PopupManager/popup_playon/btn_playon_1/Label_amount").GetComponent<UILabel>().text);
				Assert.Empty(run.Exceptions());
			}
		}

		// Each goal stage played by matching the lowest line each move (a drag in a skill's pick state is its tap, onto
		// the slot a tutorial marks when it marks one; a tutorial's continue is pressed), until the goal's counter
		// reaches zero and the stage clears.
		[Theory]
		[InlineData(2, eStageGoalType.kCollectTile)]
		[InlineData(3, eStageGoalType.kRemoveCloud)]
		[InlineData(5, eStageGoalType.kCurse)]
		[InlineData(7, eStageGoalType.kRescue)]
		[InlineData(8, eStageGoalType.kShapeMatch)]
		[InlineData(9, eStageGoalType.kDefence)]
		[InlineData(10, eStageGoalType.kBossBattle)]
		[InlineData(17, eStageGoalType.kBattle)]
		public void GoalStagePlaysToClear(int n, eStageGoalType goal)
		{
			using (GameRun run = StartStage(n))
			{
				Assert.Equal(goal, Stage.GoalType);
				int start = Remaining();
				Assert.True(start > 0);
				for (int i = 0; i < 100 && !Over(); i++)
				{
					int[] s = LowestSwap(Grid());
					NewSlot aim = TutorialAim();
					GameObject next = TutorialContinue();
					if (next != null) Player.Commands.Click(next);
					else if (aim != null) run.Do("drag " + Slots + aim.Index + " " + Slots + aim.Index);
					else if (s == null) run.Do("wait 1");
					else Drag(run, s[0], s[1], s[2], s[3]);
					run.WaitFor(() => Ready() || Over(), 8f);
				}
				Assert.True(Stage.IsClearStage, "left " + Remaining() + " of " + start);
				Assert.Equal(0, Remaining());
				Assert.Empty(run.Exceptions());
			}
		}
	}
}
