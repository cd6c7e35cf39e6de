/*
 * Keeps a stack of open popups on one shared PopupManager object and draws a dimming background,
 * with a collider of the same size, behind them. Open builds the popup for an ePopup type, pushes
 * it and increments last_pop_idx_, while Close, CloseAll and ImmediatelyCloseAll pop, release or
 * fade popups and reset the counters and the background. Callers reach the component through
 * Instance or Create, which find or create the named game object and wire the background
 * references only when the component is first added. The top popup is read at index last_pop_idx_
 * - 1, so that counter must stay equal to the stack count after every push and pop. Button
 * messages from a popup close it only when it is the topmost one.
 */
using UnityEngine;
using System.Collections.Generic;
using MatchThree;
using Puzzle.Popup.GamePopup;
using MatchThree.Monsters;
using Puzzle;

namespace Puzzle.Popup
{
    /**
     * @brief 팝업을 관리하는 매니저.
     * 팝업의 우선순위를 지정하지 않고 우선순위는 Stack의 구조를 따른다.
     */
    public class PopupManager : MonoBehaviour
    {
        /// <summary>
        /// Name of the scene object that Create finds, or creates when it is absent, to host this
        /// component.
        /// </summary>
        const string kGameObjectName = "PopupManager";

        // Popup Field
        public int last_pop_idx_;

        /// <summary>
        /// Open popups in opening order: index 0 is the oldest and the last entry is the top.
        /// </summary>
        [SerializeField]
        List<PopupObject> popup_stack_ = new List<PopupObject>();

        /// <summary>
        /// ID given to the newest popup, 100 plus the index at open time: the first popup gets 100
        /// and a second one 101. It goes back to 100 when the stack empties.
        /// </summary>
        int last_pop_id_ = 100;

        GameObject bg_;
        UIPanel bg_panael_;
        UISprite bg_sprite_;
        /// <summary>
        /// Set only by the Obj getter; until Obj is read, BgAlpha has no effect.
        /// </summary>
        static GameObject go_ = null;
        /// <summary>
        /// Refreshed on every Create call; it keeps its previous value if the popup camera object
        /// is not found.
        /// </summary>
        static Camera cam_;

        public List<PopupObject> PopupStack
        {
            get { return popup_stack_; }
        }

        public int LastPopId
        {
            get { return last_pop_id_; }
        }

        /// <summary>
        /// Sets the background sprite's alpha on the cached manager object, and does nothing while
        /// go_ is still null.
        /// </summary>
        public static float BgAlpha
        {
            set
            {
                if (go_ != null)
                {
                    PopupManager self = go_.GetComponent<PopupManager>();
                    self.bg_sprite_.alpha = value;
                }
            }
        }

        /// <summary>
        /// Caches the manager's game object on first access, going through Instance so the object
        /// and component exist.
        /// </summary>
        public static GameObject Obj
        {
            get
            {
                if (go_ == null)
                {
                    go_ = Instance.gameObject;
                }
                return go_;
            }
        }

        public static Camera Cam
        {
            get
            {
                return cam_;
            }
        }

        /// <summary>
        /// Calls Create on every access, so each read performs the scene lookup and the camera
        /// refresh again.
        /// </summary>
        public static PopupManager Instance
        {
            get
            {
                return Create();
            }
        }

        /// <summary>
        /// Finds or creates the named object. The background child references are wired, and the
        /// background is hidden, only when the component has to be added, so later calls return the
        /// existing component unchanged.
        /// </summary>
        public static PopupManager Create()
        {
            GameObject go = Common.GO.FindAndCreateItIfNotExist(kGameObjectName);

            PopupManager self = go.GetComponent<PopupManager>();
            if (self == null)
            {
                self = Common.GO.AddComponent<PopupManager>(go) as PopupManager;
                self.bg_ = Common.GO.GetChild(go, "popup_bg", "bg");
                self.bg_sprite_ = self.bg_.GetComponent<UISprite>();
                self.bg_panael_ = Common.GO.GetChild(go, "popup_bg").GetComponent<UIPanel>();
                self.SetVisiblePopupBG(false);
            }   
            // The camera is looked up by a fixed scene path on every call, independent of the
            // object found above.
            go = GameObject.Find("UI_Root/PopupManager/popup_cam");
            if(go != null)
            cam_ = go.GetComponent<Camera>();
            return self;
        }

