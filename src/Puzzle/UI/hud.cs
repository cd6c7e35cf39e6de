/*
 * Builds and runs the main in-game HUD. Create finds the hud_ex child of a parent and attaches
 * Hud, whose Start wires the buttons, the crystal and rainbow widgets, the message center, the
 * invite bubble and the ranking button, then fills in resources and the message count. Other code
 * drives the HUD through public calls that refresh values, slide the crystal and rainbow widgets
 * in and out with DOTween, and lift them above dimmed popups or put them back. Update polls social
 * login each frame and re-enables the setting button 3.5 seconds after DisableSettingBtn. InviteMe
 * runs a small step machine that downloads a friend picture once FB reports a login, then shows a
 * balloon on the world map.
 */
using DG.Tweening;
using NGUI_Extend;
using Puzzle;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;
using System.Collections;
using UnityEngine;

namespace Puzzle.UI
{
    public class Hud : MonoBehaviour
    {
        private const string kPrefabPath = "ui/prefabs/hud/";
        public const string kPrefabName = "hud_ex";

        /// <summary>
        /// Counts the seconds since DisableSettingBtn. Update adds frame time until the value
        /// crosses 3.5, then re-enables the setting button and stops counting.
        /// </summary>
        private float btn_setting_disabel_time_ = 0f;

        private NguiButton btn_setting_;
        private NguiButton btn_hero_;
        private NguiButton btn_gamecenter_;
        private NguiButton btn_playstore_;
        private GameObject btn_playstore_submenu_;
		private NguiButton btn_playstore_submenu_leader;
		private NguiButton btn_playstore_submenu_achiev;
		private NguiButton btn_playstore_submenu_hide;

		private GameObject gp_login_icon_;

        private GameObject label_msg_count;
        private GameObject sprite_msg_count;

        private GameObject rainbow_crystal_root_;
        private UIPanel mRinbowCrystalPanel;
        public InviteMe invite_;
        private MsgCenter msg_center_;
		private RankingBT mRankingBT;
        private CrystalUI crystal_ui_;
        private RainbowUI rainbow_ui_;
        private GameObject btn_hero_lock_;
		internal CrystalUI CrystalUI{ get{ return crystal_ui_; } }
		internal RainbowUI RainbowUI{ get{ return rainbow_ui_; } }
		public RankingBT RankingBT{ get { return mRankingBT; } }
        /// <summary>
        /// Setting Enable toggles the whole HUD object and refreshes the resource widgets. The
        /// getter reports activeInHierarchy, so it can read false after true is set if a parent is
        /// inactive.
        /// </summary>
        public bool Enable
        {
            get { return gameObject.activeInHierarchy; }
            set
            {
                gameObject.SetActive(value);
                UpdateUserResources();
            }
        }

		/// <summary>
		/// Returns null when the parent has no hud_ex child. For a freshly added Hud,
		/// btn_gamecenter_ is still null at this point, so SetSocialBtn returns at once; the
		/// positioning takes effect when InitNguiMenu calls it again.
		/// </summary>
		public static Hud Create( GameObject parent )
		{
            GameObject go = Common.GO.GetChild(parent, kPrefabName);

            if( go == null)
            {
                Debug.Log("hud_ex is not exist");
                return null;
            }

            Common.GO.SetFamilyAndNormalize(parent, go);
            Hud hud = go.AddComponentOnce<Hud>() as Hud;

            hud.SetSocialBtn();

			return hud;
		}

        /// <summary>
        /// InitNguiMenu must run first. UpdateUserResources and UpdateMessageCenter skip their work
        /// while the widgets it creates are still null.
        /// </summary>
        void Start()
		{
			InitNguiMenu( );
			UpdateUserResources();
            UpdateMessageCenter(AppRequestManager.GetMyAppRequestCount());
		}

