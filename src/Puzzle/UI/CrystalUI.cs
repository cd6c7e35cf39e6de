/*
 * Shows the player's crystal count in the top bar and can animate that number counting toward a
 * new value. It also handles the buy button. While an animation runs, Update copies the counter's
 * current value into the label every frame. When the counter finishes, the label goes back to the
 * stored crystal total unless a tutorial check keeps the animated display. The buy flow first
 * checks for states that block it, then tests the connection, then opens the crystal purchase
 * popup. Both the crystal and rainbow buy buttons stay disabled in between.
 */
using System;
using Common;
using MatchThree;
using NGUI_Extend;
using Puzzle.Popup;
using UnityEngine;
using GamePopup = Puzzle.Popup.GamePopup;
namespace Puzzle.UI {
  class CrystalUI : MonoBehaviour {
    private GameObject label_crystal_ob_;
    private AnimationNumCounter ani_counter_crystal_ = null;
    private NguiButton btn_crystal_;
    private bool show_ani_crystal_value_ = false;
    private NewAnimator animator_;

    public Vector3 CrystalPos {
        // Looks up the "icon" child on every access and returns its world position.
        get { return Common.GO.GetChild(this.gameObject, "icon").transform.position; }
    }

    public static CrystalUI Create()
    {
      // Start runs later, so the button and label fields stay null until Unity calls it.
      GameObject go = Common.Res.LoadInstantiate("UI/prefab_UI/top_crystal");
      CrystalUI crystal_ui = go.AddComponent<CrystalUI>();
      return crystal_ui;
    }

    void Start()
    {
      btn_crystal_ = new NguiButton(Common.GO.GetChild(this.gameObject, "Button"), this.gameObject, "OnBtnMsgCrystalAdd");
      label_crystal_ob_ = Common.GO.GetChild( this.gameObject, "Label" );
      animator_ = NewAnimator.Get(gameObject);
      SetCrystal(NewUserData.Crystal);
    }

    void Update()
    {
      if (show_ani_crystal_value_)
      {
        // A counter value below zero is shown as 0.
        if (ani_counter_crystal_.count_ < 0)
        {
          SetCrystal(0);
        }
        else
        {
          SetCrystal(ani_counter_crystal_.count_);
        }
      }
    }

    public void SetBTEnable(bool enable)
    {
      btn_crystal_.SetEnabled(enable);
    }

    public void AnimateCrystalValue(int org_crystal, int add_val)
    {
      if( ani_counter_crystal_ == null ) {
        // The counter is created once and reused. When an animation finishes, it sends the
        // OnCrystalAniDone message to this object by name.
        ani_counter_crystal_ = AnimationNumCounter.Create( gameObject, new MsgSender( gameObject, "OnCrystalAniDone" ) );
      }


      animator_.Play("crystalUI_increase", false);

      // The animation takes 0.1 s per crystal, capped at 1 s. Adding 3 takes 0.3 s, adding -25
      // takes 1.0 s, and adding 0 takes 0 s.
      float duration = Math.Min(Math.Abs(add_val) * 0.1f, 1.0f);
      ani_counter_crystal_.StartAni(duration, org_crystal, org_crystal + add_val);

      show_ani_crystal_value_ = true;
    }

    void OnCrystalAniDone()
    {
      // While IsCustom(1) is true, the flag stays set, so Update keeps showing the counter's final
      // value instead of the stored total.
      if (!NewTutorialManager.Self.IsCustom(1))
      {
        show_ani_crystal_value_ = false;
        SetCrystal(NewUserData.Crystal);
      }
    }

    public void SetCrystal( int num ) {
      // N0 formats the number with group separators and no decimals in the current culture, e.g.
      // 12345 becomes "12,345" in an English culture.
      UiManager.TextString( this.label_crystal_ob_, string.Format("{0:N0}", num) );
    }

