/*
 * Sends calls to a Thrift game service and delivers their results on Unity's main thread. Most
 * public request methods do not send anything themselves. They wrap the send in a closure and put
 * it on a staging queue. Update moves staged closures into the send queue and starts one only when
 * mIsWaitSendedCallback shows no reply is outstanding. A few calls send at once:
 * LoadServerDateTime, LoadSession, SaveNewUser, IsFacebookIdLinked and LoadUser. The async
 * completion OnCallback only queues the finished NewProtocol. Update later drains those, and
 * ProcessProtocol runs the stored End_ function, hands its typed result to the caller's callback
 * and reacts to server error codes. Clients are pooled in mClients and reused after a successful
 * reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using com.eldaza.ph.gen;
using Thrift;
using Thrift.Transport;
using Thrift.Protocol;
using System.Net.Json;

/// <summary>
/// Unity component that owns the request queues, the outstanding-request flag and the client pool.
/// Every method here reads or writes that shared state.
/// </summary>
public class NewServer : MonoBehaviour {
    
    /// <summary>
    /// Session header sent with every queued request. Each closure writes MethodName on this same
    /// object just before sending, and reads its Id.
    /// </summary>
    private HeaderP mHeader;
    public HeaderP Header
    {
        get { return mHeader;}
        // A non-null header is stamped with the current build number. Setting null is how
        // ProcessProtocol's error paths make Update discard every queued request instead of
        // sending it.
        set
        {
            mHeader = value;
            if (mHeader != null)
            {
                mHeader.AppVersion = AssetBundleManager.mBuildNumber;
            }
        }
    }
    /// <summary>
    /// Set to true whenever a request is started and cleared by Update once replies have been
    /// processed. While it is true, Update starts no queued action, so queued requests go out one
    /// at a time.
    /// </summary>
    private bool mIsWaitSendedCallback = false;
    /// <summary>
    /// True only when nothing is staged, nothing is waiting to send, no completed reply is
    /// unprocessed and no request is outstanding.
    /// </summary>
    public bool IsNotWork
    {
        get
        {
            if (mWaitSendActions2.Count == 0 && mWaitSendActions.Count == 0 && mProtocols.Count == 0 && mIsWaitSendedCallback == false)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Completed requests put here by OnCallback. They wait until the next Update so that results
    /// and callbacks run inside the frame loop.
    /// </summary>
    private Queue<NewProtocol> mProtocols = new Queue<NewProtocol>();

    /// <summary>
    /// Adds a NewConnect component to the same GameObject, then empties the client pool.
    /// </summary>
    public void Awake() {
        this.gameObject.AddComponent<NewConnect>();
        Init();
    }

    /// <summary>
    /// The platform reported to the server by SaveNewUser and by the purchase calls. It is always
    /// ANDROID here, whatever device the game runs on.
    /// </summary>
    public static PlatformType GetPlatformType()
    {
        return PlatformType.ANDROID;
    }

    private void Init()
    {
        mClients.Clear();
    }

    /// <summary>
    /// Pairs a deferred send closure with the request type it will issue.
    /// </summary>
    private class WaitSendAction {
        public Action   action;
        public NewProtocol.Type type;
        
        public WaitSendAction(Action action, NewProtocol.Type type) {
            this.action     = action;
            this.type       = type;
        }
        
        
    }
    /// <summary>
    /// Queue that Update takes the next action from, one action per frame at most.
    /// </summary>
    private Queue<WaitSendAction> mWaitSendActions  = new Queue<WaitSendAction>();
    /// <summary>
    /// Staging queue that every deferred request method appends to. Its contents move to
    /// mWaitSendActions only while no reply is outstanding.
    /// </summary>
    private Queue<WaitSendAction> mWaitSendActions2  = new Queue<WaitSendAction>();
    
    /// <summary>
    /// The order matters. Replies are processed first, which can clear the outstanding flag. Then
    /// staged actions are moved over, then at most one new send is started.
    /// </summary>
    void Update() {
        // While the network manager reports an error, all pending sends are dropped and their
        // callbacks are never called. Completed replies stay queued, and that frame processes
        // nothing.
        if (NewNetManager.Self.IsError == true)
		{
			mWaitSendActions.Clear();
            mWaitSendActions2.Clear();
            return;
		}

        if (mProtocols.Count > 0) 
        {
            // Drains every completed reply in this frame, in completion order. The www object is
            // disposed only for protocols that did not end in error.
            while (mProtocols.Count > 0) {
                NewProtocol protocol = mProtocols.Dequeue();
                ProcessProtocol(protocol);
                if (protocol.isError == false && protocol.www != null)
                {
                    protocol.www.Dispose();
                }
            }
			// Cleared only after at least one reply was handled. If a started request never
			// completes, the flag stays set and no queued action is sent.
			mIsWaitSendedCallback = false;
        }
        
        // Moves staged actions in their original order. Requests made while a reply is pending
        // therefore wait in the staging queue.
        if (mWaitSendActions2.Count > 0 && mIsWaitSendedCallback == false)
        {
            while (mWaitSendActions2.Count > 0)
                mWaitSendActions.Enqueue(mWaitSendActions2.Dequeue());
        }
        if (mWaitSendActions.Count > 0 && mIsWaitSendedCallback == false)
        {
            mIsWaitSendedCallback = true;
            // The header is null before login and after error handling clears it. In that case
            // every queued action is discarded unsent, and none of their callbacks run.
            if (Header == null)
            {
                mIsWaitSendedCallback = false;
                mWaitSendActions.Clear();
            }
            else
            {
                // If the closure throws (for example from a null argument or a failing Begin_
                // call), the flag is reset and the next action is tried next frame. The failed
                // action is already dequeued, and its callback is not called.
                try {
                    mIsWaitSendedCallback = true;
                    mWaitSendActions.Dequeue ().action ();
                } catch (Exception ex) {
                    mIsWaitSendedCallback = false;
                    Debug.Log (ex.Message);
                    Debug.Log (ex.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// Turns one completed request into a callback call. It ends the async call through the End_
    /// function that protocol.Set stored, then casts the result by request type. On success the
    /// client goes back to the pool. On failure it reacts to the error code, and in most branches
    /// the caller gets null.
    /// </summary>
    private void ProcessProtocol(NewProtocol protocol) {
        Action<object> callback = protocol.callback as Action<object>;
        try {
            // For a protocol marked as failed, the callback gets null at once. The client is not
            // returned to the pool, so GetClient will build a new one later.
            if (protocol.isError == true)
            {
                callback(null);
                return;
            }
            switch (protocol.type)
            {
                case NewProtocol.Type.LoadServerDateTime:
                    // Each cast must match the type given to protocol.Set<T> in the request
                    // method. For example, LoadServerDateTime stores End_loadServerDateTime as
                    // Set<int>, so it is read back here as an int. A mismatch throws
                    // InvalidCastException, which the generic catch turns into callback(null).
                    Func<IAsyncResult, int> func1 = (Func<IAsyncResult, int>)protocol.processFunc;
                    int time = func1(protocol.ar);
                    callback(time);
                    break;

                case NewProtocol.Type.UpdateRainbowState:
                    Func<IAsyncResult, RainbowStateP> func2 = (Func<IAsyncResult, RainbowStateP>)protocol.processFunc;
                    RainbowStateP rainbowState = func2(protocol.ar);
                    callback(rainbowState);
                    break;

                case NewProtocol.Type.LogPlayHistory:
                case NewProtocol.Type.BuyItem:
                case NewProtocol.Type.RequestOpenEpisode:
                case NewProtocol.Type.SaveFacebookConnectInfo:
                case NewProtocol.Type.UpdateUserSettings:
                case NewProtocol.Type.UpdateSocialRequestHistory:
                case NewProtocol.Type.UpdateGiftHistory:
                case NewProtocol.Type.BuyCrystaliMobile:
                case NewProtocol.Type.BuyCrystal:
                case NewProtocol.Type.UpdateReviewState:
                case NewProtocol.Type.UpdateLikeState:
                case NewProtocol.Type.CheckOrderHistoryByRequestId:
                case NewProtocol.Type.IsFacebookIdLinked:
                case NewProtocol.Type.BuyItemQuantity:
                case NewProtocol.Type.LogActiveUser:
                case NewProtocol.Type.SaveDeviceToken:
                    // All of these requests were registered with Set<sbyte>, so each returns a
                    // single sbyte status value to the caller.
                    Func<IAsyncResult, sbyte> func4 = (Func<IAsyncResult, sbyte>)protocol.processFunc;
                    sbyte res = func4(protocol.ar);
                    callback(res);
                    break;

                case NewProtocol.Type.LoadStageHistory:
				case NewProtocol.Type.LoadStageScoreHistory:
                    Func<IAsyncResult, List<StageP>> func5 = (Func<IAsyncResult, List<StageP>>)protocol.processFunc;
                    List<StageP> stages = func5(protocol.ar);
                    callback(stages);
                    break;

                case NewProtocol.Type.LoadFriends:
                    Func<IAsyncResult, List<FriendP>> func6 = (Func<IAsyncResult, List<FriendP>>)protocol.processFunc;
                    List<FriendP> friends = func6(protocol.ar);
					callback(friends);
                    break;

                case NewProtocol.Type.InviteFriends:
                    Func<IAsyncResult, List<int>> func7 = (Func<IAsyncResult, List<int>>)protocol.processFunc;
                    List<int> inviteResult = func7(protocol.ar);
                    callback(inviteResult);
                    break;

                case NewProtocol.Type.LoadSocialRequestHistory:
                case NewProtocol.Type.InvitedFriends:
                    Func<IAsyncResult, List<string>> func8 = (Func<IAsyncResult, List<string>>)protocol.processFunc;
                    List<string> friendsId = func8(protocol.ar);
                    callback(friendsId);
                    break;

                case NewProtocol.Type.LoadGiftHistory:
                    Func<IAsyncResult, List<GiftP>> func9 = (Func<IAsyncResult, List<GiftP>>)protocol.processFunc;
                    List<GiftP> gifts = func9(protocol.ar);
                    callback(gifts);
                    break;

                case NewProtocol.Type.RequestSocialRequestReward:
                case NewProtocol.Type.RequestDailyBonusReward:
				case NewProtocol.Type.RequestMaxLevelReward:
                    // These three reward requests and InviteFriends all return List<int>, but they
                    // are listed in separate cases.
                    Func<IAsyncResult, List<int>> func3 = (Func<IAsyncResult, List<int>>)protocol.processFunc;
                    List<int> bonus = func3(protocol.ar);
                    callback(bonus);
                    break;

                case NewProtocol.Type.LoadOwnedItems:
                    Func<IAsyncResult, List<OwnedItemP>> func10 = (Func<IAsyncResult, List<OwnedItemP>>)protocol.processFunc;
                    List<OwnedItemP> ownedItems = func10(protocol.ar);
                    callback(ownedItems);
                    break;

                // Covers every type registered with Set<TBase>: LoadSession, SaveNewUser,
                // LoadUser, LoadAssetState, UpdateGameModeState, LoadEpisodeKey and SyncStage.
                default:
                    Func<IAsyncResult, TBase> func = (Func<IAsyncResult, TBase>)protocol.processFunc;
                    TBase result = func(protocol.ar);
                    callback(result);
                    break;
            }
			// Reached only after a successful End_ call and callback. This clears the inspect
			// flag, resets the bad-connection popup counter and returns the client for reuse.
			NewNetManager.Self.IsInspect = false;
			Puzzle.Popup.GamePopup.InternetBadConnectionPopup.mShowCount =0;
            mClients.Enqueue(protocol.client);
        } catch (RHException ex) {
			NewNetManager.Self.IsInspect = false;
            Debug.Log("RHException " + ex.Id);
            Debug.Log("RHException " + ex.ErrorCode);
			Debug.Log("RHException " + ex.ErrorMsg);
            Debug.Log("RHException " + ex.StackTrace);
            Debug.Log("RHException " + protocol.type);
			Puzzle.Popup.GamePopup.WaitResponsePopup.Close ();
            // This test is separate from the if/else chain below. A -1999 code therefore also
            // falls through to the final else branch after this popup is shown.
            if (ex.ErrorCode == -1999)
            {
                NewNetManager.Self.ShowNetErrorPopup(ex.ErrorMsg);
            }
            // Switches the game settings to the TEST server type and clears the header, which
            // drops queued requests. The caller gets null.
            if (ex.ErrorCode == -18888)
            {
                GameSettings.Inst.SetServerType(EnvironmentType.TEST);
                Header = null;
                callback(null);
            }
            else if (ex.ErrorCode == -10900)
            {
                // The last '-'-separated part of the message is read as the inspect time in
                // seconds. For example, "x-120" splits into ["x","120"] and sets InspectTime to
                // 120. A message with no '-' leaves InspectTime unchanged.
                string[] split = ex.ErrorMsg.Split('-');
                if(split.Length > 1)
                {
                    string sec = split[split.Length - 1];
                    int resultSec = 300;
                    int.TryParse(sec, out resultSec);
                    NewNetManager.Self.InspectTime = resultSec;
                }

				// Enters inspect state, clears both login-in-progress flags and the header, and
				// shows the inspect popup only when no user id is known yet.
				NewNetManager.Self.IsInspect = true;
                NewNetManager.Self.IsRealLoginSending = false;
                Header = null;
                
                if (NewUserData.UserID == 0)
                {
                    NewNetManager.Self.ShowInspectPopup();
                }

                NewNetManager.Self.IsLoginSending = false;
                // For BuyItemQuantity, BuyItem and RequestDailyBonusReward, the null callback is
                // handed to InternetBadConnectionPopup.Open instead of being called here. This
                // branch returns before the log call below.
                if (protocol.type == NewProtocol.Type.BuyItemQuantity || protocol.type == NewProtocol.Type.BuyItem || protocol.type == NewProtocol.Type.RequestDailyBonusReward)
                {
                    Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(()=>
                        {
                            callback(null);
                        }, false);    
                } else {
                    callback(null);
                }
                return;
            }
            else if (ex.ErrorCode == -10800 || ex.ErrorCode == -10801)
            {
                NewMatch3Global.ShowUpgradePopup(true, null);//앱 업그레이드 해주세요
            }
            else if (ex.ErrorCode == -10010)//다른 단말로 로그인 되었음.
            {
                callback(null);
                Header = null;
                NewNetManager.Self.IsLoginSending = false;
            }
            else {
                // In this final branch, BuyCrystaliMobile always gets null. Before a user id
                // exists, other requests only get a popup and no callback. After that, -9999 gets
                // null and any other code gets a popup without a callback.
                if (protocol.type == NewProtocol.Type.BuyCrystaliMobile)
                {
                    callback(null);
                } 
                else
                {
                    if(NewUserData.UserID == 0)
                    {
                        NewNetManager.Self.ShowNetErrorPopup(ex.ErrorMsg);
                    }
                    else
                    {
                        if (ex.ErrorCode == -9999)
                        {
                            callback(null);
                        } else 
                        {
                            NewNetManager.Self.ShowNetErrorPopup(ex.ErrorMsg);
                        }
                    }
                }
            }
            // Every RHException except the -10900 path, which returned earlier, is logged with
            // category code -30000.
            ExceptionHandler.Self.HandleLog(ex.ErrorMsg, ex.StackTrace, -30000,"RHException");
		} catch (Thrift.TApplicationException ex) {
			
			// Thrift application error. The waiting popup is closed and the caller always gets
			// null. A popup is shown only before a user id exists.
			Puzzle.Popup.GamePopup.WaitResponsePopup.Close ();
			Debug.Log(protocol.type);
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
			callback(null);
            if (NewUserData.UserID == 0)
            {
                NewNetManager.Self.ShowNetErrorPopup(ex.Message);
            }
           
            ExceptionHandler.Self.HandleLog(ex.Message, ex.StackTrace, -30001, "NetException");
            
		} catch (Exception ex) {
			
			// The callbacks run inside the try above. An exception thrown by a callback is
			// therefore caught here too, and that callback is then invoked again with null.
			Puzzle.Popup.GamePopup.WaitResponsePopup.Close ();
			Debug.Log(protocol.type);
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
            callback(null);
            if(NewUserData.UserID == 0)
            {
                NewNetManager.Self.ShowNetErrorPopup("Disconnect");
            }

            ExceptionHandler.Self.HandleLog(ex.Message, ex.StackTrace, -30001, "NetException");

        }
    }

    /// <summary>
    /// Async completion handler given to every Begin_ call. It does not call End_ here. It stores
    /// the IAsyncResult on the protocol so that ProcessProtocol can end it, and any service
    /// exception surfaces during Update.
    /// </summary>
    private void OnCallback(IAsyncResult ar) {
        NewProtocol protocol = ar.AsyncState as NewProtocol;
        if (protocol != null) {
            Debug.Log("Enqueue Protocol : " + protocol.type);
            protocol.ar = ar;
            mProtocols.Enqueue(protocol);
        } else {
            // A completion without a NewProtocol state is logged and dropped, so no callback runs
            // for it.
            Debug.LogError("OnCallback is Null!!");
        }
    }

    private Queue<RainbowHeroesService.Client> mClients = new Queue<RainbowHeroesService.Client>();

    /// <summary>
    /// Reuses a pooled client when one is available. Otherwise it builds a new client over binary
    /// protocol and a TUnityWwwClient transport. Pooled clients keep the URI they were built with,
    /// so a change of server URI affects only newly built clients.
    /// </summary>
    private RainbowHeroesService.Client GetClient() {
        if (mClients.Count == 0) {
            return new RainbowHeroesService.Client(new TBinaryProtocol(new TUnityWwwClient(GameSettings.Inst.GetServerUri())));
        }
        return mClients.Dequeue();
    }
    
    /// <summary>
    /// Sends at once without going through the queues. It still sets the outstanding flag, so
    /// queued actions wait until this reply has been processed.
    /// </summary>
    public void LoadServerDateTime(Action<object> callback) {
        RainbowHeroesService.Client client  = GetClient();
        NewProtocol protocol    = new NewProtocol();
        protocol.Set<int>(callback, client.End_loadServerDateTime, NewProtocol.Type.LoadServerDateTime, client);
        try {
			mIsWaitSendedCallback = true;
            client.Begin_loadServerDateTime(OnCallback, protocol, AssetBundleManager.mBuildNumber);
        } catch (Exception ex) {
            Debug.Log(ex.Message);
            mIsWaitSendedCallback = false;
			if (Puzzle.GameManager.Scene == Puzzle.GameManager.eScene.kLoading && NewUserData.UserID == 0)
            {
	            NewNetManager.Self.ShowNetErrorPopup("Dissconnect!");
            }
        }

    }

    /// <summary>
    /// Sends at once. No session header is needed, because this call is made before one exists. The
    /// account fields are packed into a JSON string.
    /// </summary>
    public void LoadSession(Action<object> callback, UserIdType userIdType, string accountID, string accountPW, int serverTime) {
        Debug.Log("========================>");
        Debug.Log("========================>LoadSession : " + accountID);
        Debug.Log("========================>");
        RainbowHeroesService.Client client = GetClient();

        JsonObjectCollection jsonParam = new JsonObjectCollection();
        jsonParam.Add(new JsonStringValue("user_id", accountID));
			
		// device_user_id is added only for the FACEBOOK id type. It is "0" when the stored social
		// id differs from accountID. Otherwise it is the stored UserID, so with SocialPlatformId
		// "0" and UserID 42 it is "42".
		if(userIdType == UserIdType.FACEBOOK)
		{
            if (NewUserData.SocialPlatformId == "0")
            {
                jsonParam.Add(new JsonStringValue("device_user_id", NewUserData.UserID.ToString()));
                
            }else if (NewUserData.SocialPlatformId != accountID) //다른 사용자일 경우
            {
                jsonParam.Add(new JsonStringValue("device_user_id", "0"));
            }else
			{
                jsonParam.Add(new JsonStringValue("device_user_id", NewUserData.UserID.ToString()));
			}
		}
        jsonParam.Add(new JsonStringValue("user_pw", accountPW));
        jsonParam.Add(new JsonStringValue("issued_at", serverTime.ToString()));

        NewProtocol protocol    = new NewProtocol();
        protocol.Set<TBase>(callback, client.End_loadSession, NewProtocol.Type.LoadSession, client);
        try {
			mIsWaitSendedCallback = true;
            client.Begin_loadSession(OnCallback, protocol, userIdType, jsonParam.ToString(), GameSettings.Inst.ServerType);
        } catch (Exception) {
            mIsWaitSendedCallback = false;
			if (Puzzle.GameManager.Scene == Puzzle.GameManager.eScene.kLoading && NewUserData.UserID == 0)
            {
			    NewNetManager.Self.ShowNetErrorPopup("Dissconnect!");
            }

        }

    }
    
    /// <summary>
    /// Sends at once with no header, passing the id type, the fixed platform type and the given id.
    /// Both catch branches clear the outstanding flag. Only the loading-scene, no-user case also
    /// shows a popup.
    /// </summary>
    public void SaveNewUser(Action<object> callback, UserIdType userIdType, string facebookID)
    {
        RainbowHeroesService.Client client = GetClient();
        NewProtocol protocol    = new NewProtocol();
        protocol.Set<TBase>(callback, client.End_saveNewUser, NewProtocol.Type.SaveNewUser, client);
        try
		{
			mIsWaitSendedCallback = true;

            client.Begin_saveNewUser(OnCallback, protocol, userIdType, GetPlatformType(), facebookID);
        }
        catch (Exception)
		{
			if (Puzzle.GameManager.Scene == Puzzle.GameManager.eScene.kLoading && NewUserData.UserID == 0)
			{
				mIsWaitSendedCallback = false;
				NewNetManager.Self.ShowNetErrorPopup("Dissconnect!");
			}
			else
			{
				mIsWaitSendedCallback = false;
			}
        }
    }
    
    /// <summary>
    /// Deferred like most requests. The closure reads Header when Update runs it, not when this
    /// method is called, so it picks up whatever header is current at that time.
    /// </summary>
    public void SaveFacebookConnectInfo(Action<object> callback, string fbId)
    {
        Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_saveFacebookConnectInfo, NewProtocol.Type.SaveFacebookConnectInfo, client);
			Header.MethodName = "Begin_saveFacebookConnectInfo";

			client.Begin_saveFacebookConnectInfo(OnCallback, protocol, this.Header, this.Header.Id, fbId);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.SaveFacebookConnectInfo));
	}
    
    /// <summary>
    /// Sends at once with a fresh HeaderP whose Id is -1 instead of the session header. It
    /// therefore works before login. That header bypasses the Header setter, so its AppVersion is
    /// not stamped.
    /// </summary>
    public void IsFacebookIdLinked(Action<object> callback, string fbId)
    {
        RainbowHeroesService.Client client = GetClient();
        NewProtocol protocol    = new NewProtocol();
        protocol.Set<sbyte>(callback, client.End_isFacebookIdLinked, NewProtocol.Type.IsFacebookIdLinked, client);
        try 
        {
            mIsWaitSendedCallback = true;
            HeaderP header = new HeaderP();
            header.Id = -1;
            client.Begin_isFacebookIdLinked(OnCallback, protocol, header, -1, fbId);
        } catch (Exception) {
            mIsWaitSendedCallback = false;
        }
    }

    /// <summary>
    /// Sends at once using the session header. MethodName is set outside the try, so calling this
    /// while Header is null throws to the caller.
    /// </summary>
    public void LoadUser(Action<object> callback) {
        Debug.Log("LoadUser");
        RainbowHeroesService.Client client = GetClient();
        NewProtocol protocol = new NewProtocol();
        protocol.Set<TBase>(callback, client.End_loadUser, NewProtocol.Type.LoadUser, client);
        Header.MethodName = "Begin_loadUser";
        try {
            mIsWaitSendedCallback = true;
            // Passes an empty string and the device's operating-system description along with the
            // header id.
            client.Begin_loadUser(OnCallback, protocol, this.Header, this.Header.Id, string.Empty, UnityEngine.SystemInfo.operatingSystem);
        } catch (Exception) {
            mIsWaitSendedCallback = false;
            Debug.Log("LoadUser Dissconnect!");
        }
    }
    
    /// <summary>
    /// The deferred pattern shared by the methods below. A client and protocol are made only when
    /// Update runs the closure. MethodName is set on the shared header just before the Begin_ call,
    /// and the reply is handled later by ProcessProtocol.
    /// </summary>
    public void LoadAssetState(Action<object> callback) {
        Debug.Log("LoadAssetState()\n");
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<TBase>(callback, client.End_loadAssetState, NewProtocol.Type.LoadAssetState, client);
			Header.MethodName = "Begin_loadAssetState";

			client.Begin_loadAssetState(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadAssetState));
    }

    public void LoadStageHistory(Action<object> callback) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<StageP>>(callback, client.End_loadStageHistory, NewProtocol.Type.LoadStageHistory, client);
			Header.MethodName = "Begin_loadStageHistory";

			client.Begin_loadStageHistory(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadStageHistory));
    }

    /// <summary>
    /// fbIds is captured by reference, so changes made to that list before Update runs the closure
    /// are included in the request.
    /// </summary>
    public void LoadFriends(Action<object> callback, List<string> fbIds) {
        Action action = ()=>{
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<FriendP>>(callback, client.End_loadFriends, NewProtocol.Type.LoadFriends, client);
			Header.MethodName = "Begin_loadFriends";

			client.Begin_loadFriends(OnCallback, protocol, this.Header, this.Header.Id, fbIds);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadFriends));
    }

    public void InviteFriend(Action<object> callback, List<string> fbIds) {
        Action action = ()=>{
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<int>>(callback, client.End_inviteFriends, NewProtocol.Type.InviteFriends, client);
			Header.MethodName = "Begin_inviteFriends";

			client.Begin_inviteFriends(OnCallback, protocol, this.Header, this.Header.Id, fbIds);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.InviteFriends));
    }

    public void InvitedFriends(Action<object> callback) {
        Action action = ()=>{
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<string>>(callback, client.End_loadInvitedFriends, NewProtocol.Type.InvitedFriends, client);
			Header.MethodName = "Begin_loadInvitedFriends";

			client.Begin_loadInvitedFriends(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.InvitedFriends));
    }

    public void LoadGiftHistory(Action<object> callback, GiftType giftType) {
        Action action = ()=>{
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<GiftP>>(callback, client.End_loadGiftHistory, NewProtocol.Type.LoadGiftHistory, client);
			Header.MethodName = "Begin_loadGiftHistory";

			client.Begin_loadGiftHistory(OnCallback, protocol, this.Header, this.Header.Id, giftType);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadGiftHistory));
    }
 
    public void UpdateRainbowState(Action<object> callback) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<RainbowStateP>(callback,client.End_updateRainbowState, NewProtocol.Type.UpdateRainbowState, client);
			Header.MethodName = "Begin_updateRainbowState";
			client.Begin_updateRainbowState(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateRainbowState));
    }

    /// <summary>
    /// worldStageNo is narrowed to short without a range check. Values above 32767 wrap, so 40000
    /// becomes -25536.
    /// </summary>
    public void LoadStageScoreHistory(Action<object> callback, List<int> friendsIds, int worldStageNo) {
        Action action = ()=>{


			RainbowHeroesService.Client client = GetClient();

			StageP stage = new StageP();
			stage.StageNo = (short)worldStageNo;
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<StageP>>(callback, client.End_loadStageScoreHistory, NewProtocol.Type.LoadStageScoreHistory, client);
			Header.MethodName = "Begin_loadStageScoreHistory";
			
			client.Begin_loadStageScoreHistory(OnCallback, protocol, this.Header, this.Header.Id, friendsIds, stage);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadStageScoreHistory));
    }

    /// <summary>
    /// The request code enum is sent as its underlying int value.
    /// </summary>
    public void LoadSocialRequestHistory(Action<object> callback, Puzzle.Global.eSocialReqeustCode requestCode) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<string>>(callback, client.End_loadSocialRequestHistory, NewProtocol.Type.LoadSocialRequestHistory, client);
			Header.MethodName = "Begin_loadSocialRequestHistory";

			client.Begin_loadSocialRequestHistory(OnCallback, protocol, this.Header, this.Header.Id, (int)requestCode);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadSocialRequestHistory));
    }

    /// <summary>
    /// The debug lines read three lists on gameModeStateP. If any of them is null, the closure
    /// throws inside Update and the request is never sent.
    /// </summary>
    public void UpdateGameModeState(Action<object> callback, GameModeStateP gameModeStateP) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<TBase>(callback, client.End_updateGameModeState, NewProtocol.Type.UpdateGameModeState, client);
			Header.MethodName = "Begin_updateGameModeState";

			Debug.Log("Begin_updateGameModeState Score : " + gameModeStateP.BombRemoveTiles.Count);
			Debug.Log("Begin_updateGameModeState Score : " +gameModeStateP.RemoveTiles.Count);
			Debug.Log("Begin_updateGameModeState Score : " +gameModeStateP.Heroes.Count);

			client.Begin_updateGameModeState(OnCallback, protocol, this.Header, this.Header.Id, gameModeStateP);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateGameModeState));
    }

    /// <summary>
    /// Sends the fixed platform type along with the product id. A -10900 error on this request
    /// routes its null callback through the bad-connection popup.
    /// </summary>
    public void BuyItem(Action<object> callback, int productId) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_buyItem, NewProtocol.Type.BuyItem, client);
			Header.MethodName = "Begin_buyItem";

			client.Begin_buyItem(OnCallback, protocol, this.Header, GetPlatformType(), this.Header.Id, productId);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.BuyItem));
    }

    public void BuyItemQuantity(Action<object> callback, int productId, int quantity) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_buyItemQuantity, NewProtocol.Type.BuyItemQuantity, client);
			Header.MethodName = "Begin_buyItemQuantity";

			client.Begin_buyItemQuantity(OnCallback, protocol, this.Header, GetPlatformType(), this.Header.Id, productId, quantity);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.BuyItemQuantity));
    }

    public void RequestOpenEpisode(Action<object> callback) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_requestOpenEpisode, NewProtocol.Type.RequestOpenEpisode, client);
			Header.MethodName = "Begin_requestOpenEpisode";

			client.Begin_requestOpenEpisode(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.RequestOpenEpisode));
    }
    
    /// <summary>
    /// Each flag is sent as an sbyte, with true as 1 and false as 0. For example, bgm true with efm
    /// false sends 1 and 0.
    /// </summary>
    public void UpdateUserSettings(Action<object> callback, bool bgm, bool efm, int languageId, bool playedIntro) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_updateUserSettings, NewProtocol.Type.UpdateUserSettings, client);
			Header.MethodName = "Begin_updateUserSettings";

			client.Begin_updateUserSettings(OnCallback, protocol, this.Header, this.Header.Id, languageId, (sbyte)(bgm ? 1 : 0), (sbyte)(efm ? 1 : 0), (sbyte)(playedIntro ? 1 : 0));
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateUserSettings));
    }

    public void UpdateSocialRequestHistory(Action<object> callback, int requestCode, short epIndex, List<string> socialPlatformIds, List<string> inviteTokens) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_updateSocialRequestHistory, NewProtocol.Type.UpdateSocialRequestHistory, client);
			Header.MethodName = "Begin_updateSocialRequestHistory";

			client.Begin_updateSocialRequestHistory(OnCallback, protocol, this.Header, this.Header.Id, requestCode, epIndex, socialPlatformIds, inviteTokens);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateSocialRequestHistory));
    }

    public void RequestSocialRequestReward(Action<object> callback, int senderID, int requestCode) {
        Action action = ()=>{
			Debug.Log("senderID : " + senderID);
			Debug.Log("requestCode : " + requestCode);

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<int>>(callback, client.End_requestSocialRequestReward, NewProtocol.Type.RequestSocialRequestReward, client);
			Header.MethodName = "Begin_requestSocialRequestReward";

			client.Begin_requestSocialRequestReward(OnCallback, protocol, this.Header, this.Header.Id, senderID, requestCode);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.RequestSocialRequestReward));
    }

    public void UpdateGiftHistory(Action<object> callback, int giftID) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_updateGiftHistory, NewProtocol.Type.UpdateGiftHistory, client);
			Header.MethodName = "Begin_updateGiftHistory";

			client.Begin_updateGiftHistory(OnCallback, protocol, this.Header, this.Header.Id, giftID);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateGiftHistory));
    }

    /// <summary>
    /// Passes the store receipt and signature strings through unchanged. In the final error branch,
    /// any RHException on this type always gives the caller null.
    /// </summary>
    public void BuyCrystaliMobile(Action<object> callback, int friendId, string productId, string transId, string receipt, string signature) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();

			protocol.Set<sbyte>(callback, client.End_buyCrystalMobile, NewProtocol.Type.BuyCrystaliMobile, client);
			Header.MethodName = "Begin_buyCrystalMobile";

			client.Begin_buyCrystalMobile(OnCallback, protocol, this.Header, GetPlatformType(), this.Header.Id, friendId, productId, transId, receipt, signature);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.BuyCrystaliMobile));
    }

	public void BuyCrystal(Action<object> callback, int iapId, int friendId)
	{
		Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_buyCrystal, NewProtocol.Type.BuyCrystal, client);
			Header.MethodName = "Begin_buyCrystal";
			
			client.Begin_buyCrystal(OnCallback, protocol, this.Header, this.Header.Id, iapId, friendId);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.BuyCrystal));
   }
	/// <summary>
	/// Registered with Set&lt;TBase&gt;, so ProcessProtocol's default case returns the result as a
	/// TBase.
	/// </summary>
	public void LoadEpisodeKey(Action<object> callback, short epIndex ) {
		
        Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<TBase>(callback, client.End_loadEpisodeKey, NewProtocol.Type.LoadEpisodeKey, client);
			Header.MethodName = "Begin_loadEpisodeKey";
			
			client.Begin_loadEpisodeKey(OnCallback, protocol, this.Header, this.Header.Id, epIndex);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadEpisodeKey));
    }
    
	public void UpdateReviewState(Action<object> callback ) {

        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_updateReviewState, NewProtocol.Type.UpdateReviewState, client);
			Header.MethodName = "Begin_updateReviewState";

			client.Begin_updateReviewState(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateReviewState));
    }

	public void UpdateLikeState(Action<object> callback ) {

        Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_updateLikeState, NewProtocol.Type.UpdateLikeState, client);
			Header.MethodName = "Begin_updateLikeState";
			
			client.Begin_updateLikeState(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.UpdateLikeState));
    }

	public void RequestDailyBonusReward(Action<object> callback ) {
        Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<int>>(callback, client.End_requestDailyBonusReward, NewProtocol.Type.RequestDailyBonusReward, client);
			Header.MethodName = "Begin_requestDailyBonusReward";
			
			client.Begin_requestDailyBonusReward(OnCallback, protocol, this.Header, this.Header.Id);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.RequestDailyBonusReward));
    }

    /// <summary>
    /// Unlike the other deferred calls, this one sends only the header and requestId, not
    /// Header.Id.
    /// </summary>
    public void CheckOrderHistoryByRequestId(Action<object> callback, string requestId) {
        Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_checkOrderHistoryByRequestId, NewProtocol.Type.CheckOrderHistoryByRequestId, client);
			Header.MethodName = "Begin_checkOrderHistoryByRequestId";

			client.Begin_checkOrderHistoryByRequestId(OnCallback, protocol, this.Header, requestId);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.CheckOrderHistoryByRequestId));

    }

	/// <summary>
	/// The two trailing arguments are always false and null in this call.
	/// </summary>
	public void LoadOwnedItems(Action<object> callback) {
		Action action = ()=>{

            RainbowHeroesService.Client client = GetClient();
            NewProtocol protocol    = new NewProtocol();
            protocol.Set<List<OwnedItemP>>(callback, client.End_loadOwnedItems, NewProtocol.Type.LoadOwnedItems, client);
            Header.MethodName = "Begin_loadOwnedItems";

            client.Begin_loadOwnedItems(OnCallback, protocol, this.Header, this.Header.Id, false, null);
        };
        mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LoadOwnedItems));
	}

    /// <summary>
    /// The reply is a List&lt;int&gt;, handled in the same case as the other reward requests.
    /// </summary>
    public void RequestMaxLevelReward(Action<object> callback, short starCount)
	{
		Action action = ()=>{

			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<List<int>>(callback, client.End_requestMaxLevelReward, NewProtocol.Type.RequestMaxLevelReward, client);
			Header.MethodName = "Begin_requestMaxLevelReward";

            client.Begin_requestMaxLevelReward(OnCallback, protocol, this.Header, this.Header.Id, starCount);
        };
        mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.RequestMaxLevelReward));
    }

	/// <summary>
	/// dataP.StageStep is sent separately as well as inside dataP. A null dataP throws when Update
	/// runs the closure.
	/// </summary>
	public void SyncStage(Action<object> callback, SyncDataP dataP)
	{
		Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<TBase>(callback, client.End_synchronizeUserData, NewProtocol.Type.SyncStage, client);
			Header.MethodName = "Begin_synchronizeUserData";
			
			client.Begin_synchronizeUserData(OnCallback, protocol, this.Header, this.Header.Id, dataP, dataP.StageStep);
		};
		mWaitSendActions2.Enqueue(new  WaitSendAction(action, NewProtocol.Type.SyncStage));
	}

	/// <summary>
	/// Sends the operating-system description and NewUserData.Country as read when the closure
	/// runs.
	/// </summary>
	public void LogActiveUser(Action<object> callback)
	{
		Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_logActiveUserCountry, NewProtocol.Type.LogActiveUser, client);
			Header.MethodName = "Begin_logActiveUserCountry";

			client.Begin_logActiveUserCountry(OnCallback, protocol, this.Header, this.Header.Id, SystemInfo.operatingSystem, NewUserData.Country);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.LogActiveUser));
	}

	/// <summary>
	/// The token string is passed unchanged, and the reply is a single sbyte status.
	/// </summary>
	public void SaveDeviceToken(Action<object> callback, string token)
	{
		Action action = ()=>{
			
			RainbowHeroesService.Client client = GetClient();
			NewProtocol protocol    = new NewProtocol();
			protocol.Set<sbyte>(callback, client.End_saveDeviceToken, NewProtocol.Type.SaveDeviceToken, client);
			Header.MethodName = "Begin_saveDeviceToken";
			
			client.Begin_saveDeviceToken(OnCallback, protocol, this.Header, this.Header.Id, token);
		};
		mWaitSendActions2.Enqueue(new WaitSendAction(action, NewProtocol.Type.SaveDeviceToken));
	}

}
