using UnityEngine;

using System.Collections.Generic;
using System;

using MatchThree;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.UI;

namespace Puzzle.Popup.GamePopup
{
	public class RechargeRainbowPopup : PopupObjectWithPrefabData
	{
		static private NGUI_Extend.NguiButton btn_close_ = null;
		static private List<NGUI_Extend.NguiGroupButton> btn_recharge_ = new List<NGUI_Extend.NguiGroupButton>();
		static private NGUI_Extend.NguiButton btn_ask_firends_ = null;

		private GameObject label_title_ob_ = null;
		private GameObject label_cost1_ = null;
		private GameObject label_cost2_ = null;
		private GameObject label_amount1_ = null;
		private GameObject label_amount2_ = null;
		private GameObject sprite_bg1_ = null;
		private GameObject sprite_bg2_ = null;

		private ModelProduct_Data.Data[] rainbow_product_list_ = null;
		private GameObject notifications_menu_ = null;

		private bool mOpenAskFriend = false;

		public static void Open(ModelProduct_Data.Data[] rainbow_product_list)
		{
			UniversalAnalytics.LogScreenView("레인보우 구매 팝업");
			PopupObject po = UiManager.Inst.popup_.Open(ePopup.kRechargeRainbow);
			RechargeRainbowPopup popup = po.gameObject.GetComponent<RechargeRainbowPopup>();
			popup.Init(rainbow_product_list);

			UiManager.Inst.hud_.SetRinbowCrystalOnDimm();
			UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(false);
			UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);

			popup.mOpenAskFriend = false;
		}

		public void Init(ModelProduct_Data.Data[] rainbow_product_list)
		{
			rainbow_product_list_ = rainbow_product_list;
		}

		private void Start()
		{
			res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj,
								      PopupObject.GetPopupPrefabPath(type_),
								      out Common.Res.result_);
			NGUI_Extend.NguiExtendUtils.ChangeUIDepth(res_, depth_);

