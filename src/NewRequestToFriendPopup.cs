/*
 * Shows a list of social friends who are not yet in the request history, lets the player check
 * them, and sends a request of the chosen type in batches of at most 50. Open sets the type, the
 * stage number to return to and a callback on the instance that the popup manager returns. Start
 * builds the UI, shows a wait popup and checks connectivity; when online it asks the net manager
 * for the request history, except for crystal gifts. OnSocialRequestHistoryLoad stores a history
 * list and rebuilds the list through SetList. The static Self, history and rainbow-request lists
 * are shared, and a successful send moves sent ids from mFriends into the history.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NGUI_Extend;
using Puzzle;
using Puzzle.Language;
using Puzzle.UI;
using Puzzle.Social;
using Puzzle.Global;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;

public class NewRequestToFriendPopup : PopupObjectWithPrefabData    
{
    /// <summary>
    /// Set in Awake and again in Open; the static SetList and OnSocialRequestHistoryLoad reach the
    /// instance only through it, so they need a live popup.
    /// </summary>
    public static NewRequestToFriendPopup Self;

    GameObject mViewAllActive;
    GameObject mViewAllInactive;
    GameObject mPuzzleHeroesActive;
    GameObject mPuzzleHeroesInActive;
    GameObject mTextWhenNobody;
    UIToggle mSelectAll;

    NguiButton mBtnSelectAll;
    NguiButton mBtnMsgSend;
    NguiButton mBtnClose;

    NewRequestToFriendPopupList mScroller;

    /// <summary>
    /// Picks the title, the icon, the empty-list text and the request code sent.
    /// </summary>
    public eSelectFriendType mSelectFriendType = eSelectFriendType.kInvite;

    List<SocialFriend> mFriends = new List<SocialFriend>();
    /// <summary>
    /// FbIds of checked friends, filled by Toggle and OnBtnMsgSelectAll and consumed from the front
    /// in batches by OnBtnMsgSend.
    /// </summary>
    public List<string> mCheckFriends = new List<string>();
    /// <summary>
    /// True while a request is in flight; tab switches are ignored meanwhile.
    /// </summary>
    bool mIsSending;
    /// <summary>
    /// Built only by the List&lt;int&gt; overload of UpdateHistoryFriends and exposed through
    /// RequesFriends.
    /// </summary>
    static List<SocialFriend> mRequestRainbowFriends = new List<SocialFriend>();
    /// <summary>
    /// FbIds already requested; SetList leaves these out, and each successful send adds the ids it
    /// reached.
    /// </summary>
    static List<string> mFriendsHistory = new List<string>();

    /// <summary>
    /// 들어온 곳에 돌아가는 popup.
    /// </summary>
    int mOpenStagePopNum = 0;

    /// <summary>
    /// Invoked first in the connectivity callback, whether or not the connection succeeded.
    /// </summary>
    System.Action mOpenCallback;

    public static List<SocialFriend> RequesFriends { get { return mRequestRainbowFriends; } }

    /// <summary>
    /// The fields are set after the popup is returned; Start reads mSelectFriendType, so this
    /// relies on Start running after this call, which Unity schedules later than Awake.
    /// </summary>
    public static void Open(eSelectFriendType selectFriendType, System.Action OpenCallback, int openStagePopNum = 0)
    {
        Self = UiManager.Inst.popup_.Open(ePopup.kRequestToFriend) as NewRequestToFriendPopup;

        Self.mSelectFriendType = selectFriendType;
        Self.mOpenStagePopNum = openStagePopNum;
        Self.mOpenCallback = OpenCallback;        
    }


    /// <summary>
    /// Rebuilds mFriends from game friends, plus invite-list friends when isAll, skipping ids in
    /// the history. It also re-enables close and closes the wait popup. It does not refresh the
    /// scroller; callers do that.
    /// </summary>
    static void SetList(bool isAll)
    {
        if(Self.mBtnClose != null)
            Self.mBtnClose.SetEnabled(true);

        WaitResponsePopup.Close();

        Self.mFriends.Clear();

        foreach (var friend in NewFriends.GameFriends)
        {
            if (!IsContainHistory(friend.Value.FbId))
            {
                Self.mFriends.Add(new SocialFriend(friend.Value.FbId, friend.Value.Name, friend.Value.PictureUrl));
            }
        }

        if (isAll)
        {
            foreach (var friend in InviteFriendsManager.Friends)
            {
                if (!IsContainHistory(friend.Value.FbId))
                {
                    Self.mFriends.Add(friend.Value);
                }
            }
        }

        if (Self.mBtnMsgSend != null)
        {
            Self.mBtnMsgSend.SetEnabled(Self.mFriends.Count > 0);
        }

        if (Self.mTextWhenNobody != null)
        {
            Self.mTextWhenNobody.SetActive(Self.mFriends.Count <= 0);
        }

        Self.SetSendBtAndSelectAllBt(Self.mFriends.Count);
    }

    /// <summary>
    /// With listCount &gt; 0 the select-all toggle is enabled and on, and every friend gets
    /// checked; with 0 it is disabled and off.
    /// </summary>
    void SetSendBtAndSelectAllBt(int listCount)
    {
        if (mSelectAll != null)
        {
            mSelectAll.enabled = false;
            mSelectAll.enabled = listCount > 0;
            mSelectAll.value = listCount > 0;
        }
        
        if (mBtnMsgSend != null)
        {
            mBtnMsgSend.SetEnabled(listCount > 0);
        }

        if (listCount > 0)
        {
            // OnBtnMsgSelectAll does nothing while the wait popup is open, which is why SetList
            // closes that popup before reaching here.
            OnBtnMsgSelectAll();
        }
    }

    /// <summary>
    /// Linear scan; a null id never matches.
    /// </summary>
    public static bool IsContainHistory(string id)
    {
        if (id == null)
            return false;

        for(int i = 0; i < mFriendsHistory.Count; i++)
        {
            if (id == mFriendsHistory[i])
                return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces the history with a copy of the given list, so later changes to the argument do not
    /// leak in.
    /// </summary>
    public static void UpdateHistoryFriends(List<string> friendsHistory)
    {
        mFriendsHistory.Clear();
        for(int i = 0; i < friendsHistory.Count; i++)
        {
            string friend = friendsHistory[i];
            mFriendsHistory.Add(friend);
        }
    }

    public static void OnSocialRequestHistoryLoad(eSocialReqeustCode request_code, List<string> friendsHistory)
    {
        UpdateHistoryFriends(friendsHistory);
        
        SetList(true);

        Self.UpdateScroller();       
    }

    /// <summary>
    /// Rebuilds the rainbow-request list from game friends and invite friends, then removes each
    /// friend whose FbId matches FBManager.GetFBId of a given number. Only the first match per
    /// number is removed, so a friend present in both sources stays once.
    /// </summary>
    public static void UpdateHistoryFriends(List<int> friendsHistory)
    {
        mRequestRainbowFriends.Clear();
        foreach (var friend in NewFriends.GameFriends)
        {
            mRequestRainbowFriends.Add(new SocialFriend(friend.Value.FbId, friend.Value.Name, friend.Value.PictureUrl));
        }
        foreach (var friend in InviteFriendsManager.Friends)
        {
            mRequestRainbowFriends.Add(friend.Value);
        }
        for (int i = 0; i < friendsHistory.Count; i++)
        {
            int friend = friendsHistory[i];
            for (int j = 0; j < mRequestRainbowFriends.Count; j++)
            {
                if (mRequestRainbowFriends[j].FbId == FBManager.GetFBId(friend))
                {
                    mRequestRainbowFriends.RemoveAt(j);
                    break;
                }
            }
        }
    }

    private void Awake() 
    {
        Self = this;    
    }

    // Use this for initialization
    private void Start()
    {
        // Title script id depends on the type; see GetTitleScriptNum.
        res_ = LoadInstantiateAndSettingDepthWithTitle(GetTitleScriptNum(mSelectFriendType));

        mScroller = Common.GO.GetChild(res_, PrefabInfo.GetValue("scroll_view")).transform.FindChild("Table").GetComponent<NewRequestToFriendPopupList>();
        mSelectAll = res_.transform.FindChild("btn_selectall").gameObject.GetComponent<UIToggle>();

        mBtnSelectAll = new NguiButton(res_.transform.FindChild("btn_selectall").gameObject, gameObject, "OnBtnMsgSelectAll");
        ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("btn_selectall/Label").gameObject, 200032);//모두 선택

        mBtnClose = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_close")), gameObject, "OnBtnMsgClose");

        new NguiButton(res_.transform.FindChild("btn_tab1").gameObject, gameObject, "OnBtnMsgAll");
        new NguiButton(res_.transform.FindChild("btn_tab2").gameObject, gameObject, "OnBtnMsgPuzzleHeros");

        mBtnMsgSend = new NguiButton(res_.transform.FindChild("btn_mint").gameObject, 200043, gameObject, "OnBtnMsgSend");//요청보내기

        // Both stay disabled until SetList runs or the offline branch re-enables close.
        mBtnClose.SetEnabled(false);
        mBtnMsgSend.SetEnabled(false);

        InitPosAndLayer();

        res_.transform.FindChild("icon/rainbow").gameObject.SetActive(mSelectFriendType == eSelectFriendType.kRequestRainbow||
            mSelectFriendType == eSelectFriendType.kGiftRainbowForDaily);
        res_.transform.FindChild("icon/key").gameObject.SetActive(mSelectFriendType == eSelectFriendType.kRequestGateKey);
        res_.transform.FindChild("icon/crystal").gameObject.SetActive(mSelectFriendType == eSelectFriendType.kGiftCrystal);

        mViewAllActive = res_.transform.FindChild("btn_tab1/acitve").gameObject;
        mViewAllInactive = res_.transform.FindChild("btn_tab1/inacitve").gameObject;
        mPuzzleHeroesActive = res_.transform.FindChild("btn_tab2/acitve").gameObject;
        mPuzzleHeroesInActive = res_.transform.FindChild("btn_tab2/inacitve").gameObject;

        mTextWhenNobody = res_.transform.FindChild("4_content_stroke/3_content_bg/Label").gameObject;

        // kInvite has no case here, so the label keeps whatever text the prefab has.
        switch (mSelectFriendType)
        {
            case eSelectFriendType.kRequestRainbow:
            case eSelectFriendType.kRequestGateKey:
                ScriptManager.Inst.WriteTextWithScriptID(mTextWhenNobody, 500016);
                break;

            case eSelectFriendType.kGiftRainbowForDaily:
            case eSelectFriendType.kGiftCrystal:
                ScriptManager.Inst.WriteTextWithScriptID(mTextWhenNobody, 500019);
                break;
        }
        

        mTextWhenNobody.SetActive(false);

        // Stays open until SetList or the offline branch closes it.
        WaitResponsePopup.Open();

        UpdateScroller();

        In(0);

        NewNetManager.Self.InternetConnection((bool connect) =>
        {
            if(mOpenCallback != null)
            {
                mOpenCallback();
            }

            if (connect)
            {
                // The popup may have been closed while the connectivity check was pending.
                if (Self == null || PopupManager.Instance.IsOpen(ePopup.kRequestToFriend) == false)
                    return;                    

                // Crystal gifts skip the history request;
                // ConvertSelectFriendsTypeToSocialRequestCode has no mapping for them anyway.
                if (mSelectFriendType != eSelectFriendType.kGiftCrystal)
                {
                    eSocialReqeustCode rcode = ConvertSelectFriendsTypeToSocialRequestCode(mSelectFriendType);
                    if (rcode != eSocialReqeustCode.kUnknown)
                        NewNetManager.Self.LoadSocialRequestHistoryFromRequestToFriendPopup(rcode);
                }
                else
                {
                    UpdateScroller();
                }
                
            }
            else
            {
                if (Self == null || PopupManager.Instance.IsOpen(ePopup.kRequestToFriend) == false)
                    return;

                mBtnClose.SetEnabled(true);
                WaitResponsePopup.Close();

                // When the recharge popup is open, the offline popup gets a callback that
                // re-enables the crystal and rainbow buy buttons.
                if (PopupManager.Instance.IsOpen(ePopup.kRechargeRainbow))
                {
                    InternetBadConnectionPopup.Open(() =>
                        {
                            UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(true);
                            UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(true);
                        }, true);
                }
                else
                    InternetBadConnectionPopup.Open(null, true);
            }
        });
    }

    /// <summary>
    /// kInvite and kGiftCrystal both fall to the default title.
    /// </summary>
    private int GetTitleScriptNum(eSelectFriendType selectFriendType)
    {
        switch (selectFriendType)
        {
            case eSelectFriendType.kGiftRainbowForDaily:
                return 200075;

            case eSelectFriendType.kRequestRainbow:
                return 200076;

            case eSelectFriendType.kRequestGateKey:
                return 200077;

            default:
                return 200041;
        }
    }

    public override void Out()
    {
        Out(new Vector3(-1024f, 0f, 0f));
    }
  
    /// <summary>
    /// Copies mFriends into the ArrayList that the scroller takes, and turns off select-all when
    /// nothing is left.
    /// </summary>
    void UpdateScroller()
    {            
        ArrayList a = new ArrayList();

        for (int i = 0; i < mFriends.Count; i++)
        {
            a.Add(mFriends[i]);
        }

        mScroller.SetData(a);
        if (a.Count == 0)
        {
            mSelectAll.value = false;
        }
    }

    public void OnBtnMsgClose()
    {
        // Ignored while the wait popup is showing, so the popup cannot close mid-request.
        if (WaitResponsePopup.DoOpen())
            return;

        SoundManager.Inst.Play(eSndEfm.kClosePopup);

        PopupManager.Close(this);
        UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);

        // A positive world stage number is split into episode and stage numbers to reopen the
        // stage popup the player came from.
        if (mOpenStagePopNum > 0)
        {
            NewStageInPopup.Open(NewWorldManager.GetEpisodeNoForWorldStageNo(mOpenStagePopNum),
                                    NewWorldManager.GetStageNoForWorldStageNo(mOpenStagePopNum));
        }
    }

    void OnBtnMsgAll()
    {
        if (WaitResponsePopup.DoOpen())
            return;

        // Ignored if this tab is already active or a send is in flight.
        if (mViewAllActive.activeInHierarchy)
            return;

        if (mIsSending) return;

        mViewAllActive.SetActive(true);
        mViewAllInactive.SetActive(false);
        mPuzzleHeroesActive.SetActive(false);
        mPuzzleHeroesInActive.SetActive(true);

        // SetList already selects all; the toggle and checks are cleared here, then
        // SetSendBtAndSelectAllBt selects all again after the scroller has the new data. A
        // non-empty tab therefore opens with every friend checked.
        SetList(true);
        if (mSelectAll.value)
        {
            mSelectAll.value = false;
        }
        mCheckFriends.Clear();
        ArrayList a = new ArrayList();

        for (int i = 0; i < mFriends.Count; i++)
        {
            a.Add(mFriends[i]);
        }

        mScroller.SetData(a);
        SetSendBtAndSelectAllBt(a.Count);
    }

    void OnBtnMsgPuzzleHeros()
    {
        if (WaitResponsePopup.DoOpen())
            return;

        if (mPuzzleHeroesActive.activeInHierarchy)
            return;

        if (mIsSending) return;

        mViewAllActive.SetActive(false);
        mViewAllInactive.SetActive(true);
        mPuzzleHeroesActive.SetActive(true);
        mPuzzleHeroesInActive.SetActive(false);
        // Game friends only; the same select-all sequence as the other tab follows.
        SetList(false);
        if (mSelectAll.value)
        {
            mSelectAll.value = false;
        }
        mCheckFriends.Clear();
        
        ArrayList a = new ArrayList();

        for (int i = 0; i < mFriends.Count; i++)
        {
            a.Add(mFriends[i]);
        }

        mScroller.SetData(a);
        SetSendBtAndSelectAllBt(a.Count);
    }

    /// <summary>
    /// Flips an FbId in or out of the checked list and returns its new state.
    /// </summary>
    public virtual bool Toggle(string friend)
    {

        Debug.Log(mCheckFriends.Count);
        if (mCheckFriends.Contains(friend))
        {
            mCheckFriends.Remove(friend);
            return false;
        }
        else
        {
            mCheckFriends.Add(friend);
            return true;
        }
    }

    public virtual bool GetCheck(string friend)
    {
        return mCheckFriends.Contains(friend);
    }

    /// <summary>
    /// Clears all checks, then checks every listed friend only if the toggle is on, so turning the
    /// toggle off unchecks everyone.
    /// </summary>
    void OnBtnMsgSelectAll()
    {
        if (WaitResponsePopup.DoOpen())
            return;

        mCheckFriends.Clear();

        if (mSelectAll != null)
        {
            if (mSelectAll.value)
            {
                foreach (var friend in mFriends)
                    mCheckFriends.Add(friend.FbId);
            }
        }
    }

    /// <summary>
    /// kGiftCrystal and any other unmapped type log and return kUnknown.
    /// </summary>
    static eSocialReqeustCode ConvertSelectFriendsTypeToSocialRequestCode(eSelectFriendType select_friend_type)
    {
        switch (select_friend_type)
        {
            case eSelectFriendType.kGiftRainbowForDaily :
                return eSocialReqeustCode.kGiftRainbowForDaily;
            
            case eSelectFriendType.kInvite:
                return eSocialReqeustCode.kInvite;
            
            case eSelectFriendType.kRequestGateKey:
                return eSocialReqeustCode.kRequestGateKey;

            case eSelectFriendType.kRequestRainbow:
                return eSocialReqeustCode.kRequestRainbow;

            default:
                Debug.Log("err - "+ select_friend_type);
                break;
        }
        return eSocialReqeustCode.kUnknown;
    }

    /// <summary>
    /// Sends to the first 50 checked ids. On success, when more than 50 were checked, it drops that
    /// batch and calls itself again. For example, 120 checked go out as 50, 50, then 20, and only
    /// the last batch closes the popup.
    /// </summary>
    public void OnBtnMsgSend()
    {
        if (WaitResponsePopup.DoOpen())
            return;

        if (mCheckFriends.Count <= 0)
            return;

        WaitResponsePopup.Open();
        eSocialReqeustCode rcode = ConvertSelectFriendsTypeToSocialRequestCode(mSelectFriendType);

        if (rcode != eSocialReqeustCode.kUnknown)
        {
            // Captured before sending; decides whether the success callback sends another batch.
            bool reCallFuc = (mCheckFriends.Count > 50);
            List<string> to = new List<string>();

            mBtnMsgSend.SetEnabled(false);
            mIsSending = true;

            if (mCheckFriends.Count > 50)
            {
                for (int i = 0; i < 50; i++)
                {
                    to.Add(mCheckFriends[i]);
                }
            }
            else
            {
                for (int i = 0; i < mCheckFriends.Count; i++)
                {
                    to.Add(mCheckFriends[i]);
                }
            }

            System.Action onSuccess = () =>
            {
                Debug.Log("OnBtnMsgSend to.Count:" + to.Count + "\n");
                for (int i = 0; i < to.Count; i++)
                {
                    // Only ids still in mFriends are moved to the history.
                    int sindex = GetIdxFBIdInFriends(to[i]);
                    if (sindex >= 0)
                    {
                        mFriends.RemoveAt(sindex);
                        mFriendsHistory.Add(to[i]);
                    }
                }
                Self.mTextWhenNobody.SetActive(mFriends.Count <= 0);
                UpdateScroller();

                if (reCallFuc)
                {
                    // Drops the sent batch, which is the first entries of mCheckFriends, the same
                    // ones copied into the to list.
                    mCheckFriends.RemoveRange(0, Mathf.Min(to.Count, mCheckFriends.Count));
                    // Closed first because OnBtnMsgSend returns early while the wait popup is
                    // open.
                    WaitResponsePopup.Close();
                    OnBtnMsgSend();
                    return;
                }
                else
                {
                    // Closes whichever popup is on top, not necessarily this one.
                    PopupObject po = PopupManager.Instance.GetLastPopup();
                    PopupManager.Close(po);

                    PopupManager.Instance.ShiftAll(MatchThree.eDir.kRight);

                    if (mOpenStagePopNum > 0)
                    {
                        NewStageInPopup.Open(NewWorldManager.GetEpisodeNoForWorldStageNo(mOpenStagePopNum),
                                                NewWorldManager.GetStageNoForWorldStageNo(mOpenStagePopNum));
                    }
                    mBtnMsgSend.SetEnabled(true);
                }
                mIsSending = false;
                WaitResponsePopup.Close();
            };

            // Checks and list are left as they were, so the same selection can be sent again.
            System.Action onFail = () =>
            {
                mBtnMsgSend.SetEnabled(true);
                mIsSending = false;
                WaitResponsePopup.Close();
            };

            AppRequestManager.SendRequest(this.gameObject, rcode, to, onSuccess, onFail);

        }
    }

    /// <summary>
    /// Maps FbIds to game ids by scanning the game friends; ids with no game friend add nothing.
    /// </summary>
    List<int> GetGameFriend(List<string> fbFriends)
    {
        List<int> idx = new List<int>();
        foreach (var fb in fbFriends)
        {
            foreach (var friend in NewFriends.GameFriends)
            {
                if (friend.Value.FbId == fb)
                {
                    idx.Add(friend.Value.GameId);
                }
            }
        }
        return idx;
    }

    /// <summary>
    /// Index of the first friend with the given FbId, or -1 if none.
    /// </summary>
    int GetIdxFBIdInFriends(string id)
    {
        for (int i = 0; i < mFriends.Count; i++)
        {
            if (mFriends[i].FbId == id)
            {
                return i;
            }
        }
        return -1;
    }
}