        /// <summary>
        /// Reports the background's visibility from the sprite's enabled flag.
        /// </summary>
        public bool IsVisiblePopupBG()
        {
            return bg_sprite_.enabled;
        }

        /**
		 * @brief 팝업 배후 어둠 처리를 보여주거나 보여주지 않는다.
		 * */
        public void SetVisiblePopupBGOnHeroPop(bool enabled, int depth = 0)
        {
            // Shows or hides the background for the heroes popup on sorting layer "+4" with the
            // given panel depth. The collider is set to match the sprite's visibility.
            if( bg_ != null )
            {
                bg_panael_.depth = depth;
                bg_panael_.sortingLayerName = "+4";
                bg_panael_.sortingOrder = -60;
                bg_sprite_.enabled = enabled;
                bg_sprite_.width = 2048;
                bg_sprite_.height = 2048;

                SetCollider(bg_, enabled);
            }
        }

        /// <summary>
        /// Resets the background to the "Default" sorting layer at depth 0, then shows or hides it
        /// together with its collider.
        /// </summary>
        public void SetVisiblePopupBG(bool visible)
        {
            if (bg_ == null) return;

            bg_panael_.sortingLayerName = "Default";
            bg_panael_.depth = 0;
            // During the loading scene the background sorts at 0; in every other scene it sorts at
            // -60.
            if (GameManager.Scene == GameManager.eScene.kLoading)
            {
                bg_panael_.sortingOrder = 0;
            }
            else
            {
                bg_panael_.sortingOrder = -60;
            }

            bg_sprite_.enabled = visible;
            bg_sprite_.width = 2048;
            bg_sprite_.height = 2048;
            
            SetCollider(bg_, visible);
        }

        /// <summary>
        /// Adds a BoxCollider to the background when it has none, and turns it on or off with the
        /// background's visibility.
        /// </summary>
        public static void SetCollider(GameObject bg, bool visible)
        {
            BoxCollider bc = bg.GetComponent<BoxCollider>();
            if (bc == null)
            {
                bc = bg.AddComponent<BoxCollider>();
            }

            bc.enabled = visible;
            // The size is written only when the collider is turned on; turning it off keeps the
            // last size.
            if (visible == true)
            {
                bc.size = new Vector3(2048, 2048, 1);
            }
        }
        /**
		 * @brief 특정한 타입의 팝업 오브젝트를 연다.
		 * @param force_quit_other_popup 이 인자값이 참인 경우 열려 있는 다른 팝업을 모두 닫는다.
		 * */
        public PopupObject Open(ePopup type, string msg, bool force_quit_other_popup)
        {
            // Uses Instance rather than this, so CloseAll runs on the shared component. Net error
            // popups survive CloseAll and stay under the new popup.
            if (force_quit_other_popup == true && Instance.IsActivatePopup() == true)
            {
                Instance.CloseAll();
            }
            // This overload always uses yes/no buttons and the default opening sound.
            return Open(type, ePopupButtonType.kYesNo, msg, eSndEfm.kOpenPopup);
        }

        public PopupObject Open(ePopup type)
        {
            return Open(type, ePopupButtonType.kYesNo, string.Empty, eSndEfm.kOpenPopup);
        }

        public PopupObject Open(ePopup type, eSndEfm snd)
        {
            return Open(type, ePopupButtonType.kYesNo, string.Empty, snd);
        }

        public PopupObject Open(ePopup type, string ment)
        {
            return Open(type, ePopupButtonType.kYesNo, ment, eSndEfm.kOpenPopup );
        }

        /// <summary>
        /// Main entry point that every other Open overload reaches: it builds the popup, plays the
        /// sound and pushes the popup on top.
        /// </summary>
        public PopupObject Open(ePopup type, ePopupButtonType btn_type, string ment, eSndEfm snd)
        {
            // Only the top popup's type is compared, so the same type can still open again when
            // another popup sits above it. A duplicate of the top type returns null and pushes
            // nothing.
            if (GetLastPopupType() == type)
            {
                Debug.Log("already open popup : " + type);
                return null;
            }

            // Built before the push, so the ID assigned inside uses last_pop_idx_ from before the
            // increment.
            PopupObject popup = CreatePopupObjectForType(type, btn_type, ment);
            if (snd != eSndEfm.kNone)
            {
                SoundManager.Inst.Play( snd );
            }
            popup_stack_.Add(popup);
            // Keeps the counter equal to the stack count, which GetLastPopup relies on.
            ++last_pop_idx_;
            return popup;
        }

