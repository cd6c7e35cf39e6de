using System;
using System.IO;
using System.Linq;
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
	// What the editor's prefabs give the popups' scripts: the message list's scroll view, the friend picker's tabs, the
	// settings toggles, and buttons that take no click while switched off.
	public class PrefabComponentTests : IDisposable
	{
		readonly string usersFile = Path.Combine(Path.GetTempPath(), "fb-users-" + Guid.NewGuid().ToString("N") + ".json");

		public void Dispose()
		{
			FB.Logout();
			FB.Sent.Clear();
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, null);
			File.Delete(usersFile);
		}

		// J24: Ann and Bob play, Cid doesn't; Ann sent a rainbow and Bob asks for one. The message center lists both,
		// each answered from its own row; then Send rainbows opens the friend picker, whose second tab has only players.
		[Fact]
		public void TwoMessagesAreTwoRowsAndThePickersSecondTabHasOnlyPlayers()
		{
			Func<string, string, bool, string> user = (id, name, installed) =>
				"{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"installed\":" + (installed ? "true" : "false") + ",\"picture\":\"\"}";
			File.WriteAllText(usersFile, "{\"me\":" + user("101", "Me", true) + ",\"friends\":[" + user("102", "Ann", true) + ","
				+ user("103", "Bob", true) + "," + user("104", "Cid", false) + "],\"apprequests\":["
				+ "{\"id\":\"201\",\"from\":\"102\",\"data\":\"kGiftRainbowForDaily\",\"message\":\"A rainbow\"},"
				+ "{\"id\":\"202\",\"from\":\"103\",\"data\":\"kRequestRainbow\",\"message\":\"A rainbow please\"}]}");
			Environment.SetEnvironmentVariable(FB.kUsersEnvVar, usersFile);
			FB.Logout();
			EngineHost.LogStacks = true;
			using (GameRun run = new GameRun())
			{
				foreach (string fbId in new[] { "102", "103" })
					run.Server.Service.saveNewUser(UserIdType.SYSTEM, PlatformType.ANDROID, fbId);
				Assert.True(run.WaitFor(() => run.Active(Title + "btn_connect")));
				run.Do("click " + Title + "btn_connect", "wait 1", "click " + Popups + "popup_fbresult/btn_ok");
				Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && UiManager.Inst.hud_ != null && Idle()));
				NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
				Assert.True(run.WaitFor(() => Idle()));
				run.Restart();
				Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1") && Idle()));
				NewUserData.Rainbow = 2;

				const string Rows = Popups + "popup_message/scroll_view/Table/";
				run.Do("wait 2", "click UI_Root/hud_ex/btn_msg_center", "wait 2");
				Assert.Equal(new[] { "Bob", "Ann" }, new[] { 0, 1 }.Select(i => run.Text(Rows + i + "/username")).ToArray());
				Assert.False(run.Active(Rows + "2"));
				// Bob's request is answered with Send, Ann's gift is accepted.
				run.Do("click " + Rows + "0/btn_blue", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Equal("Ann", run.Text(Rows + "0/username"));
				run.Do("click " + Rows + "0/btn_mint", "wait 1");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Equal(3, NewUserData.Rainbow);
				Assert.Contains(FB.Sent, x => x.Kind == "apprequest" && x.To.SequenceEqual(new[] { "103" }));

				string picker = Popups + "popup_selectfriend/";
				Func<string[]> names = () => Enumerable.Range(0, 18).Where(i => run.Active(picker + "scroll_view/Table/" + i))
					.Select(i => run.Text(picker + "scroll_view/Table/" + i + "/label_name")).ToArray();
				run.Do("click " + Popups + "popup_message/btn_ok", "wait 2");
				Assert.True(run.WaitFor(() => Idle() && UiManager.Inst.popup_.IsOpen(ePopup.kRequestToFriend)));
				Assert.Contains("Cid", names());
				run.Do("click " + picker + "btn_tab2", "wait 1");
				Assert.Equal(new[] { "Ann" }, names());
				run.NoExceptions();
			}
		}

		// J27: each click on the notifications row saves the value the toggle then shows.
		[Fact]
		public void NotificationsSettingSavesTheShownToggle()
		{
			using (GameRun run = OnWorldMap())
			{
				run.Do("click UI_Root/hud_ex/btn_setting", "wait 1");
				GameObject row = run.Find(Popups + "popup_setting/column_setting_noti");
				foreach (int expected in new[] { 0, 1 })
				{
					run.Do("click " + Popups + "popup_setting/column_setting_noti");
					Assert.Equal(expected == 1, row.GetComponent<UIToggle>().value);
					Assert.Equal(expected, PlayerPrefs.GetInt("Noti Recv", 1));
				}
				run.NoExceptions();
			}
		}

		// J17: Continue pressed as the result appears is refused while the score counts up; once enabled it is taken.
		[Fact]
		public void ContinueIsRefusedUntilEnabled()
		{
			using (GameRun run = new GameRun())
			{
				run.PressPlay();
				Assert.True(run.WaitFor(Ready, 30f));
				StageEndTests.WeakenMonsters();
				run.Do("drag " + Slots + "11 " + Slots + "18");
				const string Continue = Popups + "popup_stageclear/btn_continue";
				Assert.True(run.WaitFor(() => run.Active(Continue), 30f));
				run.Do("click " + Continue, "wait 1");
				Assert.Equal(ePopup.kResultMatch3Clear, UiManager.Inst.popup_.GetLastPopupType());
				Assert.Equal(GameManager.eScene.kMatch3, GameManager.Scene);
				run.NoExceptions();
			}
		}
	}
}
