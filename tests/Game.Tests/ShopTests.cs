using System;
using System.Reflection;
using GameServer;
using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J20 buying crystals (billing stand-in, unpaid unless the test pays), J21 rainbow recharge timer and refill:
	// a player who has cleared stage 1 on the world map, driven by clicks on the HUD and the popups.
	public class ShopTests
	{
		const string Title = "UI_Root/cam/obj_title(Clone)/bottom/";
		const string Map = "UI_Root/cam/WorldMap(Clone)/";
		const string Hud = "UI_Root/hud_ex/RainbowCrystal/";
		const string Shop = "UI_Root/PopupManager/popup_getcrystal/";
		const string Recharge = "UI_Root/PopupManager/popup_rainbow/";

		static void PressPlay(GameRun run)
		{
			Assert.True(run.WaitFor(() => run.Active(Title + "guide_balloon") || run.Active(Title + "btn_play")));
			if (run.Active(Title + "guide_balloon"))
				run.Do("click " + Title + "guide_balloon");
			run.Do("click " + Title + "btn_play");
		}

		static bool Idle()
		{
			return GameObject.Find("GameServer").GetComponent<NewServer>().IsNotWork;
		}

		// As in WorldMapTests: a new guest clears stage 1, the app is reopened and Play goes to the world map.
		// The recharge popup's static button list, left over when an earlier run ended with that popup open, is
		// emptied as a fresh process would have it.
		static GameRun OnWorldMap()
		{
			EngineHost.LogStacks = true;
			((System.Collections.IList)typeof(RechargeRainbowPopup).GetField("btn_recharge_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			GameRun run = new GameRun();
			NewWorldManager.Self.Destroy();
			PressPlay(run);
			Assert.True(run.WaitFor(() => NewUserData.UserID != 0 && NewNetManager.Self.IsLogin && UiManager.Inst.hud_ != null && Idle()));
			NewUserData.UpdateStage(1, 1, 5000, 2, 30f);
			Assert.True(run.WaitFor(() => Idle()));
			run.Restart();
			NewWorldManager.Self.Destroy();
			PressPlay(run);
			Assert.True(run.WaitFor(() => GameManager.Scene == GameManager.eScene.kWorldMap && run.Active(Map + "Episode_1") && IABUIManager.IsInit && Idle()));
			run.Do("wait 1");
			return run;
		}

		static User ServerUser(GameRun run)
		{
			return run.Server.Service.FindUser(NewUserData.UserID);
		}

		static string Text(GameRun run, string path)
		{
			return run.Find(path).GetComponent<UILabel>().text;
		}

		static void NoExceptions(GameRun run)
		{
			Assert.True(run.Exceptions().Count == 0, string.Join("\n", run.Exceptions()));
		}

		// Opens the shop from the HUD and buys the first pack (20 crystals, "com...item.20").
		static void BuyFirstPack(GameRun run)
		{
			run.Do("click " + Hud + "top_crystal(Clone)/Button");
			Assert.True(run.WaitFor(() => run.Active(Shop + "view_scroll/Grid/CrystalBuySlot")));
			run.Do("wait 0.5");
			Assert.Equal("20", Text(run, Shop + "view_scroll/Grid/CrystalBuySlot/Label_amount"));
			// The price comes from the store's SKU details.
			Assert.Equal("$ 0.99", Text(run, Shop + "view_scroll/Grid/CrystalBuySlot/Label_price"));
			run.Do("click " + Shop + "view_scroll/Grid/CrystalBuySlot");
			Assert.True(run.WaitFor(() => !UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCrystal) && Idle()));
			run.Do("wait 1");
		}

		[Fact]
		public void UnpaidPurchaseLeavesCrystalsUnchanged()
		{
			using (GameRun run = OnWorldMap())
			{
				int crystals = NewUserData.Crystal;
				BuyFirstPack(run);
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCrystal));
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForCrystal));
				Assert.Contains(run.Log, l => l.StartsWith("GoogleIAB.purchaseProduct com.eldaza.puzzleheroes.item.20"));
				Assert.DoesNotContain(run.Log, l => l.Contains("BuyCrystaliMobile"));
				Assert.Equal(crystals, NewUserData.Crystal);
				Assert.Equal(crystals, ServerUser(run).Crystal);
				Assert.Equal(-1, PlayerPrefs.GetInt("SaveGiftFriendID", 0));
				NoExceptions(run);
			}
		}

		[Fact]
		public void TestPaidPurchaseRaisesCrystalsThroughTheServer()
		{
			using (GameRun run = OnWorldMap())
			{
				int crystals = NewUserData.Crystal;
				GoogleIAB.TestSetNextPurchaseSucceeds("GPA.0000-0000-0000-00001");
				BuyFirstPack(run);
				Assert.True(run.WaitFor(() => UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForCrystal)));
				Assert.Equal(crystals + 20, NewUserData.Crystal);
				Assert.Equal(crystals + 20, ServerUser(run).Crystal);
				Assert.Contains(run.Log, l => l.StartsWith("consumePurchaseSucceededEvent"));
				run.Do("click UI_Root/PopupManager/popup_purchasecrystal/btn_ok", "wait 1");
				Assert.False(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForCrystal));
				Assert.Equal(string.Format("{0:N0}", crystals + 20), Text(run, Hud + "top_crystal(Clone)/Label"));
				NoExceptions(run);
			}
		}

		[Fact]
		public void TimerAddsARainbowEachCoolTimeUpToTheMaximum()
		{
			using (GameRun run = OnWorldMap())
			{
				int cool = GameData.TableData.GetDefaultSetting(eDefaultSetting.kCoolTimeForRainbow);
				int max = GameData.TableData.GetDefaultSetting(eDefaultSetting.kMaxCountForRainbow);
				NewUserData.Rainbow = max - 2;
				// Five seconds short of a cool time: nothing yet. (The timer reads the wall clock, the waits are game time.)
				NewUserData.RainbowCoolTime = DateTime.Now.AddSeconds(-(cool - 5));
				run.Do("wait 1.5");
				Assert.Equal(max - 2, NewUserData.Rainbow);
				Assert.StartsWith("00:0", Text(run, Hud + "top_rainbow(Clone)/Label_time"));
				// A cool time has passed: one more, and the clock starts again.
				NewUserData.RainbowCoolTime = DateTime.Now.AddSeconds(-(cool + 1));
				run.Do("wait 1.5");
				Assert.Equal(max - 1, NewUserData.Rainbow);
				Assert.Equal((max - 1).ToString(), Text(run, Hud + "top_rainbow(Clone)/Label"));
				Assert.StartsWith(string.Format("{0:D2}:", (cool - 10) / 60), Text(run, Hud + "top_rainbow(Clone)/Label_time"));

				// Ten cool times away: it stops at the maximum.
				NewUserData.RainbowCoolTime = DateTime.Now.AddSeconds(-10 * cool);
				run.Do("wait 2");
				Assert.Equal(max, NewUserData.Rainbow);
				Assert.Equal("max", Text(run, Hud + "top_rainbow(Clone)/Label_time"));
				NoExceptions(run);
			}
		}

		[Fact]
		public void RainbowBoughtWithCrystals()
		{
			using (GameRun run = OnWorldMap())
			{
				NewUserData.Rainbow = 1;
				int crystals = NewUserData.Crystal;
				int serverRainbow = ServerUser(run).Rainbow;
				run.Do("click " + Hud + "top_rainbow(Clone)/Button", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kRechargeRainbow));
				Assert.Equal("1", Text(run, Recharge + "label_amount1"));
				Assert.Equal("3", Text(run, Recharge + "label_cost1"));
				run.Do("click " + Recharge + "btn_recharge1", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForRainbow));
				Assert.Equal(2, NewUserData.Rainbow);
				Assert.Equal(crystals - 3, NewUserData.Crystal);
				Assert.Equal(crystals - 3, ServerUser(run).Crystal);
				Assert.Equal(serverRainbow + 1, ServerUser(run).Rainbow);
				NoExceptions(run);
			}
		}

		[Fact]
		public void FullRainbowsAreNotBought()
		{
			using (GameRun run = OnWorldMap())
			{
				NewUserData.Rainbow = NewUserData.MaxRainbow;
				int crystals = NewUserData.Crystal;
				run.Do("click " + Hud + "top_rainbow(Clone)/Button", "wait 1", "click " + Recharge + "btn_recharge1", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kFullRainbow));
				Assert.Equal(crystals, NewUserData.Crystal);
				Assert.Equal(crystals, ServerUser(run).Crystal);
				NoExceptions(run);
			}
		}

		// Asking friends for rainbows while not signed in to Facebook offers the Facebook sign-in first.
		[Fact]
		public void AskFriendsWithoutFacebookOffersSignIn()
		{
			using (GameRun run = OnWorldMap())
			{
				NewUserData.Rainbow = 1;
				run.Do("click " + Hud + "top_rainbow(Clone)/Button", "wait 1", "click " + Recharge + "btn_ask", "wait 1");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kConnectFB));
				NoExceptions(run);
			}
		}

		// Too few crystals for the rainbows: the crystal shop opens instead and nothing is spent.
		[Fact]
		public void ShortOfCrystalsForRainbowsOpensTheShop()
		{
			using (GameRun run = OnWorldMap())
			{
				NewUserData.Rainbow = 1;
				NewUserData.Crystal = 2;
				ServerUser(run).Crystal = 2;
				run.Do("click " + Hud + "top_rainbow(Clone)/Button", "wait 1", "click " + Recharge + "btn_recharge1", "wait 3");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCrystal));
				Assert.Equal(1, NewUserData.Rainbow);
				Assert.Equal(2, NewUserData.Crystal);
				Assert.DoesNotContain(run.Log, l => l.Contains("BuyItem"));
				NoExceptions(run);
			}
		}
	}
}
