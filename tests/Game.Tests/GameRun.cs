using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using GameServer;
using MatchThree;
using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.UI;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// One run of the game as the player starts it: the server stand-in in this process, a fresh data folder, scene "game"
	// loaded through the player's own code and driven with its commands.
	public sealed class GameRun : IDisposable
	{
		public const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		public const string Map = "UI_Root/cam/WorldMap(Clone)/";
		public const string Popups = "UI_Root/PopupManager/";
		public const string Slots = "Match3Hierarchy/puzzle/slots/";

		public static readonly string Root = FindRoot();
		public readonly GameServerHost Server;
		public readonly string DataDir;
		public readonly List<string> Log = new List<string>();

		// wwwDir: the server's file folder (default stubs/GameServer/www).
		public GameRun(string dataDir = null, string wwwDir = null)
		{
			Server = GameServerHost.Start(0, wwwDir ?? Path.Combine(Root, "stubs/GameServer/www"));
			Server.Log = s => { };
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			Environment.SetEnvironmentVariable("GAME_HOSTS", Server.BaseUrl);
			EngineHost.Log = s => { lock (Log) Log.Add(s); };
			Commands.Out = s => { lock (Log) Log.Add(s); };
			EngineHost.ResourcesPath = Path.Combine(Root, "Resources");
			Start();
		}

		void Start()
		{
			EngineHost.Reset();
			ResetGameStatics();
			// One seed a start, so that every run deals the same boards.
			UnityEngine.Random.InitState(1);
			GameScene.Register();
			EngineHost.LoadScene(GameScene.Name);
			EngineHost.Run(1f);
		}

		// Quits and starts the game again on the same server and data folder, as a player reopening the app.
		public void Restart()
		{
			lock (Log) Log.Clear();
			Start();
		}

		// Each start finds the game's static state as a fresh process has it (the real app starts one each time):
		// every static field of the game's own classes goes back to its default and the field initializers run again
		// (reflection won't run a type initializer twice, so its code is called directly). Compiler-made classes and
		// classes with a hand-written static constructor (which may call the platform) are left as they are.
		static void ResetGameStatics()
		{
			foreach (Type t in typeof(Puzzle.GameManager).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters || t.FullName.Contains('<')) continue;
				if (t.TypeInitializer != null && (t.Attributes & TypeAttributes.BeforeFieldInit) == 0) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
				if (t.TypeInitializer == null) continue;
				DynamicMethod rerun = new DynamicMethod("Init" + t.Name, null, Type.EmptyTypes, typeof(GameRun).Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Ldc_I8, (long)t.TypeInitializer.MethodHandle.GetFunctionPointer());
				il.Emit(OpCodes.Conv_I);
				il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, null, Type.EmptyTypes, null);
				il.Emit(OpCodes.Ret);
				((Action)rerun.CreateDelegate(typeof(Action)))();
			}
		}

		static string FindRoot()
		{
			foreach (AssemblyMetadataAttribute a in typeof(GameRun).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
				if (a.Key == "RepoRoot") return Path.GetFullPath(a.Value);
			throw new InvalidOperationException("no RepoRoot");
		}

		public void Do(params string[] lines)
		{
			foreach (string line in lines) Commands.Run(line);
		}

		public GameObject Find(string path) { return EngineHost.FindPath(path); }

		public bool Active(string path)
		{
			GameObject go = Find(path);
			return go != null && go.activeInHierarchy;
		}

		// Runs frames until the condition holds or the seconds of game time pass.
		public bool WaitFor(Func<bool> condition, float seconds = 20f)
		{
			for (float t = 0; t < seconds; t += EngineHost.FrameStep)
			{
				if (condition()) return true;
				EngineHost.Step();
			}
			return condition();
		}

		// The title's buttons once the version check is over: the guide balloon on a first visit shows Play.
		public void TitleUp()
		{
			Assert.True(WaitFor(() => Active(Title + "guide_balloon") || Active(Title + "btn_play")));
			if (Active(Title + "guide_balloon"))
				Do("click " + Title + "guide_balloon");
			Assert.True(Active(Title + "btn_play"));
		}

		public void PressPlay()
		{
			TitleUp();
			Do("click " + Title + "btn_play");
		}

		// Nothing queued or in flight on the game's server connection.
		public static bool Idle()
		{
			return GameObject.Find("GameServer").GetComponent<NewServer>().IsNotWork;
		}

		// The board waits for the player's move.
		public static bool Ready()
		{
			NewMatch3Stage stage = NewMatch3Stage.Self;
			return stage != null && stage.Match3State == NewMatch3Global.MATCH3_STATE.READY && !NewTutorialManager.Self.IsBlock;
		}

		public void NoExceptions()
		{
			Assert.True(Exceptions().Count == 0, string.Join("\n", Exceptions()));
		}

		public string Text(string path)
		{
			return Find(path).GetComponent<UILabel>().text;
		}

		// The app is reopened and Play goes to the world map (until: what else the map waits for).
		public void Reopen(Func<bool> until = null)
		{
			Restart();
			PressPlay();
			Assert.True(WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && Active(Map + "Episode_1") && (until == null || until())));
			Do("wait 1");
		}

		// A new guest plays (stage 1-1 starts at once), the given stages (episode, stage pairs) are cleared with 2 stars
		// through the game's own update and synced, onServer sets the server's record as the test needs, then the app
		// is reopened and Play goes to the world map.
		public static GameRun OnWorldMap(Action<User> onServer, Func<bool> until, params int[] clearedEpStage)
		{
			EngineHost.LogStacks = true;
			GameRun run = new GameRun();
			run.PressPlay();
			Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
			for (int i = 0; i < clearedEpStage.Length; i += 2)
			{
				NewUserData.UpdateStage(clearedEpStage[i], clearedEpStage[i + 1], 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
			}
			if (onServer != null)
				lock (run.Server.Service) onServer(run.Server.Service.Users[NewUserData.UserID]);
			run.Reopen(until);
			return run;
		}

		// A player who has cleared stage 1-1 on the world map.
		public static GameRun OnWorldMap()
		{
			return OnWorldMap(null, null, 1, 1);
		}

		// A new guest plays (stage 1-1 starts at once) and is marked past the stages before n; the app is reopened, Play
		// goes to the world map, and stage n is picked there and started with its stage-in popup's Play.
		public static GameRun StartStage(int n)
		{
			if (n == 1)
			{
				GameRun first = new GameRun();
				first.PressPlay();
				Assert.True(first.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
				Assert.True(first.WaitFor(Ready, 30f));
				return first;
			}
			GameRun run = OnWorldMap(null, null, 1, 1, 1, n - 1);
			StartFromMap(run, n);
			return run;
		}

		// Stage n of episode 1 is picked on the world map and started with its stage-in popup's Play.
		public static void StartFromMap(GameRun run, int n)
		{
			int started;
			lock (run.Log) started = run.Log.FindAll(l => l.StartsWith("OnWaitingToMatch3Start")).Count;
			// The map's pooled stage icons sit side by side under stage_1, in stage order.
			Player.Commands.Click(run.Find(Map + "Episode_1/Root/Stage/stage_1").GetComponentsInChildren<NewStageIcon>()[n - 1].gameObject);
			run.Do("wait 1", "click " + Popups + "popup_stagein/btn_play");
			// A fixed seed from the frame the popup starts the stage: the same refills each run, so a play that clears
			// once clears every time.
			Assert.True(run.WaitFor(() => { lock (run.Log) return run.Log.FindAll(l => l.StartsWith("OnWaitingToMatch3Start")).Count > started; }));
			UnityEngine.Random.InitState(n);
			Assert.True(run.WaitFor(() => NewMatch3Manager.Self.StageIndex == n && Ready(), 30f));
		}

		// The continue button of the tutorial's dialog that waits for it (the board is blocked until it is pressed), if one
		// is up.
		public static GameObject TutorialContinue()
		{
			GameObject c = GameObject.Find("obj_tut_continue");
			return c != null ? c.transform.FindChild("btn").gameObject : null;
		}

		// Stage 1-1 after its tutorial's move: two more moves (each the lowest that matches) bring the monster's first
		// attack, on the red hero; the three dialogs that follow are closed with their continue. The tutorial then waits
		// for the hero to wake (no move of its own, so the board hints and shuffles again).
		public void PlayToFirstAttack()
		{
			for (int i = 0; i < 2; i++)
			{
				Assert.True(WaitFor(Ready));
				MissionTests.DragLowest(this);
			}
			for (int i = 0; i < 3; i++)
			{
				Assert.True(WaitFor(() => TutorialContinue() != null));
				Player.Commands.Click(TutorialContinue());
			}
			Assert.True(WaitFor(Ready));
		}

		public List<string> Exceptions()
		{
			lock (Log) return Log.FindAll(l => l.StartsWith("[Exception]"));
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Server.Stop();
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}
	}
}
