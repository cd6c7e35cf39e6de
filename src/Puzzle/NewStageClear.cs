/*
 * Shows the stage-clear result popup of a match-three stage and plays its reveal sequence. The
 * score counts up in two phases across two gauge sliders, and gauge stars light as thresholds are
 * passed. Badge stars then appear one by one with fireworks, newly earned stars fly to the level
 * bar, a free crystal may fly into the HUD, and on a first play a rainbow ball flies to the HUD
 * counter. Open creates or reuses the component and sets the stage numbers, which Start later
 * reads to load stage, reward and score data and build the view. Each step starts the next from an
 * animator end callback, a coroutine or an NGUI tween finish message, so the Retry and Continue
 * buttons stay disabled until the chain reaches its end, and they then leave through an episode
 * clear, the achievement popup or the world map.
 */
using Common;
using DG.Tweening;
using MatchThree;
using NGUI_Extend;
using Puzzle;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Puzzle
{
    namespace Popup
    {
        namespace GamePopup
        {
            public class NewStageClear : NewStagePopup
            {
                private const float GAUGESTARRATE = 0.85f;

                /// <summary>
                /// Star count for the hero level, read at Start. It seeds the level bar, and it is
                /// passed on to the achievement popup, the world-map return and SetBtnGetFree.
                /// </summary>
                private int mMyStarCount;

                private NGUI_Extend.NguiButton mBtnRetry;
                private NGUI_Extend.NguiButton mBtnContinue;

                /// <summary>
                /// Full-gauge score before correction: the third star threshold scaled by 100/85,
                /// so that threshold sits at 85% of it.
                /// </summary>
                private int mStandard;
                /// <summary>
                /// Index 0 holds game plus bonus score and index 1 the hero score. Start overwrites
                /// both, so the initial numbers only stand until Start runs.
                /// </summary>
                private int[] mScores = new int[2] { 2500, 10000 };
                private UISlider[] mScoreSliders = new UISlider[2]; // 0 - Tile Matching Bonus 1 - Rainbow Magic Bonus

                /// <summary>
                /// Score shown as a completely full gauge; every slider value is the running score
                /// divided by this, capped.
                /// </summary>
                private int mGauge100PercentValue;

                /// <summary>
                /// Per-frame step of the first count-up; Start recomputes it from the larger of the
                /// total score and the third star threshold.
                /// </summary>
                private int mAddValueForAnimation = 50;
                /// <summary>
                /// Per-frame step of the second count-up, recomputed in Start the same way with a
                /// different divisor and cap.
                /// </summary>
                private int mAddBonousValueForAnimation = 50;
                /// <summary>
                /// Either 1 or the total score divided by mStandard. Scores are divided by it
                /// before the gauge star lookup in AnimateGetStarAndCrystal.
                /// </summary>
                private float mCorrectionRate = 1.0f; // 200%를 넘지 못하도록 별 1개가 스탠다드 점수보다 적을시 보정값을 걸어줌

                private GameObject mScoreLabel;
                private GameObject mBonusScoreLabel;

                private NewAnimator mRainbowBallAnimator;
                /// <summary>
                /// Stored record for this stage, taken at Start. Its star count decides which badge
                /// stars count as earned before, its reward flag whether the free crystal shows,
                /// and a score of zero or less marks a first play.
                /// </summary>
                private NewUserData.Stage mHistory;
                private Model.StageModel mStageModel;
                private NewAnimator mHighscoreAnimator;

                /// <summary>
                /// Star score thresholds of the world, read at indexes 0 to 2; index 2 is the
                /// highest and scales both the gauge and the marker positions.
                /// </summary>
                private List<int> mStarScoreData = new List<int>();
                /// <summary>
                /// Badge star animators for star1 to star3 in order, filled by
                /// SetHistoryStarAndCrystal and indexed by star number minus one.
                /// </summary>
                private List<NewAnimator> mStarAnimators = new List<NewAnimator>();
                /// <summary>
                /// Gauge marker animators for star1 to star3 in order, filled by SetGaugeStar and
                /// indexed by star count minus one.
                /// </summary>
                private List<NewAnimator> mGaugeStarAnimators = new List<NewAnimator>();

                /// <summary>
                /// Four control points of the cubic Bezier that the rainbow ball follows.
                /// </summary>
                private Vector3[] mPath = new Vector3[4];

                private int mEpNo;
                private int mStageNo;
                private int mWorldNo;
                private int mCrystalCount;
                /// <summary>
                /// Set once the tutorial hand has been placed on Continue; from then on
                /// EnableButton leaves Retry disabled.
                /// </summary>
                private bool mIs1Stage;
                private bool mFirstPlay;

                private NewAnimator mScoreAnimator;
                private NewAnimator mCrystalAnimator;
                private LevelupBar mLevelupBar;

                private float mSoundStart = 0f;

                /// <summary>
                /// mTime advances toward mEndTime in MoveAddRainbow. It is a field, so it keeps its
                /// value between calls.
                /// </summary>
                private float mEndTime = 0.6f;
                private float mTime;

                /// <summary>
                /// Stars reached by this clear's total score. It decides how many badge star
                /// coroutines run and which one ends the sequence.
                /// </summary>
                private int mGetStarCount;

                /// <summary>
                /// Static, so every instance shares it. Open sets it from the leaderboard before
                /// the result is shown, and the total must exceed it for the high-score badge to
                /// appear.
                /// </summary>
                private static int mHighScore = 0;

                /// <summary>
                /// Closes any open popups, opens the clear popup and adds this component if the
                /// prefab lacks it. The stage numbers must be set here, because Start, which Unity
                /// runs afterwards, reads them.
                /// </summary>
                public static void Open(int ep_no, int world_no)
                {
                    if (PopupManager.Instance.IsActivatePopup() == true)
                        PopupManager.Instance.CloseAll();

                    PopupObject obj = UiManager.Inst.popup_.Open(ePopup.kResultMatch3Clear);
                    NewStageClear e = obj.gameObject.GetComponent<NewStageClear>();
                    if (e == null)
                    {
                        e = obj.gameObject.AddComponent<NewStageClear>();
                    }
                    e.mEpNo = ep_no;
                    // The stage number is derived from the world stage number; both are kept
                    // because the data lookups in Start need the episode, stage and world numbers
                    // together.
                    e.mStageNo = NewWorldManager.GetStageNoForWorldStageNo(world_no);
                    e.mWorldNo = world_no;

                    mHighScore = NewLeaderBoard.Self.GetMyHighScore(world_no);

                    SoundManager.Inst.Play(eSndEfm.kGameResultClear);
                }

                private void Awake()
                {

                }

                // Use this for initialization
                private void Start()
                {
                    // Builds the whole view in one pass, then hands over to the score sequence
                    // through the end callback of the first score clip. SetHistoryStarAndCrystal
                    // and SetGaugeStar must run here before any count-up, since the later steps
                    // index the animator lists they fill.
                    mSoundStart = 0f;
                    mMyStarCount = NewUserData.GetStarCountForHeroLv();
                    mHistory = NewUserData.GetStage(NewMatch3Manager.Self.StageIndex).Clone();

                    mStageModel = (GameData.GetStageModel(mEpNo, mStageNo, mWorldNo)).Clone() as Model.StageModel;

                    // StarScoreData
                    mStarScoreData = NewScoreManager.GetStarScores(mWorldNo);
                    // End


                    // History
                    ModelReward_Data.Data rewardData = NewDataManager.RewardData.Get(mStageModel.reward_id_);
                    mCrystalCount = rewardData.crystal_;
                    mScores[0] = NewScoreManager.game_score_ + NewScoreManager.bonus_score_;
                    mScores[1] = NewScoreManager.hero_score_;
                    // With thresholds 3000, 6000 and 8500, mStandard is 8500*100/85 = 10000. A
                    // total of 8000 gives stageScore 9411, which is not above 10000, so the rate
                    // stays 1 and the full gauge is 10000. A total of 12000 gives stageScore
                    // 14117, so the rate is 1.2 and the full gauge becomes 12000, exactly the
                    // total. A total of 9000 gives a rate of 0.9 and a full gauge of 9000.
                    mStandard = mStarScoreData[2] * 100 / 85;
                    int stageScore = (mScores[0] + mScores[1]) * 100 / 85;
                    mCorrectionRate = (stageScore <= mStandard) ? 1.0f : (float)((float)(mScores[0] + mScores[1]) / (float)mStandard);
                    mGauge100PercentValue = (int)((float)mStandard * mCorrectionRate);
                    // End

                    mGetStarCount = NewScoreManager.GetStarCount((short)mWorldNo, mScores[0] + mScores[1]);

                    // Steps are sized so each count-up takes about a fixed number of frames. With
                    // a larger value of 20000, the first phase adds 800 per frame over 25 frames
                    // and the second adds 166 per frame. The caps of 1280 and 250 take over above
                    // 32000 and 30000 respectively.
                    int maxScore = Mathf.Max(mScores[0] + mScores[1], mStarScoreData[2]);
                    mAddValueForAnimation = Mathf.Min(maxScore / 25, 1280);
                    mAddBonousValueForAnimation = Mathf.Min(maxScore / 120, 250);

                    // Instantiates the popup prefab into res_; every FindChild path below is
                    // relative to it.
                    res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, PopupObject.GetPopupPrefabPath(type_), out Common.Res.result_);

                    // 첫 스테이지에서는 프리 크리스탈 제거
                    if (mWorldNo == 1)
                    {
                        // Both the popup crystal and the crystal holder on the third star are
                        // hidden, matching the mWorldNo != 1 checks in SetHistoryStarAndCrystal
                        // and AnimationWappenStar.
                        res_.transform.FindChild("wappen/obj_freecrystal").gameObject.SetActive(false);
                        res_.transform.FindChild("wappen/stars/star3/crystalholder").gameObject.SetActive(false);
                    }
                    // End

                    GO.SetFamilyAndNormalize(PopupManager.Obj, res_);
                    InitPosAndLayer(0);

                    // The level bar starts with the same count for its current and target values;
                    // IncreaseStarCount later adds each new star. It is given this popup and the
                    // total star count from NewUserData.
                    mLevelupBar = LevelupBar.Create(res_.transform.FindChild("obj_lvgauge").gameObject, mMyStarCount, mMyStarCount, this, NewUserData.GetStarCount());

                    mScoreAnimator = NewAnimator.Get(res_.transform.FindChild("4_content1_stroke/score").gameObject);
                    // Slider 0 is the tile matching gauge and slider 1 the second gauge, taken in
                    // child order; both start empty.
                    mScoreSliders = res_.transform.FindChild("4_content1_stroke/score/scoregauge").gameObject.GetComponentsInChildren<UISlider>();
                    for (int i = 0; i < mScoreSliders.Length; i++)
                    {
                        mScoreSliders[i].value = 0.0f;
                    }
                    mScoreLabel = res_.transform.FindChild("4_content1_stroke/score/scorecount").gameObject;
                    ScriptManager.Inst.WriteTextNumber(mScoreLabel, "0");

                    mBonusScoreLabel = res_.transform.FindChild("4_content1_stroke/score/scoretype/add1").gameObject;
                    // The bonus label starts at the full hero score and counts down to zero in
                    // GetRainboMagicBonusScore.
                    ScriptManager.Inst.WriteThreeDigitCommaStringFormat(mBonusScoreLabel, mScores[1]);

                    mHighscoreAnimator = NewAnimator.Get(res_.transform.FindChild("4_content1_stroke/score/highscore").gameObject);

                    SetBG(mEpNo, mStageNo);
                    UiManager.TextString(res_.transform.FindChild("wappen/stagecount").gameObject, mWorldNo.ToString());
                    SetHistoryStarAndCrystal((int)mHistory.mStar, (bool)mHistory.mIsRewarded, mStageModel.reward_id_);
                    SetGaugeStar();

                    ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("4_content1_stroke/score/scoredetail/label0").gameObject, eGameScript.kTileMatchingBonus);
                    ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("4_content1_stroke/score/scoredetail/label1").gameObject, eGameScript.kRainboMagicBonus);

                    ScriptManager.Inst.WriteThreeDigitCommaStringFormat(res_.transform.FindChild("4_content1_stroke/score/scoredetail/add0").gameObject, mScores[0]);
                    ScriptManager.Inst.WriteThreeDigitCommaStringFormat(res_.transform.FindChild("4_content1_stroke/score/scoredetail/add1").gameObject, mScores[1]);

                    // Starts the chain: appear clip, then the first count-up from its end
                    // callback.
                    mScoreAnimator.Play("scorecount_appear1");
                    mScoreAnimator.SetEndCallback(() =>
                    {
                        StartCoroutine(GetTileMatchingBonusScore());
                    });

                    // Both buttons are built with text ids and handler names, then disabled until
                    // the sequence ends.
                    mBtnRetry = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_retry").gameObject, 400035, gameObject, "OnBtnMsgRetry");
                    mBtnContinue = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_continue").gameObject, 400036, gameObject, "OnBtnMsgContinue");
                    EnableButton(false);

                    // mFirstPlay is taken from the stored record and shows the first-play block
                    // that holds the rainbow ball.
                    mFirstPlay = (mHistory.mScore <= 0);
                    res_.transform.FindChild("4_content1_stroke/result/first").gameObject.SetActive(mFirstPlay);

                    // The up and down buttons open and close the score detail panel; their
                    // handlers check the score animator state.
                    new NGUI_Extend.NguiButton(res_.transform.FindChild("4_content1_stroke/score/btn_up").gameObject, gameObject, "OnBtnMsgOpenPopup");
                    new NGUI_Extend.NguiButton(res_.transform.FindChild("4_content1_stroke/score/scoredetail/btn_down").gameObject, gameObject, "OnBtnMsgClosePopup");

                    // The popup is placed at x 1024 before Into runs, and SetLeaderBoardPos makes
                    // the leaderboard follow its x every frame.
                    res_.transform.localPosition = new Vector3(1024f, 160f);
                    // The leaderboard index counts 25 per episode: episode 2, stage 3 gives 28.
                    OpenLeaderBoard(25 * (mEpNo - 1) + mStageNo);


                    mRainbowBallAnimator = NewAnimator.Get(res_.transform.FindChild("4_content1_stroke/result/first/obj_rainbow").gameObject);

                    StartCoroutine(Into());
                }

                private IEnumerator Into()
                {
                    // Waits half a second, then runs the popup's entry and shows the HUD rainbow
                    // and crystal counters with their buy buttons disabled for the rest of the
                    // popup.
                    yield return new WaitForSeconds(0.5f);
                    In(res_.transform.localPosition.y);
                    UiManager.Inst.hud_.AppearRainbowAndCrystal();
                    UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);
                    UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(false);

                    SetLeaderBoardPos();
                }

                private void SetLeaderBoardPos()
                {
                    if (res_ != null)
                    {
                        // Only x and z follow the popup, because the y offset added here is
                        // overwritten with a fixed -470.
                        Vector3 v3 = res_.transform.localPosition + new Vector3(0, -470f, 0);
                        v3.y = -470f;
                        NewLeaderBoard.Self.transform.localPosition = v3;
                    }
                }

                // Update is called once per frame
                private void Update()
                {
                    // Runs every frame so the leaderboard stays under the popup while it slides
                    // in.
                    SetLeaderBoardPos();
                }

                /// <summary>
                /// Spawns one firework effect on the popup after the given delay;
                /// AnimationWappenStar staggers several of them 0.2 s apart.
                /// </summary>
                private IEnumerator AnimateFirework(float delay)
                {
                    yield return new WaitForSeconds(delay);
                    SoundManager.Inst.Play(eSndEfm.kFireWork);

                    GameObject efx = Spawner.Spawn("UI/prefab_parts/efx_starfirework", res_);
                    efx.transform.localScale = Vector3.one;
                    // The integer overload of Random.Range excludes its upper bound, so x is a
                    // whole number from -310 to 299 and y from -290 to 279.
                    efx.transform.localPosition = new Vector3(Random.Range(-310, 300), Random.Range(-290, 280));
                    UiManager.SetPopupLayer(efx, LayerMask.NameToLayer("PopupLayer"));
                }

                /// <summary>
                /// First count-up, one step per frame from 0 to mScores[0]. Each step updates
                /// slider 0, the score label and the gauge markers, and the end of the loop chains
                /// into the second phase.
                /// </summary>
                private IEnumerator GetTileMatchingBonusScore()
                {
                    int addScore = 0;
                    mScoreAnimator.Play("scorecount_up1");

                    while (addScore < mScores[0])
                    {
                        addScore += mAddValueForAnimation;
                        addScore = Mathf.Min(addScore, mScores[0]);

                        // Slider 0 stops at 0.97 when a hero score follows and at 1 otherwise. For
                        // example, 9000 against a full gauge of 10000 gives 0.9.
                        mScoreSliders[0].value = Mathf.Min((float)addScore / (float)mGauge100PercentValue, mScores[1] > 0 ? 0.97f : 1f);
                        ScriptManager.Inst.WriteThreeDigitCommaStringFormat(mScoreLabel, addScore);
                        AnimateGetStarAndCrystal(addScore);

                        yield return null;
                    }

                    StartCoroutine(AppearRainboMagicBonusScore());
                }

                /// <summary>
                /// Plays the second appear clip and attaches the end callback one frame later; that
                /// callback starts the second count-up.
                /// </summary>
                private IEnumerator AppearRainboMagicBonusScore()
                {
                    mScoreAnimator.Play("scorecount_appear2");
                    yield return null;

                    mScoreAnimator.SetEndCallback(() =>
                    {
                        StartCoroutine(GetRainboMagicBonusScore());
                    });
                }

                /// <summary>
                /// Second count-up: the total runs from mScores[0] to the full sum while the bonus
                /// label runs down from mScores[1]. With scores 6000 and 1000 and a step of 166,
                /// the sixth frame shows 6996 and 4, and the seventh is clamped to 7000 and 0.
                /// </summary>
                private IEnumerator GetRainboMagicBonusScore()
                {
                    int addScore = 0;
                    int score = mScores[0] + mScores[1];
                    int bonusScore = mScores[1];
                    addScore = mScores[0];

                    mScoreAnimator.Play("scorecount_up2");
                    while (addScore < score)
                    {
                        addScore += mAddBonousValueForAnimation;
                        bonusScore -= mAddBonousValueForAnimation;
                        addScore = Mathf.Min(addScore, score);
                        bonusScore = Mathf.Max(0, bonusScore);

                        // Slider 1 shows the running total rather than only the hero part, capped
                        // at a full gauge.
                        mScoreSliders[1].value = Mathf.Min((float)addScore / (float)mGauge100PercentValue, 1f);
                        ScriptManager.Inst.WriteThreeDigitCommaStringFormat(mScoreLabel, addScore);
                        ScriptManager.Inst.WriteThreeDigitCommaStringFormat(mBonusScoreLabel, bonusScore);
                        AnimateGetStarAndCrystal(addScore);

                        yield return null;
                    }

                    StartCoroutine(GetHeroBonusScore());
                }

                private IEnumerator GetHeroBonusScore()
                {
                    // This step has no count of its own. It only shows the high-score badge when
                    // the total beats mHighScore, plays the final clip, which loops into its idle,
                    // and moves on.
                    yield return null;

                    mHighscoreAnimator.gameObject.SetActive((mScores[0] + mScores[1] > mHighScore));

                    mScoreAnimator.Play("scorecount_fin");
                    mScoreAnimator.SetEndCallback(() => { mScoreAnimator.Play("scorecount_finidle"); });

                    StartCoroutine(NextClearScore());
                }

                private IEnumerator NextClearScore()
                {
                    // With no stars, goes straight to the rainbow step and enables the buttons.
                    // Otherwise it starts one badge star coroutine per earned star at the same
                    // time; each delays itself by its index, and only the last one ends the
                    // sequence.
                    yield return null;

                    if (mGetStarCount == 0)
                        StartCoroutine(MoveAddRainbow(() => { mLevelupBar.SetBtnGetNow(); EnableButton(true); }));
                    else
                    {
                        for (int i = 0; i < mGetStarCount; i++)
                            StartCoroutine(AnimationWappenStar(i));
                    }
                }

                private IEnumerator MoveAddRainbow(System.Action callback)
                {
                    // When this is not a first play, the callback runs at once. On a first play
                    // the rainbow ball first flies to the HUD rainbow counter and one rainbow is
                    // added, up to the configured maximum.
                    if (mFirstPlay)
                    {
                        // The HUD position is converted from the UI camera to the popup camera's
                        // world space by way of screen coordinates.
                        Vector3 screenPoint = UiManager.Inst.ui_camera_.WorldToScreenPoint(UiManager.Inst.hud_.RainbowPos());
                        Vector3 target_pos = PopupManager.Cam.ScreenToWorldPoint(screenPoint);

                        // The control points are the start, a point 0.15625 above the start, a
                        // point 0.3125 to the right of the target, and the target.
                        mPath[0] = mRainbowBallAnimator.gameObject.transform.position;
                        mPath[1] = new Vector3(mRainbowBallAnimator.gameObject.transform.position.x, mRainbowBallAnimator.gameObject.transform.position.y + (0.15625f));
                        mPath[2] = new Vector3(target_pos.x + 0.3125f, target_pos.y);
                        mPath[3] = new Vector3(target_pos.x, target_pos.y);

                        while (mTime < mEndTime)
                        {
                            // mTime grows at 0.6 of frame time, so reaching mEndTime of 0.6 takes
                            // about one second; Sinerp eases the 0 to 1 progress.
                            mTime += Time.deltaTime * 0.6f;
                            var t = Mathfx.Sinerp(0, 1, mTime / mEndTime);
                            mRainbowBallAnimator.transform.position = Mathfx.CalculateBezier(t, mPath[0], mPath[1], mPath[2], mPath[3]);

                            // Depth is reset to local z 0 after each world-space Bezier move.
                            Vector3 vec = mRainbowBallAnimator.transform.localPosition;
                            vec.z = 0;
                            mRainbowBallAnimator.transform.localPosition = vec;

                            yield return null;
                        }

                        int max_rainbow = GameData.TableData.GetDefaultSetting(eDefaultSetting.kMaxCountForRainbow);
                        if (NewUserData.Rainbow < max_rainbow)    
                            NewUserData.Rainbow++;
                       
                        // Plays the plus clip and deactivates the ball when it ends.
                        mRainbowBallAnimator.Play("rainbow_plus");
                        mRainbowBallAnimator.SetEndCallback(() => { mRainbowBallAnimator.gameObject.SetActive(false); });
                    }
                    if (callback != null)
                        callback();
                }

                public void EnableButton(bool enabled)
                {
                    // On the first enable in world 1 while stage 1 is not yet recorded as cleared,
                    // this puts a tutorial hand on Continue and disables Retry. From then on
                    // mIs1Stage keeps Retry disabled whatever value is passed.
                    if (enabled && mWorldNo == 1 && !NewUserData.IsClearStage(1) && mIs1Stage == false)
                    {
                        mIs1Stage = true;

                        GameObject new_object = Instantiate(Resources.Load("Tutorial/prefab/obj_tut_hand")) as GameObject;
                        new_object.transform.parent = mBtnContinue.go_.transform;

                        new_object.transform.localPosition = new Vector3(113, -32, 0);
                        new_object.transform.localScale = Vector3.one;
                        new_object.layer = LayerMask.NameToLayer("PopupLayer");
                        // The layer is set on every child, since a Unity layer belongs to each
                        // object and is not inherited from its parent.
                        Transform[] childs = new_object.GetComponentsInChildren<Transform>(true);
                        for (int i = 0; i < childs.Length; i++)
                            childs[i].gameObject.layer = new_object.layer;

                        mBtnRetry.SetEnabled(false);
                    }

                    if (mIs1Stage == false)
                        mBtnRetry.SetEnabled(enabled);

                    mBtnContinue.SetEnabled(enabled);
                }

                private void AnimateGetStarAndCrystal(int score)
                {
                    // Looks up the star count for the score divided by mCorrectionRate; with a
                    // rate of 1.2, a running score of 12000 is looked up as 10000. Each step
                    // checks only the marker at index count minus one, and plays it only while it
                    // is still off.
                    int starCount = NewScoreManager.GetStarCount((short)mWorldNo, (int)((float)score / (mCorrectionRate)));
                    if (starCount < 1)
                        return;

                    if (mGaugeStarAnimators[starCount - 1].LastAnimationName == "clearscore_gaugestar_off")
                        mGaugeStarAnimators[starCount - 1].Play("clearscore_gaugestar_on");
                }

                private IEnumerator AnimationWappenStar(int count)
                {
                    // The firework count is the total divided by 10000, clamped to 2..5: 5000
                    // gives 2, 34000 gives 3 and 90000 gives 5. Each star coroutine spawns its own
                    // batch.
                    int fireworkcount = Mathf.Max(((mScores[0] + mScores[1]) / 10000), 2);
                    fireworkcount = Mathf.Min(fireworkcount, 5);

                    for (int i = 0; i < fireworkcount; i++)
                    {
                        StartCoroutine(AnimateFirework(i * 0.2f));
                    }

                    // Staggers the stars: star 0 at 0 s, star 1 at 0.4 s, star 2 at 0.8 s.
                    yield return new WaitForSeconds(count * 0.4f);
                    // A star earned in an earlier play only reappears, and if it is the last one,
                    // its end callback finishes the sequence.
                    if (mStarAnimators[count].LastAnimationName == "star_earned_off_idle")
                    {
                        StartCoroutine(PlayGetStarSound());
                        mStarAnimators[count].Play("star_earned_appear");
                        mStarAnimators[count].SetEndCallback(() =>
                        {
                            if (mGetStarCount == count + 1)
                                StartCoroutine(MoveAddRainbow(() => { mLevelupBar.SetBtnGetNow(); EnableButton(true); }));
                        });
                    }
                    else if (mStarAnimators[count].LastAnimationName == "star_new_off_idle")
                    {
                        // A newly earned star appears. After 0.4 s a star point flies to the level
                        // bar and the crystal may leave, and after 2 s more the level bar counts
                        // the star.
                        StartCoroutine(PlayGetStarSound());
                        mStarAnimators[count].Play("star_new_appear");
                        yield return new WaitForSeconds(0.4f);

                        StarPoint.Create(res_, mStarAnimators[count].gameObject.transform.position, mLevelupBar.MyStarPos);
                        // The free crystal comes with the third star, and only outside world 1, if the
                        // stage reward has not been collected yet and its amount is positive. This
                        // follows the same rule SetHistoryStarAndCrystal uses to show it.
                        if (count == 2 && (bool)mHistory.mIsRewarded == false && mCrystalCount > 0 && mWorldNo != 1)
                        {
                            // Starts the crystal chain: a 200-unit drop in 0.6 s, then SizeUp,
                            // MoveIntoCrystalUI and IncreaseAndRemove follow. Each is reached by
                            // the method name that the finishing tween sends to this GameObject.
                            mCrystalAnimator.Play("clearcrystal_get");
                            SoundManager.Inst.Play(eSndEfm.kRecoveryTree);
                            TweenPosition tp = mCrystalAnimator.gameObject.GetComponent<TweenPosition>();
                            if (tp == null)
                            {
                                tp = mCrystalAnimator.gameObject.AddComponent<TweenPosition>();
                            }
                            tp.method = UITweener.Method.EaseIn;
                            tp.from = new Vector3(mCrystalAnimator.gameObject.transform.localPosition.x, mCrystalAnimator.gameObject.transform.localPosition.y, 0f);
                            tp.to = new Vector3(mCrystalAnimator.gameObject.transform.localPosition.x, mCrystalAnimator.gameObject.transform.localPosition.y - 200.0f, 0f);
                            tp.eventReceiver = gameObject;
                            tp.duration = 0.6f;
                            tp.callWhenFinished = "SizeUp"; // 다음 실행할 Method 명시
                            tp.ResetToBeginning();
                            tp.Play(true);
                        }

                        yield return new WaitForSeconds(2.0f);

                        mLevelupBar.IncreaseStarCount();

                        if (mGetStarCount == count + 1)
                        {
                            // In the level-up state the buttons are not enabled here;
                            // SetBtnGetFree is called with the star count from Start instead.
                            if (mLevelupBar.IsLevelUpState)
                            {
                                StartCoroutine(MoveAddRainbow(() => { mLevelupBar.SetBtnGetFree(mMyStarCount); }));
                            }
                            else
                                StartCoroutine(MoveAddRainbow(() => { mLevelupBar.SetBtnGetNow(); EnableButton(true); }));
                        }
                    }
                }

                /// <summary>
                /// 크리스탈을 키운다.
                /// </summary>
                private void SizeUp()
                {
                    // Called by name when the drop tween ends. The crystal rises 50 units in 0.3 s
                    // while scaling to 1 over 0.4 s. The longer scale tween names the next step,
                    // and the reused TweenPosition gets its finish target cleared.
                    TweenPosition tp = mCrystalAnimator.gameObject.GetComponent<TweenPosition>();
                    if (tp == null)
                    {
                        tp = mCrystalAnimator.gameObject.AddComponent<TweenPosition>();
                    }
                    tp.method = UITweener.Method.EaseIn;
                    tp.from = new Vector3(mCrystalAnimator.gameObject.transform.localPosition.x, mCrystalAnimator.gameObject.transform.localPosition.y, 0f);
                    tp.to = new Vector3(mCrystalAnimator.gameObject.transform.localPosition.x, mCrystalAnimator.gameObject.transform.localPosition.y + 50.0f, 0f);
                    tp.eventReceiver = gameObject;
                    tp.duration = 0.3f;
                    tp.callWhenFinished = null; // 다음 실행할 Method 명시
                    tp.ResetToBeginning();
                    tp.Play(true);

                    TweenScale ts = mCrystalAnimator.gameObject.GetComponent<TweenScale>();
                    if (ts == null)
                    {
                        ts = mCrystalAnimator.gameObject.AddComponent<TweenScale>();
                    }
                    ts.method = UITweener.Method.Linear;
                    ts.from = new Vector3(mCrystalAnimator.gameObject.transform.localScale.x, mCrystalAnimator.gameObject.transform.localScale.y, mCrystalAnimator.gameObject.transform.localScale.z);
                    ts.to = new Vector3(1.0f, 1.0f, 1.0f);
                    ts.eventReceiver = gameObject;
                    ts.duration = 0.4f;
                    ts.callWhenFinished = "MoveIntoCrystalUI"; // 다음 실행할 Method 명시
                    ts.ResetToBeginning();
                    ts.Play(true);
                }

                /// <summary>
                /// 실행시 크리스탈 UI로 이동한다.
                /// </summary>
                private void MoveIntoCrystalUI()
                {
                    // The tween finish message calls this plain method, which starts the coroutine
                    // that holds the half-second wait.
                    StartCoroutine(AnimateMoveIntoCrystalUI());
                }

                /// <summary>
                /// 크리스탈 UI로 이동한다.
                /// </summary>
                private IEnumerator AnimateMoveIntoCrystalUI()
                {
                    yield return new WaitForSeconds(0.5f);

                    TweenPosition tp = mCrystalAnimator.gameObject.GetComponent<TweenPosition>();
                    if (tp == null)
                    {
                        tp = mCrystalAnimator.gameObject.AddComponent<TweenPosition>();
                    }
                    // Switches the reused TweenPosition to world space, because the target is the
                    // HUD crystal position converted into popup camera world coordinates.
                    tp.worldSpace = true;
                    tp.method = UITweener.Method.EaseIn;
                    Vector3 screenPoint = UiManager.Inst.ui_camera_.WorldToScreenPoint(UiManager.Inst.hud_.CrystalPos());
                    Vector3 target_pos = PopupManager.Cam.ScreenToWorldPoint(screenPoint);
                    tp.from = new Vector3(mCrystalAnimator.gameObject.transform.position.x, mCrystalAnimator.gameObject.transform.position.y, 0f);
                    tp.to = new Vector3(target_pos.x, target_pos.y, 0f);
                    tp.eventReceiver = gameObject;
                    tp.duration = 0.4f;
                    tp.callWhenFinished = "IncreaseAndRemove"; // 다음 실행할 Method 명시
                    tp.ResetToBeginning();
                    tp.Play(true);

                    TweenScale ts = mCrystalAnimator.gameObject.GetComponent<TweenScale>();
                    if (ts == null)
                    {
                        ts = mCrystalAnimator.gameObject.AddComponent<TweenScale>();
                    }
                    ts.method = UITweener.Method.Linear;
                    ts.from = new Vector3(mCrystalAnimator.gameObject.transform.localScale.x, mCrystalAnimator.gameObject.transform.localScale.y, mCrystalAnimator.gameObject.transform.localScale.z);
                    // Shrinks to 0.8 while moving; IncreaseAndRemove, sent by the position tween,
                    // sets the scale to zero at the end.
                    ts.to = new Vector3(0.8f, 0.8f, 1.0f);
                    ts.eventReceiver = gameObject;
                    ts.duration = 0.35f;
                    ts.callWhenFinished = null; // 다음 실행할 Method 명시
                    ts.ResetToBeginning();
                    ts.Play(true);
                }

                /// <summary>
                /// 크리스탈 팝업 없애고 크리스탈 UI 값 증가
                /// </summary>
                private void IncreaseAndRemove()
                {
                    // The crystal is hidden by zero scale and is not deactivated.
                    mCrystalAnimator.gameObject.transform.localScale = Vector3.zero;

                    // The amount credited comes from the reward of the stage-guide row keyed by a
                    // fixed base plus the stage index, not from mCrystalCount, and nothing is
                    // credited if either lookup returns null. The HUD animation starts from the
                    // crystal value before the increase.
                    ModelStageGuide_Data.Data stageGuideData = NewDataManager.StageGuideData.Get(3400000 + NewMatch3Manager.Self.StageIndex);
                    if (stageGuideData != null)
                    {
                        ModelReward_Data.Data rewardData = NewDataManager.RewardData.Get(stageGuideData.reward_id_);
                        if (rewardData != null)
                        {
                            UiManager.Inst.hud_.AnimateCrystalValue(NewUserData.Crystal, rewardData.crystal_);
                            NewUserData.IncreaseCrystal(rewardData.crystal_);
                        }
                    }
                }

                private IEnumerator PlayGetStarSound()
                {
                    // The sound plays 0.3 s after the star clip starts.
                    yield return new WaitForSeconds(0.3f);

                    SoundManager.Inst.Play(eSndEfm.kGameResultGahterStar);
                }

                private void SetHistoryStarAndCrystal(int earnedStarCount, bool isReswarded, int rewardId)
                {
                    // Stars Init
                    Transform starsParent = res_.transform.FindChild("wappen/stars");
                    if (starsParent == null) return;
                    for (int i = 1; i <= 3; i++)
                    {
                        NewAnimator anim = NewAnimator.Get(starsParent.FindChild("star" + i).gameObject);
                        anim.Play(i <= earnedStarCount ? "star_earned_off_idle" : "star_new_off_idle");
                        mStarAnimators.Add(anim);
                    }

                    // Crystal Init
                    GameObject crystalObj = res_.transform.FindChild("wappen/obj_freecrystal").gameObject;
                    mCrystalAnimator = NewAnimator.Get(crystalObj);
                    mCrystalAnimator.Play("clearcrystal_idle");
                    ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("wappen/obj_freecrystal/amount").gameObject, mCrystalCount.ToString());
                    // Shown only outside world 1, when the reward has not been collected and the
                    // amount is positive.
                    crystalObj.SetActive(!isReswarded && mCrystalCount > 0 && mWorldNo != 1);
                }

                private void SetGaugeStar()
                {
                    // Bar length in local units, used to place the markers.
                    float barSize = 538.9f;

                    for (int i = 1; i <= 3; i++)
                    {
                        GameObject obj = res_.transform.FindChild("4_content1_stroke/score/gaugestar/star" + i).gameObject;
                        NewAnimator anim = NewAnimator.Get(obj);
                        anim.Play("clearscore_gaugestar_off");
                        mGaugeStarAnimators.Add(anim);

                        Debug.Log("mStarScoreData[i - 1] :" + mStarScoreData[i - 1] + "\n");
                        // Markers sit at their threshold's share of the highest one: thresholds
                        // 3000, 6000 and 8500 give x positions of about 190.2, 380.4 and 538.9.
                        float position = (barSize) * ((float)mStarScoreData[i - 1] / (float)mStarScoreData[2]);
                        GO.PositionToX(obj, position);
                    }
                }

                private void OnBtnMsgContinue()
                {
                    // Ignored unless this popup is the topmost one.
                    if (UiManager.Inst.popup_.GetLastPopupType() != type_)
                        return;

                    SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

                    // After a boss battle that cleared a new stage, the popup closes and the
                    // episode clear opens instead of the world map.
                    if (NewMatch3Stage.Self.StageData.goal_type_ == Model.eStageGoalType.kBossBattle && NewWorldManager.Self.IsClearNewStage)
                    {
                        Close();
                        OpenEpisodeClear(false, false);
                    }
                    else
                    {
                        // The stage info popup is reopened on the map only when the stage was
                        // already cleared before.
                        GameManager.Inst.is_open_stage_info_popup_ = IsStageClearBefore() ? true : false;
                        GameManager.Inst.is_open_stage_retry_ = false;

                        // The achievement popup replaces the map return only past stage index 18,
                        // with an achievement pending and a Facebook login.
                        if (NewMatch3Manager.Self.StageIndex > 18 && NewMatch3Manager.Self.IsAchieve && FB.IsLoggedIn)
                        {
                            Close();
                            AchievePopup obj = UiManager.Inst.popup_.Open(ePopup.kAchieve) as AchievePopup;
                            obj.Init(mMyStarCount);
                        }
                        else
                            ReturnToWorldMap(mMyStarCount);
                    }
                }

                private void OnBtnMsgRetry()
                {
                    // DOTween tweens are killed before the topmost check, so this happens even
                    // when the retry itself is ignored.
                    DOTween.KillAll();
                    if (UiManager.Inst.popup_.GetLastPopupType() != type_)
                        return;

                    Close();

                    // Retry after a boss battle opens the episode clear with both of its flags
                    // set.
                    if (NewMatch3Stage.Self.StageData.goal_type_ == Model.eStageGoalType.kBossBattle && NewWorldManager.Self.IsClearNewStage)
                        OpenEpisodeClear(true, true);
                    else
                    {
                        GameManager.Inst.is_open_stage_info_popup_ = true;
                        GameManager.Inst.is_open_stage_retry_ = true;

                        if (NewMatch3Manager.Self.StageIndex > 18 && NewMatch3Manager.Self.IsAchieve && FB.IsLoggedIn)
                        {
                            Close();
                            AchievePopup obj = UiManager.Inst.popup_.Open(ePopup.kAchieve) as AchievePopup;
                            obj.Init(mMyStarCount);
                        }
                        else
                            ReturnToWorldMap(mMyStarCount);
                    }
                }

                private void OnBtnMsgOpenPopup()
                {
                    // The detail panel opens only once the sequence has reached the final idle
                    // clip.
                    if (mScoreAnimator.LastAnimationName != "scorecount_finidle")
                        return;

                    mHighscoreAnimator.gameObject.SetActive(false);
                    mScoreAnimator.Play("scorecount_detailopen");
                }

                private void OnBtnMsgClosePopup()
                {
                    // Closing the panel returns to the final idle clip, and the high-score badge
                    // returns only if the total beats mHighScore.
                    mScoreAnimator.Play("scorecount_detailclose");
                    mScoreAnimator.SetEndCallback(() =>
                    {
                        mScoreAnimator.Play("scorecount_finidle");
                        mHighscoreAnimator.Play("stage_highscore_idle");

                        if(mScores[0] + mScores[1] > mHighScore)
                        {
                            mHighscoreAnimator.gameObject.SetActive(true);
                            mHighscoreAnimator.Play("stage_highscore_idle");
                        }
                    });
                }

                private bool IsStageClearBefore()
                {
                    return NewUserData.IsClearStage(NewMatch3Manager.Self.StageIndex);
                }

                private void OpenEpisodeClear(bool is_pop, bool is_retry)
                {
                    // Closes all popups, then places the episode clear under the popup root on
                    // PopupLayer at the origin with scale one.
                    UiManager.Inst.popup_.CloseAll();

                    EpisodeClear obj = EpisodeClear.Create(is_pop, is_retry);
                    GO.SetFamily(PopupManager.Obj, obj.gameObject);
                    GO.SetLayer(obj.gameObject, "PopupLayer");
                    obj.gameObject.transform.localScale = Vector3.one;
                    obj.gameObject.transform.localPosition = Vector3.zero;
                }

                public static void ReturnToWorldMap(int myStarCount)
                {
                    // Static, so it can run without an instance. It uses the score manager's
                    // totals rather than mScores, and reports myStarCount + 1 to the social
                    // leaderboard.
                    NewNetManager.Self.LoadAssetState(null);
                    GameManager.Inst.ClearStageAndReturnToWorldMap(NewMatch3Manager.Self.StageIndex, NewScoreManager.score_total_, NewScoreManager.star_count_);
                    SocialPlatforms.ReportScore("LEADERBOARD_ID", myStarCount + 1);
                }

                public void LevelUp()
                {
                    // Refreshes the level bar's hero info with the current star count for the hero
                    // level.
                    mLevelupBar.SetHeroInfo(NewUserData.GetStarCountForHeroLv());
                }

                private void Close()
                {
                    CloseWithLeaderBoard();
                }

                public override void Release()
                {
                    // The level bar is released before the base popup release.
                    if (mLevelupBar != null)
                        mLevelupBar.Release();
                    base.Release();
                }
            }
        }
    }
}
