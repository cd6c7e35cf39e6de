/*
 * Shows the player's received requests and gift crystals in a popup, accepts one or all of them,
 * and switches to a send or FB-login prompt when none are left. On the first Open, Start loads the
 * prefab, caches the widgets, sets the static Self and calls Init; later opens call Init directly.
 * Init resets the widgets, disables closing behind a wait popup, checks the connection, loads the
 * rainbow-send history into mSendedFriends and asks AppRequestManager for requests. UpdateList
 * keeps a sorted copy in mRequests, which Accept and OnBtnMsgAcceptAll consume while keeping the
 * HUD count in step.
 */
using UnityEngine;
using System.Collections;
using System;
using MatchThree;
using System.Collections.Generic;
using Puzzle.Social;
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.Popup.GamePopup;

class NewMessageCenter : PopupObjectWithPrefabData
{
    List<NewFriends.Friend> mSendFriends = new List<NewFriends.Friend>();
    /// <summary>
    /// Game ids of friends found in the rainbow-send history. OnSocialRequestHistoryLoad refills
    /// it, and every AcceptRequest call receives it.
    /// </summary>
    List<int> mSendedFriends = new List<int>();
    /// <summary>
    /// Blocks repeated taps on the connect button until Init clears it on the next open.
    /// </summary>
    bool mClickFacebookBT;

    #region " Member "
    NGUI_Extend.NguiButton mBtnClose;
    NGUI_Extend.NguiButton mBtn;
    NGUI_Extend.NguiButton mFacebookBtn;

    GameObject mNotice;
    GameObject mNobodyScript;

    NewMessageCenterList mScroller;
    System.Action mCallback;

    /// <summary>
    /// The popup's own sorted copy of the received messages. Accept and accept-all remove from it,
    /// and the scroller is rebuilt from it.
    /// </summary>
    List<Puzzle.Social.IReceptionMessage> mRequests = new List<Puzzle.Social.IReceptionMessage>();

    /// <summary>
    /// Set in Start and read by Open to tell the first open, whose Init runs from Start, from later
    /// ones.
    /// </summary>
    public static NewMessageCenter Self;
    #endregion
    public static void Open(System.Action callback) {
        // Nothing opens while another popup is reported active.
        if (!Puzzle.Popup.PopupManager.Instance.IsActivatePopup()) {
            // 팝업 열기
            Puzzle.Popup.PopupObject popup = Puzzle.UI.UiManager.Inst.popup_.Open(Puzzle.Popup.ePopup.kMessageCenter);
            // 팝업 찾기
            NewMessageCenter mSelf = popup.gameObject.GetComponent<NewMessageCenter>();
			
            // Stored before Init, so both the connection-failure path and Close can invoke it.
            mSelf.mCallback = callback;
			
			// 처음 열 때는 Start()에서 초기화한다.
			if (Self)
				mSelf.Init();
        }
    }
	
