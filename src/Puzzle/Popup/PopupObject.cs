/*
 * Base MonoBehaviour for popups, handling creation, UI depth, prefab loading and slide animations.
 * Create makes a GameObject named after the popup type, attaches the component, sets its depth
 * above the current highest popup and parents it under PopupManager.Obj. Subclasses then call a
 * LoadInstantiateAndSettingDepth method, usually from Start, to instantiate the prefab into res_,
 * and call In to slide it in. All movement shares one TweenPosition on res_, so each new move
 * restarts it. Out ends in Release, either after the tween through OutEnd or at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.UI;
using NGUI_Extend;

namespace Puzzle.Popup
{
    public class PopupObject : MonoBehaviour
    {
        private const float kWidth = 300f;

        private const float kHeight = 200f;

        /// <summary>
        /// Root of the instantiated prefab. It is null until a LoadInstantiateAndSettingDepth call
        /// sets it and again after Release, which is why the movement methods check it first.
        /// </summary>
        [SerializeField]
        public GameObject res_;

        [SerializeField]
        public ePopup type_;

        [SerializeField]
        protected ePopupButtonType btn_type_;

        [SerializeField]
        protected PopupObject parent_popup_;

        [SerializeField]
        protected int id_;

        /// <summary>
        /// Base depth handed to NguiExtendUtils.ChangeUIDepth whenever the prefab is loaded or
        /// SettingDepth runs.
        /// </summary>
        [SerializeField]
        protected int depth_;

        protected string ment_ = string.Empty;

        /// <summary>
        /// Centers a 300 by 200 rect on the screen. Screen.width / 2 is integer division, so a
        /// 1281-pixel-wide screen gives x = 640 - 150 = 490.
        /// </summary>
        protected Rect start_rc_ = new Rect(Screen.width / 2 - 150f, Screen.height / 2 - 100f, 300f, 200f);

        protected Rect draw_rc_ = new Rect(0f, 0f, 300f, 200f);

        protected Rect drag_rc_ = new Rect(0f, 0f, Screen.width, Screen.height);

        protected GUIStyle style_;

        /// <summary>
        /// Set by In(callback) and run by InEnd when the slide-in tween finishes.
        /// </summary>
        private System.Action mMoveInCallback;

        public int ID
        {
            get { return id_; }
        }

        public int Depth
        {
            get { return depth_; }
            set { depth_ = value; }
        }

        public static PopupObject Create(ePopup type, int id)
        {
            return Create(null, type, id, ePopupButtonType.kNone, string.Empty);
        }

        public static PopupObject Create(PopupObject parent_popup, ePopup type, int id, ePopupButtonType btn_type, string ment)
        {
            GameObject go = new GameObject(type.ToString());
            PopupObject po = Common.GO.AddComponent<PopupObject>(go) as PopupObject;
            po.id_ = id;
            // Stacks the new popup above the open ones. With a highest depth of 30 and id 2,
            // depth_ becomes 30 + 20 = 50.
            int high_depth = UiManager.Inst.popup_.GetHighestDepth();
            po.depth_ = high_depth + (id * 10);
            po.type_ = type;
            po.ment_ = ment;
            po.btn_type_ = btn_type;
            po.parent_popup_ = parent_popup;
            Common.GO.SetFamily(PopupManager.Obj, go);
            return po;
        }

        /// <summary>
        /// T must derive from PopupObject, or the as cast yields null and the next line throws.
        /// Unlike the non-generic overload, this one also puts the root on PopupLayer.
        /// </summary>
        public static PopupObject Create<T>(PopupObject parent_popup, ePopup type, int id, string ment) where T : Component
        {
            GameObject go = new GameObject(type.ToString());
            PopupObject po = go.AddComponent<T>() as PopupObject;
            Common.GO.SetLayer(po.gameObject, LayerMask.NameToLayer("PopupLayer"));
            po.id_ = id;
            int high_depth = UiManager.Inst.popup_.GetHighestDepth();
            po.depth_ = high_depth + (id * 10);
            po.type_ = type;
            po.ment_ = ment;
            po.btn_type_ = ePopupButtonType.kNone;
            po.parent_popup_ = parent_popup;
            Common.GO.SetFamily(PopupManager.Obj, go);
            return po;
        }

        /// <summary>
        /// Returns the largest key in the map from NguiExtendUtils.GetDepthInfo for res_. It
        /// returns 0 when the map is empty or every key is negative.
        /// </summary>
        public int GetHighestDepth()
        {
            Dictionary<int, int> depth_info = NguiExtendUtils.GetDepthInfo(res_);
            int high_depth = 0;
            foreach (KeyValuePair<int, int> pair in depth_info)
            {
                if (high_depth < pair.Key)
                {
                    high_depth = pair.Key;
                }
            }

            return high_depth;
        }

        public virtual void Move(Vector3 pos)
        {
            return;
        }

        #region MovingRelatedMethods

        /// <summary>
        /// Slides res_ from x = 1024 to x = 0 at height y over 0.3 seconds. The TweenPosition is
        /// reused if one already exists.
        /// </summary>
        public virtual void In(float y = 0f)
        {
            if (res_ == null)
            {
                return;
            }
            TweenPosition tp = res_.GetComponent<TweenPosition>();
            if (tp == null)
            {
                tp = res_.AddComponent<TweenPosition>();
            }

            tp.method = UITweener.Method.EaseIn;
            tp.from = new Vector3(1024f, y);
            tp.to = new Vector3(0f, y);
            tp.eventReceiver = this.gameObject;
            // No finish message is set, so a callback left by an earlier In(callback) will not
            // run.
            tp.callWhenFinished = null;
            tp.duration = 0.3f;
            // ResetToBeginning before Play(true) restarts the tween from its new from value, even
            // if the component already ran an earlier move.
            tp.ResetToBeginning();
            tp.Play(true);
        }

        public virtual void In(System.Action callback, float y = 0)
        {
            Debug.Log("In()\n");
            if (res_ == null)
            {
                return;
            }

            // Stored before the tween starts. InEnd later invokes whatever is stored here.
            this.mMoveInCallback = callback;

            TweenPosition tweenPosition = res_.GetComponent<TweenPosition>();
            if (tweenPosition == null)
            {
                tweenPosition = res_.AddComponent<TweenPosition>();
            }

            tweenPosition.method = UITweener.Method.EaseIn;
            tweenPosition.from = new Vector3(1024f, y);
            tweenPosition.to = new Vector3(0f, y);
            tweenPosition.eventReceiver = this.gameObject;
            // When the tween finishes it sends InEnd to eventReceiver, which is this popup.
            tweenPosition.callWhenFinished = "InEnd";
            tweenPosition.duration = 0.3f;
            tweenPosition.ResetToBeginning();
            tweenPosition.Play(true);
        }

        // 기본적으로 왼쪽으로 움직인다.
        public virtual void Out()
        {
            // Slides out to the left by default.
            this.Out(new Vector3(-1024f, 0f));
        }

        /// <summary>
        /// Decides between releasing at once and sliding to position.x first. A move to the right,
        /// or any Out while the top of the popup stack is not the heroes popup, releases
        /// immediately unless this is the stage info popup. A leftward Out with an empty stack, or
        /// with the heroes popup on top, slides.
        /// </summary>
        public void Out(Vector3 position)
        {
            if (position.x > 0f || (PopupManager.Instance.PopupStack.Count > 0
                && PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes))
            {
                if (type_ != ePopup.kStageInfo)
                {
                    this.Release();
                    return;
                }
            }

            if (res_ != null)
            {
                TweenPosition tp = res_.GetComponent<TweenPosition>();
                // Without an existing TweenPosition (In never ran) or for the heroes popup,
                // nothing slides and the popup is released right away.
                if (tp == null || type_ == ePopup.kHeroes)
                {
                    Release();
                    return;
                }
                tp.method = UITweener.Method.EaseOut;
                tp.from = res_.transform.localPosition;
                // Only x changes; the current y is kept.
                tp.to = new Vector3(position.x, res_.transform.localPosition.y);
                tp.eventReceiver = this.gameObject;
                // OutEnd runs when the slide ends and releases the popup.
                tp.callWhenFinished = "OutEnd";
                tp.duration = 0.3f;
                tp.ResetToBeginning();
                tp.Play(true);
            }
            else
            {
                Release();
            }
        }

        /// <summary>
        /// Invoked by the tween's InEnd message, not called directly by the In methods.
        /// </summary>
        public virtual void InEnd()
        {
            this.mMoveInCallback();
        }

        public virtual void OutEnd()
        {
            Release();
        }

        #endregion

        /// <summary>
        /// Destroys the prefab instance and then this popup's own GameObject. Unity's Destroy takes
        /// effect at the end of the frame.
        /// </summary>
        public virtual void Release()
        {
            if (res_ != null)
            {
                GameObject.Destroy(res_);
                // Cleared so that later calls and movement methods skip the destroyed instance.
                res_ = null;
            }

            if (this.gameObject != null)
            {
                GameObject.Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Tweens res_ back to x = 0 and keeps the current y and z. No finish message is sent.
        /// </summary>
        public virtual void ShiftZero()
        {
            if (res_ != null)
            {
                Vector3 pos = new Vector3(0f, res_.transform.localPosition.y, res_.transform.localPosition.z);
                TweenPosition tp = res_.GetComponent<TweenPosition>();
                if (tp == null)
                {
                    tp = res_.AddComponent<TweenPosition>();
                }
                tp.method = UITweener.Method.EaseIn;
                tp.from = res_.transform.localPosition;
                tp.to = pos;
                tp.eventReceiver = this.gameObject;
                tp.callWhenFinished = string.Empty;
                tp.duration = 0.3f;
                tp.ResetToBeginning();
                tp.Play(true);
            }
        }

        /// <summary>
        /// Moves res_ horizontally by x from where it is heading.
        /// </summary>
        public virtual void Shift(float x)
        {
            if (res_ != null)
            {
                Vector3 pos = new Vector3(res_.transform.localPosition.x + x, res_.transform.localPosition.y, res_.transform.localPosition.z);
                TweenPosition tp = res_.GetComponent<TweenPosition>();
                if (tp == null)
                {
                    tp = res_.AddComponent<TweenPosition>();
                }
                else
                {
                    // With a tween already present, the new target is the old target plus x, so
                    // shifts made mid-tween add up. Two Shift(300) calls from a target of 0 end at
                    // x = 600, not at the position reached when the second call came.
                    pos = tp.to;
                    pos.x += x;
                }
                tp.method = UITweener.Method.EaseIn;
                tp.from = res_.transform.localPosition;
                tp.to = pos;
                tp.eventReceiver = this.gameObject;
                tp.callWhenFinished = string.Empty;
                tp.duration = 0.3f;
                tp.ResetToBeginning();
                tp.Play(true);
            }
        }

        /// <summary>
        /// Maps a popup type to its prefab file name. Some types share a prefab, for example
        /// kRechargeRainbow and kNotEnoughRainbow, or kFBConnectResult and kNewAccountReward.
        /// </summary>
        public static string GetPopupPrefabFileName(ePopup type)
        {
            switch (type)
            {
                case ePopup.kGameSetting: return "popup_setting";
                case ePopup.kSelectLanguage: return "popup_languagelist";

                case ePopup.kDailyReward: return "popup_daily";
                case ePopup.kRechargeRainbow: return "popup_rainbow";
                case ePopup.kBuyingCrystal: return "popup_getcrystal";

                case ePopup.kBuyingCompletedForCrystal: return "popup_purchasecrystal";
                case ePopup.kBuyingCompletedForRainbow: return "popup_purchaserainbow";
                case ePopup.kGiftCrystalToFriends: return "popup_selectfriend";
                case ePopup.kFreeCrystal: return "free_crystal";

                case ePopup.kStageInfo: return "popup_stagein";
                case ePopup.kMessageCenter: return "popup_message";

                case ePopup.kRequestToFriend: return "popup_selectfriend";
                case ePopup.kRequestToOnlyGameFriend: return "popup_selectfriend2";
                case ePopup.kInviteToFriend: return "popup_invite1";
                case ePopup.kInviteFriends: return "popup_invite2";
                case ePopup.kInviteReward: return "popup_friendreward";

                case ePopup.kGateKey: return "popup_key";
                case ePopup.kNotEnoughRainbow: return "popup_rainbow";

                case ePopup.kHeroes: return "popup_heroes_new"; // 클리어 직후 영웅 강화하기
                case ePopup.kPauseGame: return "popup_quit";
                case ePopup.kResultMatch3Clear: return "popup_stageclear";
                case ePopup.kResultMatch3Fail: return "popup_stagefailed_new";
                case ePopup.kLevelUpConfirm: return "popup_levelupconfirm";
                case ePopup.kResultPlayOn: return "popup_playon";

                case ePopup.kRating: return "popup_rating";
                case ePopup.kLikeUS: return "popup_like";
                case ePopup.kConnectFB: return "popup_connectfb";
                case ePopup.kRoadMap: return "popup_levelup";

                case ePopup.kNetError: return "popup_servererror";
                case ePopup.kInspect: return "popup_maintanance";
                case ePopup.kInternetBadConnection: return "popup_weaknetwork";
                case ePopup.kUnderConstruction: return "popup_construct";
                case ePopup.kUnderConstructionAllClear: return "popup_construct2";
                case ePopup.kExitGame: return "popup_exit";

                case ePopup.kHowTo: return "popup_howto";
                case ePopup.kAchieve: return "popup_achieve";
                case ePopup.kBeatBoss: return "popup_beatboss";
                case ePopup.kStagePassing: return "popup_stagepassing";
                case ePopup.kSupport: return "popup_support";
                case ePopup.kWaitResponse: return "popup_loading";

                case ePopup.kFBConnecting: return "popup_fbconnecting";
                case ePopup.kFBConnectResult: return "popup_fbresult";

                case ePopup.kNewAccountReward: return "popup_fbresult";

                case ePopup.kFullRainbow: return "popup_fullrainbow";

                case ePopup.kNotice: return "popup_notice";

                case ePopup.kRanking : return "popup_ranking";
            }
            // Unmapped types give an empty string, which GetPopupPrefabPath passes on.
            return string.Empty;
        }

        /// <summary>
        /// Needs res_ to be loaded. It keeps x, sets y, and the two-argument Vector3 sets z to 0.
        /// </summary>
        public void InitPosAndLayer(float y = 0)
        {
            Common.GO.SetLayer(res_, LayerMask.NameToLayer("PopupLayer"));
            res_.transform.localPosition = new Vector3(res_.transform.localPosition.x, y);
        }

        #region Localization

        /// <summary>
        /// Every WithTitle overload loads the prefab and writes the script text for id into the
        /// child "6_title". They differ only in the enum type, which is cast to int.
        /// </summary>
        protected GameObject LoadInstantiateAndSettingDepthWithTitle(eLoadingScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), (int)id);

            return res_;
        }

        protected GameObject LoadInstantiateAndSettingDepthWithTitle(ePopupScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), (int)id);

            return res_;
        }

        protected GameObject LoadInstantiateAndSettingDepthWithTitle(eUIScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), (int)id);

            return res_;
        }

        protected GameObject LoadInstantiateAndSettingDepthWithTitle(eGameScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), (int)id);

            return res_;
        }

        /// <summary>
        /// Same as the overloads above, except the title child is named "title" instead of
        /// "6_title".
        /// </summary>
        protected GameObject LoadInstantiateAndSettingDepthWithTitleNew(eGameScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "title"), (int)id);

            return res_;
        }

        protected GameObject LoadInstantiateAndSettingDepthWithTitle(eNotiScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), (int)id);

            return res_;
        }

        protected GameObject LoadInstantiateAndSettingDepthWithTitle(eSocialScript id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), (int)id);

            return res_;
        }

        protected GameObject LoadInstantiateAndSettingDepthWithTitle(int id)
        {
            res_ = LoadInstantiateAndSettingDepth();
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "6_title"), id);

            return res_;
        }

        #endregion

        protected GameObject LoadInstantiateAndSettingDepth()
        {
            return LoadInstantiateAndSettingDepth(type_);
        }

        /// <summary>
        /// Instantiates the prefab for type under PopupManager.Obj, applies depth_ to its NGUI
        /// widgets and moves it to PopupLayer. The result replaces res_.
        /// </summary>
        protected GameObject LoadInstantiateAndSettingDepth(ePopup type)
        {
            res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, GetPopupPrefabPath(type), out Common.Res.result_);
            NguiExtendUtils.ChangeUIDepth(res_, depth_);
            Common.GO.SetLayer(res_, "PopupLayer");
            return res_;
        }

        /// <summary>
        /// Reapplies depth and layer to an existing res_, for example after the Depth setter
        /// changed depth_.
        /// </summary>
        protected void SettingDepth()
        {
            NguiExtendUtils.ChangeUIDepth(res_, depth_);
            Common.GO.SetLayer(res_, "PopupLayer");
        }

        // Prefab Path
        public static string GetPopupPrefabPath(ePopup type)
        {
            string filepath = "UI/prefab_UI/";
            // For example, kRating resolves to "UI/prefab_UI/popup_rating".
            string filename = GetPopupPrefabFileName(type);
            if (filename != string.Empty)
            {
                return filepath + filename;
            }

            // An unmapped type yields an empty path rather than the bare folder.
            return string.Empty;
        }

        /// <summary>
        /// Needs res_ to be loaded. It toggles every BoxCollider under res_; NGUI routes touches
        /// through colliders, so disabling them blocks input while the buttons stay visible.
        /// </summary>
        public void EnabledAllButton(bool enabled)
        {
            BoxCollider[] bcs = res_.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < bcs.Length; i++)
            {
                bcs[i].enabled = enabled;
            }
        }

        /// <summary>
        ///  GameObject(SpriteRenderer) 에 sortingLayerName 세팅
        /// </summary>
        /// <param name="go">sortingLayerName을 세팅할 GameObject</param>
        /// <param name="sortingLayerName">세팅할 Sprite.sortingLayerName</param>
        public static void SetSortingLayer(GameObject go, string sortingLayerName)
        {
            // Passing true includes inactive children, so sprites that are enabled later also get
            // the layer.
            SpriteRenderer[] spriteRenderers = go.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].sortingLayerName = sortingLayerName;
            }
        }

        /// <summary>
        /// Unlike InitPosAndLayer, this also resets x to 0, and z becomes 0.
        /// </summary>
        public void SetPositionY(float y = 0f)
        {
            res_.transform.localPosition = new Vector3(0f, y);
        }
    }
}
