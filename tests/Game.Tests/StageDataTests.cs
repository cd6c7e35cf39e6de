using System.Collections.Generic;
using GameServer;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The shipped stage data as play meets it: J9 the last gate once every star of the episodes before it is won.
	public class StageDataTests
	{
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