        /// <summary>
        /// Returns false only while the buttons are not built yet. Otherwise it syncs the
        /// game-center button and the logout icon to SocialPlatforms.IsShowGCBtn, touching them
        /// only when their state differs.
        /// </summary>
        public bool ShowGCBtn()
        {
            if (btn_gamecenter_ == null)
            {
                return false;
            }
            if (SocialPlatforms.IsShowGCBtn)
            {
                if (!btn_gamecenter_.go_.activeSelf)
                {
                    btn_gamecenter_.go_.SetActive(true);
                    gp_login_icon_.SetActive(true);
                }
            }
            else
            {
                if (btn_gamecenter_.go_.activeSelf)
                {
                    btn_gamecenter_.go_.SetActive(false);
                    gp_login_icon_.SetActive(false);
                }
            }
            return true;
        }
		/// <summary>
		/// Moves the parent rows of the game-center and play-store buttons to one of two fixed
		/// heights, chosen by FB.IsLoggedIn, then lets the ranking button reposition itself if it
		/// exists. Both rows receive the same position, copied from the game-center parent.
		/// </summary>
		private void SetSocialBtn()
		{
            if (btn_gamecenter_ == null)
            {
                return;
            }
            Vector3 s = btn_gamecenter_.go_.transform.parent.localPosition;
            if (FB.IsLoggedIn == false)
            {
                s.y = -343f;
            }
            else
            {
                s.y = -466f;
            }
            btn_gamecenter_.go_.transform.parent.localPosition = s;
            btn_playstore_.go_.transform.parent.localPosition = s;

            if (this.mRankingBT == null)
            {
                return;
            }
            mRankingBT.SetPos();          
        }

        /// <summary>
        /// Runs the ranking button's SetActive coroutine on this HUD. mRankingBT only exists after
        /// InitNguiMenu has run.
        /// </summary>
        public void SetActiveRankingBT()
        {
            StartCoroutine(mRankingBT.SetActive());
        }

        public void LockHeroPopupBtn()
        {
        }
		/// <summary>
		/// Called from Start. Children are found by names looked up in the GOTracker model for
		/// hud_ex and by fixed names. The game-center and play-store buttons are found by absolute
		/// scene paths, which require the HUD to sit at UI_Root/hud_ex.
		/// </summary>
		private void InitNguiMenu()
		{
            rainbow_crystal_root_ = Common.GO.GetChild(gameObject, "RainbowCrystal");
            mRinbowCrystalPanel = rainbow_crystal_root_.GetComponent<UIPanel>();

            crystal_ui_ = Puzzle.UI.CrystalUI.Create();
            Common.GO.SetFamilyAndNormalize(rainbow_crystal_root_, crystal_ui_.gameObject);
            // Both widgets rest at y = -30 inside the RainbowCrystal panel. ResetHud and the
            // appear methods return them to this height, while 100 is the height they start from
            // and leave to.
            crystal_ui_.gameObject.transform.localPosition = new Vector3(52, -30);

            rainbow_ui_ = Puzzle.UI.RainbowUI.Create();
            Common.GO.SetFamilyAndNormalize(rainbow_crystal_root_, rainbow_ui_.gameObject);
            rainbow_ui_.gameObject.transform.localPosition = new Vector3(296f, -30);

            GOTracker.PrefabModel gotracker = GOTracker.PrefabModel.LoadForFile(kPrefabName);

            btn_hero_ = new NguiButton(Common.GO.GetChild(gameObject, gotracker.GetValue("btn_hero")), eUIScript.kHEROES, gameObject, "OnBtnMsgHero");
            btn_setting_ = new NguiButton(Common.GO.GetChild(gameObject, gotracker.GetValue("btn_setting")), gameObject, "OnBtnMsgSetting");

            btn_gamecenter_ = new NguiButton(GameObject.Find("UI_Root/hud_ex/LT/left_gamecenter/button"), gameObject, "OnBtnMsgGameCenter");

            btn_playstore_ = new NguiButton(GameObject.Find("UI_Root/hud_ex/LT/left_playstore/button"), gameObject, "OnBtnMsgPlayStore");
            btn_playstore_submenu_ = Common.GO.GetChild(btn_playstore_.go_.transform.parent.gameObject, "submenu");
            btn_playstore_submenu_leader = new NguiButton(Common.GO.GetChild(btn_playstore_submenu_, "btn_leader"), "Leaderboards", gameObject, "OnBtnMsgPlayStoreSubmenuLeader");
            btn_playstore_submenu_achiev = new NguiButton(Common.GO.GetChild(btn_playstore_submenu_, "btn_achiev"), "Acheivements", gameObject, "OnBtnMsgPlayStoreSubmenuAchiev");
            btn_playstore_submenu_hide = new NguiButton(Common.GO.GetChild(btn_playstore_submenu_, "btn_hide"), "Acheivements", gameObject, "OnBtnMsgPlayStoreSubmenuHide");
            // The play-store submenu starts hidden; OnBtnMsgPlayStore toggles it once the user is
            // authenticated.
            btn_playstore_submenu_.SetActive(false);
            // This call comes after btn_gamecenter_ and btn_playstore_ exist, so it actually
            // repositions them.
            SetSocialBtn();

            btn_gamecenter_.go_.transform.parent.gameObject.SetActive(false);

            // gp_login_icon_ must be assigned before SetSocialLogin runs, because that method
            // toggles it.
            gp_login_icon_ = Common.GO.GetChild(btn_playstore_.go_.transform.parent.gameObject, "logout");
            SetSocialLogin(UnityEngine.Social.localUser.authenticated);

            label_msg_count = Common.GO.GetChild(gameObject, gotracker.GetValue("label_msg_count"));
            sprite_msg_count = Common.GO.GetChild(gameObject, gotracker.GetValue("sprite_msg_count"));

            invite_ = InviteMe.Create(Common.GO.GetChild(gameObject, gotracker.GetValue("go_invite")));
            // The badge sprite and label fetched above are handed to MsgCenter, which shows and
            // hides them from then on.
            msg_center_ = MsgCenter.Create(Common.GO.GetChild(gameObject, gotracker.GetValue("msg_center")),
                                            sprite_msg_count, label_msg_count, Common.GO.GetChild(gameObject, gotracker.GetValue("btn_msg_center")));

			mRankingBT = Puzzle.UI.RankingBT.Create(gameObject.transform.FindChild("LT/left_ranking").gameObject);

			ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(gameObject, gotracker.GetValue("label_invite_me")), eUIScript.kInviteMe);
			
