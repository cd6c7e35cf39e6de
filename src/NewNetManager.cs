/*
 * Wraps a NewServer component and turns its asynchronous replies into changes to NewUserData,
 * friend lists, popups and the HUD. Server calls are chained through nested callbacks, and each
 * step receives an object that is null on failure; most failures end in ShowNetErrorPopup, which
 * latches an error flag. Login state is simply whether mServer.Header is set: LoadSession replies
 * set it and Logout clears it. CheckLoginImpl loops forever and retries Login or LoginFB whenever
 * no header exists, and SyncStage exchanges locally flagged stage results with the server and
 * merges the reply. Create must run before Self or ServerTime is used, and NewUserData.Self must
 * already exist when it does.
 */
using UnityEngine;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using Puzzle.Global;
using static Puzzle.Model.GameData;
using System.Collections;
using System;
using System.Collections.Generic;
using MatchThree;
using Facebook;
using Puzzle.Social;
using com.eldaza.ph.gen;
using GamePopup = Puzzle.Popup.GamePopup;

/// <summary>
/// One instance is expected: Create assigns Self, and the static ServerTime accessor and several
/// login callbacks reach back through Self rather than through this.
/// </summary>
public class NewNetManager : MonoBehaviour
{
    /// <summary>
    /// Created in Awake on its own GameObject. Every request goes through it, and its Header field
    /// is the only login state this class checks.
    /// </summary>
    NewServer    mServer;
    /// <summary>
    /// Captured once in Awake from NewUserData.Self, so replacing NewUserData.Self later does not
    /// redirect the SetData calls made through this field.
    /// </summary>
    NewUserData  mNewUserData;
    NewFriends   mNewFriends = new NewFriends();
    /// <summary>
    /// Seconds value passed to LoadSession. Awake seeds it from the local clock, each successful
    /// LoadServerDateTime reply overwrites it, and a failed reply in the public LoadServerDateTime
    /// resets it to 0.
    /// </summary>
    int       mServerTime = 0;
    /// <summary>
    /// Countdown in seconds. Update lowers it every frame without clamping, so it keeps going below
    /// zero until InspectTime is set again.
    /// </summary>
    float     mInspectTime;

    /// <summary>
    /// Within this class it is only ever set to true, by ShowNetErrorPopup. After the first net
    /// error popup, later calls to ShowNetErrorPopup return without opening anything.
    /// </summary>
    bool     mIsError = false;
    /// <summary>
    /// Set by ShowInspectPopup or through IsInspect. While it is true, ShowNetErrorPopup does
    /// nothing, ResetLoginWaitTime leaves the wait unchanged, and the LoginFromNewUser failure
    /// paths still invoke their callback.
    /// </summary>
    bool     mInspect = false;

    public static NewNetManager Self;
    public static string log = string.Empty;
    public static string socketLog = string.Empty;

    /// <summary>
    /// Static shortcut through Self; reading it before Create has run throws a
    /// NullReferenceException.
    /// </summary>
    public static int ServerTime { get { return Self.mServerTime; } }
    /// <summary>
    /// Becomes true as soon as any login flow stores a session header, even when that header's Id
    /// is 0 and the flow then goes on to its error path.
    /// </summary>
    public bool IsLogin { get { return mServer.Header != null; } }
    public bool IsError { get { return mIsError; } }

    /// <summary>
    /// Unity runs Awake while AddComponent executes on an active object, so mServer already exists
    /// when Create returns. A second call would build another manager and overwrite Self.
    /// </summary>
    public static void Create()
    {
        GameObject gameObject = new GameObject("NewNetManager");
        Self = gameObject.AddComponent<NewNetManager>();
    }

    void Awake()
    {
        // Awake reads NewUserData.Self here, so NewUserData must be set up before Create is
        // called.
        mNewUserData = NewUserData.Self;

        GameObject gameObject = new GameObject("GameServer");
        mServer = gameObject.AddComponent<NewServer>();

        // Converts the local tick count into total seconds. The first successful
        // LoadServerDateTime reply replaces this value.
        TimeSpan time = new TimeSpan(DateTime.Now.Ticks);
        mServerTime = (int)time.TotalSeconds;
    }

    void Update()
    {
        // Time.deltaTime is scaled by Time.timeScale, so an InspectTime of 30 reaches 0 after
        // about 30 seconds at normal speed and never does while the game is paused with a time
        // scale of 0.
        mInspectTime -= Time.deltaTime;
    }

    public bool IsInspect
    {
        get { return mInspect; }
        set { mInspect = value; }
    }

    public int InspectTime
    {
        // The cast truncates toward zero: 12.9 reads as 12 and -0.5 reads as 0.
        get { return (int)mInspectTime; }
        set { mInspectTime = value; }
    }

    /// <summary>
    /// With the header cleared, IsLogin turns false and the next pass of CheckLoginImpl starts a
    /// fresh login, because that loop only logs in while Header is null.
    /// </summary>
    public void Logout()
    {
        mServer.Header = null;
    }
    
    /// <summary>
    /// Each call starts another endless CheckLoginImpl coroutine. Overlapping instances are kept
    /// from logging in at the same time only by the IsLoginSending and IsRealLoginSending flags.
    /// </summary>
    public void CheckLogin()
    {
        StartCoroutine(CheckLoginImpl());
    }
    
    /// <summary>
    /// Reports true only when the reachability probe succeeds and a session header exists, so a
    /// device that is online but logged out gets false.
    /// </summary>
    public void InternetConnection(System.Action<bool> action)
    {
        StartCoroutine(CheckInternetConnection(action, true));
    }

    /// <summary>
    /// Reports only reachability and ignores whether a session exists.
    /// </summary>
    public void RealInternetConnection(System.Action<bool> action)
    {
        StartCoroutine(CheckInternetConnection(action, false));
    }

    /// <summary>
    /// Polls the probe once per frame and gives up after 30 seconds of accumulated scaled frame
    /// time. The action is invoked exactly once, after the loop exits.
    /// </summary>
    IEnumerator CheckInternetConnection(System.Action<bool> action, bool session)
    {
        // Appending the current tick count makes every probe URL unique, so a cached response
        // cannot stand in for a real round trip.
        WWW www = new WWW("http://cdn.example/crossdomain.xml?" + System.DateTime.Now.Ticks);
        float time = 0;

        do
        {
            time += Time.deltaTime;
            // Leaves the loop on completion, on an error, or on timeout. A request that finishes
            // with an error is reported as offline by the check below.
            if (www.isDone || www.error != null || time > 30.0f)
                break;

            yield return null;
        } while (true);

        if (www.error != null || time > 30.0f)
        {
            action(false);
        }
        else
        {
            if (session)
            {
                // In the session variant a successful probe still reports false while logged out.
                if (mServer.Header != null)
                    action(true);
                else
                    action(false);
            }
            else
            {
                action(true);
            }
        }
    }

    /// <summary>
    /// Refreshes the social and world data after a background re-login: it clears the made-friend
    /// cache, requests profile and friends, resets episodes, then reloads owned items.
    /// </summary>
    void RequestFB()
    {
        NewFriends.ClearMakedFriend();
        FBManager.Inst.RequestMyProfile();
        FBManager.Inst.RequestFriends();
        NewWorldManager.ResetEpisodes();
        LoadOwnedItems();
    }

    /// <summary>
    /// Runs after CheckLoginImpl has logged in again. stageStep is the StageStep captured before
    /// the login, and the login may have changed it through SyncStage. On the world map an
    /// unchanged step only refreshes the social data, while a changed step reloads the game so the
    /// map shows the new progress. In every other scene the social refresh runs.
    /// </summary>
    void CheckLoginAction(int stageStep)
    {
        bool isMainHUD = false;

        IABUIManager iabUiManager = IABUIManager.Get();
        
        // Sends the active-user log first; LogActiveUser does nothing unless the login that just
        // finished left a header.
        LogActiveUser();
        if (GameManager.Scene == GameManager.eScene.kWorldMap)
        {
            // Equality means the sync did not move the player's progress, so the map can stay as
            // it is.
            if (stageStep == NewUserData.StageStep)
            {
                if (FB.IsLoggedIn)
                {
                    RequestFB();
                }
                else
                {
                    // When FB is not logged in yet, RequestFB is deferred until InitFB finishes,
                    // so the social requests are not sent before initialisation.
                    FBManager.Inst.InitFB(GameSettings.Inst.ServerType,
                                           () =>
                    {
                        RequestFB();
                    });
                }
            }
            else
            {
                if (FB.IsLoggedIn)
                {
                    // Passes false to ReloadGame, and LoadOwnedItems is called separately because
                    // this branch does not go through RequestFB.
                    GameManager.Inst.ReloadGame(false);
                    LoadOwnedItems();
                }
                else
                {
                    FBManager.Inst.InitFB(GameSettings.Inst.ServerType,
                                           () =>
                    {
                        GameManager.Inst.ReloadGame(false);
                        LoadOwnedItems();
                    });
                }
            }
        }
        else
        {
            isMainHUD = true;
        }
        // HUD resources refresh right away with the newly loaded user data, without waiting for
        // any deferred FB initialisation above.
        UiManager.Inst.hud_.UpdateUserResources();

        if (isMainHUD)
        {
            if (FB.IsLoggedIn)
            {
                RequestFB();
            }
            else
            {
                FBManager.Inst.InitFB(GameSettings.Inst.ServerType,
                                       () =>
                {
                    RequestFB();
                });
            }
        }
    }

    /// <summary>
    /// Both flags are set together when an attempt starts, and every completion branch of
    /// CheckLoginImpl clears them. Login and LoginFB have paths that only show the error popup and
    /// never invoke their callback; after those, both flags stay true and later passes skip the
    /// login attempt.
    /// </summary>
    public bool IsLoginSending = false;
    public bool IsRealLoginSending = false;

    /// <summary>
    /// Seconds CheckLoginImpl waits between passes. It is 300 by default, shortened to 10 by
    /// ResetLoginWaitTime, and set back to 300 when a wait ends or a login attempt begins.
    /// </summary>
    public float CheckLoginWaitTime = 300;

    /// <summary>
    /// The wait loop compares time already spent against this value, so a shortened limit can end
    /// the current wait at once. For example, 50 seconds into a 300-second wait, calling this ends
    /// the wait on the next frame.
    /// </summary>
    public void ResetLoginWaitTime()
    {
        if (IsLoginSending == false && IsRealLoginSending == false && IsInspect == false)
        {
            CheckLoginWaitTime = 10.0f;
        }
    }

