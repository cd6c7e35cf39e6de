using System;
using GameServer;
using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J19 hero level-up and equipment class: the world map HUD's hero button, the level bar's buy-now and view-all,
	// and the max-level reward of the stage clear.
	public class HeroTests
	{
		const string Heroes = "UI_Root/PopupManager/popup_heroes_new/";

		static User Me(GameRun run)
		{
			return run.Server.Service.Users[NewUserData.UserID];
		}

		// A new guest plays, stages 1-1 .. 1-last are cleared with 2 stars each through the game's own update and
		// synced, the server's record is set as the test needs, then the app is reopened and Play goes to the world map.
		static GameRun OnWorldMap(int last, Action<User> onServer)
		{
			int[] cleared = new int[2 * last];
			for (int i = 1; i <= last; i++) { cleared[2 * i - 2] = 1; cleared[2 * i - 1] = i; }
			return GameRun.OnWorldMap(u => { Assert.Equal(last, u.Stages.Count); onServer(u); }, Idle, cleared);
		}

		// The hero's name in the current language (Puzzle.Language.HeroScript is internal to the game).
		static string Name(eHeroType hero)
		{
			return (string)typeof(NewUserData).Assembly.GetType("Puzzle.Language.HeroScript").GetMethod("GetHeroName").Invoke(null, new object[] { hero });
		}

		// The one active child of a level icon group names the level it shows.
		static string Level(GameRun run, string path)
		{
			for (int i = 1; i <= 5; i++)
				if (run.Active(path + "/" + i)) return i.ToString();
			return "none";
		}

		[Fact]
		public void LevelAndClassComeFromTheStarCount()
		{
			using (GameRun run = OnWorldMap(16, u => { }))
			{
				// 32 stars: every hero unlocked (the last at 18), red's class 2 needs 40.
				Assert.Equal(1, EquipmentStats.GetEquipClassForStarCount(eHeroType.kRed, 39));
				Assert.Equal(2, EquipmentStats.GetEquipClassForStarCount(eHeroType.kRed, 40));
				Assert.Equal(0, EquipmentStats.GetEquipClassForStarCount(eHeroType.kViolet, 17));
				Assert.Equal(EquipmentStats.GetMaxEquipClass(), EquipmentStats.GetEquipClassForStarCount(eHeroType.kRed, 5000));
				// The next upgrade is the nearest requirement above the stars, whichever hero it is.
				Assert.Equal(eHeroType.kOrange, EquipmentStats.GetHeroToUpgradbleEquip(2));
				Assert.Equal(eHeroType.kRed, EquipmentStats.GetHeroToUpgradbleEquip(32));
				Assert.Equal(6, NewHeroes.GetHeroCount());

				run.Do("click UI_Root/hud_ex/btn_hero", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kHeroes));
				Assert.Equal("1", Level(run, Heroes + "btn_tab_group/btn_tab1/level"));
				Assert.Equal("1", Level(run, Heroes + "btn_tab_group/btn_tab6/level"));
				Assert.Equal("cha_purple_0", run.Find(Heroes + "btn_tab_group/btn_tab6/character").GetComponent<UISprite>().spriteName);
				Assert.Equal("32", run.Text(Heroes + "obj_lvgauge/gauge/mystars/amount"));
				Assert.Equal("40", run.Text(Heroes + "obj_lvgauge/stars_next/amount"));
				Assert.Equal("2", Level(run, Heroes + "obj_lvgauge/thumb_next/level"));

				// The arrows and the profile pick the hero shown on the bar (yellow first); the profile opens closed, so
				// the arrows work at once.
				Assert.False(run.Active(Heroes + "profile"));
				run.Do("click " + Heroes + "btn_left", "wait 1");
				Assert.Equal(Name(eHeroType.kOrange), run.Text(Heroes + "bar/Label_name"));
				run.Do("click " + Heroes + "btn_right", "wait 1");
				Assert.Equal(Name(eHeroType.kYellow), run.Text(Heroes + "bar/Label_name"));
				run.Do("click " + Heroes + "btn_left", "click " + Heroes + "btn_left", "wait 1");
				Assert.Equal(Name(eHeroType.kRed), run.Text(Heroes + "bar/Label_name"));
				Assert.False(run.Active(Heroes + "btn_left"));
				run.Do("click " + Heroes + "bar/btn_profile", "wait 1");
				Assert.True(run.Active(Heroes + "profile"));
				run.Do("click " + Heroes + "profile/btn_close", "wait 1");
				Assert.False(run.Active(Heroes + "profile"));

				// View all: the road map lists every class of every hero with its stars.
				run.Do("click " + Heroes + "obj_lvgauge/btn_viewall", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kRoadMap));
				Assert.True(run.Active("UI_Root/PopupManager/popup_levelup/scroll_view/item6"));
				Assert.Equal("40", run.Text("UI_Root/PopupManager/popup_levelup/scroll_view/item6/stars/amount"));
				run.NoExceptions();
			}
		}

		// The Skill head opens the skill rows (the violet hero's value is its first one, as its label); another tab
		// keeps them open for its hero.
		[Fact]
		public void SkillHeadOpensTheSkillRowsThatFollowTheTabs()
		{
			using (GameRun run = OnWorldMap(16, u => { }))
			{
				run.Do("click UI_Root/hud_ex/btn_hero", "wait 2", "click " + Heroes + "btn_tab_group/btn_tab6", "wait 1",
					"click " + Heroes + "statbox/line1/head", "wait 1");
				Assert.True(run.Active(Heroes + "statbox/statbox_detail/skill/purple"));
				Assert.Equal("+2", run.Text(Heroes + "statbox/statbox_detail/skill/purple/1/value"));
				run.Do("click " + Heroes + "btn_tab_group/btn_tab5", "wait 1");
				Assert.True(run.Active(Heroes + "statbox/statbox_detail/skill/blue"));
				run.NoExceptions();
			}
		}

		[Fact]
		public void BuyingALevelSpendsTheCrystalsAndRaisesTheLevel()
		{
			using (GameRun run = OnWorldMap(16, u => u.Crystal = 1000))
			{
				Assert.Equal(1000, NewUserData.Crystal);
				run.Do("click UI_Root/hud_ex/btn_hero", "wait 2", "click " + Heroes + "obj_lvgauge/btn_getnow", "wait 1");
				// 8 stars short of red's class 2, at 20 crystals each.
				Assert.Equal("160", run.Text(Heroes + "popup_levelupconfirm/btn_buy/Label_cost"));
				Assert.Equal("2", Level(run, Heroes + "popup_levelupconfirm/bar/level"));
				run.Do("click " + Heroes + "popup_levelupconfirm/btn_buy");
				Assert.True(run.WaitFor(() => NewUserData.GetStarCountForHeroLv() == 40 && Idle()));
				Assert.Equal(840, Me(run).Crystal);
				Assert.Equal(840, NewUserData.Crystal);
				Assert.Equal(40, Me(run).UpgradeStar);
				run.Do("wait 6");
				Assert.Equal(Name(eHeroType.kRed), run.Text(Heroes + "bar/Label_name"));
				Assert.Equal("2", Level(run, Heroes + "bar/level"));
				Assert.Equal("60", run.Text(Heroes + "obj_lvgauge/stars_next/amount"));
				run.NoExceptions();
			}
		}

		// The client thinks it has the crystals but the server's record has fewer: the server refuses and nothing is
		// spent or raised.
		[Fact]
		public void RefusedPurchaseSpendsNothing()
		{
			using (GameRun run = OnWorldMap(16, u => u.Crystal = 1000))
			{
				Me(run).Crystal = 100;
				run.Do("click UI_Root/hud_ex/btn_hero", "wait 2", "click " + Heroes + "obj_lvgauge/btn_getnow", "wait 1",
					"click " + Heroes + "popup_levelupconfirm/btn_buy", "wait 3");
				Assert.True(run.WaitFor(() => Idle()));
				Assert.Equal(1000, NewUserData.Crystal);
				Assert.Equal(32, NewUserData.GetStarCountForHeroLv());
				Assert.Equal(100, Me(run).Crystal);
				Assert.Equal(0, Me(run).UpgradeStar);
			}
		}

		// A player at max level clears stage 1-17 by play (its monster weakened, so the next match beats it): the level
		// bar counts the new stars up and, past its goal, asks the server for the max-level reward; asking again for the
		// same count grants nothing. The same play again (the same board) earns no new star: the bar shows the next goal
		// and asks for nothing.
		[Fact]
		public void MaxLevelRewardIsGrantedOnce()
		{
			using (GameRun run = OnWorldMap(16, u => u.UpgradeStar = 858))
			{
				Assert.Equal(EquipmentStats.GetMaxEquipClass(), EquipmentStats.GetEquipClassForStarCount(eHeroType.kViolet, NewUserData.GetStarCountForHeroLv()));
				int crystal = NewUserData.Crystal;
				NewUserData.Rainbow = NewUserData.MaxRainbow;
				Func<int> asked = () => { lock (run.Log) return run.Log.FindAll(l => l == "Send Protocol : RequestMaxLevelReward").Count; };
				Action play = () =>
				{
					StartFromMap(run, 17);
					StageEndTests.WeakenMonsters();
					MissionTests.DragLowest(run);
					Assert.True(run.WaitFor(() => run.Active(Popups + "popup_stageclear/obj_lvgauge/lvupend"), 30f));
				};
				play();
				Assert.True(run.WaitFor(() => Me(run).MaxLevelRewardStar > 0 && Idle()));
				run.Do("wait 8");
				// The reward's 10 crystals (the stage's own reward may come with them), the same on both sides.
				int granted = Me(run).Crystal;
				Assert.True(granted >= crystal + 10);
				Assert.Equal(granted, NewUserData.Crystal);
				// Asking again for the same star count: the server refuses, so the bar's callback gets no list (any list
				// would count as granted) and nothing is added.
				object answer = "none";
				NewNetManager.Self.RequestMaxLevelReward(p => answer = p, Me(run).MaxLevelRewardStar);
				Assert.True(run.WaitFor(() => !"none".Equals(answer)));
				Assert.Null(answer);
				Assert.Equal(granted, Me(run).Crystal);
				Assert.Equal(granted, NewUserData.Crystal);
				int before = asked();
				run.Do("click " + Popups + "popup_stageclear/btn_continue", "wait 6", "click " + Popups + "popup_stagein/btn_quit", "wait 2");
				play();
				run.Do("wait 8");
				Assert.Equal((Me(run).MaxLevelRewardStar + 1).ToString(), run.Text(Popups + "popup_stageclear/obj_lvgauge/stars_next/amount"));
				Assert.Equal(before, asked());
				Assert.Equal(granted, Me(run).Crystal);
				run.NoExceptions();
			}
		}
	}
}
