/*
 * Drives a star gauge inside a popup. It shows earned stars against the next hero-level threshold
 * and switches between get-free, get-now, unavailable and level-up-end states. Create attaches the
 * component and stores the star counts, and Start finds the child objects and calls SetHeroInfo,
 * which sets the threshold, slider, labels and thumbnail. The public methods IncreaseStarCount,
 * SetBtnGetFree and SetBtnGetNow use the objects Start finds. Once the violet hero reaches the top
 * equipment class, thresholds become repeating steps counted from NewUserData.StarInMaxLevel, and
 * reaching one requests a crystal reward from the server. The get-now button works out how many
 * stars to buy and their crystal price, then opens either the heroes popup or LevelupConfirmPopup,
 * whose buy button calls back into LevelUpNow.
 */
using MatchThree.Heroes;
using NGUI_Extend;
using Puzzle;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using static Puzzle.Model.GameData;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using System.Collections;
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
    /// <summary>
    /// Keeps gauge state between calls. mRealGetStarCount is the number shown and compared with
    /// mNextStarCount; mBeforeStarCount only seeds the first SetHeroInfo, and mNowStarCount is only
    /// passed to the roadmap.
    /// </summary>
    internal class LevelupBar : MonoBehaviour
    {
        /// <summary>
        /// mMyStarLabel is assigned in SetHeroInfo, so this position can only be read after Start
        /// has run.
        /// </summary>
        public Vector3 MyStarPos {
            get{ return mMyStarLabel.transform.position; }
        }

        /// <summary>
        /// Set by IncreaseStarCount. It is true once earned stars reach the target while
        /// lvgauge_upgradable is not the last animation played.
        /// </summary>
        public bool IsLevelUpState {
            get { return mIsLevelUpState; }
        }


        /// <summary>
        /// The concrete type of this popup (NewStageClear or HeroesPopup) decides which branches
        /// run in several methods below.
        /// </summary>
        private PopupObject mParent;

        /// <summary>
        /// Holds the single confirm instance built by OpenLevelupConfirm; an earlier one is
        /// destroyed before a new one is made.
        /// </summary>
        private GameObject mConfirmPop;

        private Transform mNextLevelUpBar;
        private GameObject mMyStarLabel;  // 나의 별 개수
        private UISlider mMyStarSlider;   // 게이지
        private int mNowStarCount;        // 현재 별 갯수
        private int mBeforeStarCount;   // 초기 별 갯수
        /// <summary>
        /// Target threshold that IncreaseStarCount and SendServerMaxLevelReward compare against.
        /// Start sets it, and SetHeroInfo overwrites it only in max-level mode.
        /// </summary>
        private int mNextStarCount;       // 다음 별 갯수

        /// <summary>
        /// IncreaseStarCount adds one per call, and the slider divides this value by the current
        /// threshold.
        /// </summary>
        private int mRealGetStarCount;    // 실제 획득 갯수

        private bool mIsLevelUpState;           // 레벨업 가능 상태인가

        private int mLevel;

        /// <summary>
        /// Its LastAnimationName decides both the level-up state and the return to idle in
        /// IncreaseStarCount.
        /// </summary>
        private NewAnimator mAnimator;
        private GameObject mBtnGetFree;
        private GameObject mBtnGetNow;
        private GameObject mLevelUpEnd;
        private GameObject mUnavailable;
        private GameObject mNextStarGo;
        /// <summary>
        /// Created only when the parent is a stage-clear popup, and used by GetCrystal.
        /// </summary>
        private MovingCrystal move_crystal_;

        private GameObject mArrow;

        // 즉시 획득할 히어로.
        private eHeroType mGetnextHero;
        // 획득할 히어로의 다음 레벨.
        private int mGetNextLevel = 0;
        // 다음 레벨이 되기 위한 스타 개수.
        private int mGetNextStarCount;
        // 구입해야 하는 별 개수.
        private int mGetBuyStarCount = 0;

        // 크리스탈 개수.
        private int mCrystalCount = 0;

        /// <summary>
        /// Passed to HeroesPopup.Open when the get-free button is pressed. It is stored even when
        /// the bar has no get-free button.
        /// </summary>
        private int mGetFreeStarCount = 0;

        private int mOverMaxLevelStar = 0;    //최대레벨 달성후 별 모으기 요구 별 개수
        private int mOverMaxLevelReward = 0;  //최대레벨 달성후 별 블럭 보내주기 갯수


        /// <summary>
        /// Reuses a LevelupBar already on go, so calling this again resets the counts on the same
        /// instance. Child lookups wait until Start.
        /// </summary>
        public static LevelupBar Create(GameObject go, int beforeStarCount, int nowStarCount, PopupObject parent, int realGetStarCount)
        {
            LevelupBar g = go.GetComponent<LevelupBar>();
            if (g == null)
                g = go.AddComponent<LevelupBar>();

            g.mBeforeStarCount = beforeStarCount;
            g.mNowStarCount = nowStarCount;
            g.mIsLevelUpState = false;
            g.mRealGetStarCount = realGetStarCount;
            g.mParent = parent;

            return g;
        }

        /// <summary>
        /// Order matters here. The max-level step and reward are read first because SetHeroInfo's
        /// loop uses mOverMaxLevelStar, and mNextLevelUpBar must be set before SetHeroInfo searches
        /// its children.
        /// </summary>
        private void Start()
        {
            ModelEventRewardGuide_Data.Data guide_data = NewDataManager.EventRewardGuideData.Get(2305001);
            ModelReward_Data.Data reward_data = GameData.TableData.GetReward(guide_data.reward_id_);
            mOverMaxLevelStar = guide_data.count_;
            mOverMaxLevelReward = reward_data.crystal_;

            mNextLevelUpBar = gameObject.transform;
            // GetCrystal hides this next-star marker when the max-level reward is claimed.
            mNextStarGo = mNextLevelUpBar.FindChild("stars_next").gameObject;
            SetHeroInfo(mBeforeStarCount);



            // Repeats SetHeroInfo's next-hero calculation on mBeforeStarCount to get the target.
            // The level is capped at the top class, so a hero already there keeps that class's
            // threshold.
            eHeroType next_hero = EquipmentStats.GetHeroToUpgradbleEquip(mBeforeStarCount);
            int next_level = Mathf.Min(EquipmentStats.GetEquipClassForStarCount(next_hero, mBeforeStarCount) + 1, EquipmentStats.GetMaxEquipClass());
            mNextStarCount = (int)EquipmentStats.GetRequiredStarCount(next_hero, next_level);
            if(NewUserData.StarInMaxLevel > 0)
            { 
                mNextStarCount = NewUserData.StarInMaxLevel;
                // With StarInMaxLevel set, the target becomes the first step above the earned
                // stars. For example, base 300, step 50 and 420 stars give 450. A zero step with
                // stars at or above the base would never leave this loop.
                while(mNextStarCount <= mRealGetStarCount)
                {
                    mNextStarCount += mOverMaxLevelStar;
                }
            }

            Transform viewall_group = mNextLevelUpBar.FindChild("btn_viewall");
            int laststageIndex = NewUserData.GetLastWorldStageIndex();
            // The view-all children show only on the world map after the last stage index passes
            // 15, and the button is wired only when shown.
            bool bShow = (GameManager.Scene == GameManager.eScene.kWorldMap && laststageIndex > 15);
            for (int index = 0; index < viewall_group.childCount; ++index)
            {
                viewall_group.GetChild(index).gameObject.SetActive(bShow);
            }
            if (bShow)
                new NguiButton(mNextLevelUpBar.FindChild("btn_viewall").gameObject, gameObject, "OnBtnViewAll");

            // Get-now and unavailable both start hidden; SetBtnGetNow later shows exactly one of
            // them.
            mBtnGetNow = mNextLevelUpBar.FindChild("btn_getnow").gameObject;
            if (mBtnGetNow != null)
                mBtnGetNow.SetActive(false);
            mUnavailable = mNextLevelUpBar.FindChild("unavailable").gameObject;
            if (mUnavailable != null)
                mUnavailable.SetActive(false);


            // The arrow is created once under the get-free button and moved to a higher sorting
            // layer; Release destroys it.
            Transform GetFree = mNextLevelUpBar.FindChild("btn_getfree");
            if (GetFree != null)
            {
                mBtnGetFree = GetFree.gameObject;
                if (mArrow == null)
                {
                    mArrow = Instantiate(Resources.Load("UI/prefab_parts/obj_arrow2")) as GameObject;
                    Common.GO.SetLayer(mArrow, LayerMask.NameToLayer("PopupLayer"));
                    mArrow.transform.parent = GetFree;
                    mArrow.transform.localPosition = new Vector3(0f, 37f, 0f);
                    mArrow.transform.localScale = Vector3.one;
                    SpriteRenderer[] renderers = mArrow.GetComponentsInChildren<SpriteRenderer>();
                    for (int i = 0; i < renderers.Length; ++i)
                        renderers[i].sortingLayerName = "+5";
                }
                mBtnGetFree.SetActive(false);
            }

            mLevelUpEnd = mNextLevelUpBar.FindChild("lvupend").gameObject;
            // The flying crystal carries the max-level reward amount. It exists only under a
            // stage-clear parent, the only parent for which SendServerMaxLevelReward continues to
            // GetCrystal.
            if (mParent is NewStageClear)
            {
                move_crystal_ = MovingCrystal.Create(mLevelUpEnd, new Vector3(-125f, 20f, 0f), mOverMaxLevelReward);
                move_crystal_.gameObject.SetActive(false);
            }
            
            if (mLevelUpEnd != null)
                mLevelUpEnd.SetActive(false);

            mAnimator = NewAnimator.Get(gameObject);
            mAnimator.Play("lvgauge_idle", false);

            UiManager.Inst.hud_.SetRinbowCrystalOnDimm();
        }

        /// <summary>
        /// Works out the next hero and level from StarCount, but the max-level test uses the violet
        /// hero's class at the user's hero-level star count. Slider and label always show
        /// mRealGetStarCount. LevelUpNow and the heroes popup callback call it again after a
        /// level-up.
        /// </summary>
        public void SetHeroInfo(int StarCount)
        {
            eHeroType next_hero = EquipmentStats.GetHeroToUpgradbleEquip(StarCount);
            int violetLevel = EquipmentStats.GetEquipClassForStarCount(eHeroType.kViolet, NewUserData.GetStarCountForHeroLv());
            mLevel = Mathf.Min(EquipmentStats.GetEquipClassForStarCount(next_hero, StarCount) + 1, EquipmentStats.GetMaxEquipClass());
            int next_level_star = (int)EquipmentStats.GetRequiredStarCount(next_hero, mLevel);

            // 최대 레벨이면 
            if(violetLevel == EquipmentStats.GetMaxEquipClass())
            {
                // The first time max level is seen, the current star total becomes the base for
                // every later step.
                if (NewUserData.StarInMaxLevel == 0)
                {
                    NewUserData.StarInMaxLevel = NewUserData.GetStarCount();
                }
                next_level_star = NewUserData.StarInMaxLevel;
                // As in Start, landing exactly on a threshold moves the target to the next step.
                // With StarInMaxLevel 300, step 50 and 350 stars, this gives 400.
                while(next_level_star <= mRealGetStarCount)
                {
                    next_level_star +=  mOverMaxLevelStar;
                }
                mNextStarCount = next_level_star;
            }

            mMyStarSlider = mNextLevelUpBar.FindChild("gauge").GetComponent<UISlider>();
            // The slider uses the local threshold, which equals mNextStarCount only in max-level
            // mode.
            mMyStarSlider.value = GetStarSlider(next_level_star);

            mMyStarLabel = mNextLevelUpBar.FindChild("gauge/mystars/amount").gameObject;
            ScriptManager.Inst.WriteTextNumber(mMyStarLabel, mRealGetStarCount.ToString());
            ScriptManager.Inst.WriteTextNumber(mNextLevelUpBar.FindChild("stars_next/amount").gameObject, next_level_star);

            //최대 레벨 달성 후 일때
            if(NewUserData.StarInMaxLevel > 0)
            {
                // Past max level, the end image replaces the hero thumbnail and the level icon is
                // hidden.
                UISprite thumb = mNextLevelUpBar.FindChild("thumb_next/character").GetComponent<UISprite>();
                thumb.spriteName = "parts_lvupend_thumb";
                mNextLevelUpBar.FindChild("thumb_next/level").gameObject.SetActive(false);
            }
            else if (mLevel > 1)
            {
                // Above level 1, the hero sprite is shown with its level icon.
                NewStagePopup.SetHeroSprite(mNextLevelUpBar.FindChild("thumb_next").gameObject, next_hero, "0", 0);
                HeroesPopup.SetLevelIcon(mNextLevelUpBar.FindChild("thumb_next/level").GetComponentsInChildren<Transform>(), mLevel);
            }
            else
            {
                // At level 1, the "x" sprite variant is used and no level icon is shown.
                NewStagePopup.SetHeroSprite(mNextLevelUpBar.FindChild("thumb_next").gameObject, next_hero, "x", 0);
                mNextLevelUpBar.FindChild("thumb_next/level").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Earned stars divided by the given threshold. For example, 10 stars against 40 gives
        /// 0.25.
        /// </summary>
        private float GetStarSlider(int nextStarCount)
        {
            return (float)mRealGetStarCount / (float)nextStarCount;
        }

        // 즉시 획득하기
        public void SetBtnGetNow()
        {
            // Recomputes from the user's hero-level star count rather than from the gauge's own
            // counts. bMaxLevel is true when the next level is above 1, which picks the get-now
            // button; a next level of 1 shows the unavailable notice instead.
            eHeroType next_hero = EquipmentStats.GetHeroToUpgradbleEquip(NewUserData.GetStarCountForHeroLv());
            int next_level = Mathf.Min(EquipmentStats.GetEquipClassForStarCount(next_hero, NewUserData.GetStarCountForHeroLv()) + 1, EquipmentStats.GetMaxEquipClass());

            ModelHeroLevel_Data.Data heroLevelDataN = HeroLevelDataManager.Get(next_hero, next_level);
            bool bMaxLevel = (next_level > 1);
            int violetLevel = EquipmentStats.GetEquipClassForStarCount(eHeroType.kViolet, NewUserData.GetStarCountForHeroLv());
            // At the top violet class the bar switches to the end state and may claim the reward.
            // It returns before the shared hiding below.
            if (violetLevel == EquipmentStats.GetMaxEquipClass())
            {
                SetBtnLevelupEnd();
                SendServerMaxLevelReward();
                return;
            }
            else
            {
                if (bMaxLevel == false)
                {
                    mUnavailable.SetActive(true);
                    // The notice text depends on whether the parent is the stage-clear popup.
                    ScriptManager.Inst.WriteTextWithScriptID(mUnavailable.transform.FindChild("Label").gameObject, mParent is NewStageClear ? 700038 : 400037);
                }
                else
                {
                    mBtnGetNow.SetActive(true);
                    new NguiButton(mBtnGetNow, 700036, gameObject, "OnBtnGetNow");
                }
            }

            mBtnGetFree.SetActive(false);
            mLevelUpEnd.SetActive(false);
        }

        // 무료로 획득하기
        public void SetBtnGetFree(int starCount)
        {
            // Records the count for OnBtnGetFree, then returns if there is no get-free button. At
            // the top violet class it takes the same end-and-reward branch as SetBtnGetNow.
            mGetFreeStarCount = starCount;
            if (mBtnGetFree == null)
                return;

            int violetLevel = EquipmentStats.GetEquipClassForStarCount(eHeroType.kViolet, NewUserData.GetStarCountForHeroLv());
            if (violetLevel == EquipmentStats.GetMaxEquipClass())
            {
                SetBtnLevelupEnd();
                SendServerMaxLevelReward();
                return;
            }

            // Playing lvgauge_upgradable also stops IncreaseStarCount from setting the level-up
            // state or returning to idle, because both checks read the last animation name.
            mAnimator.Play("lvgauge_upgradable", false);

            // Level 1 uses a different button label and also plays the hero-selected sound.
            new NguiButton(mBtnGetFree, mLevel == 1 ? 700037 : 700035, gameObject, "OnBtnGetFree");
            mBtnGetFree.SetActive(true);

            if(mLevel == 1)
            {
                SoundManager.Inst.Play(eSndEfm.kHeroSelected);
            }

            mUnavailable.SetActive(false);
            mBtnGetNow.SetActive(false);
            mLevelUpEnd.SetActive(false);
        }

        private void SendServerMaxLevelReward()
        {
            // Only a stage-clear parent claims the reward. Below the target, its buttons are
            // re-enabled at once and no request is sent.
            if(!(mParent is NewStageClear)) return;

            if(mRealGetStarCount < mNextStarCount) 
            {
                (mParent as NewStageClear).EnableButton(true);
                return;
            }

            // The server result is a list of ints that is only logged. A null result skips
            // GetCrystal.
            System.Action<object> resultMaxLevelReward = delegate(object param) {
                if (param != null)
                {
                    var pocket = (System.Collections.Generic.List<int>)param;
                    for (int i = 0; i < pocket.Count; ++i)
                        Debug.Log("RequestMaxLevelReward: " + pocket[i] + "\n");
                    GetCrystal();
                }
            };

            // The request carries the gauge's earned star count.
            NewNetManager.Self.RequestMaxLevelReward(resultMaxLevelReward, mRealGetStarCount);

        }

        // 결정 주기
        private void GetCrystal()
        {
            // Hides the next-star marker and plays the reward animation, then flies the crystal.
            // The parent's buttons come back only after the crystal finishes, and this needs
            // move_crystal_, so it runs only under a stage-clear parent.
            mNextStarGo.SetActive(false);
            mAnimator.Play("lvgauge_reward", false);
            mAnimator.SetEndCallback(() => 
            {
                move_crystal_.Get(() =>
                {
                    (mParent as NewStageClear).EnableButton(true);
                });
            });
        }

        // 레벨업 끝
        public void SetBtnLevelupEnd()
        {
            // Shows the end panel with its text and hides both action buttons; mUnavailable is
            // left in its current state.
            mLevelUpEnd.SetActive(true);
            ScriptManager.Inst.WriteTextWithScriptID(mLevelUpEnd.transform.FindChild("label").gameObject, 300040);
            mBtnGetNow.SetActive(false);
            mBtnGetFree.SetActive(false);
        }

        public void IncreaseStarCount()
        {
            // Example: with a target of 30 and 29 stars, this call makes 30, sets the level-up
            // state and fills the slider to 1.
            mRealGetStarCount++;
            mIsLevelUpState = (mRealGetStarCount >= mNextStarCount && mAnimator.LastAnimationName != "lvgauge_upgradable");
            mMyStarSlider.value = GetStarSlider(mNextStarCount);
            ScriptManager.Inst.WriteTextNumber(mMyStarLabel, mRealGetStarCount.ToString());
            // When the get animation ends, the bar returns to idle only while below the target. At
            // or above the target, or once lvgauge_upgradable is playing, the current animation
            // stays.
            mAnimator.Play("lvgauge_get", false);
            mAnimator.SetEndCallback(() => {
                if (mRealGetStarCount >= mNextStarCount && mAnimator.LastAnimationName != "lvgauge_upgradable")
                {
                }
                else if (mAnimator.LastAnimationName != "lvgauge_upgradable")
                {
                    mAnimator.Play("lvgauge_idle", false);
                }
            });
        }

        private void OnBtnViewAll()
        {
            // Ignored while the heroes popup is animating a level-up, or when a popup other than
            // heroes or result-clear is on top.
            if (mParent is HeroesPopup && (mParent as HeroesPopup).BeAnimatingLevelUp)
                return;

            if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes &&
               PopupManager.Instance.GetLastPopupType() != ePopup.kResultMatch3Clear)
                return;

            // Slides the current popups left and opens the roadmap at mNowStarCount, the value
            // given to Create.
            UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kLeft);
            RoadMapNew.Open(mNowStarCount);
        }

        // 즉시획득하기
        public void OnBtnGetNow()
        {
            // During inspection, or without a login, only the connection popup is shown.
            if (NewNetManager.Self.IsInspect || NewNetManager.Self.IsLogin == false)
            {
                InternetBadConnectionPopup.Open(null, false);
                return;
            }

            if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes &&
                PopupManager.Instance.GetLastPopupType() != ePopup.kResultMatch3Clear)
                return;


            // A heroes parent that is mid-animation ignores the press; otherwise its profile and
            // detail views close first.
            if (mParent is HeroesPopup)
            {
                if ((mParent as HeroesPopup).BeAnimatingLevelUp)
                    return;

                (mParent as HeroesPopup).CloseProfileAndStateDetail();
            }

            // These fields keep the hero, level and purchase size for LevelUpNow, which reads them
            // after the confirm popup's buy succeeds.
            mGetnextHero = EquipmentStats.GetHeroToUpgradbleEquip(NewUserData.GetStarCountForHeroLv());
            mGetNextLevel = Mathf.Min(EquipmentStats.GetEquipClassForStarCount(mGetnextHero, NewUserData.GetStarCountForHeroLv()) + 1, EquipmentStats.GetMaxEquipClass());
            mGetNextStarCount = (int)EquipmentStats.GetRequiredStarCount(mGetnextHero, mGetNextLevel);
            mGetBuyStarCount = mGetNextStarCount - NewUserData.GetStarCount();

            ModelHeroLevel_Data.Data heroLevelData = HeroLevelDataManager.Get(mGetnextHero, mGetNextLevel);
            ModelProduct_Data.Data productData = HeroLevelDataManager.GetProduct(heroLevelData.instant_up_product_);
            // A missing product logs and stops here, before the crystal HUD appears.
            if (productData == null)
            {
                Debug.Log("heroLevelData.instant_up_product_:"+heroLevelData.instant_up_product_ +"\n");
                Debug.Log("product id 존재하지 않습니다. \n");
                return;
            }
            // Example: 120 stars required with 100 owned means 20 stars to buy, and at a product
            // price of 5 that is 100 crystals.
            mCrystalCount = mGetBuyStarCount * (int)productData.crystal_price_;
            StartCoroutine(UiManager.Inst.hud_.AppearCrystal());

            // In a match-3 scene without the heroes popup, the heroes popup opens instead. Its
            // close callback refreshes the gauge and slides the stage-clear popup back. Every
            // other case opens the confirm popup with the computed price.
            if (GameManager.Scene == GameManager.eScene.kMatch3 && !PopupManager.Instance.IsOpen(ePopup.kHeroes))
            {
                if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes &&
                    PopupManager.Instance.GetLastPopupType() != ePopup.kResultMatch3Clear)
                    return;
                UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kLeft);
                UiManager.Inst.hud_.DisappearRainbowAndCrystal(1f);
                PopupManager.Instance.SetVisiblePopupBGOnHeroPop(false);
                HeroesPopup.Open(NewUserData.GetStarCountForHeroLv(), NewUserData.GetStarCount(), true, delegate()
                {
                    SetHeroInfo(NewUserData.GetStarCountForHeroLv());
                    if(UiManager.Inst.popup_.IsOpen(ePopup.kResultMatch3Clear))
                    {

                        NewStageClear stageClear = UiManager.Inst.popup_.Find<NewStageClear>() as NewStageClear;
                        stageClear.ShiftZero();
                    }
                });
            }
            else 
            {
                LevelupConfirmPopup.Open(this, mCrystalCount, mGetnextHero, mGetNextLevel);
            }
        }

        private void OnBtnGetFree()
        {
            // Same top-popup check as the other buttons. The heroes popup then opens with the
            // stored free count and the larger of the gauge count and the user's hero-level count.
            // Its close callback levels up the stage-clear popup and slides it back.
            if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes &&
               PopupManager.Instance.GetLastPopupType() != ePopup.kResultMatch3Clear)
                return;

            UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kLeft);
            UiManager.Inst.hud_.DisappearRainbowAndCrystal(1f);
            PopupManager.Instance.SetVisiblePopupBGOnHeroPop(false);
            HeroesPopup.Open(mGetFreeStarCount, Mathf.Max(mRealGetStarCount, NewUserData.GetStarCountForHeroLv()), mRealGetStarCount, false, delegate ()
            {
                NewStageClear stageClear = (UiManager.Inst.popup_.Find<NewStageClear>() as NewStageClear);
                stageClear.LevelUp();
                stageClear.ShiftZero();
            });
            // Runs while the heroes popup is open.
            StartCoroutine(GetFree());
        }

        /// <summary>
        /// After one second the get-free button hides, the stage-clear parent's buttons are enabled
        /// again and the gauge returns to idle.
        /// </summary>
        private IEnumerator GetFree()
        {
            yield return new WaitForSeconds(1f);
            mBtnGetFree.SetActive(false);
            (mParent as NewStageClear).EnableButton(true);
            mAnimator.Play("lvgauge_idle", false);
        }

        /// <summary>
        /// Destroys the arrow created in Start, and does nothing if it was never made.
        /// </summary>
        public void Release()
        {
            if (mArrow != null)
            {
                Destroy(mArrow);
            }
        }

        /// <summary>
        /// Destroys any earlier confirm instance so at most one exists and hides get-now. It then
        /// builds the confirm prefab beside the bar with the crystal price on its buy button.
        /// </summary>
        private void OpenLevelupConfirm()
        {
            if (mConfirmPop != null) {
                DestroyImmediate(mConfirmPop);
                mConfirmPop = null;
            }
            mBtnGetNow.SetActive(false);

            mConfirmPop = Instantiate(Resources.Load("UI/prefab_UI/popup_levelupconfirm")) as GameObject;
            Common.GO.SetLayer(mConfirmPop, LayerMask.NameToLayer("PopupLayer"));
            PopupObject.SetSortingLayer(mConfirmPop, "+4");
            ScriptManager.Inst.WriteTextNumber(mConfirmPop.transform.FindChild("btn_buy/Label").gameObject, mCrystalCount.ToString());
            new NguiButton(mConfirmPop.transform.FindChild("btn_buy").gameObject, gameObject, "OnBtnBuy");
            new NguiButton(mConfirmPop.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnQuit");
            mConfirmPop.transform.parent = mNextLevelUpBar.parent;
            mConfirmPop.transform.localPosition = Vector3.zero;
            mConfirmPop.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Relies on mGetnextHero, mGetNextLevel, mCrystalCount and mGetBuyStarCount as set by
        /// OnBtnGetNow. SetBtnGetNow refreshes the buttons before the request is sent.
        /// </summary>
        public void LevelUpNow()
        {
            SetBtnGetNow();

            ModelHeroLevel_Data.Data heroLevelData = HeroLevelDataManager.Get(mGetnextHero, mGetNextLevel);
            ModelProduct_Data.Data productData = HeroLevelDataManager.GetProduct(heroLevelData.instant_up_product_);

            // On server success, the upgradable hero is read before UpgradeStarCount is raised.
            // The HUD then animates the spend, crystals are deducted and the upgrade count becomes
            // current stars plus bought stars, after which a heroes parent plays its level-up.
            NewNetManager.Self.LevelUpNow(() => {
                eHeroType upgradableHero = EquipmentStats.GetHeroToUpgradbleEquip(NewUserData.GetStarCountForHeroLv());

                //파티클
                UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, -mCrystalCount);

                NewUserData.DecreaseCrystal(mCrystalCount);
                NewUserData.UpgradeStarCount = NewUserData.GetStarCount() + mGetBuyStarCount;

                if (mParent is HeroesPopup)
                    (mParent as HeroesPopup).LevelUp(upgradableHero);
                else if (mParent.type_ == ePopup.kResultMatch3Clear)
                {
                }

            }, productData.id_, mGetBuyStarCount);

            // Starts when the request is sent, not from the server callback.
            StartCoroutine(UpdateHeroInfo());
        }

        /// <summary>
        /// Waits one second, then redraws the gauge from NewUserData.UpgradeStarCount.
        /// </summary>
        IEnumerator UpdateHeroInfo()
        {
            yield return new WaitForSeconds(1f);

            SetHeroInfo(NewUserData.UpgradeStarCount);
        }
    }

    /// <summary>
    /// Confirmation popup for buying an instant level-up. It compares the hero at the target level
    /// with the level before and shows the crystal cost with buy and quit buttons.
    /// </summary>
    internal class LevelupConfirmPopup : PopupObject
    {
        private NguiButton mBtnBuy;
        private NguiButton mBtnClose;

        private LevelupBar mParent;
        private int mCrystalCount;
        public bool mPushBtn = false;

        eHeroType mHeroType;
        int mHeroLv;

        /// <summary>
        /// Opens through the popup manager and adds this component if it is missing. Start reads
        /// the fields set here to build the content.
        /// </summary>
        public static void Open(LevelupBar parent, int crystalCount, eHeroType herotype, int heroLv)
        {
            PopupObject popup = UiManager.Inst.popup_.Open(ePopup.kLevelUpConfirm);
            LevelupConfirmPopup compo = popup.gameObject.GetComponent<LevelupConfirmPopup>();
            if (compo == null)
                compo = popup.gameObject.AddComponent<LevelupConfirmPopup>();

            compo.mParent = parent;
            compo.mCrystalCount = crystalCount;
            compo.mHeroType = herotype;
            compo.mHeroLv = heroLv;
            compo.mPushBtn = false;
        }

        void Start()
        {
            // Loads the prefab for this popup type under the popup root. It is later reparented to
            // the gauge bar's own parent so it sits beside the bar.
            res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, GetPopupPrefabPath(type_), out Common.Res.result_);
            Common.GO.SetFamilyAndNormalize(PopupManager.Obj, res_);
            InitPosAndLayer();

            SetSortingLayer(res_, "+5");
            Common.GO.SetLayer(gameObject, LayerMask.NameToLayer("PopupLayer"));

            ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("btn_buy/Label_cost").gameObject, mCrystalCount);
            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("btn_buy/Label_1").gameObject, 700036);
            mBtnBuy = new NguiButton(res_.transform.FindChild("btn_buy").gameObject, gameObject, "OnBtnBuy");
            mBtnClose = new NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnQuit");
            res_.transform.parent = mParent.gameObject.transform.parent;
            res_.transform.localPosition = Vector3.zero;
            res_.transform.localScale = Vector3.one;

            ScriptManager.Inst.WriteText(res_.transform.FindChild("bar/Label_class").gameObject, Puzzle.Language.HeroScript.GetHeroJobName(mHeroType));
            ScriptManager.Inst.WriteText(res_.transform.FindChild("bar/Label_name").gameObject, Puzzle.Language.HeroScript.GetHeroName(mHeroType));
            HeroesPopup.SetLevelIcon(res_.transform.FindChild("bar/level").GetComponentsInChildren<Transform>(), mHeroLv);
            StatBar.DrawSkillInfo(res_.transform.FindChild("statbox").gameObject, mHeroType, mHeroLv);
            // The before box shows level mHeroLv - 1 next to the new level.
            StatBar.DrawSkillInfo(res_.transform.FindChild("statbox_before").gameObject, mHeroType, mHeroLv - 1);

            // The previous level is kept at 0 or above for the lookup.
            ModelHeroLevel_Data.Data heroLevelDataF = HeroLevelDataManager.Get(mHeroType, Mathf.Max(mHeroLv - 1, 0));
            ModelHeroLevel_Data.Data heroLevelDataN = HeroLevelDataManager.Get(mHeroType, mHeroLv);

            NewAnimator red_arrow_anim1 = NewAnimator.Get(res_.transform.FindChild("statbox/line1").gameObject);
            // Each stat row plays the up animation only when that stat differs between the two
            // levels; equal values play the normal one.
            red_arrow_anim1.Play(heroLevelDataF.skill_effect_ == heroLevelDataN.skill_effect_ ? "statbox_norm_open" : "statbox_up_open", false);
            NewAnimator red_arrow_anim2 = NewAnimator.Get(res_.transform.FindChild("statbox/line2").gameObject);
            red_arrow_anim2.Play(heroLevelDataF.score_bonus_ == heroLevelDataN.score_bonus_ ? "statbox_norm_open" : "statbox_up_open", false);
            NewAnimator red_arrow_anim3 = NewAnimator.Get(res_.transform.FindChild("statbox/line3").gameObject);
            red_arrow_anim3.Play(heroLevelDataF.shield_ == heroLevelDataN.shield_ ? "statbox_norm_open" : "statbox_up_open", false);

            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("statbox/line1/head/Label").gameObject, 300031);
            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("statbox/line2/head/Label").gameObject, 300032);
            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("statbox/line3/head/Label").gameObject, 300033);

            // Spawns the hero model chosen by color and scales it to 0.8. All its children,
            // inactive ones included, are moved to the popup layer.
            GameObject cha_heroPrefab = Spawner.Spawn("Puzzle_Mob/prefab/cha_" + MatchThree.Heroes.HeroColor.GetHeroColor(mHeroType), res_);

            //바꾼 레이어로 Hero 오브젝트(스쿼드, 파티션을 포함한)의 모든 자식 오브젝트들의 레이어를 바꾼다.
            Transform[] children = cha_heroPrefab.GetComponentsInChildren<Transform>(true);
            cha_heroPrefab.transform.localPosition = new Vector3(0f, -60f);
            cha_heroPrefab.transform.localScale = new Vector3(0.8f, 0.8f);
            SetSortingLayer(cha_heroPrefab, "+5");
            for (int i = 0; i < children.Length; ++i)
            {
                children[i].gameObject.layer = LayerMask.NameToLayer("PopupLayer");
            }

            res_.transform.FindChild("statbox/colorbar").GetComponent<UISprite>().color = MatchThree.Heroes.HeroColor.GetBGColor(mHeroType);
            NewHero.SetAppearance(cha_heroPrefab, mHeroType, mHeroLv);

            In(0f);
        }

        /// <summary>
        /// Disables the HUD buy button and this buy button and opens a wait popup before the
        /// connection check, so further presses have no effect meanwhile. mPushBtn records that buy
        /// was pressed.
        /// </summary>
        private void OnBtnBuy()
        {
            UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);
            mBtnBuy.SetEnabled(false);
            mPushBtn = true;
            WaitResponsePopup.Open(0f);
            NewNetManager.Self.InternetConnection((bool connected) => {

                if (connected)
                {
                    // With enough crystals the bar's LevelUpNow runs and this popup closes.
                    // Without enough, the crystal shop opens and re-enables buy when it closes.
                    if (NewUserData.IsHaveCrystal(mCrystalCount))
                    {
                        WaitResponsePopup.Close();
                        mBtnBuy.SetEnabled(true);
                        mParent.LevelUpNow();
                        OnBtnQuit();
                    }
                    else
                    {
                        UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kLeft);
                        BuyingCrystalPopup.Open(ePopup.kNone, delegate() {
                            ShiftZero();
                            mBtnBuy.SetEnabled(true);
                        });
                    }
                }
                else
                {
                    // With no connection both buttons stay disabled until the connection popup is
                    // closed.
                    mBtnBuy.SetEnabled(false);
                    mBtnClose.SetEnabled(false);
                    WaitResponsePopup.Close();
                    InternetBadConnectionPopup.Open(delegate () {
                        ShiftZero();
                        mBtnBuy.SetEnabled(true);
                        mBtnClose.SetEnabled(true);
                    }, false);
                }

            });
        }

        /// <summary>
        /// Closing while the heroes popup is open also hides the crystal HUD. Release repeats the
        /// same check when the popup is torn down.
        /// </summary>
        public void OnBtnQuit()
        {
            mBtnClose.SetEnabled(false);
            PopupManager.Close(this);
            if (PopupManager.Instance.IsOpen(ePopup.kHeroes))
                UiManager.Inst.hud_.DisappearCrystal();
        }

        public override void Release()
        {
            base.Release();

            if (PopupManager.Instance.IsOpen(ePopup.kHeroes))
                UiManager.Inst.hud_.DisappearCrystal();
        }
    }
}
