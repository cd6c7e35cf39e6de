using System;
using System.Reflection;
using MatchThree;
using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class StageEndTests
	{
		const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		const string Slots = "Match3Hierarchy/puzzle/slots/";
		const string Popups = "UI_Root/PopupManager/";
		const int W = 7;
		readonly ITestOutputHelper output;
		public StageEndTests(ITestOutputHelper o) { output = o; }

		static NewMatch3Stage Stage { get { return NewMatch3Stage.Self; } }

		static bool Ready()
		{
			return Stage != null && Stage.Match3State == NewMatch3Global.MATCH3_STATE.READY && !NewTutorialManager.Self.IsBlock;
		}

		static GameRun StartStage()
		{
			EngineHost.LogStacks = true;
			GameData.Stages.Clear();
			GameRun run = new GameRun();
			NewWorldManager.Self.Destroy();
			Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon")));
			run.Do("click " + Title + "guide_balloon", "click " + Title + "btn_play");
			Assert.True(run.WaitFor(Ready, 30f));
			return run;
		}

		[Fact]
		public void ScratchFail()
		{
			using (GameRun run = StartStage())
			{
				typeof(NewMatch3Stage).GetField("mTurn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Stage, (AHInt)1);
				lock (run.Server.Service) run.Server.Service.Users[NewUserData.UserID].Crystal = 50;
				NewUserData.Crystal = 50;
				run.Do("drag " + Slots + (1 * W + 4) + " " + Slots + (2 * W + 4));
				run.WaitFor(() => run.Active(Popups + "popup_playon"), 30f);
				run.Do("wait 2");
				output.WriteLine(Player.Commands.Show("UI_Root/PopupManager"));
				var go = typeof(PopupManager).GetField("go_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) as GameObject;
				output.WriteLine("go_ " + (go == null ? "null" : go.name + " " + go.GetInstanceID() + " vs " + PopupManager.Instance.gameObject.GetInstanceID()));
				var pm = go.GetComponent<PopupManager>();
				output.WriteLine("pm " + (pm == null ? "null" : "ok " + typeof(PopupManager).GetField("bg_sprite_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pm)));
				var bg = typeof(PopupManager).GetField("bg_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pm) as GameObject;
				output.WriteLine("bg " + (bg == null ? "null" : bg.name + " ph=" + EngineHost.Placeholder(bg) + " sprite=" + (bg.GetComponent<UISprite>() == null)));
				foreach (string e in run.Exceptions()) output.WriteLine(e);
			}
		}

		[Fact]
		public void Scratch()
		{
			using (GameRun run = StartStage())
			{
				foreach (NewMonster m in NewMonsters.Self.Monsters)
					typeof(NewMonster).GetField("mHp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, (AHFloat)1f);
				run.Do("drag " + Slots + (1 * W + 4) + " " + Slots + (2 * W + 4));
				run.WaitFor(() => run.Active(Popups + "popup_stageclear"), 30f);
				run.Do("wait 10");
				output.WriteLine(Player.Commands.Show("UI_Root/PopupManager"));
				foreach (string e in run.Exceptions()) output.WriteLine(e);
				run.Do("click " + Popups + "popup_stageclear/btn_continue", "wait 5");
				output.WriteLine(GameManager.Scene.ToString());
				foreach (string e in run.Exceptions()) output.WriteLine(e);
			}
		}
	}
}