        /// <summary>
        /// Sets the background for the new popup, then maps the type to a concrete popup class.
        /// Some types reuse an existing instance, so the returned object can already be on the
        /// stack.
        /// </summary>
        private PopupObject CreatePopupObjectForType(ePopup type, ePopupButtonType btn_type, string ment)
        {
            PopupObject popup = null;

            // For example, with two popups already open, last_pop_idx_ is 2 and the new popup's ID
            // becomes 102.
            last_pop_id_ = 100 + last_pop_idx_;

            // If a heroes popup is anywhere on the stack, the background moves to the heroes layer
            // at depth 1. Opening a heroes popup while none is open leaves the background
            // unchanged.
            if (this.IsOpen(ePopup.kHeroes))
            {
                SetVisiblePopupBGOnHeroPop(true, 1);
            }
            else if (type != ePopup.kHeroes)
            {
                this.SetVisiblePopupBG(true);
            }
            switch (type)
            {
                // The stage info popup reuses the live instance held in NewStageInPopup.Self when
                // there is one; otherwise a new one is created.
                case ePopup.kStageInfo:
                    {
                        if (NewStageInPopup.Self == null)
                        {
                            popup = PopupObject.Create<NewStageInPopup>(null, type, last_pop_id_, "stage info");
                        }
                        else
                        {
                            popup = NewStageInPopup.Self;
                        }
                        break;
                    }
                case ePopup.kGameSetting:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.GameSettingPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kSelectLanguage:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.LanguagePopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kRechargeRainbow:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.RechargeRainbowPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kBuyingCrystal:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.BuyingCrystalPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kBuyingCompletedForCrystal:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.BuyingCompletedForCrystalPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kBuyingCompletedForRainbow:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.BuyingCompletedForRainbowPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kGiftCrystalToFriends:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.GiftCrystalToFriendsPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kNotEnoughRainbow:
                    popup = PopupObject.Create<Puzzle.Popup.GamePopup.NotEnoughRainbowPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kDailyReward:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.DailyRewardPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kFreeCrystal:
                    popup = PopupObject.Create<Puzzle.Popup.GamePopup.FreeCrystalPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kGateKey:
                    popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.GateKeyPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kRequestToFriend:
                    // Like stage info, this type and the message center reuse the instance held in
                    // Self instead of building a second one.
                    if (NewRequestToFriendPopup.Self == null)
                        popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<NewRequestToFriendPopup>(null, type, last_pop_id_, string.Empty);
                    else
                        popup = NewRequestToFriendPopup.Self;
                    break;
                case ePopup.kRequestToOnlyGameFriend:
                    if (NewRequestToFriendPopupOnlyGameFriend.Self == null)
                        popup = PopupObject.Create<NewRequestToFriendPopupOnlyGameFriend>(null, type, last_pop_id_, string.Empty);
                    else
                        popup = NewRequestToFriendPopupOnlyGameFriend.Self;
                    break;
                case ePopup.kInviteToFriend:
                    {
                        // Any existing InviteFriendsPopup instance and its res_ object are
                        // destroyed before the new invite popup is created, so only one invite
                        // popup lives at a time.
                        if (InviteFriendsPopup.Self != null && InviteFriendsPopup.Self)
                        {
                            GameObject.DestroyImmediate(InviteFriendsPopup.Self.res_);
                            GameObject.DestroyImmediate(InviteFriendsPopup.Self.gameObject);
                            InviteFriendsPopup.Self = null;
                        }

                        if (InviteFriendsPopup.Self == null)
                        {
                            popup = PopupObject.Create<Puzzle.Popup.GamePopup.NewInviteToFriendPopup>(null, type, last_pop_id_, string.Empty);
                        }
                        else
                        {
                            popup = InviteFriendsPopup.Self;
                        }
                        break;
                    }
                case ePopup.kInviteFriends:
                    {
                        // The older invite popup is torn down only when the live instance is a
                        // NewInviteToFriendPopup. An existing InviteFriendsPopup of this type is
                        // reused.
                        if (InviteFriendsPopup.Self != null && InviteFriendsPopup.Self as Puzzle.Popup.GamePopup.NewInviteToFriendPopup)
                        {
                            GameObject.DestroyImmediate(InviteFriendsPopup.Self.res_);
                            GameObject.DestroyImmediate(InviteFriendsPopup.Self.gameObject);
                            InviteFriendsPopup.Self = null;
                        }

                        if (InviteFriendsPopup.Self == null)
                        {
                            popup = PopupObject.Create<InviteFriendsPopup>(null, type, last_pop_id_, string.Empty);
                        }
                        else
                        {
                            popup = InviteFriendsPopup.Self;
                        }
                        break;
                    }
                case ePopup.kInviteReward:
                    popup = PopupObject.Create<PopupInviteReward>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kPauseGame:
                    popup = PopupObject.Create<PauseGamePopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kResultMatch3Clear:
                    popup = PopupObject.Create<NewStageClear>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kResultMatch3Fail:
                    popup = PopupObject.Create<NewStageFailPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kResultPlayOn:
                    popup = PopupObject.Create<PlayOnPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kMessageCenter:
                    if (NewMessageCenter.Self == null)
                        popup = Puzzle.Popup.GamePopup.PopupObjectWithPrefabData.Create<NewMessageCenter>(null, type, last_pop_id_, string.Empty);
                    else
                        popup = NewMessageCenter.Self;
                    break;
                case ePopup.kHeroes:
                    popup = PopupObjectWithPrefabData.Create<HeroesPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kLevelUpConfirm:
                    popup = PopupObject.Create<Puzzle.Popup.GamePopup.LevelupConfirmPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kRating:
                    popup = PopupObjectWithPrefabData.Create<RatingPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kLikeUS:
                    popup = PopupObjectWithPrefabData.Create<AskLikeUS>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kConnectFB:
                    popup = PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.ConnectFB>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kRoadMap:
                    popup = PopupObjectWithPrefabData.Create<RoadMapNew>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kNetError:
                    // Error, notice and similar types pass the message text to the popup; most
                    // other types get an empty string.
                    popup = PopupObject.Create<NetErrorPopup>(null, ePopup.kNetError, last_pop_id_, ment); break;
                case ePopup.kInternetBadConnection:
                    popup = PopupObject.Create<InternetBadConnectionPopup>(null, ePopup.kInternetBadConnection, last_pop_id_, ment); break;
                case ePopup.kInspect:
                    popup = PopupObject.Create<InspectPopup>(null, ePopup.kInspect, last_pop_id_, ment); break;
                case ePopup.kUnderConstruction:
                    popup = PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.UnderConstructionPopup>(null, ePopup.kUnderConstruction, last_pop_id_, ment); break;
                case ePopup.kUnderConstructionAllClear:
                    popup = PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.UnderConstructionAllClearPopup>(null, ePopup.kUnderConstructionAllClear, last_pop_id_, ment); break;
                case ePopup.kFBConnecting:
                    popup = PopupObjectWithPrefabData.Create<Puzzle.Popup.GamePopup.ConnectingFB>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kFBConnectResult:
                    popup = PopupObjectWithPrefabData.Create<ResultConnectFB>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kNewAccountReward:
                    popup = PopupObject.Create<ShowNewAccountRewardPopup>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kFullRainbow:
                    popup = PopupObjectWithPrefabData.Create<FullRainbow>(null, type, last_pop_id_, string.Empty); break;
                case ePopup.kExitGame:
                    popup = PopupObject.Create<ExitGamePopup>(null, ePopup.kExitGame, last_pop_id_, ment); break;
                case ePopup.kHowTo:
                    popup = PopupObject.Create<HowToPopup>(null, ePopup.kHowTo, last_pop_id_, ment); break;
                case ePopup.kSupport:
                    popup = PopupObject.Create<SupportPopup>(null, ePopup.kSupport, last_pop_id_, ment); break;
                case ePopup.kWaitResponse:
                    popup = PopupObject.Create<WaitResponsePopup>(null, ePopup.kWaitResponse, last_pop_id_, ment); break;
                case ePopup.kAchieve:
                    popup = PopupObject.Create<AchievePopup>(null, ePopup.kAchieve, last_pop_id_, ment); break;
                case ePopup.kBeatBoss:
                    popup = PopupObject.Create<BeatBossPopup>(null, ePopup.kBeatBoss, last_pop_id_, ment); break;
                case ePopup.kStagePassing:
                    popup = PopupObject.Create<StagePassingPopup>(null, ePopup.kStagePassing, last_pop_id_, ment); break;
                case ePopup.kNotice:
                    popup = popup = PopupObject.Create<NewNotice>(null, ePopup.kNotice, last_pop_id_, ment); break;
                case ePopup.kRanking:
                    popup = popup = PopupObject.Create<NewRanking>(null, ePopup.kRanking, last_pop_id_, ment); break;
                // Types without a class of their own become a generic popup, and this is the only
                // branch that uses btn_type.
                default:
                    popup = PopupObject.Create(null, type, last_pop_id_, btn_type, ment);
                    break;
            }

            return popup;
        }