    /// <summary>
    /// Each pass of the endless outer loop starts a login attempt only when none is running and no
    /// header exists, then waits CheckLoginWaitTime seconds. The attempt is asynchronous, so the
    /// wait starts immediately rather than after the login finishes.
    /// </summary>
    IEnumerator CheckLoginImpl()
    {
        do
        {
            if (IsLoginSending == false && IsRealLoginSending == false && mServer.Header == null)
            {
                IsLoginSending = true;
                IsRealLoginSending = true;

                // Header is known to be null here, so only raw reachability matters and the
                // session variant of the probe would always report false.
                RealInternetConnection((connect) =>
                {
                    if (connect)
                    {
                        // InitFB is started without a callback, so the login below can run before
                        // FB initialisation finishes. FB.IsLoggedIn is read in the same pass.
                        if (FB.IsInitialized == false)
                        {
                            FBManager.Inst.InitFB(GameSettings.Inst.ServerType, null);
                        }

                        // Both conditions are checked again because the probe took several frames
                        // and another flow may have logged in meanwhile.
                        if (mServer.IsNotWork && mServer.Header == null)
                        {
                            // Progress is captured before the login so CheckLoginAction can tell
                            // whether SyncStage changed it.
                            int stageStep = NewUserData.StageStep;

                            // Resets the wait so that a shortened 10-second wait is not reused on
                            // the next pass.
                            CheckLoginWaitTime = 300;

                            if (FB.IsLoggedIn || NewUserData.SocialPlatformId != "0")
                            {   //2015.5.21 fb 로그인 상태에서 newuserdata 에 soicalpltaformid 값이 0이면 newuserid를 로그인 시작한다.
                                //2015.7.15 SocialPlamtofmID가 기존 유저의 fb ID이므로 이를 이용해 기존 fb로그인시 newuserid를 로그인한다.
                                Self.LoginFB(FB.IsLoggedIn ? FB.UserId : NewUserData.SocialPlatformId,
                                                () =>
                                                {
                                                    IsLoginSending = false;
                                                    IsRealLoginSending = false;

                                                    // Login and LoginFB also invoke the callback on some
                                                    // failure paths when a local user exists, so the
                                                    // header check decides whether the follow-up runs.
                                                    if (Self.IsLogin)
                                                    {
                                                        CheckLoginAction(stageStep);
                                                    }
                                                },
                                                false);
                            }
                            else
                            {
                                Login(() =>
                                        {
                                            IsLoginSending = false;
                                            IsRealLoginSending = false;
                                            
                                            if (Self.IsLogin)
                                            {
                                                CheckLoginAction(stageStep);
                                            }
                                        },
                                        false);
                            }
                        }
                        else
                        {
                            // Reached when the server reports itself busy or a header appeared
                            // during the probe; the flags are released so a later pass can retry.
                            IsLoginSending = false;
                            IsRealLoginSending = false;
                        }
                    }
                    else
                    {
                        IsLoginSending = false;
                        IsRealLoginSending = false;
                    }
                });
            }

            // Scaled frame time is summed, so the wait length follows Time.timeScale. Once the
            // limit is exceeded, the limit goes back to 300 and the outer loop runs again.
            float loginTime = 0;
            do
            {
                loginTime += Time.deltaTime;
                if (loginTime > CheckLoginWaitTime)
                {
                    CheckLoginWaitTime = 300;
                    break;
                }

                yield return null;
            } while (true);
        } while (true);
    }

    /// <summary>
    /// Setting mInspect first also suppresses net error popups opened afterwards. The popup opens
    /// at most once because of the IsOpen check.
    /// </summary>
    public void ShowInspectPopup()
    {
        mInspect = true;
        if (UiManager.Inst.popup_.IsOpen(ePopup.kInspect) == false)
        {
            UiManager.Inst.popup_.Open(ePopup.kInspect, string.Empty, true);
        }
    }

    /// <summary>
    /// First error wins. mIsError is set even when the inspect popup is already open, so in that
    /// case no net error popup appears and later errors stay suppressed.
    /// </summary>
    public void ShowNetErrorPopup(string msg)
    {
        if (mInspect || mIsError)
            return;
        
        mIsError = true;
        if (UiManager.Inst.popup_.IsOpen(ePopup.kInspect) == false)
        {
            UiManager.Inst.popup_.Open(ePopup.kNetError, msg, true);
        }
    }

    /// <summary>
    /// Converts match results into a GameModeStateP. Enum values are cast across types, so
    /// eHeroType and HeroType, and eTileType and TileType, must share numeric values.
    /// </summary>
    GameModeStateP MakeGameModeState(GameState state, short worldStageNo, int score, byte star, List<eHeroType> heroes, Dictionary<eTileType, int> tiles,
                                    List<eTileType> bomb, int remainingTurn, int remainingTime, int remainingSkill, int remainingSieg, int playTime)
    {
        GameModeStateP gameModeStateP = new GameModeStateP();
        gameModeStateP.Id = NewUserData.UserID;
        gameModeStateP.State = state;
        gameModeStateP.StageNo = worldStageNo;
        gameModeStateP.Score = score;
        gameModeStateP.Star = (sbyte)star;
        // Clamped so the value fits in a short, whose maximum is 32767. A play time of 40000 is
        // sent as 32000, and 1200 is sent unchanged.
        gameModeStateP.PlayTime = (short)Mathf.Min(32000, playTime);

        gameModeStateP.Heroes = new List<HeroType>();
        if (heroes != null)
        {
            foreach (eHeroType heroType in heroes)
            {
                // kNone entries mark empty hero slots and are left out of the list.
                if (heroType == eHeroType.kNone)
                    continue;
                Debug.Log(heroType);
                gameModeStateP.Heroes.Add((HeroType)heroType);
            }
        }

        gameModeStateP.RemoveTiles = new List<RemoveTile>();
        if (tiles != null)
        {
            foreach (KeyValuePair<eTileType, int> item in tiles)
            {
                // Relies on enum ordering: every tile type declared after kFossil_6 is dropped
                // from the removed-tile counts.
                if (item.Key > eTileType.kFossil_6)
                    continue;

                RemoveTile removeTile = new RemoveTile();
                removeTile.TileType = (TileType)item.Key;
                removeTile.RemoveCount = item.Value;
                gameModeStateP.RemoveTiles.Add(removeTile);
            }
        }

        gameModeStateP.BombRemoveTiles = new List<TileType>();
        if (bomb != null)
        {
            foreach (eTileType item in bomb)
            {
                gameModeStateP.BombRemoveTiles.Add((TileType)item);
            }
        }

        gameModeStateP.RemainingTurn = remainingTurn;
        gameModeStateP.RemainingTime = remainingTime;
        gameModeStateP.RemainingSkill = remainingSkill;
        // Reduces any count to a flag: 3 becomes 1, and 0 or -1 becomes 0.
        gameModeStateP.SiegBlessing = remainingSieg > 0 ? (sbyte)1 : (sbyte)0;
        return gameModeStateP;
    }

