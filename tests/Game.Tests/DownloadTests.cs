using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using Puzzle.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J3 version check and forced update, J4 stage download on a device without network; each run serves its own
	// copy of the server's files so the version file and the stage list can differ from the shipped ones.
	public class DownloadTests
	{
		static readonly string Www = Path.Combine(GameRun.Root, "stubs/GameServer/www");
		const string Packs = "ph/assets/live/";

		// A copy of the server's files with the given version file and stage list.
		static string ServerFiles(string version, string stageList, byte[] pack = null)
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-www-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, Packs));
			File.Copy(Path.Combine(Www, "crossdomain.xml"), Path.Combine(dir, "crossdomain.xml"));
			if (pack != null) File.WriteAllBytes(Path.Combine(dir, Packs, "Ep001.stg"), pack);
			else File.Copy(Path.Combine(Www, Packs, "Ep001.stg"), Path.Combine(dir, Packs, "Ep001.stg"));
			File.WriteAllText(Path.Combine(dir, "VERSION_ANDROID.TXT"), version);
			File.WriteAllText(Path.Combine(dir, Packs, "Ep.bytes"), stageList);
			return dir;
		}

		static string PackMd5()
		{
			return AHMD5Tools.GetMD5(File.ReadAllBytes(Path.Combine(Www, Packs, "Ep001.stg")));
		}

		// Runs the game with no network reported, so the title goes through the stage download.
		static void Offline(string stageList, Action<GameRun> check, byte[] pack = null)
		{
			string www = ServerFiles("ANDROID_1.2.5", stageList, pack);
			EngineHost.Reachability = NetworkReachability.NotReachable;
			try
			{
				using (GameRun run = new GameRun(null, www))
					check(run);
			}
			finally
			{
				EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Directory.Delete(www, true);
			}
		}

		[Fact]
		public void NewerVersionOpensUpdatePopup()
		{
			string www = ServerFiles("ANDROID_1.3.0", "2015-01-01T00:00:00," + PackMd5() + "\n");
			try
			{
				using (GameRun run = new GameRun(null, www))
				{
					Assert.True(run.WaitFor(() => run.Find("UI_Root/popup_update(Clone)") != null));
					Assert.NotNull(run.Find("UI_Root/popup_update(Clone)").GetComponent<UpdatePopup>());
					Assert.Equal("1.3.0", AssetBundleManager.mNewBuildNumber);
				}
			}
			finally
			{
				AssetBundleManager.mNewBuildNumber = string.Empty;
				Directory.Delete(www, true);
			}
		}

		[Fact]
		public void NewerStagePackIsUnpackedAndReadFirst()
		{
			Offline("2016-01-01T00:00:00," + PackMd5() + "\n", run =>
			{
				string stage = Path.Combine(run.DataDir, "N_001_001");
				string list = Path.Combine(run.DataDir, "Ep.bytes");
				Assert.True(run.WaitFor(() => File.Exists(list), 30f));
				Assert.True(File.Exists(stage));
				Assert.StartsWith("2016-01-01T00:00:00,", File.ReadAllLines(list)[0]);
				StageModel model = GameData.LoadStageData(new Dictionary<string, StageModel>(), "N_001_001");
				Assert.Same(StageDownloader.Get("N_001_001"), model);
				Assert.Equal("N_001_001", model.name_);
			});
		}

		// A pack whose stage file carries no name: the stage is named after its file, and the game reads the pack's stage.
		[Fact]
		public void UnnamedStageInPackIsReadFromThePack()
		{
			StageModel stage = mySerializer.Serializer.Load<StageModel>(File.ReadAllBytes(Path.Combine(GameRun.Root, "Resources/Stages/N_001_001.bytes"))) as StageModel;
			stage.name_ = string.Empty;
			stage.limit_point_ = 33;
			MemoryStream pack = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(pack, ZipArchiveMode.Create, true))
			using (Stream entry = zip.CreateEntry("N_001_001.bytes").Open())
				new BinaryFormatter().Serialize(entry, stage);
			Offline("2016-01-01T00:00:00," + AHMD5Tools.GetMD5(pack.ToArray()) + "\n", run =>
			{
				Assert.True(run.WaitFor(() => File.Exists(Path.Combine(run.DataDir, "Ep.bytes")), 30f));
				StageModel model = GameData.LoadStageData(new Dictionary<string, StageModel>(), "N_001_001");
				Assert.Equal("N_001_001", model.name_);
				Assert.Equal(33, model.limit_point_);
			}, pack.ToArray());
		}

		[Fact]
		public void StagePackWithWrongMd5IsRefused()
		{
			Offline("2016-01-01T00:00:00,0123456789abcdef0123456789abcdef\n", run =>
			{
				string list = Path.Combine(run.DataDir, "Ep.bytes");
				Assert.True(run.WaitFor(() => File.Exists(list), 30f));
				Assert.False(File.Exists(Path.Combine(run.DataDir, "N_001_001")));
				Assert.EndsWith(",0", File.ReadAllLines(list)[0]);
			});
		}
	}
}
