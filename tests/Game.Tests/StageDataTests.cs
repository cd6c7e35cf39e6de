using System.Collections.Generic;
using System.Reflection;
using GameServer;
using MatchThree;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The shipped stage data and star table as play meets them: J12/J13 the magic bomb of 1-18, the sieg tile of 1-19 and
	// the fossils of 1-20, J17 the stars of a late clear, J9 the last gate once every star before it is won.
	public class StageDataTests
	{
		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }
		static int W { get { return Stage.StageData.w_count_; } }
		static int H { get { return Stage.StageData.h_count_; } }

		static NewTile Tile(int x, int y)
		{
			NewSlot s = Stage.GetSlot(x, y);
			return s == null ? null : s.LinkedTile;
		}

		static int[] Find(eTileType type)
		{
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					if (Tile(x, y) != null && Tile(x, y).Type == type) return new[] { x, y };
			return null;
		}

		// The heroes' gauges are emptied, so that no skill waits for its target in the middle of a test's moves.
		static void NoSkills()
		{
			for (int t = 1; t <= 6; t++)
			{
				NewHero hero = NewHeroes.Self.GetHero((Puzzle.Global.eHeroType)t);
				if (hero != null) hero.SkillGauge.ClearPoint(false);
			}
		}

		// Plays the lowest match until a tile of the type is on the board.
		static void PlayUntil(GameRun run, eTileType type)
		{
			for (int i = 0; i < 12 && Find(type) == null; i++)
			{
				NoSkills();
				MissionTests.DragLowest(run);
				Assert.True(run.WaitFor(Ready, 15f));
			}
			Assert.NotNull(Find(type));
		}

		// A swap (x1, y1, x2, y2) that lines up three or more in a cell next to (px, py), or null.
		static int[] SwapBeside(int[,] g, int px, int py)
		{
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
					{
						int x2 = x + d[0], y2 = y + d[1];
						if (x2 >= W || y2 >= H || g[x, y] < 1 || g[x, y] > 6 || g[x2, y2] < 1 || g[x2, y2] > 6 || g[x, y] == g[x2, y2]) continue;
						int[,] t = (int[,])g.Clone();
						t[x, y] = g[x2, y2];
						t[x2, y2] = g[x, y];
						foreach (int[] c in new[] { new[] { x, y }, new[] { x2, y2 } })
						{
							if (System.Math.Abs(c[0] - px) + System.Math.Abs(c[1] - py) != 1) continue;
							int v = t[c[0], c[1]], h = 1, u = 1;
							for (int k = c[0] - 1; k >= 0 && t[k, c[1]] == v; k--) h++;
							for (int k = c[0] + 1; k < W && t[k, c[1]] == v; k++) h++;
							for (int k = c[1] - 1; k >= 0 && t[c[0], k] == v; k--) u++;
							for (int k = c[1] + 1; k < H && t[c[0], k] == v; k++) u++;
							if (h >= 3 || u >= 3) return new[] { x, y, x2, y2 };
						}
					}
			return null;
		}

		// J12: magical powder drops in on 1-18; matched beside (twice before it fades), it blows up as a magic bomb. Each
		// move is a match beside the powder when there is one, else the lowest match; a skill waiting for its target takes
		// the next lowest match as its tap.
		[Fact]
		public void MagicalPowderMatchedBesideBlowsUpAsAMagicBomb()
		{
			using (GameRun run = StartStage(18))
			{
				bool bomb = false, powder = false;
				for (int i = 0; i < 25 && !bomb && !Stage.IsClearStage && !Stage.IsFailedStage; i++)
				{
					int[] p = Find(eTileType.kMagicalPowder);
					powder |= p != null;
					int[] s = (p == null ? null : SwapBeside(MissionTests.Grid(), p[0], p[1])) ?? MissionTests.LowestSwap(MissionTests.Grid());
					MissionTests.Drag(run, s[0], s[1], s[2], s[3]);
					for (int k = 0; k < 8; k++)
					{
						run.WaitFor(() => { bomb |= Stage.IsMagicBomb; return Ready() || Stage.Match3State == NewMatch3Global.MATCH3_STATE.HEROSKILL || Stage.IsClearStage; }, 10f);
						if (Stage.Match3State != NewMatch3Global.MATCH3_STATE.HEROSKILL) break;
						MissionTests.DragLowest(run);
					}
				}
				Assert.True(powder);
				Assert.True(bomb);
				run.NoExceptions();
			}
		}

		// Recolours the normal tiles in a pattern with no line, gives a and b colour 5 and the partner of c (above it, or
		// below in the top row) colour 5, then swaps c with its partner: three in a row ending at c.
		static void MatchAt(GameRun run, int ax, int bx, int cx, int y)
		{
			for (int i = 0; i < W; i++)
				for (int j = 0; j < H; j++)
				{
					NewTile t = Tile(i, j);
					if (t != null && t.Type >= eTileType.kNormal_1 && t.Type <= eTileType.kNormal_5)
						t.ChangeType((eTileType)((i + 2 * j) % 4 + 1));
				}
			int py = y + 1 < H ? y + 1 : y - 1;
			NoSkills();
			Tile(ax, y).ChangeType(eTileType.kNormal_5);
			Tile(bx, y).ChangeType(eTileType.kNormal_5);
			Tile(cx, py).ChangeType(eTileType.kNormal_5);
			run.Do("drag " + Slots + (y * W + cx) + " " + Slots + (py * W + cx));
			Assert.True(run.WaitFor(Ready, 15f), Stage.Match3State.ToString());
		}

		// Three in row y ending next to (x, y).
		static void MatchBeside(GameRun run, int x, int y)
		{
			int d = x >= 3 ? -1 : 1;
			MatchAt(run, x + 3 * d, x + 2 * d, x + d, y);
		}

		// J13: the sieg tile (a friend's parcel) comes with 1-19's first refill; three matches beside it open it and the
		// friend's help shows.
		[Fact]
		public void SiegTileOpensAfterThreeHits()
		{
			using (GameRun run = StartStage(19))
			{
				PlayUntil(run, eTileType.kSieg);
				for (int i = 0; i < 5 && Find(eTileType.kSieg) != null; i++)
				{
					int[] p = Find(eTileType.kSieg);
					MatchBeside(run, p[0], p[1]);
				}
				Assert.True(run.WaitFor(() => Find(eTileType.kSieg) == null && NewMatch3UI.Self.SiegSpell.gameObject.activeSelf, 10f));
				run.NoExceptions();
			}
		}

		// J13: 1-20's accelerator at (1, 3) fires along its row when its tile is matched, and the fossils in that row turn
		// back into normal tiles.
		[Fact]
		public void AcceleratorTurnsTheFossilsOfItsRowIntoTiles()
		{
			using (GameRun run = StartStage(20))
			{
				Assert.Equal(eTileType.kFossil_1, Tile(0, 3).Type);
				Assert.Equal(eTileType.kFossil_2, Tile(4, 3).Type);
				// Column 1 from row 3 up: the swap of (1, 3) with (2, 3) lines up three.
				for (int i = 0; i < W; i++)
					for (int j = 0; j < H; j++)
						if (Tile(i, j) != null && Tile(i, j).Type <= eTileType.kNormal_5) Tile(i, j).ChangeType((eTileType)((i + 2 * j) % 4 + 1));
				Tile(1, 4).ChangeType(eTileType.kNormal_5);
				Tile(1, 5).ChangeType(eTileType.kNormal_5);
				Tile(2, 3).ChangeType(eTileType.kNormal_5);
				run.Do("drag " + Slots + (3 * W + 2) + " " + Slots + (3 * W + 1));
				Assert.True(run.WaitFor(Ready, 15f));
				foreach (int x in new[] { 0, 4, 6 })
					Assert.True(Tile(x, 3).Type >= eTileType.kNormal_1 && Tile(x, 3).Type <= eTileType.kNormal_6, x + ": " + Tile(x, 3).Type);
				run.NoExceptions();
			}
		}

		// J17: stage 1-1 cleared with five turns left (its tutorial's move beats the weakened monster) scores under three
		// stars.
		[Fact]
		public void LateClearGetsFewerThanThreeStars()
		{
			using (GameRun run = new GameRun())
			{
				run.PressPlay();
				Assert.True(run.WaitFor(Ready, 30f));
				NewMatch3Stage stage = NewMatch3Stage.Self;
				typeof(NewMatch3Stage).GetField("mTurn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stage, (AHInt)5);
				StageEndTests.WeakenMonsters();
				run.Do("drag " + Slots + "11 " + Slots + "18");
				Assert.True(run.WaitFor(() => run.Active(Popups + "popup_stageclear/btn_continue"), 30f));
				Assert.InRange(NewScoreManager.star_count_, 1, 2);
				run.NoExceptions();
			}
		}

		// J9: with every stage of the episodes before the last cleared with three stars, the last gate shows the
		// all-clear popup instead of the star count.
		[Fact]
		public void LastGateWithEveryStarShowsTheAllClearPopup()
		{
			List<int> all = new List<int>();
			for (int ep = 1; ep <= 2; ep++)
				for (int n = 1; n <= 25; n++) { all.Add(ep); all.Add(n); }
			using (GameRun run = OnWorldMap(u => { foreach (StageRecord s in u.Stages.Values) s.Star = 3; }, null, all.ToArray()))
			{
				run.Do("click " + Map + "Episode_3/Root/Gate/obj_gate", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kUnderConstructionAllClear));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kUnderConstruction));
				run.NoExceptions();
			}
		}
	}
}
