using System.Collections.Generic;
using System.Reflection;
using GameServer;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The shipped stage data and star table as play meets them: J17 stars of a late clear, J9 the last gate once every
	// star of the episodes before it is won.
	public class StageDataTests
	{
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
				foreach (NewMonster m in NewMonsters.Self.Monsters)
					typeof(NewMonster).GetField("mHp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, (AHFloat)1f);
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
