/*
 * Lets the player pick a single game friend to gift crystals to. Open refills mFriends from the
 * current game friends on every call, and Start builds the UI with only the crystal icon shown and
 * the select-all button hidden. Toggle keeps at most one friend checked and calls ReleaseClick on
 * every scroller slot when the choice changes. Sending closes the popup and passes the chosen game
 * ids to BuyingCrystalPopup.OnGiftCrystal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NGUI_Extend;
using Puzzle;
using Puzzle.Language;
using Puzzle.UI;
using Puzzle.Global;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;

public class NewRequestToFriendPopupOnlyGameFriend : PopupObject
{
    public static NewRequestToFriendPopupOnlyGameFriend Self;

    NewRequestToFriendPopupOnlyGameFriendList mScroller;
    List<NewFriends.Friend> mFriends = new List<NewFriends.Friend>();
    /// <summary>
    /// Holds at most one friend, because Toggle clears it before adding.
    /// </summary>
    public List<NewFriends.Friend> mCheckFriends = new List<NewFriends.Friend>();

    void Awake()
    {
        Self = this;
    }

    public static int GiftCrystalCount = 0;

    public static void Open()
    {
        Self = UiManager.Inst.popup_.Open(ePopup.kRequestToOnlyGameFriend) as NewRequestToFriendPopupOnlyGameFriend;
        // Cleared first so repeated opens do not duplicate friends.
        Self.mFriends.Clear();

        foreach(var friend in NewFriends.GameFriends)
        {
            Self.mFriends.Add(friend.Value);
        }
    }

    // Use this for initialization
    void Start()
    {
        res_ = LoadInstantiateAndSettingDepthWithTitle(200078);

        mScroller = res_.transform.FindChild("4_content_stroke/3_content_bg/Scroll View/Table").gameObject.GetComponent<NewRequestToFriendPopupOnlyGameFriendList>();

        res_.transform.FindChild("btn_selectall").gameObject.SetActive(false);
        new NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");

        new NguiButton(res_.transform.FindChild("btn_mint").gameObject, 200043, gameObject, "OnBtnMsgSend");

        
        InitPosAndLayer();
        In(0);

        res_.transform.FindChild("icon/rainbow").gameObject.SetActive(false);
        res_.transform.FindChild("icon/key").gameObject.SetActive(false);
        res_.transform.FindChild("icon/crystal").gameObject.SetActive(true);

        UpdateScroller();        
    }

    public void GiftCrystal()
    {

    }

    void UpdateScroller()
    {
        ArrayList a = new ArrayList();

        for (int i = 0; i < mFriends.Count; i++)
        {
            a.Add(mFriends[i]);
        }

        if (a.Count == 0)
        {
            mScroller.SetData(a);
        }
        else
        {
            mScroller.SetData(a);
        }
    }

    public virtual bool Toggle(NewFriends.Friend friend)
    {

        Debug.Log(mCheckFriends.Count);
        if (mCheckFriends.Contains(friend))
        {
            mCheckFriends.Remove(friend);
            return false;
        }
        else
        {
            // Clearing first makes a new pick replace the old one rather than add to it.
            mCheckFriends.Clear();
            
            mCheckFriends.Add(friend);

            for (int i = 0; i < mScroller.mItems.Length; i++)
            {
                mScroller.mItems[i].ReleaseClick();
            }
            return true;
        }
        
            
    }

    public virtual bool IsContain(NewFriends.Friend friend)
    {
        if (mCheckFriends.Contains(friend))
            return true;
        else
            return false;
    }

    public virtual bool GetCheck(NewFriends.Friend friend)
    {
        return mCheckFriends.Contains(friend);
    }
    
    void OnBtnMsgClose()
    {
        SoundManager.Inst.Play(eSndEfm.kClosePopup);

        PopupManager.Close(this);
        UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
    }

    /// <summary>
    /// Converts checked friends to game ids; with nothing checked, an empty list is passed. The
    /// popup is closed before the gift call.
    /// </summary>
    public void OnBtnMsgSend()
    {
        List<int> a = new List<int>();
        foreach(var friend in mCheckFriends)
        {
            a.Add(friend.GameId);
        }

        PopupManager.Close(this);
        UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
        
        Puzzle.Popup.GamePopup.BuyingCrystalPopup.OnGiftCrystal(a);
    }
}