	public void Init() {
		
		// Init does nothing before Start has run, since the widgets it touches are found there.
		if (Self != null) {
			res_.SetActive(true);
			
			mScroller.gameObject.SetActive(false);

	        //버튼 다 숨기기
	        PassiveAll();
	        mRequests.Clear();

	        //사과박스에 상주해주는 텍스트 불러오기
	        ScriptManager.Inst.WriteTextWithScriptID(mNotice, 200082);

	        ScriptManager.Inst.WriteTextWithScriptID(mNobodyScript.transform.FindChild("Label").gameObject, ePopupScript.kSendRainbowToHelpYourFriends);
	        ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("6_title").gameObject, ePopupScript.kMessageCenterTitle);    //제목

	        ScriptManager.Inst.WriteTextWithScriptID(mFacebookBtn.go_.transform.FindChild("Label").gameObject, ePopupScript.kConnectFB);  //"FACEBOOK연동하기" 버튼 이름

	        In(0f);

	        //로딩중, Close 버튼 막을 때
	        mBtnClose.SetEnabled(false);
	        WaitResponsePopup.Open(0f);

	        NewNetManager.Self.InternetConnection(delegate (bool connect) {
	            
	            	//통신 성공!
	            if (connect) {
	                System.Action<object> callback = delegate(object param) {
                    // A null history counts as no friends sent to. Otherwise FB ids are mapped to
                    // game ids and unknown ones are dropped, e.g. ["a","b"] with only "a" known as
                    // game id 7 gives [7].
                    if (param == null) {
	                        Self.OnSocialRequestHistoryLoad(new List<int>());
                    }
                    else {
	                        List<string> fbIds = (List<string>)param;
	                        List<int> uuids = new List<int>();

                        for (int i = 0; i < fbIds.Count; i++) {
	                            NewFriends.Friend f = NewFriends.GetFriend(fbIds[i]);
	                            if (f != null)
	                                uuids.Add(f.GameId);
	                        }
	                        Self.OnSocialRequestHistoryLoad(uuids);
	                    }
	                };
	                NewNetManager.Self.LoadSocialRequestHistoryForGiftRainbow(callback);
	                AppRequestManager.GetRequests();
	            }
	            else {
	                //통신실패 / do cancel 
	                if (mCallback != null)
	                    mCallback();

	                // Close 버튼 좀 되게 하고
	                mBtnClose.SetEnabled(true);

	                // 로딩도 닫고
	                WaitResponsePopup.Close();

	                //연결창 띄우기
	                InternetBadConnectionPopup.Open(null, true);
	            }
	        });


	        // Cleared here so the connect button works again after the popup is reopened.
	        mClickFacebookBT = false;
		}


	}

	
    void Start()
    {
        Self = this;
        // 프리팹 로드, 화면에 배치
        res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kMessageCenterTitle);
        // 미리 준비해 놓은 오브젝트 찾아놓기
        mScroller = Common.GO.GetChild(res_, PrefabInfo.GetValue("scroll_view")).transform.FindChild("Table").GetComponent<NewMessageCenterList>();
        mNobodyScript = res_.transform.FindChild("4_content_stroke/3_content_bg3").gameObject;
        // Closing is routed through OnBtnMsgClose, which ignores the tap while a wait popup is
        // open.
        mBtnClose = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_close")), this.gameObject, "OnBtnMsgClose");

        InitPosAndLayer(0f);

        mFacebookBtn = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_connect").gameObject, ePopupScript.kConnectFB, this.gameObject, "OnConnectFB");
        GameObject freeCrystalCount = mFacebookBtn.go_.transform.FindChild("ico_freecrystal/amount").gameObject;

        mNotice = res_.transform.FindChild("Label").gameObject;
        ScriptManager.Inst.WriteTextWithScriptID(mNotice, 200082);
        mNotice.SetActive(false);

        // The connect button's crystal amount is read from a fixed reward table entry.
        ModelReward_Data.Data freeCrystalCountData = NewDataManager.RewardData.Get(2209016);
        ScriptManager.Inst.WriteTextNumber(freeCrystalCount, freeCrystalCountData.crystal_.ToString());
        mFacebookBtn.go_.SetActive(false);

        // Created with the OnBtn handler; SetEmptyRecvMode later points this same button's
        // UIButtonMessage at OnBtnMsgGoSendMode.
        mBtn = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_ok")), ePopupScript.kSend, this.gameObject, "OnBtn");
        mBtn.go_.SetActive(false);

        foreach (KeyValuePair<int, NewFriends.Friend> keyAndValue in NewFriends.GameFriends)
            mSendFriends.Add(keyAndValue.Value);

        //정보가져온후 호출
        Init();
    }

    void OnConnectFB() {
        // Guards against double taps; only Init resets the flag.
        if (mClickFacebookBT)
            return;

        mClickFacebookBT = true;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);
        // Closes the popup before the connection check and login; this close is skipped while a
        // wait popup is up.
        OnBtnMsgClose();

        // Data loading
        WaitResponsePopup.Open(0f);

        // 통신 체크
        NewNetManager.Self.InternetConnection(delegate(bool connect) {
            // Data loading
            WaitResponsePopup.Close();

            // 통신 성공!
            if (connect) {
                Puzzle.GameManager.Inst.ShowNewAccountRewardPopup = true;
                Puzzle.Social.FBManager.Inst.LoginFBFromWorldMap();
            }
            // 통신 실패!
            else {
                InternetBadConnectionPopup.Open(null, true);
            }
        });

    }

    public void SetEmptyRecvMode() {
		
		// FB 로긴 상태이면 보내기 버튼 활성화, 그렇지 않으면 FB 로긴 버튼
		if (FB.IsLoggedIn) {
		    // Logged in gives the send layout, with the button relabelled and rerouted to open
		    // send mode; not logged in gives the connect prompt.
		    SetBtSend();
		    ScriptManager.Inst.WriteTextWithScriptID(mBtn.label_, 200013);
		    mBtn.go_.GetComponent<UIButtonMessage>().functionName = "OnBtnMsgGoSendMode";
		}
		else {
			ActiveFacebook();
		}
	}

    //전부다 끔
    void PassiveAll() {
        // Each layout method below sets all four widgets, so whichever runs last alone decides
        // what is visible.
        mBtn.go_.SetActive(false);
        mNobodyScript.SetActive(false);
        mFacebookBtn.go_.SetActive(false);
        mNotice.SetActive(false);
    }

    //페이스북 연동필요
    void ActiveFacebook() {
        mNobodyScript.SetActive(true);
        mFacebookBtn.go_.SetActive(true);
        mNotice.SetActive(false);
        mBtn.go_.SetActive(false);
    }

    //사과상자에 있어요
    void ActiveNotice() {
        mNobodyScript.SetActive(false);
        mFacebookBtn.go_.SetActive(false);
        mNotice.SetActive(true);
        mBtn.go_.SetActive(false);
    }

    //보내기 버튼 활성화
    void SetBtSend() {
        // Unlike ActiveFacebook, this pairs the empty-list text with the send button instead of
        // the connect button.
        mNobodyScript.SetActive(true);
        mFacebookBtn.go_.SetActive(false);
        mNotice.SetActive(false);
        mBtn.go_.SetActive(true);
    }

    public void UpdateList(List<Puzzle.Social.IReceptionMessage> requests) {
        // The wait popup opened by Init is closed only when the message center is actually open.
        if(Puzzle.Popup.PopupManager.Instance.IsOpen(Puzzle.Popup.ePopup.kMessageCenter))
            WaitResponsePopup.Close();

        Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(requests.Count);

        mBtnClose.SetEnabled(true);

        if (requests.Count > 0) {
            ActiveNotice();

            ArrayList list = new ArrayList();
            // Requests are copied into mRequests, so later removals don't touch the caller's list.
            mRequests.Clear();
            foreach (IReceptionMessage request in requests) {
                mRequests.Add(request);
            }

            mRequests.Sort(CompareReceptionMessage);
            // Reverse flips the whole comparator order. For example, two requests of the same code
            // end up oldest first, because the comparator puts the newer one first.
            mRequests.Reverse();

            foreach (IReceptionMessage request in mRequests)
                list.Add(request);

            mScroller.gameObject.SetActive(true);
            mScroller.SetData(list);
        }
        else {
            // An empty list switches to the send or connect prompt instead of the scroller.
            SetEmptyRecvMode();
        }
    }

    /// <summary>
    /// Comparator for List.Sort, where a negative result puts a first. Nulls go last. Between two
    /// gift crystals, those with sender id 0 go first. A gift crystal goes after a daily rainbow
    /// request but before any other request, and daily rainbow requests go before the rest.
    /// </summary>
    static int CompareReceptionMessage(IReceptionMessage a, IReceptionMessage b)
    {
        if (a == null && b == null)
            return 0;
        if (a == null)
            return 1;
        if (b == null)
            return -1;

        GiftCrystal lhsGiftCrystal = a as GiftCrystal;
        GiftCrystal rhsGiftCrystal = b as GiftCrystal;

        eSocialReqeustCode lhsCode = eSocialReqeustCode.kUnknown;
        eSocialReqeustCode rhsCode = eSocialReqeustCode.kUnknown;
        RequestNode lhs = a as RequestNode;
        if (lhs != null)
            lhsCode = SocialUtils.GetReqeustCodeForAppRequestData(lhs.data_);

        RequestNode rhs = b as RequestNode;
        if (rhs != null)
            rhsCode = SocialUtils.GetReqeustCodeForAppRequestData(rhs.data_);

        // gift crystal 비교
        if (a is GiftCrystal) {
            if (b is GiftCrystal) {
                if (lhsGiftCrystal.sender_id_ == 0)
                    return (rhsGiftCrystal.sender_id_ == 0) ? 0 : -1;
                return (rhsGiftCrystal.sender_id_ == 0) ? 1 : 0;
            }
            if (rhsCode == Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily) {
                return 1;
            }
            return -1;
        }
        else if (b is GiftCrystal) {
            if (lhsCode == Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily) {
                return -1;
            }
            return 1;
        }

        //무지개 요청 비교
        if (lhsCode != Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily && rhsCode == Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily)
            return 1;
        if (lhsCode == Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily && rhsCode != Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily)
            return -1;

        //본격적인 비교
        if (lhsCode == rhsCode) {
            // Equal codes with no RequestNode on either side, such as two unknown message types,
            // compare equal.
            if (lhs == null && rhs == null)
                return 0;
            if (lhs == null)
                return 1;
            if (rhs == null)
                return -1;

            DateTime lhsTime = DateTime.Parse(lhs.created_time_);  // 내림차순
            DateTime rhsTime = DateTime.Parse(rhs.created_time_);

            if (lhsTime > rhsTime)
                return -1;
            else if (lhsTime < rhsTime)
                return 1;
            return 0;
        }

        //키 요청 비교
        if (lhsCode == Puzzle.Global.eSocialReqeustCode.kRequestGateKey && rhsCode != Puzzle.Global.eSocialReqeustCode.kRequestGateKey)
            return 1;
        if (rhsCode == Puzzle.Global.eSocialReqeustCode.kRequestGateKey && lhsCode != Puzzle.Global.eSocialReqeustCode.kRequestGateKey)
            return -1;
        return lhsCode.CompareTo(rhsCode);
    }


    public void OnSocialRequestHistoryLoad(List<int> friends) {
        // Timeout
        if (NewNetManager.Self.IsInspect) {
            if (mCallback != null)
                mCallback();
            mCallback = null;
			Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);
            return;
        }

        // Refilled rather than appended, so reopening the popup doesn't accumulate ids.
        mSendedFriends.Clear();
        for (int n = 0; n < friends.Count; n++) {
            mSendedFriends.Add(friends[n]);
        }
        NewNetManager.Self.LoadSocialRequestHistory(Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily, delegate() {
        });
    }

    void UpdateScroller() {
        //테이블 업데이트
        ArrayList list = new ArrayList();
        // Rebuilds the scroller from mRequests in its current order; List.Remove keeps the
        // remaining items in the order UpdateList set.
        for (int i = 0; i < mRequests.Count; i++) {
            list.Add(mRequests[i]);
        }

        mScroller.SetData(list);
    }

    public void Accept(IReceptionMessage data) {
        // A daily rainbow at the rainbow cap is not accepted: the popup closes, the full-rainbow
        // popup opens, and the request stays in mRequests.
        if (IsGiftRainbowForDaily(data)) {
            int MaxCountForRainbow = Puzzle.Model.GameData.TableData.GetDefaultSetting(eDefaultSetting.kMaxCountForRainbow);
            if (NewUserData.Rainbow >= MaxCountForRainbow) {
                Close();
                Puzzle.Popup.PopupManager.Instance.Open(Puzzle.Popup.ePopup.kFullRainbow);
                return;
            }
        }

        AppRequestManager.AcceptRequest(data, mSendedFriends);
        mRequests.Remove(data);
        UpdateScroller();

        Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(mRequests.Count);

        if (mRequests.Count == 0) {
            SetEmptyRecvMode();
        }
    }

    void OnBtnMsgAcceptAll() {
        // Ignored while a wait popup is open.
        if (Puzzle.Popup.GamePopup.WaitResponsePopup.DoOpen())
            return;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);

        int MaxCountForRainbow = Puzzle.Model.GameData.TableData.GetDefaultSetting(eDefaultSetting.kMaxCountForRainbow);

        // 처리할 데이터 리스트
        List<Puzzle.Social.IReceptionMessage> removeList = new List<Puzzle.Social.IReceptionMessage>();

        // Accepted items are collected in removeList and removed only after the loop, so removal
        // doesn't shift the indices being walked. NewUserData.Rainbow is reread for each rainbow
        // item.
        for (int i = 0; i < mRequests.Count; ++i) {
            // 무지개면 제한 개수 채크, 가득 차 있으면 건너뜀
            if (IsGiftRainbowForDaily(mRequests[i])) {
                if (NewUserData.Rainbow >= MaxCountForRainbow)
                    continue;
            }
			Puzzle.Social.AppRequestManager.AcceptRequest(mRequests[i], mSendedFriends);
            removeList.Add(mRequests[i]);
        }

        // 처리한 후에 리스트에서 빼줌
        for (int i = 0; i < removeList.Count; ++i) {
            mRequests.Remove(removeList[i]);
        }

        removeList.Clear();

        UpdateScroller();

        Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(mRequests.Count);

        // 처리하지 못한 데이터가 남아 있으면 무지개 가득 참 팝업을 올림
        if(mRequests.Count > 0) {
            Close();
            Puzzle.Popup.PopupManager.Instance.Open(Puzzle.Popup.ePopup.kFullRainbow);
        }
        else {
            SetEmptyRecvMode();
        }
    }

    public void OnBtnMsgInvite() {
        if (Puzzle.Popup.GamePopup.WaitResponsePopup.DoOpen())
            return;

        // 친구 초대 열기
        Close();
        Puzzle.Popup.GamePopup.InviteFriendsPopup.Open(0);
    }

    void OnBtnMsgGoSendMode() {
        if (Puzzle.Popup.GamePopup.WaitResponsePopup.DoOpen())
            return;

        Close();
		// Opens the friend picker in daily rainbow gift mode; the send button reaches this handler
		// once SetEmptyRecvMode reroutes it.
		NewRequestToFriendPopup.Open(eSelectFriendType.kGiftRainbowForDaily, null, 0);
    }

    /// <summary>
    /// True for a RequestNode whose request code is the daily rainbow gift, or for a GiftCrystal
    /// whose reward table entry grants rainbow. A missing reward entry or any other message type
    /// gives false.
    /// </summary>
    public static bool IsGiftRainbowForDaily(Puzzle.Social.IReceptionMessage data) {
        if (data is Puzzle.Social.RequestNode) {
            // 홈에서 받는 무지개
            Puzzle.Social.RequestNode rq = data as Puzzle.Social.RequestNode;
            eSocialReqeustCode code = Puzzle.Social.SocialUtils.GetReqeustCodeForAppRequestData(rq.data_);
            return code == eSocialReqeustCode.kGiftRainbowForDaily;
        }
        else {
            // 유저로부터 받는 크리스탈
            GiftCrystal rq = data as GiftCrystal;
            
            if (rq != null) {
                ModelReward_Data.Data rewardData = Puzzle.Model.GameData.TableData.GetReward(rq._rewardId);

                if (rewardData == null)
                    return false;

                return (rewardData.rainbow_ > 0);
            }
            
            return false;
        }
    }

    void OnBtnMsgClose()
    {
	    if (Puzzle.Popup.GamePopup.WaitResponsePopup.DoOpen())
	        return;
	
	    Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClosePopup);
	    Close();
	    // The HUD badge shows the requests still unaccepted.
	    Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(mRequests.Count);
    }

    void Close()
    {
        // mCallback runs after the popup is closed, so every close that goes through here notifies
        // the opener.
        Puzzle.Popup.PopupManager.Close(this);
        if (mCallback != null)
            mCallback();
    }

    public override void Release()
    {
		// Only hides the prefab instance; res_ is kept, and the next Open runs Init on it again.
		res_.SetActive(false);
    }
}
