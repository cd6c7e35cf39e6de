// The start: loads scene "game", runs the frame loop and reads the host's commands from standard input.
using System;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameScene.Register();
			EngineHost.LoadScene(GameScene.Name);
			EngineHost.Run(1f);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!Commands.Run(line)) break;
			}
			PlayerPrefs.Save();
			return 0;
		}
	}
}