        /// <summary>
        /// Routes the close through SendMessage to OnBtnMsgClose2, which plays the close sound and
        /// closes only the top popup.
        /// </summary>
        public static void Close(PopupObject info)
        {
            Obj.SendMessage("OnBtnMsgClose2", info);
        }

        public void Close()
        {
            // Pops only the top popup. Callers that need a specific popup closed must check first
            // that it is on top.
            PopupObject info = GetLastPopup();
            if (info != null)
            {
                Debug.Log( info.type_ );
                popup_stack_.Remove(info);
                --last_pop_idx_;
                // The popup is removed and the counter decremented before Out runs, so Out sees
                // the stack without it.
                info.Out();

                PopupObject popup_test = GetLastPopup();
                if (popup_test != null)
                {
                    last_pop_id_ = popup_test.ID;
                    // After a pop, if the new top is the heroes popup, the background is hidden,
                    // because the heroes popup opens without one.
                    if (popup_test.type_ == ePopup.kHeroes)
                    {
                        SetVisiblePopupBG(false);
                    }
                }
                else
                {
                    // With the stack empty, the ID counter returns to 100, the background is
                    // hidden and, on the world map, the HUD's PutBackRinbowCrystal is called.
                    last_pop_id_ = 100;
                    SetVisiblePopupBG(false);
                    if (GameManager.Scene == GameManager.eScene.kWorldMap)
                    {
                        Puzzle.UI.UiManager.Inst.hud_.PutBackRinbowCrystal();
                    }
                }

            }
        }