    void OnBtnMsgCrystalAdd() 
    {
      if (NewTutorialManager.Self.IsBlock)
      {
        return;
      }
      // 월드맵 유저 프로필 움직이고 있는데, 크리스탈/레인보우 충전 처리 된거 방지.
      if (NewWorldManager.Self.MyProfile.IsMyProfileMoving || 
        UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCrystal) ||
        UiManager.Inst.popup_.IsOpen(ePopup.kRechargeRainbow) ||
        UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForCrystal) ||
        UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForRainbow) ||
        UiManager.Inst.popup_.IsOpen(ePopup.kInternetBadConnection) ||
        GamePopup.WaitResponsePopup.IsOpen())
      {
        return;
      }

      // If IsInspect is set, the bad-connection popup opens without any network check.
      if (NewNetManager.Self.IsInspect)
      {
        GamePopup.InternetBadConnectionPopup.Open(null, false);
        return;
      }

      // Both purchase buttons are disabled before the asynchronous connection check, so another
      // tap cannot start a second purchase flow while the check runs.
      UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(false);
      UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);
      SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
      GamePopup.WaitResponsePopup.Open(0.0f);

      NewNetManager.Self.InternetConnection((bool connect) =>
      {
        // The wait indicator is closed first in both the success and the failure case.
        GamePopup.WaitResponsePopup.Close ();
        if (connect)
        {
          if (UiManager.Inst.popup_.IsActivatePopup())
          {
            // Popups that are already open are moved left before the purchase popup opens.
            PopupManager.Instance.ShiftAll(eDir.kLeft);
          }

          // The callback passed here moves the level-up or play-on popups back to their normal
          // position, or puts the HUD back if neither of those nor the heroes popup is open. It
          // re-enables the buttons after a delay only if the purchase-completed popup is not open.
          GamePopup.BuyingCrystalPopup.Open(ePopup.kNone, () => 
          {
            if (UiManager.Inst.popup_.IsOpen(ePopup.kLevelUpConfirm) )
            {
              GamePopup.LevelupConfirmPopup lup = UiManager.Inst.popup_.Find<GamePopup.LevelupConfirmPopup>() as GamePopup.LevelupConfirmPopup;
              lup.ShiftZero();
            }

            if (UiManager.Inst.popup_.IsOpen(ePopup.kResultPlayOn))
            {
              GamePopup.PlayOnPopup pon = UiManager.Inst.popup_.Find<GamePopup.PlayOnPopup>() as GamePopup.PlayOnPopup;
              pon.ShiftZero();
            }
            else if (!UiManager.Inst.popup_.IsOpen(ePopup.kHeroes))
            {
              UiManager.Inst.hud_.PutBackRinbowCrystal();
            }

            if (!UiManager.Inst.popup_.IsOpen(ePopup.kBuyingCompletedForCrystal))
            {
              //크리스탈 Popup이 스텍에 지금 들어가는 상황이면 버튼 Enable과 관련하여서 크리스탈, 레인보우 모두 동일한 로직이 돌아가기 때문에 아래 코드 처리 하지 않는다.
              //따라서 크리스탈이 이미 열린 상태라면 mutex 처리에 의해서 아래 코드 처리 하지 않는다.
              UiManager.Inst.hud_.RainbowUI.DeleySetBuyBtnEnable();
              UiManager.Inst.hud_.CrystalUI.DeleyBuyBtnEnable();
            }
          });
          GamePopup.BuyingCrystalPopup.is_worldmap_open_ = true;
        }
        else
        {
          // If the connection fails, both buttons are re-enabled at once because no purchase popup
          // will open to re-enable them later.
          UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(true);
          UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(true);
          GamePopup.InternetBadConnectionPopup.Open(null, false);
        }
      });
    }

    //crystal btn을 구입완료 후 일정 시간 뒤에 넣어줌. 구매하자마자 버튼 누르는 것을 방지하기 위해 (크리스탈, 무지개 구입이 가능하면 둘다 메이저 오류 발생. )
    public void DeleyBuyBtnEnable() {
      // Invoke calls SetBuyBtnEnable by its string name after 0.5 s, so renaming that method stops
      // this from working.
      Invoke( "SetBuyBtnEnable", 0.5f);
    }

    public void SetBuyBtnEnable() {
      if (btn_crystal_ != null) {
        btn_crystal_.SetEnabled(true);
      }
    }

    public void BuyBtnEnable(bool enable) {
      // These checks guard against a call made before Start has created the button.
      if (btn_crystal_ != null) {
        btn_crystal_.SetEnabled(enable);
      }
    }
  }
} // Puzzle.UI
