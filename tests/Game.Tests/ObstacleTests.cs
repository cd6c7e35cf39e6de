using MatchThree;
using Puzzle.Global;
using Puzzle.Model;
using Xunit;

namespace Game.Tests
{
	// J13 board obstacles: each shipped stage that places slot add-ons builds them from its stage data.
	public class ObstacleTests
	{
		const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }

		static bool Ready()
		{
			return Stage != null && Stage.Match3State == NewMatch3Global.MATCH3_STATE.READY && !NewTutorialManager.Self.IsBlock;
		}

		// A new guest's Play starts stage 1-1; the wanted stage is then started through the game's own start path.
		static void StartStage(GameRun run, int no)
		{
			GameData.Stages.Clear();
			StageModel m = GameData.GetStageModel(1, no, no);
			NewNetManager.Self.StartMatch3(1, (short)no, m.GetPartyHeroes());
			Assert.True(run.WaitFor(() => NewMatch3Manager.Self.StageIndex == no && Ready(), 30f));
		}

		static int Count(eSlotAttr attr)
		{
			int n = 0;
			for (int x = 0; x < Stage.StageData.w_count_; x++)
				for (int y = 0; y < Stage.StageData.h_count_; y++)
					if (Stage.GetSlot(x, y).IsAttr(attr)) n++;
			return n;
		}

		[Fact]
		public void ShippedStagesBuildTheirSlotAddOns()
		{
			GameData.Stages.Clear();
			using (GameRun run = new GameRun())
			{
				Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
				run.Do("click " + Title + "guide_balloon", "click " + Title + "btn_play");
				Assert.True(run.WaitFor(() => Stage != null && Stage.Match3State == NewMatch3Global.MATCH3_STATE.READY, 30f));
				StartStage(run, 4);
				string board = Player.Commands.Show("Match3Hierarchy/puzzle/slots");
				Assert.Equal(6, board.Split("slot_ice(Clone)").Length - 1);
				Assert.Equal(3, board.Split("slot_rock(Clone)").Length - 1);
				StartStage(run, 12);
				Assert.Equal(1, Count(eSlotAttr.kPortalIn));
				Assert.Equal(1, Count(eSlotAttr.kPortalOut));
				Assert.Empty(run.Exceptions());
			}
		}
	}
}
