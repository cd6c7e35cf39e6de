/*
 * Keeps the player's local profile as a single static instance. It holds a serializable Data
 * record of currencies, settings and progress, a list of Stage records kept sorted by world stage
 * number, per-episode key records and owned items. Server payloads are copied in through the
 * SetData and SetItems overloads, and most mutations call Save, which BinaryFormatter-serializes
 * each part into a Base64 string in AHPlayerPrefs under its own key. Load reverses that at
 * startup, recomputes the star total and opens the next stage. The constructor must run before any
 * static accessor, because it assigns Self, which those accessors dereference without a check
 * (only the Language getter tests for null).
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using com.eldaza.ph.gen;
using Puzzle;
using UnityEngine;

public class NewUserData
{
    /// <summary>
    /// Serialized as one object under the "NewUerData" key; the AH-typed fields are read and
    /// written through this class as plain int, string and bool values. If a stored record no
    /// longer deserializes, Load's catch block deletes all prefs.
    /// </summary>
    [Serializable]
    public class Data
    {
        public string mCountry = string.Empty;
        public AHInt mID; //userid

        public AHString mSocialPlatformId;

        public AHInt mTutorialStep; //튜토리얼 단계값

        public AHInt mEpisodeOpenStep; //열린 에피소드의 월드스테이지 번호

        public AHInt mStageStep; //열린 스테이지의 월드스테이지 번호

        public AHInt mDailyVisitCount; //데일리보상 고유값

        public AHInt mLastDailyRewardTime; //마지막 데일리보상 시간(초)

        public AHInt mLastLoginTime; //마지막 로그인 시간(초)

        public AHBool mIsReview; //리뷰여부

        public AHBool mIsLike;
        public AHBool mIsFreeCrystal; //무료 보석 구매가능

        public AHInt mLanguage; //언어

        public AHInt mBgmOn; //배경음 사용유무

        public AHInt mEfmOn; //효과음 사용유무

        public AHInt mIntroPlayed; //인트로 사용유무

        public AHInt mReceivedMobileReward; //모바일 보상시간(초)

        public AHInt mCrystal; //재화1

        public AHInt mRainbow; //재화2

        public AHInt mUpgradeStarCount; //스타 수
        /// <summary>
        /// Held as DateTime.ToString text and turned back into a DateTime by DateTime.Parse in the
        /// RainbowCoolTime getter, so both directions go through the current culture's format.
        /// </summary>
        public string mRainbowCoolTime; //무지개 쿨타임
        public AHInt mStarInMaxLevel; //만티스레벨에서 소유한스타갯수
    }

    /// <summary>
    /// One record per episode number. SetData(int, EpisodeKeyP) creates or refreshes it, and
    /// GetEpisodeKey finds it by mEpNo.
    /// </summary>
    [Serializable]
    public class EpisodeKey
    {
        public AHInt mEpNo; //에피소드 번호

        public AHInt mTime; //응답받은 시간

        public string mStartTime; //시간

        public List<AHInt> mFriendIDs = new List<AHInt>();
    }

    /// <summary>
    /// mStageNo is the world stage number that GetStage matches on. Throughout the class, mScore
    /// greater than 0 is what marks a stage as cleared.
    /// </summary>
    [Serializable]
    public class Stage
    {
        public AHInt mId; //아이디

        public AHInt mStageNo; //전체 스테이지 인덱스

        public AHInt mScore = 0; //최대 스코어

        public AHInt mStar; //별 개수

        public AHBool mIsRewarded; //보상받았는가

        /// <summary>
        /// UpdateStage sets this to true when it records a result, and SyncStage's callback resets
        /// it to false when the network call reports no error.
        /// </summary>
        public AHBool mSync;

        public AHInt mClearCount = 0;

        public AHInt mPlayCount = 0;

        public AHInt mPlayTime = 0;

        public AHInt mClearTime = 0;

        /// <summary>
        /// Copies each field except mSync, so the copy's mSync keeps its default value.
        /// </summary>
        public Stage Clone()
        {
            var clone = new Stage();
            clone.mId = mId;
            clone.mStageNo = mStageNo;
            clone.mScore = mScore;
            clone.mStar = mStar;
            clone.mIsRewarded = mIsRewarded;
            clone.mClearCount = mClearCount;
            clone.mPlayCount = mPlayCount;
            clone.mPlayTime = mPlayTime;
            clone.mClearTime = mClearTime;
            return clone;
        }
    }

    [Serializable]
    public class OwnedItem
    {
        public AHInt mId; //아이템 인스턴스 id
        public AHInt mModelId; //종류 id

        public AHInt mAmount; //갯수

        public AHBool mIsEquipped; //장착여부
    }

    /// <summary>
    /// Written to its own prefs key by Save and not stored inside Data.
    /// </summary>
    private int mLastConnectServerType;
    /// <summary>
    /// These four sync indexes start at 1, the same default Load uses when their keys are absent.
    /// SetData(UserP) resets all of them to 1 when the user id changes, and UpdateStage copies the
    /// open episode and stage step into the non-final pair.
    /// </summary>
    private int mSyncEpIndex = 1;
    private int mSyncStageIndex = 1;
    private int mFinalSyncEpIndex = 1;
    private int mFinalSyncStageIndex = 1;
    public bool SyncStage
    {
        set { mSyncStage = value; }
        get { return mSyncStage; }
    }
    public int SyncEpIndex
    {
        set { mSyncEpIndex = value; }
        get { return mSyncEpIndex; }
    }
    public int SyncStageIndex
    {
        set { mSyncStageIndex = value; }
        get { return mSyncStageIndex; }
    }
    public int FinalSyncEpIndex
    {
        set { mFinalSyncEpIndex = value; }
        get { return mFinalSyncEpIndex; }
    }
    public int FinalSyncStageIndex
    {
        set { mFinalSyncStageIndex = value; }
        get { return mFinalSyncStageIndex; }
    }

    private List<EpisodeKey> mEpisodeKeys = new List<EpisodeKey>();

    private List<Stage> mStages = new List<Stage>();

    private List<OwnedItem> mOwnedItems = new List<OwnedItem>();

    public int EnableInviteReward
    {
        get { return mEnableInviteReward; }
    }

    private int mEnableInviteReward;

    public int EnableCrystalGift
    {
        get { return mEnableCrystalGift; }
    }

    /// <summary>
    /// Stays -1 until SetData(UserP) copies in the server's value.
    /// </summary>
    private int mEnableCrystalGift = -1;

    /// <summary>
    /// Assigned by the constructor, so the most recently constructed instance is the one every
    /// static member uses.
    /// </summary>
    public static NewUserData Self;

    private bool mSyncStage;

    private Data mData = new Data();

    /// <summary>
    /// Recomputed by Load and UpdateStage as the sum of mStar over stages whose mScore is above 0.
    /// Save writes it to "StarCount", but Load recomputes it instead of reading it back.
    /// </summary>
    private AHInt mStarCount = 0;

    public int StarCount
    {
        get { return mStarCount; }
        set { mStarCount = value; }
    }

    private AHInt mBuyStarCount = 0;

    public int BuyStarCount
    {
        get { return mBuyStarCount; }
        set { mBuyStarCount = value; }
    }

    private bool mNeedUserData;

    public static int UserID
    {
        get { return Self.mData.mID; }
        set { Self.mData.mID = value; }
    }

    public static string Country
    {
        get { return Self.mData.mCountry; }
        set { Self.mData.mCountry = value; }
    }

    public static int Crystal
    {
        get { return Self.mData.mCrystal; }
        set { Self.mData.mCrystal = value; }
    }

    private string mDeviceToken = string.Empty;

    /// <summary>
    /// The setter writes to prefs and flushes at once, independently of Save. Load reads the token
    /// before it checks for profile data, so the token is restored even when no profile exists.
    /// </summary>
    public string DeviceToken
    {
        get { return Self.mDeviceToken; }
        set
        {
            Self.mDeviceToken = value;
            AHPlayerPrefs.SetString("DeviceToken", value);
            AHPlayerPrefs.Save();
        }
    }

    public static List<OwnedItem> OwnedItems
    {
        get { return Self.mOwnedItems; }
    }

    /// <summary>
    /// The setter logs the raw value, clamps negatives to 0 and then saves; for example, assigning
    /// -2 stores 0.
    /// </summary>
    public static int Rainbow
    {
        get { return Self.mData.mRainbow; }
        set
        {
            Self.mData.mRainbow = value;
            Debug.Log("mRainbow: " + Self.mData.mRainbow + "\n");
            if (Self.mData.mRainbow < 0)
            {
                Self.mData.mRainbow = 0;
            }
            Self.Save();
        }
    }

    public static int UpgradeStarCount
    {
        get { return Self.mData.mUpgradeStarCount; }
        set
        {
            Self.mData.mUpgradeStarCount = value;
            Self.Save();
        }
    }

    public static int StarInMaxLevel
    {
        get { return Self.mData.mStarInMaxLevel; }
        set
        {
            Self.mData.mStarInMaxLevel = value;
            Self.Save();
        }
    }

    /// <summary>
    /// Matches the starting mRainbow of 5 that the constructor sets.
    /// </summary>
    public static int MaxRainbow { get { return 5; } }

    public static DateTime RainbowCoolTime
    {
        get
        {
            return DateTime.Parse(Self.mData.mRainbowCoolTime);
        }
        // Unlike most setters here, this one does not call Save, so the value is persisted only by
        // the next call that saves.
        set
        {
            Self.mData.mRainbowCoolTime = value.ToString();
        }
    }

    public static int LastDailyRewardTime { get { return Self.mData.mLastDailyRewardTime; } set { Self.mData.mLastDailyRewardTime = value; } }

    public static int DailyVisitCount { get { return Self.mData.mDailyVisitCount; } }

    public static int EpisodeOpenStep { get { return Self.mData.mEpisodeOpenStep; } set { Self.mData.mEpisodeOpenStep = value; } }

    public static int StageStep { get { return Self.mData.mStageStep; } set { Self.mData.mStageStep = value; } }

    public static List<Stage> Stages { get { return Self.mStages; } set { Self.mStages = value; } }

    public static bool IsRewardFBLike { get { return Self.mData.mIsLike; } set { Self.mData.mIsLike = value; } }

    public static bool IsFreeCrystal
    {
        get { return Self.mData.mIsFreeCrystal; }
    }

    public static int ReceivedMobileReward
    {
        get
        {
            Debug.Log("ReceivedMobileReward: " + Self.mData.mReceivedMobileReward + "\n");
            return Self.mData.mReceivedMobileReward;
        }
    }

    public static bool IsRewardReview
    {
        get { return Self.mData.mIsReview; }
        set { Self.mData.mIsReview = value; }
    }

    public static bool IsPlayedIntro
    {
        get { return Self.mData.mIntroPlayed == 1; }
        set
        {
            Self.mData.mIntroPlayed = value ? 1 : 0;
            Self.Save();
        }
    }

    /// <summary>
    /// BgmOn only stores 1 or 0, while EfmOn's setter also calls Save.
    /// </summary>
    public static bool BgmOn { get { return Self.mData.mBgmOn == 1; } set { Self.mData.mBgmOn = value ? 1 : 0; } }

    public static bool EfmOn { get { return Self.mData.mEfmOn == 1; } set { Self.mData.mEfmOn = value ? 1 : 0; Self.Save(); } }

    public static string SocialPlatformId
    {
        get { return Self.mData.mSocialPlatformId; }
        set
        {
            Self.mData.mSocialPlatformId = value;
            Self.Save();
        }
    }

    public static int LastConnectServerType
    {
        get { return Self.mLastConnectServerType; }
        set
        {
            Self.mLastConnectServerType = value;
            Self.Save();
        }
    }

    /// <summary>
    /// When Self is null the getter returns 1, and it rewrites a stored value of 0 or less to 1
    /// before returning it. The setter subtracts 1100000 from values above that number, so 1100002
    /// is stored as 2; all other values are stored unchanged.
    /// </summary>
    public static int Language
    {
        get
        {
            if (Self == null)
            {
                return 1;
            }
            if (Self.mData.mLanguage <= 0)
            {
                Self.mData.mLanguage = 1;
            }
            return Self.mData.mLanguage;
        }
        set
        {
            if (value > 1100000)
            {
                Self.mData.mLanguage = value - 1100000;
            }
            else
            {
                Self.mData.mLanguage = value;
            }
        }
    }

    /// <summary>
    /// Self is assigned first so the static accessors used later work. The constructor seeds
    /// default currencies and sound settings and adds a Stage numbered 1, so stage 1 is open on a
    /// new profile. It then picks a language code from Application.systemLanguage (for example
    /// Korean gives 2 and German gives 3) and applies it through ChangeLanguage.
    /// </summary>
    public NewUserData()
    {
        Self = this;

        mData.mID = 0;
        mData.mSocialPlatformId = "0";
        mData.mRainbow = 5;
        mData.mUpgradeStarCount = 0;
        mData.mStarInMaxLevel = 0;
        mData.mCrystal = 0;
        mData.mBgmOn = 1;
        mData.mEfmOn = 1;
        mData.mLanguage = 1;
        mData.mRainbowCoolTime = DateTime.Now.ToString();
        Stage newStage = new Stage();
        newStage.mIsRewarded = false;
        newStage.mScore = 0;
        newStage.mStageNo = 1;
        newStage.mStar = 0;
        mStages.Add(newStage);
        Debug.Log("<======== SystemLanguage :" + Application.systemLanguage);
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            mData.mLanguage = 2;
        }
        else if (Application.systemLanguage == SystemLanguage.Indonesian)
        {
            mData.mLanguage = 15;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            // Chinese and Japanese get their own codes only when Language.Inst.IsFont reports a
            // font for them; otherwise they fall back to 1.
            if (Puzzle.Language.Language.Inst.IsFont(Puzzle.Global.eLanguageType.zh))
            {
                mData.mLanguage = 12;
            }
            else
            {
                mData.mLanguage = 1;
            }
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            if (Puzzle.Language.Language.Inst.IsFont(Puzzle.Global.eLanguageType.ja))
            {
                mData.mLanguage = 17;
            }
            else
            {
                mData.mLanguage = 1;
            }
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            mData.mLanguage = 13;
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            mData.mLanguage = 3;
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {  
            // Italian maps to 1, the same code as any unmatched system language.
            mData.mLanguage = 1;
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            mData.mLanguage = 6;
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            mData.mLanguage = 7;
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            mData.mLanguage = 11;
        }
        else if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            mData.mLanguage = 18;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            mData.mLanguage = 14;
        } else
        {
            mData.mLanguage = 1;
        }
        Puzzle.Language.Language.Inst.ChangeLanguage((Puzzle.Global.eLanguageType)(int)mData.mLanguage);
    }
    #region FUNC

    /// <summary>
    /// Overwrites crystal, upgrade star and star-in-max-level counts with the server's values and
    /// saves; rainbow is left unchanged.
    /// </summary>
    public void SetData(AssetStateP assetStateP)
    {
        mData.mCrystal = (int)assetStateP.Crystal;
        mData.mUpgradeStarCount = (int)assetStateP.UpgradeStar;
        mData.mStarInMaxLevel = (int)assetStateP.StarInMaxLevel;
        Save();
    }

    /// <summary>
    /// When the server id equals the stored id, progress only moves forward: each step keeps the
    /// larger of the local and server values, so a local stage step of 40 survives a server value
    /// of 35. Any other id, including the 0 of a fresh profile when the server id is non-zero,
    /// resets the sync indexes to 1, sets mSyncStage and takes the server progress as given. The
    /// remaining fields are then copied, sound state is pushed to SoundManager, and the data is
    /// saved before the episode check runs.
    /// </summary>
    public void SetData(UserP userP)
    {
        if (mData.mID == userP.Id)
        {
            // For a matching user, a SocialPlatformId of 0 also requests a stage sync.
            if (userP.SocialPlatformId == 0)
            {
                mSyncStage = true;
            }

            if (mData.mEpisodeOpenStep <= (int)userP.EpisodeOpenStep)
            {
                mData.mEpisodeOpenStep = (int)userP.EpisodeOpenStep;
            }

            if (mData.mStageStep <= (int)userP.StageStep)
            {
                mData.mStageStep = (int)userP.StageStep;
            }
        }
        else
        {
            mSyncStage = true;
            mSyncEpIndex = 1;
            mSyncStageIndex = 1;
            mFinalSyncEpIndex = 1;
            mFinalSyncStageIndex = 1;
            mData.mEpisodeOpenStep = (int)userP.EpisodeOpenStep;
            mData.mStageStep = (int)userP.StageStep;
        }

        mData.mID = userP.Id;
        mData.mSocialPlatformId = userP.SocialPlatformId.ToString();
        mData.mTutorialStep = (int)userP.TutorialStep;
        mData.mDailyVisitCount = (int)userP.DailyVisitCount;
        mData.mLastDailyRewardTime = userP.LastDailyRewardTime;
        mData.mLastLoginTime = userP.LastLoginTime;
        mData.mIsReview = userP.IsReview;
        mData.mIsLike = userP.IsLike;
        mData.mIsFreeCrystal = userP.IsFreeCrystal;
        Debug.Log("FirstLanguage : " + PlayerPrefs.GetInt("FirstLanguage", 0));
        // The server language replaces the local one only when the "FirstLanguage" pref is
        // non-zero. ChangeLanguage then applies whichever value the Language getter returns.
        if (PlayerPrefs.GetInt("FirstLanguage", 0) != 0)
            Language = userP.Language;

        Puzzle.Language.Language.Inst.ChangeLanguage((Puzzle.Global.eLanguageType)Language);
        mData.mBgmOn = (int)userP.BgmOn;
        mData.mEfmOn = (int)userP.EfmOn;
        mData.mCountry = userP.Country;
        mEnableInviteReward = userP.EnableInviteReward;
        mEnableCrystalGift = userP.EnableCrystalGift;
        SoundManager.Inst.EnableBgm(mData.mBgmOn == 1);
        SoundManager.Inst.EnableEfm(mData.mEfmOn == 1);
        // The intro flag can only be raised from the server and is never cleared here, so a local
        // 1 survives a server 0.
        if (userP.IntroPlayed == 1)
        {
            mData.mIntroPlayed = 1; //인트로 사용못하게 보호

        }
        mData.mReceivedMobileReward = (int)userP.ReceivedMobileReward;
        Save();

        //새로 오픈된 에피소드 정보 구하기

        int episodeNo = NewWorldManager.GetEpisodeNoForWorldStageNo(GetLastWorldStageIndex());
        if (episodeNo > GetLastEpisodeIndex())
        {
            var episode = NewWorldManager.Self.GetEpisode(GetLastEpisodeIndex() + 1);
            if (episode != null)
            {
                int i = GetLastEpisodeIndex();
                if (i < NewWorldManager.Self.EpisodeCount)
                {
                    NewNetManager.Self.LoadEpisodeKey((short)(i + 1), 0);
                }
            }
        }
        // The daily reward prompt is queued last, after the profile has been saved.
        GameManager.Inst.WaitShowDailyReward();
    }

    public static int GetLastEpisodeIndex()
    {
        return Self.mData.mEpisodeOpenStep;
    }

    public static int GetLastStageIndex()
    {
        // Converts the furthest world stage number into its stage number within its episode,
        // narrowing it to short for NewWorldManager.
        return NewWorldManager.GetStageNoForWorldStageNo((short)(int)Self.mData.mStageStep);
    }

    public static int GetLastWorldStageIndex()
    {
        return Self.mData.mStageStep;
    }

    /// <summary>
    /// Replaces the stage list with the server's list. If the list is null, mStages is left empty
    /// and Save is not called.
    /// </summary>
    public void SetData(List<StageP> stages)
    {
        mStages.Clear();
        if (stages == null)
        {
            return;
        }
        for (int i = 0; i < stages.Count; ++i)
        {
            StageP stageP = stages[i];
            Stage stage = new Stage();
            stage.mId = stageP.Id;
            stage.mIsRewarded = stageP.IsRewarded;
            stage.mScore = stageP.Score;
            stage.mStageNo = (int)stageP.StageNo;
            stage.mStar = (int)stageP.Star;
            mStages.Add(stage);
        }
        // Sorts ascending by mStageNo; the comparer returns 1 for equal numbers as well as for
        // larger ones.
        mStages.Sort((a, b) => (b.mStageNo > a.mStageNo) ? -1 : 1);
        // If the list is empty or its last stage is scored, the next stage is appended and
        // numbered Count + 1. For example, stages 1 to 3 with stage 3 scored add stage 4. That
        // number equals the last stage number plus one only when stages run from 1 without gaps.
        if (mStages.Count == 0 || mStages[mStages.Count - 1].mScore > 0)
        {
            Stage newStage = new Stage();
            newStage.mIsRewarded = false;
            newStage.mScore = 0;
            newStage.mStageNo = mStages.Count + 1;
            newStage.mStar = 0;
            mStages.Add(newStage);
        }
        Save();
    }

    public void SetData(int epIndex, EpisodeKeyP stageListP)
    {
        for (int i = 0; i < mEpisodeKeys.Count; ++i)
        {
            EpisodeKey key = mEpisodeKeys[i];
            if (key.mEpNo == epIndex)
            {
                key.mTime = stageListP.Time;
                // The start time becomes now plus (Time minus the value of default setting
                // 1011000) seconds. For example, a Time of 100 and a setting value of 300 give a
                // start time 200 seconds before now.
                key.mStartTime = DateTime.Now.AddSeconds((stageListP.Time - ((long)NewDataManager.DefaultSettingData.Get(1011000).value_))).ToString();
                // The friend ids are replaced, not merged; a null ResultList leaves the list
                // empty.
                key.mFriendIDs.Clear();
                if (stageListP.ResultList != null)
                {
                    for (int j = 0; j < stageListP.ResultList.Count; ++j)
                    {
                        key.mFriendIDs.Add(stageListP.ResultList[j]);
                    }
                }
                Save();
                return;
            }
        }

        // A new key always starts its time at now, whatever Time is.
        EpisodeKey newKey = new EpisodeKey();
        newKey.mEpNo = epIndex;
        newKey.mTime = stageListP.Time;
        newKey.mStartTime = DateTime.Now.ToString();
        newKey.mFriendIDs.Clear();
        if (stageListP.ResultList != null)
        {
            for (int i = 0; i < stageListP.ResultList.Count; ++i)
            {
                newKey.mFriendIDs.Add(stageListP.ResultList[i]);
            }
        }
        mEpisodeKeys.Add(newKey);
        Save();
    }

    /// <summary>
    /// Searches linearly and returns null when no key has that episode number.
    /// </summary>
    public EpisodeKey GetEpisodeKey(int epIndex)
    {
        for (int i = 0; i < mEpisodeKeys.Count; ++i)
        {
            EpisodeKey key = mEpisodeKeys[i];
            if (key.mEpNo == epIndex)
            {
                return key;
            }
        }
        return null;
    }

    #endregion FUNC

    #region SAVE LOAD PRINT

    /// <summary>
    /// Data, stages and episode keys are each serialized into a separate Base64 string, and the
    /// counters are then stored as ints. AHPlayerPrefs.Save at the end flushes everything. Owned
    /// items are not included here; SaveItems stores them.
    /// </summary>
    public void Save()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        formatter.Serialize(ms, mData);
        AHPlayerPrefs.SetString("NewUerData", Convert.ToBase64String(ms.GetBuffer()));
        ms.Close();

        //stages 저장
        ms = new MemoryStream();
        formatter.Serialize(ms, mStages);
        AHPlayerPrefs.SetString("NewUerDataStages", Convert.ToBase64String(ms.GetBuffer()));
        ms.Close();

        //episodekeys 저장
        ms = new MemoryStream();
        formatter.Serialize(ms, mEpisodeKeys);
        AHPlayerPrefs.SetString("NewUerDataEpisodeKeys", Convert.ToBase64String(ms.GetBuffer()));
        ms.Close();

        //LastConnectServerType
        AHPlayerPrefs.SetInt("LastConnectServerType", mLastConnectServerType);
        AHPlayerPrefs.SetInt("StarCount", mStarCount);
        AHPlayerPrefs.SetInt("BuyStarCount", mBuyStarCount);
        AHPlayerPrefs.SetInt("SyncEpIndex", mSyncEpIndex);
        AHPlayerPrefs.SetInt("SyncStageIndex", mSyncStageIndex);
        AHPlayerPrefs.SetInt("FinalSyncEpIndex", mFinalSyncEpIndex);
        AHPlayerPrefs.SetInt("FinalSyncStageIndex", mFinalSyncStageIndex);
        AHPlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike Delete, this leaves the "NewUerData", "StarCount" and "BuyStarCount" keys in place.
    /// The in-memory fields are then reset.
    /// </summary>
    public void DeleteFromWeb()
    {
        AHPlayerPrefs.DeleteKey("LastConnectServerType");
        AHPlayerPrefs.DeleteKey("NewUerDataStages");
        AHPlayerPrefs.DeleteKey("NewUerDataEpisodeKeys");
        AHPlayerPrefs.DeleteKey("GameID");
        AHPlayerPrefs.DeleteKey("GamePW");
        AHPlayerPrefs.DeleteKey("SyncEpIndex");
        AHPlayerPrefs.DeleteKey("SyncStageIndex");
        AHPlayerPrefs.DeleteKey("FinalSyncEpIndex");
        AHPlayerPrefs.DeleteKey("FinalSyncStageIndex");

        //데이터 초기화
        mData.mID = 0;
        mData.mSocialPlatformId = "0";
        mData.mTutorialStep = 0;
        mData.mEpisodeOpenStep = 1;
        mData.mStageStep = 1;
        mData.mDailyVisitCount = 0;
        mData.mLastDailyRewardTime = 0;
        mData.mLastLoginTime = 0;
        mData.mCrystal = 0;
        mData.mUpgradeStarCount = 0;
        mStarCount = 0;
        mBuyStarCount = 0;
        mStages.Clear();
        mEpisodeKeys.Clear();
        // The list has just been cleared, so AddStage re-adds the world stage for episode 1, stage
        // 1. Because AddStage also calls Save, the reset data is immediately written back to the
        // deleted keys.
        AddStage(1, 1);
    }

    /// <summary>
    /// Removes every profile key except DeviceToken and OwnedItems. It then resets memory the same
    /// way as DeleteFromWeb, and the closing AddStage saves the reset profile again.
    /// </summary>
    public void Delete()
    {
        AHPlayerPrefs.DeleteKey("LastConnectServerType");
        AHPlayerPrefs.DeleteKey("NewUerData");
        AHPlayerPrefs.DeleteKey("NewUerDataStages");
        AHPlayerPrefs.DeleteKey("NewUerDataEpisodeKeys");
        AHPlayerPrefs.DeleteKey("GameID");
        AHPlayerPrefs.DeleteKey("GamePW");
        AHPlayerPrefs.DeleteKey("StarCount");
        AHPlayerPrefs.DeleteKey("BuyStarCount");
        AHPlayerPrefs.DeleteKey("SyncEpIndex");
        AHPlayerPrefs.DeleteKey("SyncStageIndex");
        AHPlayerPrefs.DeleteKey("FinalSyncEpIndex");
        AHPlayerPrefs.DeleteKey("FinalSyncStageIndex");

        //데이터 초기화
        mData.mID = 0;
        mData.mSocialPlatformId = "0";
        mData.mTutorialStep = 0;
        mData.mEpisodeOpenStep = 1;
        mData.mStageStep = 1;
        mData.mDailyVisitCount = 0;
        mData.mLastDailyRewardTime = 0;
        mData.mLastLoginTime = 0;
        mData.mCrystal = 0;
        mData.mUpgradeStarCount = 0;
        mStarCount = 0;
        mBuyStarCount = 0;
        mStages.Clear();
        mEpisodeKeys.Clear();
        AddStage(1, 1);
    }

    /// <summary>
    /// The device token is read first. A missing "NewUerData" key, or a stored id of 0, sets
    /// mNeedUserData. When the key is missing, Load returns before reading anything else. The stage
    /// and episode key blobs are optional. Any exception logs its message, deletes all prefs and
    /// calls Load again; with the prefs gone, that second call finds no data and flags
    /// mNeedUserData.
    /// </summary>
    public void Load()
    {
        try
        {
            mDeviceToken = AHPlayerPrefs.GetString("DeviceToken", string.Empty);
            string data = AHPlayerPrefs.GetString("NewUerData", string.Empty);

            if (data == string.Empty)
            {
                mNeedUserData = true;
                return;
            }

            mBuyStarCount = AHPlayerPrefs.GetInt("BuyStarCount", 0);
            mSyncEpIndex = AHPlayerPrefs.GetInt("SyncEpIndex", 1); //초기값 최소 값 인덱스
            mSyncStageIndex = AHPlayerPrefs.GetInt("SyncStageIndex", 1); //초기값 최소 값 인덱스
            //초기값 최소 값 인덱스
            mFinalSyncEpIndex = AHPlayerPrefs.GetInt("FinalSyncEpIndex", 1);
            mFinalSyncStageIndex = AHPlayerPrefs.GetInt("FinalSyncStageIndex", 1);

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));
            mData = (Data) formatter.Deserialize(ms);
            ms.Close();

            if (mData.mID == 0)
            {
                mNeedUserData = true;
            }

            //stages 읽기
            data = AHPlayerPrefs.GetString("NewUerDataStages", string.Empty);
            if (data != string.Empty)
            {
                ms = new MemoryStream(Convert.FromBase64String(data));
                mStages = (List<Stage>) formatter.Deserialize(ms);
                ms.Close();

                // The language is applied only when a stage blob exists.
                Puzzle.Language.Language.Inst.ChangeLanguage((Puzzle.Global.eLanguageType)Language);
            }

            //episodekeys 읽기
            data = AHPlayerPrefs.GetString("NewUerDataEpisodeKeys", string.Empty);
            if (data != string.Empty)
            {
                ms = new MemoryStream(Convert.FromBase64String(data));
                mEpisodeKeys = (List<EpisodeKey>) formatter.Deserialize(ms);
                ms.Close();
            }
            // The star total counts only stages with a score above 0, matching UpdateStage's
            // recount.
            Self.StarCount = 0;
            for (int i = 0; i < Self.mStages.Count; ++i)
            {
                Stage stage = Self.mStages[i];
                if (stage.mScore > 0)
                {
                    Self.StarCount += stage.mStar;
                }
            }
            // After sorting ascending, the next stage is opened when the last one is scored and
            // there are at most 248 stages. For example, stages 1 to 10 with stage 10 scored add
            // stage 11.
            Self.mStages.Sort((a, b) => a.mStageNo.v.CompareTo(b.mStageNo.v));
            if (Self.mStages.Count + 1 < 250
                && Self.mStages[Self.mStages.Count - 1].mScore > 0)
            {
                AddStage(Self.mStages[Self.mStages.Count - 1].mStageNo + 1);
            }

            //NewUserData 아이템 목록 읽기
            LoadItems();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            AHPlayerPrefs.DeleteAll();
            Load();
        }
        Print();
    }

    /// <summary>
    /// Sets both currencies without calling Save.
    /// </summary>
    public static void SetAssets(int rainbow, int crystal)
    {
        Self.mData.mRainbow = rainbow;
        Self.mData.mCrystal = crystal;
    }

    /// <summary>
    /// A stage that is not in the list counts as not cleared; otherwise a score above 0 means
    /// cleared.
    /// </summary>
    public static bool IsClearStage(int worldStageIndex)
    {
        Stage stage = GetStage(worldStageIndex);
        if (stage == null)
        {
            return false;
        }
        return stage.mScore > 0;
    }

    public static bool IsClearStage(int epIndex, int stageIndex)
    {
        return IsClearStage(NewWorldManager.GetWorldStageNo(epIndex, stageIndex));
    }

    /// <summary>
    /// Resets play count, clear count and clear time on every stage without saving; mPlayTime is
    /// left as it is.
    /// </summary>
    public static void ClearPlayCount()
    {
        for (int i = 0; i < Self.mStages.Count; ++i)
        {
            Stage stage = Self.mStages[i];
            stage.mPlayCount = 0;
            stage.mClearCount = 0;
            stage.mClearTime = 0;
        }
    }

    public static Stage GetStage(int worldStageIndex)
    {
        for (int i = 0; i < Self.mStages.Count; ++i)
        {
            Stage stage = Self.mStages[i];
            if (stage.mStageNo == worldStageIndex)
            {
                return stage;
            }
        }
        return null;
    }

    /// <summary>
    /// Scans from the end of the ascending list, so it returns the highest-numbered scored stage,
    /// or null if none is scored.
    /// </summary>
    public static Stage GetLastClearStage()
    {
        for (int i = Self.mStages.Count - 1; i >= 0; --i)
        {
            Stage stage = Self.mStages[i];
            if (stage.mScore > 0)
            {
                return stage;
            }
        }
        return null;
    }

    public static Stage GetStage(int epIndex, int stageIndex)
    {
        return GetStage(NewWorldManager.GetWorldStageNo(epIndex, stageIndex));
    }

    /// <summary>
    /// Does nothing if the stage already exists. Otherwise it inserts the stage under the current
    /// user id, re-sorts the list, raises mStageStep if the new number is higher, and saves.
    /// </summary>
    public static void AddStage(int worldStageIndex)
    {
        if (GetStage(worldStageIndex) == null)
        {
            Stage stage = new Stage();
            stage.mId = Self.mData.mID;
            stage.mStageNo = worldStageIndex;
            stage.mScore = 0;
            stage.mStar = 0;
            stage.mIsRewarded = false;
            Self.mStages.Add(stage);
            Self.mStages.Sort((a, b) => a.mStageNo.v.CompareTo(b.mStageNo.v));
            if (worldStageIndex > Self.mData.mStageStep)
            {
                Self.mData.mStageStep = worldStageIndex;
            }
            Self.Save();
        }
    }

    public static void AddStage(int epIndex, int stageIndex)
    {
        int worldStageIndex = NewWorldManager.GetWorldStageNo(epIndex, stageIndex);
        AddStage(worldStageIndex);
    }

    /// <summary>
    /// Sets the value unconditionally, so it can lower the open step, and does not save.
    /// </summary>
    public static void SetEpisodeOpenStep(int epIndex)
    {
        Self.mData.mEpisodeOpenStep = epIndex;
    }

    public static bool IsOpenStage(int worldStageIndex)
    {
        return !(GetStage(worldStageIndex) == null);
    }

    public static bool IsOpenStage(int epIndex, int stageIndex)
    {
        return IsOpenStage(NewWorldManager.GetWorldStageNo(epIndex, stageIndex));
    }

    /// <summary>
    /// Records one play result. The best star count is kept, and progress steps are raised. The
    /// score is replaced and saved only when it improves. The star total is then recomputed, the
    /// stage is marked for sync and sent to the server through NewNetManager.SyncStage.
    /// </summary>
    public static void UpdateStage(int epIndex, int stageIndex, int score, int starCount, float playTime)
    {
        int clearTime = 0;
        // The current Unix time in seconds is taken only if the stage was not cleared before this
        // result; later it fills mClearTime only while mClearTime is still 0, so the first clear
        // time is kept.
        if (!IsClearStage(epIndex, stageIndex))
        {
            clearTime = (int) (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        int worldStageIndex = NewWorldManager.GetWorldStageNo(epIndex, stageIndex);
        Stage stage = GetStage(epIndex, stageIndex);
        if (stage == null)
        {
            AddStage(worldStageIndex);
            stage = GetStage(epIndex, stageIndex);
        }
        if (stage != null)
        {
            stage.mStar = Mathf.Max(stage.mStar, starCount);
            // mIsRewarded is true exactly when the best star count is 3.
            stage.mIsRewarded = stage.mStar == 3;
            if (epIndex > Self.mData.mEpisodeOpenStep)
            {
                Self.mData.mEpisodeOpenStep = epIndex;
            }
            if (worldStageIndex > Self.mData.mStageStep)
            {
                Self.mData.mStageStep = worldStageIndex;
            }

            if (stage.mScore < score)
            {
                stage.mSync = true;
                stage.mScore = score;
                Self.Save();
            }
        }
        Self.StarCount = 0;
        for (int i = 0; i < Self.mStages.Count; ++i)
        {
            Stage updateStage = Self.mStages[i];
            if (updateStage.mScore > 0)
            {
                Self.StarCount += updateStage.mStar;
            }
        }

        //서버처리 추가
        stage.mSync = true;
        Self.mSyncEpIndex = Self.mData.mEpisodeOpenStep;
        Self.mSyncStageIndex = Self.mData.mStageStep;

        // A play time above 32000 is stored as 30000; for example, 32001 becomes 30000, while
        // 31000 stays 31000.
        if (32000 < playTime)
        {
            playTime = 30000;
        }

        stage.mPlayTime = (int) playTime;

        if (stage.mClearTime == 0)
        {
            stage.mClearTime = clearTime;
        }

        // The callback clears mSync only on success, so a failed sync leaves the stage marked.
        NewNetManager.Self.SyncStage(isError =>
                {
                    if (!isError)
                    {
                        stage.mSync = false;
                    }
                });

        //에피소드 변경시
        if (stageIndex == 25)
        {
            EpisodeKeyP episodeKeyP = new EpisodeKeyP();
            episodeKeyP.Time = NewDataManager.DefaultSettingData.Get(1011000).value_;
            episodeKeyP.ResultList = new List<int>();
            Self.SetData(epIndex + 1, episodeKeyP);
        }
    }

    #endregion SAVE LOAD PRINT

    #region FUNC

    /// <summary>
    /// The rainbow and crystal helpers below add or subtract and then save. Unlike the Rainbow
    /// setter, they do not clamp at 0; IsHaveRainbow and IsHaveCrystal test a balance before a
    /// decrease.
    /// </summary>
    public static void IncreaseRainbow(int inc)
    {
        Self.mData.mRainbow += inc;
        Self.Save();
    }

    public static void DecreaseRainbow(int dec)
    {
        Self.mData.mRainbow -= dec;
        Self.Save();
    }

    public static bool IsHaveRainbow(int count)
    {
        return Self.mData.mRainbow >= count;
    }

    public static void IncreaseCrystal(int inc)
    {
        Self.mData.mCrystal += inc;
        Self.Save();
    }

    public static void DecreaseCrystal(int dec)
    {
        Self.mData.mCrystal -= dec;
        Self.Save();
    }

    public static bool IsHaveCrystal(int count)
    {
        return Self.mData.mCrystal >= count;
    }

    /// <summary>
    /// Sums mStar over every stage whether or not it is scored, unlike StarCount, which counts only
    /// scored stages.
    /// </summary>
    public static int GetStarCount()
    {
        int starCount = 0;
        for (int i = 0; i < Self.mStages.Count; ++i)
        {
            starCount += Self.mStages[i].mStar;
        }
        return starCount;
    }

    public static int GetStarCountForHeroLv()
    {
        // Returns the larger of the computed total and the stored upgrade count; for example, 40
        // and 55 give 55.
        return Mathf.Max(GetStarCount(), Self.mData.mUpgradeStarCount);
    }

    /// <summary>
    /// Only the DayOfYear values of the two converted timestamps are compared: any difference
    /// returns true, and equal day numbers return false regardless of the year.
    /// </summary>
    public static bool IsDailyRewardTime(int currentTime)
    {
        DateTime newDate = NewMatch3Global.UnixTimeStampToDateTime(currentTime);
        DateTime lastDate = NewMatch3Global.UnixTimeStampToDateTime(LastDailyRewardTime);
        if (newDate.DayOfYear != lastDate.DayOfYear)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the current sound, language and intro settings to the server, then saves locally.
    /// </summary>
    public static void UpdateUserSettings()
    {
        NewNetManager.Self.UpdateUserSettings(Self.mData.mBgmOn == 1, Self.mData.mEfmOn == 1, Self.mData.mLanguage, Self.mData.mIntroPlayed == 1);
        Self.Save();
    }

    /// <summary>
    /// Replaces the owned item list with the server's items and persists it through SaveItems.
    /// </summary>
    public static void SetItems(List<OwnedItemP> items)
    {
        Self.mOwnedItems.Clear();
        for (int i = 0; i < items.Count; ++i)
        {
            OwnedItem item = new OwnedItem();
            item.mAmount = (int)items[i].Amount;
            item.mId = items[i].Id;
            item.mIsEquipped = items[i].IsEquipped;
            item.mModelId = items[i].ModelId;
            Self.mOwnedItems.Add(item);
        }
        SaveItems();
    }
    #endregion FUNC

    /// <summary>
    /// Stores the items under their own "OwnedItems" key without calling AHPlayerPrefs.Save, so
    /// they are flushed by the next flush.
    /// </summary>
    public static void SaveItems()
    {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(ms, Self.mOwnedItems);
        AHPlayerPrefs.SetString("OwnedItems", Convert.ToBase64String(ms.GetBuffer()));
        ms.Close();
    }

    /// <summary>
    /// A missing key leaves the current in-memory list unchanged.
    /// </summary>
    public static void LoadItems()
    {
        string data = AHPlayerPrefs.GetString("OwnedItems", string.Empty);
        if (data == string.Empty)
        {
            return;
        }
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));
        Self.mOwnedItems = (List<OwnedItem>) formatter.Deserialize(ms);
        ms.Close();
    }

    public void Print()
    {
    }
}
