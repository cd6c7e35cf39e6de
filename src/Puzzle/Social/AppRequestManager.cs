/*
 * Keeps the player's inbox of received social requests and gifts, and sends new app requests to
 * friends through the Facebook SDK. Receiving starts at RequestMyAppRequest, which loads the
 * server gift history. OnGiftHistory rebuilds the shared inbox from unclaimed gifts and, when a
 * Facebook session exists, fetches app requests. CreateAppReqeustList turns the flattened reply
 * into RequestNode entries, and entries older than the daily-gift cool time are deleted.
 * AcceptRequest claims one entry, while sending runs SendRequest, then AppRequest, OnRequestSend
 * and SendRequestToServer, with recipients, code and callbacks held in static fields that
 * AppRequest snapshots before the SDK call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using com.eldaza.ph.gen;

using Puzzle.Global;
using Puzzle.Language;

namespace Puzzle.Social
{
    /// <summary>
    /// All members are static, so the class holds one shared set of inbox and send state for as
    /// long as the app domain lives.
    /// </summary>
    public class AppRequestManager
    {
        public const string kGiftIap = "gift_iap";
        static Dictionary<string, int> tm;

        /// <summary>
        /// Inbox shown in the message center: GiftCrystal entries from the server gift history come
        /// first, then RequestNode entries from Facebook. OnGiftHistory clears it on every call.
        /// </summary>
        static List<IReceptionMessage> request_list_ = new List<IReceptionMessage>();

        /// <summary>
        /// RequestMyAppRequest resets both flags. OpenMessageCenterPopup refreshes the list only
        /// once both are true. The app-request flag is set at the end of the Facebook callbacks.
        /// </summary>
        static bool is_recved_callback_app_request_ = false;
        static bool is_recved_callback_gift_history_ = false;

        /// <summary>
        /// Set by RequestMyAppRequest. In auto mode the center opens only when the inbox is
        /// non-empty; otherwise open_popup_ alone decides.
        /// </summary>
        static bool open_popup_ = false;
        static bool is_auto_poup_ = false; 

        /// <summary>
        /// Recipients of the pending send, split into game friends by game id and non-players by
        /// Facebook id. Each SendRequest replaces both, and the AppRequest callback restores them
        /// from a snapshot.
        /// </summary>
        static List<int> send_to_game_friends_ = new List<int>();
        static List<string> send_to_invite_friends_ = new List<string>();
        static eSocialReqeustCode request_code_ = eSocialReqeustCode.kGiftRainbowForDaily;

        static GameObject target_ = null;

        /// <summary>
        /// The completion callback is handed to the server history update. The cancel callback runs
        /// when the dialog reply has an error or a cancel marker.
        /// </summary>
        static System.Action callback_ = null;
        static System.Action cancel_callback_ = null;

        /// <summary>
        /// Parsed Facebook app requests. CreateAppReqeustList rebuilds the list on every fetch, and
        /// entries older than the cool-time cutoff are pruned.
        /// </summary>
        static List<RequestNode> fb_app_request_ = new List<RequestNode>();

        public static List<IReceptionMessage> RecvRequests
        {
            get { return request_list_; }
            private set { request_list_ = value; }
        }

        /// <summary>
        /// Only starts the server load of received gifts. Nothing here waits for the result, and
        /// the inbox is rebuilt only when OnGiftHistory receives the list.
        /// </summary>
        public static void GetRequests()
        {
            NewNetManager.Self.LoadGiftHistory(GiftType.RECEIVE);
        }
        public static void OnGiftHistory(List<GiftP> gift_history)
        {
            // Clearing first means every call rebuilds the inbox from scratch. A null history
            // leaves it empty before any Facebook entries are appended.
            RecvRequests.Clear();

            if (gift_history != null)
            {
                for (var i = 0; i < gift_history.Count; ++i)
                {
                    var from_tracker = gift_history[i];
                    // Only entries whose IsReceive is 0 are kept. With three entries, one of them
                    // having IsReceive 1, two GiftCrystal items are added.
                    if (from_tracker.IsReceive == 0)
                    {
                        GiftCrystal gift = new GiftCrystal();

                        gift.amount_ = from_tracker.Amount;
                        gift.sender_id_ = from_tracker.SenderId;
                        gift.gift_id_ = from_tracker.GiftId;
                        gift._rewardId = from_tracker.RewardId;
                        gift._productId = from_tracker.ProductId;
                        gift._scriptId = from_tracker.ScriptId;

                        RecvRequests.Add(gift);
                    }
                }
            }

            // Without a Facebook session the inbox is complete here, so the waiting popup is
            // closed and the center refreshed at once. With a session, OnGetRequests refreshes the
            // center and HUD once the Graph reply arrives.
            if (!FB.IsLoggedIn)
            {
                Puzzle.Popup.GamePopup.WaitResponsePopup.Close();

                if (NewMessageCenter.Self != null)
                {
                    NewMessageCenter.Self.UpdateList(RecvRequests);
                }
            }
            else
            {
                FBManager.RequestApi(eGraphApiQueryType.kRecvAppRequests, OnGetRequests, string.Empty);
            }

            // Runs on both paths, so the HUD badge may first show only the gift count.
            // OnGetRequests updates it again after Facebook entries are appended.
            GameManager.Inst.StartCoroutine(SetMessageCenter());
        }

        /// <summary>
        /// Polls once per frame until the UI manager and its HUD exist, pushes the inbox count a
        /// single time and ends. It has no timeout and keeps polling while the HUD is absent.
        /// </summary>
        static IEnumerator SetMessageCenter()
        {
            while (true)
            {
                if (Puzzle.UI.UiManager.Inst == null
                 || Puzzle.UI.UiManager.Inst.hud_ == null)
                {
                    yield return null;
                    continue;
                }
                
                Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(RecvRequests.Count);
                break;
            }
        }


        /// <summary>
        /// Graph callback for received app requests. On success it rebuilds fb_app_request_,
        /// deletes stale requests on Facebook and appends fresh ones after the gifts. On error it
        /// shows the connection popup and returns before the received flag is set, so OnRequestRecv
        /// does not run. A null result skips parsing but still marks the callback as received.
        /// </summary>
        static void OnGetRequests(FBResult result)
        {
            if (result != null)
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    Debug.Log(result.Text);
                    // decode_list_ is a shared FBManager buffer that each parse clears and
                    // refills. It is consumed immediately below, before any other parse can
                    // overwrite it.
                    FBManager.decode_list_.Clear();
                    var dic = Json.Deserialize(result.Text) as Dictionary<string, object>;

                    foreach (var item in dic)
                    {
                        FBManager.DecodeFBResult(item.Value, 0, item.Key, 4);
                    }

                    CreateAppReqeustList(FBManager.decode_list_);


                    var app_req = Puzzle.Model.GameData.TableData.GetRequestInfo(eSocialReqeustCode.kGiftRainbowForDaily);
                    var now = System.DateTime.Now;
                    // The cutoff is now minus the daily gift's cool time in seconds. With a cool
                    // time of 3600 and now at 12:00, the cutoff is 11:00: a request created at
                    // 10:30 is deleted and one created at 11:15 is kept.
                    var fr_time = now.Subtract(System.TimeSpan.FromSeconds(app_req.is_cool_time_));

                    List<RequestNode> del_list = new List<RequestNode>();
                    for (int i = 0; i < fb_app_request_.Count; ++i)
                    {
                        var item = fb_app_request_[i];
                        // DateTime.Parse throws FormatException on text it cannot read, which ends
                        // the callback before the received flag is set.
                        var creat_time = System.DateTime.Parse(item.created_time_);

                        // Stale entries are collected first and removed after the loop, because
                        // removing from fb_app_request_ while indexing through it would skip the
                        // item after each removal.
                        if (fr_time > creat_time)
                        {
                            del_list.Add(item);
                        }
                        else
                        {
                            RecvRequests.Add(item);
                        }
                    }

                    for (int i = 0; i < del_list.Count; ++i)
                    {
                        var del_item = del_list[i];
                        // The delete has no callback. The local copy is removed on the next line
                        // whatever the outcome.
                        FB.API(del_item.id_, HttpMethod.DELETE);
                        fb_app_request_.Remove(del_item);
                        Debug.Log(del_item.ToString());
                    }


                    del_list.Clear();

                    if (NewMessageCenter.Self != null)
                    {
                        NewMessageCenter.Self.UpdateList(RecvRequests);
                    }


                    if (Puzzle.UI.UiManager.Inst != null
                     && Puzzle.UI.UiManager.Inst.hud_ != null)
                    {
                        Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(RecvRequests.Count);
                    }
                }
                else
                {
                    Debug.Log(result.Error);

                    Puzzle.UI.UiManager.Inst.popup_.CloseAll();
                    Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);
                    ExceptionHandler.Self.HandleLog(result.Error, string.Empty, -40000, "OnInvitableFirends");
                    return;
                }
            }

            // Reached after success or a null result. It marks the Facebook data as received, then
            // applies the popup rules.
            is_recved_callback_app_request_ = true;
            OnRequestRecv();
        }


        // 내 리퀘스트 정보를 리퀘스트 받아서 리퀘스트
        public static void RequestMyAppRequest(bool open_popup, bool is_auto_popup)
        {
            // Stores the popup choices and resets both received flags, so that a popup waits for
            // this round's callbacks. Then it starts the load chain.
            Debug.Log(string.Format("open_popup:{0}, is_auto_popup:{1}", open_popup, is_auto_popup));

            open_popup_ = open_popup;
            is_auto_poup_ = is_auto_popup;

            is_recved_callback_app_request_ = false;
            is_recved_callback_gift_history_ = false;
            
            GetRequests();
        }

        /// <summary>
        /// Counts every inbox entry, gifts and Facebook requests alike.
        /// </summary>
        public static int GetMyAppRequestCount()
        {
            return request_list_.Count;
        }


        /// <summary>
        /// MergeMyRequestMsg has an empty body, so the inbox stays exactly as the callbacks built
        /// it.
        /// </summary>
        static void OnRequestRecv()
        {
            MergeMyRequestMsg();

            if (Puzzle.UI.UiManager.Inst.hud_ != null)
            {
                Puzzle.UI.UiManager.Inst.hud_.UpdateMessageCenter(GetMyAppRequestCount());
            }

            // In auto mode an inbox of 0 opens nothing, even if open_popup_ is true. In manual
            // mode, open_popup_ set to true opens even an empty center.
            if (is_auto_poup_)
            {
                if (GetMyAppRequestCount() > 0)
                {
                    OpenMessageCenterPopup();
                }
            }
            else
            {
                if (open_popup_)
                {
                    OpenMessageCenterPopup();
                }
            }
        }

        /// <summary>
        /// Same parse, cutoff and delete steps as OnGetRequests, but fresh requests stay only in
        /// fb_app_request_. Nothing is added to the inbox, and no UI refresh happens before
        /// OnRequestRecv.
        /// </summary>
        static void OnRequestRecv(FBResult result)
        {
            if (result != null)
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    Debug.Log(result.Text);
                    var dic = Json.Deserialize(result.Text) as Dictionary<string, object>;

                    FBManager.decode_list_.Clear();

                    foreach (var item in dic)
                    {
                        FBManager.DecodeFBResult(item.Value, 0, item.Key, 4);
                    }

                    CreateAppReqeustList(FBManager.decode_list_);

                    var app_req = Puzzle.Model.GameData.TableData.GetRequestInfo(eSocialReqeustCode.kGiftRainbowForDaily);
                    var now = System.DateTime.Now;
                    var fr_time = now.Subtract(System.TimeSpan.FromSeconds(app_req.is_cool_time_));

                    List<RequestNode> del_list = new List<RequestNode>();
                    foreach(var item in fb_app_request_)
                    {
                        var creat_time = System.DateTime.Parse(item.created_time_);

                        if (fr_time > creat_time)
                        {
                        del_list.Add(item);
                        }
                    }

                    for (int i = 0; i < del_list.Count; ++i)
                    {
                        var del_item = del_list[i];
                        FB.API(del_item.id_, HttpMethod.DELETE);
                        fb_app_request_.Remove(del_item);
                        Debug.Log(del_item.ToString());
                    }

                    del_list.Clear();
                }
                else
                {
                    Debug.Log(result.Error);

                    Puzzle.UI.UiManager.Inst.popup_.CloseAll();
                    Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);
                    ExceptionHandler.Self.HandleLog(result.Error, string.Empty, -40000, "OnInvitableFirends");
                    return;
                }
            }

            is_recved_callback_app_request_ = true;
            OnRequestRecv();
        }

        static void MergeMyRequestMsg()
        {
        }

        /// <summary>
        /// Refreshes the existing message center list only when both received flags are true;
        /// otherwise it does nothing.
        /// </summary>
        static void OpenMessageCenterPopup()
        {
            if (is_recved_callback_app_request_ && is_recved_callback_gift_history_)
            {
                NewMessageCenter.Self.UpdateList(RecvRequests);
            }
        }


        /// <summary>
        /// Replaces the inbox with ten RequestNode items with ids "1" to "10" and senders
        /// dummyFriend_1 to dummyFriend_10. data_ cycles through the first three enum values by i %
        /// 3, so i = 4 gives value 1.
        /// </summary>
        static void CreateDummyRecvRequest()
        {
            RecvRequests.Clear();

            for (int i = 0; i < 10; ++i)
            {
                RequestNode item = new RequestNode();

                item.id_ = (i + 1).ToString();
                item.created_time_ = "test time";
                item.data_ = ((eSocialReqeustCode)(i%3)).ToString();
                item.in_game_msg_ = Social.SocialUtils.GetInGameAppRequestRecvMsg(item.data_);
                item.from_.name_ = "dummyFriend_" + (i+1);

                RecvRequests.Add(item);
            }
        }



        //
        // Request Response
        //
        public static void AcceptRequest(IReceptionMessage request, List<int> sendedList)
        {
            // A RequestNode pays out through the server and may trigger a return request; anything
            // else is treated as a GiftCrystal and credited locally. The Facebook request is
            // deleted and the local reward applied even when the sender's game id or the code is
            // zero.
            if (request is RequestNode)
            {
                var recv_reqeust = request as RequestNode;
                var request_code = Social.SocialUtils.GetReqeustCodeForAppRequestData(recv_reqeust.data_);

                // A zero game id means no known game friend has the sender's Facebook id. A zero
                // game id or a zero code skips both the server reward and the return request.
                var game_id = NewFriends.FindFriendGameIdForFbId(recv_reqeust.from_.id_);

                Debug.Log(string.Format("request code:{0}, friend id:{1}", request_code, game_id));

                if (game_id != 0 && request_code != 0)
                {
                    NewNetManager.Self.RequestSocialRequestReward(game_id, (int)request_code);

                    var app_reqeust = Puzzle.Model.GameData.TableData.GetRequestInfo(request_code);
                    string fbID = FBManager.GetFBId(game_id);
                    Debug.Log("AcceptRequest fbID:" + fbID + "\n");
                    // sendedList belongs to the caller, so reusing one list over a batch of
                    // accepts sends at most one return request per friend. For example, three
                    // requests from friend 7 add 7 once and send one return request. Friends for
                    // whom NewRequestToFriendPopup reports history are skipped as well.
                    if (app_reqeust.return_request_ != 0
                    && !sendedList.Contains(game_id)
                    && !NewRequestToFriendPopup.IsContainHistory(fbID))
                    {   
                        sendedList.Add(game_id);
                        // Goes through the single-friend SendRequest, which overwrites the static
                        // send state. Sends already in flight keep their own snapshot taken in
                        // AppRequest.
                        SendRequest(null, (eSocialReqeustCode)(app_reqeust.return_request_), game_id);
                    }
                }
                    
                FB.API(recv_reqeust.id_, HttpMethod.DELETE, OnRequestDelete);
                // The local reward depends on the request code, so only the daily gift code
                // changes resources here.
                UpdateForReqeustReward(request_code);
            }
            else
            {
                // The reward comes from the table by reward id. A missing reward adds nothing, yet
                // the gift is still marked in the server history.
                var gift_crystal = request as GiftCrystal;
                var reward = Puzzle.Model.GameData.TableData.GetReward(gift_crystal._rewardId);

                if (reward != null)
                {
                    NewUserData.Rainbow += reward.rainbow_;
                    NewUserData.Crystal += reward.crystal_;
                }

                NewNetManager.Self.UpdateGiftHistory(gift_crystal.gift_id_);
            }
        }

        /// <summary>
        /// Only the daily gift code adds one rainbow and refreshes the HUD's resource display;
        /// other codes change nothing here.
        /// </summary>
        static void UpdateForReqeustReward(eSocialReqeustCode request_code)
        {
            if (request_code == eSocialReqeustCode.kGiftRainbowForDaily)
            {
                NewUserData.IncreaseRainbow(1);
                Puzzle.UI.UiManager.Inst.hud_.UpdateUserResources();
            }
        }

        /// <summary>
        /// Handles errors like the fetch callbacks: all popups closed, the connection popup opened
        /// and the error logged. Success only logs.
        /// </summary>
        static void OnRequestDelete(FBResult result)
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("delete ok\n");
            }
            else
            {
                Puzzle.UI.UiManager.Inst.popup_.CloseAll();
                Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);
                ExceptionHandler.Self.HandleLog(result.Error, string.Empty, -40000, "OnInvitableFirends");
            }
        }


        //
        // Request Send
        //
        public static void SendRequest(GameObject target, eSocialReqeustCode request_code, int gameID)
        {
            // Single-friend send with no callbacks. NewFriends.GetFriend turns the game id into a
            // Facebook id. If the friend is not found, the recipient array is empty but AppRequest
            // is still called.
            List<int> gameIDs = new List<int>();
            gameIDs.Add(gameID);

            send_to_game_friends_.Clear();
            // Clear empties the previous list object before the field is repointed. AppRequest
            // works from a copy, so sends already in flight are unaffected.
            send_to_game_friends_ = gameIDs;

            send_to_invite_friends_.Clear();

            request_code_ = request_code;
            target_ = target;

            callback_ = null;
            cancel_callback_ = null;

            List<string> fb_friends = new List<string>();

            foreach (var item in send_to_game_friends_)
            {
                NewFriends.Friend friend = NewFriends.GetFriend(item);

                if (friend != null)
                {
                    fb_friends.Add(friend.FbId);
                }
            }

            AppRequest(request_code, fb_friends.ToArray());
        }


        /// <summary>
        /// Multi-friend send. Each Facebook id is matched against all game friends: matches go to
        /// send_to_game_friends_, and the rest become invite recipients. The request itself goes to
        /// every id. For example, ids A and B, where only A belongs to game friend 7, give game
        /// friends [7], invites [B] and recipients [A, B]. A repeated id adds its game id twice.
        /// </summary>
        public static void SendRequest(GameObject target, eSocialReqeustCode request_code, List<string> fb_friends,
            System.Action endCallback, System.Action cancel_callback)
        {
            Debug.Log(request_code);

            List<int> gameIDs = new List<int>();
            List<string> fbIDs = new List<string>();

            foreach(var item in fb_friends)
            {
                foreach(var item2 in NewFriends.GameFriends)
                {
                    if (item2.Value.FbId == item)
                    {
                        gameIDs.Add(item2.Value.GameId);
                        fbIDs.Add(item);
                    }
                }
            }

            send_to_game_friends_.Clear();
            send_to_game_friends_ = gameIDs;

            send_to_invite_friends_.Clear();

            foreach (var item in fb_friends)
            {
                if (fbIDs.Contains(item) == false)
                {
                    send_to_invite_friends_.Add(item);
                }
            }

            request_code_ = request_code;
            target_ = target;

            callback_ = endCallback;
            cancel_callback_ = cancel_callback;


            AppRequest(request_code, fb_friends.ToArray());
        }


        /// <summary>
        /// Public and callable directly; it uses whatever send state is stored at the time. When
        /// the code has no table entry it returns early, so neither the completion nor the cancel
        /// callback runs.
        /// </summary>
        public static void AppRequest(eSocialReqeustCode request_code, string[] to)
        {
            var app_request = Puzzle.Model.GameData.TableData.GetRequestInfo(request_code);

            if (app_request == null)
            {
                return;
            }

            // Analytics only. The event value is the recipient count, and codes not listed log no
            // event.
            switch (request_code)
            {
                case eSocialReqeustCode.kGiftRainbowForDaily:
                    UniversalAnalytics.LogEvent("리퀘스트 발송", "레인보우 선물", string.Empty, to.Length);
                    
                    break;

                case eSocialReqeustCode.kInvite:
                    UniversalAnalytics.LogEvent("리퀘스트 발송", "친구초대", string.Empty, to.Length);
                
                    break;

                case eSocialReqeustCode.kRequestGateKey:
                    UniversalAnalytics.LogEvent("리퀘스트 발송", "열쇠 요청", string.Empty, to.Length);
                    break;

                case eSocialReqeustCode.kRequestRainbow:
                    UniversalAnalytics.LogEvent("리퀘스트 발송", "레인보우 요청", string.Empty, to.Length);
                   
                    break;

                default:
                    break;
            }

            if (request_code == eSocialReqeustCode.kGiftRainbowForDaily)
            {
                UniversalAnalytics.LogScreenView("리퀘스트 - 무료 선물");
            }
            else if (request_code == eSocialReqeustCode.kInvite)
            {
                UniversalAnalytics.LogScreenView("리퀘스트 - 친구 초대");
            }
            

            var msg = Puzzle.Model.GameData.TableData.GetScript(app_request.fb_message_sid_, Language.Language.Inst.Type);
            // The daily gift is sent with the Send action; every other code uses AskFor.
            var action_type = (request_code == eSocialReqeustCode.kGiftRainbowForDaily) ? OGActionType.Send : OGActionType.AskFor;

            var object_id = GetRequestObjectId(GameSettings.Inst.ServerType, app_request);

            // The payload is the code's enum name. On receipt, AcceptRequest passes data_ to
            // SocialUtils to get a code back.
            var data = request_code.ToString();
            var title = Puzzle.Model.GameData.TableData.GetScript(app_request.fb_title_sid_, Language.Language.Inst.Type);

            string log = string.Format("msg:{0}, actionType:{1}, object_id:{2}, data:{3}, title:{4} , to: {5}", msg, action_type, object_id, data, title, to.Length);
            Debug.Log(log);

            // Copies are taken before the SDK call, and the callback writes them back.
            // OnRequestSend and SendRequestToServer then see this send's recipients and callbacks,
            // even if another SendRequest changed the static fields meanwhile.
            var game_friends = new List<int>(send_to_game_friends_);
            var invite_friends = new List<string>(send_to_invite_friends_);
            var sent_code = request_code_;
            var end_callback = callback_;
            var cancel_callback = cancel_callback_;

            FB.AppRequest(msg, action_type, object_id, to, data, title, result =>
            {
                send_to_game_friends_ = game_friends;
                send_to_invite_friends_ = invite_friends;
                request_code_ = sent_code;
                callback_ = end_callback;
                cancel_callback_ = cancel_callback;
                OnRequestSend(result);
            });
        }

        /// <returns>The request object id.</returns>
        /// <param name="server_type">Server type.</param>
        /// <param name="request_info">Request info.</param>
        static string GetRequestObjectId(EnvironmentType server_type, ModelRequest_Data.Data request_info)
        {
            // DEV and LIVE use their own ids, TEST uses guest_object_id_, and QA and any other
            // environment use test_object_id_.
            switch (server_type)
            {
                case EnvironmentType.DEV:
                    return request_info.dev_object_id_;
                case EnvironmentType.TEST:
                    return request_info.guest_object_id_;
                case EnvironmentType.LIVE:
                    return request_info.live_object_id_;
                case EnvironmentType.QA:
                    return request_info.test_object_id_;
                default:
                    return request_info.test_object_id_;
            }
        }

        /// <summary>
        /// A transport error runs the cancel callback. A cancel marker in the reply returns here
        /// after IsSuccess has already run that callback. Only a clean reply is recorded on the
        /// server, which receives callback_.
        /// </summary>
        static void OnRequestSend(FBResult result)
        {
            bool isSuccess = false;

            if (string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("OnRequestSend Text : " + result.Text);
                isSuccess = IsSuccess(result.Text);

                if (!isSuccess)
                    return;

                SendRequestToServer();
            }
            else
            {
                if(cancel_callback_ != null)
                    cancel_callback_.Invoke();
            }
        }

        /// <summary>
        /// Flattens the dialog reply and scans every entry. The first entry that IsCancel matches
        /// runs the cancel callback and returns false; a reply with no match counts as success. It
        /// reuses FBManager.decode_list_ and overwrites any earlier parse.
        /// </summary>
        static bool IsSuccess(string text)
        {
            FBManager.decode_list_.Clear();
            var dic = Json.Deserialize(text) as Dictionary<string, object>;

            foreach (var item in dic)
            {
                FBManager.DecodeFBResult(item.Value, 0, item.Key, 4);
            }

            for (int i = 0; i < FBManager.decode_list_.Count; ++i)
            {
                if(IsCancel(FBManager.decode_list_[i]))
                {
                    if (cancel_callback_ != null)
                        cancel_callback_.Invoke();

                    return false;
                }
            }

            return true;
        }

        public static bool IsCancel(FBManager.DecodeData data)
        {
            // Matches any key "error", key "error_code" with value "4201", or key "cancelled" with
            // value "True". The comparisons are ordinal string checks, so a lowercase "true" does
            // not match.
            if (data.key_ == "error" || 
                (data.key_ == "error_code" && data.value_ == "4201") || 
                (data.key_ == "cancelled" && (data.value_ == "True" || (data.key_ == "error" && data.value_ != string.Empty))))
            {
                return true;
            }

            return false;
        }

        static void SendRequestToServer()
        {
            // The episode sent is the last episode index plus one, so index 4 sends 5. The cast to
            // short wraps values above 32767 in an unchecked context. Game friends are sent as
            // Facebook ids through GetFBID.
            NewNetManager.Self.UpdateSocialRequestHistory((int)request_code_, (short)(NewUserData.GetLastEpisodeIndex() + 1), GetFBID(send_to_game_friends_), send_to_invite_friends_, callback_);
        }

        /// <summary>
        /// Game ids with no Facebook id are skipped, so two ids where one is unknown yield a
        /// one-element list.
        /// </summary>
        static List<string> GetFBID(List<int> gameID)
        {
            List<string> ids = new List<string>();

            for (int i = 0; i < gameID.Count; ++i)
            {
                var fb_id = FBManager.GetFBId(gameID[i]);
                if(fb_id != null)
                    ids.Add(fb_id);
            }

            return ids;
        }


        /// <summary>
        /// Clears every parsed request, so a malformed reply leaves fb_app_request_ empty rather
        /// than partly filled. Then it logs the key and value where parsing stopped.
        /// </summary>
        static void SendLogError(FBManager.DecodeData data)
        {
            fb_app_request_.Clear();
            ExceptionHandler.Self.HandleLog(string.Format("CreateAppReqeustList => Key{0}, Value{1}", data.key_, data.value_), string.Empty, LogType.Error);
        }

        /// <summary>
        /// Walks the flattened list in order. Entries at depth 3 act as field names, and the value
        /// entries after them are consumed by stepping i forward; the loop's own increment then
        /// moves past the last one read. "application" opens a new node and "id" closes it by
        /// advancing index, so each request must list application first and id last.
        /// </summary>
        static void CreateAppReqeustList(List<FBManager.DecodeData> decode_data)
        {
            fb_app_request_.Clear();
            int index = 0;

            for (int i = 0; i < decode_data.Count; ++i)
            {
                // Entries at other depths are skipped unless a case below has already consumed
                // them as values.
                if (decode_data[i].depth_ == 3)
                {
                    switch (decode_data[i].key_)
                    {
                        case "application":
                            fb_app_request_.Add(new RequestNode());
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            // Assumes the three entries after "application" are its name,
                            // namespace and id, in that order. A list that ends early throws
                            // ArgumentOutOfRangeException.
                            i++; // name
                            fb_app_request_[index].application_.name_ = decode_data[i].value_;
                            i++; // namespace
                            fb_app_request_[index].application_.namespace_ = decode_data[i].value_;
                            i++; // id
                            fb_app_request_[index].application_.id_ = decode_data[i].value_;

                            break;

                        case "created_time":
                            i++;
                            // The guard fires when a field appears while no node is open for the
                            // current index. For example, after one complete request, index is 1
                            // and Count is 1, so a "created_time" before the next "application"
                            // logs an error and stops parsing with the list cleared.
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            fb_app_request_[index].created_time_ = decode_data[i].value_;
                            break;

                        case "data":
                            i++;
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            fb_app_request_[index].data_ = decode_data[i].value_;
                            fb_app_request_[index].in_game_msg_ = Social.SocialUtils.GetInGameAppRequestRecvMsg(fb_app_request_[index].data_);
                            break;

                        case "from":
                            // "from" expects name then id, while "to" below expects id then name.
                            i++; // name
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            fb_app_request_[index].from_.name_ = decode_data[i].value_;
                            i++; // id
                            fb_app_request_[index].from_.id_ = decode_data[i].value_;
                            break;

                        case "message":
                            i++;
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            fb_app_request_[index].message_ = decode_data[i].value_;
                            break;

                        case "to":
                            i++; // id
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            fb_app_request_[index].to_.id_ = decode_data[i].value_;
                            i++; // name
                            fb_app_request_[index].to_.name_ = decode_data[i].value_;
                            break;

                        case "id":
                            i++;
                            if (fb_app_request_.Count <= index)
                            {
                                SendLogError(decode_data[i]);
                                return;
                            }
                            fb_app_request_[index].id_ = decode_data[i].value_;
                            // index advances only here. A request without "id" leaves fields that
                            // come after the next "application" still written into the earlier
                            // node.
                            ++index;
                            break;
                    }
                }
            }
        }
    }
}
