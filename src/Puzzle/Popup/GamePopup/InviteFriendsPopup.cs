/*
 * A friend invite popup. Open refuses to run while another popup is active, shows the wait popup
 * and opens this one. OpenInto is called by Start on first use, or by Open when resources already
 * exist; it blocks the buttons, checks the connection and requests invitable friends. When the
 * friends arrive, Setting fills the scroll list and selects everyone. mCheckFriends holds the
 * current selection. Inviting closes the popup, sends the selected friends' FbIds, and reopens the
 * stage popup when a stage number was given.
 */
using UnityEngine;
using Puzzle.Language;
using Puzzle.Social;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Puzzle.Popup.GamePopup
{
using Debug = UnityEngine.Debug;

public class InviteFriendsPopup : PopupObject
{
  public NGUI_Extend.NguiButton mBtnClose;
  public NGUI_Extend.NguiButton mBtnInvite;
  public UIToggle mSelectAll;
  public NGUI_Extend.NguiButton mBtnSelectAll;

  public InviteFriendsPopupList mScroller;

  public bool mIsInit = false;

  /// <summary>
  /// Set in Start; Init does nothing until it is set.
  /// </summary>
  public static InviteFriendsPopup Self;

  /// <summary>
  /// A world stage number. Above 0, closing or inviting reopens that stage's popup, split into
  /// episode and stage.
  /// </summary>
  protected int mOpenStagePopNum = 0;
  protected GameObject mTextWhenNobody;

  public ArrayList mInviteFriends = new ArrayList();
  public List<SocialFriend> mCheckFriends = new List<SocialFriend>();
  public static void Open(int openStagePopNum = 0)
  {
    if (PopupManager.Instance.IsActivatePopup())
    {
      Debug.Log("can not open stage info popup. already another popup active");
      return;
    }

    WaitResponsePopup.Open();

    UniversalAnalytics.LogScreenView("친구 초대창(기본)");

    var popup = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kInviteFriends);
    InviteFriendsPopup obj = popup.gameObject.GetComponent<InviteFriendsPopup>();
    obj.mOpenStagePopNum = openStagePopNum;
    // Start runs only once per component, so a reopened popup whose res_ survived Release is set
    // up here.
    if (obj.res_ != null)
    {
      obj.OpenInto();
      obj.SetText();
    }
  }

  private void SetText()
  {
    ScriptManager.Inst.WriteTextWithScriptID(mTextWhenNobody, 500017);
    ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), 200031);
    ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("btn_selectall/Label").gameObject, ePopupScript.kInviteSelectAll);
  }

  public virtual void Init()
  {
    if (Self != null)
    {
      mSelectAll.value = false;
      SetText();
      mCheckFriends.Clear();
    }
  }

  private void Start()
  {
    Self = this;
    // リソース読み込み
    res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kPlayWithYourFriendsTitle);

    // 各機能セットアップ

    mBtnClose = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");
    mBtnInvite = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_invite").gameObject, ePopupScript.kSend, gameObject, "OnBtnMsgInvite");
    mSelectAll = res_.transform.FindChild("btn_selectall").gameObject.GetComponent<UIToggle>();
    mBtnSelectAll = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_selectall").gameObject, gameObject, "OnBtnMsgSelectAll");

    mTextWhenNobody = res_.transform.FindChild ("4_content_stroke/3_content_bg/Label").gameObject;
    mTextWhenNobody.SetActive(false);

    mScroller = res_.transform.FindChild ("4_content_stroke/3_content_bg/Scroll View/Table").gameObject.GetComponent<InviteFriendsPopupList> ();

    OpenInto();
    SetText();
  }

  IEnumerator SetSelectAllBtAndSend(bool on)
  {
    yield return null; // !強引に一フレーム立ててデータの取得待ち
    // With friends, this enables invite and select-all and then selects everyone. With none, both
    // stay disabled and unchecked.
    mSelectAll.enabled = on;
    mBtnInvite.SetEnabled(on);
    mSelectAll.value = on;
    if (on)
      OnBtnMsgSelectAll();
  }

  public virtual void OpenInto()
  {
    res_.transform.localPosition = new Vector3(1024, res_.transform.localPosition.y);
    ScriptManager.Inst.WriteTextWithScriptID(mBtnInvite.go_.transform.FindChild("Label").gameObject, ePopupScript.kSend);
    res_.SetActive(true);
    In(0f);
    // アクティブにするまでInviteBTを押せないように先にブロックしておきます。
    SetActiveButtonAll(false);
    NewNetManager.Self.InternetConnection(
      delegate(bool connect)
      {
        if (connect){
          InviteFriendsManager.RequestInvitableFriends(InviteFriendsManager.OnInvitableFirendsAndOpenPopup,
            delegate() {
              Setting();
              // The wait popup is closed before SetActiveButtonAll(true) because OnBtnMsgSelectAll
              // returns early while it is open, which would leave nobody selected.
              WaitResponsePopup.Close();
              SetActiveButtonAll(true);
            });
        }
        else
        {
          SetActiveButtonAll(true);
          WaitResponsePopup.Close();
          // Without a connection, the buttons are unlocked and the error popup opens, closing all
          // popups.
          InternetBadConnectionPopup.Open(null, true);
        }
      }
    );
  }

  public virtual void Setting()
  {
    mInviteFriends.Clear();
    foreach (KeyValuePair<string, SocialFriend> friend in InviteFriendsManager.Friends)
    {
      mInviteFriends.Add(friend.Value);
    }

    mScroller.SetData(mInviteFriends);
    ScriptManager.Inst.WriteTextWithScriptID(mTextWhenNobody, 500017);
    // The nobody text is shown only when the list is empty.
    mTextWhenNobody.SetActive(mInviteFriends.Count <= 0);
    InitPosAndLayer();
    // Init unchecks select-all and clears the selection; the coroutine selects again one frame
    // later.
    Init();
    mIsInit = true;
    StartCoroutine(SetSelectAllBtAndSend(mInviteFriends.Count > 0));
  }


  /// <summary>
  /// 招待ボタンが押せるかを返す
  /// </summary>
  /// <returns>The InviteBT.</returns>
  public bool ActiveInviteBT()
  {
    return mBtnInvite.IsEnabled();
  }

  /// <summary>
  /// Flips the friend's selection and returns the new state: true when added, false when removed.
  /// </summary>
  public virtual bool Toggle(SocialFriend friend)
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

  protected void SetActiveButtonAll(bool active)
  {
    mBtnClose.SetEnabled(active);
    mBtnInvite.SetEnabled(active);
    mSelectAll.enabled = active;
    // The toggle's value follows active, so locking also unchecks select-all, and unlocking checks
    // it and selects every friend.
    mSelectAll.value = active;
    if (active)
      OnBtnMsgSelectAll();
  }

  public bool GetCheck(SocialFriend friend)
  {
    return mCheckFriends.Contains(friend);
  }

  // CALLBACK

  public void OnBtnMsgClose()
  {
    if (WaitResponsePopup.DoOpen())
      return;
    SoundManager.Inst.Play(eSndEfm.kClosePopup);
    PopupManager.Close(this);
    if (mOpenStagePopNum > 0)
      NewStageInPopup.Open(NewWorldManager.GetEpisodeNoForWorldStageNo(mOpenStagePopNum),
                           NewWorldManager.GetStageNoForWorldStageNo(mOpenStagePopNum));
  }

  public void OnBtnMsgSelectAll()
  {
    if (WaitResponsePopup.DoOpen())
      return;
    // Select-all is ignored while the invite button is disabled. SetActiveButtonAll enables that
    // button before calling here.
    if (!ActiveInviteBT())
      return;
    // -- チェックボックスを外す
    mCheckFriends.Clear();

    // The selection was just cleared, so unchecking leaves nothing selected, and checking rebuilds
    // the full list without duplicates.
    if (mSelectAll.value)
    {
      foreach (KeyValuePair<string, SocialFriend> friend in InviteFriendsManager.Friends)
      {
        mCheckFriends.Add(friend.Value);
      }
    }
  }

  public virtual void OnBtnMsgInvite()
  {
    // An empty selection makes Invite do nothing.
    if (mCheckFriends.Count <= 0)
      return;
    if (WaitResponsePopup.DoOpen())
      return;
    mBtnInvite.SetEnabled(false);

    SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
    // The popup closes before the request is sent. With a stage number, the stage popup opens;
    // otherwise the wait popup covers the request.
    PopupManager.Close(this);
    if (mOpenStagePopNum > 0)
      NewStageInPopup.Open(NewWorldManager.GetEpisodeNoForWorldStageNo(mOpenStagePopNum),
                           NewWorldManager.GetStageNoForWorldStageNo(mOpenStagePopNum));
    else
      WaitResponsePopup.Open();
    if (mCheckFriends.Count > 0)
    {
      UniversalAnalytics.LogEvent("리퀘스트 발송", "친구초대", string.Empty, mCheckFriends.Count);
      // -- サーバーにリクエスト送りたいので通信処理挟む
      List<string> ids = new List<string>();
      for (int i = 0; i < mCheckFriends.Count; ++i)
      {
        ids.Add(mCheckFriends[i].FbId);
      }
      // Both callbacks close the wait popup and re-enable invite. The second also opens the
      // invitable friends popup with InviteFriendsManager.Rewards. The reward list passed to the
      // first callback is not read here.
      InviteFriendsManager.RequestInvite(ids, delegate(System.Collections.Generic.List<int> reward) {
        WaitResponsePopup.Close();
        mBtnInvite.SetEnabled(true);
      }, delegate() {
        WaitResponsePopup.Close();
        mBtnInvite.SetEnabled(true);
        InviteFriendsManager.OpenInvitableFriendsPopup(InviteFriendsManager.Rewards);
      });

      // mInviteFriends is rebuilt from the manager's friends right after the request is issued.
      mInviteFriends.Clear();
      foreach (KeyValuePair<string, SocialFriend> friend in InviteFriendsManager.Friends)
      {
        mInviteFriends.Add(friend.Value);
      }
    }
  }

  public override void Release()
  {
    // This only hides res_, so the next Open finds res_ set and reuses this popup through
    // OpenInto.
    res_.SetActive(false);
  }
}
}
