/*
 * Builds the game settings popup. On Start it loads the prefab with its title and wraps each row
 * in an NguiButton whose message name routes taps to a handler in this class. It also fills the
 * user number and build labels and seeds the music, sound-effect and notification toggles from
 * NewUserData and PlayerPrefs. The language popup is opened at the same time; it builds its slots,
 * hides itself, and from then on is only shown or hidden by the language button. RepositionSlots
 * lays out the active rows of the scroll view, placing the Facebook row first when logged out and
 * last when logged in. Closing saves user settings, closes both popups and refreshes the HUD text.
 */
using Puzzle.Language;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;
using Puzzle.UI;
using Puzzle.Global;
using NGUI_Extend;
using com.eldaza.ph.gen;
using UnityEngine;
using MatchThree;
namespace Puzzle.Popup
{
    namespace GamePopup
    {
        public class GameSettingPopup : PopupObjectWithPrefabData
        {
            private NguiButton btn_close_;
            private NguiButton btn_language_;
            private NguiButton btn_rating_;
            private NguiButton btn_how_to_play_;
            private NguiButton btn_restore_;
            private NguiButton btn_support_;
            private NguiButton btn_connect_fb_;
            private NguiButton btn_toggle_bgm_;
            private NguiButton btn_toggle_efm_;
            private NguiButton btn_replay_intro_;
            /// <summary>
            /// These hold the toggle GameObjects themselves; OnBtnMsgBgm and OnBtnMsgEfm read
            /// UIToggle.value from them after each tap.
            /// </summary>
            private GameObject toggle_bgm_;
            private GameObject toggle_efm_;

            private NguiButton btn_tos_;
            private NguiButton btn_pp_;
            private NguiButton btn_toggle_noti_;
            private UIToggle toggle_noti_;
            /// <summary>
            /// Opened in Start alongside this popup and closed with it in OnBtnMsgClose; when a
            /// different language is picked, LanguagePopup closes everything and opens a fresh
            /// settings popup.
            /// </summary>
            private LanguagePopup language_pop_;
            internal LanguagePopup LanguagePopup
            {
                get 
                {  
                    return language_pop_; 
                }
            }
            void Start()
            {

                UniversalAnalytics.LogScreenView("설정");

                // res_ must be set first, because every GetChild lookup below searches under it.
                res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kSettingsTitle);
                btn_close_ = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_close")), gameObject, "OnBtnMsgClose");
                // The language list is created now, not when its button is pressed; its first
                // Update builds the slots and then hides it, so OnBtnMsgLanguage only has to
                // toggle it.
                language_pop_ = (LanguagePopup)(Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kSelectLanguage));

                // The Facebook row's label and free icon reflect the login state at the moment
                // Start runs.
                btn_connect_fb_ = GetFacebookButton();
                btn_rating_ = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_rating")), ePopupScript.kReview, gameObject, "OnBtnMsgRating");
                btn_restore_ = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_restore")), ePopupScript.kRestorePurchases, gameObject, "OnBtnMsgRestorePurchase");
                // If this row sits in the scroll view, RepositionSlots skips it because it only
                // places children that are activeSelf, so it leaves no gap.
                btn_restore_.go_.SetActive(false);
				btn_support_ = new NguiButton (Common.GO.GetChild (res_, PrefabInfo.GetValue ("btn_support")), ePopupScript.kSupport, gameObject, "OnBtnMsgSupport");
				btn_support_.go_.transform.localPosition = new Vector3 (0.0f, -425.0f, 0.0f);


                btn_tos_ = new NguiButton(Common.GO.GetChild(res_, "column_setting_tos"), ePopupScript.kTermsofService, gameObject, "OnBtnMsgTos");
                btn_pp_ = new NguiButton(Common.GO.GetChild(res_, "column_setting_pp"), ePopupScript.kPrivacyPolicy, gameObject, "OnBtnMsgPP");

                btn_toggle_noti_ = new NguiButton(Common.GO.GetChild(res_, "column_setting_noti"), ePopupScript.kNoti, gameObject, "OnBtnMsgNoti");
                toggle_noti_ = Common.GO.GetChild(res_, "column_setting_noti").GetComponent<UIToggle>();
                // A missing key counts as on because the default is 1; any nonzero stored value
                // reads as true, and OnBtnMsgNoti writes back 1 or 0.
                toggle_noti_.value = (PlayerPrefs.GetInt("Noti Recv", 1) == 0) ? false : true;

                btn_language_ = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_language")), ePopupScript.kLanguage, gameObject, "OnBtnMsgLanguage");
                btn_language_.go_.SetActive(true);

