using UnityEngine;
using System.Collections.Generic;
using NGUI_Extend;
using Puzzle.Language;
using Puzzle.Social;
using Puzzle.UI;
using MatchThree;

namespace Puzzle.Popup.GamePopup
{
	/// <summary>
	/// Shows what inviting friends earned (prefab popup_friendreward): crystals, the red hero's cape
	/// and, after a play-on invite, extra turns. The rewards themselves are granted by the server;
	/// OK reloads the assets and owned items so the HUD and the costume follow.
	/// </summary>
	public class PopupInviteReward : PopupObject
	{
		/// <summary>
		/// Event reward guide ids of the two invite milestones (event type kFriendInvitation): the
		/// first pays crystals, the second the cape. 2302000 is the play-on invite.
		/// </summary>
		public const int EVENT_REWARD_CRYSTAL = 2302001;
		public const int EVENT_REWARD_CAPE = 2302002;

		enum eMode
		{
			kReward,
			kPlayOn,
			kInvitePopup,
		}

		eMode mMode = eMode.kReward;
		/// <summary>
		/// Reward ids shown (kReward, kPlayOn), or those still pending after this milestone
		/// (kInvitePopup), which go back to the invite popup on OK.
		/// </summary>
		List<int> mRewards = new List<int>();
		int mCrystal = 0;
		int mMove = 0;
		bool mCape = false;

		NguiButton btn_ok_;

		/// <summary>
		/// Shows the sum of the rewards. From play-on, OK continues the stage with the free turns;
		/// otherwise it brings back the popups that were shifted aside for it.
		/// </summary>
		public static void OpenWithReward(List<int> rewards, bool isPlayOn)
		{
			PopupInviteReward popup = Open();
			if (popup == null)
			{
				return;
			}

			popup.mMode = isPlayOn ? eMode.kPlayOn : eMode.kReward;
			popup.mRewards = (rewards != null) ? rewards : new List<int>();

			int capeRewardId = GetRewardId(EVENT_REWARD_CAPE);
			for (int i = 0; i < popup.mRewards.Count; i++)
			{
				ModelReward_Data.Data data = NewDataManager.RewardData.Get(popup.mRewards[i]);
				if (data != null)
				{
					popup.mCrystal += data.crystal_;
					popup.mMove += data.move_;
				}
				if (popup.mRewards[i] == capeRewardId)
				{
					popup.mCape = true;
				}
			}
		}

		/// <summary>
		/// Opened by the invite popup when its gauge reaches a milestone: isCrystal for the first
		/// (crystal amount given), otherwise the cape. rewardList holds the rewards not shown yet.
		/// </summary>
		public static void OpenOnInvitePopup(bool isCrystal, List<int> rewardList, int crystal)
		{
			PopupInviteReward popup = Open();
			if (popup == null)
			{
				return;
			}

			popup.mMode = eMode.kInvitePopup;
			popup.mRewards = (rewardList != null) ? rewardList : new List<int>();
			popup.mCrystal = isCrystal ? crystal : 0;
			popup.mCape = !isCrystal;
		}

		static PopupInviteReward Open()
		{
			PopupObject popup = UiManager.Inst.popup_.Open(ePopup.kInviteReward);
			if (popup == null)
			{
				return null;
			}
			return popup.GetComponent<PopupInviteReward>();
		}

		static int GetRewardId(int eventRewardGuideId)
		{
			ModelEventRewardGuide_Data.Data data = NewDataManager.EventRewardGuideData.Get(eventRewardGuideId);
			return (data != null) ? data.reward_id_ : -1;
		}

		private void Start()
		{
			res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kPlayWithYourFriendsTitle);

			GameObject crystal = res_.transform.FindChild("reward/crystal").gameObject;
			crystal.SetActive(mCrystal > 0);
			ScriptManager.Inst.WriteTextNumber(crystal.transform.FindChild("Label").gameObject, "+" + mCrystal.ToString());

			GameObject move = res_.transform.FindChild("reward/move").gameObject;
			move.SetActive(mMove > 0);
			ScriptManager.Inst.WriteTextNumber(move.transform.FindChild("Label").gameObject, "+" + mMove.ToString());

			GameObject cape = res_.transform.FindChild("reward/cape").gameObject;
			cape.SetActive(mCape);
			ScriptManager.Inst.WriteTextWithScriptID(cape.transform.FindChild("Label").gameObject, 500302);

			btn_ok_ = new NguiButton(res_.transform.FindChild("btn_mint").gameObject, ePopupScript.kOkay, gameObject, "OnBtnMsgOK");

			InitPosAndLayer(0f);
			In(0f);
		}

		private void OnBtnMsgOK()
		{
			SoundManager.Inst.Play(eSndEfm.kClosePopup);
			btn_ok_.SetEnabled(false);

			NewNetManager.Self.LoadAssetState(null);
			if (mCape)
			{
				NewNetManager.Self.LoadOwnedItems();
			}

			switch (mMode)
			{
				case eMode.kPlayOn:
					// Closes every popup and adds the free turns.
					UiManager.Inst.hud_.DisappearCrystal();
					PlayOnPopup.ContinueGame();
					break;

				case eMode.kInvitePopup:
					// The invite popup goes on counting towards the next milestone.
					PopupManager.Close(this);
					InviteFriendsManager.OpenInvitableFriendsPopup(mRewards);
					break;

				default:
					PopupManager.Close(this);
					if (mRewards.Count > 0)
					{
						UiManager.Inst.popup_.ShiftAll(eDir.kRight);
					}
					break;
			}
		}
	}
}