			LockHeroPopupBtn();
		}

        /// <summary>
        /// is_login_first_ forces the first SetSocialLogin call to apply even when login equals the
        /// default false. After that, only a change in login state touches the sprites.
        /// </summary>
        bool is_login_;
        bool is_login_first_;
        public void SetSocialLogin(bool login)
        {
            if (false == this.is_login_first_ || is_login_ != login)
            {
                this.is_login_first_ = true;
                this.is_login_ = login;
                UISprite eye_sprite = btn_playstore_.go_.transform.FindChild("icon1/icon0").GetComponent<UISprite>();
                // When logged out, the eye icon is drawn at half alpha and the logout icon is
                // shown. When logged in, the eye icon is at full alpha and the logout icon is
                // hidden.
                if (false == login)
                {
                    eye_sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                }
                else
                {
                    eye_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
                gp_login_icon_.SetActive(!login);
            }
        }


        /// <summary>
        /// Lifts the panel to depth 1 and sorting layer "+5" and moves the crystal's parent into
        /// PopupLayer. PutBackRinbowCrystal restores depth 0, layer "-1" and Default. Both do
        /// nothing until InitNguiMenu has set mRinbowCrystalPanel.
        /// </summary>
        public void SetRinbowCrystalOnDimm()
        {
            if (null != mRinbowCrystalPanel)
            {
                mRinbowCrystalPanel.depth = 1;
                mRinbowCrystalPanel.sortingLayerName = "+5";
                Common.GO.SetLayer(crystal_ui_.transform.parent.gameObject, LayerMask.NameToLayer("PopupLayer"));
            }
        }

        public void PutBackRinbowCrystal()
        {
            if (null != mRinbowCrystalPanel)
            {
                mRinbowCrystalPanel.depth = 0;
                mRinbowCrystalPanel.sortingLayerName = "-1";
                Common.GO.SetLayer(crystal_ui_.transform.parent.gameObject, LayerMask.NameToLayer("Default"));
                // These calls go through UiManager.Inst.hud_ rather than this object's fields, so
                // they re-enable the buttons of whichever Hud UiManager holds.
                UiManager.Inst.hud_.CrystalUI.SetBTEnable( true );
                UiManager.Inst.hud_.RainbowUI.BuyBtnEnable( true );
            }
        }

		/// <summary>
		/// Activates the HUD but hides its LB, LT and RT child groups, while the RainbowCrystal
		/// widgets stay visible. ResetHud turns the groups back on.
		/// </summary>
		void EnabledRainbowAndCrystal()
        {
            Enable = true;

            Common.GO.GetChild(gameObject, "LB").SetActive(false);
            Common.GO.GetChild(gameObject, "LT").SetActive(false);
            Common.GO.GetChild(gameObject, "RT").SetActive(false);
        }

		/// <summary>
		/// Shows the three groups again and kills running tweens so they cannot move the widgets
		/// afterwards. It then snaps both widgets to y = -30 and sets their scale back to one.
		/// </summary>
		public void ResetHud()
		{
            Common.GO.GetChild(gameObject, "LB").SetActive(true);
            Common.GO.GetChild(gameObject, "LT").SetActive(true);
            Common.GO.GetChild(gameObject, "RT").SetActive(true);

            if (crystal_ui_ != null)
            {
                crystal_ui_.gameObject.transform.DOKill();
                Vector3 vec = crystal_ui_.transform.localPosition;
                vec.y = -30;
                crystal_ui_.transform.localPosition = vec;

                crystal_ui_.transform.parent.transform.localScale = Vector3.one;
            }

            if (rainbow_ui_ != null)
            {
                rainbow_ui_.gameObject.transform.DOKill();
                Vector3 vec = rainbow_ui_.transform.localPosition;
                vec.y = -30;
                rainbow_ui_.transform.localPosition = vec;

                rainbow_ui_.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Coroutine that slides the crystal widget from y = 100 to -30 over one second, lifts it
        /// into the popup layer and lowers the match-3 UI. It yields one second, so a caller that
        /// yields on it resumes when the slide ends.
        /// </summary>
        public IEnumerator AppearCrystal()
		{
			crystal_ui_.SetBTEnable( false );
            Common.GO.SetLayer(crystal_ui_.transform.parent.gameObject, LayerMask.NameToLayer("PopupLayer"));
            EnabledRainbowAndCrystal();

            Common.GO.PositionToY(crystal_ui_.gameObject, 100);
            Common.GO.PositionToY(rainbow_ui_.gameObject, 100);

            // The target keeps the current x, read after PositionToY, so only y changes.
            crystal_ui_.gameObject.transform.DOLocalMove(new Vector3(crystal_ui_.gameObject.transform.localPosition.x, -30), 1f);
            SetRinbowCrystalOnDimm();
            NewMatch3UI.Self.DownUI(false);


            yield return new WaitForSeconds(1f);
		}

		/// <summary>
		/// Any running crystal tween is killed first, so the move to y = 100 is the only tween
		/// acting on the widget.
		/// </summary>
		public void DisappearCrystal()
		{
			crystal_ui_.gameObject.transform.DOKill();
			crystal_ui_.gameObject.transform.DOLocalMove(new Vector3(crystal_ui_.gameObject.transform.localPosition.x, 100f), 1f);
            NewMatch3UI.Self.UpUI(false);
		}

        /// <summary>
        /// Disables both widgets' buttons while they are shown; PutBackRinbowCrystal re-enables
        /// them. Running tweens are killed before the snap to y = 100, so an earlier slide cannot
        /// fight the new one.
        /// </summary>
        public void AppearRainbowAndCrystal()
        {
            crystal_ui_.SetBTEnable( false );
            rainbow_ui_.BuyBtnEnable( false );

            crystal_ui_.gameObject.transform.DOKill();
            rainbow_ui_.gameObject.transform.DOKill();
            EnabledRainbowAndCrystal();

            Common.GO.PositionToY(crystal_ui_.gameObject, 100);
            Common.GO.PositionToY(rainbow_ui_.gameObject, 100);

            crystal_ui_.gameObject.transform.DOLocalMove(new Vector3(crystal_ui_.gameObject.transform.localPosition.x, -30), 1f);
            rainbow_ui_.gameObject.transform.DOLocalMove(new Vector3(rainbow_ui_.gameObject.transform.localPosition.x, -30), 1f);

            SetRinbowCrystalOnDimm();
            NewMatch3UI.Self.DownUI(true);
        }

        /// <summary>
        /// delayTime is the tween duration, not a delay. With the default of 1, both widgets reach
        /// y = 100 one second after the call.
        /// </summary>
        public void DisappearRainbowAndCrystal(float delayTime = 1f)
        {
            crystal_ui_.gameObject.transform.DOKill();
            rainbow_ui_.gameObject.transform.DOKill();

            crystal_ui_.gameObject.transform.DOLocalMove(new Vector3(crystal_ui_.gameObject.transform.localPosition.x, 100f), delayTime);
            rainbow_ui_.gameObject.transform.DOLocalMove(new Vector3(rainbow_ui_.gameObject.transform.localPosition.x, 100f), delayTime);
            NewMatch3UI.Self.UpUI(true);
        }

        /// <summary>
        /// Hides the HUD and parks both widgets at the rest height of -30.
        /// </summary>
        void CloseHud()
        {
            Enable = false;
            
            Common.GO.PositionToY(crystal_ui_.gameObject, -30f);
            Common.GO.PositionToY(rainbow_ui_.gameObject, -30f);
        }

        public Vector3 CrystalPos()
        {
            return crystal_ui_.CrystalPos;
        }

        public Vector3 RainbowPos()
        {
            return rainbow_ui_.RainbowPos;
        }

        /// <summary>
        /// The null checks let this run before InitNguiMenu, which happens when Enable is set
        /// before Start.
        /// </summary>
        public void UpdateUserResources()
        {
            if( null != rainbow_ui_ ){
                rainbow_ui_.UpdateUserResources();
            }

			if( null != crystal_ui_ )
			{
                crystal_ui_.SetCrystal(NewUserData.Crystal);
			}
        }

        public void UpdateRainbowUi(string cool_time)
        {
            if (null != rainbow_ui_)
            {
                rainbow_ui_.UpdateCoolTime(cool_time);
            }
        }

        public void UpdateMessageCenter(int message_count)
        {
            if ( null != msg_center_ )
            {
                msg_center_.UpdateMessageCenter(message_count);
            }
        }

        public void AnimateCrystalValue(int org_crystal, int add_val)
        {
            crystal_ui_.AnimateCrystalValue(org_crystal, add_val);
        }

        public void AnimateRainbowValue(int add_val)
        {
            rainbow_ui_.AnimateRainbowValue(add_val);
        }

        /// <summary>
        /// Re-applies the localized invite label and rebuilds the hero button with its
        /// eUIScript.kHEROES text, replacing the previous NguiButton in btn_hero_.
        /// </summary>
        public void UpdateUIByChangeLanguage()
        {
            GOTracker.PrefabModel gotracker = GOTracker.PrefabModel.LoadForFile(kPrefabName);
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(gameObject, gotracker.GetValue("label_invite_me")), eUIScript.kInviteMe);
            btn_hero_ = new NguiButton(Common.GO.GetChild(gameObject, gotracker.GetValue("btn_hero")), eUIScript.kHEROES, gameObject, "OnBtnMsgHero");
        }

        /// <summary>
        /// Finds the hero button by a fixed child path under RT and returns its world position.
        /// </summary>
        public Vector3 GetHeroButtonPos()
        {
            return Common.GO.GetChild(gameObject, "RT", "top_heroes_new", "button").transform.position;
        }

		/// <summary>
		/// Polling authentication every frame only changes sprites on a state change, because of
		/// the guard in SetSocialLogin. The setting-button timer runs until it first reaches 3.5
		/// and then stops until DisableSettingBtn resets it to 0.
		/// </summary>
		void Update()
		{
            SetSocialLogin(UnityEngine.Social.localUser.authenticated);

            if (btn_setting_disabel_time_ < 3.5f)
            {
                btn_setting_disabel_time_ += Time.deltaTime;

                if (btn_setting_disabel_time_ >= 3.5f)
                {
                    if (!btn_setting_.IsEnabled())
                        btn_setting_.SetEnabled(true);
                }
            }

		}

		/// <summary>
		/// Ignored while the player profile is moving. Otherwise, when no popup is open, it asks
		/// NewNetManager for connectivity and opens the recharge popup with the kRainbow products,
		/// or the bad-connection popup when there is no connection.
		/// </summary>
		private void OnBtnMsgRainbowAdd()
		{
            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }

			SoundManager.Inst.Play( Puzzle.eSndEfm.kOnBtnClick );

			if (UiManager.Inst.popup_.IsActivatePopup())
            {
                Debug.Log("can not open - already another popup");
            }
            else
            {
                NewNetManager.Self.InternetConnection((bool connect) =>
                {
                    if (connect)
                    {
                        ModelProduct_Data.Data[] infos = GameData.TableData.GetProducts(Puzzle.Global.eProductType.kRainbow);
                        RechargeRainbowPopup.Open(infos);
                    }
                    else
                    {
                        InternetBadConnectionPopup.Open(null, true);
                    }
                });
            }
		}

        /// <summary>
        /// Builds ten default-constructed request entries, each a new object, so no slot is null.
        /// </summary>
        public static ModelRequest_Data.Data[] TestRequestData()
        {
            ModelRequest_Data.Data[] result = new ModelRequest_Data.Data[10];
            for(int i = 0; i < 10; ++i)
            {
                result[i] = new ModelRequest_Data.Data();
            }

            return result;
        }

        /// <summary>
        /// The guards run in this order: tutorial block, moving profile, stage intro, then open
        /// popup. The click sound plays only after the first three pass.
        /// </summary>
        private void OnBtnMsgHero()
		{
            if (NewTutorialManager.Self.IsBlock == true)
            {
                return;
            }

            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }
            
            // 등장중에는 영웅 팝업을 띄우지 않습니다.
            if (NewStageInPopup.mBeforeOtherPopOpen == true)
            {
                return;
            }

            SoundManager.Inst.Play( Puzzle.eSndEfm.kOnBtnClick );

            if (UiManager.Inst.popup_.IsActivatePopup())
            {
                Debug.Log("can not open - already another popup");
            }
            else
            {
                HeroesPopup.Open(NewUserData.GetStarCountForHeroLv(), NewUserData.GetStarCount(), false);
            }
        }

