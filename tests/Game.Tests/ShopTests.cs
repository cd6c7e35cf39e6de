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

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// J20 buying crystals (billing stand-in, unpaid unless the test pays), J21 rainbow recharge timer and refill:
	// a player who has cleared stage 1 on the world map, driven by clicks on the HUD and the popups.
	public class ShopTests
	{
		const string Hud = "UI_Root/hud_ex/RainbowCrystal/";
		const string Shop = "UI_Root/PopupManager/popup_getcrystal/";
		const string Recharge = "UI_Root/PopupManager/popup_rainbow/";

		// As in WorldMapTests: a new guest clears stage 1, the app is reopened and Play goes to the world map, once its
		// billing is set up and the server calls are done.
		static GameRun OnWorldMap()
		{
			return GameRun.OnWorldMap(null, () => IABUIManager.IsInit && Idle(), 1, 1);
		}

		static User ServerUser(GameRun run)
		{
			return run.Server.Service.FindUser(NewUserData.UserID);
		}

		// Opens the shop from the HUD and buys the first pack (20 crystals, "com...item.20").
		static void BuyFirstPack(GameRun run)
		{
			run.Do("click " + Hud + "top_crystal(Clone)/Button");
			Assert.True(run.WaitFor(() => run.Active(Shop + "view_scroll/Grid/CrystalBuySlot")));
			run.Do("wait 0.5");
			Assert.Equal("20", run.Text(Shop + "view_scroll/Grid/CrystalBuySlot/Label_amount"));
			// The price comes from the store's SKU details.
			Assert.Equal("$ 0.99", run.Text(Shop + "view_scroll/Grid/CrystalBuySlot/Label_price"));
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
				run.NoExceptions();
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
				Assert.Equal(string.Format("{0:N0}", crystals + 20), run.Text(Hud + "top_crystal(Clone)/Label"));
				run.NoExceptions();
			}
		}

		// Each pack after the first shows its bonus over the first pack's rate at the store's prices, rising with the pack.
		[Fact]
		public void PackBonusesRise()
		{
			using (GameRun run = OnWorldMap())
			{
				run.Do("click " + Hud + "top_crystal(Clone)/Button");
				Assert.True(run.WaitFor(() => run.Active(Shop + "view_scroll/Grid/CrystalBuySlot[6]/icon_bonus")));
				string[] bonus = { "+10%", "+20%", "+25%", "+30%", "+40%" };
				for (int i = 0; i < bonus.Length; i++)
					Assert.Equal(bonus[i], run.Text(Shop + "view_scroll/Grid/CrystalBuySlot[" + (i + 2) + "]/icon_bonus/Label"));
				run.NoExceptions();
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
				Assert.StartsWith("00:0", run.Text(Hud + "top_rainbow(Clone)/Label_time"));
				// A cool time has passed: one more, and the clock starts again.
				NewUserData.RainbowCoolTime = DateTime.Now.AddSeconds(-(cool + 1));
				run.Do("wait 1.5");
				Assert.Equal(max - 1, NewUserData.Rainbow);
				Assert.Equal((max - 1).ToString(), run.Text(Hud + "top_rainbow(Clone)/Label"));
				Assert.StartsWith(string.Format("{0:D2}:", (cool - 10) / 60), run.Text(Hud + "top_rainbow(Clone)/Label_time"));

				// Ten cool times away: it stops at the maximum.
				NewUserData.RainbowCoolTime = DateTime.Now.AddSeconds(-10 * cool);
				run.Do("wait 2");
				Assert.Equal(max, NewUserData.Rainbow);
				Assert.Equal("max", run.Text(Hud + "top_rainbow(Clone)/Label_time"));
				run.NoExceptions();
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
				Assert.Equal("1", run.Text(Recharge + "label_amount1"));
				Assert.Equal("3", run.Text(Recharge + "label_cost1"));
				run.Do("click " + Recharge + "btn_recharge1", "wait 2");
				Assert.True(UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForRainbow));
				Assert.Equal(2, NewUserData.Rainbow);
				Assert.Equal(crystals - 3, NewUserData.Crystal);
				Assert.Equal(crystals - 3, ServerUser(run).Crystal);
				Assert.Equal(serverRainbow + 1, ServerUser(run).Rainbow);
				run.NoExceptions();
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
				run.NoExceptions();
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
				run.NoExceptions();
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
				run.NoExceptions();
			}
		}
	}
}