			btn_close_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_close")),
								gameObject,
								"OnBtnMsgClose");

			btn_recharge_.Add(new NGUI_Extend.NguiGroupButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_recharge1")),
									  Language.ePopupScript.kRainbow,
									  gameObject,
									  "OnBtnMsgRecharge",
									  0));

			btn_recharge_.Add(new NGUI_Extend.NguiGroupButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_recharge2")),
									  Language.ePopupScript.kRainbows,
									  gameObject,
									  "OnBtnMsgRecharge",
									  1));

			btn_ask_firends_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_ask")),
								      Language.ePopupScript.kAskKeyFriends,
								      gameObject,
								      "OnBtnMsgAskFriends");

			label_title_ob_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_title"));
			label_cost1_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_cost1"));
			label_cost2_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_cost2"));
			label_amount1_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_amount1"));
			label_amount2_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_amount2"));

			sprite_bg1_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("sprite_bg1"));
			sprite_bg2_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("sprite_bg2"));

			UiManager.TextString(label_amount1_, rainbow_product_list_[0].amount_.ToString());
			UiManager.TextString(label_cost1_, rainbow_product_list_[0].crystal_price_.ToString());

			UiManager.TextString(label_amount2_, rainbow_product_list_[1].amount_.ToString());
			UiManager.TextString(label_cost2_, rainbow_product_list_[1].crystal_price_.ToString());

			Title();

			InitPosAndLayer();

			In(0.0f);
		}

		private void Title()
		{
			if (NewUserData.IsHaveRainbow(1)) {
				sprite_bg1_.SetActive(false);
				Language.ScriptManager.Inst.WriteTextWithScriptID(label_title_ob_, Language.ePopupScript.kGetMoreRainbowTitle);
			}
			else {
				sprite_bg2_.SetActive(false);
				Language.ScriptManager.Inst.WriteTextWithScriptID(label_title_ob_, Language.ePopupScript.kOutOfRainbowTitle);
			}
		}

		public void OnBtnMsgClose()
		{
			if (NewStageInPopup.wait_recharge_rainbow_) {
				NewStageInPopup.Reopen();
			}

			if (UiManager.Inst.popup_.GetLastPopupType() != type_)
				return;

			SoundManager.Inst.Play(eSndEfm.kClosePopup);

			Close();

            if (FB.IsLoggedIn == true && NewUserData.Rainbow == 0 && mOpenAskFriend == false)
			{
				NewRequestToFriendPopup.Open(eSelectFriendType.kRequestRainbow, null);
			}
			else
			{
				PopupManager.Instance.ShiftAll(eDir.kRight);
			}
		}

		private void Close()
		{
			UniversalAnalytics.LogEvent("레인보우 구매", "레인보우 구매", "구매안함");
			// 무조건 닫힘
			PopupManager.Close(this);

			if (UiManager.Inst.popup_.IsOpen(ePopup.kStageInfo) == true)
			{
				if(null != NewStageInPopup.Self)
				{NewStageInPopup.Self.EnabledAllButton(true);}
				UiManager.Inst.hud_.PutBackRinbowCrystal();
			}

			UiManager.Inst.hud_.RainbowUI.DeleySetBuyBtnEnable();
			UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();
		}

		static private void OnPaymentResultFB(FBResult result)
		{
			WaitResponsePopup.Close();

			if (string.IsNullOrEmpty(result.Error))
			{
				Debug.LogWarning("result.Text : " + result.Text + "\n");
				if (result.Text.Contains("1383010") == false)
				{
					BuyingCompleted();
				}
				else
				{
					UiManager.Inst.popup_.CloseAll();
				}
			}
			else
			{
				Debug.LogWarning("result.Error : " + result.Error + "\n");

				InternetBadConnectionPopup.Open(null, true);
				ExceptionHandler.Self.HandleLog(result.Error, string.Empty, -40000, "OnInvitableFirends");
			}
		}

		static private void AndroidPay()
		{
#if UNITY_ANDROID
			IABUIManager iab_manager = IABUIManager.Get();
			if(iab_manager.CanMakePayments() == true)
			{
				iab_manager.PurchaseProduct(12, -1);
			}
			else
			{
				WaitResponsePopup.Close();
			}
#endif
		}

		static public void BuyingCompleted()
		{
			BuyingCompletedForCrystalPopup.Open(0, "VIP1", string.Empty);

			NewUserData.SetAssets(10, NewUserData.Crystal);
		}

		static private void BtnEnable(bool enable)
		{
			for (int i = 0; i < btn_recharge_.Count; ++i)
			{
				btn_recharge_[i].go_.collider.enabled = enable;
			}

			if (null != btn_close_)
			{
				btn_close_.go_.collider.enabled = enable;
			}

			if (null != btn_ask_firends_)
			{
				btn_ask_firends_.go_.collider.enabled = enable;
			}
		}

		private void OnBtnMsgRecharge(int id)
		{
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

			int before_rainbow = NewUserData.Rainbow;

			if (before_rainbow >= NewUserData.MaxRainbow)
			{
				PopupManager.Instance.ShiftAll(eDir.kLeft);
				PopupManager.Instance.Open(ePopup.kFullRainbow);
				return;
			}

			if (NewNetManager.Self.IsLogin == false)
			{
				UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();
				UiManager.Inst.hud_.RainbowUI.DeleySetBuyBtnEnable();

				InternetBadConnectionPopup.Open(null, true);
				return;
			}

			BtnEnable(false);

			UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);
			WaitResponsePopup.Open(0.0f);

			NewNetManager.Self.InternetConnection(delegate(bool connect)
			{
				BtnEnable(true);

				if (connect == false)
				{
					UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();
					UiManager.Inst.hud_.RainbowUI.DeleySetBuyBtnEnable();
					WaitResponsePopup.Close();
					InternetBadConnectionPopup.Open(null, true);
					return;
				}

				int price_crystal = rainbow_product_list_[id].crystal_price_;
				int amount = rainbow_product_list_[id].amount_;

				if (NewUserData.IsHaveCrystal(price_crystal) == true)
				{

					UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, -price_crystal);
					UiManager.Inst.hud_.AnimateRainbowValue(amount);
					
					NewUserData.DecreaseCrystal(price_crystal);
					NewUserData.IncreaseRainbow(amount);

					ModelProduct_Data.Data[] pd = Model.GameData.TableData.GetProducts(eProductType.kRainbowMobile);
					NewNetManager.Self.BuyItem(pd[id].id_, null);
					UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();

					Close();

					WaitResponsePopup.Close();
					BuyingCompletedForRainbowPopup.Open(amount);
				}
				else
				{
					PopupManager.Instance.ShiftAll(eDir.kLeft);
					BuyingCrystalPopup.Open(ePopup.kNone, () =>
					{
						UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();
						UiManager.Inst.hud_.PutBackRinbowCrystal();
					});
				}
			});
		}

		private void OnBtnMsgAskFriends()
		{
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

			mOpenAskFriend = true;

			if (NewNetManager.Self.IsInspect == true || NewNetManager.Self.IsLogin==false)
			{
				UiManager.Inst.popup_.CloseAll();
				InternetBadConnectionPopup.Open(() =>
				{
					UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(true);
					UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(true);
				}
				, true);
			}else		
			{
				BtnEnable(false);
				RequestRainbowToFriends();
			}
		}

		static public void RequestRainbowToFriends(int openStagePopNum = 0)
		{
			NewStageInPopup.wait_recharge_rainbow_ = false;

			UiManager.Inst.popup_.ShiftAll(eDir.kLeft);

			if (FB.IsLoggedIn)
			{
				NewRequestToFriendPopup.Open(eSelectFriendType.kRequestRainbow, () =>
				{
					if (openStagePopNum == 0)
					{
						BtnEnable(true);
					}
				}, openStagePopNum);
			}
			else
			{
				ConnectFB.Open(() =>
				{
					BtnEnable(true);
				});
			}
		}

		public override void Release()
		{
			btn_close_ = null;
			btn_ask_firends_ = null;
			btn_recharge_.Clear();
			
			base.Release();
		}
	}
}
