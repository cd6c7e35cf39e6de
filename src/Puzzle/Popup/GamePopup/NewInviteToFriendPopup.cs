/*
 * Invite-friends popup with a reward gauge that shows progress toward two invite goals and opens
 * the invite reward popup when a goal is reached. Open stores the pending reward list. Start loads
 * the UI, finds the two reward events and calls OpenInto, which fills the goal and reward labels
 * and needs those events already set. Setting starts CheckReward, which prepares the selection and
 * then either shows the invited count at once or, when rewards are pending, steps the gauge up
 * through CheckRewardPopup. The static mInvitedFriendsCount carries the gauge's starting point
 * across openings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGUI_Extend;
using Puzzle;
using Puzzle.Language;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;

namespace Puzzle.Popup.GamePopup
{
    public class NewInviteToFriendPopup : InviteFriendsPopup
    {
        UISlider mSlider;
        ModelEventRewardGuide_Data.Data mFirstInviteEvent;
        ModelEventRewardGuide_Data.Data mSecondInviteEvent;
        ModelReward_Data.Data mFirstReward;
        ModelReward_Data.Data mSecondReward;
        List<int> mRewardList = new List<int>();
        /// <summary>
        /// Static, so it outlives this popup; OnBtnMsgInvite sets it and CheckRewardPopup counts up
        /// from it.
        /// </summary>
        public static int mInvitedFriendsCount = 0;

        public static void Open(List<int> rewardList, int openStagePopNum = 0)
        {
            // Refuses to open on top of another active popup.
            if (PopupManager.Instance.IsActivatePopup())
            {
                UnityEngine.Debug.Log("can not open stage info popup. already another popup active");
                return;
            }
            UniversalAnalytics.LogScreenView("친구 초대창(리워드)");
            WaitResponsePopup.Open(0f);

            PopupObject po = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kInviteToFriend);

            NewInviteToFriendPopup p = po.GetComponent<NewInviteToFriendPopup>();

            p.mRewardList = rewardList;
            p.mOpenStagePopNum = openStagePopNum;

            // A popup whose resources already exist gets OpenInto here; a fresh one gets it from
            // Start after loading.
            if (p.res_ != null)
            {
                p.OpenInto();
            }
        }
        public override void OpenInto()
        {
            base.OpenInto();
            mSlider.value = 0;
            ScriptManager.Inst.WriteTextWithScriptID(mTextWhenNobody, 500017);
            ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("reward/gauge/goal1").gameObject, mFirstInviteEvent.count_);
            ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("reward/gauge/goal2").gameObject, mSecondInviteEvent.count_);
            ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("reward/reward1").gameObject, mFirstReward.crystal_);
            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("reward/reward2").gameObject, 500302);
            // The gauge text starts at 0 out of the second goal; CheckReward updates it later.
            ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("reward/gauge/current").gameObject, 0 + "/" + mSecondInviteEvent.count_.ToString());
            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("btn_selectall/Label").gameObject, ePopupScript.kInviteSelectAll);
            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("6_title").gameObject, ePopupScript.kPlayWithYourFriendsTitle);
        }
        void Start()
        {
            Self = this;
            res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kPlayWithYourFriendsTitle);
            mBtnClose = new NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");
            mBtnInvite = new NguiButton(res_.transform.FindChild("btn_invite").gameObject, ePopupScript.kSend, gameObject, "OnBtnMsgInvite");
            mSelectAll = res_.transform.FindChild("btn_selectall").gameObject.GetComponent<UIToggle>();
            mSelectAll.value = false;
            mBtnSelectAll = new NguiButton(res_.transform.FindChild("btn_selectall").gameObject, gameObject, "OnBtnMsgSelectAll");
            mScroller = res_.transform.FindChild("4_content_stroke/3_content_bg/Scroll View/Table").gameObject.GetComponent<NewInviteToFriendPopupList>();
            mTextWhenNobody = res_.transform.FindChild("4_content_stroke/3_content_bg/Label").gameObject;
            mTextWhenNobody.SetActive(false);

            // Scans the reward guide data for the two invite events by id. The first event's goal
            // is tested before the second's in CheckRewardPopup, and the second event's count is
            // the gauge maximum.
            for (int i = 0; i < NewDataManager.EventRewardGuideData.datas.Count; i++)
            {
                if (NewDataManager.EventRewardGuideData.datas[i].id_ == PopupInviteReward.EVENT_REWARD_CRYSTAL)
                {
                    mFirstInviteEvent = NewDataManager.EventRewardGuideData.datas[i];
                    if (mFirstInviteEvent != null)
                    {
                        mFirstReward = NewDataManager.RewardData.Get(mFirstInviteEvent.reward_id_);
                    }
                }
                else if (NewDataManager.EventRewardGuideData.datas[i].id_ == PopupInviteReward.EVENT_REWARD_CAPE)
                {
                    mSecondInviteEvent = NewDataManager.EventRewardGuideData.datas[i];
                    if (mSecondInviteEvent != null)
                    {
                        mSecondReward = NewDataManager.RewardData.Get(mSecondInviteEvent.reward_id_);
                    }
                }
            }

            mSlider = res_.transform.FindChild("reward/gauge").gameObject.GetComponent<UISlider>();

            OpenInto();
        }

        public override void Setting()
        {
            base.Setting();
            StartCoroutine(CheckReward());
        }

        private IEnumerator CheckReward()
        {
            yield return null;
            // Select-all and invite are enabled only when mInviteFriends is not empty, and in that
            // case everything is selected through OnBtnMsgSelectAll.
            mSelectAll.enabled = mInviteFriends.Count > 0;
            mBtnInvite.SetEnabled(mInviteFriends.Count > 0);
            mSelectAll.value = mInviteFriends.Count > 0;
            if (mInviteFriends.Count > 0)
            {
                OnBtnMsgSelectAll();
            }

            // Until the resources exist, the coroutine restarts itself and runs these steps again
            // on a later frame.
            if (res_ == null)
            {
                StartCoroutine(CheckReward());
                yield break;
            }

            if (mRewardList == null)
            {
                mRewardList = new List<int>();
            }

            // Without pending rewards, the gauge jumps straight to the current invited count.
            if (mRewardList == null || mRewardList.Count == 0)
            {
                UpdateInvitedFriends(NewFriends.InvitedFriends.Count);
            }
            else
            {
                StartCoroutine(CheckRewardPopup());
            }
        }

        private IEnumerator CheckRewardPopup()
        {
            yield return new WaitForSeconds(0.1f);
            // Each pass, run 0.1 seconds apart, raises the count by one, up to the smaller of the
            // invited count and the second goal.
            if (mInvitedFriendsCount < Mathf.Min(NewFriends.InvitedFriends.Count, mSecondInviteEvent.count_))
            {
                mInvitedFriendsCount++;
            }
            UpdateInvitedFriends(mInvitedFriendsCount);

            // The buttons stay disabled while the gauge climbs and come back only when it stops
            // without a reward.
            SetActiveButtonAll(false);
            // Reaching a goal while the invite reward is enabled closes all popups and opens the
            // reward popup with that reward removed from the list. For example, with a start of 2,
            // 5 invited and goals 3 and 10, the first pass reaches 3 and opens the first reward.
            // With the reward disabled, it climbs to 5 and re-enables the buttons.
            if (mFirstInviteEvent.count_ == mInvitedFriendsCount && NewUserData.Self.EnableInviteReward > 0)
            {
                yield return new WaitForSeconds(0.5f);
                Puzzle.UI.UiManager.Inst.popup_.CloseAll();
                mRewardList.Remove(mFirstReward.id_);
                PopupInviteReward.OpenOnInvitePopup(true, mRewardList, mFirstReward.crystal_);
            }
            else if (mSecondInviteEvent.count_ == mInvitedFriendsCount && NewUserData.Self.EnableInviteReward > 0)
            {
                yield return new WaitForSeconds(0.5f);
                Puzzle.UI.UiManager.Inst.popup_.CloseAll();
                mRewardList.Remove(mSecondReward.id_);
                PopupInviteReward.OpenOnInvitePopup(false, mRewardList, 0);
            }
            else if (mInvitedFriendsCount < Mathf.Min(NewFriends.InvitedFriends.Count, mSecondInviteEvent.count_))
            {
                StartCoroutine(CheckRewardPopup());
            }
            else
            {
                SetActiveButtonAll(true);
            }
        }

        private void UpdateInvitedFriends(int invitedFriendCount)
        {
            // The fill is capped at 1: with a second goal of 10, 4 invited gives 0.4 and 12
            // invited gives 1.
            mSlider.value = Mathf.Min((float)invitedFriendCount / (float)mSecondInviteEvent.count_, 1);
            ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("reward/gauge/current").gameObject, invitedFriendCount.ToString() + "/" + mSecondInviteEvent.count_.ToString());
        }

        public override void OnBtnMsgInvite()
        {
            // Stores the invited count before the base invite runs, which marks where the next
            // gauge animation starts.
            mInvitedFriendsCount = NewFriends.InvitedFriends.Count;
            base.OnBtnMsgInvite();
        }
        public override void Release()
        {
            // Only hides the resources rather than destroying them, so res_ stays set.
            res_.SetActive(false);
        }
    }
}