                btn_how_to_play_ = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_howtoplay")), ePopupScript.kHowtoPlay, gameObject, "OnBtnMsgHowToPlay");

                GameObject go = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_user_no"));
                UILabel label = go.GetComponent<UILabel>();
                label.text = NewUserData.UserID.ToString();

                go = Common.GO.GetChild(res_, PrefabInfo.GetValue("label_version"));
                label = go.GetComponent<UILabel>();
                label.text = AssetBundleManager.mBuildNumber;

                toggle_bgm_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_music"));
                UIToggle toggle = toggle_bgm_.GetComponent<UIToggle>();
                // The toggle mirrors NewUserData; the matching handler copies its value back after
                // each tap.
                toggle.value = NewUserData.BgmOn;

                toggle_efm_ = Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_sfx"));
                toggle = toggle_efm_.GetComponent<UIToggle>();
                toggle.value = NewUserData.EfmOn;
                btn_toggle_bgm_ = new NguiButton(toggle_bgm_, ePopupScript.kMusic, gameObject, "OnBtnMsgBgm");
                btn_toggle_efm_ = new NguiButton(toggle_efm_, ePopupScript.kSoundEffects, gameObject, "OnBtnMsgEfm");


                // Layout must run after every row above exists, since RepositionSlots reads
                // btn_connect_fb_ and the active flags set here.
                InitPosAndLayer();
                RepositionSlots();
                In();
            }

            /// <summary>
            /// Builds the Facebook row from the current login state. The icon_free sprite shows
            /// only while logged out, and the label is the logout text when logged in and the login
            /// text otherwise.
            /// </summary>
            private NguiButton GetFacebookButton()
            {
                GameObject go = Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_fb"));
                Common.GO.GetChild(go, "icon_free").GetComponent<UISprite>().enabled = !FB.IsLoggedIn;
                return new NguiButton(go, FB.IsLoggedIn ? ((int)ePopupScript.kLogout) : ((int)ePopupScript.kLoginWithFacebook), gameObject, "OnBtnMsConnectFB");
            }

            /// <summary>
            /// Stacks active scroll-view children in 125-unit steps down from y 325. Logged out:
            /// the Facebook row is pinned at 325 and the others take 200, 75, -50 and so on. Logged
            /// in: the others start at 325 and the Facebook row takes the next step after the last
            /// one. With no UIScrollView under res_, nothing moves.
            /// </summary>
            private void RepositionSlots()
            {
                UIScrollView view = res_.GetComponentInChildren<UIScrollView>();
                if (view == null)
                    return;

                int count = view.transform.childCount;
                int position_adjust = 0;
                if (!FB.IsLoggedIn)
                {
                    btn_connect_fb_.go_.transform.localPosition = new Vector3(0, 325, 0);
                    position_adjust++;
                }
                for (int i = 0; i < count; ++i)
                {
                    Transform child = view.transform.GetChild(i);
                    if (child.gameObject.activeSelf)
                    {
                        // The Facebook row is skipped here; it is pinned above or placed last below.
                        if (btn_connect_fb_.go_.transform == child)
                            continue;
                        child.localPosition = new Vector3(0, 325 - 125 * position_adjust++, 0);
                    }
                        
                }

                if (FB.IsLoggedIn)
                    btn_connect_fb_.go_.transform.localPosition = new Vector3(0, 325 - 125 * position_adjust++, 0);

                // Clamps the content to the new layout and resets the view to its start, so the
                // rows placed above are what shows first.
                view.RestrictWithinBounds(true);
                view.ResetPosition();
            }

