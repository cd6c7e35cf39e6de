using System;
using System.Collections.Generic;
using MatchThree;
using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ObstacleTests
	{
		const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }

		static bool Ready()
		{
			return Stage != null && Stage.Match3State == NewMatch3Global.MATCH3_STATE.READY && !NewTutorialManager.Self.IsBlock;
		}

		static GameRun StartStage(int no)
		{
			GameData.Stages.Clear();
			GameRun run = new GameRun();
			Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
			run.Do("click " + Title + "guide_balloon", "click " + Title + "btn_play");
			Assert.True(run.WaitFor(() => Stage != null && Stage.Match3State == NewMatch3Global.MATCH3_STATE.READY, 30f));
			StageModel m = GameData.GetStageModel(1, no, no);
			NewNetManager.Self.StartMatch3(1, (short)no, m.GetPartyHeroes());
			Assert.True(run.WaitFor(() => NewMatch3Manager.Self.StageIndex == no && Ready(), 30f));
			return run;
		}

		[Theory]
		[InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(6)] [InlineData(7)] [InlineData(9)] [InlineData(11)]
		[InlineData(12)] [InlineData(13)] [InlineData(14)] [InlineData(15)] [InlineData(16)] [InlineData(21)]
		public void Probe(int no)
		{
			using (GameRun run = StartStage(no))
			{
				string s = Player.Commands.Show("Match3Hierarchy/puzzle");
				System.IO.File.WriteAllText("/tmp/obs/stage" + no + ".txt", s + "\n---EXC\n" + string.Join("\n", run.Exceptions()) + "\n---LOG\n" + string.Join("\n", run.Log));
			}
		}
	}
}
