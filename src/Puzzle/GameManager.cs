/*
 * Keeps the game's current scene in a static value and drives the moves between loading, world map
 * and match-3 play, with most switches wrapped in a screen fade whose callback does the real work.
 * One component is found or added on a named GameObject and reached through Inst; its Awake runs
 * Init, which sets the loading scene, opens the title and builds the popup manager. InitGame
 * builds the HUD and world map and then calls InitGame2, while OnMatch3Start,
 * ReturnWorldMapFromMatch3 and ReloadGame move the player back and forth, ending in a scene change
 * so Update's Escape handling matches what is on screen. Pausing or resuming the app reschedules
 * Android alarm notifications from the rainbow refill time, and the daily reward waits for login
 * and the world map before it is shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using MatchThree;
using MatchThree.Heroes;
using Puzzle.Social;
using Puzzle.UI;
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.Model;

namespace Puzzle
{
    public class GameManager : MonoBehaviour
    {
        public const string kGameTipFacebookPage = "https://www.facebook.com/pages/Puzzle-Heroes/YOUR_PAGE_ID?v=app_YOUR_APP_ID";
        public const string kHowToPlayFacebookPage = "https://www.facebook.com/pages/Puzzle-Heroes/YOUR_PAGE_ID?v=app_YOUR_APP_ID";
        public const string kTermsOfServiceUrl = "http://www.eldaza.com/ToS/";
        public const string kPrivacyPolicyUrl = "http://www.eldaza.com/PP/";
        /// <summary>
        /// Object name passed to Common.GO.FindAndCreateItIfNotExist by GameObj; the component
        /// lives on the object with this name.
        /// </summary>
        private const string kGameObjName = "GameManager";
        /// <summary>
        /// Update only reacts to Escape in kLoading, kWorldMap and kMatch3; every other value
        /// passes through Update doing nothing.
        /// </summary>
        public enum eScene
        {
            kReady,
            kLoading,
            kLobby,
            kIntro,
            kEnding,
            kEpisodeIntro,
            kEpisodeEnding,
            kWorldMap,
            kWorldMapToMatch3,
            kMatch3,
        }
        public const string kUserDataSaveFileName = "user_data";
        public const eCountryType kCountryType = eCountryType.kKOR;
        public const ePlatformType kPlatformType = ePlatformType.kAOS;

        /// <summary>
        /// Static, so it is shared across all code and starts at kReady until Init moves it to
        /// kLoading; the private setter means outside code changes it only through SetScene or
        /// EnabledWorldMapAndHud.
        /// </summary>
        private static eScene scene_ = eScene.kReady;
        public static eScene Scene { get { return scene_; } private set { scene_ = value; } }
                
        private int mPauseTime = -1;

        /// <summary>
        /// Set from outside this class; on the next stage start, OnMatch3Start logs a second-visit
        /// analytics event once and clears it.
        /// </summary>
        public bool is_2nd_first_play_ = false;
        private static GameObject go_;
        /// <summary>
        /// Resolved lazily; Unity's overloaded == makes a destroyed object compare equal to null,
        /// so a destroyed object is looked up or created again on the next access.
        /// </summary>
        public static GameObject GameObj
        {
            get
            {
                if (go_ == null) {
                    go_ = Common.GO.FindAndCreateItIfNotExist(kGameObjName);
                }

                return go_;
            }
        }
        private static GameManager inst_;
        /// <summary>
        /// Returns the component on GameObj, adding one if none exists; adding it makes Unity run
        /// its Awake at once, so the first access can also trigger Init.
        /// </summary>
        public static GameManager Inst
        {
            get
            {
                if (inst_ == null) {
                    inst_ = GameObj.GetComponent<GameManager>();
                    if (inst_ == null) {
                        inst_ = GameObj.AddComponent<GameManager>();
                    }
                }

                return inst_;
            }
        }

        #region DailyReward
        private bool show_new_account_reward_popup_ = false;
        /// <summary>
        /// Read and cleared by ShowNewAccountReward, so each time it is set to true the new-account
        /// popup opens at most once.
        /// </summary>
        public bool ShowNewAccountRewardPopup
        {
            get
            {
                return show_new_account_reward_popup_;
            }
            set
            {
                show_new_account_reward_popup_ = value;
            }
        }

        [SerializeField]
        private bool show_daily_reward_popup_ = false;
        /// <summary>
        /// ShowDailyReward sets this to false before checking and back to true only when it opened
        /// the popup, so after a check it tells whether that check showed the reward.
        /// </summary>
        public bool ShowDailyRewardPopup
        {
            get
            {
                return show_daily_reward_popup_;
            }
            set
            {
                show_daily_reward_popup_ = value;
            }
        }

        [SerializeField]
        private int app_reqeust_count_ = 0;
        public int AppReqeustCount
        {
            get { return app_reqeust_count_; }
            set { app_reqeust_count_ = value; }
        }
        [SerializeField]
        private int cut_game_manager_ = 0;
        /// <summary>
        /// Set to 0 by InitGame and incremented each time ShowDailyReward opens its popup.
        /// </summary>
        public int CutGameManager
        {
            get { return cut_game_manager_; }
            set { cut_game_manager_ = value; }
        }

        /// <summary>
        /// Handle to the Java AlarmReceiver class, created lazily by Init or
        /// AndroidLocalNotification and reused; only static methods are called on it.
        /// </summary>
        private AndroidJavaObject nativeLocalNotificationObj_ = null;
        #endregion DailyReward

        #region Match3 State
        /// <summary>
        /// Matches OnUserAssetStateLoad(rainbow, crystal), which stores both counts and refreshes
        /// the HUD.
        /// </summary>
        public delegate void CallbackUserAssetState(int rainbow, int crystal);

        /// <summary>
        /// Makes InitGame2 lock the HUD hero popup button only on its first call for this
        /// component; it is never reset here, so later calls only run InitEtc.
        /// </summary>
        private bool mInitGame2 = false;
        #endregion Match3 State

        public List<ModelInAppPurchase_Data.Data> ori_ModelInAppPurchase_Datas = new List<ModelInAppPurchase_Data.Data>();

        #region MonoBehaviour Methods
        private void Awake()
        {
            // DOTween is initialised before Init so any tween started while building the title or
            // popups finds it ready; both boolean options are on, logging is verbose, and capacity
            // is 200 tweeners and 10 sequences.
            DG.Tweening.DOTween.Init(true, true, DG.Tweening.LogBehaviour.Verbose).SetCapacity(200, 10);

            Init();

            // visit count
            PlayerPrefs.SetInt("Visit Count", PlayerPrefs.GetInt("Visit Count", 0) + 1);
            // Writes the incremented visit count to disk now instead of waiting for a later save.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Keeps WaitShowDailyReward from starting a second coroutine; it is never reset, so only
        /// the first call in the component's life has any effect.
        /// </summary>
        bool mIsWaitShowDailyReward = false;


        /// <summary>
        /// Rebuilds the alarm schedule from scratch: releaseAlarm clears the old alarms, and only
        /// when the notification setting is on and push is true are up to five new alarms set, with
        /// ids 0 to 4. An alarm is set only if the hour of its fire time is above 8, so one that
        /// would land between midnight and 8:59 is dropped, not moved.
        /// </summary>
        public void AndroidLocalNotification(bool push)
        {
            if( nativeLocalNotificationObj_ == null )
                nativeLocalNotificationObj_ = new AndroidJavaObject("com.eldaza.puzzleheroes.AlarmReceiver");

            if (nativeLocalNotificationObj_ == null)
                return;

            nativeLocalNotificationObj_.CallStatic("releaseAlarm");

            var now = DateTime.Now;

            // Missing key reads as 1, so notifications stay on until the player turns them off;
            // with push false, as on resume, the alarms just released stay cleared.
            bool isNoti = PlayerPrefs.GetInt("notisetting", 1) == 1;

            if (isNoti && push)
            {
                if(NewUserData.Self != null)
                {
                    var coolTime = GameData.TableData.GetDefaultSetting(eDefaultSetting.kCoolTimeForRainbow);
                    var maxCount = GameData.TableData.GetDefaultSetting(eDefaultSetting.kMaxCountForRainbow);
                
                    // Seconds until the rainbow count is full: missing rainbows times the cool
                    // time per rainbow. Example: max 5, Rainbow 2, cool time 600 gives 1800, which
                    // is above 1140, so alarm 0 fires in 1800 seconds if that time's hour is above
                    // 8. A full count gives 0 or less and no alarm.
                    int sec = (maxCount - NewUserData.Rainbow) * coolTime;

                    if( sec > 1140 )
                    {
                        // Hour above 8 means 9:00 to 23:59 on the day the alarm fires.
                        if( now.AddSeconds(sec).Hour > 8 )
                        {
                            string tipNotiMessage = GameData.TableData.GetScript(700005, Language.Language.Inst.Type);
                            nativeLocalNotificationObj_.CallStatic("startAlarm", "Puzzle x Heroes", "Puzzle x Heroes", tipNotiMessage, sec, 0);
                        }
                    }
                }

                string upgradeNotiMessage = GameData.TableData.GetScript(700003, Language.Language.Inst.Type);

                // Alarms 1 and 2 fire 22 and 44 hours out and alarms 3 and 4 fire 110 and 220
                // hours out; each has its own id, so all can be pending together.
                if (now.AddSeconds(22 * 3600).Hour > 8)
                    nativeLocalNotificationObj_.CallStatic("startAlarm", "Puzzle x Heroes", "Puzzle x Heroes", upgradeNotiMessage, 22 * 3600, 1);
                if (now.AddSeconds(44 * 3600).Hour > 8)
                    nativeLocalNotificationObj_.CallStatic("startAlarm", "Puzzle x Heroes", "Puzzle x Heroes", upgradeNotiMessage, 44 * 3600, 2);

                string waitNotiMessage = GameData.TableData.GetScript(700004, Language.Language.Inst.Type);

                if (now.AddSeconds(110 * 3600).Hour > 8)
                    nativeLocalNotificationObj_.CallStatic("startAlarm", "Puzzle x Heroes", "Puzzle x Heroes", waitNotiMessage, 110 * 3600, 3);
                if (now.AddSeconds(220 * 3600).Hour > 8)
                    nativeLocalNotificationObj_.CallStatic("startAlarm", "Puzzle x Heroes", "Puzzle x Heroes", waitNotiMessage, 220 * 3600, 4);
            }
        }

        void OnLevelWasLoaded(int level)
        {
            // Runs on every level load, so the counter on InternetBadConnectionPopup starts again
            // from 0 in each loaded level.
            InternetBadConnectionPopup.mShowCount = 0;
        }

        /// <summary>
        /// Unity calls this with true when the app goes to the background and false when it
        /// returns; the Facebook permission check runs both times, and a stored "Noti Recv" of 0
        /// skips rescheduling and leaves existing alarms untouched.
        /// </summary>
        void OnApplicationPause(bool pauseState)
        {
            LoadFaceBook();

            if (PlayerPrefs.GetInt("Noti Recv", 1) == 0)
                return;

            AndroidLocalNotification(pauseState);
        }

        void Init()
        {
            // The scene is set to kLoading before the title opens, so Update's loading branch
            // handles Escape from the first frame.
            SetScene(eScene.kLoading);

            NewTitle.Open();

            Application.targetFrameRate = 60;
            // The popup manager must exist before Update or the title opens any popup through
            // UiManager.Inst.popup_.
            UiManager.Inst.CreatePopupManager();
            

            if (nativeLocalNotificationObj_ == null)
                nativeLocalNotificationObj_ = new AndroidJavaObject("com.eldaza.puzzleheroes.AlarmReceiver");
            // Clears every pending alarm at startup; new ones are only set when the app is next
            // paused.
            nativeLocalNotificationObj_.CallStatic("releaseAlarm");
        }

        void Start()
        {
            // The listener is added in Start, so EnabledAudioListener called before Start finds
            // none and returns without effect.
            gameObject.AddComponent<AudioListener>();
            ClearMemory();
        }

        public void EnabledAudioListener(bool enabled)
        {
            AudioListener al = gameObject.GetComponent<AudioListener>();
            if (al == null)
            {
                return;
            }

            al.enabled = enabled;
        }

        /// <summary>
        /// Only Escape is handled here; nothing runs while the wait-response popup is open or a
        /// scene fade is in progress, so the back key cannot open or close popups during a
        /// transition.
        /// </summary>
        void Update()
        {
            if (WaitResponsePopup.IsOpen())
            {
                return;
            }

            if (SceneFadeInOut.Self.mState != SceneFadeInOut.State.None)
            {
                return;
            }

            switch (Scene)
            {
            // Escape toggles the exit popup: it opens it, or, if the exit popup is flagged open,
            // clears the flag and closes the top popup.
            case eScene.kLoading:
                {
                    if (!ExitGamePopup.IsOpened)
                    {
                        if (Input.GetKeyUp(KeyCode.Escape))
                        {
                            UiManager.Inst.popup_.Open(ePopup.kExitGame);
                            return;
                        }
                    }
                    else
                    {
                        if (Input.GetKeyUp(KeyCode.Escape))
                        {
                            ExitGamePopup.IsOpened = false;
                            UiManager.Inst.popup_.Close();
                        }
                    }
                }
                break;
            case eScene.kWorldMap:
                {
                    // With no popup showing, Escape asks to exit the game; otherwise it goes to
                    // the top popup's own close or OK handler so that popup's closing logic runs,
                    // and types with no branch of their own fall through to a plain Close.
                    if (!UiManager.Inst.popup_.IsActivatePopup())
                    {
                        if (Input.GetKeyUp(KeyCode.Escape))
                        {
                            UiManager.Inst.popup_.Open(ePopup.kExitGame);
                        }
                    }
                    else
                    {
                        if (Input.GetKeyUp(KeyCode.Escape))
                        {
                            if (UiManager.Inst.popup_.IsActivatePopup())
                            {
                                PopupObject po = UiManager.Inst.popup_.GetLastPopup();

                                if (po != null)
                                {
                                    if (po.type_ == ePopup.kBuyingCrystal)
                                    {
                                        BuyingCrystalPopup pop = po as BuyingCrystalPopup;
                                        pop.OnBtnMsgClose();
                                    }
                                    else if (po.type_ == ePopup.kLevelUpConfirm)
                                    {
                                        LevelupConfirmPopup pop = po as LevelupConfirmPopup;
                                        pop.OnBtnQuit();
                                    }
                                    else if (po.type_ == ePopup.kHeroes)
                                    {
                                        HeroesPopup pop = po as HeroesPopup;
                                        pop.OnBtnMsgClose();
                                    }
                                    else if (po.type_ == ePopup.kSelectLanguage)
                                    {
                                        LanguagePopup pop = po as LanguagePopup;
                                        // Already-open language popup takes one Close; otherwise
                                        // two are issued, as the notes on those lines mark.
                                        if (pop.IsOpen())
                                        {
                                            UiManager.Inst.popup_.Close();
                                        }
                                        else
                                        {
                                            UiManager.Inst.popup_.Close();       //gamesettingopen
                                            UiManager.Inst.popup_.Close();       //languageopen
                                        }
                                    }
                                    else if (po.type_ == ePopup.kGameSetting)
                                    {
                                        GameSettingPopup pop = po as GameSettingPopup;
                                        // Escape first closes the language panel inside the
                                        // settings popup; only a second Escape, with the panel
                                        // shut, closes settings itself.
                                        if (pop.LanguagePopup.IsOpen())
                                        {
                                            pop.LanguagePopup.Close();
                                        }
                                        else
                                        {
                                            UiManager.Inst.popup_.Close();
                                        }
                                    }
                                    else if (po.type_ == ePopup.kHowTo || po.type_ == ePopup.kRating ||
                                             po.type_ == ePopup.kSupport ||
                                             po.type_ == ePopup.kInviteToFriend || po.type_ == ePopup.kRoadMap || po.type_ == ePopup.kRequestToOnlyGameFriend)
                                    {
                                        // After the top popup closes, the remaining popups are
                                        // shifted right.
                                        UiManager.Inst.popup_.Close();
                                        UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
                                    }
                                    else if (po.type_ == ePopup.kRequestToFriend)
                                    {
                                        NewRequestToFriendPopup pop = po as NewRequestToFriendPopup;
                                        pop.OnBtnMsgClose();
                                    }
                                    else if (po.type_ == ePopup.kWaitResponse
                                        || po.type_ == ePopup.kNetError
                                        || po.type_ == ePopup.kInternetBadConnection
                                    || po.type_ == ePopup.kInspect
                                    )
                                    {
                                    }
                                    else if (po.type_ == ePopup.kBuyingCompletedForCrystal)
                                    {
                                        BuyingCompletedForCrystalPopup pop = po as BuyingCompletedForCrystalPopup;
                                        pop.OnBtnMsgOk();
                                    }
                                    else if (po.type_ == ePopup.kBuyingCompletedForRainbow)
                                    {
                                        BuyingCompletedForRainbowPopup pop = po as BuyingCompletedForRainbowPopup;
                                        pop.OnBtnMsgOk();
                                    }
                                    else if (po.type_ == ePopup.kRechargeRainbow)
                                    {
                                        RechargeRainbowPopup pop = po as RechargeRainbowPopup;
                                        pop.OnBtnMsgClose();
                                    }
                                    else if (po.type_ == ePopup.kFullRainbow)
                                    {
                                        FullRainbow pop = po as FullRainbow;
                                        pop.OnBtnMsgOK();
                                    }
                                    else if (po.type_ == ePopup.kConnectFB)
                                    {
                                        ConnectFB pop = po as ConnectFB;
                                        pop.OnBtnMsgClose();
                                    }
                                    else if (po.type_ == ePopup.kFBConnectResult)
                                    {
                                        ResultConnectFB pop = po as ResultConnectFB;
                                        pop.OnBtnMsgOK();
                                    }
                                    else if (po.type_ == ePopup.kStageInfo)
                                    {
                                        // The stage info popup is closed through its static
                                        // instance rather than through po.
                                        NewStageInPopup.Self.OnBtnMsgClose();
                                    }
                                    else
                                    {
                                        UiManager.Inst.popup_.Close();
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case eScene.kMatch3:
                {
                    // In match-3, Escape opens the pause popup only when no popup is showing, the
                    // stage is in READY state and it is neither cleared nor failed; with a popup
                    // showing, only five popup types respond and any other ignores Escape.
                    if (Input.GetKeyUp(KeyCode.Escape))
                    {
                        if (!UiManager.Inst.popup_.IsActivatePopup())
                        {
                            if (NewMatch3Stage.Self.Match3State == NewMatch3Global.MATCH3_STATE.READY &&
                                !NewMatch3Stage.Self.IsClearStage && !NewMatch3Stage.Self.IsFailedStage)
                            {
                                UiManager.Inst.popup_.Open(ePopup.kPauseGame);
                            }
                        }
                        else
                        {
                            PopupObject po = UiManager.Inst.popup_.GetLastPopup();

                            if (po != null)
                            {
                                if (po.type_ == ePopup.kPauseGame)
                                {
                                    PauseGamePopup pop = po as PauseGamePopup;
                                    pop.OnBtnMsgClose();
                                }
                                else if (po.type_ == ePopup.kBuyingCrystal)
                                {
                                    BuyingCrystalPopup pop = po as BuyingCrystalPopup;
                                    pop.OnBtnMsgClose();
                                }
                                else if (po.type_ == ePopup.kBuyingCompletedForCrystal)
                                {
                                    BuyingCompletedForCrystalPopup pop = po as BuyingCompletedForCrystalPopup;
                                    pop.OnBtnMsgOk();
                                }
                                else if (po.type_ == ePopup.kLevelUpConfirm)
                                {
                                    LevelupConfirmPopup pop = po as LevelupConfirmPopup;
                                    pop.OnBtnQuit();
                                }
                                else if (po.type_ == ePopup.kHeroes)
                                {
                                    HeroesPopup pop = po as HeroesPopup;
                                    pop.OnBtnMsgClose();
                                }
                            }
                        }

                    }
                }
                break;
            }
        }
        #endregion MonoBehaviour Methods

        /// <summary>
        /// The managed collection runs first so assets held only by objects it frees can be
        /// released by UnloadUnusedAssets, which starts an asynchronous unload.
        /// </summary>
        public static void ClearMemory()
        {
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Memory is cleared even when the scene does not change, so every call pays for a full
        /// collection.
        /// </summary>
        public static void SetScene(eScene scene)
        {
            if (scene != Scene)
            {
                Scene = scene;
            }

            ClearMemory();
        }

        /// <summary>
        /// Coroutine that requests friends and profile, then checks each frame until at least one
        /// game friend is known and loads the score history once; after more than 20 seconds of
        /// summed frame time it stops without loading.
        /// </summary>
        public IEnumerator LoadStageScoreHistoryFromNewUser()
        {
            FBManager.Inst.RequestFriends();
            FBManager.Inst.RequestMyProfile();

            float time = 0;
            while (true)
            {
                if (NewFriends.GameFriends.Count > 0)
                {
                    NewNetManager.Self.LoadStageScoreHistoryFromNewUser();
                    break;
                }

                time += Time.deltaTime;
                if( time > 20f )
                {
                    break;
                }

                yield return null;
            }
        }

        public void ShowDailyReward()
        {
            // Server time is used, not the device clock, both for the check and for the stored
            // last reward time.
            int currentServerTime = NewNetManager.ServerTime;
            ShowDailyRewardPopup = false;

            if( NewUserData.IsDailyRewardTime(currentServerTime) )
            {
                // The reward time is recorded before the popup opens. Day comes from the daily
                // visit count and is mapped to a reward id by DailyRewardPool.
                NewUserData.LastDailyRewardTime = currentServerTime;

                UniversalAnalytics.LogScreenView("데일리 보상 페이지");

                int day = NewUserData.DailyVisitCount;
                int reward_id = DailyRewardPool.GetRewardIdForDay(day);

                DailyRewardPopup.Open(day, reward_id);
                ShowDailyRewardPopup = true;
                CutGameManager += 1;
            }
        }

        private void ShowNewAccountReward()
        {
            // Runs each time InitGame2 is called through InitEtc; the flag is cleared before
            // opening, so the popup opens once per time the flag is set.
            Debug.Log(ShowNewAccountRewardPopup);
            if (ShowNewAccountRewardPopup)
            {
                ShowNewAccountRewardPopup = false;
                Puzzle.Popup.GamePopup.ShowNewAccountRewardPopup.Open();
            }
        }

        /// <summary>
        /// Builds the world-map game state: world map music, app requests when logged in to
        /// Facebook, HUD, popup manager, world map and profile, then the rainbow cool time. Also
        /// used to rebuild after ReleaseGameInstance during a reload.
        /// </summary>
        public void InitGame()
        {
            SoundManager.Inst.PlayBgm( eSndBgm.kWorldMap );

            if( FB.IsLoggedIn )
            {
                AppRequestManager.RequestMyAppRequest(false, false);
            }

            // cut scene
            CutGameManager = 0;

            // ui open
            UiManager.Inst.EnableHud(true);
            UiManager.Inst.EnableGameUI(true);    // match3 ui plane open
                                             
            UiManager.Inst.CreatePopupManager();

            // hud
            UiManager.Inst.CreateHud();

            // worldmap 
            NewWorldManager.Self.Create();

            UiManager.Inst.EnableGameUI(false);   // match3 ui plane close

            NewWorldManager.Self.CreateMyProfile();

            LoadFaceBook();

            // InitGame2 runs here only when the scene is already kWorldMap; from other scenes it
            // is reached through ReturnWorldMapFromMatch3. The index steps back one when the
            // current step is not cleared, floored at 1: step 7 uncleared gives 6, step 1
            // uncleared gives 0, raised to 1.
            if (Scene == eScene.kWorldMap)
            {
                int tempFInx = NewUserData.StageStep;
                if (!NewUserData.IsClearStage(tempFInx))
                {
                    tempFInx = tempFInx - 1;
                    if (tempFInx <= 0)
                    {
                        tempFInx = 1;
                    }
                }

                 InitGame2(tempFInx);
            }

            // Started last, after the HUD it updates has been created.
            RainbowCoolTimeManager.StartCoolTime();
        }

        /// <summary>
        /// InitEtc runs on every call; the HUD lock runs only on the first call, guarded by
        /// mInitGame2.
        /// </summary>
        public void InitGame2(int clearStageIndex)
        {
            InitEtc();

            if (!mInitGame2)
            {
                UiManager.Inst.hud_.LockHeroPopupBtn();

                mInitGame2 = true;
            }
        }
        /// <summary>
        /// When logged in, asks Facebook for the player's permissions and logs either the error or
        /// the raw response text; an error equal to the string "Null" is treated as no error.
        /// </summary>
        private void LoadFaceBook()
        {
            if (FB.IsLoggedIn)
            {
                // check
                FB.API("/me/permissions", HttpMethod.GET, (FBResult r) =>
                {
                    if (r.Error != null && r.Error != "Null")
                    {
                        UnityEngine.Debug.Log(r.Error);
                    }
                    else
                    {
                        UnityEngine.Debug.Log(r.Text);
                    }
                });
            }
        }

        private void InitEtc()
        {
            UnityEngine.Debug.Log("!!!!!! -> InitEtc");
            ShowNewAccountReward();
        }

        #region Daily Reward

        /// <summary>
        /// Safe to call early or repeatedly: only the first call starts the coroutine, which waits
        /// for login, then for the world map scene, then shows the reward.
        /// </summary>
        public void WaitShowDailyReward()
        {
            if (!mIsWaitShowDailyReward)
            {
                mIsWaitShowDailyReward = true;
                StartCoroutine(WaitShowDailyRewardImpl());
            }
        }
        IEnumerator WaitShowDailyRewardImpl()
        {
            // Login is awaited first because ShowDailyReward reads server time and user data.
            while (!NewNetManager.Self.IsLogin)
            {
                yield return null;
            }

            while (Scene != eScene.kWorldMap)
            {
                yield return null;
            }

            ShowDailyReward();
        }
        #endregion Daily Reward

        #region NewWorldmap
        /// <summary>
        /// Price is for the missing keys only. Example: an episode needing 3 keys with 1 held asks
        /// for the price of 2 and passes false as the enough-keys flag; with 3 or more held the
        /// amount is 0 or less and the flag is true. The world map key count is updated afterwards.
        /// </summary>
        public void OnGatePopupOpen(short ep_no, List<int> gate_key, int time)
        {
            int gateKeyCntForEp = GameData.TableData.GetNeedGateKeyForEpisode(ep_no);
            int hasGateKey = gate_key.Count;
            int gateKeyPriceLack = GameData.TableData.GetProductCrystalPricePerAmount(eProductType.kGateKey, gateKeyCntForEp - hasGateKey);
            GateKeyPopup.Open(ep_no, gateKeyCntForEp, hasGateKey, gateKeyPriceLack, hasGateKey >= gateKeyCntForEp, gate_key, time);

            OnGateKeyCountUpdate(ep_no, gate_key);
        }

        public void OnGateKeyCountUpdate(short ep_no, List<int> gate_key)
        {
            int gKeyCount = gate_key.Count;
            NewWorldManager.Self.GateKeyUpdate(ep_no, gKeyCount);
        }
        #endregion NewWorldmap

        /// <summary>
        /// Stage data and hero color strings are prepared before the fade, and the actual start
        /// runs in the fade callback while the screen is covered.
        /// </summary>
        public void OnMatch3Start(short world_stage_no, List<eHeroType> heroes)
        {
            UniversalAnalytics.LogScreenView(world_stage_no + " 스테이지 플레이");

            if (is_2nd_first_play_)
            {
                is_2nd_first_play_ = false;
                UniversalAnalytics.LogEvent("2번째 접속", world_stage_no + "스테이지 재접속");
            }

            int ep_no = NewWorldManager.GetEpisodeNoForWorldStageNo(world_stage_no);
            int no = NewWorldManager.GetStageNoForWorldStageNo(world_stage_no);
            StageModel data = GameData.GetStageModel(ep_no, no, world_stage_no);

            List<string> heroes_string = new List<string>();

            foreach (eHeroType type in heroes)
            {
                heroes_string.Add(HeroColor.GetHeroColor(type));
            }

            System.Action callback = () =>
            {
                StartMatch3(data, (short)ep_no, (short)world_stage_no, heroes_string);
            };

            SceneFadeInOut.StartFadeInOut(callback);
        }
        /// <summary>
        /// Order matters: the match-3 hierarchy is shown and cleared, the world map disabled, the
        /// game started, HUD off, camera size set to 1, game UI on and the stage info popup sent
        /// out; the scene changes last, so Update's match-3 branch applies only once all of it
        /// exists.
        /// </summary>
        void StartMatch3(StageModel data, short ep_no, short world_stage_no, List<string> heroes_string)
        {
            Match3Hierarchy.Self.Show();

            Match3Hierarchy.Self.Clear();

            // Replay count restarts at 1 for each new stage start.
            PlayOnPopup.mReplayCount = 1;

            NewWorldManager.Self.Enable(false);

            NewMatch3Manager.Self.StartGame(data, ep_no, world_stage_no, heroes_string);
            UiManager.Inst.EnableHud(false);
            UiManager.Inst.ui_camera_.orthographicSize = 1f;
            UiManager.Inst.EnableGameUI(true);

            if (NewStageInPopup.Self != null)
            {

                NewStageInPopup.Self.Out();
            }

            SetScene(eScene.kMatch3);
        }

        /// <summary>
        /// true enters kWorldMap and shows world map and HUD; false switches to kIntro and hides
        /// both.
        /// </summary>
        public static void EnabledWorldMapAndHud(bool enabled)
        {
            SetScene(enabled ? eScene.kWorldMap : eScene.kIntro);
            NewWorldManager.Self.Enable(enabled);
            UiManager.Inst.EnableHud(enabled);
        }

        #region world map return
        /// <summary>
        /// Reverses StartMatch3: restores music, world map, HUD and resource displays, may reopen a
        /// stage info popup, ends the match-3 game, reloads asset and rainbow state, hides the
        /// match-3 hierarchy, clears memory and finally calls InitGame2.
        /// </summary>
        public void ReturnWorldMapFromMatch3( )
        {
            UiManager.Inst.hud_.LockHeroPopupBtn();
            
            UiManager.Inst.hud_.PutBackRinbowCrystal();
            
            SoundManager.Inst.PlayBgm(eSndBgm.kWorldMap);
            NewWorldManager.Self.Enable(true);
            UiManager.Inst.EnableHud(true);           
            UiManager.Inst.EnableGameUI(false);
            SetScene(eScene.kWorldMap);
            UiManager.Inst.hud_.UpdateUserResources();
            UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(true);
            UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(true);

            // Retry reopens the same stage; otherwise, when no new stage was cleared and this is
            // not the last episode, the next stage opens if unlocked. Stage numbers wrap after 25:
            // episode 2 stage 25 becomes episode 3 stage 1.
            if (is_open_stage_info_popup_)
            {
                short no = (short)NewWorldManager.GetStageNoForWorldStageNo(NewMatch3Manager.Self.StageIndex);
                short ep_no = (short)NewWorldManager.GetEpisodeNoForWorldStageNo(NewMatch3Manager.Self.StageIndex);

                if (is_open_stage_retry_)
                {
                    NewStageInPopup.Open(ep_no, no);
                }
                else if (!NewWorldManager.Self.IsClearNewStage && ep_no != NewWorldManager.Self.EpisodeCount)
                {
                    no++;
                    if (no > 25)
                    {
                        ep_no += 1;
                        no = 1;
                    }

                    bool isOpen = false;
                    // Unlocked when the episode is before the player's last episode, or is that
                    // episode and the stage number is at most the last stage index.
                    if (ep_no < NewUserData.GetLastEpisodeIndex())
                    {
                        isOpen = true;
                    }
                    else if (ep_no == NewUserData.GetLastEpisodeIndex() && no <= NewUserData.GetLastStageIndex())
                    {
                        isOpen = true;
                    }

                    if (isOpen)
                    {
                        NewStageInPopup.OpenWithCheckOtherPopup(ep_no, no);
                    }
                }
            }

            NewMatch3Manager.Self.EndGame();


            // 클리어 데이터 초기화
            NewNetManager.Self.LoadAssetState(null);
            NewNetManager.Self.UpdateRainbowState();

            // The UI camera depth is set back to 10 on every return.
            UiManager.Inst.ui_camera_.depth = 10f;

            Match3Hierarchy.Self.Clear();
            Match3Hierarchy.Self.Hide();

            ClearMemory();

            int tempInx = NewMatch3Manager.Self.StageIndex;

            // After a newly cleared stage the index steps back one, floored at 1, the same rule
            // InitGame applies to the stage step.
            if( NewWorldManager.Self.IsClearNewStage )
            {
                tempInx = tempInx - 1;
                if (tempInx <= 0)
                {
                    tempInx = 1;
                }
            }
            InitGame2(tempInx);
        }

        /// <summary>
        /// Closes all popups and sets NewStageInPopup.mBeforeOtherPopOpen before fading; inside the
        /// fade the clear is recorded, the world map restored, and a tutorial stage event starts
        /// only for a newly cleared stage, with the retry flag passed along.
        /// </summary>
        public void ClearStageAndReturnToWorldMap(int world_stage_no, int score, int star_count)
        {
            PopupManager.Instance.CloseAll();
            NewStageInPopup.mBeforeOtherPopOpen = true;
            System.Action callback = () =>
            {
                int ep_no = NewWorldManager.GetEpisodeNoForWorldStageNo(world_stage_no);
                int no = NewWorldManager.GetStageNoForWorldStageNo(world_stage_no);
                NewWorldManager.Self.StageClear(ep_no, no, score, star_count);
                Inst.ReturnWorldMapFromMatch3();


                if (NewWorldManager.Self.IsClearNewStage)
                {
                    NewTutorialManager.Self.StartStageEvent(world_stage_no, false, is_open_stage_retry_);
                }
            };

            SceneFadeInOut.StartFadeInOut(callback);
        }

        /// <summary>
        /// Stores both counts in NewUserData, then refreshes the HUD so it shows them.
        /// </summary>
        public void OnUserAssetStateLoad(int rainbow, int crystal)
        {
            NewUserData.SetAssets(rainbow, crystal);
            UiManager.Inst.hud_.UpdateUserResources();
        }
        #endregion world map return

        /// <summary>
        /// Read by ReturnWorldMapFromMatch3 to decide which stage info popup to reopen; both are
        /// reset to false by each reload.
        /// </summary>
        public bool is_open_stage_info_popup_ = false;
        public bool is_open_stage_retry_ = false;

        /// <summary>
        /// Fades the screen and rebuilds the game inside the fade callback; needFadeIn is not read
        /// here.
        /// </summary>
        public void ReloadGame( bool needFadeIn = true)
        {
            Debug.Log("ReloadGame");

            SceneFadeInOut.StartFadeInOut(() =>
            {
                WaitFadeOutFromReloadGame();
            });
        }

        /// <summary>
        /// Tears down and rebuilds: music stops, ReleaseGameInstance clears the old state, InitGame
        /// builds it again, and if the scene was match-3 the return path runs too. The scene is set
        /// to kWorldMap by direct assignment at the end, so InitGame's world map branch only runs
        /// when the reload started from the world map.
        /// </summary>
        void WaitFadeOutFromReloadGame()
        {
            SoundManager.Inst.StopBGMForce();
            ReleaseGameInstance();
            InitGame();

            NewFriends.ClearMakedFriend();
            UiManager.Inst.ui_camera_.orthographicSize = 1f;

            if (Scene == eScene.kMatch3)
            {
                ReturnWorldMapFromMatch3();
            }

            UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(true);
            UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(true);

            is_open_stage_info_popup_ = false;
            is_open_stage_retry_ = false;
           
            // Profile and friends are requested again a frame later, after FBManager was released
            // in ReleaseGameInstance.
            StartCoroutine(RequestMyProfile());

            Scene = eScene.kWorldMap;
        }
        /// <summary>
        /// Waits one frame, then requests profile and friends.
        /// </summary>
        IEnumerator RequestMyProfile()
        {
            yield return null;

            FBManager.Inst.RequestMyProfile();
            FBManager.Inst.RequestFriends();
        }
        
        /// <summary>
        /// Tears the game down, then loads the "game" scene; OnLevelWasLoaded then resets the
        /// bad-connection popup counter.
        /// </summary>
        public void EnterToLobby( )
        {
            SoundManager.Inst.StopBGMForce();
            ReleaseGameInstance();

            Application.LoadLevel( "game" );
        }

        /// <summary>
        /// Destroys the world map, closes every popup and hides their background, turns off HUD and
        /// game UI, releases FBManager and destroys the stage info popup when one exists; Scene is
        /// left unchanged.
        /// </summary>
        public void ReleaseGameInstance( )
        {
            NewWorldManager.Self.Destroy();
            UiManager.Inst.popup_.CloseAll();
            UiManager.Inst.popup_.SetVisiblePopupBG(false);

            UiManager.Inst.EnableHud(false);
            UiManager.Inst.EnableGameUI(false);
            FBManager.Inst.Release();

            if(NewStageInPopup.Self != null)
            {
                NewStageInPopup.Self.Destroy();
            }
        }

        #region Go Market
        /// <summary>
        /// Opens the app's store listing through a market URI.
        /// </summary>
        private void GoMarket()
        {
            Application.OpenURL( "market://details?id=com.eldaza.puzzleheroes" );
        }
        #endregion Go Market

       
    }
}
