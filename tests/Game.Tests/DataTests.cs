using System.IO;
using Puzzle.Model;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		// The start loads every table, and each shipped stage, popup layout and the tutorial read back as the game reads them.
		[Fact]
		public void ShippedDataLoadsFromTheStart()
		{
			using (GameRun run = new GameRun())
			{
				Assert.DoesNotContain(run.Log, l => l.Contains("table load fail"));
				foreach (string file in Directory.GetFiles(Path.Combine(GameRun.Root, "Resources/Stages"), "N_001_*.bytes"))
				{
					int stage = int.Parse(Path.GetFileNameWithoutExtension(file).Substring(6));
					StageModel model = GameData.GetStageModel(1, stage, stage);
					Assert.NotNull(model);
					Assert.Equal(model.w_count_ * model.h_count_, model.slot_map_.Count);
				}
				foreach (string file in Directory.GetFiles(Path.Combine(GameRun.Root, "Resources/_bin_data/out_prefab_model"), "*.bytes"))
					Assert.NotNull(GOTracker.PrefabModel.LoadForFile(Path.GetFileNameWithoutExtension(file)));
				Assert.Contains(NewTutorial.Load().Datas, d => d.name == "N_001_001");
				Assert.Empty(run.Exceptions());
			}
		}
	}
}
