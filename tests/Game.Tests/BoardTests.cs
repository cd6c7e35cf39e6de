using System;
using MatchThree;
using Puzzle.Global;
using Puzzle.Model;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J11 playing a stage (swap, match, drop, refill, turns, score, selection, shuffle) and J12 accelerators, on
	// stage 1-1 as a new guest starts it from the title. Its tutorial allows only the move slot 11 <-> slot 18 first.
	public class BoardTests
	{
		const int W = 7, H = 7;

		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }

		static GameRun StartStage(bool tutorialMove = true, bool pastFirstAttack = false)
		{
			GameRun run = new GameRun();
			Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
			run.Do("click " + Title + "guide_balloon", "click " + Title + "btn_play");
			Assert.True(run.WaitFor(Ready, 30f));
			if (tutorialMove)
			{
				Drag(run, 4, 1, 4, 2);
				Assert.True(run.WaitFor(Ready));
			}
			// Until the monster's first attack the tutorial waits for it, and an idle board neither hints nor shuffles.
			if (pastFirstAttack)
				run.PlayToFirstAttack();
			return run;
		}

		static void Drag(GameRun run, int x1, int y1, int x2, int y2)
		{
			run.Do("drag " + Slots + (y1 * W + x1) + " " + Slots + (y2 * W + x2));
		}

		static int[,] Grid()
		{
			int[,] g = new int[W, H];
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
				{
					NewTile t = Stage.GetSlot(x, y).LinkedTile;
					g[x, y] = t == null ? -1 : (int)t.Type;
				}
			return g;
		}

		static string Dump(int[,] g)
		{
			string r = "";
			for (int y = H - 1; y >= 0; y--)
			{
				for (int x = 0; x < W; x++) r += g[x, y] + " ";
				r += "\n";
			}
			return r;
		}

		static bool HasLine(int[,] g)
		{
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
				{
					int v = g[x, y];
					if (v < 1 || v > 6) continue;
					if (x + 2 < W && g[x + 1, y] == v && g[x + 2, y] == v) return true;
					if (y + 2 < H && g[x, y + 1] == v && g[x, y + 2] == v) return true;
				}
			return false;
		}

		static bool Matches(int[,] g, int x1, int y1, int x2, int y2)
		{
			int[,] s = (int[,])g.Clone();
			s[x1, y1] = g[x2, y2];
			s[x2, y2] = g[x1, y1];
			return HasLine(s);
		}

		// The first neighbour pair whose swap matches (wanted true) or doesn't, as x1, y1, x2, y2.
		static int[] FindSwap(int[,] g, bool wanted)
		{
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
					{
						int x2 = x + d[0], y2 = y + d[1];
						if (x2 >= W || y2 >= H || g[x, y] == g[x2, y2]) continue;
						if (Matches(g, x, y, x2, y2) == wanted) return new[] { x, y, x2, y2 };
					}
			return null;
		}

		// Recolours the board through the tiles' own type change: a pattern with no line and no move.
		static int NoMove(int x, int y) { return (x + 2 * y) % 4 + 1; }

		static void Paint(Func<int, int, int> type)
		{
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					Stage.GetSlot(x, y).LinkedTile.ChangeType((eTileType)type(x, y));
		}

		static string Label(GameRun run, string path)
		{
			return run.Find(path).GetComponent<UILabel>().text;
		}

		[Fact]
		public void MatchingSwapClearsRefillsAndScores()
		{
			using (GameRun run = StartStage(false))
			{
				Assert.Contains("[sprite tile_normal_red]", Player.Commands.Show("Match3Hierarchy/puzzle/tiles"));
				int[,] before = Grid();
				Assert.False(HasLine(before), Dump(before));
				Assert.True(Matches(before, 4, 1, 4, 2));
				Drag(run, 4, 1, 4, 2);
				Assert.True(run.WaitFor(Ready));
				int[,] after = Grid();
				// The line of three on row 1 went, the columns above fell one place and new tiles dropped in.
				Assert.Equal(before[2, 2], after[2, 1]);
				Assert.Equal(before[4, 1], after[4, 1]);
				for (int x = 0; x < W; x++)
					for (int y = 0; y < H; y++)
						Assert.InRange(after[x, y], 1, 4);
				Assert.False(HasLine(after));
				Assert.Equal(19, Stage.Turn);
				Assert.Equal("19", Label(run, "NewMatch3UI/top_limit_anchor/top_limit/count"));
				Assert.True(NewScoreManager.score_total_ > 0);
				Assert.Equal(NewScoreManager.score_total_.ToString(), Label(run, "NewMatch3UI/top_score_anchor/top_score_new/score"));
				Assert.Empty(run.Exceptions());
			}
		}

		[Fact]
		public void SwapThatMatchesNothingGoesBackAndCostsNothing()
		{
			using (GameRun run = StartStage())
			{
				int[,] before = Grid();
				int turn = Stage.Turn, score = NewScoreManager.score_total_;
				int[] s = FindSwap(before, false);
				Drag(run, s[0], s[1], s[2], s[3]);
				run.Do("wait 1");
				Assert.True(run.WaitFor(Ready));
				Assert.Equal(before, Grid());
				Assert.Equal(turn, Stage.Turn);
				Assert.Equal(score, NewScoreManager.score_total_);
			}
		}

		[Fact]
		public void DiagonalPickMovesTheSelection()
		{
			using (GameRun run = StartStage())
			{
				int[,] before = Grid();
				int[] s = FindSwap(before, true);
				int dx = s[0] + 1 < W ? s[0] + 1 : s[0] - 1, dy = s[1] + 1 < H ? s[1] + 1 : s[1] - 1;
				if (dx == s[2] && dy == s[3]) dx = s[0] > 0 ? s[0] - 1 : s[0] + 1;
				int turn = Stage.Turn;
				run.Do("click " + Slots + (dy * W + dx), "click " + Slots + (s[1] * W + s[0]));
				Assert.Equal(before, Grid());
				run.Do("click " + Slots + (s[3] * W + s[2]));
				Assert.True(run.WaitFor(() => Stage.Turn == turn - 1));
			}
		}

		[Fact]
		public void LineOfFourMakesAnAcceleratorThatFiresAlongItsColumn()
		{
			using (GameRun run = StartStage())
			{
				// Row 0 reads 1 1 1 4 2 2 3 and slot (3,1) holds 1: moving it down makes four in the row.
				Paint((x, y) => y == 0 ? new[] { 1, 1, 1, 4, 2, 2, 3 }[x] : x == 3 && y == 1 ? 1 : NoMove(x, y));
				Drag(run, 3, 1, 3, 0);
				Assert.True(run.WaitFor(Ready));
				NewSlot amp = null;
				for (int x = 0; x < 4; x++)
					if (Stage.GetSlot(x, 0).IsAttr(eSlotAttr.kAccelerator_I_4_V)) amp = Stage.GetSlot(x, 0);
				Assert.NotNull(amp);
				int ax = (int)amp.GetPosition().x, n = ax + 1;

				// A line of three through the accelerator's slot fires it: the tiles of its column get the bonus count.
				int a = 0, b = 0;
				for (int c = 1; c <= 4 && a == 0; c++)
					for (int d = 1; d <= 4 && a == 0; d++)
					{
						int cc = c, dd = d;
						Func<int, int, int> paint = (x, y) => x == ax && (y == 1 || y == 2) ? cc : x == n && y == 0 ? cc : x == ax && y == 0 ? dd : NoMove(x, y);
						int[,] g = new int[W, H];
						for (int x = 0; x < W; x++) for (int y = 0; y < H; y++) g[x, y] = paint(x, y);
						if (c != d && !HasLine(g) && Matches(g, ax, 0, n, 0)) { a = c; b = d; Paint(paint); }
					}
				Assert.NotEqual(0, a);
				Drag(run, n, 0, ax, 0);
				Assert.True(run.WaitFor(() => !amp.IsAttr(eSlotAttr.kAccelerator_I_4_V)));
				bool counted = false;
				Assert.True(run.WaitFor(() =>
				{
					for (int y = 0; y < H; y++)
					{
						NewTile t = Stage.GetSlot(ax, y).LinkedTile;
						if (t != null && t.BuffCount >= 2) counted = true;
					}
					return counted;
				}, 3f));
				Assert.Empty(run.Exceptions());
			}
		}

		[Fact]
		public void IdleBoardHintsAMove()
		{
			using (GameRun run = StartStage(true, true))
			{
				Func<int> hinted = () =>
				{
					int n = 0;
					for (int x = 0; x < W; x++)
						for (int y = 0; y < H; y++)
							if (NewAnimator.Get(Stage.GetSlot(x, y).LinkedTile.gameObject).LastAnimationName == "tile_normal_hint") n++;
					return n;
				};
				run.Do("wait 4");
				Assert.Equal(0, hinted());
				Assert.True(run.WaitFor(() => hinted() >= 3, 2f));
			}
		}

		[Fact]
		public void BoardWithNoMoveShuffles()
		{
			using (GameRun run = StartStage(true, true))
			{
				Paint(NoMove);
				int[,] before = Grid();
				Assert.Null(FindSwap(before, true));
				Assert.True(run.WaitFor(() => Stage.Match3State == NewMatch3Global.MATCH3_STATE.SHUFFLE, 8f));
				// The tiles are dealt again until a move exists; lines it leaves are then cleared as matches.
				Assert.True(run.WaitFor(() => Stage.Match3State != NewMatch3Global.MATCH3_STATE.SHUFFLE));
				int[,] after = Grid();
				Assert.NotEqual(Dump(after), Dump(before));
				Assert.NotNull(FindSwap(after, true));
				Assert.Empty(run.Exceptions());
			}
		}
	}
}