        /// <summary>
        /// Closes every popup except net error popups. Lower popups are released at once, and only
        /// the top one gets its Out transition.
        /// </summary>
        public void CloseAll()
        {
            PopupObject popup = null;

            if (NewLeaderBoard.Self != null)
            {
                NewLeaderBoard.Self.Close();
            }

            // The net error popup is skipped, so it is neither released nor faded out here, and it
            // is put back on the stack after the Clear below.
            List<PopupObject> kept = new List<PopupObject>();
            foreach( PopupObject o in popup_stack_ )
            {
                if (o.type_ == ePopup.kNetError)
                {
                    kept.Add(o);
                    continue;
                }
                // The top is read from the unchanged stack, so the popup kept for Out is the one
                // on top before the call, unless that one is a net error popup.
                if( o == this.GetLastPopup() ) {
                    popup = o;
                }
                else { o.Release(); }
            }
            // The stack and both counters are reset to the kept net error popups before the top
            // popup fades out, so nothing that runs during Out sees the old stack.
            popup_stack_.Clear();
            popup_stack_.AddRange(kept);
            last_pop_id_    = kept.Count > 0 ? kept[kept.Count - 1].ID : 100;
            last_pop_idx_   = kept.Count;

            // The background stays up only while kept net error popups remain on the stack.
            SetVisiblePopupBG(kept.Count > 0);
            
            if (popup != null)
            {
                popup.Out();
            }

            // The wait-response popup is closed separately through its own static calls.
            if (WaitResponsePopup.DoOpen())
            {
                WaitResponsePopup.Close();
            }
        }