		/// <summary>
		/// Disables the setting button and restarts the timer that Update uses to re-enable it 3.5
		/// seconds later.
		/// </summary>
		public void DisableSettingBtn()
		{
            btn_setting_disabel_time_ = 0;
            btn_setting_.SetEnabled(false);
		}

		private void OnBtnMsgSetting()
		{
            if (NewTutorialManager.Self.IsBlock == true)
            {
                return;
            }

            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }

            // On the DEV server type, a click also runs showFBID(1234) in the hosting web page
            // through Application.ExternalEval before the settings popup logic.
            if (GameSettings.Inst.ServerType == com.eldaza.ph.gen.EnvironmentType.DEV)
            {
                string call_script = string.Format("showFBID({0})", 1234);
                Application.ExternalEval(call_script);
            }

			SoundManager.Inst.Play( Puzzle.eSndEfm.kOnBtnClick );

			if (UiManager.Inst.popup_.IsActivatePopup())
            {
                Debug.Log("can not open - already another popup");
            }
            else
            {
                UiManager.Inst.popup_.Open(Popup.ePopup.kGameSetting);
            }
        }

        /// <summary>
        /// Unauthenticated users are sent to SocialPlatforms.LogIn; once authenticated, the same
        /// button shows the leaderboard.
        /// </summary>
        private void OnBtnMsgGameCenter()
        {
            if (Puzzle.Popup.PopupManager.Instance.IsActivatePopup() == true)
            {
                return;
            }

            if (NewTutorialManager.Self.IsBlock == true)
            {
                return;
            }

            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }
            
            if (UnityEngine.Social.localUser.authenticated == false)
            {
                SocialPlatforms.LogIn();
            }
            else
            {
                SocialPlatforms.ShowLeaderboard();
            }
        }
		/// <summary>
		/// Uses the same guards as the game-center button, but when authenticated it toggles the
		/// submenu instead of opening anything directly.
		/// </summary>
		private void OnBtnMsgPlayStore()
		{
            if (Puzzle.Popup.PopupManager.Instance.IsActivatePopup() == true)
            {
                return;
            }

            if (NewTutorialManager.Self.IsBlock == true)
            {
                return;
            }

            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }
            
            if (UnityEngine.Social.localUser.authenticated == false)
            {
                SocialPlatforms.LogIn();
            }
			else
			{
				btn_playstore_submenu_.SetActive( ! btn_playstore_submenu_.activeSelf );
			}
		}

		/// <summary>
		/// Also called by the two submenu actions. After showing a leaderboard or achievements, the
		/// submenu closes unless the tutorial block or a moving profile makes this return early.
		/// </summary>
		private void OnBtnMsgPlayStoreSubmenuHide()
		{
            if (NewTutorialManager.Self.IsBlock == true)
            {
                return;
            }

            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }
            
			btn_playstore_submenu_.SetActive( false );
		}

		private void OnBtnMsgPlayStoreSubmenuLeader()
		{
            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }

			SocialPlatforms.ShowLeaderboard();
			OnBtnMsgPlayStoreSubmenuHide();
		}
		private void OnBtnMsgPlayStoreSubmenuAchiev()
		{
            if (NewWorldManager.Self.MyProfile.IsMyProfileMoving == true)
            {
                return;
            }

			SocialPlatforms.ShowAchievements();
			OnBtnMsgPlayStoreSubmenuHide();
		}
    }

    /// <summary>
    /// Hud.InitNguiMenu attaches this to the go_invite child. Its children stay hidden until Update
    /// has a friend picture and the scene is the world map.
    /// </summary>
    public class InviteMe : MonoBehaviour
    {
        private NguiButton btn_invite_;
        private GameObject balloon_;
        private UISprite pic_;

        /// <summary>
        /// step_ 0 waits for an FB login and requests a random friend picture. Step 1 waits for the
        /// download and the world map, then shows the balloon. Step 2 leaves Update with nothing to
        /// do.
        /// </summary>
        private int step_;
        private Texture2D invite_pic_;

        public static InviteMe Create(GameObject go)
        {
            InviteMe obj = go.AddComponent<InviteMe>();

            return obj;
        }

        void Start()
        {

            btn_invite_ = new NguiButton(Common.GO.GetChild(gameObject, "button"), gameObject, "OnBtnMsgInviteFriend");
            balloon_ = Common.GO.GetChild(gameObject, "0_balloon");
            pic_ = Common.GO.GetChild(gameObject, "profile_frame", "profile_pic").GetComponent<UISprite>();

            // Everything is hidden first, so nothing shows before step 1 completes.
            Active(false);
        }

        void OnBtnMsgInviteFriend()
        {
            if (Puzzle.Popup.PopupManager.Instance.IsActivatePopup() == true)
            {
                return;
            }

            SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);

            // While the server is in inspection, all popups close and the bad-connection popup
            // opens instead of the invite list.
            if (NewNetManager.Self.IsInspect)
            {
                UiManager.Inst.popup_.CloseAll();
                Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);
            }
            else
            {
                InviteFriendsManager.OpenInvitableFriendsPopup();
            }
        }

        void Update()
        {
            if (0 == step_)
            {
                if (!FB.IsLoggedIn)
                    return;

                string url = InviteFriendsManager.GetRandomPicUrl();
                // A null or empty URL leaves step_ at 0, so the request is tried again on later
                // frames.
                if (!string.IsNullOrEmpty(url))
                {
                    TextureDownloader.Get(InviteFriendsManager.GetRandomPicUrl(), (tex) =>
                    {
                        invite_pic_ = tex;
                    });
                    step_ = 1;
                }
            }
            else if (1 == step_)
            {
                // If no texture arrives, step_ stays at 1 and the balloon is never shown.
                if (null == invite_pic_ ||
                    GameManager.Scene != GameManager.eScene.kWorldMap)
                    return;

                Active(true);
                NguiExtendUtils.RelocateUISpriteToTexture2D(pic_, invite_pic_);

                step_ = 2;

                // The balloon's TweenScale plays forward, and CloseInviteMeBalloon plays it in
                // reverse one second later.
                TweenScale scale = balloon_.GetComponent<TweenScale>();
                scale.enabled = true;
                scale.PlayForward();

                StartCoroutine(CloseInviteMeBalloon(scale));
            }
        }

        IEnumerator CloseInviteMeBalloon(TweenScale scale)
        {
            yield return new WaitForSeconds(1f);
            scale.PlayReverse();
        }

        /// <summary>
        /// is_hide set to true shows the balloon, button and profile frame; false hides all three.
        /// </summary>
        private void Active(bool is_hide)
        {
            Common.GO.GetChild(gameObject, "0_balloon").SetActive(is_hide);
            Common.GO.GetChild(gameObject, "button").SetActive(is_hide);
            Common.GO.GetChild(gameObject, "profile_frame").SetActive(is_hide);
        }

    }
}
