using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using GameServer;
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