        /// <summary>
        /// Releases every popup, net error popups included, with no Out transition, and resets both
        /// counters and the background.
        /// </summary>
        public void ImmediatelyCloseAll()
        {
            if (NewLeaderBoard.Self != null)
            {
                NewLeaderBoard.Self.Close();
            }

            foreach (PopupObject o in popup_stack_)
            {
                o.Release();
            }
            popup_stack_.Clear();
            last_pop_id_ = 100;
            last_pop_idx_ = 0;
            SetVisiblePopupBG(false);
        }

        /// <summary>
        /// Slides open popups 1000 units to the left or right. Any other direction is ignored, and
        /// heroes popups stay in place.
        /// </summary>
        public void ShiftAll(eDir dir)
        {
            if (dir != eDir.kRight && dir != eDir.kLeft) return;
            
            if( NewLeaderBoard.Self != null ) {
                NewLeaderBoard.Self.Shift(dir);
            }

            foreach (PopupObject o in popup_stack_)
            {
                if (o.type_ == ePopup.kHeroes)
                {
                    continue;
                }
                o.Shift(dir == eDir.kLeft ? -1000 : 1000);
            }
        }

        /// <summary>
        /// Scans from the oldest popup, so it returns the lowest popup of type T on the stack, or
        /// null when there is none.
        /// </summary>
        public PopupObject Find<T>() where T : Component
        {
            foreach (PopupObject o in popup_stack_)
            {
                if (o is T)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a popup by ID. IDs repeat after pops, because each new ID comes from the current
        /// index.
        /// </summary>
        public PopupObject Find(int id)
        {
            foreach (PopupObject o in popup_stack_)
            {
                if (o.ID == id)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null on an empty stack; otherwise returns the entry at last_pop_idx_ - 1.
        /// </summary>
        public PopupObject GetLastPopup()
        {
            if (popup_stack_.Count == 0) return null;
            return popup_stack_[last_pop_idx_-1];
        }

        /// <summary>
        /// Returns kNone when no popup is open, which never equals a real type in Open's duplicate
        /// check.
        /// </summary>
        public ePopup GetLastPopupType()
        {
            PopupObject info = GetLastPopup();
            if (info == null)
            {
                return ePopup.kNone;
            }
            return info.type_;
        }
        public bool IsOpen( ePopup type )
        {
            foreach (PopupObject o in popup_stack_)
            {
                if ( o.type_ == type )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Like the Exit, Yes and No handlers below, this closes only when the reporting popup is
        /// the top one; a null or lower popup is ignored.
        /// </summary>
        void OnBtnMsgOK(PopupObject info)
        {
            if (info != null && info == GetLastPopup())
            {
                Close();
            }
        }

        void OnBtnMsgExit(PopupObject info)
        {
            if (info != null && info == GetLastPopup())
            {
                Close();
            }
        }

        void OnBtnMsgYes(PopupObject info)
        {
            if (info != null && info == GetLastPopup())
            {
                Close();
            }
        }

        void OnBtnMsgNo(PopupObject info)
        {
            if (info != null && info == GetLastPopup())
            {
                Close();
            }
        }

        /// <summary>
        /// Plays the close sound before any check, so it plays even when info is null or is not the
        /// top popup.
        /// </summary>
        void OnBtnMsgClose2(PopupObject info)
        {
            SoundManager.Inst.Play( eSndEfm.kClosePopup );
            if (info == null) {
                Debug.Log( "info is null" );
                return;
            }
            
            if (info == GetLastPopup() ) {
                Close();
            }
        }

        public bool IsActivatePopup()
        {
            return popup_stack_.Count > 0;
        }

        /// <summary>
        /// Asks the top popup for its highest depth, and returns 0 when no popup is open.
        /// </summary>
        public int GetHighestDepth()
        {
            var info = GetLastPopup();

            if (info == null)
            {
                return 0;
            }
            return info.GetHighestDepth();
        }

        /// <summary>
        /// Builds a monster for display inside a popup and puts it on the "PopupLayer" layer.
        /// </summary>
        public static GameObject AttachMonster(string name, Monster.eResType res)
        {
            // The third argument is false only for curse resources and true for every other
            // resource type.
            Monster monster = Monster.Create(name, 0, (res == Monster.eResType.kCurse ? false : true));
            Common.GO.SetLayer(monster.gameObject, LayerMask.NameToLayer("PopupLayer"));

            return monster.gameObject;
        }
    }
}
