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
			GameData.Stages.Clear(); Trace.Clear();
			GameRun run = new GameRun();
			Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
			run.Do("click " + Title + "guide_balloon", "click " + Title + "btn_play");
			Assert.True(run.WaitFor(() => Stage != null && Stage.Match3State == NewMatch3Global.MATCH3_STATE.READY, 30f));
			StageModel m = GameData.GetStageModel(1, no, no);
			NewNetManager.Self.StartMatch3(1, (short)no, m.GetPartyHeroes());
			string last = "";
			Assert.True(run.WaitFor(() => {
				if (NewMatch3Manager.Self.StageIndex == no && Stage.StageData != null && Stage.StageData.name_ == m.name_) {
					string c = Stage.Match3State + " " + Count() + " " + (Stage.StageData == m);
					if (c != last) { last = c; Trace.Add(c); }
				}
				return NewMatch3Manager.Self.StageIndex == no && Ready(); }, 30f));
			return run;
		}

		public static System.Collections.Generic.List<string> Trace = new System.Collections.Generic.List<string>();
		static int Count()
		{
			int n = 0;
			try {
			for (int x = 0; x < Stage.StageData.w_count_; x++) for (int y = 0; y < Stage.StageData.h_count_; y++) { NewTile t = Stage.GetSlot(x, y).LinkedTile; if (t != null && (t.IsAttr(MatchThree.eTileAttr.kRope) || t.IsAttr(MatchThree.eTileAttr.kBomb))) n++; }
			} catch (Exception) { return -1; }
			return n;
		}
		static string Addons(NewTile t)
		{
			string r = "";
			foreach (NewTileAddOn a in t.GetComponentsInChildren<NewTileAddOn>(true)) r += a.GetType().Name + "(active=" + a.gameObject.activeSelf + ",parent=" + (a.transform.parent == t.transform) + ") ";
			return r;
		}

		[Theory]
		[InlineData(2)] [InlineData(6)] [InlineData(2)] [InlineData(6)] [InlineData(21)] [InlineData(21)]
		public void Probe(int no)
		{
			using (GameRun run = StartStage(no))
			{
				string s = Player.Commands.Show("Match3Hierarchy/puzzle");
				StageModel m = Stage.StageData;
				for (int i = 0; i < m.tile_map_.Count; i++) if (m.tile_map_[i] != null && (m.tile_map_[i].IsBand || m.tile_map_[i].FirstBombCountdownCount > 0 || m.tile_map_[i].BombCountdownCount > 0)) s += "\nINFO " + i + " band=" + m.tile_map_[i].IsBand + " bomb=" + m.tile_map_[i].FirstBombCountdownCount + "/" + m.tile_map_[i].BombCountdownCount + " fixed=" + m.fixed_map_[i];
				for (int x = 0; x < m.w_count_; x++) for (int y = 0; y < m.h_count_; y++) { NewTile t = Stage.GetSlot(x, y).LinkedTile; if (t != null && (t.IsAttr(MatchThree.eTileAttr.kRope) || t.IsAttr(MatchThree.eTileAttr.kBomb))) s += "\nTILE " + x + "," + y + " rope=" + t.IsAttr(MatchThree.eTileAttr.kRope) + " bomb=" + t.IsAttr(MatchThree.eTileAttr.kBomb) + " " + Addons(t); }
				var tiles = (System.Collections.Generic.List<NewTile>)typeof(NewMatch3Stage).GetField("mTiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Stage);
				s += "\nmTiles " + tiles.Count;
				foreach (NewTile t in tiles) if (t.LinkedSlot == null || t.LinkedSlot.LinkedTile != t) s += "\nSTALE " + t.transform.localPosition + " " + Addons(t);
				System.IO.File.WriteAllText("/tmp/obs/stage" + no + "_" + DateTime.Now.Ticks + ".txt", s + "\n---TRACE\n" + string.Join("\n", Trace) + "\n---EXC\n" + string.Join("\n", run.Exceptions()) + "\n---LOG\n" + string.Join("\n", run.Log));
			}
		}
	}
}
