using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.eldaza.ph.gen;
using MatchThree;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The texts the screens write from the text table (ModelNewScript_Data) and the request table's text ids.
	public class TextTests
	{
		// The violet hero's skill rows hold two values ("2`3"): the stage clear that unlocks it opens the heroes popup on
		// its skill, with its profile, without an exception.
		[Fact]
		public void VioletUnlockOpensTheHeroesPopup()
		{
			EngineHost.LogStacks = true;
			using (GameRun run = new GameRun())
			{
				run.PressPlay();
				Assert.True(run.WaitFor(Ready, 30f));
				// Stages 1-2 .. 1-7 are marked cleared, one star short of the violet hero (18): the clear of 1-1 unlocks it.
				for (int i = 2; i <= 7; i++)
					NewUserData.UpdateStage(1, i, 5000, i < 7 ? 3 : 2, 30f);
				StageEndTests.WeakenMonsters();
				run.Do("drag " + Slots + 11 + " " + Slots + 18);
				const string Clear = Popups + "popup_stageclear/";
				Assert.True(run.WaitFor(() => run.Active(Clear + "btn_continue"), 30f));
				Assert.True(run.WaitFor(() => run.Active(Clear + "obj_lvgauge/btn_getfree"), 20f));
				run.Do("click " + Clear + "obj_lvgauge/btn_getfree", "wait 3");
				const string Heroes = Popups + "popup_heroes_new/";
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kHeroes));
				Assert.Equal("Kiboko", run.Text(Heroes + "bar/Label_name"));
				Assert.Equal("Kiboko's Skill", run.Text(Heroes + "statbox/statbox_detail/title"));
				Assert.False(string.IsNullOrWhiteSpace(run.Text(Heroes + "profile/column_hero_text1")));
				Assert.False(string.IsNullOrWhiteSpace(run.Text(Heroes + "profile/Scroll/Table/column_hero_text2")));
				run.NoExceptions();
			}
		}

		// A signed-in player invites from the ranking (no friend plays yet), then sends a rainbow to a friend who has
		// joined: both Facebook requests carry a title and a message.
		[Fact]
		public void InviteAndRainbowGiftCarryTitleAndMessage()
		{
			EngineHost.LogStacks = true;
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, Path.Combine(GameRun.Root, "stubs/Facebook/users.json"));
			FB.Sent.Clear();
			try
			{
				using (GameRun run = new GameRun())
				{
					Assert.True(run.WaitFor(() => run.Active(Title + "btn_connect")));
					run.Do("click " + Title + "btn_connect", "wait 1", "click " + Popups + "popup_fbresult/btn_ok");
					Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
					NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
					Assert.True(run.WaitFor(Idle));
					run.Restart();
					Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1") && Idle()));
					run.Do("wait 2", "click UI_Root/hud_ex/LT/left_ranking/button", "wait 2",
						"click " + Popups + "popup_ranking/unconnected/btn_connect", "wait 2", "click " + Popups + "popup_invite1/btn_invite", "wait 2");
					FBSentItem invite = FB.Sent.Single(x => x.Kind == "apprequest" && x.Data == "kInvite");
					Assert.False(string.IsNullOrWhiteSpace(invite.Title));
					Assert.False(string.IsNullOrWhiteSpace(invite.Message));

					// Friend One (10000002) joins; the reopened ranking lists them with a send button.
					run.Server.Service.saveNewUser(UserIdType.SYSTEM, PlatformType.ANDROID, "10000002");
					run.Restart();
					Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1") && Idle()));
					const string Row = Popups + "popup_ranking/4_content_stroke/3_content_bg/Scroll View/Table/1/";
					run.Do("wait 2", "click UI_Root/hud_ex/LT/left_ranking/button");
					Assert.True(run.WaitFor(() => Idle() && run.Active(Row + "rainbow_send")));
					run.Do("click " + Row + "rainbow_send", "wait 1");
					FBSentItem gift = FB.Sent.Single(x => x.Kind == "apprequest" && x.Data == "kGiftRainbowForDaily");
					Assert.False(string.IsNullOrWhiteSpace(gift.Title));
					Assert.False(string.IsNullOrWhiteSpace(gift.Message));
					run.NoExceptions();
				}
			}
			finally
			{
				FB.Logout();
				FB.Sent.Clear();
				Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
			}
		}
	}
}
