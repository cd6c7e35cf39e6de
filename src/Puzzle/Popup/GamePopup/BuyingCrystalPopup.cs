/*
 * Shows the crystal shop popup and builds one purchase button per product from the in-app data,
 * but opens only once the player is logged in and store billing is initialised. Open hands off to
 * the WaitLogin or ConnectToStore coroutines, which poll every two seconds and call Open again
 * when ready, or show a connection error after about thirty seconds. Start fills the scroll grid
 * with slots; GetSlotGO works out each slot's bonus against the first product's price. A buy or
 * gift tap closes the popup and reaches SetPay, which stores the product, buying type, request id
 * and starting crystal count in static fields. OnGiftCrystal and OnPaymentResult read those fields
 * later, so SetPay must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NGUI_Extend;
using GOTracker;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Social;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
	public class BuyingCrystalPopup : PopupObjectWithPrefabData
	{
		private NguiButton btn_close_;

		/// <summary>
		/// One button per shown slot, in slot order; the id passed to the handlers is the position
		/// here, and Start destroys and clears them all when it has to rebuild.
		/// </summary>
		private List<NguiGroupButton> btn_buy_crystal_ = new List<NguiGroupButton>();

		/// <summary>
		/// Last list passed to MakeBuyList; its first entry is the price baseline for every slot's
		/// bonus, and the gift handler indexes it by button id.
		/// </summary>
		private ModelInAppPurchase_Data.Data[] inapp_list_;

		private GameObject scroll_view_;

		private PrefabModel slot_prefab_info_;

		/// <summary>
		/// Index of the first entry whose id_ tens digit maps to self purchase; keeps its earlier
		/// value when no entry matches.
		/// </summary>
		private int start_buy_idx_;

		private int start_gift_idx_;

		/// <summary>
		/// Run by Close after the popup is removed, and handed to the error popup when the
		/// connection check in Start fails.
		/// </summary>
		private Action mCallback;

		private bool first = true;

		private bool closed_;

		/// <summary>
		/// Set by GetSlotGO once a slot's bonus is not above the largest seen so far; Start then
		/// hides the bonus parts of every slot.
		/// </summary>
		private bool is_hide_bonus_;

		/// <summary>
		/// Largest bonus percent seen while building slots; 0 means none recorded yet, and Start
		/// resets it before a rebuild.
		/// </summary>
		private int max_bonus_;

		/// <summary>
		/// Reset to false by each Open; OnBtnMsgClose reads it to pick the analytics label.
		/// </summary>
		public static bool is_worldmap_open_ = false;

		/// <summary>
		/// Product chosen by the last buy or gift tap; static because OnGiftCrystal and
		/// OnPaymentResult run after this popup instance is closed.
		/// </summary>
		private static eIAP iap_type_;

		private static eIAPBuyingType buying_type_;

		/// <summary>
		/// Built in SetPay as user id, friend id and server time joined by underscores, e.g.
		/// 123_-1_5000 for a self purchase.
		/// </summary>
		private static string request_id_;

		/// <summary>
		/// Crystal count captured before a payment starts and handed to the result checker.
		/// </summary>
		private static int start_crystal_count_;

		public delegate void CallBackGiftFriend(int friend_id);

		/// <summary>
		/// Polls the login flag every two seconds; time reaches 32 on the sixteenth poll, which
		/// passes the 30 limit, so the wait lasts about 32 seconds. On success it calls Open again,
		/// which then goes on to check the store.
		/// </summary>
		private static IEnumerator WaitLogin(ePopup before_pop, Action closeCallback)
		{
			WaitResponsePopup.Open(0f);
			NewNetManager.Self.ResetLoginWaitTime();
			float time = 0f;
			while (true)
			{
				yield return new WaitForSeconds(2f);
				if (NewNetManager.Self.IsLogin)
				{
					break;
				}
				time += 2f;
				if (time > 30f)
				{
					break;
				}
			}
			// The error popup depends on what lies underneath: with the stage info popup open,
			// closing the error leaves the stage popup and re-enables the crystal HUD button
			// instead of running closeCallback.
			if (!NewNetManager.Self.IsLogin)
			{
				WaitResponsePopup.Close();
				if (PopupManager.Instance.IsOpen(ePopup.kHeroes) || GameManager.Scene == GameManager.eScene.kMatch3)
				{
					InternetBadConnectionPopup.Open(closeCallback, false);
				}
				else if (PopupManager.Instance.IsOpen(ePopup.kStageInfo))
				{
					InternetBadConnectionPopup.Open(delegate
					{
						if (NewStageInPopup.Self != null)
						{
							NewStageInPopup.Self.Out();
						}
						UiManager.Inst.hud_.CrystalUI.SetBTEnable(true);
					}, false);
				}
				else
				{
					InternetBadConnectionPopup.Open(closeCallback, true);
				}
			}
			else
			{
				Open(before_pop, closeCallback);
			}
		}

		/// <summary>
		/// Same polling as WaitLogin, but on store initialisation; on timeout it starts another
		/// Init or inventory query before showing the error, so a later Open may find the store
		/// ready.
		/// </summary>
		private static IEnumerator ConnectToStore(ePopup before_pop, Action closeCallback)
		{
			WaitResponsePopup.Open(0f);
			float time = 0f;
			while (true)
			{
				yield return new WaitForSeconds(2f);
				if (IABUIManager.IsInit)
				{
					break;
				}
				time += 2f;
				if (time > 30f)
				{
					break;
				}
			}
			if (IABUIManager.Get() == null || !IABUIManager.IsInit)
			{
				if (!IABUIManager.billingNotSupported_)
				{
					IABUIManager.Get().Init();
				}
				else
				{
					IABUIManager.Get().QueryInventory();
				}
				WaitResponsePopup.Close();
				if (PopupManager.Instance.IsOpen(ePopup.kHeroes) || GameManager.Scene == GameManager.eScene.kMatch3)
				{
					InternetBadConnectionPopup.Open(closeCallback, false);
				}
				else if (PopupManager.Instance.IsOpen(ePopup.kStageInfo))
				{
					InternetBadConnectionPopup.Open(delegate
					{
						if (NewStageInPopup.Self != null)
						{
							NewStageInPopup.Self.Out();
						}
						UiManager.Inst.hud_.CrystalUI.SetBTEnable(true);
					}, false);
				}
				else
				{
					InternetBadConnectionPopup.Open(closeCallback, true);
				}
			}
			else
			{
				Open(before_pop, closeCallback);
			}
		}

		/// <summary>
		/// Each missing precondition hands off to a coroutine that calls back here, so the popup
		/// opens only once login and store are both ready; a call while it is already open does
		/// nothing.
		/// </summary>
		public static void Open(ePopup before_pop, Action closeCallback = null)
		{
			if (!NewNetManager.Self.IsLogin)
			{
				GameManager.Inst.StartCoroutine(BuyingCrystalPopup.WaitLogin(before_pop, closeCallback));
			}
			else if (IABUIManager.Get() == null || !IABUIManager.IsInit)
			{
				// Init runs only when billing was not flagged unsupported; otherwise a fresh
				// inventory query is requested.
				if (!IABUIManager.billingNotSupported_)
				{
					IABUIManager.Get().Init();
				}
				else
				{
					IABUIManager.Get().QueryInventory();
				}
				GameManager.Inst.StartCoroutine(BuyingCrystalPopup.ConnectToStore(before_pop, closeCallback));
			}
			else
			{
				if (PopupManager.Instance.IsOpen(ePopup.kBuyingCrystal))
				{
					return;
				}
				is_worldmap_open_ = false;
				UniversalAnalytics.LogScreenView("크리스탈 구매 팝업");
				PopupObject popupObject = UiManager.Inst.popup_.Open(ePopup.kBuyingCrystal);
				BuyingCrystalPopup component = popupObject.gameObject.GetComponent<BuyingCrystalPopup>();
				// Kept on the instance so Close can run it.
				component.mCallback = closeCallback;
			}
		}

		/// <summary>
		/// Records the list and finds the first self and first gift entry by the tens digit of id_,
		/// e.g. id 1215 gives 15 / 10 = 1, cast to the buying type.
		/// </summary>
		public void MakeBuyList(ModelInAppPurchase_Data.Data[] inapp_list)
		{
			inapp_list_ = inapp_list;
			int index = 0;
			bool foundSelf = false;
			bool foundGift = false;
			foreach (ModelInAppPurchase_Data.Data data in inapp_list)
			{
				eIAPBuyingType eIAPBuyingType = (eIAPBuyingType)(data.id_ % 100 / 10);
				if (eIAPBuyingType == eIAPBuyingType.kSelf && !foundSelf)
				{
					start_buy_idx_ = index;
					foundSelf = true;
				}
				else if (eIAPBuyingType == eIAPBuyingType.kGift && !foundGift)
				{
					start_gift_idx_ = index;
					foundGift = true;
				}
				index++;
			}
			slot_prefab_info_ = PrefabModel.LoadForFile("btn_buy");
		}

		/// <summary>
		/// Builds the popup view and fills the grid after an asynchronous connection check; if the
		/// check fails, the popup closes and a connection error takes its place.
		/// </summary>
		private void Start()
		{
			WaitResponsePopup.Close();
			closed_ = false;
			is_hide_bonus_ = false;
			NewNetManager.Self.LoadAssetState(null);
			NewNetManager.Self.UpdateRainbowState();
			if (!closed_)
			{
				res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kGetCrystalTitle);
				scroll_view_ = Common.GO.GetChild(res_, base.PrefabInfo.GetValue("view_scroll")).transform.FindChild("Grid").gameObject;
				InitPosAndLayer();
				WaitResponsePopup.Open();
				// Prices with more than one dot have every dot turned into a comma, e.g. 1.200.000
				// becomes 1,200,000; a price with a single dot is left as it is.
				for (int i = 0; i < NewDataManager.InAppPurchaseData.datas.Count; i++)
				{
					string price = NewDataManager.InAppPurchaseData.datas[i].cash_price_;
					int dotCount = 0;
					for (int j = 0; j < price.Length; j++)
					{
						if (price[j] == '.')
						{
							dotCount++;
						}
					}
					if (dotCount > 1)
					{
						NewDataManager.InAppPurchaseData.datas[i].cash_price_ = price.Replace('.', ',');
					}
				}
				In();
				UIPanel component = res_.GetComponent<UIPanel>();
				// The panel depth drops to 1 while the heroes popup is open.
				component.depth = ((!PopupManager.Instance.IsOpen(ePopup.kHeroes)) ? component.depth : 1);
				NewNetManager.Self.InternetConnection(delegate(bool connect)
				{
					// The callback may arrive after the popup was destroyed, in which case nothing
					// is touched.
					if (!(base.gameObject == null) && !(res_ == null))
					{
						btn_close_ = new NguiButton(Common.GO.GetChild(res_, base.PrefabInfo.GetValue("btn_close")), base.gameObject, "OnBtnMsgClose");
						btn_close_.ChangeFunc("OnBtnMsgClose");
						WaitResponsePopup.Close();
						if (connect)
						{
							bool rebuild = true;
							// Loops until every slot builds. A slot whose price fails to parse
							// makes the live data reset to the stored originals with a fixed
							// currency sign, removes the buttons built so far, and starts another
							// pass.
							while (rebuild)
							{
								rebuild = false;
								ModelInAppPurchase_Data.Data[] iAP = GameData.TableData.GetIAP();
								MakeBuyList(iAP);
								UiManager.Inst.hud_.SetRinbowCrystalOnDimm();
								int slotIndex = 0;
								foreach (ModelInAppPurchase_Data.Data data in inapp_list_)
								{
									// Here the hundreds digit of id_ picks the buying type, e.g.
									// id 1215 gives 215 / 100 = 2; gift entries get no slot.
									eIAPBuyingType iAPBuyingType = (eIAPBuyingType)(data.id_ % 1000 / 100);
									if (iAPBuyingType == eIAPBuyingType.kGift)
									{
										continue;
									}
									GameObject slotGO = GetSlotGO(data, slotIndex, inapp_list_[0], iAPBuyingType);
									if (slotGO == null)
									{
										max_bonus_ = 0;
										NewDataManager.InAppPurchaseData.datas.Clear();
										// Copies each stored original entry into a new object, so
										// the live list never holds the original objects.
										for (int k = 0; k < GameManager.Inst.ori_ModelInAppPurchase_Datas.Count; k++)
										{
											ModelInAppPurchase_Data.Data data2 = GameManager.Inst.ori_ModelInAppPurchase_Datas[k];
											ModelInAppPurchase_Data.Data data3 = new ModelInAppPurchase_Data.Data();
											data3.id_ = data2.id_;
											data3.amount_ = data2.amount_;
											data3.cash_price_ = data2.cash_price_;
											data3.platform_id_ = data2.platform_id_;
											data3.caption_ = data2.caption_;
											NewDataManager.InAppPurchaseData.datas.Add(data3);
										}
										IapSettings.Inst.PriceCurrencyCode = "＄";
										rebuild = true;
										for (int l = 0; l < btn_buy_crystal_.Count; l++)
										{
											UnityEngine.Object.DestroyImmediate(btn_buy_crystal_[l].go_);
										}
										btn_buy_crystal_.Clear();
										break;
									}
									slotGO.transform.parent = scroll_view_.transform;
									slotGO.transform.transform.localScale = Vector3.one;
									// Slots step 113 units down from y 221: slot 0 sits at 221 and
									// slot 2 at -5.
									slotGO.transform.transform.localPosition = new Vector3(0f, 221 + slotIndex * -113, 0f);
									// slotIndex is passed before it increments, so the handler id
									// equals the slot's position in btn_buy_crystal_.
									btn_buy_crystal_.Add(new NguiGroupButton(slotGO, base.gameObject, (iAPBuyingType == eIAPBuyingType.kSelf) ? "OnBtnMsgBuy" : "OnBtnMsgGift", slotIndex++));
								}
							}
							// The last slot shows the value tag and not the popular tag.
							Common.GO.GetChild(btn_buy_crystal_[btn_buy_crystal_.Count - 1].go_, "icon_popular").SetActive(false);
							GameObject child = Common.GO.GetChild(btn_buy_crystal_[btn_buy_crystal_.Count - 1].go_, "icon_value");
							ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(child, "Label"), 200102);
							child.SetActive(true);
							// The tag table is keyed by 2900000 plus the language type; its value_
							// is a 1-based slot number, so value 3 marks the third button as
							// popular and hides that button's value tag.
							int id = (int)(2900000 + Language.Language.Inst.Type);
							ModelInAppPurchaseTag_Data.Data dataPost = NewDataManager.InAppPurchaseTagData.Get(id);
							if (dataPost != null)
							{
								GameObject child2 = Common.GO.GetChild(btn_buy_crystal_[dataPost.value_ - 1].go_, "icon_popular");
								ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(child2, "Label"), 200101);
								child2.SetActive(true);
								Common.GO.GetChild(btn_buy_crystal_[dataPost.value_ - 1].go_, "icon_value").SetActive(false);
							}
							// When bonuses do not strictly rise across slots, the bonus labels,
							// strike lines and icons of all slots are hidden.
							if (is_hide_bonus_)
							{
								for (int m = 0; m < btn_buy_crystal_.Count; m++)
								{
									GameObject go_ = btn_buy_crystal_[m].go_;
									Common.GO.GetChild(go_, "Label_amount1").SetActive(false);
									Common.GO.GetChild(go_, "diagonal").SetActive(false);
									Common.GO.GetChild(go_, "icon_bonus").SetActive(false);
								}
							}
							scroll_view_.GetComponent<UIGrid>().repositionNow = true;
						}
						else
						{
							PopupManager.Close(this);
							InternetBadConnectionPopup.Open(mCallback, false);
						}
					}
				});
			}
		}

		/// <summary>
		/// Toggles the colliders of the close and buy buttons together; nothing changes while the
		/// close button is missing, and a NullReferenceException from a removed collider is
		/// swallowed.
		/// </summary>
		private void BtnEnable(bool enable)
		{
			try
			{
				if (btn_close_ != null && btn_close_.go_ != null)
				{
					btn_close_.go_.collider.enabled = enable;
					for (int i = 0; i < btn_buy_crystal_.Count; i++)
					{
						if (btn_buy_crystal_[i].go_ != null)
						{
							btn_buy_crystal_[i].go_.collider.enabled = enable;
						}
					}
				}
			}
			catch (NullReferenceException)
			{
			}
		}

		/// <summary>
		/// Clones a buy or gift slot and picks the crystalN icon for position y. It labels the slot
		/// with price, amount and a bonus measured against standard_data's crystals per price unit.
		/// Example: a baseline of 100 crystals for 0.99 gives 101.01 per unit; a 4.99 item gives
		/// ceil(504.04) = 505, truncated to 50 tens, so 500; with amount 550 the bonus is 10%. If
		/// either price does not parse, the clone is destroyed and null is returned.
		/// </summary>
		private GameObject GetSlotGO(ModelInAppPurchase_Data.Data data, int y, ModelInAppPurchase_Data.Data standard_data, eIAPBuyingType buy_type)
		{
			GameObject gameObject = ResourcePool.Clone((buy_type == eIAPBuyingType.kSelf) ? eResId.obj_btnbuycrystal : eResId.obj_btngiftcrystal);
			UISpriteGroup uISpriteGroup = Common.GO.GetChild(gameObject, "icon_item").AddComponent<UISpriteGroup>();
			uISpriteGroup.SetActiveOnly("crystal" + (y + 1));
			GameObject child = Common.GO.GetChild(gameObject, "Label_amount");
			GameObject child2 = Common.GO.GetChild(gameObject, "Label_amount1");
			Common.GO.GetChild(gameObject, "icon_popular").SetActive(false);
			Common.GO.GetChild(gameObject, "icon_value").SetActive(false);
			float result = 0f;
			float result2 = 0f;
			if (!float.TryParse(standard_data.cash_price_, out result))
			{
				UnityEngine.Object.Destroy(gameObject);
				return null;
			}
			if (!float.TryParse(data.cash_price_, out result2))
			{
				UnityEngine.Object.Destroy(gameObject);
				return null;
			}
			float baseRate = (float)standard_data.amount_ / result;
			int baseAmount = (int)(Mathf.Ceil(result2 * baseRate) / 10f) * 10;
			int bonusPercent = (int)((double)(data.amount_ - baseAmount) / (double)baseAmount * 100.0);
			// A value of 0 counts as unset, so leading zero-bonus slots never set the hide flag;
			// any later bonus not above the maximum does.
			if (max_bonus_ == 0)
			{
				max_bonus_ = bonusPercent;
			}
			else if (max_bonus_ < bonusPercent)
			{
				max_bonus_ = bonusPercent;
			}
			else
			{
				is_hide_bonus_ = true;
			}
			// A zero bonus hides the struck-out base amount and the bonus icon on this slot only.
			if (bonusPercent == 0)
			{
				child2.SetActive(false);
				Common.GO.GetChild(gameObject, "diagonal").SetActive(false);
				Common.GO.GetChild(gameObject, "icon_bonus").SetActive(false);
			}
			ScriptManager.Inst.WriteTextNumber(Common.GO.GetChild(gameObject, "Label"), string.Format("+{0}%", bonusPercent));
			ScriptManager.Inst.WriteTextNumber(Common.GO.GetChild(gameObject, "Label_price"), IapSettings.Inst.PriceCurrencyCode + " " + data.cash_price_);
			ScriptManager.Inst.WriteTextNumber(child, data.amount_.ToString());
			ScriptManager.Inst.WriteTextNumber(child2, baseAmount.ToString());
			return gameObject;
		}

		/// <summary>
		/// Prefixes the currency code. Float prices are parsed with the invariant culture and shown
		/// with two decimals; other prices are shown as whole numbers with group separators.
		/// </summary>
		private string GetStringCurrency(bool is_float, string price)
		{
			UnityEngine.Debug.Log(price);
			if (is_float)
			{
				return string.Format("{0} {1:N2}", IapSettings.Inst.PriceCurrencyCode, float.Parse(price, System.Globalization.CultureInfo.InvariantCulture));
			}
			return string.Format("{0} {1:N0}", IapSettings.Inst.PriceCurrencyCode, int.Parse(price));
		}

		/// <summary>
		/// In the integer case the value is truncated toward zero, e.g. 4.99 shows as 4.
		/// </summary>
		private string GetStringCurrency(bool is_float, float price)
		{
			if (is_float)
			{
				return string.Format("{0} {1:N2}", IapSettings.Inst.PriceCurrencyCode, price);
			}
			return string.Format("{0} {1:N0}", IapSettings.Inst.PriceCurrencyCode, (int)price);
		}

		/// <summary>
		/// Returns the 1-based index of the first entry in the first half of inapp_list_ whose
		/// amount is at least the given amount. When none is, it returns the half length, e.g. 6
		/// for 12 entries.
		/// </summary>
		private int GetIconIdx(int amount)
		{
			for (int i = 0; i < inapp_list_.Length / 2; i++)
			{
				if (amount <= inapp_list_[i].amount_)
				{
					return i + 1;
				}
			}
			return inapp_list_.Length / 2;
		}

		/// <summary>
		/// Acts only when this is the topmost popup. It restores whichever popup lies beneath,
		/// closes (running the callback), then logs the entry route with no purchase.
		/// </summary>
		public void OnBtnMsgClose()
		{
			if (UiManager.Inst.popup_.GetLastPopupType() != base.type_)
			{
				return;
			}
			if (btn_close_ != null)
			{
				btn_close_.SetEnabled(false);
			}
			// The level-up confirm and play-on popups are shifted back to zero; otherwise every
			// popup is shifted right.
			if (UiManager.Inst.popup_.IsOpen(ePopup.kLevelUpConfirm))
			{
				LevelupConfirmPopup levelupConfirmPopup = UiManager.Inst.popup_.Find<LevelupConfirmPopup>() as LevelupConfirmPopup;
				levelupConfirmPopup.ShiftZero();
				levelupConfirmPopup.mPushBtn = false;
			}
			else if (GameManager.Scene == GameManager.eScene.kMatch3)
			{
				if (UiManager.Inst.popup_.IsOpen(ePopup.kResultPlayOn))
				{
					PlayOnPopup playOnPopup = UiManager.Inst.popup_.Find<PlayOnPopup>() as PlayOnPopup;
					playOnPopup.ShiftZero();
					playOnPopup.mPushBtn = false;
					UiManager.Inst.hud_.SetRinbowCrystalOnDimm();
				}
				else
				{
					UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
				}
			}
			else
			{
				UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
			}
			SoundManager.Inst.Play(eSndEfm.kClosePopup);
			Close();
			if (GameManager.Scene == GameManager.eScene.kMatch3)
			{
				UniversalAnalytics.LogEvent("결제창 진입 경로", "턴구매", "결제 안함", 1);
			}
			else if (is_worldmap_open_)
			{
				UniversalAnalytics.LogEvent("결제창 진입 경로", "월드 맵 상단에서 구매", "결제 안함", 1);
			}
			else
			{
				UniversalAnalytics.LogEvent("결제창 진입 경로", "레인보우 구매", "결제 안함", 1);
			}
			closed_ = true;
		}

		/// <summary>
		/// In match-3 the popup slides out to x -1024; elsewhere the base exit is used.
		/// </summary>
		public override void Out()
		{
			if (GameManager.Scene == GameManager.eScene.kMatch3)
			{
				Out(new Vector3(-1024f, 0f, 0f));
			}
			else
			{
				base.Out();
			}
		}

		public override void Release()
		{
			base.Release();
		}

		/// <summary>
		/// Self purchase, with buttons disabled while the connection is checked. The id is the slot
		/// index and becomes eIAP 11 + id, which SetAndroidPay turns back into the same index.
		/// </summary>
		private void OnBtnMsgBuy(int id)
		{
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			BtnEnable(false);
			WaitResponsePopup.Open();
			NewNetManager.Self.InternetConnection(delegate(bool connect)
			{
				if (!connect)
				{
					WaitResponsePopup.Close();
					BtnEnable(true);
					InternetBadConnectionPopup.Open(null, false);
				}
				else
				{
					// Close runs mCallback before the purchase begins.
					Close();
					buying_type_ = eIAPBuyingType.kSelf;
					SetPay((eIAP)(11 + id), buying_type_, -1);
				}
			});
		}

		/// <summary>
		/// Gift ids are shifted down by 6 before the same 11 offset, e.g. id 7 gives eIAP 12, while
		/// the amount comes from inapp_list_ at the unshifted id. Payment waits for a friend choice
		/// that arrives in OnGiftCrystal.
		/// </summary>
		public void OnBtnMsgGift(int id)
		{
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			Close();
			buying_type_ = eIAPBuyingType.kGift;
			iap_type_ = (eIAP)(11 + (id - 6));
			NewRequestToFriendPopupOnlyGameFriend.GiftCrystalCount = inapp_list_[id].amount_;
			NewRequestToFriendPopupOnlyGameFriend.Open();
		}

		/// <summary>
		/// Starts one payment per chosen friend, using the product and type left by OnBtnMsgGift.
		/// </summary>
		public static void OnGiftCrystal(List<int> friendUserIds)
		{
			for (int i = 0; i < friendUserIds.Count; i++)
			{
				SetPay(iap_type_, buying_type_, friendUserIds[i]);
			}
		}

		/// <summary>
		/// Fetches server time to build a request id from user, friend and time, snapshots the
		/// crystal count, re-enables the HUD button after two seconds, then starts the store
		/// purchase. friend_id is -1 for a self purchase.
		/// </summary>
		private static void SetPay(eIAP iap_type, eIAPBuyingType buying_type, int friend_id)
		{
			UnityEngine.Debug.Log(string.Format("iap:{0}, friend:{1}", iap_type, friend_id));
			iap_type_ = iap_type;
			string product_url = IapSettings.GetProductUrl(iap_type_, buying_type);
			UnityEngine.Debug.Log(product_url);
			WaitResponsePopup.Open();
			NewNetManager.Self.LoadServerDateTime(delegate(int time)
			{
				request_id_ = string.Format("{0}_{1}_{2}", NewUserData.UserID, friend_id, time);
				start_crystal_count_ = NewUserData.Crystal;
				string message = "product_url : " + product_url + "\n";
				UnityEngine.Debug.LogWarning(message);
				message = "request id : " + request_id_ + "\n";
				UnityEngine.Debug.LogWarning(message);
				GameManager.Inst.StartCoroutine(EnableCUI());
				SetAndroidPay(iap_type, buying_type, friend_id);
			});
		}

		/// <summary>
		/// Runs whatever the purchase outcome.
		/// </summary>
		private static IEnumerator EnableCUI()
		{
			yield return new WaitForSeconds(2f);
			UiManager.Inst.hud_.CrystalUI.SetBTEnable(true);
		}

		/// <summary>
		/// Sends a canvas payment tagged with request_id_, so SetPay must have set it first; the
		/// result arrives in OnPaymentResult.
		/// </summary>
		private static void SetFBCanvasPay(string product_url)
		{
			WaitResponsePopup.Open();
			UnityEngine.Debug.Log("SetFBCanvasPay : " + product_url);
			UnityEngine.Debug.Log("FBManager.Inst.UserCurrency : " + FBManager.Inst.UserCurrency);
			FB.Canvas.Pay(product_url, "purchaseitem", 1, null, null, request_id_, null, FBManager.Inst.UserCurrency, OnPaymentResult);
		}

		private static void SetAndroidPay(eIAP iap_type, eIAPBuyingType buying_type, int friend_id)
		{
			UnityEngine.Debug.Log("SetAndroidPay : " + iap_type + ", " + buying_type);
			IABUIManager iABUIManager = IABUIManager.Get();
			if (iABUIManager.CanMakePayments())
			{
				// Reverses the 11 offset: eIAP 13 gives 13 - 1 - 10 = 2, the product index.
				int num = (int)(iap_type - 1);
				num -= 10;
				iABUIManager.PurchaseProduct(num, friend_id);
			}
			else
			{
				// When payments are unavailable, the wait popup closes with no message.
				WaitResponsePopup.Close();
			}
		}

		public static void OnPaymentResultFailed(string error)
		{
			WaitResponsePopup.Close();
			NewNetManager.Self.ShowNetErrorPopup(error);
		}

		/// <summary>
		/// A result with no error starts the checker with the static purchase state, unless the
		/// text contains 1383010; in that case no check runs and the popups are restored. A result
		/// with an error shows the connection popup and is logged with code -40000.
		/// </summary>
		private static void OnPaymentResult(FBResult result)
		{
			if (string.IsNullOrEmpty(result.Error))
			{
				string message = "result.Text : " + result.Text + "\n";
				UnityEngine.Debug.Log(message);
				if (!result.Text.Contains("1383010"))
				{
					WaitResponsePopup.Open();
					PaymentResultChecker.StartChecker(iap_type_, buying_type_, request_id_, start_crystal_count_);
				}
				else
				{
					WaitResponsePopup.Close();
					// How the popups are restored depends on the scene and which popup is open; in
					// match-3 with no active popup, only the popup background is hidden.
					if (GameManager.Scene == GameManager.eScene.kMatch3)
					{
						if (UiManager.Inst.popup_.IsActivatePopup())
						{
							if (UiManager.Inst.popup_.IsOpen(ePopup.kLevelUpConfirm))
							{
								LevelupConfirmPopup levelupConfirmPopup = UiManager.Inst.popup_.Find<LevelupConfirmPopup>() as LevelupConfirmPopup;
								levelupConfirmPopup.ShiftZero();
								levelupConfirmPopup.mPushBtn = false;
							}
							else if (UiManager.Inst.popup_.IsOpen(ePopup.kHeroes))
							{
								UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
							}
							else if (UiManager.Inst.popup_.IsOpen(ePopup.kResultPlayOn))
							{
								PlayOnPopup playOnPopup = UiManager.Inst.popup_.Find<PlayOnPopup>() as PlayOnPopup;
								playOnPopup.ShiftZero();
								playOnPopup.mPushBtn = false;
							}
							else
							{
								UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
							}
						}
						else
						{
							UiManager.Inst.popup_.SetVisiblePopupBG(false);
						}
					}
					else if (UiManager.Inst.popup_.IsOpen(ePopup.kLevelUpConfirm))
					{
						LevelupConfirmPopup levelupConfirmPopup2 = UiManager.Inst.popup_.Find<LevelupConfirmPopup>() as LevelupConfirmPopup;
						levelupConfirmPopup2.ShiftZero();
						levelupConfirmPopup2.mPushBtn = false;
					}
					else if (UiManager.Inst.popup_.IsOpen(ePopup.kHeroes))
					{
						UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
					}
					else
					{
						UiManager.Inst.popup_.CloseAll();
						UiManager.Inst.popup_.SetVisiblePopupBG(false);
					}
				}
			}
			else
			{
				WaitResponsePopup.Close();
				string message2 = "result.Error : " + result.Error + "\n";
				UnityEngine.Debug.LogWarning(message2);
				InternetBadConnectionPopup.Open(null, true);
				ExceptionHandler.Self.HandleLog(result.Error, string.Empty, -40000, "OnInvitableFirends");
			}
		}

		/// <summary>
		/// Removes the popup first, then runs mCallback if one is set.
		/// </summary>
		public void Close()
		{
			PopupManager.Close(this);
			if (mCallback != null)
			{
				mCallback();
			}
		}
	}
}
