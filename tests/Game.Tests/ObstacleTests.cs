using System.Reflection;
using MatchThree;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J13 board obstacles: shipped stages started from the world map as the game starts them build their add-ons from
	// the stage data, and the add-ons react to matches and turns.
	public class ObstacleTests
	{
		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }

		static int W { get { return Stage.StageData.w_count_; } }
		static int H { get { return Stage.StageData.h_count_; } }

		static int Count(eSlotAttr attr)
		{
			int n = 0;
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					if (Stage.GetSlot(x, y) != null && Stage.GetSlot(x, y).IsAttr(attr)) n++;
			return n;
		}

		static int Count(eSlotType type)
		{
			int n = 0;
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					if (Stage.GetSlot(x, y) != null && Stage.GetSlot(x, y).TileSlotType == type) n++;
			return n;
		}

		static NewTile Tile(int x, int y)
		{
			NewSlot s = Stage.GetSlot(x, y);
			return s == null ? null : s.LinkedTile;
		}

		static int[,] Grid()
		{
			int[,] g = new int[W, H];
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
					g[x, y] = Tile(x, y) == null ? -1 : (int)Tile(x, y).Type;
			return g;
		}

		// The number of cells standing in lines of three or more.
		static int LineCells(int[,] g)
		{
			int n = 0;
			for (int x = 0; x < W; x++)
				for (int y = 0; y < H; y++)
				{
					int v = g[x, y], h = 1, u = 1;
					if (v < 1 || v > 6) continue;
					for (int i = x - 1; i >= 0 && g[i, y] == v; i--) h++;
					for (int i = x + 1; i < W && g[i, y] == v; i++) h++;
					for (int i = y - 1; i >= 0 && g[x, i] == v; i--) u++;
					for (int i = y + 1; i < H && g[x, i] == v; i++) u++;
					if (h >= 3 || u >= 3) n++;
				}
			return n;
		}

		// Recolours the board (a pattern with no line and no move), then gives cells a and b and the partner p one
		// colour and cell c another (special tiles keep theirs), so that swapping c with p makes the line a b c and no other; then makes that swap.
		// Returns the painted board.
		static int[,] MatchBySwap(GameRun run, int ax, int ay, int bx, int by, int cx, int cy, int px, int py)
		{
			for (int c = 1; c <= 4; c++)
				for (int d = 1; d <= 4; d++)
				{
					int[,] g = Grid();
					for (int x = 0; x < W; x++)
						for (int y = 0; y < H; y++)
							if (g[x, y] >= 1 && g[x, y] <= 6) g[x, y] = (x + 2 * y) % 4 + 1;
					g[ax, ay] = g[bx, by] = g[px, py] = c;
					g[cx, cy] = d;
					int[,] s = (int[,])g.Clone();
					s[cx, cy] = c;
					s[px, py] = d;
					if (c == d || LineCells(g) != 0 || LineCells(s) != 3) continue;
					for (int x = 0; x < W; x++)
						for (int y = 0; y < H; y++)
							if (g[x, y] >= 1 && g[x, y] <= 6) Tile(x, y).ChangeType((eTileType)g[x, y]);
					run.Do("drag " + Slots + (cy * W + cx) + " " + Slots + (py * W + px));
					return g;
				}
			Assert.Fail("no swap");
			return null;
		}

		static int BombCount(int x, int y)
		{
			Bomb b = Tile(x, y).GetComponentInChildren<Bomb>();
			return (int)typeof(Bomb).GetField("mCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
		}

		// Stage 1-6 places bombs counting from 10 at (1,3), 12 at (5,3) and 9 at (3,1). Each turn counts them down;
		// one at zero blows up and the stage is lost (the play-on popup in its bomb form offers more bomb turns).
		[Fact]
		public void BombsCountDownEachTurnAndFailTheStageAtZero()
		{
			using (GameRun run = StartStage(6))
			{
				Assert.Equal(3, Player.Commands.Show("Match3Hierarchy/puzzle/tiles").Split("tile_addon_bomb(Clone)").Length - 1);
				Assert.Equal(new[] { 10, 12, 9 }, new[] { BombCount(1, 3), BombCount(5, 3), BombCount(3, 1) });
				Tile(3, 1).GetComponentInChildren<Bomb>().AddBombCount(-8);
				MatchBySwap(run, 0, 5, 1, 5, 2, 5, 2, 6);
				Assert.True(run.WaitFor(() => Stage.Match3State == NewMatch3Global.MATCH3_STATE.EXPLODEBOMB, 20f));
				Assert.Equal(new[] { 9, 11, 0 }, new[] { BombCount(1, 3), BombCount(5, 3), BombCount(3, 1) });
				Assert.Equal("default-digit_9", Tile(1, 3).GetComponentInChildren<Bomb>().transform.FindChild("count/count0").GetComponent<SpriteRenderer>().sprite.name);
				Assert.True(run.WaitFor(() => run.Active("UI_Root/PopupManager/popup_stopbomb(Clone)/btn_red")));
				Assert.Empty(run.Exceptions());
			}
		}

		static int RockStrength(int x, int y)
		{
			// Rock is internal to the game: its strength is read by name.
			foreach (NewSlotAddOn a in Stage.GetSlot(x, y).GetComponentsInChildren<NewSlotAddOn>())
				if (a.GetType().Name == "Rock" && !a.IsRemove)
					return (int)a.GetType().GetField("mDamage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a);
			return 0;
		}

		// Stage 1-4: small ice at (1,2), big ice at (2,2), rocks of strength 1, 2, 3 at (2,1), (3,1), (4,1). A line
		// through the iced tiles takes one layer off each ice and keeps the tiles; only its free tile at (3,2) chips
		// the rock beside it (iced tiles don't). A line on row 0 under the rocks breaks the two weakest.
		[Fact]
		public void MatchesBreakIceOnTheirTilesAndRocksBesideThem()
		{
			using (GameRun run = StartStage(4))
			{
				// Moves wait while the tutorial's opening balloon shows.
				run.Do("wait 2");
				Assert.True(Stage.GetSlot(1, 2).IsAttr(eSlotAttr.kIceSmall) && Stage.GetSlot(2, 2).IsAttr(eSlotAttr.kIceBig));
				Assert.Equal(new[] { 1, 2, 3 }, new[] { RockStrength(2, 1), RockStrength(3, 1), RockStrength(4, 1) });
				MatchBySwap(run, 1, 2, 2, 2, 3, 2, 3, 3);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.False(Stage.GetSlot(1, 2).IsIce);
				Assert.True(Stage.GetSlot(2, 2).IsAttr(eSlotAttr.kIceBig));
				Assert.Contains("slot_ice(Clone)", Player.Commands.Show(Slots + (2 * W + 2)));
				Assert.Equal(new[] { 1, 1, 3 }, new[] { RockStrength(2, 1), RockStrength(3, 1), RockStrength(4, 1) });
				MatchBySwap(run, 1, 0, 2, 0, 3, 0, 4, 0);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(new[] { 0, 0, 3 }, new[] { RockStrength(2, 1), RockStrength(3, 1), RockStrength(4, 1) });
				Assert.False(Stage.GetSlot(2, 1).IsObject || Stage.GetSlot(3, 1).IsObject);
				Assert.Equal(1, Player.Commands.Show("Match3Hierarchy/puzzle/slots").Split("slot_rock(Clone)").Length - 1);
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-11: breedable shadows at (1,1) and (6,1). A match beside one clears it and nothing spreads that
		// turn; a turn that hits none lets the shadow spread to a neighbour.
		[Fact]
		public void BreedableShadowSpreadsOnlyOnTurnsWhenNoneIsHit()
		{
			using (GameRun run = StartStage(11))
			{
				Assert.Equal(2, Count(eSlotAttr.kDarkBreedable));
				MatchBySwap(run, 0, 2, 1, 2, 2, 2, 2, 3);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(1, Count(eSlotAttr.kDarkBreedable));
				Assert.False(Stage.GetSlot(1, 1).IsAttr(eSlotAttr.kDarkBreedable));
				MatchBySwap(run, 0, 6, 1, 6, 2, 6, 2, 5);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(2, Count(eSlotAttr.kDarkBreedable));
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-12: column 0 above (0,4) drains through the portal at (0,4) into (7,4) and column 7 below it. A line
		// at the foot of column 7 lets its two tiles fall, and the three lowest of column 0 come through the portal.
		[Fact]
		public void PortalMovesFallingTilesToItsExit()
		{
			using (GameRun run = StartStage(12))
			{
				Assert.True(Stage.GetSlot(0, 4).IsAttr(eSlotAttr.kPortalIn) && Stage.GetSlot(7, 4).IsAttr(eSlotAttr.kPortalOut));
				int[,] before = MatchBySwap(run, 7, 0, 7, 1, 7, 2, 6, 2);
				Assert.True(run.WaitFor(Ready, 20f));
				int[,] after = Grid();
				Assert.Equal(new[] { before[7, 3], before[7, 4], before[0, 4], before[0, 5], before[0, 6] },
					new[] { after[7, 0], after[7, 1], after[7, 2], after[7, 3], after[7, 4] });
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-7: the one animal to rescue stands at (3,4) above a bottom row of rescue points. Lines under it let it
		// fall; reaching the bottom row it leaves the board, is counted and the stage is cleared.
		[Fact]
		public void AnimalReachingARescuePointIsCounted()
		{
			using (GameRun run = StartStage(7))
			{
				Assert.Equal(eTileType.kRescue, Tile(3, 4).Type);
				// The console sees it: its picture at its slot's place (board pixels).
				Vector3 at = Stage.GetSlot(3, 4).transform.localPosition;
				Assert.Contains("img [sprite tile_squirrel] @" + Mathf.RoundToInt(at.x) + "," + Mathf.RoundToInt(at.y), Player.Commands.Show("Match3Hierarchy/puzzle/tiles"));
				Assert.Equal(8, Count(eSlotType.kRescuePoint));
				MatchBySwap(run, 3, 1, 3, 2, 3, 3, 2, 3);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(eTileType.kRescue, Tile(3, 1).Type);
				MatchBySwap(run, 2, 0, 3, 0, 4, 0, 5, 0);
				Assert.True(run.WaitFor(() => Stage.Match3State == NewMatch3Global.MATCH3_STATE.CLEARSTAGE, 20f));
				Assert.DoesNotContain("tile_squirrel", Player.Commands.Show("Match3Hierarchy/puzzle/tiles"));
				Assert.Empty(run.Exceptions());
			}
		}

		static Component AddOn(Component c, string name)
		{
			// Armadillo and Mystery are internal to the game: they are found by name.
			foreach (MonoBehaviour m in c.GetComponentsInChildren<MonoBehaviour>())
				if (m.GetType().Name == name) return m;
			return null;
		}

		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// Stage 1-11: the armadillo sleeps at (4,0). Four lines beside it wake it; the game then dims the board and
		// waits for a slot to be picked, and the armadillo jumps there.
		[Fact]
		public void ArmadilloWakesAfterFourHitsAndJumpsToThePickedSlot()
		{
			using (GameRun run = StartStage(11))
			{
				Assert.Contains("slot_sleepy(Clone)", Player.Commands.Show(Slots + 4));
				Component a = AddOn(Stage.GetSlot(4, 0), "Armadillo");
				for (int i = 3; i >= 0; i--)
				{
					MatchBySwap(run, 4, 1, 4, 2, 4, 3, 4, 4);
					Assert.True(run.WaitFor(() => (int)Field(a, "mDamage") == i && (i == 0 || Ready()), 20f));
				}
				Assert.True(run.WaitFor(() => Player.Commands.Show("Match3Hierarchy").Contains("obj_sleepyguide"), 20f));
				run.Do("click " + Slots + (5 * W + 5), "wait 3");
				Assert.True(Stage.GetSlot(5, 5).IsAttr(eSlotAttr.kArmadillo));
				Assert.False(Stage.GetSlot(4, 0).IsAttr(eSlotAttr.kArmadillo));
				Assert.Contains("slot_sleepy(Clone)", Player.Commands.Show(Slots + (5 * W + 5)));
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-12: elevators at (3,2) (up) and (4,2) (down). At each turn end both switch: the one going down
		// closes its slot, the one coming up gives the slot back its type.
		[Fact]
		public void ElevatorsSwitchAtEachTurnEnd()
		{
			using (GameRun run = StartStage(12))
			{
				Assert.Contains("slot_elevator(Clone)", Player.Commands.Show(Slots + (2 * W + 3)));
				Assert.Equal(new[] { eSlotType.kEmpty, eSlotType.kClose }, new[] { Stage.GetSlot(3, 2).SlotData.type_, Stage.GetSlot(4, 2).SlotData.type_ });
				MatchBySwap(run, 1, 0, 2, 0, 3, 0, 3, 1);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(new[] { eSlotType.kClose, eSlotType.kEmpty }, new[] { Stage.GetSlot(3, 2).SlotData.type_, Stage.GetSlot(4, 2).SlotData.type_ });
				MatchBySwap(run, 5, 0, 6, 0, 7, 0, 7, 1);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(new[] { eSlotType.kEmpty, eSlotType.kClose }, new[] { Stage.GetSlot(3, 2).SlotData.type_, Stage.GetSlot(4, 2).SlotData.type_ });
				Assert.Empty(run.Exceptions());
			}
		}

		static int Mysteries()
		{
			return Player.Commands.Show("Match3Hierarchy/puzzle/tiles").Split("tile_addon_colorchanger(Clone)").Length - 1;
		}

		// Stage 1-13 (MysteryCooltime=3): the colour changer at (2,3) paints its tile at each turn end with the colour
		// it showed; the third turn drops mystery tiles, which change colour at each turn end and go with a line.
		[Fact]
		public void ColourChangersPaintTheirTileAndMysteryTilesComeEveryThirdTurn()
		{
			using (GameRun run = StartStage(13))
			{
				Change ch = Stage.GetSlot(2, 3).GetComponentInChildren<Change>();
				for (int turn = 1; turn <= 3; turn++)
				{
					Assert.Equal(0, Mysteries());
					object next = Field(ch, "mColor");
					MatchBySwap(run, 1, 7, 2, 7, 3, 7, 3, 6);
					Assert.True(run.WaitFor(Ready, 20f));
					Assert.Equal(next, Tile(2, 3).Type);
				}
				Assert.NotEqual(0, Mysteries());
				int mx = -1, my = -1;
				for (int x = 0; x < W; x++)
					for (int y = 0; y < H; y++)
						if (mx < 0 && Tile(x, y) != null && AddOn(Tile(x, y), "Mystery") != null) { mx = x; my = y; }
				Assert.True(mx >= 0 && mx <= 5 && my >= 1);
				int n = Mysteries();
				MatchBySwap(run, mx, my, mx + 1, my, mx + 2, my, mx + 2, my - 1);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.Equal(n - 1, Mysteries());
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-14: the rainbow tower at (7,2) shoots left every third turn, adding one to the count of each tile
		// in its row. The first turn is the tutorial's swap (34 into the L's corner 35), whose falls may scratch row 2;
		// moves wait for the tutorial's next balloon, and the second turn's first match clears those counts.
		[Fact]
		public void RainbowTowerRaisesTheCountsOfItsRowEveryThirdTurn()
		{
			using (GameRun run = StartStage(14))
			{
				Assert.Contains("slot_tower_bonus(Clone)", Player.Commands.Show(Slots + (2 * W + 7)));
				Assert.True(run.WaitFor(() => GameObject.Find("obj_tut_dialog_10(Clone)") != null, 10f));
				for (int x = 1; x < 7; x++)
					Assert.True(Tile(x, 2).BuffCount <= 1);
				run.Do("drag " + Slots + "34 " + Slots + "35");
				Assert.True(run.WaitFor(() => Ready() && NewTutorialManager.Self.IsMovingStartSlot(0), 20f));
				MatchBySwap(run, 1, 7, 2, 7, 3, 7, 3, 6);
				Assert.True(run.WaitFor(Ready, 20f));
				for (int x = 1; x < 7; x++)
					Assert.True(Tile(x, 2).BuffCount <= 1);
				MatchBySwap(run, 1, 7, 2, 7, 3, 7, 3, 6);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.True(run.WaitFor(() => Tile(1, 2).BuffCount == 2));
				for (int x = 1; x < 7; x++)
					Assert.Equal(2, Tile(x, 2).BuffCount);
				Assert.Empty(run.Exceptions());
			}
		}

		// Stage 1-15: a line beside the rainbow mushroom at (3,1) makes it fire, adding three to the counts of the
		// tiles around it.
		[Fact]
		public void RainbowMushroomRaisesTheCountsAroundItWhenALineTouchesIt()
		{
			using (GameRun run = StartStage(15))
			{
				Assert.Contains("slot_mushroom(Clone)", Player.Commands.Show(Slots + (1 * W + 3)));
				MatchBySwap(run, 0, 1, 1, 1, 2, 1, 2, 2);
				Assert.True(run.WaitFor(Ready, 20f));
				Assert.True(run.WaitFor(() => Tile(4, 1).BuffCount >= 4));
				foreach (int[] p in new[] { new[] { 3, 0 }, new[] { 4, 0 }, new[] { 4, 1 }, new[] { 3, 2 }, new[] { 4, 2 } })
					Assert.True(Tile(p[0], p[1]).BuffCount >= 4);
				Assert.Equal(1, Tile(6, 6).BuffCount);
				Assert.Empty(run.Exceptions());
			}
		}
	}
}