    /// <summary>
    /// On failure mServerTime is set to 0 and the callback still receives 0. On success during the
    /// loading scene, a false return from AssetBundleManager.CheckVersion means the delegate passed
    /// to it will deliver the time later, so the early return keeps the callback from firing twice.
    /// </summary>
    public void LoadServerDateTime(System.Action<int> callback)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadServerDateTime Error!!");
                mServerTime = 0;
            }
            else
            {
                mServerTime = (int)param;
                if (GameManager.Scene == GameManager.eScene.kLoading)
                {
                    // When CheckVersion returns true, control falls through and the callback is
                    // invoked directly below.
                    if (AssetBundleManager.CheckVersion(false, delegate
                                                                    {
                                                                            callback(mServerTime);
                                                                    }) == false)
                    {
                    return;
                    }
                }
            }

            if (callback != null)
                callback(mServerTime);
        };
        mServer.LoadServerDateTime(action);
    }

    /// <summary>
    /// Creates a fresh system account. With a facebookID it first asks whether that id is already
    /// linked; a linked id goes to LoginFB, otherwise a new user is saved, a session is opened with
    /// the generated GameId and password, the id is linked, and user and asset state are loaded.
    /// Without a facebookID the same chain runs minus the linking step. On every failure the
    /// callback runs only during inspection, so otherwise the caller waits on the error popup.
    /// </summary>
    public void LoginFromNewUser(System.Action callback, string facebookID)
    {
        if (string.IsNullOrEmpty(facebookID) == false)
        {
            mServer.IsFacebookIdLinked(delegate (object isFacebookIdLinkedParam)
            {
                if (isFacebookIdLinkedParam == null)
                {
                    if (IsInspect)
                    {
                        callback();
                    }

                    ShowNetErrorPopup("Disconnect");
                }
                else
                {
                    // Unboxing with (sbyte) requires the boxed reply to be exactly an sbyte; any
                    // other boxed type throws InvalidCastException.
                    if ((sbyte)isFacebookIdLinkedParam == 1)
                    {
                        // The id is already linked to an account, so the regular Facebook login
                        // runs with reloadGame set to true.
                        LoginFB(facebookID, callback, true);
                    }
                    else
                    {
                        mServer.SaveNewUser(delegate (object saveNewUserParam)
                        {
                            if (saveNewUserParam == null)
                            {
                                if (IsInspect)
                                {
                                    callback();
                                }

                                ShowNetErrorPopup("Disconnect");
                            }
                            else
                            {
                                // newUser is held by the closures until the end of the chain, and
                                // its credentials are written only after every step succeeds, so a
                                // failure midway leaves the stored GameID and GamePW as they were.
                                NewUserP newUser = saveNewUserParam as NewUserP;
                                mServer.LoadServerDateTime(delegate (object loadServerDateTimeParam)
                                {
                                    if (loadServerDateTimeParam == null)
                                    {
                                        if (IsInspect)
                                        {
                                            callback();
                                        }

                                        ShowNetErrorPopup("Disconnect");
                                    }
                                    else
                                    {
                                        mServerTime = (int)loadServerDateTimeParam;
                                        mServer.LoadSession(delegate (object loadSessionParam)
                                        {
                                            if (loadSessionParam == null)
                                            {
                                                if (IsInspect)
                                                {
                                                    callback();
                                                }

                                                ShowNetErrorPopup("Disconnect");
                                            }
                                            else
                                            {
                                                HeaderP headerP = loadSessionParam as HeaderP;
                                                headerP.RequestCounter = 1;
                                                // The header is stored before the Id check, so
                                                // IsLogin becomes true even when Id is 0 and the
                                                // error path is taken.
                                                mServer.Header = headerP;
                                                mServer.Header.PlatformType = NewServer.GetPlatformType();
                                                Debug.Log(headerP);
                                                if (headerP.Id == 0)
                                                {
                                                    if (IsInspect)
                                                    {
                                                        callback();
                                                    }

                                                    ShowNetErrorPopup("Disconnect");
                                                }
                                                else
                                                {
                                                    // Links the freshly created system account to
                                                    // facebookID before the user data is loaded.
                                                    mServer.SaveFacebookConnectInfo(delegate(object saveFacebookConnectInfoParam)
                                                    {
                                                        if (saveFacebookConnectInfoParam == null)
                                                        {
                                                            if (IsInspect)
                                                            {
                                                                callback();
                                                            }

                                                            ShowNetErrorPopup("Disconnect");
                                                        }
                                                        else
                                                        {
                                                            mServer.LoadUser(delegate (object loadUserParam)
                                                            {
                                                                if (loadUserParam == null)
                                                                {
                                                                    if (IsInspect)
                                                                    {
                                                                        callback();
                                                                    }

                                                                    ShowNetErrorPopup("Disconnect");
                                                                }
                                                                else
                                                                {
                                                                    mServer.LoadAssetState(delegate (object loadAssetStateParam)
                                                                    {
                                                                        if (loadAssetStateParam == null)
                                                                        {
                                                                            if (IsInspect)
                                                                            {
                                                                                callback();
                                                                            }

                                                                            ShowNetErrorPopup("Disconnect");
                                                                        }
                                                                        else
                                                                        {
                                                                            // Marks the account as new so the new-account reward
                                                                            // popup is shown.
                                                                            GamePopup.ShowNewAccountRewardPopup.is_new_account_ = true;

                                                                            AHPlayerPrefs.SetString("GameID", newUser.GameId);
                                                                            AHPlayerPrefs.SetString("GamePW", newUser.GameIdPw);
                                                                            // Saved immediately so the new credentials survive a
                                                                            // crash or quit before the next automatic save.
                                                                            // Login reads them back from these keys.
                                                                            AHPlayerPrefs.Save();
                                                                            
                                                                            Debug.Log("Set GameID : " + newUser.GameId);

                                                                            UserP userP = loadUserParam as UserP;
                                                                            mNewUserData.SetData(loadUserParam as UserP);
                                                                            // User data is applied before asset state, matching
                                                                            // the order used in Login and LoginFB.
                                                                            mNewUserData.SetData(loadAssetStateParam as AssetStateP);

                                                                            // Only this Facebook branch requests invitable
                                                                            // friends; the guest branch below does not.
                                                                            InviteFriendsManager.RequestInvitableFriends();

                                                                            if (callback != null)
                                                                                callback();
                                                                        }
                                                                    });      
                                                                }
                                                            });
                                                        }
                                                    }, facebookID);
                                                }
                                            }
                                        }, UserIdType.SYSTEM, newUser.GameId, newUser.GameIdPw, mServerTime);
                                    }
                                });
                            }
                        }, UserIdType.SYSTEM, facebookID);
                    }
                }
            }, facebookID);
        }
        else
        {
            // In this branch facebookID is null or empty, and that value is what SaveNewUser
            // receives.
            mServer.SaveNewUser(delegate (object saveNewUserParam)
            {
                if (saveNewUserParam == null)
                {
                    if (IsInspect)
                    {
                        callback();
                    }

                    ShowNetErrorPopup("Disconnect");
                }
                else
                {
                    NewUserP newUser = saveNewUserParam as NewUserP;
                    mServer.LoadServerDateTime(delegate (object loadServerDateTimeParam)
                    {
                        if (loadServerDateTimeParam == null)
                        {
                            if (IsInspect)
                            {
                                callback();
                            }

                            ShowNetErrorPopup("Disconnect");
                        }
                        else
                        {
                            mServerTime = (int)loadServerDateTimeParam;
                            mServer.LoadSession(delegate (object loadSessionParam)
                            {
                                if (loadSessionParam == null)
                                {
                                    if (IsInspect)
                                    {
                                        callback();
                                    }

                                    ShowNetErrorPopup("Disconnect");
                                }
                                else
                                {
                                    HeaderP headerP = loadSessionParam as HeaderP;
                                    headerP.RequestCounter = 1;
                                    mServer.Header = headerP;
                                    mServer.Header.PlatformType = NewServer.GetPlatformType();
                                    Debug.Log(headerP);
                                    if (headerP.Id == 0)
                                    {
                                        if (IsInspect)
                                        {
                                            callback();
                                        }

                                        ShowNetErrorPopup("Disconnect");
                                    }
                                    else
                                    {
                                        mServer.LoadUser(delegate (object loadUserParam)
                                        {
                                            if (loadUserParam == null)
                                            {
                                                if (IsInspect)
                                                {
                                                    callback();
                                                }

                                                ShowNetErrorPopup("Disconnect");
                                            }
                                            else
                                            {
                                                mServer.LoadAssetState(delegate (object loadAssetStateParam)
                                                {
                                                    if (loadAssetStateParam == null)
                                                    {
                                                        if (IsInspect)
                                                        {
                                                            callback();
                                                        }

                                                        ShowNetErrorPopup("Disconnect");
                                                    }
                                                    else
                                                    {
                                                        // The guest branch stores credentials but does not
                                                        // set the new-account reward flag.
                                                        AHPlayerPrefs.SetString("GameID", newUser.GameId);
                                                        AHPlayerPrefs.SetString("GamePW", newUser.GameIdPw);
                                                        AHPlayerPrefs.Save();
                                                        
                                                        Debug.Log("Set GameID : " + newUser.GameId);
                                                    
                                                        UserP userP = loadUserParam as UserP;
                                                        mNewUserData.SetData(loadUserParam as UserP);
                                                        mNewUserData.SetData(loadAssetStateParam as AssetStateP);

                                                        if (callback != null)
                                                            callback();
                                                    }
                                                });      
                                            }
                                        });
                                    }
                                }
                            }, UserIdType.SYSTEM, newUser.GameId, newUser.GameIdPw, mServerTime);
                        }
                    });
                }
            }, UserIdType.SYSTEM, facebookID);
        }
    }

    /// <summary>
    /// Logs in with the stored guest credentials, which default to "0" when none are saved. The
    /// chain runs server time, session, user, asset state, SyncStage, then OnEndVersionCheck. On
    /// most failures an account that is already known locally (nonzero UserID) still continues with
    /// its local data through OnEndVersionCheck, while an unknown one gets the error popup and its
    /// callback never runs.
    /// </summary>
    public void Login(System.Action callback, bool reloadGame = true)
    {
        string accountID = AHPlayerPrefs.GetString("GameID", "0");
        string accountPW = AHPlayerPrefs.GetString("GamePW", "0");

        // Follow-up that depends on the current scene, run once the login chain finishes or gives
        // up. On the world map it reloads only when reloadGame is true; in a match it resets the
        // world manager so the player returns to the lobby.
        System.Action OnEndVersionCheck = delegate
        {
            if (GameManager.Scene == GameManager.eScene.kLoading)
            {
                FBManager.Inst.RequestMyProfile();
                FBManager.Inst.RequestFriends();
            }
            else if (GameManager.Scene == GameManager.eScene.kWorldMap)
            {
                if (reloadGame)
                {
                    NewWorldManager.ResetPositions();
                    GameManager.Inst.ReloadGame();
                }
            }
            else if (GameManager.Scene == GameManager.eScene.kMatch3) // 강제로 로비로 보낸다.
            {
				FBManager.Inst.RequestMyProfile();
				FBManager.Inst.RequestFriends();

                NewWorldManager.Reset();
            }
            
            if (callback != null)
            {
                callback();
            }
        };

        mServer.LoadServerDateTime(delegate (object loadServerDateTimeParam)
        {
            if (loadServerDateTimeParam == null)
            {
                // Offline with known local data still lets the game continue through
                // OnEndVersionCheck.
                if (NewUserData.UserID == 0)
                {
                	ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                }
                else
                {
                	OnEndVersionCheck();
                }
            }
            else
            {
                mServerTime = (int)loadServerDateTimeParam;
                mServer.LoadSession(delegate(object loadSessionParam)
                                    {
                                        if (loadSessionParam == null)
                                        {
                                            if (NewUserData.UserID == 0)
                                            {
                                            	ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                            }
                                            else
                                            {
                                                OnEndVersionCheck();
                                            }
                                        }
                                        else
                                        {
                                            HeaderP headerP = loadSessionParam as HeaderP;
                                            headerP.RequestCounter = 1;
                                            mServer.Header = headerP;
                                            mServer.Header.PlatformType = NewServer.GetPlatformType();
                                            
                                            // Unlike the other failures, an Id of 0 with a nonzero
                                            // local UserID runs neither the popup nor
                                            // OnEndVersionCheck, so the callback is not invoked on
                                            // this path.
                                            if (headerP.Id == 0)
                                            {
                                                if (NewUserData.UserID == 0)
                                                {
                                                	ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                                }
                                            }
                                            else
                                            {
                                                mServer.LoadUser(delegate (object loadUserParam)
                                                {
                                                    if (loadUserParam == null)
                                                    {
                                                        if (NewUserData.UserID == 0)
                                                        {
                                                        	ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                                        }
                                                        else
                                                        {
                                                            OnEndVersionCheck();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // isNeesSync is always true by the time it is read,
                                                        // so every successful asset-state load goes through
                                                        // SyncStage.
                                                        bool isNeesSync = false;
                                                        UserP userP = loadUserParam as UserP;
                                                        
                                                        isNeesSync = true;

                                                        mNewUserData.SetData(loadUserParam as UserP);

                                                        mServer.LoadAssetState(delegate (object loadAssetStateParam)
                                                        {
                                                            if (loadAssetStateParam == null)
                                                            {
                                                                // A failed asset-state load skips the sync and
                                                                // continues without a popup, keeping the user data
                                                                // applied above.
                                                                OnEndVersionCheck();
                                                            }
                                                            else
                                                            {
                                                                mNewUserData.SetData(loadAssetStateParam as AssetStateP);

                                                                if (isNeesSync)
                                                                {
                                                                    // Setting SyncStage forces SyncStage to contact the
                                                                    // server even when no stage is flagged, so the
                                                                    // server's progress and crystal count are pulled
                                                                    // after each login.
                                                                    NewUserData.Self.SyncStage = true;

                                                                    // The sync result is ignored; OnEndVersionCheck runs
                                                                    // whether the sync succeeded or not.
                                                                    SyncStage((isError) =>
                                                                    {
                                                                        OnEndVersionCheck();
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    OnEndVersionCheck();
                                                                }
                                                            }
                                                        });
                                                    }
                                                });
                                            }
                                        }
                                    }, UserIdType.SYSTEM, accountID, accountPW, mServerTime);
            }
        });
    }
        
    /// <summary>
    /// Asks whether facebookID already has an account. If the check fails, the loading scene falls
    /// back to the guest Login, while other scenes call the callback when a local user exists. A
    /// linked id logs in as a Facebook user and syncs stages. An unlinked id either creates a new
    /// account, when local data from an earlier social login exists, or logs in with the stored
    /// guest account and links it to the id.
    /// </summary>
    public void LoginFB(string facebookID, System.Action callback = null, bool reloadGame = true)
    {
        // Clears the stored guest credentials, so after any path that reaches here a later guest
        // Login sends "0" for both values.
        System.Action OnEndVersionCheck = delegate
        {
            AHPlayerPrefs.SetString("GameID", "0");
            AHPlayerPrefs.SetString("GamePW", "0");
            AHPlayerPrefs.Save();

            // The loading scene needs no extra step here.
            if (GameManager.Scene == GameManager.eScene.kLoading)
            {
            }
            else if (GameManager.Scene == GameManager.eScene.kWorldMap)
            {
                if (reloadGame)
                {
                    NewWorldManager.ResetPositions();
                    GameManager.Inst.ReloadGame();
                }
            }
            else if (GameManager.Scene == GameManager.eScene.kMatch3) // 강제로 로비로 보낸다.
            {
                FBManager.Inst.RequestMyProfile();
                FBManager.Inst.RequestFriends();

                // In a match, reloadGame picks between a full ReloadGame and only resetting the
                // world manager.
                if (reloadGame)
                {
                    GameManager.Inst.ReloadGame();
                }
                else
                {
                    NewWorldManager.Reset();
                }
            }
            // The callback runs before invitable friends are requested, so the friend request
            // starts after the caller's own follow-up has begun.
            if (callback != null)            
            {
                callback();
            }
            // 친구들 정보가 필요한 소셜 기능이 계속 추가되고 있으므로 로그인 이후에 강제로 불러온다.
            InviteFriendsManager.RequestInvitableFriends();
        };

        // Facebook 아이디로 가입된 사용자인지 확인합니다.
        mServer.IsFacebookIdLinked(delegate(object isFacebookIdLinkedParam)
        {
            if (isFacebookIdLinkedParam == null)
            {
                // Outside the loading scene a failed link check does not fall back to the guest
                // login.
                if (GameManager.Scene == GameManager.eScene.kLoading)
                {
                    Login(callback, reloadGame);
                }
                else
                {
                    // 아직 신규 계정을 만들지 않았으면 메인으로 가지 못하게 한다.
                    if (NewUserData.UserID == 0)
                    {
                        ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                    }
                    else if (callback != null)
                    {
                        callback();
                    }
                }
            }
            else
            {
                // FB ID 연결 여부에 따라 분기 처리합니다.
                if ((sbyte)isFacebookIdLinkedParam == 1)
                {
                    // Reward Popup을 보여주지 않습니다.
                    GamePopup.ShowNewAccountRewardPopup.is_new_account_ = false;
                    
                            // Linked account: the chain runs server time, session with
                            // UserIdType.FACEBOOK and the password "0", user, asset state, then
                            // SyncStage.
                            mServer.LoadServerDateTime(delegate (object loadServerDateTimeParam)
                            {
                                if (loadServerDateTimeParam == null)
                                {
                                    if (NewUserData.UserID == 0)
                                    {
                                        ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                    }
                                    else if (callback != null)
                                    {
                                        callback();
                                    }
                                }
                                else
                                {
                                    mServerTime = (int)loadServerDateTimeParam;
                                    mServer.LoadSession(delegate(object loadSessionParam)
                                                        {
                                                            if (loadSessionParam == null)
                                                            {
                                                                if (NewUserData.UserID == 0)
                                                                {
                                                                    ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                                                }
                                                                else if (callback != null)
                                                                {
                                                                    callback();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                HeaderP headerP = loadSessionParam as HeaderP;
                                                                headerP.RequestCounter = 1;
                                                                mServer.Header = headerP;
                                                                mServer.Header.PlatformType = NewServer.GetPlatformType();
                                                                
                                                                // This Id check shows the popup whatever the local
                                                                // UserID, unlike the guest Login.
                                                                if (headerP.Id == 0)
                                                                {
                                                                    ShowNetErrorPopup("Disconnect : headerP.Id == 0");
                                                                }
                                                                else
                                                                {
                                                                    mServer.LoadUser(delegate (object loadUserParam)
                                                                    {
                                                                        if (loadUserParam == null)
                                                                        {
                                                                            if (NewUserData.UserID == 0)
                                                                            {
                                                                                ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                                                            }
                                                                            else if (callback != null)
                                                                            {
                                                                                callback();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            mServer.LoadAssetState(delegate (object loadAssetStateParam)
                                                                            {
                                                                                if (loadAssetStateParam == null)
                                                                                {
                                                                                    if (NewUserData.UserID == 0)
                                                                                    {
                                                                                        ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                                                                    }
                                                                                    else if (callback != null)
                                                                                    {
                                                                                        callback();
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // The reset runs only when FB is logged in. When
                                                                                    // CheckLoginImpl calls this with the stored
                                                                                    // SocialPlatformId while FB is logged out, the local
                                                                                    // data is kept.
                                                                                    if (FB.IsLoggedIn && NewUserData.SocialPlatformId != FB.UserId)
                                                                                    {
                                                                                        // FB ID 가 변경되었으므로 리셋
                                                                                        mNewUserData.Delete();
                                                                                    }

                                                                                    UserP userP = loadUserParam as UserP;
                                                                                    mNewUserData.SetData(userP);
                                                                                    mNewUserData.SetData(loadAssetStateParam as AssetStateP);

                                                                                    NewUserData.Self.SyncStage = true;
                                                                                    // A sync error calls only the callback and skips
                                                                                    // OnEndVersionCheck, so the stored guest credentials
                                                                                    // are not cleared on that path.
                                                                                    SyncStage((isError) =>
                                                                                                {
                                                                                                    if (isError)
                                                                                                    {
                                                                                                        if (NewUserData.UserID == 0)
                                                                                                        {
                                                                                                            ShowNetErrorPopup("Disconnect : NewUserData.UserID == 0");
                                                                                                        }
                                                                                                        else if (callback != null)
                                                                                                        {
                                                                                                            callback();
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        OnEndVersionCheck();
                                                                                                    }
                                                                                                });
                                                                                }
                                                                            });
                                                                        }
                                                                    });
                                                                }
                                                            }
                                                        }, UserIdType.FACEBOOK, facebookID, "0", mServerTime);
                                }
                            });
                }
                else // 신규사용자
                {
                    //신규사용자 기존에 로컬에 계정데이터가 있으면 로그인해서 새로운 fb id에 신규 유저 id를 연결한다.
                    if(NewUserData.SocialPlatformId != "0")
                    {
                        // The local data is deleted before the new account is created, and the new
                        // account is linked to FB.UserId rather than to the facebookID argument.
                        GamePopup.ShowNewAccountRewardPopup.is_new_account_ = true;
                        NewUserData.Self.Delete();
                        // LoginFromNewUser checks the link status again; for an unlinked id it
                        // goes straight to creating the account.
                        LoginFromNewUser( delegate{ 
                                            OnEndVersionCheck();
                                        }, FB.UserId);
                    }
                    else //로컬에 계정이 없다면 게스트 계정으로 로그인 시작한다.
                    {
                            // Logs in with the stored guest credentials so that account, rather
                            // than a new one, gets linked to facebookID.
                            GamePopup.ShowNewAccountRewardPopup.is_new_account_ = true;
                            string accountID = AHPlayerPrefs.GetString("GameID", "0");
                            string accountPW = AHPlayerPrefs.GetString("GamePW", "0");
                            
                            mServer.LoadServerDateTime(delegate (object loadServerDateTimeParam)
                                                        {
                                                            if (loadServerDateTimeParam == null)
                                                            {   // 접속 할 수 없으면 실패~
                                                                // The only failure in this branch that shows the
                                                                // popup without ever invoking the callback.
                                                                ShowNetErrorPopup("Disconnect");
                                                            }
                                                            else
                                                            {
                                                                mServerTime = (int)loadServerDateTimeParam;
                                                                mServer.LoadSession(delegate (object loadSessionParam)
                                                                {
                                                                    if (loadSessionParam == null)
                                                                    {
                                                                        // A failed session still reaches OnEndVersionCheck,
                                                                        // which clears the stored credentials and invokes
                                                                        // the callback without a session header.
                                                                        OnEndVersionCheck();
                                                                    }
                                                                    else
                                                                    {
                                                                        HeaderP headerP = loadSessionParam as HeaderP;
                                                                        headerP.RequestCounter = 1;
                                                                        mServer.Header = headerP;
                                                                        mServer.Header.PlatformType = NewServer.GetPlatformType();

                                                                        // Id 0 means the stored guest credentials did not
                                                                        // match an account, so a new account is created and
                                                                        // linked to FB.UserId instead.
                                                                        if(headerP.Id == 0)
                                                                        {
                                                                            LoginFromNewUser( delegate{ 
                                                                                                OnEndVersionCheck();
                                                                                    }, FB.UserId);
                                                                        }
                                                                        else
                                                                        {
                                                                            // 게스트 계정으로 다시 연결한다.
                                                                            mServer.SaveFacebookConnectInfo(delegate(object saveFacebookConnectInfoParam)
                                                                            {
                                                                                if (saveFacebookConnectInfoParam == null)
                                                                                {
                                                                                    // Error
                                                                                    OnEndVersionCheck();
                                                                                }
                                                                                else
                                                                                {
                                                                                    mServer.LoadUser(delegate (object loadUserParam)
                                                                                    {
                                                                                        if (loadUserParam == null)
                                                                                        {
                                                                                            // 계정을 찾지 못했을 경우 (초기화 상태를 유지) 
                                                                                            OnEndVersionCheck();
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Only user data is applied on this path; asset
                                                                                            // state is not loaded. The forced SyncStage below
                                                                                            // then overwrites Crystal from the server reply.
                                                                                            GamePopup.ShowNewAccountRewardPopup.is_new_account_ = true;
                                                                                            mNewUserData.SetData(loadUserParam as UserP);

                                                                                            NewUserData.Self.SyncStage = true;
                                                                                            SyncStage((isError) =>
                                                                                            {
                                                                                                OnEndVersionCheck();
                                                                                            });
                                                                                        }
                                                                                    });
                                                                                }
                                                                            }, facebookID);
                                                                        }
                                                                    }
                                                                }, UserIdType.SYSTEM, accountID, accountPW, mServerTime);
                                                            }
                                                        });
                    }
                }
            }
        }, facebookID);
    }

    /// <summary>
    /// On success the server's stage list replaces the local stage data and is saved to disk; a
    /// failure is only logged and leaves local data untouched.
    /// </summary>
    public void LoadStageHistory()
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadStageHistory Error!!");
            }
            else
            {
                mNewUserData.SetData(param as List<StageP>);
                mNewUserData.Save();
            }
        };
        mServer.LoadStageHistory(action);
    }

    /// <summary>
    /// Waits 0.2 seconds of scaled time, then loads friend data only when FB is logged in, a
    /// session exists, and no game friends are loaded yet. A second call after friends are present
    /// does nothing.
    /// </summary>
    IEnumerator DeleyLoadFriends()
    {
        yield return new WaitForSeconds(0.2f);
        if (FB.IsLoggedIn && IsLogin && NewFriends.GameFriends.Count == 0)
        {
            System.Action<object> loadFriendsCallback = delegate (object param)
            {
                if (param == null)
                {
                    Debug.Log("LoadFriends Error!!");
                }
                else
                {
                    // Combines FB's friend list with the server's friend records, then starts
                    // building profiles and shows the ranking button.
                    NewFriends.InitFriends(FBManager.Inst.GameFriends, param as List<FriendP>);
                    StartCoroutine(NewWorldManager.Self.CraeteFriendProfile());
                    StartCoroutine(SettingRankingBT());
                }
            };
            List<string> friends = FBManager.Inst.GetFriendsId();
            // With no FB friend ids the server is not asked, but the ranking button is still set
            // up.
            if (friends.Count > 0)
            {
                mServer.LoadFriends(loadFriendsCallback, friends);
            }
            else
            {
                StartCoroutine(SettingRankingBT());
            }
        }
    }

    /// <summary>
    /// Polls once per frame until UiManager, an active HUD and its RankingBT all exist. There is no
    /// timeout, so it keeps waiting for as long as the HUD stays inactive.
    /// </summary>
    IEnumerator SettingRankingBT()
    {
        while (UiManager.Inst == null)
            yield return null;
        while (UiManager.Inst.hud_ == null || UiManager.Inst.hud_.gameObject.activeInHierarchy == false)
            yield return null;
        while (UiManager.Inst.hud_.RankingBT == null)
            yield return null;

        UiManager.Inst.hud_.SetActiveRankingBT();
    }

    public void LoadFriends() // 친구를 가져오는 처리가 너무 많다. 이를 방지위해서 비동기로 신규 생성하도록 한다.
    {
        StartCoroutine(DeleyLoadFriends());
    }

    /// <summary>
    /// On success each invited id is removed from the invite buffer and added to the invited set
    /// before the callback receives the server's int list. Only a batch of more than one id
    /// collects rewards and then either reopens the invite popup, when no invites are waiting, or
    /// sends the next waiting batch. On failure the callback is not called.
    /// </summary>
    public void InviteFriends(List<string> friend_ids, System.Action<List<int>> callback)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("InviteFriends Error!!");
                GamePopup.InternetBadConnectionPopup.Open(null, true);
            }
            else
            {
                for (int i = 0; i < friend_ids.Count; i++)
                {
                    InviteFriendsManager.RemoveFriendInBuffer(friend_ids[i]);
                    NewFriends.InvitedFriends.Add(friend_ids[i]);
                }
                callback(param as List<int>);

                if (friend_ids.Count > 1)
                {
                    InviteFriendsManager.AddReward(param as List<int>);
                    
                    if (InviteFriendsManager.WaitInviteFriendsCount <= 0)
                    {
                        GamePopup.InviteFriendsPopup.Self.mCheckFriends.Clear();
                        InviteFriendsManager.OpenInvitableFriendsPopup(InviteFriendsManager.Rewards, 0);
                    }
                    else
                    {
                        InviteFriendsManager.RequestInviteForWaitFriends();
                    }
                }
            }
        };
        mServer.InviteFriend(action, friend_ids);
    }

    /// <summary>
    /// Clear empties the previous list object, so any other holder of that reference sees it
    /// emptied too, before the field is pointed at the list the server returned.
    /// </summary>
    public void InvitedFriends(System.Action callback)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("InvitedFriends Error!!");
                GamePopup.InternetBadConnectionPopup.Open(null, true);
            }
            else
            {
                NewFriends.InvitedFriends.Clear();
                NewFriends.InvitedFriends = param as List<string>;
                callback();
            }
        };
        mServer.InvitedFriends(action);
    }

    /// <summary>
    /// Loads asset state and then stage history in sequence. The callback runs only when both
    /// succeed, and the stage history is saved to disk before it runs.
    /// </summary>
    public void LoadUserDataAll(System.Action callback)
    {
        System.Action<object> loadStageHistoryCallback = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadStageHistory Error!!");
            }
            else
            {
                mNewUserData.SetData(param as List<StageP>);
                mNewUserData.Save();
                callback();
            }
        };

        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadAssetState Error!!");
            }
            else
            {
                AssetStateP assetState = param as AssetStateP;

                Debug.Log("LoadAssetState : " + assetState);

                mNewUserData.SetData(assetState);

                mServer.LoadStageHistory(loadStageHistoryCallback);

                // Runs right after the stage-history request is sent, before that reply arrives.
                UpdateRainbowState();
            }
        };
        mServer.LoadAssetState(action);
    }

    /// <summary>
    /// While PaymentResultChecker is checking a payment, the new crystal count goes to it along
    /// with the current Rainbow value and is not applied to NewUserData. Otherwise the state is
    /// applied and the HUD refreshed when it exists. The callback runs after either path, but not
    /// on failure.
    /// </summary>
    public void LoadAssetState(System.Action callback)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadAssetState Error!!");
            }
            else
            {
                AssetStateP assetState = param as AssetStateP;

                Debug.Log("LoadAssetState : " + assetState);

                if (PaymentResultChecker.Inst.IsDoingCheck_)
                {
                    PaymentResultChecker.Inst.OnAssetStateLoad(NewUserData.Rainbow, assetState.Crystal);
                }
                else
                {
                    mNewUserData.SetData(assetState);

                    if (UiManager.Inst.hud_ != null)
                    {
                        UiManager.Inst.hud_.UpdateUserResources();
                    }
                }

                if (callback != null)
				{
					callback();
				}
            }
        };
        mServer.LoadAssetState(action);
    }

    /// <summary>
    /// Passes the gift list for giftType on to AppRequestManager; a failure is only logged.
    /// </summary>
    public void LoadGiftHistory(GiftType giftType)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadGiftHistory Error!!");
            }
            else
            {
                AppRequestManager.OnGiftHistory(param as List<GiftP>);
            }
        };
        mServer.LoadGiftHistory(action, giftType);

    }

    public void UpdateRainbowState()
    {
    }

    public void LoadStageScoreHistoryFromNewUser()
    {
        //NULL 체크를 하고 팝업을 열기 때문에 속도 개선을 위해서 팝업을 먼저 띄운다.
        NewLeaderBoard.Self.Open(1);
        // Stage 1 is requested for the friends' game ids, and null is passed on failure so the
        // leaderboard can still finish.
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                NewLeaderBoard.Self.AddScoreInfo(null);
            }
            else
            {
                NewLeaderBoard.Self.AddScoreInfo(param as List<StageP>);
            }
        };
        mServer.LoadStageScoreHistory(action, NewFriends.GetFriendsGameIds(), 1);
    }

    /// <summary>
    /// Same as the previous method but for any stage, and failures are logged as well.
    /// </summary>
    public void LoadStageScoreHistory(int worldStageNo)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LoadStageScoreHistory Error!!");
                NewLeaderBoard.Self.AddScoreInfo(null);
            }
            else
            {
                Debug.Log("LoadStageScoreHistory worldStageNo : " + worldStageNo);
                NewLeaderBoard.Self.AddScoreInfo(param as List<StageP>);
            }
        };
        mServer.LoadStageScoreHistory(action, NewFriends.GetFriendsGameIds(), worldStageNo);
    }

    /// <summary>
    /// Passes the raw server result straight to the caller, null on failure.
    /// </summary>
    public void LoadSocialRequestHistoryForGiftRainbow(System.Action<object> callback)
    {
        mServer.LoadSocialRequestHistory(callback, eSocialReqeustCode.kGiftRainbowForDaily);
    }

    /// <summary>
    /// On failure the popup gets an empty history at once. On success invitable friends are first
    /// refreshed without the ids already requested, and only then does the popup receive the
    /// history.
    /// </summary>
    public void LoadSocialRequestHistoryFromRequestToFriendPopup(eSocialReqeustCode requestCode)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                NewRequestToFriendPopup.OnSocialRequestHistoryLoad(requestCode, new List<string>());
            }
            else
            {
                InviteFriendsManager.RequestInvitableFriendsWithout(param as List<string>
                                                                    ,() =>
                {
                    NewRequestToFriendPopup.OnSocialRequestHistoryLoad(requestCode, param as List<string>);
                });
            }
        };
        mServer.LoadSocialRequestHistory(action, requestCode);
    }

    /// <summary>
    /// Same flow as above but updates the popup's history friends and always invokes cb afterwards,
    /// on failure too.
    /// </summary>
    public void LoadSocialRequestHistory(eSocialReqeustCode requestCode, System.Action cb)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                NewRequestToFriendPopup.UpdateHistoryFriends(new List<string>());
                cb();
            }
            else
            {

                InviteFriendsManager.RequestInvitableFriendsWithout(param as List<string>
                                                                    , () =>
                                                                        {
                                                                            NewRequestToFriendPopup.UpdateHistoryFriends(param as List<string>);
                                                                            cb();
                                                                        });
            }
        };
        mServer.LoadSocialRequestHistory(action, requestCode);
    }

    /// <summary>
    /// False while a LoadSocialRequestHistoryCount request is outstanding, true once its reply has
    /// been handled, success or failure. Callers can poll it to know when the history is ready.
    /// </summary>
    private bool mDoCheckHistory = false;

    public bool DoCheckHistory
    {
        get { return mDoCheckHistory; }
        set { mDoCheckHistory = value; }
    }

    /// <summary>
    /// Converts the returned social ids to game ids through NewFriends; ids with no matching friend
    /// are dropped. Three ids with one unknown give two game ids.
    /// </summary>
    public void LoadSocialRequestHistoryCount(eSocialReqeustCode requestCode)
    {
        DoCheckHistory = false;
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                NewRequestToFriendPopup.UpdateHistoryFriends(new List<int>());
            }
            else
            {
                List<string> socialIDs = param as List<string>;
                List<int> requestFriendIds = new List<int>(socialIDs.Count);

                for (int i = 0; i < socialIDs.Count; i++)
                {
                    NewFriends.Friend friend = NewFriends.GetFriend(socialIDs[i]);
                    if (friend != null)
                    {
                        requestFriendIds.Add(friend.GameId);
                    }
                }
                NewRequestToFriendPopup.UpdateHistoryFriends(requestFriendIds);
            }
            DoCheckHistory = true;
        };
        mServer.LoadSocialRequestHistory(action, requestCode);
    }

    /// <summary>
    /// Records the play before the match starts: the count goes up and mSync marks the stage so the
    /// next SyncStage sends it. A stage without a local record gets no play count.
    /// </summary>
    public void StartMatch3(short epIndex, short stageIndex, List<eHeroType> heroes)
    {
        short worldStageNo = (short)NewWorldManager.GetWorldStageNo(epIndex, stageIndex);
        NewUserData.Stage stage = NewUserData.GetStage(worldStageNo);
        if (stage != null)
        {
            stage.mPlayCount += 1;
            stage.mSync = true;
            NewUserData.Self.Save();
        }

        GameManager.Inst.OnMatch3Start(worldStageNo, heroes);
    }

    /// <summary>
    /// Reads the finished match from the match and score managers and records it. IsClearNewStage
    /// is decided before UpdateStage runs, so it compares against progress from before this result.
    /// Every call adds one to the stage's clear count.
    /// </summary>
    public void EndMatch3()
    {
        short worldStageNo = (short)NewMatch3Manager.Self.StageIndex;
        int score = NewScoreManager.score_total_;
        byte star = (byte)NewScoreManager.star_count_;

        int episodeIndex = NewWorldManager.GetEpisodeNoForWorldStageNo(worldStageNo);
        int stageIndex = NewWorldManager.GetStageNoForWorldStageNo(worldStageNo);

        int lastEpisodeNo = NewUserData.GetLastEpisodeIndex();
        int lastStageNo = NewUserData.GetLastStageIndex();

        // True only when the played stage is the latest unlocked one, by both episode and stage
        // index.
        if (lastEpisodeNo == episodeIndex && lastStageNo == stageIndex)
        {
            NewWorldManager.Self.IsClearNewStage = true;
        }
        else
        {
            NewWorldManager.Self.IsClearNewStage = false;
        }

        float playTime = NewMatch3Manager.Self.GamePlayTime;
        
        NewUserData.Stage stage = NewUserData.GetStage(worldStageNo);
        if (stage != null)
        {
            stage.mClearCount += 1;
            NewUserData.Self.Save();
        }

        NewUserData.UpdateStage(episodeIndex, stageIndex, score, star, playTime);
    }

    /// <summary>
    /// Builds a log entry from the current user and environment, serializes it with LitJson and
    /// posts it in the background. The environment decides the host label stored in the entry, and
    /// the user id is sent both as a form field and inside the JSON.
    /// </summary>
    public void LogPlayHistory(string host, string json, int errorCode = 5900, string method = "logPlayHistory", bool isServer = false)
    {
        WWWForm form = new WWWForm();

        LogPlay logPlay = new LogPlay();

        if (GameSettings.Inst.ServerType == EnvironmentType.DEV)
        {
            logPlay.host = "dev-client";
        }
        else if (GameSettings.Inst.ServerType == EnvironmentType.TEST)
        {
            logPlay.host = "qa-client";
        }
        else if (GameSettings.Inst.ServerType == EnvironmentType.QA)
        {
            logPlay.host = "devqa-client";
        }
        else
        {
            logPlay.host = "live-client";
        }
        logPlay.userid = NewUserData.UserID;
        form.AddField("uid", NewUserData.UserID);

        logPlay.message = json;
        logPlay.errorcode = errorCode;
        logPlay.method = method;

        form.AddField("log", LitJson.JsonMapper.ToJson(logPlay));

        // Sending runs as a coroutine, so this method returns before the post completes and any
        // failure goes unnoticed.
        StartCoroutine(SendLogPlayHistory(form, isServer));
    }

    /// <summary>
    /// isServer selects which of two logger endpoints receives the form. The coroutine waits for
    /// the request to finish, then disposes it without reading the response.
    /// </summary>
    IEnumerator SendLogPlayHistory(WWWForm form, bool isServer)
    {
        if (isServer)
        {
            WWW www = new WWW("http://203.0.113.10/logger.php", form);
            yield return www;
            www.Dispose();
        }
        else
        {
            WWW www = new WWW("http://203.0.113.11/logger.php", form);
            yield return www;
            www.Dispose();
        }
    }

    /// <summary>
    /// Serialized by LitJson.JsonMapper.ToJson, so these lowercase property names become the JSON
    /// keys of the log entry.
    /// </summary>
    public class LogPlay
    {       
        public string host { get; set; }
        public System.Int32 userid { get; set; }
        public string message { get; set; }
        public System.Int32 errorcode { get; set; }
        public string method { get; set; }
        public LogPlay() { }
    }

    /// <summary>
    /// The callback receives 0 on failure and otherwise the server's sbyte, widened to int; callers
    /// treat 1 as success.
    /// </summary>
    public void BuyItem(int productId, System.Action<int> callbackfun = null)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("BuyItem Error!!");
                if (callbackfun != null)
                    callbackfun(0);
            }
            else
            {
                sbyte isSuccess = (sbyte)param;
                if (callbackfun != null)
                    callbackfun(isSuccess);
            }
        };
        mServer.BuyItem(action, productId);
    }

    /// <summary>
    /// successCallback is invoked only on success and must not be null then; a failure is only
    /// logged.
    /// </summary>
    public void LevelUpNow(System.Action successCallback, int productId, int quantity)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("LevelUpNow Error!!");
            }
            else
            {
                successCallback.Invoke();
            }
        };
        mServer.BuyItemQuantity(action, productId, quantity);
    }

    /// <summary>
    /// Closes the open popup first. With enough crystals it buys through the server and, on a reply
    /// of 1, animates the HUD from the current balance before lowering the local count, so the
    /// animation starts from the value before the purchase. Without enough crystals it closes the
    /// item popup and opens the crystal shop instead.
    /// </summary>
    public void BuyItemForSkill(int productId, int needCrystalCount, System.Action callback)
    {
        PopupManager.Instance.Close(); // 구매 시도 시 팝업을 닫는다.

        if (NewUserData.IsHaveCrystal(needCrystalCount))
        {
            GamePopup.WaitResponsePopup.Open();

            ModelProduct_Data.Data[] products = TableData.GetProducts(eProductType.kRainbow);
            Self.BuyItem(productId, (success) =>
            {
                GamePopup.WaitResponsePopup.Close();
                // Any reply other than 1, including the 0 sent on failure, only closes the wait
                // popup and leaves crystals and callback untouched.
                if (success == 1)
                {
                    UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, -needCrystalCount);
                    NewUserData.DecreaseCrystal(needCrystalCount);
                    callback();
                }
            });
            return;
        }

        NewMatch3UI.Self.CloseItemPopup();
        GamePopup.BuyingCrystalPopup.Open(ePopup.kNone, () =>
        {
            UiManager.Inst.hud_.PutBackRinbowCrystal();
        });
    }

    /// <summary>
    /// Unlike BuyItemForSkill, the balance is not checked locally, and any non-null reply counts as
    /// success, whatever its value.
    /// </summary>
    public void OpenGateForCrystal(int productId, int needCrystalCount, System.Action callback)
    {
        GamePopup.WaitResponsePopup.Open();
        System.Action<object> action = delegate (object param) // 게이트 결제
        {
            GamePopup.WaitResponsePopup.Close();
            if (param == null)
            {
                Debug.Log("OpenGateForCrystal Error!!");
            }
            else
            {
                UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, -needCrystalCount);
                NewUserData.DecreaseCrystal(needCrystalCount);
                callback();
            }
        };
        mServer.BuyItem(action, productId);
    }

    /// <summary>
    /// On success the gate opened is the one after the last episode currently recorded locally.
    /// </summary>
    public void RequestOpenEpisode()
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("RequestOpenEpisode Error!!");
            }
            else
            {
                Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOpenGate);
                NewWorldManager.Self.OpenGate(NewUserData.GetLastEpisodeIndex() + 1);
            }
        };
        mServer.RequestOpenEpisode(action);
    }

    /// <summary>
    /// The language id is sent with 1100000 added. On success the FirstLanguage flag goes into
    /// PlayerPrefs, not AHPlayerPrefs.
    /// </summary>
    public void UpdateUserSettings(bool bgm, bool efm, int languageId, bool playedIntro)
    {
        Debug.Log(bgm);
        Debug.Log(efm);
        Debug.Log(languageId);
        Debug.Log(playedIntro);

        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("UpdateUserSettings Error!!");
            }
            else
            {
                PlayerPrefs.SetInt("FirstLanguage", 1);
                PlayerPrefs.Save();
            }
        };
        mServer.UpdateUserSettings(action, bgm, efm, 1100000 + languageId, playedIntro);
    }

    /// <summary>
    /// endCallback runs only on success; a failure is logged and the caller gets nothing.
    /// </summary>
    public void UpdateSocialRequestHistory(int requestCode, short epIndex, List<string> socialPlatformIds, List<string> inviteTokens, System.Action endCallback)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("UpdateSocialRequestHistory Error!!");
            }
            else
            {
                if (endCallback != null)
                    endCallback();
            }
        };
        mServer.UpdateSocialRequestHistory(action, requestCode, epIndex, socialPlatformIds, inviteTokens);
    }

    /// <summary>
    /// Fire-and-forget: a successful reply is ignored, and a failure is only logged.
    /// </summary>
    public void RequestSocialRequestReward(int senderID, int requestCode)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("RequestSocialRequestReward Error!!");
            }
        };
        mServer.RequestSocialRequestReward(action, senderID, requestCode);
    }

    /// <summary>
    /// After a gift is recorded, asset state is reloaded so the gift's reward shows up in local
    /// resources and the HUD.
    /// </summary>
    public void UpdateGiftHistory(int giftID)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("UpdateGiftHistory Error!!");
            }
            else
            {
                LoadAssetState(null);
            }
        };
        mServer.UpdateGiftHistory(action, giftID);
    }

    /// <summary>
    /// Completes a purchase left pending. The product is consumed before the reply is inspected,
    /// whatever the outcome. On a reply of 1 the product is looked up by platform id, and unless
    /// its id contains "gift" the crystals are credited locally. No popup is shown here.
    /// </summary>
    public void BuyCrystaliMobilePending(int friendId, string productId, string transId, string receipt, string signature)
    {
        System.Action<object> action = delegate (object param)
        {
            IABUIManager.Get().ConsumeProduct(productId);
            if (param == null)
            {
                ExceptionHandler.Self.HandleLog("BuyCrystaliMobilePending Error!! => " + productId, string.Empty, LogType.Error);
            }
            else
            {
                sbyte isSuccess = (sbyte)param;
                
                if (isSuccess == 1)
                {
                    ModelInAppPurchase_Data.Data inApp = null;
                    for (int i = 0; i < Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas.Count; i++)
                    {
                        if (Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas[i].platform_id_ == productId)
                        {
                            inApp = Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas[i];
                            break;
                        }
                    }

                    if (inApp != null)
                    {
                        AD.Self.Puchase(inApp.amount_ + " 크리스탈", inApp.cash_price_);

                        if (!productId.Contains("gift"))
                        {
                            // During a match the count rises and the HUD is redrawn at once;
                            // elsewhere the HUD animates from the old balance before the count
                            // rises.
                            if (GameManager.Scene == GameManager.eScene.kMatch3)
                            {
                                NewUserData.IncreaseCrystal(inApp.amount_);
                                UiManager.Inst.hud_.UpdateUserResources();
                            }
                            else
                            {
                                UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, inApp.amount_);
                                NewUserData.IncreaseCrystal(inApp.amount_);
                            }
                        }
                    }
                }
            }
        };
        Debug.Log(friendId);
        Debug.Log(productId);
        Debug.Log(transId);
        Debug.Log(receipt);
        Debug.Log(signature);
        mServer.BuyCrystaliMobile(action, friendId, productId, transId, receipt, signature);
    }

    /// <summary>
    /// Like BuyCrystaliMobilePending, but it closes the wait popup, shows the error popup on
    /// failure, opens the purchase-complete popup, and credits gift products as well.
    /// </summary>
    public void BuyCrystaliMobile(int friendId, string productId, string transId, string receipt, string signature)
    {
        System.Action<object> action = delegate (object param)
        {
            IABUIManager.Get().ConsumeProduct(productId);
            GamePopup.WaitResponsePopup.Close();
            if (param == null)
            {
                Debug.Log("BuyCrystaliMobile Error!!");
                Self.ShowNetErrorPopup("BuyCrystaliMobile Error!!");
            }
            else
            {
                sbyte isSuccess = (sbyte)param;
                
                if (isSuccess == 1)
                {
                    ModelInAppPurchase_Data.Data inApp = null;
                    for (int i = 0; i < Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas.Count; i++)
                    {
                        if (Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas[i].platform_id_ == productId)
                        {
                            inApp = Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas[i];
                            break;
                        }
                    }

                    if (inApp != null)
                    {
                        AD.Self.Puchase(inApp.amount_ + " 크리스탈", inApp.cash_price_);

                        GamePopup.BuyingCompletedForCrystalPopup.Open(inApp.amount_, productId, inApp.cash_price_);

                        if (GameManager.Scene == GameManager.eScene.kMatch3)
                        {
                            NewUserData.IncreaseCrystal(inApp.amount_);
                            UiManager.Inst.hud_.UpdateUserResources();
                        }
                        else
                        {
                            UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, inApp.amount_);
                            NewUserData.IncreaseCrystal(inApp.amount_);
                        }
                    }
                }
            }
        };
        Debug.Log(friendId);
        Debug.Log(productId);
        Debug.Log(transId);
        Debug.Log(receipt);
        Debug.Log(signature);
        mServer.BuyCrystaliMobile(action, friendId, productId, transId, receipt, signature);
    }

    public void BuyCrystal(eIAP iapType, int friendId)
    {
        // A friendId of -1 means the purchase is not for a friend; this decides which IAP id is
        // requested.
        eIAPBuyingType buyingType = friendId == -1 ? eIAPBuyingType.kFriendNone : eIAPBuyingType.kFriend;
        int id = IapSettings.Inst.GetIapId(iapType, buyingType);

        System.Action<object> action = delegate (object param)
        {
            GamePopup.WaitResponsePopup.Close();
            if (param == null)
            {
                Debug.Log("BuyCrystal Error!!");
            }
            else
            {
                // The credited amount and the popup values come from the first row returned by
                // TableData.GetIAP().
                ModelInAppPurchase_Data.Data[] inApp = TableData.GetIAP();
                ModelInAppPurchase_Data.Data buyingInApp = inApp[0];

                if (UiManager.Inst.hud_.Enable == true)
                    UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, buyingInApp.amount_);

                GamePopup.BuyingCompletedForCrystalPopup.Open(buyingInApp.amount_, buyingInApp.id_.ToString(), buyingInApp.cash_price_);

                if (GameManager.Scene == GameManager.eScene.kMatch3)
                {
                    NewUserData.IncreaseCrystal(buyingInApp.amount_);
                    UiManager.Inst.hud_.UpdateUserResources();
                }
                else
                {
                    UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, buyingInApp.amount_);
                    NewUserData.IncreaseCrystal(buyingInApp.amount_);
                }
            }
        };
        mServer.BuyCrystal(action, id, friendId);
    }

    /// <summary>
    /// Episodes above 10 are ignored. The check goes through InternetConnection, so being logged
    /// out counts as offline. Online, a server reply is stored first, and the key state is then
    /// always worked out from local data by errorAction.
    /// </summary>
    public void LoadEpisodeKey(short epIndex, int mode)
    {
        if (epIndex > 10)
            return;

        InternetConnection((connect) =>
                            {	
                                // Rebuilds the key list from local data: the friend ids stored for
                                // the episode, plus one 0 entry for each full interval elapsed
                                // since mStartTime, up to the maximum. For example, with an
                                // interval of 3600, 5000 seconds elapsed, no friend keys and a
                                // maximum of 3, one key is added and Time is 2200.
                                System.Action errorAction = delegate
                                {
                                    GamePopup.WaitResponsePopup.Close();
                                    NewUserData.EpisodeKey episodeKey = NewUserData.Self.GetEpisodeKey(epIndex);
                                    // Returning here also leaves the mode action undone, so no
                                    // popup opens or refreshes.
                                    if (episodeKey == null)
                                    {
                                        return; // 로컬도 초기화 되지 않아서 데이터가 없다.
                                    }

                                    ModelDefaultSetting_Data.Data modelDefaultSettingData = NewDataManager.DefaultSettingData.Get(1011000);
                                    int maxKeyCount = TableData.GetNeedGateKeyForEpisode(epIndex);
                                    int keyInterval = modelDefaultSettingData.value_; // 서버의 값을 가지게 된다.

                                    EpisodeKeyP episodeKeyP = new EpisodeKeyP();
                                    episodeKeyP.ResultList = new List<int>();
                                    for (int i = 0; i < episodeKey.mFriendIDs.Count; i++)
                                        episodeKeyP.ResultList.Add(episodeKey.mFriendIDs[i]);

                                    // DateTime.Parse throws FormatException when mStartTime cannot
                                    // be parsed.
                                    int elapsedTime = (int)(DateTime.Now - DateTime.Parse(episodeKey.mStartTime)).TotalSeconds;

                                    // The comparison is strict, so exactly one interval elapsed
                                    // adds no key and Time becomes 0. With an interval of 3600,
                                    // 8000 seconds elapsed, one friend key and a maximum of 3, two
                                    // keys are added and 800 seconds remain.
                                    while (elapsedTime > keyInterval)
                                    {
                                        if (episodeKeyP.ResultList.Count < maxKeyCount)
                                        {
                                            episodeKeyP.ResultList.Add(0);
                                        }
                                        elapsedTime -= keyInterval;
                                    }
                                    // Seconds left until the next key. In the 8000-second example
                                    // this would be 2800, but the list is full, so the check below
                                    // replaces it with -1.
                                    episodeKeyP.Time = keyInterval - elapsedTime;

                                    if (episodeKeyP.ResultList.Count >= maxKeyCount) // 모든 키가 다 모였으면 시간을 줄여서 계속 갱신하지 않도록 한다.
                                    {
                                        episodeKeyP.Time = -1;
                                    }
                                    // Modes other than 0, 1 and 2 only close the wait popup.
                                    switch (mode)
                                    {
                                        case 0: // GateKey 갱신
                                            GameManager.Inst.OnGateKeyCountUpdate(epIndex, episodeKeyP.ResultList);
                                            break;
                                        case 1: // 게이트 팝업을 연다.
                                            GameManager.Inst.OnGatePopupOpen(epIndex, episodeKeyP.ResultList, episodeKeyP.Time);
                                            break;
                                        case 2: // 게이트 팝업을 새로 고침
                                            GamePopup.GateKeyPopup gatekeyPopup = (UiManager.Inst.popup_.Find<GamePopup.GateKeyPopup>() as GamePopup.GateKeyPopup);
                                            if (gatekeyPopup == null)
                                            {
                                                Debug.Log("not found GateKeyPopup");
                                                return;
                                            }
                                            gatekeyPopup.Refresh(epIndex, episodeKeyP.ResultList, episodeKeyP.Time);
                                            break;
                                    }
                                };

                                if (connect)
                                {
                                    System.Action<object> action = delegate (object param)
                                    {
                                        // The reply is cast with as, so a failed or mistyped reply
                                        // skips storing and falls back on the local key data.
                                        EpisodeKeyP keyData = param as EpisodeKeyP;
                                        if (keyData != null)
                                        {
                                            NewUserData.Self.SetData(epIndex, keyData);
                                        }
                                        errorAction();
                                    };
                                    mServer.LoadEpisodeKey(action, epIndex);
                                }
                                else
                                {
                                    // offline에서는 별도로 처리하지 않는다.
                                    errorAction();
                                }
                            });
    }


    /// <summary>
    /// Fire-and-forget: the reply is ignored whether or not it succeeds.
    /// </summary>
    public void UpdateReviewState()
    {
        System.Action<object> action = delegate (object param)
        {
        };
        mServer.UpdateReviewState(action);
    }

    /// <summary>
    /// Fire-and-forget: the reply is ignored.
    /// </summary>
    public void UpdateLikeState()
    {
        System.Action<object> action = delegate (object param)
        {
        };
        mServer.UpdateLikeState(action);
    }

    /// <summary>
    /// Fire-and-forget: the reply is ignored, so nothing local changes after claiming.
    /// </summary>
    public void RequestDailyBonusReward() // 출석 보상 받기
    {
        System.Action<object> action = delegate (object param)
        {
        };
        mServer.RequestDailyBonusReward(action);
    }

    /// <summary>
    /// Passes PaymentResultChecker whether the server reported 1; a failure is only logged and the
    /// checker is not told.
    /// </summary>
    public void CheckOrderHistoryByRequestId(string requestId)
    {
        System.Action<object> action = delegate (object param)
        {
            if (param == null)
            {
                Debug.Log("CheckOrderHistoryByRequestId Error!!");
            }
            else
            {
                PaymentResultChecker.Inst.OnOrderHistoryCheck((sbyte)param == 1);
            }
        };
        mServer.CheckOrderHistoryByRequestId(action, requestId);
    }

	/// <summary>
	/// RequestMyAppRequest runs whether or not the owned items loaded.
	/// </summary>
	public void LoadOwnedItems()
	{
		System.Action<object> action = delegate (object param)
		{
			if (param == null)
			{
				Debug.Log("LoadOwnedItems Error!!");
			}
			else
			{
				NewUserData.SetItems(param as List<OwnedItemP>);
			}

			AppRequestManager.RequestMyAppRequest(false, false);
		};
		mServer.LoadOwnedItems(action);
	}

    /// <summary>
    /// starCount is narrowed to short, so values above 32767 wrap.
    /// </summary>
    public void RequestMaxLevelReward(System.Action<object> callback, int starCount)
    {
        mServer.RequestMaxLevelReward(callback, (short)starCount);
    }

	/// <summary>
	/// Sends every stage flagged mSync together with the sync indexes. The server is called only
	/// when NewUserData's SyncStage is set or at least one stage is flagged; otherwise the steps
	/// are worked out from local data. The callback receives true only when the server call fails.
	/// </summary>
	public void SyncStage(System.Action<bool> callback)
	{
		// Merges the server's reply into NewUserData: stages with a score overwrite or add local
		// records, the list is re-sorted, the next stage may be unlocked, and steps, crystals and
		// sync markers are updated before saving.
		System.Action<object> syncStageCallback = delegate(object param)
		{
            Debug.Log(param);
            if (param == null)
            {	// 서버 동기화가 실패했지만 클라이언트는 상관없이 실행된다.
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                SyncDataP data = param as SyncDataP;
                Debug.Log("-------------> Recv Sync EpisodeOpenStep : " + data.EpisodeOpenStep);
                Debug.Log("-------------> Recv Sync StageStep : " + data.StageStep);
                if (data.StageList != null)
                {
                    Debug.Log("-------------> Recv Sync StageList Count : " + data.StageList.Count);
                    for (int i = 0; i < data.StageList.Count; i++)
                    {
                        StageP stageP = data.StageList[i];
                        NewUserData.Stage newStage = new NewUserData.Stage();
                        newStage.mId = stageP.Id;
                        newStage.mIsRewarded = stageP.IsRewarded;
                        newStage.mScore = stageP.Score;
                        newStage.mStageNo = (int)stageP.StageNo;
                        newStage.mStar = (int)stageP.Star;

                        // Server stages with a score of 0 are skipped, so they cannot overwrite or
                        // remove local records.
                        if(stageP.Score > 0)
                        {
                            NewUserData.Stage oldStage = NewUserData.GetStage(stageP.StageNo);
                            if (oldStage != null)
                            {
                                oldStage.mId = newStage.mId;
                                oldStage.mIsRewarded = newStage.mIsRewarded;
                                oldStage.mScore = newStage.mScore;
                                oldStage.mStageNo = newStage.mStageNo;
                                oldStage.mStar = newStage.mStar;
                            }
                            else
                            {
                                NewUserData.Stages.Add(newStage);
                            }
                        }
                    }

                    // The comparer also clears mSync on the stages it compares. A list with fewer
                    // than two stages never calls it, so a single stage keeps its flag. Equal
                    // stage numbers return -1 rather than 0.
                    NewUserData.Stages.Sort((a, b) =>
                    {
                        a.mSync = false;
                        b.mSync = false;
                        if (a.mStageNo > b.mStageNo)
                            return 1;
                        return -1;
                    });

                    // Needs at least one local stage; an empty list throws
                    // ArgumentOutOfRangeException here.
                    NewUserData.Stage lastStage = NewUserData.Stages[NewUserData.Stages.Count - 1];
                    int lastStageNo = lastStage.mStageNo;

                    // Unlocks the next stage when the last one has a score and no record follows
                    // it. A scored stage 37 adds stage 38 through the episode and stage
                    // conversions.
                    if (lastStage.mScore > 0 && NewUserData.GetStage(lastStageNo + 1) == null)
                    {
                        lastStageNo++;
                        NewUserData.AddStage(NewWorldManager.GetEpisodeNoForWorldStageNo(lastStageNo), NewWorldManager.GetStageNoForWorldStageNo(lastStageNo));
                    }
                }

                // StageStep only moves forward; a lower server value is ignored.
                if(NewUserData.StageStep < data.StageStep)
                {
                    NewUserData.StageStep = data.StageStep;
                }

                if (NewUserData.EpisodeOpenStep != data.EpisodeOpenStep)
                {
                    // A mismatch triggers a local recount rather than taking the server's value,
                    // at 25 stages per episode. StageStep 51 gives 50/25+1 = 3 and StageStep 50
                    // gives 2; results of 10 or more are not applied.
                    int changeEpisodeOpenStep = (NewUserData.StageStep - 1) / 25 + 1;
                    if (changeEpisodeOpenStep != NewUserData.EpisodeOpenStep && changeEpisodeOpenStep < 10)
                    {
                        NewUserData.EpisodeOpenStep = changeEpisodeOpenStep;
                    }
                }
                
                // The server's crystal count replaces the local one unconditionally.
                NewUserData.Crystal = data.Crystal;
                NewUserData.Self.SyncStage = false;

                // These indexes become the EpisodeOpenStep and StageStep sent by the next sync, so
                // they must stay in step with the values just merged.
                NewUserData.Self.SyncEpIndex = NewUserData.EpisodeOpenStep;
                NewUserData.Self.SyncStageIndex = NewUserData.StageStep;

                NewUserData.Self.FinalSyncEpIndex = NewUserData.EpisodeOpenStep;
                NewUserData.Self.FinalSyncStageIndex = NewUserData.Self.SyncStageIndex;
                
                // Play counts were reported in this sync and are cleared so they are not sent
                // again.
                NewUserData.ClearPlayCount();

                NewUserData.Self.Save();
                if (callback != null)
                    callback(false);
            }
		};

        // Built as a local delegate and invoked right away at the end of SyncStage.
        System.Action updateAction = delegate
        {
            SyncDataP syncDataP = new SyncDataP();
            syncDataP.StageList = new List<StageP>();
            
            for (int i = 0; i < NewUserData.Stages.Count; i++)
            {
                NewUserData.Stage stage = NewUserData.Stages[i];
                if (stage.mSync)
                {
                    // 게임 중에 다른 앱을 실행했을 경우, Awake에서 Pause가 호출 될 수 있습니다. 
                    // 다른 앱에서 UserSkill을 획득하여 BonusScore가 증가할 경우 -가 될 수 있는 현상을 체크합니다.
                    // 잘못된 처리 조건이면 0으로 강제 설정해서 보낸다.
                    if (stage.mScore < 0) stage.mScore = 0;

                    StageP stageP = new StageP();
                    // Counts and play time below are narrowed to short and star to sbyte, so
                    // values above their ranges wrap.
                    stageP.IsRewarded = (bool)stage.mIsRewarded;
                    stageP.Score = stage.mScore;
                    stageP.StageNo = (short)stage.mStageNo;
                    stageP.Star = (sbyte)stage.mStar;
                    stageP.PlayCount = (short)stage.mPlayCount;
                    stageP.ClearCount = (short)stage.mClearCount;
                    stageP.PlayTime = (short)stage.mPlayTime;
                    syncDataP.StageList.Add(stageP);
                }
            }

            syncDataP.EpisodeOpenStep = (short)NewUserData.Self.SyncEpIndex;
            syncDataP.StageStep = (short)NewUserData.Self.SyncStageIndex;

            NewUserData.Stage clearStage = NewUserData.GetLastClearStage();
            // Gate key time goes along only when the last cleared stage ends an episode of 25:
            // stage 50 sends it, stage 51 does not.
            if (clearStage != null && clearStage.mStageNo % 25 == 0)
            {
                syncDataP.GateKeyTime = (int)clearStage.mClearTime;
            }
            Debug.Log("-------------> Send EpisodeOpenStep : " + syncDataP.EpisodeOpenStep);
            Debug.Log("-------------> Send StageStep : " + syncDataP.StageStep);
            Debug.Log("-------------> Send GateKeyTime " + syncDataP.GateKeyTime);

            // After logging, a step of 0 or less is raised to 1 before sending.
            if (syncDataP.EpisodeOpenStep <= 0)
            {
                syncDataP.EpisodeOpenStep = 1;
            }
            if (syncDataP.StageStep <= 0)
            {
                syncDataP.StageStep = 1;
            }

            Debug.Log("-------------> EpisodeOpenStep : " + syncDataP.EpisodeOpenStep);
            Debug.Log("-------------> StageStep : " + syncDataP.StageStep);

            Debug.Log("-------------> Sync StageList Count : " + syncDataP.StageList.Count);

            // The forced flag set by the login flows makes this call even when the stage list is
            // empty.
            if (NewUserData.Self.SyncStage || syncDataP.StageList.Count > 0)
            {
                mServer.SyncStage(syncStageCallback, syncDataP);
            }
            else
            {
                // The local path takes the last element as it stands, unsorted, and needs a
                // non-empty stage list. It derives both steps from that stage's number and still
                // reports success.
                clearStage = NewUserData.Stages[NewUserData.Stages.Count - 1];
                int lastClearStageNo = clearStage.mStageNo;
                NewUserData.EpisodeOpenStep = NewWorldManager.GetEpisodeNoForWorldStageNo(lastClearStageNo);
                NewUserData.StageStep = lastClearStageNo;

                NewUserData.Self.FinalSyncEpIndex = NewUserData.EpisodeOpenStep;
                NewUserData.Self.FinalSyncStageIndex = lastClearStageNo;


				if (callback != null)
                    callback(false);
            }
        };

        updateAction();
    }

    /// <summary>
    /// Sent only with a session; the reply is ignored.
    /// </summary>
    public void LogActiveUser()
    {
        if (IsLogin)
        {
            System.Action<object> action = delegate (object param)
            {
                if (param == null)
                {
                    return;
                }
            };
            mServer.LogActiveUser(action);
        }
    }

    public void SaveDeviceToken(string token)
    {
        if (IsLogin) // 로그인이 되어 있지 않으면 업데이트를 하지 않는다. (언제든지 다시 업데이트를 하므로)
        {
            System.Action<object> action = delegate (object param)
            {
                if (param != null)
                {
                    // The token is stored locally only when the server replies 1, so a failed save
                    // gets another try on a later call.
                    sbyte isSaved = (sbyte)param;
                    if (isSaved == 1)
                    {
                        NewUserData.Self.DeviceToken = token;
                    }
                }
            };
            mServer.SaveDeviceToken(action, token);
        }
    }
}
