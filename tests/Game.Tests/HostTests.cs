using System;
using Puzzle;
using Puzzle.Global;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// What the device gives the game: the app to the background and back (J30), the map scrolled by a finger (J8), the
	// device's language (J27).
	public class HostTests
	{
		const string Alarm = "[Android] com.eldaza.puzzleheroes.AlarmReceiver.";

		static bool Armed(GameRun run)
		{
			lock (run.Log) return run.Log.Exists(l => l.StartsWith(Alarm + "startAlarm("));
		}

		// J30: the app to the background arms the reminders and back clears them; none with notifications off. The music plays on meanwhile (no other
		// app plays: the game has audio focus). The device's clock reads noon, so the refill alarm (slot 0, a rainbow short) and the
		// upgrade reminder (slot 1) both fall by day, each with its text.
		[Fact]
		public void PauseArmsRemindersAndResumeClearsThem()
		{
			int h = 12 - DateTime.UtcNow.Hour;
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (h > 0 ? "-" : "+") + Math.Abs(h));
			TimeZoneInfo.ClearCachedData();
			try
			{
				using (GameRun run = OnWorldMap())
				{
					run.Do("pause on");
					Assert.True(Armed(run));
					Assert.Contains(Alarm + "startAlarm(Puzzle x Heroes, Puzzle x Heroes, Your rainbows are full!, 1800, 0)", run.Log);
					Assert.Contains(Alarm + "startAlarm(Puzzle x Heroes, Puzzle x Heroes, Your heroes miss you! Come back and level them up!, 79200, 1)", run.Log);
					run.Log.Clear();
					run.Do("pause off", "wait 3");
					Assert.Contains(Alarm + "releaseAlarm()", run.Log);
					Assert.False(Armed(run));
					Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.loop && a.volume == 1f);
					// With notifications switched off in the settings nothing is armed.
					run.Do("click UI_Root/hud_ex/btn_setting", "wait 1", "click " + Popups + "popup_setting/column_setting_noti", "pause on");
					Assert.False(Armed(run));
					run.NoExceptions();
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", null);
				TimeZoneInfo.ClearCachedData();
			}
		}

		// J8: a finger drawn down the map (at no object) scrolls it up.
		[Fact]
		public void MapScrollsByADrag()
		{
			using (GameRun run = OnWorldMap())
			{
				Transform cam = run.Find("UI_Root/world_cam").transform;
				float y = cam.localPosition.y;
				run.Do("drag 360,900 360,300", "wait 1");
				Assert.True(cam.localPosition.y > y + 100f);
			}
		}

		// J27: a new player on a Japanese device gets the Japanese subtitle on the title and Japanese as the language.
		[Fact]
		public void JapaneseDeviceOpensInJapanese()
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Japanese");
			try
			{
				using (GameRun run = new GameRun())
				{
					run.TitleUp();
					Assert.Equal("obj_subtitle_jp", run.Find(Title.Replace("bottom/", "title/obj_subtitle")).GetComponent<SpriteRenderer>().sprite.name);
					Assert.Equal(eLanguageType.ja, Puzzle.Language.Language.Inst.Type);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
				Application.systemLanguage = SystemLanguage.English;
			}
		}
	}
}