            /// <summary>
            /// Saves user settings before anything closes, then closes the language list and this
            /// popup, and refreshes HUD text in case the language changed.
            /// </summary>
            private void OnBtnMsgClose()
            {

                NewUserData.UpdateUserSettings();

                if (GameSettings.Inst.ServerType == EnvironmentType.DEV)
                {
                    string js = string.Format("document.getElementId( 'fbid_link' ).innerHTML = '<b>' + {0} + '</b>';", 5678);
                    Application.ExternalEval(js);
                }
                
                    
                SoundManager.Inst.Play(eSndEfm.kClosePopup);
                PopupManager.Close(language_pop_);
                PopupManager.Close(this);
                UiManager.Inst.hud_.UpdateUIByChangeLanguage();
            }
            /// <summary>
            /// A wait popup covers the connectivity check, and the callback closes it in both
            /// branches. Online opens the terms page in the browser; offline shows the
            /// bad-connection popup and leaves this popup open.
            /// </summary>
            private void OnBtnMsgTos()
            {
                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                            Application.OpenURL("http://www.eldaza.com/ToS/");
                        else
                            InternetBadConnectionPopup.Open(null, true);        
                });
            }

            /// <summary>
            /// Same flow as OnBtnMsgTos, opening the privacy policy page instead.
            /// </summary>
            private void OnBtnMsgPP()
            {
                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                            Application.OpenURL("http://www.eldaza.com/PP/");
                        else
                            InternetBadConnectionPopup.Open(null, true);        
                });
                
            }
            /// <summary>
            /// Toggles the already created language list instead of opening a new one; a pick
            /// inside it can tear down and reopen this settings popup.
            /// </summary>
            private void OnBtnMsgLanguage()
            {
                SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
                if (language_pop_.IsOpen())
                    language_pop_.Close();
                else
                    language_pop_.Open();
            }
            /// <summary>
            /// Shifts all open popups left, then opens the rating popup on top.
            /// </summary>
            private void OnBtnMsgRating()
            {
                SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
                PopupManager.Instance.ShiftAll(eDir.kLeft);
                UiManager.Inst.popup_.Open(ePopup.kRating);
                
            }
            /// <summary>
            /// Same left shift as the rating button, then opens the first how-to page (index 0).
            /// </summary>
            private void OnBtnMsgHowToPlay()
            {
                SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
                PopupManager.Instance.ShiftAll(eDir.kLeft);
                HowToPopup.Open(0);
            }

            /// <summary>
            /// Takes the toggle's current value as the new state, stores it in NewUserData and
            /// applies it to background music at once; if no UIToggle is found, the tap does
            /// nothing.
            /// </summary>
            private void OnBtnMsgBgm()
            {
                UIToggle toggle = toggle_bgm_.GetComponent<UIToggle>();
                if (toggle != null)
                {
                   NewUserData.BgmOn = toggle.value;
                   SoundManager.Inst.EnableBgm(NewUserData.BgmOn);
                }
            }

            /// <summary>
            /// Same as OnBtnMsgBgm, for sound effects.
            /// </summary>
            private void OnBtnMsgEfm()
            {
                UIToggle toggle = toggle_efm_.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    NewUserData.EfmOn = toggle.value;
                    SoundManager.Inst.EnableEfm(NewUserData.EfmOn);
                }
            }

            private void OnBtnMsgReplay()
            {
                
            }

            private void OnBtnMsgRestorePurchase()
            {
                
            }

            /// <summary>
            /// Shifts popups left before opening support; SupportPopup.OnBtnMsgClose shifts them
            /// right again when it closes.
            /// </summary>
            private void OnBtnMsgSupport()
            {
				PopupManager.Instance.ShiftAll (eDir.kLeft);

				Puzzle.UI.UiManager.Inst.popup_.Open (ePopup.kSupport);
            }




            /// <summary>
            /// Toggles the Facebook connection. Online and logged in, it logs out; online and
            /// logged out, it initialises the SDK and then either starts login or shows the connect
            /// result; offline, it shows the bad-connection popup.
            /// </summary>
            private void OnBtnMsConnectFB()
            {
                // Disabled so repeated taps cannot start a second check; nothing here enables it
                // again, because the popup closes inside the callback.
                btn_connect_fb_.SetEnabled(false);
                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                {
                    // The settings popup is closed before either branch runs, whether or not the
                    // device is online.
                    OnBtnMsgClose();
                    if (connect)
                    {
                        // Being already logged in means this row acts as logout; the wait popup
                        // closes before the logout call.
                        if (FB.IsLoggedIn)
                        {
                            WaitResponsePopup.Close();
                            FBManager.Inst.LogoutFB();
                        }else{
                            // InitFB runs first and its callback decides the outcome. Still logged
                            // out sets the new-account reward flag and starts login from the world
                            // map; a session restored by init goes straight to the connect result
                            // popup.
                            FBManager.Inst.InitFB(GameSettings.Inst.ServerType, delegate 
													    {	WaitResponsePopup.Close();

                                                            if (!FB.IsLoggedIn){
                                                                GameManager.Inst.ShowNewAccountRewardPopup = true;
                                                                FBManager.Inst.LoginFBFromWorldMap();
                                                            
                                                            }else{
                                                                ResultConnectFB.Open(true);

                                                            }

                                                        });
                        }
                    }
                    else
                    {
                        WaitResponsePopup.Close();
                        InternetBadConnectionPopup.Open(null, true);
                        
                    }
                    
                });
            }

            /// <summary>
            /// Writes 1 or 0 from the toggle's current value and saves PlayerPrefs at once,
            /// matching the read in Start.
            /// </summary>
            private void OnBtnMsgNoti()
            {
                PlayerPrefs.SetInt("Noti Recv", toggle_noti_.value == true ? 1 : 0);
                PlayerPrefs.Save();
            }


        }
    }

}
