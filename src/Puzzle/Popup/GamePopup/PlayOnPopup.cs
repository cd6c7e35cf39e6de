/*
 * Runs the continue offer shown when a match-three stage runs out of turns, time or bomb
 * countdown. Open checks the connection, pauses the stage and opens the popup. Start then builds
 * the view for the static mode_, picks a crystal product tier from mReplayCount and may add a
 * free-turns offer for inviting a friend. A purchase latches a click flag, checks the connection
 * and crystals, and buys on the server. Flying crystal effects then add turns or bomb count and
 * resume play, while giving up ends the stage through the fail popup or a bomb explosion.
 */
using DG.Tweening;
using MatchThree;
using Puzzle;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;
using Puzzle.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle.Popup.GamePopup {

	public class PlayOnPopup : PopupObject
	{
		public enum Mode
		{
			Normal,
			TimeAttack,
			Bomb
		}

		/// <summary>
		/// Set by Open before the popup's Start runs, and Start reads it to choose the layout and
		/// product; it is static so retry callbacks can reopen in the same mode.
		/// </summary>
		public static PlayOnPopup.Mode mode_ = PlayOnPopup.Mode.Normal;
		/// <summary>
		/// Tier index for the turn or time product and for the bonus accelerators; Start caps it at
		/// 8 and MoveCrystalBullet raises it after each bought turn.
		/// </summary>
		public static int mReplayCount = 1;
		private NGUI_Extend.NguiButton btn_add_turn_;
		private NGUI_Extend.NguiButton btn_give_up_;
		private NGUI_Extend.NguiButton mBtnPlayonfree;
		private NewAnimator mInbitationAnimator;
		private NewAnimator mCrystalAnimator;
		private AchieveCondition achieve_condition;
		/// <summary>
		/// Latch set by IsClick so a purchase starts only once; it is cleared again only when the
		/// player is sent to buy crystals.
		/// </summary>
		private bool click_;
		/// <summary>
		/// Product sold by the add button, chosen in Start: its amount_ is what gets added and its
		/// crystal_price_ is what gets charged.
		/// </summary>
		[SerializeField]
		private int product_id_;
		private int crystal_count_;
		public bool mPushBtn;
		private string mFbId;
		private ModelReward_Data.Data mInviteReward;
		/// <summary>
		/// The top_limit_anchor object: moved to the popup layer while open and used as the target
		/// of the crystal bullet; Release puts it back on Default.
		/// </summary>
		private GameObject mLimit;
		/// <summary>
		/// Maps an accelerator attribute to the number of slots seeded after a purchase; SetAmpData
		/// fills it.
		/// </summary>
		private Dictionary<eSlotAttr, int> mBonusAmp = new Dictionary<eSlotAttr, int>();
		/// <summary>
		/// Lets several bomb bullets add the bomb count only once.
		/// </summary>
		private bool mGivenBombCount;
		/// <summary>
		/// Runs once the connection state is known. Without a connection it skips the offer and
		/// ends the stage the same way GiveUp does.
		/// </summary>
		public static void Open(PlayOnPopup.Mode mode, bool connect)
		{
			WaitResponsePopup.Close();
			if (PopupManager.Instance.IsActivatePopup())
			{
				// Closed so the play-on popup is the only one showing.
				PopupManager.Instance.CloseAll();
			}
			if (connect)
			{
				NewMatch3Stage.Self.Pause = true;
				UniversalAnalytics.LogScreenView("턴/시간 구매 팝업");
				PopupObject popupObject = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kResultPlayOn);
				PlayOnPopup component = popupObject.gameObject.GetComponent<PlayOnPopup>();
				PlayOnPopup.mode_ = mode;
				// Cleared here because SetAmpData uses Dictionary.Add, which throws on a key
				// already present.
				component.mBonusAmp.Clear();
				component.mLimit = Match3Hierarchy.Self.PuzzleUIRoot.transform.FindChild("top_limit_anchor").gameObject;
				Common.GO.SetLayer(component.mLimit, "PopupLayer");
			} else {
				if (mode == PlayOnPopup.Mode.Bomb) {
					NewMatch3Stage.Self.ExplodeBomb();
				} else {
					NewStageFailPopup.Open(NewMatch3Manager.Self.EpIndex, NewWorldManager.GetStageNoForWorldStageNo(NewMatch3Manager.Self.StageIndex));
				}
				Puzzle.UI.UiManager.Inst.hud_.DisappearCrystal();
			}
		}

		/// <summary>
		/// Shows a waiting popup while the connection test runs; the other overload closes it.
		/// </summary>
		public static void Open(PlayOnPopup.Mode mode)
		{
			WaitResponsePopup.Open(0f);
			NewNetManager.Self.InternetConnection((bool connect) => {
				PlayOnPopup.Open(mode, connect);
			});
		}

		private void Start()
		{
			this.mPushBtn = false;
			PopupManager.BgAlpha = 0.69140625f;
			int id = this.id_ * 10;
			this.click_ = false;
			this.crystal_count_ = NewUserData.Crystal;
			// Caps the tier at 8, the highest case SetAmpData handles.
			PlayOnPopup.mReplayCount = Mathf.Min(PlayOnPopup.mReplayCount, 8);
			// With a count of 1 or less and fewer than 6 crystals the tier drops to 0, e.g. count
			// 1 with 4 crystals selects the tier-0 product.
			if (PlayOnPopup.mReplayCount <= 1 && this.crystal_count_ < 6) {
				PlayOnPopup.mReplayCount = 0;
			}
			this.SetAmpData(PlayOnPopup.mReplayCount);
			base.StartCoroutine(Puzzle.UI.UiManager.Inst.hud_.AppearCrystal());
			// Bomb mode builds its own prefab, and its button calls OnBtnMsgAddBomb rather than
			// OnBtnMsgAddTurn.
			if (PlayOnPopup.mode_ == PlayOnPopup.Mode.Bomb) {
				this.res_ = (Resources.Load("UI/prefab_UI/popup_stopbomb") as GameObject);
				this.res_ = (UnityEngine.Object.Instantiate(this.res_) as GameObject);
				GameObject child = Common.GO.GetChild(this.res_, "btn_red");
				this.btn_add_turn_ = new NGUI_Extend.NguiButton(child, eGameScript.kPlayOn, base.gameObject, "OnBtnMsgAddBomb");
				this.mCrystalAnimator = NewAnimator.Get(this.res_.transform.FindChild("efx_usingcrystal/usingcry").gameObject);
				this.mCrystalAnimator.Play("usingcry_origin", false);
				// With fewer than 5 turns left, the tier-2 bomb product is used and both icons
				// show its amount, matching MoveCrystalBullet, which then also adds turns;
				// otherwise tier 1 is used and the second icon is hidden.
				if (NewMatch3Stage.Self.Turn < 5) {
					this.product_id_ = GameData.TableKey.GetProduct(eProductType.kBomb, 2);
					ModelProduct_Data.Data product = GameData.TableData.GetProduct(this.product_id_);
					if (product != null) {
						Puzzle.UI.UiManager.TextString(Common.GO.GetChild(this.res_, new string[] {"icon","amount"}), "+" + product.amount_);
						Puzzle.UI.UiManager.TextString(Common.GO.GetChild(this.res_, new string[] {"icon2","amount"}), "+" + product.amount_);
						Puzzle.UI.UiManager.TextString(Common.GO.GetChild(child, "Label_cost"), product.crystal_price_.ToString());
					}
				} else {
					this.product_id_ = GameData.TableKey.GetProduct(eProductType.kBomb, 1);
					this.res_.transform.FindChild("icon2").gameObject.SetActive(false);
					ModelProduct_Data.Data product = GameData.TableData.GetProduct(this.product_id_);
					if (product != null) {
						Puzzle.UI.UiManager.TextString(Common.GO.GetChild(this.res_, new string[]{"icon","amount"}), "+" + product.amount_);
						Puzzle.UI.UiManager.TextString(Common.GO.GetChild(child, "Label_cost"), product.crystal_price_.ToString());
					}
				}
				ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(this.res_, "title"), 700033);
				ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(this.res_, "Label"), 700034);
			} else {
				this.res_ = LoadInstantiateAndSettingDepthWithTitle((PlayOnPopup.mode_ == PlayOnPopup.Mode.TimeAttack) ? eGameScript.kPlayOnTime : eGameScript.kPlayOn);
				// The tier comes from mReplayCount, so each bought continue moves the next offer
				// to another product.
				this.product_id_ = GameData.TableKey.GetProduct((PlayOnPopup.mode_ == PlayOnPopup.Mode.TimeAttack) ? eProductType.kTimeAttackTime : eProductType.kTurn, PlayOnPopup.mReplayCount);
				this.SetPlayOnBtn(PlayOnPopup.mode_, this.product_id_);
				ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(this.res_, "label"), (PlayOnPopup.mode_ == PlayOnPopup.Mode.TimeAttack) ? eGameScript.kGetGoalPlayOnTime : eGameScript.kGetMorePlayOnReward);
				this.achieve_condition = new AchieveCondition(NewMatch3Stage.Self.StageData.goal_type_, Common.GO.GetChild(this.res_, new string[] {"4_content_stroke","3_content_bg"}), id + 100);
				string text = null;
				text = PlayerPrefs.GetString("PlayFreeTime");
				// PlayFreeTime is written by ContinueGame. With no saved time GetString gives an
				// empty string and num defaults to 5, which passes the over-4-hours check; a time
				// saved 3 hours ago gives 3 and hides the offer.
				int num = (text.Length >= 1) ? (int)(DateTime.Now - DateTime.Parse(text)).TotalHours : 5;
				// The free offer also needs a stage that has not used a crystal continue, a
				// logged-in Facebook session, at least one invitable friend and remaining invite
				// rewards.
				this.SetPlayOnFree(!NewMatch3Stage.Self.IsUsePlayOnCrystal && FB.IsLoggedIn && num > 4 && InviteFriendsManager.Friends.Count > 0 && NewUserData.Self.EnableInviteReward > 0);
			}
			this.btn_give_up_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(this.res_, "btn_quit"), base.gameObject, "OnBtnMsgGiveUp");
			Common.GO.SetFamilyAndNormalize(PopupManager.Obj, this.res_);
			this.InitPosAndLayer(0f);
			this.In(0f);
		}

		/// <summary>
		/// Shows or hides the invite panel; when shown, it fills the panel with the reward's move
		/// count and one randomly chosen invitable friend.
		/// </summary>
		private void SetPlayOnFree(bool isActive)
		{
			GameObject playOnFree = this.res_.transform.FindChild("playonfree").gameObject;
			playOnFree.SetActive(isActive);
			if (isActive)
			{
				ModelEventRewardGuide_Data.Data data = NewDataManager.EventRewardGuideData.Get(2302000);
				this.mInviteReward = NewDataManager.RewardData.Get(data.reward_id_);
				this.mBtnPlayonfree = new NGUI_Extend.NguiButton(playOnFree.transform.FindChild("btn_playonfree").gameObject, eGameScript.kPlayFree, base.gameObject, "OnBtnPlayFree");
				this.mInbitationAnimator = NewAnimator.Get(playOnFree.transform.FindChild("efx_invitation/invitation").gameObject);
				this.mInbitationAnimator.Play("playfree_origin", false);
				ScriptManager.Inst.WriteTextNumber(playOnFree.transform.FindChild("btn_playonfree/Label_amount").gameObject, "+" + this.mInviteReward.move_.ToString());
				ScriptManager.Inst.WriteTextWithScriptID(playOnFree.transform.FindChild("label").gameObject, eGameScript.kInviteFriendForMoreTurn);
				// Range with int arguments excludes the upper bound, so pick is a valid position;
				// the loop skips pick entries, e.g. pick 2 shows the third friend in enumeration
				// order.
				int pick = UnityEngine.Random.Range(0, InviteFriendsManager.Friends.Count);
				int skipped = 0;
				using (Dictionary<string, SocialFriend>.Enumerator enumerator = InviteFriendsManager.Friends.GetEnumerator()) {
					while (enumerator.MoveNext()) {
						KeyValuePair<string, SocialFriend> current = enumerator.Current;
						if (skipped < pick) {
							skipped++;
						} else {
							Puzzle.UI.UiManager.TextString(playOnFree.transform.FindChild("friend/3_username").gameObject, current.Value.Name);
							UITexture picture = playOnFree.transform.FindChild("friend/profile").GetComponent<UITexture>();
							// Cleared so no earlier texture shows while the picture downloads.
							picture.mainTexture = null;
							// Kept for OnBtnPlayFree, which invites this friend.
							this.mFbId = current.Value.FbId;
							TextureDownloader.Get(current.Value.PicUrl, delegate(Texture2D tex) {
								picture.mainTexture = tex;
							}, false);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Plays the invitation animation first and only then sends the invite. When rewards come
		/// back and invite rewards remain, the reward popup replaces this one; otherwise the free
		/// turns are granted through ContinueGame. The buttons stay disabled for the round trip and
		/// come back on success or failure.
		/// </summary>
		private void OnBtnPlayFree()
		{
			List<string> friends = new List<string>();
			friends.Add(this.mFbId);
			this.SetBt(false);
			this.mInbitationAnimator.Play("playfree_invitation", false);
			this.mInbitationAnimator.SetEndCallback(delegate {
				InviteFriendsManager.RequestInvite(friends, delegate(List<int> reward) {
					PopupManager.Instance.ShiftAll(eDir.kLeft);
					if (NewUserData.Self.EnableInviteReward > 0 && reward.Count > 0) {
						Puzzle.UI.UiManager.Inst.popup_.CloseAll();
						PopupInviteReward.OpenWithReward(reward, true);
					} else {
						Puzzle.UI.UiManager.Inst.hud_.DisappearCrystal();
						PlayOnPopup.ContinueGame();
					}
					this.SetBt(true);
				}, delegate {
					this.SetBt(true);
				});
			});
		}

		private void SetBt(bool enabled)
		{
			this.mBtnPlayonfree.SetEnabled(enabled);
			this.btn_give_up_.SetEnabled(enabled);
			this.btn_add_turn_.SetEnabled(enabled);
		}

		/// <summary>
		/// Grants the invite reward's moves and resumes the stage. Writing PlayFreeTime starts the
		/// cooldown that Start checks, which hides the free offer until more than 4 hours have
		/// passed.
		/// </summary>
		public static void ContinueGame()
		{
			Puzzle.UI.UiManager.Inst.popup_.CloseAll();
			ModelEventRewardGuide_Data.Data data = NewDataManager.EventRewardGuideData.Get(2302000);
			ModelReward_Data.Data data2 = NewDataManager.RewardData.Get(data.reward_id_);
			NewMatch3Stage.Self.AddTurn(data2.move_);
			NewMatch3Stage.Self.SetReady();
			PlayerPrefs.SetString("PlayFreeTime", DateTime.Now.ToString());
		}

		/// <summary>
		/// Picks one of three prepared button layouts from the last digit of the product id and
		/// shows only that one: 0 uses btn_playon_2, 1 or 2 use btn_playon_1, and 3 to 8 use
		/// btn_playon_3, which alone shows the bonus accelerator icons.
		/// </summary>
		private void SetPlayOnBtn(PlayOnPopup.Mode mode, int productID)
		{
			int btnType = 0;
			switch (productID % 10) {
				case 0:
					btnType = 2;
					break;
				case 1:
				case 2:
					btnType = 1;
					break;
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
					btnType = 3;
					break;
			}
			Debug.Log((productID + "  btnType: " + btnType + "\n"));
			GameObject button = this.res_.transform.FindChild("btn_playon_" + btnType).gameObject;
			this.res_.transform.FindChild("btn_playon_1").gameObject.SetActive(btnType == 1);
			this.res_.transform.FindChild("btn_playon_2").gameObject.SetActive(btnType == 2);
			this.res_.transform.FindChild("btn_playon_3").gameObject.SetActive(btnType == 3);
			ModelProduct_Data.Data product = GameData.TableData.GetProduct(this.product_id_);
			this.btn_add_turn_ = new NGUI_Extend.NguiButton(button, eGameScript.kPlayOn, base.gameObject, "OnBtnMsgAddTurn");
			// The time icon inside the button is hidden here in every mode, TimeAttack included.
			Common.GO.GetChild(button, new string[]{"icon", "time"}).SetActive(false);
			this.mCrystalAnimator = NewAnimator.Get(this.btn_add_turn_.go_.transform.FindChild("efx_usingcrystal/usingcry").gameObject);
			this.mCrystalAnimator.Play("usingcry_origin", false);
			Puzzle.UI.UiManager.TextString(Common.GO.GetChild(button, "Label_amount"), "+" + product.amount_);
			Puzzle.UI.UiManager.TextString(Common.GO.GetChild(button, "Label_cost"), product.crystal_price_.ToString());
			// Each accelerator icon and its xN label appear only when SetAmpData gave that
			// attribute slots.
			if (btnType == 3) {
				GameObject ampCrossIcon = button.transform.FindChild("icon_amp_cross").gameObject;
				GameObject ampCrossLabel = button.transform.FindChild("Label_amp_cross").gameObject;
				GameObject ampOctaIcon = button.transform.FindChild("icon_amp_octa").gameObject;
				GameObject ampOctaLabel = button.transform.FindChild("Label_amp_octa").gameObject;
				if (this.mBonusAmp.ContainsKey(eSlotAttr.kAccelerator_L_T)) {
					ampCrossIcon.SetActive(true);
					ampCrossLabel.SetActive(true);
					ScriptManager.Inst.WriteTextNumber(ampCrossLabel, "x" + this.mBonusAmp[eSlotAttr.kAccelerator_L_T]);
				} else {
					ampCrossIcon.SetActive(false);
					ampCrossLabel.SetActive(false);
				}
				if (this.mBonusAmp.ContainsKey(eSlotAttr.kAccelerator_I_5)) {
					ampOctaIcon.SetActive(true);
					ampOctaLabel.SetActive(true);
					ScriptManager.Inst.WriteTextNumber(ampOctaLabel, "x" + this.mBonusAmp[eSlotAttr.kAccelerator_I_5]);
				} else {
					ampOctaIcon.SetActive(false);
					ampOctaLabel.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Bonus slots per tier: tiers 3 to 5 give 1 to 3 L_T slots, 6 and 7 add 1 or 2 I_5 slots
		/// to 3 L_T, and 8 gives 3 I_5 only; tiers 0 to 2 give none.
		/// </summary>
		private void SetAmpData(int replayCount)
		{
			switch (replayCount) {
				case 3:
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_L_T, 1);
					break;
				case 4:
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_L_T, 2);
					break;
				case 5:
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_L_T, 3);
					break;
				case 6:
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_L_T, 3);
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_I_5, 1);
					break;
				case 7:
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_L_T, 3);
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_I_5, 2);
					break;
				case 8:
					this.mBonusAmp.Add(eSlotAttr.kAccelerator_I_5, 3);
					break;
			}
		}

		/// <summary>
		/// Bomb-mode purchase. Without a connection, the retry reopens through Open(mode), which
		/// tests the connection again.
		/// </summary>
		private void OnBtnMsgAddBomb()
		{
			if (this.IsClick())
			{
				return;
			}
			ModelProduct_Data.Data product = Puzzle.Model.GameData.TableData.GetProduct(this.product_id_);
			NewNetManager.Self.InternetConnection(delegate(bool connect) {
				if (!connect) {
					InternetBadConnectionPopup.Open(delegate {
						PlayOnPopup.Open(mode_);
					}, true);
					return;
				}
				if (product != null) {
					int price = product.crystal_price_;
					if (!NewUserData.IsHaveCrystal(price)) {
						this.OpenBuyCrystalPopup();
						return;
					}
					WaitResponsePopup.Open(0f);
					NewNetManager.Self.BuyItem(this.product_id_, delegate(int success) {
						WaitResponsePopup.Close();
						// Set whatever the purchase result is, so the free invite offer stays
						// hidden on later opens in this stage.
						NewMatch3Stage.Self.IsUsePlayOnCrystal = true;
						// Only a result of 1 counts as bought; any other value ends the stage as
						// if the player gave up.
						if (success == 1) {
							NewMatch3Stage.Self.PlayLogger.BuyTurn();
							base.StartCoroutine(this.AnimateDecreaseCrystal(product.crystal_price_, eStageType.kBomb));
						} else {
							this.GiveUp();
						}
					});
				}
			});
		}

		/// <summary>
		/// Turn and time purchase, following the same flow as OnBtnMsgAddBomb. On a lost connection
		/// the popup is shifted off screen, and the retry calls Open(mode_, false), which closes
		/// popups and ends the stage.
		/// </summary>
		private void OnBtnMsgAddTurn()
		{
			if (this.IsClick())
			{
				return;
			}
			ModelProduct_Data.Data product = Puzzle.Model.GameData.TableData.GetProduct(this.product_id_);
			NewNetManager.Self.InternetConnection(delegate(bool connect)
			{
				if (!connect)
				{
					this.Shift(-1000f);
					InternetBadConnectionPopup.Open(delegate
					{
						PlayOnPopup.Open(PlayOnPopup.mode_, false);
					}, false);
					return;
				}
				if (product != null)
				{
					int price = product.crystal_price_;
					// Without enough crystals the player is sent to the shop, and the click is
					// unlatched so they can try again.
					if (!NewUserData.IsHaveCrystal(price))
					{
						this.OpenBuyCrystalPopup();
						return;
					}
					WaitResponsePopup.Open(0f);
					NewNetManager.Self.BuyItem(this.product_id_, delegate(int success)
					{
						WaitResponsePopup.Close();
						NewMatch3Stage.Self.IsUsePlayOnCrystal = true;
						if (success == 1)
						{
							NewMatch3Stage.Self.PlayLogger.BuyTurn();
							base.StartCoroutine(this.AnimateDecreaseCrystal(product.crystal_price_, eStageType.kTurn));
						}
						else
						{
							this.GiveUp();
						}
					});
				}
			});
		}

		/// <summary>
		/// Flies an effect prefab from the crystal icon to a world point, then shrinks and destroys
		/// it before calling endCallback. The flight lasts about 1 second, since Lerp is driven by
		/// elapsed seconds; x scale grows at 1.5 per second and reaches full width at about 0.67
		/// seconds. The shrink phase takes about 0.5 seconds.
		/// </summary>
		private IEnumerator MoveBullet(string path, Vector3 to, Action endCallback)
		{
			Vector3 from = this.mCrystalAnimator.gameObject.transform.FindChild("crystal").position;
			// Keeps the bullet at the crystal's depth so only x and y change.
			to.z = from.z;
			// Turns the sprite to point along the flight direction.
			float angle = NewMatch3Global.ContAngle(Vector3.left, from - to);
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
			go.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
			go.transform.localScale = Vector3.one;
			go.transform.position = from;
			Transform t = go.transform;
			t.localRotation = Quaternion.Euler(180f, 180f, angle);
			float time = 0f;
			while (true)
			{
				time += Time.deltaTime;
				t.position = Vector3.Lerp(from, to, time);
				float scaleX = time * 1.5f;
				if (scaleX > 1f)
				{
					scaleX = 1f;
				}
				t.localScale = new Vector3(scaleX, 1f, 1f);
				if (time > 1f)
				{
					break;
				}
				yield return null;
			}
			time = 0f;
			while (true)
			{
				time += Time.deltaTime * 2f;
				t.localScale = Vector3.one * (1f - time);
				if (time > 1f)
				{
					break;
				}
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(go);
			if (endCallback != null)
			{
				endCallback();
			}
			yield break;
		}

		/// <summary>
		/// Guards the purchase buttons. A repeat click returns true; otherwise it latches click_,
		/// disables the purchase and free buttons, plays the click sound and returns false.
		/// </summary>
		private bool IsClick()
		{
			if (this.click_)
			{
				return true;
			}
			this.click_ = true;
			this.btn_add_turn_.SetEnabled(false);
			if (this.mBtnPlayonfree != null)
			{
				this.mBtnPlayonfree.SetEnabled(false);
			}
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			return false;
		}

		/// <summary>
		/// Charges the price locally and animates the HUD, waits 2 seconds, then plays the
		/// crystal-use animation. That animation's end callback hides it and launches the bullets
		/// only if the product lookup succeeded.
		/// </summary>
		private IEnumerator AnimateDecreaseCrystal(int price, eStageType type)
		{
			ModelProduct_Data.Data product = GameData.TableData.GetProduct(this.product_id_);
			// Reads NewUserData.Crystal before the price is taken off on the next line.
			Puzzle.UI.UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, -9);
			NewUserData.DecreaseCrystal(price);
			yield return new WaitForSeconds(2f);
			this.mCrystalAnimator.Play("usingcry", false);
			this.mCrystalAnimator.SetEndCallback(delegate
			{
				this.mCrystalAnimator.gameObject.SetActive(false);
				this.mPushBtn = true;
				if (product != null)
				{
					Puzzle.UI.UiManager.Inst.hud_.DisappearCrystal();
					this.MoveCrystalBullet(type);
				}
			});
		}

		/// <summary>
		/// Moves this popup aside for the crystal shop; the shop's close callback shifts it back
		/// and shows the crystal animator again. The click latch and buttons are reset at once, not
		/// when the shop closes.
		/// </summary>
		private void OpenBuyCrystalPopup()
		{
			Puzzle.UI.UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);
			Puzzle.UI.UiManager.Inst.popup_.ShiftAll(eDir.kLeft);
			BuyingCrystalPopup.Open(ePopup.kNone, delegate
			{
				// Checks that this popup still exists after the shop closes.
				if (this.gameObject != null)
				{
					this.ShiftZero();
					Puzzle.UI.UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();
					Puzzle.UI.UiManager.Inst.hud_.PutBackRinbowCrystal();
					this.mCrystalAnimator.gameObject.SetActive(true);
				}
			});
			this.click_ = false;
			this.btn_add_turn_.SetEnabled(true);
			if (this.mBtnPlayonfree != null)
			{
				this.mBtnPlayonfree.SetEnabled(true);
			}
		}

		/// <summary>
		/// Applies a bought product. For turns, one bullet flies to the limit anchor, and its
		/// arrival adds the turns, resumes play and raises mReplayCount. For bombs, turns are also
		/// added when fewer than 5 remain; the bomb count is added directly when the board has no
		/// bomb tiles, or else when the first bomb-tile bullet lands.
		/// </summary>
		private void MoveCrystalBullet(eStageType type)
		{
			SoundManager.Inst.Play(eSndEfm.kContinueMatch);
			PopupManager.Instance.ShiftAll(eDir.kLeft);
			ModelProduct_Data.Data product = GameData.TableData.GetProduct(this.product_id_);
			if (type == eStageType.kTurn) {
				base.StartCoroutine(this.MoveBullet("UI/prefab_parts/efx_crystal_bullet", this.mLimit.transform.position, delegate {
					PopupManager.Instance.CloseAll();
					NewMatch3Stage.Self.AddTurn(product.amount_);
					NewMatch3Stage.Self.SetReady();
					PlayOnPopup.mReplayCount++;
				}));
			} else {
				List<NewTile> bombTiles = NewMatch3Stage.Self.GetBombTiles();
				if (NewMatch3Stage.Self.Turn < 5) {
					base.StartCoroutine(this.MoveBullet("UI/prefab_parts/efx_crystal_bullet", this.mLimit.transform.position, delegate {
						PopupManager.Instance.CloseAll();
						NewMatch3Stage.Self.AddTurn(product.amount_);
					}));
				}
				if (bombTiles.Count == 0) {
					PopupManager.Instance.CloseAll();
					this.AddLimitCondition(type);
				} else {
					this.mGivenBombCount = false;
					for (int i = 0; i < bombTiles.Count; i++) {
						base.StartCoroutine(this.MoveBullet("UI/prefab_parts/efx_crystal_bombbullet", bombTiles[i].gameObject.transform.position, delegate {
							PopupManager.Instance.CloseAll();
							// Every bomb bullet runs this callback, and the flag limits the bomb
							// count and SetReady to the first one, e.g. 3 bomb tiles still add
							// amount_ once.
							if (!this.mGivenBombCount) {
								this.mGivenBombCount = true;
								NewMatch3Stage.Self.AddBombCount(product.amount_);
								NewMatch3Stage.Self.SetReady();
							}
						}));
					}
				}
			}
			// Seeds bonus accelerators right away, not after the bullets land; a null slot is
			// skipped, so fewer slots than listed may be set.
			using (Dictionary<eSlotAttr, int>.Enumerator enumerator = this.mBonusAmp.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					KeyValuePair<eSlotAttr, int> current = enumerator.Current;
					for (int j = 0; j < current.Value; j++) {
						NewSlot randomSlotForMakeAmp = NewMatch3Stage.Self.GetRandomSlotForMakeAmp();
						if (randomSlotForMakeAmp != null) {
							randomSlotForMakeAmp.AddAttr(current.Key, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the product amount without animation; for bombs, turns are added only while fewer
		/// than 5 remain.
		/// </summary>
		private void AddLimitCondition(eStageType type)
		{
			ModelProduct_Data.Data product = GameData.TableData.GetProduct(this.product_id_);
			if (type == eStageType.kBomb) {
				NewMatch3Stage.Self.AddBombCount(product.amount_);
				if (NewMatch3Stage.Self.Turn < 5) {
					NewMatch3Stage.Self.AddTurn(product.amount_);
				}
				NewMatch3Stage.Self.SetReady();
			} else {
				NewMatch3Stage.Self.AddTurn(product.amount_);
				NewMatch3Stage.Self.SetReady();
			}
		}

		/// <summary>
		/// Closes this popup and ends the attempt: bomb mode explodes the bomb, and other modes
		/// open the stage fail popup for the current episode and stage.
		/// </summary>
		private void GiveUp()
		{
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			PopupManager.Close(this);
			if (PlayOnPopup.mode_ == PlayOnPopup.Mode.Bomb) {
				NewMatch3Stage.Self.ExplodeBomb();
			} else {
				NewStageFailPopup.Open(NewMatch3Manager.Self.EpIndex, NewWorldManager.GetStageNoForWorldStageNo(NewMatch3Manager.Self.StageIndex));
			}
			Puzzle.UI.UiManager.Inst.hud_.DisappearCrystal();
		}

		private void OnBtnMsgGiveUp()
		{
			// Ignored once a purchase has started.
			if (this.click_)
			{
				return;
			}
			// Ignored while another popup, such as the crystal shop, is on top.
			if (Puzzle.UI.UiManager.Inst.popup_.GetLastPopupType() != this.type_)
			{
				return;
			}
			this.GiveUp();
		}

		/// <summary>
		/// Undoes what Open set up: unpauses the stage and returns the limit anchor to the Default
		/// layer.
		/// </summary>
		public override void Release()
		{
			NewMatch3Stage.Self.Pause = false;
			Common.GO.SetLayer(this.mLimit, "Default");
			if (this.achieve_condition != null)
			{
				this.achieve_condition.Release();
			}
			base.Release();
		}
	}
}
