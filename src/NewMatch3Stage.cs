/*
 * Runs one match-three stage from setup to result. Set loads the stage data and sprites and resets
 * every per-stage counter, then calls Make, which builds the slot grid, fills it with tiles until
 * the board has no ready-made match but at least one move, and starts ShowMission. Update reads
 * taps and drags in READY, swaps tiles and starts CheckMatch3Tile; matches go through CheckMatch3,
 * FindShape and WaitCheckDropImpl into the drop cycle. SetMatch3State is the central dispatcher:
 * setting a state runs its handler, which either sets the next state itself or starts the
 * coroutine that will, looping back to READY. Destroyed tiles are pooled and reused by CreateTile,
 * and Release tears the whole board down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using eTileType = MatchThree.eTileType;
using eTileAttr = MatchThree.eTileAttr;


/// <summary>
/// Plain class, not a MonoBehaviour: Update must be called from outside every frame, and every
/// coroutine here is started on NewMatch3Manager.Self, so those coroutines run on that component.
/// </summary>
public class NewMatch3Stage
{
    /// <summary>
    /// Board origin offsets, subtracted from grid positions in GetIdxToPosX/Y. They are static and
    /// Make overwrites them from the stage size (w*35.5, h*66.6), so these defaults only apply
    /// before the first Make; e.g. a 9-wide board gives an x offset of 319.5.
    /// </summary>
    public static float SlotXOffset = 320f;
    public static float SlotYOffset = 600f;
    /// <summary>
    /// Set by the constructor to the newest instance; other code reaches the running stage through
    /// it.
    /// </summary>
    public static NewMatch3Stage Self;

    /// <summary>
    /// Grid pitch in local units: a slot's local x is column*80 minus SlotXOffset and its y is
    /// row*80 minus SlotYOffset.
    /// </summary>
    public const int TileWidth = 80;
    public const int TileHeight = 80;
    /// <summary>
    /// Per-stage flags, all reset by Set. The state machine reads mIsClearStage at READY and
    /// ENDTURN and mIsFailedStage at ENDTURN to finish the stage.
    /// </summary>
    private bool mIsClearStage = false;
    private bool mShowRainbowMagic = false;
    private bool mIsFailedStage = false;
    /// <summary>
    /// Set by UseItemSkills; when UseSkills finds that no hero skill fired, it clears this flag and
    /// goes to ENDTURN instead of SLOTTURN, so slot and NPC turns are skipped for item rounds.
    /// </summary>
    private bool mIsUseItemSkills = false;
    /// <summary>
    /// While true, rated spawns re-roll curse tile types; the DROPEND handler clears it at the end
    /// of each drop cycle.
    /// </summary>
    private bool mIsUseHippoSkill = false;
    /// <summary>
    /// Cleared by TurnStart; MonsterAttacks sets it on its first call, so the second call of the
    /// same turn only waits for attacks and ends the turn.
    /// </summary>
    private bool mUsedMonsterAttack = false;
    private Puzzle.Model.StageModel mStageData;
    private GameObject mComboPopup = null;
    private NewMatch3Global.MATCH3_STATE mMatch3State;
    /// <summary>
    /// Input state for Update: the slot picked by the first tap, and whether the current press may
    /// still turn into a drag swap.
    /// </summary>
    private NewSlot mSelectedSlot = null;
    private bool mIsDragging = false;
    /// <summary>
    /// Slot grid indexed [row][column]; row 0 is the bottom row (lowest y position, marked as the
    /// bottom edge in CreateSlotBG), and a flat index is row*w_count_+column.
    /// </summary>
    private NewSlot[][] mSlots;
    private List<GameObject> mSlotMasks = new List<GameObject>();
    /// <summary>
    /// The same slots as mSlots in row-major order from the bottom row; SlotTurn walks this list,
    /// so turn-end effects run bottom-up and left to right.
    /// </summary>
    private List<NewSlot> mSortedSlots = new List<NewSlot>();
    /// <summary>
    /// Every live tile. CreateTile appends and DestroyTile removes; loops over it still null-check
    /// entries.
    /// </summary>
    private List<NewTile> mTiles = new List<NewTile>();
    /// <summary>
    /// Pools of destroyed tiles for reuse: plain tiles go to mReservedTiles and fossil tiles to
    /// mReservedFossils. CreateTile takes from the front; rescue, leaves, powder, sieg and dark
    /// jumping tiles are never pooled.
    /// </summary>
    private List<NewTile> mReservedTiles = new List<NewTile>();
    private List<NewTile> mReservedFossils = new List<NewTile>();
    /// <summary>
    /// Tile types the shuffle leaves in place, read from the Shuffle_Disable_* stage params.
    /// </summary>
    private List<MatchThree.eTileType> mShuffleDisableTiles = new List<MatchThree.eTileType>();
    /// <summary>
    /// Types that count as curse targets in kCurse stages; each enabled colour index i adds the two
    /// types i+1 and i+7.
    /// </summary>
    private List<MatchThree.eTileType> mCurseTiles = new List<MatchThree.eTileType>();
    private Dictionary<string, Sprite> mTileSpriteMap = new Dictionary<string, Sprite>();
    private Sprite[] mTileSprites;
    private Dictionary<string, Sprite> mMobCommonSpriteMap = new Dictionary<string, Sprite>();
    private Sprite[] mMobCommonSprites;
    private PlayLogger mPlayLogger;
    /// <summary>
    /// Remaining moves for kNumberRage stages and remaining seconds for kTimeAttack. Both start at
    /// limit_point_, and only the one that matches the stage type is shown.
    /// </summary>
    private AHInt mTurn = 0;
    private AHFloat mTime = 0f;
    private Camera mCamera;
    /// <summary>
    /// Physics2D layer mask for layer 28 only, used by GetSlot(Vector3) to pick slot colliders.
    /// </summary>
    private int mTileSlotRayMask;
    private bool mUsePlayOnCrystal;
    /// <summary>
    /// mCombo counts matches that were allowed to add combo and drives the combo sound and popup;
    /// mRealCombo counts every non-empty CheckMatch3 and is what Combo returns. CheckMatch3Tile
    /// resets both at the start of each swap.
    /// </summary>
    private int mCombo;
    private int mRealCombo;
    /// <summary>
    /// Tiles destroyed this turn. TurnStart and ItemBtnToHeroImpl reset it, and ENDTURN reads it to
    /// pick a combo popup.
    /// </summary>
    private int mDestroyTileCount = 0;
    /// <summary>
    /// Turns since the last band or bomb tile spawned. TurnStart increments both, and
    /// CreateTile(NewSlot) resets each one when it grants that attribute.
    /// </summary>
    private int mCoolTimeForRope = 0;
    private int mCoolTimeForBomb = 0;
    /// <summary>
    /// Spawn scheduling for fallen leaves, mystery and magical powder: the Cur counter grows each
    /// TurnStart. When it reaches a positive Cooltime param, an Appear count is rolled between Min
    /// and Max inclusive, and spawned tiles then use it up one at a time.
    /// </summary>
    private int mFallenLeavesCooltime = 0;
    private int mCurFallenLeavesCooltime = 0;
    private int mMinFallenLeaves = 0;
    private int mMaxFallenLeaves = 0;
    private int mAppearFallenLeavesCount = 0;
    /// <summary>
    /// Chance out of 1000 that a non-sequence spawn becomes a sieg; a value of 1000 or more also
    /// forces the play-count gate open in Set.
    /// </summary>
    private float mSiegAppearRate = 0;
    /// <summary>
    /// Limits sieg tiles to one per stage.
    /// </summary>
    private bool mIsCreatedSieg = false;
    /// <summary>
    /// Stage play counter kept in PlayerPrefs; a sieg can appear only once it reaches 10, and
    /// spawning one resets the stored count to 0.
    /// </summary>
    private int mPlayCount = 0;
    private int mMysteryCooltime = 0;
    private int mCurMysteryCooltime = 0;
    private int mMinMystery = 0;
    private int mMaxMystery = 0;
    private int mAppearMysteryCount = 0;
    private int mMagicalPowderCooltime = 0;
    private int mCurMagicalPowderCooltime = 0;
    private int mMinMagicalPowder = 0;
    private int mMaxMagicalPowder = 0;
    private int mAppearMagicalPowderCount = 0;
    /// <summary>
    /// When set, the next WaitCheckDropImpl waits 0.5 s before hitting the matched slots, then
    /// clears it.
    /// </summary>
    private bool mWaitCheckDrop = false;
    /// <summary>
    /// While true, Update handles nothing but closing the game-option panel.
    /// </summary>
    private bool mPause = false;
    /// <summary>
    /// True between turns (after Set, ENDTURN or Shuffle) and false during a player move. It gates
    /// clearing counts on the first combo, the slot-turn phases, the monster phase and the turn-end
    /// trackers.
    /// </summary>
    private bool mIsTurnEnded = false;
    /// <summary>
    /// Set by SetExplodeBomb and consumed on the next READY, which switches to EXPLODEBOMB.
    /// </summary>
    private bool mIsExplodeBomb = false;
    /// <summary>
    /// FindHint's result buffer, returned to callers directly, so a returned list stays valid only
    /// until the next FindHint call.
    /// </summary>
    private List<NewTile> mHintList = new List<NewTile>();
    /// <summary>
    /// Scratch copy of the slot grid in which FindHint swaps neighbour references to test moves
    /// without touching the real board.
    /// </summary>
    private NewSlot[][] mHintCloneSlots;
    /// <summary>
    /// Candidate groups gathered by FindHint when findBigTile is set.
    /// </summary>
    private List<List<NewTile>> mMatchingTileLists = new List<List<NewTile>>();
    /// <summary>
    /// Fossil slots queued by FossilToTile, each with the plain type to create there once the match
    /// has been destroyed.
    /// </summary>
    private List<KeyValuePair<NewSlot, MatchThree.eTileType>> mFossilToTiles = new List<KeyValuePair<NewSlot, MatchThree.eTileType>>();
    /// <summary>
    /// Per-row drop direction flags for CheckDropImpl; true makes that row scan right to left and
    /// try the left diagonal first.
    /// </summary>
    private bool[] mIsLefts = new bool[9];
    /// <summary>
    /// Seconds until the next hint search in READY; set to 5 after a move or turn end and to 3
    /// after each search.
    /// </summary>
    private float mHintTime = 3;
    /// <summary>
    /// Guards FailedStage so that only one delayed-failure coroutine runs.
    /// </summary>
    private bool mIsWaitFailedStage = false;
    /// <summary>
    /// Skill-point bullets still in flight from ItemBtnToHeroImpl; that coroutine waits for it to
    /// reach zero.
    /// </summary>
    private int mWaitPortionBulletCount = 0;
    /// <summary>
    /// True while MagicBombImpl is hitting slots.
    /// </summary>
    public bool IsMagicBomb = false;
    /// <summary>
    /// Amp potion animations in flight; AMPSkillPoint waits for this to reach zero.
    /// </summary>
    private int mAmpPointBulletCount = 0;

    /// <summary>
    /// Only registers the shared instance; the board is built later by Set.
    /// </summary>
    public NewMatch3Stage()
    {
        Self = this;
    }

    /// <summary>
    /// Play-on crystal flag, set from outside and reset by Set.
    /// </summary>
    public bool IsUsePlayOnCrystal
    {
        set
        {
            mUsePlayOnCrystal = value;
        }

        get
        {
            return mUsePlayOnCrystal;
        }
    }
    
    /// <summary>
    /// Set from outside to start the hippo skill effect on spawns; DROPEND clears it.
    /// </summary>
    public bool IsUseHippoSkill
    {
        set
        {
            mIsUseHippoSkill = value;
        }

        get
        {
            return mIsUseHippoSkill;
        }
    }

    /// <summary>
    /// Setting Pause makes Update ignore the board except for closing the game-option panel.
    /// </summary>
    public bool Pause
    {
        set
        {
            mPause = value;
        }

        get
        {
            return mPause;
        }
    }

    /// <summary>
    /// Reports mRealCombo, which counts every match of the current move, including ones made
    /// without addCombo.
    /// </summary>
    public int Combo
    {
        get
        {
            return mRealCombo;
        }
    }

    public bool IsClearStage
    {
        get
        {
            return mIsClearStage;
        }
    }

    public bool IsShowRainbowMagic
    {
        get
        {
            return mShowRainbowMagic;
        }
    }

    /// <summary>
    /// Read and cleared by WaitCheckDropImpl to add a 0.5 s pause before the next hit.
    /// </summary>
    public bool WaitCheckDrop
    {
        set
        {
            mWaitCheckDrop = value;
        }

        get
        {
            return mWaitCheckDrop;
        }
    }

    public StageModel StageData
    {
        get
        {
            return mStageData;
        }
    }

    /// <summary>
    /// Reads mStageData, so it is valid only after Set.
    /// </summary>
    public eStageGoalType GoalType
    {
        get
        {
            return mStageData.goal_type_;
        }
    }

    public NewMatch3Global.MATCH3_STATE Match3State
    {
        get
        {
            return mMatch3State;
        }
    }

    public bool IsFailedStage
    {
        get
        {
            return mIsFailedStage;
        }
    }

    public PlayLogger PlayLogger
    {
        get
        {
            return mPlayLogger;
        }
    }

    public int Turn
    {
        get
        {
            return mTurn;
        }
    }

    /// <summary>
    /// A type is cursed only in kCurse stages and only until the stage is cleared; after
    /// mIsClearStage is set no type counts, so hints and spawns treat every colour normally.
    /// </summary>
    public bool IsCurseTiles(MatchThree.eTileType tileType)
    {
        if (mIsClearStage)
        {
            return false;
        }

        if (mStageData.goal_type_ == eStageGoalType.kCurse)
        {
            for (int i = 0; i < mCurseTiles.Count; i++)
            {
                if (mCurseTiles[i] == tileType)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Starts a stage: resets per-stage flags and counters, loads sprites, sizes hint buffers, then
    /// calls Make to build the board. The order matters: the sprite atlases must load before the
    /// count-sprite tables are built from them, and mHintCloneSlots must exist before Make, because
    /// Make calls FindHint, which copies into it.
    /// </summary>
    public void Set(StageModel data)
    {
        NewMatch3Global.ClearAniTime = 0f;

        mShowRainbowMagic = false;
        mIsClearStage = false;
        mIsFailedStage = false;
        mIsUseItemSkills = false;
        mWaitCheckDrop = false;
        mIsTurnEnded = true;
        mIsExplodeBomb = false;
        mIsUseHippoSkill = false;
        IsMagicBomb = false;
        mUsePlayOnCrystal = false;
        mIsWaitFailedStage = false;
        mPause = false;
        mStageData = data;
        mAmpPointBulletCount = 0;

        // Counts plays across sessions; the incremented value is saved right away, so the count
        // rises even if the stage is left unfinished.
        mPlayCount = PlayerPrefs.GetInt("StagePlayCount", 0) + 1;
        PlayerPrefs.SetInt("StagePlayCount", mPlayCount);
        PlayerPrefs.Save();

        mTurn = data.limit_point_;
        mTime = (float)data.limit_point_;

        mCoolTimeForRope = 0;
        mCoolTimeForBomb = 0;

        mFallenLeavesCooltime = mStageData.GetParam("FallenLeavesCooltime");
        mMinFallenLeaves = mStageData.GetParam("MinFallenLeaves");
        mMaxFallenLeaves = mStageData.GetParam("MaxFallenLeaves");
        mSiegAppearRate = mStageData.GetParam("SiegAppearRate");
        // A rate of 1000 or more makes the 0-to-1000 roll in CreateTile pass practically always,
        // and setting mPlayCount to 10 also opens the play-count gate, so the first non-sequence
        // spawn becomes the sieg.
        if (mSiegAppearRate >= 1000f)
        {
            mPlayCount = 10;
        }

        mMysteryCooltime = mStageData.GetParam("MysteryCooltime");
        mMinMystery = mStageData.GetParam("MinMystery");
        mMaxMystery = mStageData.GetParam("MaxMystery");

        mMagicalPowderCooltime = mStageData.GetParam("MagicalPowderCooltime");
        mMinMagicalPowder = mStageData.GetParam("MinMagicalPowder");
        mMaxMagicalPowder = mStageData.GetParam("MaxMagicalPowder");

        mCurFallenLeavesCooltime = 0;
        mCurMysteryCooltime = 0;
        mAppearFallenLeavesCount = 0;
        mAppearMysteryCount = 0;
        mIsCreatedSieg = false;

        mShuffleDisableTiles.Clear();
        // Checks tile types 1 to 12; a param named Shuffle_Disable_ plus the enum name with value
        // 1 keeps that type out of shuffles, and a missing key leaves the type shuffleable.
        for (int i = 0; i < 12; ++i)
        {
            MatchThree.eTileType tileType = (MatchThree.eTileType)(i + 1);
            string key = "Shuffle_Disable_" + tileType;
            int param = 0;
            if (data.params_.TryGetValue(key, out param))
            {
                if (param == 1)
                {
                    mShuffleDisableTiles.Add(tileType);
                }
            }
        }

        mTileSprites = Resources.LoadAll<Sprite>("Puzzle_Mob/atlas/Puzzle_all");
        mMobCommonSprites = Resources.LoadAll<Sprite>("Puzzle_Mob/atlas/Mob_common");

        InitSprite(mTileSpriteMap, mTileSprites);
        InitSprite(mMobCommonSpriteMap, mMobCommonSprites);

        // Builds count sprite tables per colour: for each of the six colours, entries 0 to 9 hold
        // digit sprites and entry 10 the plus sprite, e.g. BuffCountSprites[2][10] is
        // buffcount-yellow_plus. A name missing from the atlas leaves a null entry.
        string[] typeNames = { "red", "orange", "yellow", "green", "blue", "purple" };
        NewTile.BuffCountSprites = new Sprite[6][];
        NewTile.PlusCountSprites = new Sprite[6][];
        for (int i = 0; i < 6; ++i)
        {
            NewTile.BuffCountSprites[i] = new Sprite[11];
            NewTile.PlusCountSprites[i] = new Sprite[11];
            for (int j = 0; j < 10; ++j)
            {
                NewTile.BuffCountSprites[i][j] = GetTileSprite(string.Format("buffcount-{0}_{1}", typeNames[i], j));
                NewTile.PlusCountSprites[i][j] = GetTileSprite(string.Format("tilepoint-{0}_{1}", typeNames[i], j));
            }
            NewTile.BuffCountSprites[i][10] = GetTileSprite(string.Format("buffcount-{0}_plus", typeNames[i]));
            NewTile.PlusCountSprites[i][10] = GetTileSprite(string.Format("tilepoint-{0}_plus", typeNames[i]));
        }
        // Digit sprites 0 to 9 used by bomb countdowns.
        Bomb.CountSprite = new Sprite[10];
        for (int i = 0; i < 10; ++i)
        {
            Bomb.CountSprite[i] = GetTileSprite("default-digit_" + i);
        }

        SoundManager.Inst.Play(eSndEfm.kEnterStage);
        PlayBgm(data.goal_type_);

        mHintList.Clear();
        // The hint clone grid mirrors the board size so that Copy can fill it cell by cell.
        mHintCloneSlots = new NewSlot[mStageData.h_count_][];
        for (int i = 0; i < mStageData.h_count_; ++i)
        {
            mHintCloneSlots[i] = new NewSlot[mStageData.w_count_];
        }

        NewSkillPoint.ClearUsingPoints();

        // The logger starts with the full move or time limit; ShowRainbowMagic records the result
        // at the end.
        mPlayLogger = new PlayLogger();
        mPlayLogger.Init((short)NewMatch3Manager.Self.StageIndex,
            data.type_, data.goal_type_, NewHeroes.Self.UseHeroTypes, data.limit_point_);

        Make();

        // Scoring is initialised after Make, with the same stage index and hero types as the
        // logger.
        NewScoreManager.Init((short)NewMatch3Manager.Self.StageIndex, NewHeroes.Self.UseHeroTypes);

        NewSkillFrogBullet.StartMatch3();

        AD.Self.StageEvent(NewMatch3Manager.Self.StageIndex);
    }

    /// <summary>
    /// Indexes sprites by name; with duplicate names the later sprite wins. The map is not cleared
    /// here, so Release clears it between stages.
    /// </summary>
    private void InitSprite(Dictionary<string, Sprite> map, Sprite[] sprites)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            map[sprites[i].name] = sprites[i];
        }
    }

    /// <summary>
    /// Goal types not listed, such as kCurse, leave the current background music playing.
    /// </summary>
    private void PlayBgm(eStageGoalType type)
    {
        switch (type)
        {
            case eStageGoalType.kCollectTile:
            case eStageGoalType.kShapeMatch:
                SoundManager.Inst.PlayBgm(eSndBgm.kStageType_1);
                break;
            case eStageGoalType.kTree:
            case eStageGoalType.kRemoveCloud:
                SoundManager.Inst.PlayBgm(eSndBgm.kStageType_2);
                break;
            case eStageGoalType.kRescue:
            case eStageGoalType.kBattle:
            case eStageGoalType.kDefence:
                SoundManager.Inst.PlayBgm(eSndBgm.kStageType_3);
                break;
            case eStageGoalType.kBossBattle:
                SoundManager.Inst.PlayBgm(eSndBgm.kStageType_4);
                break;
        }
    }
    
    /// <summary>
    /// Tears down the board: despawns live and pooled tiles after clearing their add-ons and
    /// counts, destroys slot and mask objects, empties every list and drops mSlots, so a later Set
    /// starts from nothing. Any combo popup still showing is despawned too.
    /// </summary>
    public void Release()
    {
        // 튜토리얼 종료 처리
        NewTutorialManager.Self.EndMatch3();

        // 타일 스프라이트
        mTileSprites = null;
        mTileSpriteMap.Clear();
        mMobCommonSprites = null;
        mMobCommonSpriteMap.Clear();

        // 타일 레퍼런스 해제
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                mTiles[i].ClearAddOns();
                mTiles[i].ClearCountForced();
                Spawner.Despawn(mTiles[i].gameObject);
            }
        }

        for (int i = 0; i < mReservedTiles.Count; ++i)
        {
            mReservedTiles[i].ClearAddOns();
            mReservedTiles[i].ClearCountForced();
            Spawner.Despawn(mReservedTiles[i].gameObject);
        }

        for (int i = 0; i < mReservedFossils.Count; ++i)
        {
            mReservedFossils[i].ClearAddOns();
            mReservedFossils[i].ClearCountForced();
            Spawner.Despawn(mReservedFossils[i].gameObject);
        }

        // 슬롯 제거
        for (int i = 0; i < mSlots.Length; ++i)
        {
            for (int j = 0; j < mSlots[i].Length; ++j)
            {
                Object.Destroy(mSlots[i][j].gameObject);
            }
        }

        for (int i = 0; i < mSlotMasks.Count; ++i)
        {
            Object.Destroy(mSlotMasks[i].gameObject);
        }

        mSortedSlots.Clear();
        mTiles.Clear();
        mReservedTiles.Clear();
        mReservedFossils.Clear();
        mSlotMasks.Clear();
        mSlots = null;

        // 콤보 팝업 있으면 디스폰해주기.
        if (mComboPopup != null)
        {
            Spawner.Despawn(mComboPopup);
            mComboPopup = null;
        }

        // 다크무버들 파괴
        DarkMovable.Clear();
    }

    /// <summary>
    /// Converts a flat index to the slot's local position. Example with w_count_ 9 and h_count_ 9
    /// (offsets 319.5 and 599.4): index 20 is column 2, row 2, giving (160-319.5, 160-599.4) =
    /// (-159.5, -439.4).
    /// </summary>
    public Vector2 GetIdxToPos(int idx)
    {
        Vector2 v = Vector2.zero;
        v.x = GetIdxToPosX(idx);
        v.y = GetIdxToPosY(idx);
        return v;
    }

    public float GetIdxToPosX(int idx)
    {
        return (idx % mStageData.w_count_) * NewMatch3Stage.TileWidth - SlotXOffset;
    }

    public float GetIdxToPosY(int idx)
    {
        return (idx / mStageData.w_count_) * NewMatch3Stage.TileHeight - SlotYOffset;
    }

    /// <summary>
    /// Creates the background object for one slot. Cells whose row and column have the same parity
    /// get the lighter colour, sorting order 104 and a 1.05 scale; the others keep the darker
    /// colour at order 105. Edge flags mark sides bordered by the board edge or a kClose slot.
    /// </summary>
    private GameObject CreateSlotBG(int slotIndex)
    {
        InfoSlot slotInfo;
        bool top = false;
        bool bottom = false;
        bool left = false;
        bool right = false;

        int x = slotIndex % mStageData.w_count_;
        int y = slotIndex / mStageData.w_count_;

        Color color = new Color(0.039215688f, 0.11764706f, 0.19607843f);
        int sorting = 105;
        if (y % 2 == 0)
        {
            if (x % 2 == 0)
            {
                color.r = 0.15686275f;
                color.g = 0.1764706f;
                color.b = 0.23529412f;
                sorting = 104;
            }
        }
        else
        {
            if (x % 2 == 1)
            {
                color.r = 0.15686275f;
                color.g = 0.1764706f;
                color.b = 0.23529412f;
                sorting = 104;
            }
        }

        // Row 0 is the bottom of the board, so its edge is below; for other rows the slot below
        // has index (y-1)*w+x.
        if (y == 0)
        {
            bottom = true;
        }
        else
        {
            slotInfo = mStageData.slot_map_[(y - 1) * mStageData.w_count_ + x];
            if (slotInfo.GetType() == eSlotType.kClose)
            {
                bottom = true;
            }
        }

        if (y == mStageData.h_count_ - 1)
        {
            top = true;
        }
        else
        {
            slotInfo = mStageData.slot_map_[(y + 1) * mStageData.w_count_ + x];
            if (slotInfo.GetType() == eSlotType.kClose)
            {
                top = true;
            }
        }

        if (x == 0)
        {
            left = true;
        }
        else
        {
            slotInfo = mStageData.slot_map_[y * mStageData.w_count_ + x - 1];
            if (slotInfo.GetType() == eSlotType.kClose)
            {
                left = true;
            }
        }

        if (x == mStageData.w_count_ - 1)
        {
            right = true;
        }
        else
        {
            slotInfo = mStageData.slot_map_[y * mStageData.w_count_ + x + 1];
            if (slotInfo.GetType() == eSlotType.kClose)
            {
                right = true;
            }
        }

        // The suffixes are added in the fixed order left, right, top, bottom, or _center when no
        // side is an edge; e.g. a bottom-left corner with open neighbours above and to the right
        // loads slot_defaultarea_left_bottom, so a prefab must exist for each combination used.
        string name = "slot_defaultarea";
        if (left || right || top || bottom)
        {
            if (left)
            {
                name += "_left";
            }

            if (right)
            {
                name += "_right";
            }

            if (top)
            {
                name += "_top";
            }

            if (bottom)
            {
                name += "_bottom";
            }
        }
        else
        {
            name += "_center";
        }

        // The object is named by its flat index and tagged SlotBG; Make passes it to
        // NewSlot.Create as the slot's game object.
        GameObject bg = Object.Instantiate(Resources.Load("Puzzle_Mob/prefab/" + name)) as GameObject;
        bg.transform.parent = Match3Hierarchy.Self.PuzzleSlotsRoot.transform;
        Vector3 v = GetIdxToPos(slotIndex);
        v.z = -1;
        bg.transform.localPosition = v;
        bg.name = slotIndex.ToString();
        bg.transform.localScale = Vector3.one;
        bg.tag = "SlotBG";

        var spr = bg.transform.FindChild("bg").GetComponent<SpriteRenderer>();
        spr.sortingOrder = sorting;
        if (sorting == 104)
        {
            spr.transform.localScale = Vector3.one * 1.05f;
        }
        else
        {
            spr.transform.localScale = Vector3.one;
        }
        spr.color = color;

        return bg;
    }

    /// <summary>
    /// Builds the board for the loaded stage: creates slots, fills them with tiles, sets up the
    /// goal trackers and the UI, then enters MISSION and starts ShowMission, which later switches
    /// to READY.
    /// </summary>
    private void Make()
    {
        SetMatch3State(NewMatch3Global.MATCH3_STATE.MAKE);

        mCamera = Puzzle.UI.UiManager.Inst.ui_camera_;
        // The offsets scale with the grid size; e.g. a 9x9 board gives 319.5 and 599.4.
        SlotXOffset = mStageData.w_count_ * 35.5f;
        SlotYOffset = mStageData.h_count_ * 66.6f;

        mCurseTiles.Clear();
        // Params CurseTile0 to CurseTile5 set to 1 mark colour i as cursed; both type i+1 and type
        // i+7 are added, e.g. CurseTile0 adds types 1 and 7.
        for (int i = 0; i < 6; ++i)
        {
            bool enable = mStageData.GetParam("CurseTile" + i) == 1;
            if (enable)
            {
                mCurseTiles.Add((eTileType)(1 + i));
                mCurseTiles.Add((eTileType)(1 + i + 6));
            }
        }

        mTileSlotRayMask = 1 << 28;

        // Slots are created row by row from the bottom, each with its layout info and spawn rating
        // taken from the stage arrays at the same flat index.
        mSlots = new NewSlot[mStageData.h_count_][];
        for (int y = 0; y < mStageData.h_count_; ++y)
        {
            mSlots[y] = new NewSlot[mStageData.w_count_];
            for (int x = 0; x < mStageData.w_count_; ++x)
            {
                int index = y * mStageData.w_count_ + x;
                var bg = CreateSlotBG(y * mStageData.w_count_ + x);
                mSlots[y][x] = NewSlot.Create(bg, index, mStageData.slot_map_[index], mStageData.pop_tile_rating_[index]);
                mSlots[y][x].SetPosition(x, y);
                mSortedSlots.Add(mSlots[y][x]);
            }
        }

        // Fills every enabled slot that HasTile, checks the result, and retries until the board
        // has no ready-made match but at least one move. After 1000 attempts the loop breaks right
        // after filling, and that attempt's board stays in place unchecked.
        int maxMakeCount = 0;
        int hCount = mStageData.h_count_; 
        int wCount = mStageData.w_count_;
        while (true)
        {
            for (int y = 0; y < hCount; ++y)
            {
                for (int x = 0; x < wCount; ++x)
                {
                    NewSlot slot = mSlots[y][x];
                    if (!slot.IsEnable || !slot.HasTile)
                    {
                        continue;
                    }

                    InfoTile newInfo = null;
                    int index = y * mStageData.w_count_ + x;
                    // Fixed cells take the designed tile as it is; a designed kEmpty leaves the
                    // slot without a tile.
                    if (mStageData.fixed_map_[index])
                    {
                        newInfo = mStageData.tile_map_[index];
                        if (newInfo.GetType() == eTileType.kEmpty)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Non-fixed cells with designed info keep their InfoTile object but get a
                        // random type from use_tile_; kRescue cells keep their type. The re-roll
                        // skips rescue, fallen leaves, magical powder, sieg and kColorMax, so
                        // use_tile_ must hold at least one other type for the loop to finish.
                        InfoTile info = mStageData.tile_map_[index];
                        if (info != null)
                        {
                            newInfo = info;
                            eTileType type = newInfo.GetType();
                            if (type == eTileType.kEmpty)
                            {
                                continue;
                            }
                            else if (type != eTileType.kRescue)
                            {
                                while (true)
                                {
                                    type = mStageData.use_tile_[Random.Range(0, mStageData.use_tile_.Count)];
                                    newInfo.SetType(type);
                                    if (type == eTileType.kRescue)
                                    {
                                        continue;
                                    }
                                    else if (type == eTileType.kFallenLeaves)
                                    {
                                        continue;
                                    }
                                    else if (type == eTileType.kMagicalPowder)
                                    {
                                        continue;
                                    }
                                    else if (type == eTileType.kSieg)
                                    {
                                        continue;
                                    }
                                    else if (type == eTileType.kColorMax)
                                    {
                                        continue;
                                    }

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Cells with no designed info get a fresh InfoTile of a random type,
                            // with the same exclusions.
                            eTileType type = eTileType.kNormal_1;
                            while (true)
                            {
                                type = mStageData.use_tile_[Random.Range(0, mStageData.use_tile_.Count)];
                                if (type == eTileType.kRescue)
                                {
                                    continue;
                                }
                                else if (type == eTileType.kFallenLeaves)
                                {
                                    continue;
                                }
                                else if (type == eTileType.kMagicalPowder)
                                {
                                    continue;
                                }
                                else if (type == eTileType.kSieg)
                                {
                                    continue;
                                }
                                else if (type == eTileType.kColorMax)
                                {
                                    continue;
                                }

                                break;
                            }
                            newInfo = new InfoTile(type);
                        }
                    }

                    // CreateTile registers the tile in mTiles; SetPosition then ties it to this
                    // slot and grid point.
                    NewTile tile = CreateTile(newInfo);
                    tile.SetPosition(x, y, slot);
                }
            }
           
            // 무한루프 방지
            maxMakeCount++;
            if (maxMakeCount > 1000)
            {
                break;
            }

            // Resets the StackInfo pool so that repeated attempts reuse entries. Any match yields
            // at least three entries, so fewer than three means there is none; the board is kept
            // only if FindHint, with curse types allowed, also finds a move.
            NewMatch3Stage.StackInfo.Reset();
            if (FindMatch(mSlots).Count < 3)
            {
                if (FindHint(NewHeroes.Self.AllTileTypes, true).Count > 0)
                {
                    break;
                }
            }

            // 배치 실패하였으면 칠했던 칸들 다시 초기화
            for (int i = mTiles.Count - 1; i >= 0; --i)
            {
                if (mTiles[i] != null)
                {
                    mTiles[i].LinkedSlot = null;
                    DestroyTile(mTiles[i]);
                }
            }
        }

        // Slots are readied only once the final tile layout is fixed.
        for (int y = 0; y < hCount; ++y)
        {
            for (int x = 0; x < wCount; ++x)
            {
                mSlots[y][x].Ready();
            }
        }

        // Places a mask at double scale 80 units above every entry point and portal-out slot and
        // 80 units below every portal-in slot; SetMask records each mask so Release can destroy
        // it.
        var maskObj = Resources.Load("Puzzle_Mob/prefab/obj_entrymask");
        for (int y = 0; y < hCount; ++y)
        {
            for (int x = 0; x < wCount; ++x)
            {
                var slot = mSlots[y][x];
                var pos = slot.transform.localPosition;
                var type = slot.TileSlotType;
                var index = hCount * y + x;

                if (type == eSlotType.kEntryPoint)
                {
                    SetMask(maskObj, pos.x, pos.y + 80, "entry_mask_" + index);
                }

                if (slot.IsAttr(eSlotAttr.kPortalIn))
                {
                    SetMask(maskObj, pos.x, pos.y - 80, "portal_in_mask_" + index);
                }

                if (slot.IsAttr(eSlotAttr.kPortalOut))
                {
                    SetMask(maskObj, pos.x, pos.y + 80, "portal_out_mask_" + index);
                }
            }
        }

        // Goal-specific setup: monsters for battle goals, the number of gray and black cloud slots
        // for kRemoveCloud, target tiles for kCollectTile, the rescue animals already on the
        // board, curse sprites plus a goal score, or the dark-jumping spawn params plus the dark
        // jumping tiles already placed.
        if (mStageData.goal_type_ == eStageGoalType.kBattle)
        {
            NewMonsters.Self.Set(mStageData.info_monster);
        }
        else if (mStageData.goal_type_ == eStageGoalType.kBossBattle)
        {
            NewMonsters.Self.Set(mStageData.info_boss_);
        }
        else if (mStageData.goal_type_ == eStageGoalType.kRemoveCloud)
        {
            int count = 0;
            for (int y = 0; y < mStageData.h_count_; ++y)
            {
                for (int x = 0; x < mStageData.w_count_; ++x)
                {
                    if (mSlots[y][x].IsAttr(eSlotAttr.kCloudGray))
                    {
                        count++;
                    }
                    else if (mSlots[y][x].IsAttr(eSlotAttr.kCloudBlack))
                    {
                        count++;
                    }
                }
            }
            NewCloud.Self.Set(count);
        }
        else if (mStageData.goal_type_ == eStageGoalType.kCollectTile)
        {
            NewCollectTile.Self.Set(mStageData.goal_tile_);
        }
        else if (mStageData.goal_type_ == eStageGoalType.kRescue)
        {
            NewRescue.Self.Set(mStageData.info_rescue_, mStageData.cool_time_for_rescue_, mStageData.max_rescue_count_);
            // Rescue tiles placed by the layout are reported to the rescue tracker by animal type.
            for (int i = 0; i < mTiles.Count; ++i)
            {
                if (mTiles[i] != null) 
                {
                    if (mTiles[i].Type == eTileType.kRescue)
                    {
                        NewRescue.Self.AddAnimalCount(mTiles[i].RescueAnimalType);
                    }
                }   
            }
        }
        else if (mStageData.goal_type_ == eStageGoalType.kShapeMatch)
        {
            NewShapeMatch.Self.Set(mStageData.info_shape_);
        }
        else if (mStageData.goal_type_ == eStageGoalType.kCurse)
        {
            for (int i = 0; i < mTiles.Count; i++)
            {
                if (mTiles[i] != null)
                {
                    mTiles[i].ChangeCursedSprite();
                }
            }
            NewGoalScore.Self.Set(mStageData.goal_score_);
        }
        else if (mStageData.goal_type_ == eStageGoalType.kDefence)
        {
            // The param keys are read exactly as spelled here, so stage data must use the same
            // spelling.
            var maxCount = mStageData.GetParam("MaxJumpingDarkCointInMap");
            var minCount = mStageData.GetParam("MinJumpingDarkAppearCoint");
            var maxAppear = mStageData.GetParam("MaxJumpingDarkAppearCoint");
            var cool = mStageData.GetParam("JumpingDarkCooltime");
            NewDefence.Self.Set(mStageData.goal_score_, maxCount, minCount, maxAppear, cool);

            int darkJumpingCount = 0;
            for (int y = 0; y < mStageData.h_count_; y++)
            {
                for (int x = 0; x < mStageData.w_count_; x++)
                {
                    if (mSlots[y][x].TileType == eTileType.kDarkJumping)
                    {
                        darkJumpingCount++;
                    }
                }
            }
            
            NewDefence.Self.Increase(darkJumpingCount);
        }

        NewMatch3UI.Self.Set(NewMatch3Manager.Self.StageIndex, mStageData);

        // While in MISSION, Update keeps resetting the hint timer until ShowMission switches to
        // READY.
        SetMatch3State(NewMatch3Global.MATCH3_STATE.MISSION);
        NewMatch3Manager.Self.StartCoroutine(ShowMission());
    }

    /// <summary>
    /// Instantiates a mask under the slot root at double scale and z -1, and records it in
    /// mSlotMasks for Release.
    /// </summary>
    private void SetMask(Object obj, float x, float y, string name)
    {
        GameObject go = Object.Instantiate(obj) as GameObject;
        go.transform.parent = Match3Hierarchy.Self.PuzzleSlotsRoot.transform;
        go.transform.localScale = new Vector3(2f, 2f);
        mSlotMasks.Add(go);
        go.name = name;
        go.transform.localPosition = new Vector3(x, y, -1f);
    }

    /// <summary>
    /// Chooses what a spawning slot produces. A Sequence rating cycles through its list by
    /// SpawnCount, e.g. a 3-entry sequence with SpawnCount 7 gives entry 1. Otherwise the order is:
    /// sieg, queued fallen leaves, queued magical powder, a uniform pick from use_tile_ for slots
    /// without a rating, then rescue animals and rated picks, which alone may also get a band or a
    /// bomb countdown.
    /// </summary>
    private NewTile CreateTile(NewSlot slot)
    {
        InfoTile tileInfo = null;

        if (slot.PopTileRating != null && slot.PopTileRating.type_ == PopTileRating.Type.Sequence)
        {
            int tileIndex = slot.SpawnCount % slot.PopTileRating.sequence_.Count;
            tileInfo = new InfoTile(slot.PopTileRating.sequence_[tileIndex]);
        }
        else
        {
            // 타일 스폰 순서 : 시그 > 떨어지는 이파리 > 특수한 폭탄 > 랜덤
            float randomValue = Random.Range(0f, 1000f);
            // A sieg needs the roll below mSiegAppearRate, no sieg yet this stage and at least 10
            // recorded plays; granting one resets the saved play count to 0.
            if (mSiegAppearRate > randomValue && !mIsCreatedSieg && mPlayCount >= 10)
            {
                PlayerPrefs.SetInt("StagePlayCount", 0);
                PlayerPrefs.Save();
                mIsCreatedSieg = true;
                tileInfo = new InfoTile(eTileType.kSieg);
            }
            else if (mAppearFallenLeavesCount > 0)
            {
                mAppearFallenLeavesCount--;
                tileInfo = new InfoTile(eTileType.kFallenLeaves);
            }
            else if (mAppearMagicalPowderCount > 0)
            {
                mAppearMagicalPowderCount--;
                tileInfo = new InfoTile(eTileType.kMagicalPowder);
            }
            else if (slot.PopTileRating == null)
            {
                tileInfo = new InfoTile(mStageData.use_tile_[Random.Range(0, mStageData.use_tile_.Count)]);
            }
            else
            {
                // On slots where IsExistRescueTileType holds, a rescue tile comes first whenever
                // the tracker returns an animal other than kLength; a successful pick restarts the
                // rescue cooldown.
                if (slot.IsExistRescueTileType)
                {
                    eRescueAnimalType animalType = NewRescue.Self.GetRescueAnimalType();
                    if (animalType != eRescueAnimalType.kLength)
                    {
                        NewRescue.Self.ResetCooltime();
                        tileInfo = new InfoTile(eTileType.kRescue);
                        tileInfo.RescueAnimalType = animalType;
                    }
                }

                if (tileInfo == null)
                {
                    eTileType type = eTileType.kNormal_1;
                    // Under the hippo skill the rating is re-rolled until it gives a non-curse
                    // type, so the rating must be able to produce one.
                    while (true)
                    {
                        type = slot.PopTileRating.PopTileTypeForRating(slot.LastTileTypes);
                        if (mIsUseHippoSkill)
                        {
                            if (IsCurseTiles(type))
                            {
                                continue;
                            }
                        }

                        break;
                    }
                    tileInfo = new InfoTile(type);
                }

                // 줄 타일은 스폰 카운트를 관리하여 만든다.
                if (mStageData.cool_time_for_band_ > 0)
                {
                    // The band is granted only when the turn counter exactly equals
                    // cool_time_for_band_; the counter then restarts at 0.
                    if (mStageData.cool_time_for_band_ == mCoolTimeForRope)
                    {
                        mCoolTimeForRope = 0;
                        tileInfo.IsBand = true;
                    }
                }

                // 폭탄 타일은 카운트가 몇 이상이 되었을 때부터 스폰됨.
                if (mStageData.cool_time_for_bomb_ > 0)
                {
                    // In kNumberRage stages a bomb is granted only while more moves remain than
                    // max_bomb_count_, so a countdown, which is at most that maximum, ends before
                    // the moves run out; kTimeAttack stages skip this check. The countdown is
                    // drawn from min to max inclusive, e.g. 3 to 5 gives 3, 4 or 5.
                    if (mStageData.cool_time_for_bomb_ == mCoolTimeForBomb)
                    {
                        if ((mStageData.type_ == eStageType.kNumberRage && mStageData.max_bomb_count_ < mTurn) ||
                            mStageData.type_ == eStageType.kTimeAttack)
                        {
                            mCoolTimeForBomb = 0;
                            tileInfo.BombCountdownCount = Random.Range(mStageData.min_bomb_count_, mStageData.max_bomb_count_ + 1);
                        }
                    }
                }
            }
        }

        return CreateTile(tileInfo);
    }

    /// <summary>
    /// Makes a new tile from the source's InfoTile and copies the source's state onto it; the clone
    /// is registered in mTiles but is not placed on a slot here.
    /// </summary>
    public NewTile CloneTile(NewTile tile)
    {
        NewTile ret = CreateTile(tile.Data);
        ret.Copy(tile);

        return ret;
    }

    /// <summary>
    /// Produces a tile for the given info, reusing pooled objects where possible. Null info means a
    /// random type from use_tile_. Fossil types (kStone_P to kStone_B) reuse mReservedFossils or
    /// spawn tile_stone; rescue, leaves, powder, sieg and dark jumping tiles each spawn their own
    /// prefab; everything else reuses mReservedTiles or spawns tile_normal. Each result is
    /// initialised, flagged IsSpawned and appended to mTiles.
    /// </summary>
    public NewTile CreateTile(InfoTile tileData)
    {
        NewTile newTile = null;
        if (tileData == null)
        {
            tileData = new InfoTile(mStageData.use_tile_[Random.Range(0, mStageData.use_tile_.Count)]);
        }

        // 생성시 초코일 경우 처리
        if (mMatch3State == NewMatch3Global.MATCH3_STATE.READY)
        {
            // Only in READY does FirstBombCountdownCount replace the countdown, so tiles built
            // during Make or during a drop cycle keep BombCountdownCount as given.
            if (tileData.FirstBombCountdownCount > 0)
            {
                tileData.BombCountdownCount = tileData.FirstBombCountdownCount;
            }
        }

        eTileType tileType = tileData.GetType();
        if (tileType >= eTileType.kStone_P && tileType <= eTileType.kStone_B)
        {
            if (mReservedFossils.Count > 0)
            {
                newTile = mReservedFossils[0];
                newTile.SetData(tileData);

                mReservedFossils.RemoveAt(0);
            }
            else
            {
                // A spawned prefab without a NewTile component gets one added at runtime before
                // its data is set.
                var go = Spawner.Spawn("Puzzle_Mob/prefab/tile_stone", Match3Hierarchy.Self.PuzzleTilesRoot);
                newTile = go.GetComponent<NewTile>();
                
                if (newTile == null)
                {
                    newTile = go.AddComponent<NewTile>();
                }
                newTile.SetData(tileData);
            }
        }
        else if (tileType == eTileType.kRescue)
        {
            GameObject go;
            if (tileData.RescueAnimalType == eRescueAnimalType.kSquirrel)
            {
                go = Spawner.Spawn("Puzzle_Mob/prefab/tile_squirrel", Match3Hierarchy.Self.PuzzleTilesRoot);
            }
            else 
            {
                go = Spawner.Spawn("Puzzle_Mob/prefab/tile_rabbit", Match3Hierarchy.Self.PuzzleTilesRoot);
            }
            newTile = go.GetComponent<NewTile>();
            
            if (newTile == null)
            {
                newTile = go.AddComponent<NewTile>();
            }
            newTile.SetData(tileData);
        }
        else if (tileType == eTileType.kFallenLeaves)
        {
            var go = Spawner.Spawn("Puzzle_Mob/prefab/tile_leaves", Match3Hierarchy.Self.PuzzleTilesRoot);
            newTile = go.GetComponent<NewTile>();

            if (newTile == null)
            {
                newTile = go.AddComponent<NewTile>();
            }
            newTile.SetData(tileData);
        }
        else if (tileType == eTileType.kMagicalPowder)
        {
            var go = Spawner.Spawn("Puzzle_Mob/prefab/tile_magicbomb", Match3Hierarchy.Self.PuzzleTilesRoot);
            newTile = go.GetComponent<NewTile>();

            if (newTile == null)
            {
                newTile = go.AddComponent<NewTile>();
            }
            newTile.SetData(tileData);
        }
        else if (tileType == eTileType.kSieg)
        {
            var go = Spawner.Spawn("Puzzle_Mob/prefab/tile_parcel", Match3Hierarchy.Self.PuzzleTilesRoot);
            newTile = go.GetComponent<NewTile>();

            if (newTile == null)
            {
                newTile = go.AddComponent<NewTile>();
            }
            newTile.SetData(tileData);
        }
        else if (tileType == eTileType.kDarkJumping)
        {
            var go = Spawner.Spawn("Puzzle_Mob/prefab/slot_shadow3", Match3Hierarchy.Self.PuzzleTilesRoot);
            // Dark jumping tiles use the DarkJumping component, and a creation sound plays each
            // time one is made.
            newTile = go.GetComponent<DarkJumping>();

            if (newTile == null)
            {
                newTile = go.AddComponent<DarkJumping>();
            }
            newTile.SetData(tileData);
            SoundManager.Inst.Play(eSndEfm.kCreateJumpingDark);
        }
        else if (mReservedTiles.Count > 0)
        {
            newTile = mReservedTiles[0];
            newTile.SetData(tileData);

            mReservedTiles.RemoveAt(0);
        }
        else
        {
            var go = Spawner.Spawn("Puzzle_Mob/prefab/tile_normal", Match3Hierarchy.Self.PuzzleTilesRoot);
            newTile = go.GetComponent<NewTile>();

            if (newTile == null)
            {
                newTile = go.AddComponent<NewTile>();
            }
            newTile.SetData(tileData);
        }

        newTile.Init(false);
        newTile.IsSpawned = true;

        mTiles.Add(newTile);

        return newTile;
    }

    /// <summary>
    /// Retires a tile: counts it toward this turn's destroyed total, marks it destroyed, clears its
    /// counts and add-ons and removes it from mTiles. Rescue, powder, leaves, sieg and dark jumping
    /// tiles are despawned; all others go to the matching reserve pool.
    /// </summary>
    public void DestroyTile(NewTile tile)
    {
        mDestroyTileCount++;

        tile.IsDestroy = true;
        tile.ClearCount();
        tile.ClearAddOns();
        mTiles.Remove(tile);

        if (tile.Type == eTileType.kRescue ||
            tile.Type == eTileType.kMagicalPowder ||
            tile.Type == eTileType.kFallenLeaves ||
            tile.Type == eTileType.kSieg || 
            tile.Type == eTileType.kDarkJumping)
        {
            Spawner.Despawn(tile.gameObject);
        }
        else
        {
            if (tile.IsFossil)
            {
                mReservedFossils.Add(tile);
            }
            else
            {
                mReservedTiles.Add(tile);
            }

            // 매치포인트 애니메이션과의 경합을 막기 위해서 일단은 멀리멀리
            tile.transform.localPosition = new Vector3(0, -100000, 0);
        }
    }

    /// <summary>
    /// Checks whether any tile's local position lies in a 64x64 square centred on point; e.g. point
    /// (0,0) matches tiles within 32 units on both axes. Point is compared with tiles' local
    /// positions, so it has to be given in that space.
    /// </summary>
    public bool HasTile(Vector3 point)
    {
        Rect rect = new Rect();
        rect.center = point;
        rect.width = 64;
        rect.height = 64;

        for (int i = 0; i < mTiles.Count; i++)
        {
            if (mTiles[i] != null)
            {
                if (rect.Contains(mTiles[i].transform.localPosition))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public Camera GetCamera()
    {
        return mCamera;
    }

    /// <summary>
    /// Returns null outside the grid, so neighbour lookups can pass out-of-range coordinates
    /// freely.
    /// </summary>
    public NewSlot GetSlot(int x, int y)
    {
        if (x >= 0 && x < mStageData.w_count_ && y >= 0 && y < mStageData.h_count_)
        {
            return mSlots[y][x];
        }

        return null;
    }

    /// <summary>
    /// Splits a flat index into column and row; a negative or too large index falls outside the
    /// grid and returns null, e.g. 81 on a 9x9 board gives row 9.
    /// </summary>
    public NewSlot GetSlot(int index)
    {
        int x = index % mStageData.w_count_;
        int y = index / mStageData.w_count_;

        return GetSlot(x, y);
    }

    /// <summary>
    /// Truncates the vector components to grid coordinates.
    /// </summary>
    public NewSlot GetSlot(Vector2 point)
    {
        return GetSlot((int)point.x, (int)point.y);
    }

    /// <summary>
    /// Screen-point picking: casts a ray 10 units from the UI camera against layer 28 and returns
    /// the NewSlot on the object hit, or null.
    /// </summary>
    public NewSlot GetSlot(Vector3 point)
    {
        Ray ray = mCamera.ScreenPointToRay(point);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, mTileSlotRayMask);
        if (hit.collider != null)
        {
            GameObject go = hit.transform.gameObject;
            if (go.layer == 28)
            {
                return go.GetComponent<NewSlot>();
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the orthogonal neighbours that exist, in right, left, up, down order; neighbours off
    /// the board are left out, disabled ones are not.
    /// </summary>
    public List<NewSlot> GetNearSlots(NewSlot slot)
    {
        List<NewSlot> nearSlots = new List<NewSlot>();
        Vector2 position = slot.GetPosition();

        NewSlot nearSlot = GetSlot((int)position.x + 1, (int)position.y);
        if (nearSlot != null)
        {
            nearSlots.Add(nearSlot);
        }

        nearSlot = GetSlot((int)position.x - 1, (int)position.y);
        if (nearSlot != null)
        {
            nearSlots.Add(nearSlot);
        }

        nearSlot = GetSlot((int)position.x, (int)position.y + 1);
        if (nearSlot != null)
        {
            nearSlots.Add(nearSlot);
        }

        nearSlot = GetSlot((int)position.x, (int)position.y - 1);
        if (nearSlot != null)
        {
            nearSlots.Add(nearSlot);
        }

        return nearSlots;
    }
    
    /// <summary>
    /// Returns every enabled slot without an object, whether or not it holds a tile.
    /// </summary>
    public List<NewSlot> GetEmptySlots()
    {
        List<NewSlot> emptySlots = new List<NewSlot>();
        for (int y = 0; y < mStageData.h_count_; ++y)
        {
            for (int x = 0; x < mStageData.w_count_; ++x)
            {
                if (!mSlots[y][x].IsObject && mSlots[y][x].IsEnable)
                {
                    emptySlots.Add(mSlots[y][x]);
                }
            }
        }

        return emptySlots;
    }

    public List<NewSlot> GetSlots(eSlotType slotType)
    {
        List<NewSlot> slots = new List<NewSlot>();
        for (int y = 0; y < mStageData.h_count_; ++y)
        {
            for (int x = 0; x < mStageData.w_count_; ++x)
            {
                if (mSlots[y][x].TileSlotType == slotType)
                {
                    slots.Add(mSlots[y][x]);
                }
            }
        }

        return slots;
    }

    public List<NewSlot> GetSlots(eSlotAttr slotAttr)
    {
        List<NewSlot> slots = new List<NewSlot>();
        for (int y = 0; y < mStageData.h_count_; ++y)
        {
            for (int x = 0; x < mStageData.w_count_; ++x)
            {
                if (mSlots[y][x].IsAttr(slotAttr))
                {
                    slots.Add(mSlots[y][x]);
                }
            }
        }

        return slots;
    }

    /// <summary>
    /// Returns the enabled, object-free slots of the lowest row that has any; e.g. if row 0 has
    /// none, row 1's are returned.
    /// </summary>
    public List<NewSlot> GetBottomSlots()
    {
        bool find = false;
        List<NewSlot> slots = new List<NewSlot>();
        for (int y = 0; y < mStageData.h_count_; ++y)
        {
            for (int x = 0; x < mStageData.w_count_; ++x)
            {
                if (mSlots[y][x].IsEnable && !mSlots[y][x].IsObject)
                {
                    slots.Add(mSlots[y][x]);
                    find = true;
                }
            }

            if (find)
            {
                break;
            }
        }

        return slots;
    }

    /// <summary>
    /// Lowest enabled slot in a column, or null when the column has none; x is not range-checked.
    /// </summary>
    public NewSlot GetBottomSlot(int x)
    {
        for (int i = 0; i < mStageData.h_count_; ++i)
        {
            if (mSlots[i][x].IsEnable)
            {
                return mSlots[i][x];
            }
        }

        return null;
    }

    /// <summary>
    /// Enabled, object-free slots of one row; y must be a valid row.
    /// </summary>
    public List<NewSlot> GetLineSlots(int y)
    {
        List<NewSlot> slots = new List<NewSlot>();
        for (int x = 0; x < mStageData.w_count_; x++)
        {
            if (mSlots[y][x].IsEnable && !mSlots[y][x].IsObject)
            {
                slots.Add(mSlots[y][x]);
            }
        }

        return slots;
    }

    /// <summary>
    /// Linear scan of mTiles for tiles of exactly this type.
    /// </summary>
    public List<NewTile> GetTiles(eTileType tileType)
    {
        List<NewTile> tileList = new List<NewTile>();

        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                if (mTiles[i].Type == tileType)
                {
                    tileList.Add(mTiles[i]);
                }
            }
        }

        return tileList;
    }

    /// <summary>
    /// Only tiles on enabled slots count, so each tile in mTiles is expected to have a LinkedSlot.
    /// </summary>
    public List<NewTile> GetCursedTiles()
    {
        List<NewTile> tileList = new List<NewTile>();

        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                NewSlot slot = mTiles[i].LinkedSlot;
                if (slot.IsEnable)
                {
                    if (mTiles[i].IsCursed)
                    {
                        tileList.Add(mTiles[i]);
                    }
                }
            }
        }

        return tileList;
    }

    /// <summary>
    /// Whole-board match search on the real grid.
    /// </summary>
    public List<NewMatch3Stage.StackInfo> FindMatch()
    {
        return FindMatch(mSlots);
    }



    /// <summary>
    /// Grid position and tile type of one matched cell. Instances are pooled: Create hands one out
    /// and records it, and Reset takes every handed-out instance back at once, so lists from
    /// FindMatch must not be used after the next Reset, which runs in Make and at ENDTURN.
    /// </summary>
    public class StackInfo
    {
        public int x, y;
        public eTileType type;

        // 새롭게 객체를 만들지않고 메모리 사용량을 줄이기 위해서 재사용.
        private static List<StackInfo> pool = new List<StackInfo>();
        private static List<StackInfo> usedList = new List<StackInfo>();
        public static StackInfo Create()
        {
            StackInfo create = null;
            if (pool.Count == 0)
            {
                create = new StackInfo();
            }
            else
            {
                create = pool[0];
                pool.RemoveAt(0);
            }

            usedList.Add(create);

            return create;
        }

        public static void Reset()
        {
            for (int i = 0; i < usedList.Count; ++i)
            {
                pool.Add(usedList[i]);
            }

            usedList.Clear();
        }
    }

    public enum MATCH3_STATE
    {
        READY = 0,
        MATCHING = 1,
        SHUFFLE = 2,
        CANNOTFINDMATCH = 3,
    }

    public enum TILE_STATE
    {
        NONE = 0,
        SWAP = 1,
        DROP = 2,
        DESTROY = 3,
    }

    /// <summary>
    /// Linear search by coordinates, used to keep FindMatch results free of duplicates.
    /// </summary>
    private NewMatch3Stage.StackInfo ContainsStackInfo(List<NewMatch3Stage.StackInfo> list, int x, int y)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            NewMatch3Stage.StackInfo info = list[i];
            if (info.x == x && info.y == y)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// Lists every cell that is part of a straight run of three or more equal tile types, as pooled
    /// StackInfo entries. The first pass scans columns, looking at most two slots above each start;
    /// the second scans rows, looking up to three slots to the right. Start slots must be non-empty
    /// and enabled; the slots after them must be IsMatchable. Overlapping runs are merged, so each
    /// cell appears once.
    /// </summary>
    public List<NewMatch3Stage.StackInfo> FindMatch(NewSlot[][] tileSlot)
    {
        List<NewMatch3Stage.StackInfo> stack = new List<NewMatch3Stage.StackInfo>();
        for (int left = 0; left < mStageData.w_count_; ++left)
        {
            for (int top = 0; top < mStageData.h_count_; ++top)
            {
                NewSlot slot = tileSlot[top][left];
                if (slot.IsEmpty || !slot.IsEnable)
                {
                    continue;
                }


                // 위
                int count = 0;
                int endIndex = Mathf.Min(mStageData.h_count_ - 1, top + 2);
                int ii = top + 1;
                for (; ii <= endIndex; ++ii)
                {
                    if (!tileSlot[ii][left].IsMatchable)
                    {
                        break;
                    }

                    if (tileSlot[ii][left].TileType != slot.TileType)
                    {
                        break;
                    }

                    count++;
                }

                // Example: a column with equal types at rows 3, 4 and 5. From top 3 the loop
                // counts 2 and ends with ii at 6, which is brought back to 5, so rows 3 to 5 are
                // added; a run of five is covered by the overlapping starts at rows 3, 4 and 5.
                if (count >= 2)
                {
                    ii = Mathf.Min(mStageData.h_count_ - 1, ii - 1);
                    for (int j = top; j <= ii; ++j)
                    {
                        if (ContainsStackInfo(stack, left, j) == null)
                        {
                            NewMatch3Stage.StackInfo info = NewMatch3Stage.StackInfo.Create();
                            info.x = left;
                            info.y = j;
                            info.type = tileSlot[j][left].TileType;
                            stack.Add(info);
                        }
                    }

                }
            }
        }

        for (int top = 0; top < mStageData.h_count_; ++top)
        {
            for (int left = 0; left < mStageData.w_count_; ++left)
            {
                NewSlot slot = tileSlot[top][left];
                if (slot.IsEmpty || !slot.IsEnable)
                {
                    continue;
                }


                // 오른쪽
                int count = 0;
                int endIndex = Mathf.Min(mStageData.w_count_ - 1, left + 3);
                int ii = left + 1;
                for (; ii <= endIndex; ++ii)
                {
                    if (!tileSlot[top][ii].IsMatchable)
                    {
                        break;
                    }

                    if (tileSlot[top][ii].TileType != slot.TileType)
                    {
                        break;
                    }

                    count++;
                }

                // Example: a row where columns 0 to 3 share a type; from left 0 the loop counts 3,
                // so columns 0 to 3 are added in one step.
                if (count >= 2)
                {
                    ii = Mathf.Min(mStageData.w_count_ - 1, ii - 1);
                    for (int j = left; j <= ii; ++j)
                    {
                        if (ContainsStackInfo(stack, j, top) == null)
                        {
                            NewMatch3Stage.StackInfo info = NewMatch3Stage.StackInfo.Create();
                            info.x = j;
                            info.y = top;
                            info.type = tileSlot[top][j].TileType;
                            stack.Add(info);
                        }
                    }

                }
            }
        }

        return stack;
    }

    /// <summary>
    /// Copies slot references, not tiles, into the clone grid. FindHint then swaps references
    /// there, and FindMatch reads each cell's type from whichever slot object sits at that index.
    /// </summary>
    private void Copy(NewSlot[][] clone)
    {
        for (int top = 0; top < mStageData.h_count_; ++top)
        {
            for (int left = 0; left < mStageData.w_count_; ++left)
            {
                clone[top][left] = mSlots[top][left];
            }
        }
    }

    /// <summary>
    /// A group of fewer than three tiles is dropped by clearing the list in place.
    /// </summary>
    private bool CheckHint(List<NewTile> list)
    {
        if (list.Count < 3)
        {
            list.Clear();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns every tile to Idle, which ends any hint display before a swap.
    /// </summary>
    private void ClearHint()
    {
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                mTiles[i].Idle();
            }
        }
    }

    /// <summary>
    /// A slot can take part in a hint swap only if it is enabled, holds a movable tile, and is
    /// neither an object nor fixed.
    /// </summary>
    private bool CheckHintSlot(NewSlot slot)
    {
        if (!slot.IsEnable)
        {
            return false;
        }

        if (slot.IsEmpty)
        {
            return false;
        }

        if (!slot.IsMovableTile)
        {
            return false;
        }

        if (slot.IsObject)
        {
            return false;
        }

        if (slot.IsFixed)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Linear membership test over a type list.
    /// </summary>
    private bool ContainTileType(List<MatchThree.eTileType> useTiles, MatchThree.eTileType type)
    {
        for (int i = 0; i < useTiles.Count; ++i)
        {
            if (useTiles[i] == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds a move that would create a match of useTiles types, skipping curse types unless
    /// useCursed is set. Every pair of eligible, differently typed neighbours is swapped in the
    /// clone grid, horizontal pairs first and then vertical ones, and checked with FindMatch.
    /// Without findBigTile the first group of three or more is returned; with it, every group is
    /// collected and the one with the highest BuffCount sum wins.
    /// </summary>
    private List<NewTile> FindHint(List<MatchThree.eTileType> useTiles, bool useCursed = false, bool findBigTile = false)
    {
        mHintList.Clear();
        mMatchingTileLists.Clear();

        // Early returns leave one swap in the clone grid; this Copy at the start of every call
        // rebuilds it from the real board.
        Copy(mHintCloneSlots);

        // left to right
        for (int left = 0; left < mStageData.w_count_ - 1; ++left)
        {
            for (int top = 0; top < mStageData.h_count_; ++top)
            {
                NewSlot lSlot = mSlots[top][left];
                NewSlot rSlot = mSlots[top][left + 1];

                if (!CheckHintSlot(lSlot))
                {
                    continue;
                }

                if (!CheckHintSlot(rSlot))
                {
                    continue;
                }

                if (lSlot.LinkedTile.Type == rSlot.LinkedTile.Type)
                {
                    continue;
                }

                NewSlot temp = mHintCloneSlots[top][left];
                mHintCloneSlots[top][left] = mHintCloneSlots[top][left + 1];
                mHintCloneSlots[top][left + 1] = temp;

                var stackList = FindMatch(mHintCloneSlots);
                if (stackList.Count > 0)
                {
                    eTileType matchedType = eTileType.kNone;
                    int index1 = 0, index2 = 0;
                    // The first qualifying entry fixes the matched type and an anchor cell; later
                    // entries of that type in the anchor's column or row join the group. Any other
                    // entry closes the current group, keeping it if it has three tiles and
                    // dropping it otherwise.
                    for (int i = 0; i < stackList.Count; ++i)
                    {
                        StackInfo info = stackList[i];
                        
                        // 미션 타일 제외
                        if (!ContainTileType(useTiles, info.type))
                        {
                            continue;
                        }

                        // 타겟 타일 제외
                        if (!useCursed && IsCurseTiles(info.type))
                        {
                            continue;
                        }

                        if (matchedType == eTileType.kNone)
                        {
                            matchedType = info.type;
                            index1 = info.x;
                            index2 = info.y;
                        }

                        if (matchedType == info.type)
                        {
                            if (index1 == info.x || index2 == info.y)
                            {
                                mHintList.Add(mHintCloneSlots[info.y][info.x].LinkedTile);
                                continue;
                            }
                        }

                        if (CheckHint(mHintList))
                        {
                            if (findBigTile)
                            {
                                mMatchingTileLists.Add(new List<NewTile>(mHintList));
                                mHintList.Clear();
                            }
                            else
                            {
                                return mHintList; 
                            }
                        }
                    }

                    if (CheckHint(mHintList))
                    {
                        if (findBigTile)
                        {
                            mMatchingTileLists.Add(new List<NewTile>(mHintList));
                            mHintList.Clear();
                        }
                        else
                        {
                            return mHintList; 
                        }
                    }
                }

                // Swaps the pair back so the next candidate is tested against the real layout.
                temp = mHintCloneSlots[top][left];
                mHintCloneSlots[top][left] = mHintCloneSlots[top][left + 1];
                mHintCloneSlots[top][left + 1] = temp;
            }
        }

        // A group still pending after the horizontal pass is settled before the vertical pass
        // reuses mHintList.
        if (CheckHint(mHintList))
        {
            if (findBigTile)
            {
                mMatchingTileLists.Add(new List<NewTile>(mHintList));
                mHintList.Clear();
            }
            else
            {
                return mHintList; 
            }
        }

        // top to bottom
        for (int left = 0; left < mStageData.w_count_; ++left)
        {
            for (int top = 0; top < mStageData.h_count_ - 1; ++top)
            {
                NewSlot tSlot = mSlots[top][left];
                NewSlot bSlot = mSlots[top + 1][left];

                if (!CheckHintSlot(tSlot))
                {
                    continue;
                }

                if (!CheckHintSlot(bSlot))
                {
                    continue;
                }

                if (tSlot.LinkedTile.Type == bSlot.LinkedTile.Type)
                {
                    continue;
                }

                NewSlot temp = mHintCloneSlots[top][left];
                mHintCloneSlots[top][left] = mHintCloneSlots[top + 1][left];
                mHintCloneSlots[top + 1][left] = temp;

                List<NewMatch3Stage.StackInfo> stackList = FindMatch(mHintCloneSlots);

                if (stackList.Count > 0)
                {
                    eTileType matchedTileType = eTileType.kNone;
                    int index1 = 0, index2 = 0;
                    for (int i = 0; i < stackList.Count; ++i)
                    {
                        StackInfo info = stackList[i];
                        // 미션 타일 제외
                        if (!ContainTileType(useTiles, info.type))
                        {
                            continue;
                        }

                        // 타겟 타일 제외
                        if (!useCursed && IsCurseTiles(info.type))
                        {
                            continue;
                        }

                        if (matchedTileType == eTileType.kNone)
                        {
                            matchedTileType = info.type;
                            index1 = info.x;
                            index2 = info.y;
                        }

                        if (matchedTileType == info.type)
                        {
                            if (index1 == info.x || index2 == info.y)
                            {
                                mHintList.Add(mHintCloneSlots[info.y][info.x].LinkedTile);
                                continue;
                            }
                        }

                        if (CheckHint(mHintList))
                        {
                            if (findBigTile)
                            {
                                mMatchingTileLists.Add(new List<NewTile>(mHintList));
                                mHintList.Clear();
                            }
                            else
                            {
                                return mHintList; 
                            }
                        }
                    }

                    if (CheckHint(mHintList))
                    {
                        if (findBigTile)
                        {
                            mMatchingTileLists.Add(new List<NewTile>(mHintList));
                            mHintList.Clear();
                        }
                        else
                        {
                            return mHintList; 
                        }
                    }
                }

                temp = mHintCloneSlots[top][left];
                mHintCloneSlots[top][left] = mHintCloneSlots[top + 1][left];
                mHintCloneSlots[top + 1][left] = temp;
            }
        }

        if (CheckHint(mHintList))
        {
            if (findBigTile)
            {
                mMatchingTileLists.Add(new List<NewTile>(mHintList));
            }
            else
            {
                return mHintList;
            }
        }

        if (findBigTile)
        {
            // A group replaces the answer only with a strictly larger BuffCount sum, so ties keep
            // the earlier group; e.g. sums 4, 6, 6 select the second group.
            int matchMaxSum = 0; 
            for (int i = 0; i < mMatchingTileLists.Count; ++i)
            {
                int matchSum = 0;
                List<NewTile> tiles = mMatchingTileLists[i];
                for (int j = 0; j < tiles.Count; ++j)
                {
                    matchSum += tiles[j].BuffCount;
                }

                if (matchMaxSum < matchSum)
                {
                    matchMaxSum = matchSum;
                    mHintList = tiles;
                }
            }
        }
        
        return mHintList;
    }

    /// <summary>
    /// Linear search of mTiles by grid point; returns the first tile at (x, y), or null.
    /// </summary>
    private NewTile FindTile(int x, int y)
    {
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                NewTile tile = mTiles[i];
                if (tile.mPoint.x == x && tile.mPoint.y == y)
                {
                    return tile;
                }
            }
        }

        return null;
    }

    // 타일 하나라도 상태가 일치한지 검사
    public bool CheckState(NewMatch3Global.TILE_STATE tileState)
    {

        // Coroutines poll this to wait until no tile is still swapping, dropping or being
        // destroyed.
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                if (mTiles[i].State == tileState)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// For an empty, enabled slot, walks up its own column to see whether anything can still fall
    /// in from above. Reaching a tile or an entry point returns false; a disabled slot, an object,
    /// the top of the board, or a portal-out with no source slots, or with a source that is an
    /// object or empty, returns true. A null, filled or disabled starting slot returns false.
    /// </summary>
    public bool CheckDiagonal(NewSlot slot)
    {
        if (slot == null)
        {
            return false;
        }

        if (!slot.IsEmpty || !slot.IsEnable)
        {
            return false;
        }

        var pos = slot.GetPosition();
        var x = (int)pos.x;
        var y = (int)pos.y;

        // 드랍 실시.
        for (int ii = y; ii < mStageData.h_count_; ++ii)
        {
            var next = mSlots[ii][x];
            if (!next.IsEnable)
            {
                return true;
            }

            if (next.IsObject)
            {
                return true;
            }

            if (!next.IsEmpty || next.TileSlotType == eSlotType.kEntryPoint)
            {
                return false;
            }

            if (next.IsAttr(eSlotAttr.kPortalOut))
            {
                var indices = next.InPortalSlotIndices;
                if (indices.Count == 0)
                {
                    return true;
                }

                for (int jj = 0; jj < indices.Count; ++jj)
                {
                    var nextNext = GetSlot(indices[jj]);
                    if(nextNext.IsObject)
                    {
                        return true;
                    }

                    if (nextNext.LinkedTile == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Null-safe wrapper that scratches a neighbouring slot.
    /// </summary>
    private void Scratch(NewSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        slot.Scratch();

    }

    /// <summary>
    /// Reference comparison over a slot list.
    /// </summary>
    private bool ContainSlot(List<NewSlot> slots, NewSlot slot)
    {
        for (int i = 0; i < slots.Count; ++i)
        {
            if (slots[i] == slot)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Grows nearSlots with the same-type slots directly above and below slot, recursing from each
    /// new one, but only among the slots in the given list; the result is the vertical run through
    /// the start within that list. Slots without a tile are skipped.
    /// </summary>
    private void FindNearSlotV(NewSlot slot, List<NewSlot> slots, List<NewSlot> nearSlots)
    {
        Vector2 myPos = slot.GetPosition();
        Vector2 pos = myPos;
        ++myPos.y;
        --pos.y;

        NewTile selfTile = slot.LinkedTile;
        if(selfTile == null)
        {
            return;
        }

        for (int i = 0; i < slots.Count; ++i)
        {
            NewSlot sibling = slots[i];
            
            if (slot == sibling)
            {
                continue;
            }

            NewTile siblingTile = sibling.LinkedTile;
            if (siblingTile == null)
            {
                continue;
            }

            Vector2 siblingPos = sibling.GetPosition();
            if (selfTile.Type == siblingTile.Type)
            {
                if (myPos == siblingPos || pos == siblingPos)
                {
                    if (!ContainSlot(nearSlots, sibling))
                    {
                        nearSlots.Add(sibling);
                        FindNearSlotV(sibling, slots, nearSlots);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Horizontal counterpart of FindNearSlotV: grows nearSlots with same-type slots directly left
    /// and right, recursing within the given list.
    /// </summary>
    private void FindNearSlotH(NewSlot slot, List<NewSlot> slots, List<NewSlot> nearSlots)
    {
        Vector2 myPos = slot.GetPosition();
        Vector2 pos = myPos;
        ++myPos.x;
        --pos.x;

        NewTile selfTile = slot.LinkedTile;
        if (selfTile == null)
        {
            return;
        }

        for (int i = 0; i < slots.Count; ++i)
        {
            NewSlot sibling = slots[i];

            if (slot == sibling)
            {
                continue;
            }

            NewTile siblingTile = sibling.LinkedTile;
            if (siblingTile == null)
            {
                continue;
            }

            Vector2 siblingPos = sibling.GetPosition();
            if (selfTile.Type == siblingTile.Type)
            {
                if (myPos == siblingPos || pos == siblingPos)
                {
                    if (!ContainSlot(nearSlots, sibling))
                    {
                        nearSlots.Add(sibling);
                        FindNearSlotH(sibling, slots, nearSlots);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Queues a fossil in this slot for conversion after the match, storing the fossil's type minus
    /// 6 as the plain type to create; fossils already being hit are skipped.
    /// </summary>
    private void FossilToTile(NewSlot slot)
    {
        NewTile tile = slot.LinkedTile;
        if (tile == null)
        {
            return;
        }

        if (tile.IsFossil && !tile.IsHiting)
        {
            mFossilToTiles.Add(new KeyValuePair<NewSlot, eTileType>(slot, tile.Type - 6));
        }
    }

    /// <summary>
    /// Flood fill from slot over the whole board through orthogonal neighbours of equal TileType,
    /// not limited to the matched slots; the start slot is included only when a neighbour leads
    /// back to it.
    /// </summary>
    private void GetMatchingTiles(NewSlot slot, List<NewSlot> slots)
    {
        Vector3 myPos = slot.GetPosition();
        NewSlot nearSlot = GetSlot((int)myPos.x + 1, (int)myPos.y);
        if (nearSlot != null && slot.TileType == nearSlot.TileType && !ContainSlot(slots, nearSlot))
        {
            slots.Add(nearSlot);
            GetMatchingTiles(nearSlot, slots);
        }

        nearSlot = GetSlot((int)myPos.x - 1, (int)myPos.y);
        if (nearSlot != null && slot.TileType == nearSlot.TileType && !ContainSlot(slots, nearSlot))
        {
            slots.Add(nearSlot);
            GetMatchingTiles(nearSlot, slots);
        }

        nearSlot = GetSlot((int)myPos.x, (int)myPos.y + 1);
        if (nearSlot != null && slot.TileType == nearSlot.TileType && !ContainSlot(slots, nearSlot))
        {
            slots.Add(nearSlot);
            GetMatchingTiles(nearSlot, slots);
        }

        nearSlot = GetSlot((int)myPos.x, (int)myPos.y - 1);
        if (nearSlot != null && slot.TileType == nearSlot.TileType && !ContainSlot(slots, nearSlot))
        {
            slots.Add(nearSlot);
            GetMatchingTiles(nearSlot, slots);
        }
    }

    /// <summary>
    /// Collects the tiles of that flood fill, leaving out slots without a tile.
    /// </summary>
    private List<NewTile> GetMatchingTiles(NewSlot slot)
    {
        List<NewSlot> slots = new List<NewSlot>();
        GetMatchingTiles(slot, slots);

        List<NewTile> tileList = new List<NewTile>();
        for (int i = 0; i < slots.Count; ++i)
        {
            NewTile tile = slots[i].LinkedTile;
            if (tile != null)
            {
                tileList.Add(tile);
            }
        }

        return tileList;
    }

    /// <summary>
    /// Picks the slot whose tile has the highest MatchingIndex as the place for the effect, keeping
    /// the first one on ties; CheckMatch3Tile sets this index to 1 on the two swapped tiles.
    /// </summary>
    private int GetSelectedSlot(List<NewSlot> slots, bool addAmp)
    {
        int index = 0;
        NewTile oldTile = null;
        for (int i = 0; i < slots.Count; ++i)
        {
            NewTile tile = slots[i].LinkedTile; 
            if (tile != null)
            {
                if (oldTile == null)
                {
                    oldTile = tile;
                    index = i;
                }
                else
                {
                    if (tile.MatchingIndex > oldTile.MatchingIndex)
                    {
                        oldTile = tile;
                        index = i;
                    }
                }
            }
        }

        // 추가로 바뀐 index를 가지고 있는 슬롯이 만들어질 amp속성을 소유하고
        // 만들어질 amp 속성에 대한 두번째 이상의 셎팅이 아니라면
        // 해당 슬롯과 함께 짝을 이루는 슬롯 중 하나를 amp속성을 부여할 슬롯으로 변경해준다.
        if (addAmp)
        {
            if (slots[index].IsAmpAttr() && !slots[index].IsNotFirstAmpAttr())
            {
                for (int i = 0; i < slots.Count; ++i)
                {
                    if (slots[i].IsNotFirstAmpAttr())
                    {
                        index = i;
                        break;
                    }
                }
            }
        }

        return index;
    }

    /// <summary>
    /// Tile-list version of the same choice; tiles without a slot are skipped when the amp redirect
    /// looks for a replacement.
    /// </summary>
    private int GetSelectedSlot(List<NewTile> tiles, bool addAmp)
    {
        int index = 0;
        NewTile oldTile = null;
        for (int i = 0; i < tiles.Count; ++i)
        {
            NewTile tile = tiles[i];
            if (tile != null)
            {
                if (oldTile == null)
                {
                    oldTile = tile;
                    index = i;
                }
                else
                {
                    if (tile.MatchingIndex > oldTile.MatchingIndex)
                    {
                        oldTile = tile;
                        index = i;
                    }
                }
            }
        }

        // 추가로 바뀐 index를 가지고 있는 슬롯이 만들어질 amp속성을 소유하고
        // 만들어질 amp 속성에 대한 두번째 이상의 셎팅이 아니라면
        // 해당 슬롯과 함께 짝을 이루는 슬롯 중 하나를 amp속성을 부여할 슬롯으로 변경해준다.
        if (addAmp && tiles[index].LinkedSlot != null)
        {
            if (tiles[index].LinkedSlot.IsAmpAttr() && !tiles[index].LinkedSlot.IsNotFirstAmpAttr())
            {
                for (int i = 0; i < tiles.Count; ++i)
                {
                    if (tiles[i].LinkedSlot != null)
                    {
                        if (tiles[i].LinkedSlot.IsNotFirstAmpAttr())
                        {
                            index = i;
                            break;
                        }
                    }
                }
            }
        }

        return index;
    }

    /// <summary>
    /// A tile yields match points only if it is a plain tile, not cursed, not roped, not in an ice
    /// slot, and its type has a hero in play.
    /// </summary>
    public static bool IsCreateMatchpointTile(NewTile tile)
    {
        if (tile != null)
        {
            if (tile.LinkedSlot != null && tile.LinkedSlot.IsIce)
            {
                return false;
            }

            if (tile.IsTile && !tile.IsCursed && !tile.IsAttr(MatchThree.eTileAttr.kRope) && NewHeroes.Self.GetHero(tile.Type) != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sums BuffCount over the eligible tiles and fires one match-point effect at position with the
    /// first tile's type, but only when that first tile is eligible. Example: eligible tiles with
    /// counts 1, 2 and 3 send 6.
    /// </summary>
    private void CreateBuffCount(List<NewTile> tiles, Vector3 position)
    {
        NewTile tile = tiles[0];

        if (IsCreateMatchpointTile(tile))
        {
            int bufCount = 0;
            for (int i = 0; i < tiles.Count; i++)
            {
                NewTile itr = tiles[i];

                if (IsCreateMatchpointTile(itr))
                {
                    bufCount += itr.BuffCount;
                }
            }
            CreateMatchpoint(bufCount, tile.Type, position);
        }
    }

    /// <summary>
    /// Slot-list version of the same sum; slots without tiles fail the eligibility check and add
    /// nothing.
    /// </summary>
    private void CreateBuffCount(List<NewSlot> slots, Vector3 position)
    {
        NewTile tile = slots[0].LinkedTile;

        if (IsCreateMatchpointTile(tile))
        {
            eTileType type = tile.Type;
            if (NewHeroes.Self.GetHero(type) != null)
            {
                int bufCount = 0;
                for (int i = 0; i < slots.Count; i++)
                {
                    NewTile itr = slots[i].LinkedTile;

                    if (IsCreateMatchpointTile(itr))
                    {
                        bufCount += itr.BuffCount;
                    }
                }
                CreateMatchpoint(bufCount, type, position);
            }
        }
    }

    /// <summary>
    /// Sorts one match into effect shapes, marks the chosen slot with an accelerator attribute and
    /// sets UnionPosition so the tiles gather there. Exactly four slots sharing a row get
    /// kAccelerator_I_4_V, sharing a column kAccelerator_I_4_H. Larger groups are used up in passes
    /// from slots[0]: a three-run crossed by a perpendicular three-run gives kAccelerator_L_T, or
    /// kAccelerator_I_5 if either arm reaches five; straight runs of four or five give I_4 or I_5.
    /// </summary>
    private void FindShape(List<NewSlot> slots)
    {
        // 도형 모드 평가
        NewShapeMatch.Self.Matching(slots);

        if (slots.Count == 4)
        {
            int index = GetSelectedSlot(slots, true);

            Vector2 pos = slots[0].GetPosition();
            bool ok = true;
            for (int i = 1; i < 4; ++i)
            {
                if (pos.y != slots[i].GetPosition().y)
                {
                    ok = false;
                    break;
                }
            }

            if (ok)
            {
                slots[index].AddAttr(eSlotAttr.kAccelerator_I_4_V);
            }
            else
            {
                ok = true;
                for (int i = 1; i < 4; ++i)
                {
                    if (pos.x != slots[i].GetPosition().x)
                    {
                        ok = false;
                        break;    
                    }
                }
                if (ok)
                {
                    slots[index].AddAttr(eSlotAttr.kAccelerator_I_4_H);
                }
            }

            // Match points and fossil conversion come only from four slots in a straight line.
            if (ok)
            {
                CreateBuffCount(slots, slots[index].transform.localPosition);
                FossilToTile(slots[index]);

                Vector3 pos2 = slots[index].transform.localPosition;
                for (int i = 0; i < slots.Count; ++i)
                {
                    slots[i].LinkedTile.UnionPosition = pos2;
                }
            }
        }
        else
        {
            // The loop changes the list it is given, which is why CheckMatch3 hands over a second
            // copy. Each pass tries a vertical run through slots[0] first; if it is under three,
            // the horizontal run is taken and searched for a vertical crossing.
            List<NewSlot> vSlots = new List<NewSlot>();
            List<NewSlot> hSlots = new List<NewSlot>();
            while (slots.Count >= 4)
            {
                bool vmatch = false;
                NewSlot matchSlot = null;
                vSlots.Add(slots[0]);
                FindNearSlotV(slots[0], slots, vSlots);
                if (vSlots.Count < 3)
                {
                    vSlots.Clear();
                    vSlots.Add(slots[0]);
                    FindNearSlotH(slots[0], slots, vSlots);
                    if (vSlots.Count >= 3)
                    {
                        hSlots.Clear();
                        for (int i = 0; i < vSlots.Count; ++i)
                        {
                            hSlots.Add(vSlots[i]);
                            FindNearSlotV(vSlots[i], slots, hSlots);
                            if (hSlots.Count >= 3)
                            {
                                List<NewTile> matchingTiles = GetMatchingTiles(vSlots[i]);
                                int matchingTileIndex = GetSelectedSlot(matchingTiles, true);
                                // The effect slot is chosen among all connected same-type tiles on
                                // the board, not only the matched ones, falling back to the
                                // crossing slot when the chosen tile has no slot.
                                matchSlot = matchingTiles[matchingTileIndex].LinkedSlot;
                                if (matchSlot == null)
                                {
                                    matchSlot = vSlots[i];
                                }
                                // Example: a horizontal run of three crossed by a vertical run of
                                // five through one of its slots gives kAccelerator_I_5; with a
                                // vertical run of three it gives kAccelerator_L_T.
                                if (vSlots.Count >= 5 || hSlots.Count >= 5)
                                {
                                    matchSlot.AddAttr(eSlotAttr.kAccelerator_I_5);
                                }
                                else
                                {
                                    matchSlot.AddAttr(eSlotAttr.kAccelerator_L_T);
                                }

                                CreateBuffCount(matchingTiles, matchSlot.transform.localPosition);
                                vmatch = true;
                                FossilToTile(matchSlot);
                                break;
                            }
                            else
                            {
                                hSlots.Clear();
                            }
                        }

                        // When the effect slot holds a fossil, every connected same-type tile
                        // gathers at it.
                        if (matchSlot != null && matchSlot.LinkedTile.IsFossil)
                        {
                            List<NewTile> matchingTiles = GetMatchingTiles(matchSlot);
                            Vector3 pos = matchSlot.transform.localPosition;
                            for (int i = 0; i < matchingTiles.Count; ++i) 
                            {
                                if (matchingTiles[i] != null)
                                {
                                    matchingTiles[i].UnionPosition = pos;
                                }
                            }
                        }
                    }

                    // No crossing: a straight run of four or more gets the accelerator and match
                    // points, a run of three only match points, and then a second run from
                    // slots[0] is measured the same way.
                    if (!vmatch)
                    {
                        if (vSlots.Count >= 4)
                        {
                            int index = GetSelectedSlot(vSlots, true);
                            if (vSlots.Count == 4)
                            {
                                vSlots[index].AddAttr(eSlotAttr.kAccelerator_I_4_V);
                            }
                            else
                            {
                                vSlots[index].AddAttr(eSlotAttr.kAccelerator_I_5);
                            }

                            FossilToTile(vSlots[index]);

                            Vector3 pos2 = vSlots[index].transform.localPosition;
                            for (int i = 0; i < vSlots.Count; ++i)
                            {
                                vSlots[i].LinkedTile.UnionPosition = pos2;
                            }

                            CreateBuffCount(vSlots, pos2);
                        }
                        else
                        {
                            if (vSlots.Count == 3)
                            {
                                int index = GetSelectedSlot(vSlots, false);

                                FossilToTile(vSlots[index]);

                                Vector3 pos2 = vSlots[index].transform.localPosition;
                                for (int i = 0; i < vSlots.Count; ++i)
                                {
                                    vSlots[i].LinkedTile.UnionPosition = pos2;
                                }

                                CreateBuffCount(vSlots, pos2);
                            }

                            hSlots.Clear();
                            hSlots.Add(slots[0]);
                            FindNearSlotV(slots[0], slots, hSlots);
                            if (hSlots.Count >= 4)
                            {
                                int index = GetSelectedSlot(hSlots, true);
                                if (hSlots.Count == 4)
                                {
                                    hSlots[index].AddAttr(eSlotAttr.kAccelerator_I_4_H);
                                }
                                else 
                                {
                                    hSlots[index].AddAttr(eSlotAttr.kAccelerator_I_5);
                                }

                                FossilToTile(hSlots[index]);

                                Vector3 pos2 = hSlots[index].transform.localPosition;
                                for (int i = 0; i < hSlots.Count; ++i)
                                {
                                    hSlots[i].LinkedTile.UnionPosition = pos2;
                                }

                                CreateBuffCount(hSlots, pos2);
                            }
                            else if (hSlots.Count == 3)
                            {
                                int index = GetSelectedSlot(hSlots, false);

                                FossilToTile(hSlots[index]);

                                Vector3 pos2 = hSlots[index].transform.localPosition;
                                for (int i = 0; i < hSlots.Count; ++i)
                                {
                                    hSlots[i].LinkedTile.UnionPosition = pos2;
                                }

                                CreateBuffCount(hSlots, pos2);
                            }
                            else
                            {
                                hSlots.Clear();
                            }
                        }
                    }
                }
                else if (vSlots.Count >= 3)
                {
                    hSlots.Clear();
                    for (int i = 0; i < vSlots.Count; ++i)
                    {
                        hSlots.Add(vSlots[i]);
                        FindNearSlotH(vSlots[i], slots, hSlots);
                        if (hSlots.Count >= 3)
                        {
                            List<NewTile> matchingTiles = GetMatchingTiles(vSlots[i]);
                            int matchingTileIndex = GetSelectedSlot(matchingTiles, true);
                            matchSlot = matchingTiles[matchingTileIndex].LinkedSlot;
                            if (matchSlot == null)
                            {
                                matchSlot = vSlots[i];
                            }
                            if (vSlots.Count >= 5 || hSlots.Count >= 5)
                            {
                                matchSlot.AddAttr(eSlotAttr.kAccelerator_I_5);
                            }
                            else
                            {
                                matchSlot.AddAttr(eSlotAttr.kAccelerator_L_T);
                            }

                            CreateBuffCount(matchingTiles, matchSlot.transform.localPosition);
                            vmatch = true;
                            FossilToTile(matchSlot);
                            break;
                        }
                        else
                        {
                            hSlots.Clear();
                        }
                    }

                    if (matchSlot != null && matchSlot.LinkedTile.IsFossil)
                    {
                        List<NewTile> matchingTiles = GetMatchingTiles(matchSlot);
                        Vector3 pos = matchSlot.transform.localPosition;
                        for (int i = 0; i < matchingTiles.Count; ++i)
                        {
                            if (matchingTiles[i] != null)
                            {
                                matchingTiles[i].UnionPosition = pos;
                            }
                        }
                    }

                    if (!vmatch)
                    {
                        if (vSlots.Count >= 4)
                        {
                            int index = GetSelectedSlot(vSlots, true);
                            if (vSlots.Count == 4)
                            {
                                vSlots[index].AddAttr(eSlotAttr.kAccelerator_I_4_H);
                            }
                            else
                            {
                                vSlots[index].AddAttr(eSlotAttr.kAccelerator_I_5);
                            }

                            FossilToTile(vSlots[index]);

                            Vector3 pos2 = vSlots[index].transform.localPosition;
                            for (int i = 0; i < vSlots.Count; ++i)
                            {
                                vSlots[i].LinkedTile.UnionPosition = pos2;
                            }

                            CreateBuffCount(vSlots, pos2);
                        }
                        else
                        {
                            if (vSlots.Count == 3)
                            {
                                int index = GetSelectedSlot(vSlots, false);

                                FossilToTile(vSlots[index]);

                                Vector3 pos2 = vSlots[index].transform.localPosition;
                                for (int i = 0; i < vSlots.Count; ++i)
                                {
                                    vSlots[i].LinkedTile.UnionPosition = pos2;
                                }

                                CreateBuffCount(vSlots, pos2);
                            }

                            hSlots.Clear();
                            hSlots.Add(slots[0]);
                            FindNearSlotH(slots[0], slots, hSlots);
                            if (hSlots.Count >= 4)
                            {
                                int index = GetSelectedSlot(hSlots, true);
                                if (hSlots.Count == 4)
                                {
                                    hSlots[index].AddAttr(eSlotAttr.kAccelerator_I_4_V);
                                }
                                else
                                {
                                    hSlots[index].AddAttr(eSlotAttr.kAccelerator_I_5);
                                }

                                FossilToTile(hSlots[index]);

                                Vector3 pos2 = hSlots[index].transform.localPosition;
                                for (int i = 0; i < hSlots.Count; ++i)
                                {
                                    hSlots[i].LinkedTile.UnionPosition = pos2;
                                }

                                CreateBuffCount(hSlots, pos2);
                            }
                            else if (hSlots.Count == 3)
                            {
                                int index = GetSelectedSlot(hSlots, false);

                                FossilToTile(hSlots[index]);

                                Vector3 pos2 = hSlots[index].transform.localPosition;
                                for (int i = 0; i < hSlots.Count; ++i)
                                {
                                    hSlots[i].LinkedTile.UnionPosition = pos2;
                                }

                                CreateBuffCount(hSlots, pos2);
                            }
                            else
                            {
                                hSlots.Clear();
                            }
                        }
                    }
                }

                // Every slot used in this pass leaves the working list; vSlots always holds
                // slots[0], so each pass shrinks the list and the loop ends.
                for (int i = 0; i < vSlots.Count; ++i)
                {
                    slots.Remove(vSlots[i]);
                }

                for (int i = 0; i < hSlots.Count; ++i)
                {
                    slots.Remove(hSlots[i]);
                }

                vSlots.Clear();
                hSlots.Clear();
            }
        }

        // A leftover group of exactly three gets match points and gathers its tiles, without an
        // accelerator.
        if (slots.Count == 3)
        {
            int index = GetSelectedSlot(slots, false);

            Vector3 pos = slots[index].transform.localPosition;
            for (int i = 0; i < slots.Count; ++i)
            {
                NewTile tile = slots[i].LinkedTile;
                if (tile != null)
                {
                    tile.UnionPosition = pos;
                }
            }

            CreateBuffCount(slots, pos);

            FossilToTile(slots[index]);
        }
    }

    /// <summary>
    /// Resolves one set of matched cells. A non-empty match plays a combo sound, bumps the
    /// counters, scratches orthogonal neighbours, builds shapes or match points, and starts
    /// WaitCheckDropImpl; an empty one ends the cascade with DROPEND. needDrop false stops after
    /// destruction, and with addCombo also false each tile gives plain match points instead of
    /// shapes.
    /// </summary>
    public void CheckMatch3(List<NewMatch3Stage.StackInfo> stack, bool needDrop = true, bool addCombo = true)
    {
        List<NewTile> matchTiles = new List<NewTile>();
        for (int i = 0; i < stack.Count; ++i)
        {
            NewMatch3Stage.StackInfo info = stack[i];
            NewTile tile = FindTile(info.x, info.y);
            if (tile != null)
            {
                // 냉각상자에 들어있으면 타일을 파괴하면 안됨.
                NewSlot tileSlot = tile.LinkedSlot;
                // Tiles in ice slots are marked as not destroyed, yet still count as matched and
                // their slots are still hit.
                if (tileSlot != null && tileSlot.IsIce)
                {
                    tile.IsDestroy = false;
                }
                else
                {
                    tile.IsDestroy = true;
                }

                matchTiles.Add(tile);

                // Only while mCombo is still 0, in the first match of a move, does a cursed tile
                // set MatchTile on the goal score tracker.
                if (mCombo == 0)
                {
                    if (tile.IsCursed)
                    {
                        NewGoalScore.Self.MatchTile = true;
                    }
                }
            }
        }

        if (matchTiles.Count > 0)
        {
            SoundManager.Inst.InitDropSoundTimeBuf();
            // The sound id rises with the combo and is capped: mCombo 0 plays 20, and mCombo 4 or
            // more plays 24.
            SoundManager.Inst.Play((eSndEfm)Mathf.Min(20 + mCombo, 24));
            mRealCombo++;

            if (addCombo)
            {
                mCombo++;
            }

            // Two copies of the matched slots: FindShape uses up the second, while the first goes
            // intact to WaitCheckDropImpl to be hit.
            List<NewSlot> matchingSlots = new List<NewSlot>();
            List<NewSlot> matchingSlots2 = new List<NewSlot>();
            for (int i = 0; i < matchTiles.Count; ++i)
            {
                NewSlot slot = matchTiles[i].LinkedSlot;
                if (slot != null)
                {
                    matchingSlots.Add(slot);
                    matchingSlots2.Add(slot);
                }
            }

            // On the first counted match of a player move, counts on every unmatched tile are
            // cleared.
            if (mCombo == 1 && !mIsTurnEnded && addCombo)
            {
                for (int y = 0; y < mSlots.Length; ++y)
                {
                    for (int x = 0; x < mSlots[y].Length; ++x)
                    {
                        NewTile tile = mSlots[y][x].LinkedTile; 
                        if (tile != null)
                        {
                            bool ok = true;
                            for (int i = 0; i < matchingSlots.Count; ++i)
                            {
                                if (matchingSlots[i] == mSlots[y][x])
                                {
                                    ok = false;
                                    break;
                                }
                            }

                            if (ok)
                            {
                                tile.ClearCount();
                            }
                        }
                    }
                }
            }

            // Offsets for the up, right, down and left neighbours; object slots do not scratch
            // around themselves.
            int[] dx = { 0, 1, 0, -1 };
            int[] dy = { 1, 0, -1, 0 };

            for (int i = 0; i < matchingSlots.Count; ++i)
            {
                NewSlot slot = matchingSlots[i];
                if (slot.IsObject)
                {
                    continue;
                }

                Vector2 pos = slot.GetPosition();
                for (int j = 0; j < 4; ++j)
                {
                    NewSlot nearSlot = GetSlot((int)pos.x + dx[j], (int)pos.y + dy[j]);
                    if (nearSlot != null)
                    {
                        Scratch(nearSlot);
                    }
                }
            }

            if (!needDrop && !addCombo)
            {
                for (int i = 0; i < matchingSlots2.Count; ++i)
                {
                    NewTile tile = matchingSlots2[i].LinkedTile;
                    if (IsCreateMatchpointTile(tile))
                    {
                        CreateMatchpoint(tile.BuffCount, tile.Type, tile.transform.localPosition);
                    }
                }
            }
            else
            {
                FindShape(matchingSlots2);
            }

            NewMatch3Manager.Self.StartCoroutine(WaitCheckDropImpl(matchingSlots, needDrop));
        }
        else
        {
            SetMatch3State(NewMatch3Global.MATCH3_STATE.DROPEND);
        }
    }

    /// <summary>
    /// Starts a refill cycle directly, without going through the DROP state handler.
    /// </summary>
    public void CheckDropForce(float delay)
    {
        NewMatch3Manager.Self.StartCoroutine(CheckDropImpl(delay));
    }

    /// <summary>
    /// Hits the matched slots, waits until no tile is in DESTROY, then creates the queued plain
    /// tiles in emptied fossil slots and, if needDrop, enters DROP. Disabled slots are skipped, and
    /// a slot that already holds a tile gets no new one.
    /// </summary>
    IEnumerator WaitCheckDropImpl(List<NewSlot> slots, bool needDrop)
    {
        if (WaitCheckDrop)
        {
            WaitCheckDrop = false;
            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < slots.Count; ++i)
        {
            slots[i].Hit();
        }

        for (;;)
        {
            if (CheckState(NewMatch3Global.TILE_STATE.DESTROY))
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < mFossilToTiles.Count; ++i)
        {
            var kv = mFossilToTiles[i];
            if (kv.Key.IsEnable)
            {
                if (kv.Key.LinkedTile == null)
                {
                    InfoTile info = new InfoTile(kv.Value);
                    NewTile tile = CreateTile(info);
                    tile.LinkedSlot = kv.Key;
                    tile.transform.localPosition = kv.Key.transform.localPosition; 
                }
                else
                {
                    Debug.Log("!!!!!");
                }
            }
        }

        mFossilToTiles.Clear();

        if (needDrop)
        {
            SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
        }
    }

    /// <summary>
    /// One refill step: optional delay, wait for destruction, wait while any slot IsWait, drop in
    /// passes until nothing moves, wait for falling tiles to land, then run CheckMatch3 on the
    /// whole board. A new match repeats the cycle; no match ends it through DROPEND.
    /// </summary>
    IEnumerator CheckDropImpl(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        for (;;)
        {
            // 타일 삭제 검사
            if (CheckState(NewMatch3Global.TILE_STATE.DESTROY))
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        for (;;)
        {
            bool isWait = false;
            for (int j = 0; j < mStageData.h_count_; ++j)
            {
                for (int i = 0; i < mStageData.w_count_; ++i)
                {
                    if (mSlots[j][i].IsWait)
                    {
                        isWait = true;
                        break;
                    }
                }

                if (isWait)
                {
                    break;   
                }
            }

            if (!isWait)
            {
                break;
            }

            yield return null;
        }

        // 타일을 드랍 시켜주는 부분
        for (;;)
        {
            // Each slot's Drop receives the x offsets to try in order: 0, 1, -1 for normal rows,
            // or 0, -1, 1 for rows flagged in mIsLefts, which also scan right to left. Rows run
            // from the top down.
            int[] dirXR = { 0, 1, -1 };
            int[] dirXL = { 0, -1, 1 };

            bool isDrop = false;
            for (int y = mStageData.h_count_ - 1; y >= 0; --y)
            {
                if (mIsLefts[y])
                {
                    for (int x = 0; x < mStageData.w_count_; ++x)
                    {
                        if (mSlots[y][mStageData.w_count_ - (x + 1)].Drop(dirXL))
                        {
                            isDrop = true;
                        }
                    }
                }
                else
                {
                    for (int x = 0; x < mStageData.w_count_; ++x)
                    {
                        if (mSlots[y][x].Drop(dirXR))
                        {
                            isDrop = true;
                        }
                    }
                }

                // isDrop is not reset between rows, so once a row drops, that row and every row
                // below it flip direction for the next pass.
                if (isDrop)
                {
                    mIsLefts[y] = !mIsLefts[y];
                }
            }

            if (!isDrop)
            {
                break;
            }

            yield return null;
        }

        for (;;)
        {
            // 타일 드랍 검사
            if (CheckState(NewMatch3Global.TILE_STATE.DROP))
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        // Cascade: any match left by the refill starts another round through CheckMatch3.
        CheckMatch3(FindMatch(), true, true);
    }

    /// <summary>
    /// Creates the tile chosen by CreateTile(NewSlot), links it to the slot, then moves it 72 units
    /// above the slot. SpawnCount advances for sequence ratings, and a plain tile takes one pending
    /// mystery attribute.
    /// </summary>
    public void SpawnTile(NewSlot slot)
    {
        NewTile tile = CreateTile(slot);
        tile.SetPosition(slot.GetPosition(), slot);

        tile.SetPosition(slot.transform.localPosition + new Vector3(0, 72f));

        slot.SpawnCount++;

        if (tile.IsTile && mAppearMysteryCount > 0)
        {
            tile.AddAttr(eTileAttr.kMystery);
            mAppearMysteryCount--;
        }
    }

    /// <summary>
    /// Selection needs a non-empty, enabled, object-free slot that the tutorial allows as a move
    /// start; otherwise the selection stays cleared.
    /// </summary>
    private void SelectTileSlot(NewSlot slot)
    {
        mSelectedSlot = null;

        if (slot != null && !slot.IsEmpty && slot.IsEnable && !slot.IsObject && NewTutorialManager.Self.IsMovingStartSlot(slot.Index))
        {
            mSelectedSlot = slot;
            mSelectedSlot.LinkedTile.Select();
        }
    }

    /// <summary>
    /// Exchanges the tiles of two slots and starts the swap animation. Both slots must hold a tile;
    /// a pair involving a dark jumping tile is left untouched.
    /// </summary>
    public void Swap(NewSlot a, NewSlot b)
    {
        // 튀기기 타일은 스왑하지 않는다.
        if (a == null || b == null)
        {
            Debug.Log("Swap Error!!");
            return;
        }

        NewTile aTile = a.LinkedTile;
        NewTile bTile = b.LinkedTile;
        if(aTile.Type == eTileType.kDarkJumping || bTile.Type == eTileType.kDarkJumping)
        {
            return;
        }

        aTile.Idle();
        bTile.Idle();
        aTile.SetPosition(b.GetPosition(), b);
        bTile.SetPosition(a.GetPosition(), a);

        SwapMotion(aTile, bTile);
    }

    /// <summary>
    /// Calls AddBombCount on every tile linked to an enabled slot.
    /// </summary>
    public void AddBombCount(int count)
    {
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                NewTile tile = mTiles[i];
                if(tile.LinkedSlot != null && tile.LinkedSlot.IsEnable)
                {
                    tile.AddBombCount(count);
                }
            }
        }
    }

    /// <summary>
    /// Collects tiles that report a bomb, in mTiles order.
    /// </summary>
    public List<NewTile> GetBombTiles()
    {
        List<NewTile> ret = new List<NewTile>();

        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null && mTiles[i].IsBomb())
            {
                ret.Add(mTiles[i]);
            }
        }

        return ret;
    }

    /// <summary>
    /// Detonates every tile's bomb, plays the blast effect 280 units below centre, and opens the
    /// fail popup two seconds later.
    /// </summary>
    public void ExplodeBomb()
    {
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                mTiles[i].ExplodeBomb();
            }
        }

        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_bomb_boom", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(go);
        animator.Play("efx_bomb_boom", false);
        animator.SetEndCallback(()=>
            {
                Spawner.Despawn(go);
            }
        );

        go.transform.localPosition = new Vector3(0f, -280f, 0f);

        NewMatch3Manager.Self.StartCoroutine(ShowFailedPopup());
    }

    private IEnumerator ShowFailedPopup()
    {
        yield return new WaitForSeconds(2f);

        NewStageFailPopup.Open(NewMatch3Manager.Self.EpIndex, NewWorldManager.GetStageNoForWorldStageNo(NewMatch3Manager.Self.StageIndex));
    }

    /// <summary>
    /// Extends the limit: mTurn gains count moves and mTime gains count + 0.9 seconds; e.g. count 5
    /// with mTime 2.3 gives 8.2, shown as 8. The UI shows whichever value fits the stage type.
    /// </summary>
    public void AddTurn(int count)
    {
        mTurn += count;
        mTime += (count + 0.9f);
        if (mStageData.type_ == eStageType.kNumberRage)
        {
            NewMatch3UI.Self.SetLimitCount(mTurn);
        }
        else
        {
            NewMatch3UI.Self.SetLimitCount((int)(float)mTime);
        }
    }

    /// <summary>
    /// Starts a player move: resets per-turn flags and counters, tells trackers, slots, tiles and
    /// heroes that a turn began, uses up a move in kNumberRage, advances spawn cooldowns, and rolls
    /// how many leaves, mystery and powder tiles the coming spawns will carry.
    /// </summary>
    private void TurnStart()
    {
        mIsTurnEnded = false;
        mUsedMonsterAttack = false;
        mIsUseItemSkills = false;
        mDestroyTileCount = 0;

        NewTutorialManager.Self.TurnStart();

        mPlayLogger.UseTurn();
        NewMonsters.Self.TurnStart();
        NewGoalScore.Self.TurnStart();

        if (mStageData.type_ == eStageType.kNumberRage)
        {
            mTurn--;
            // Below five remaining moves a warning sound plays, and the count never drops below 0.
            if (mTurn < 5)
            {
                SoundManager.Inst.Play(eSndEfm.kWarningTurn);
            }

            if (mTurn <= 0)
            {
                mTurn = 0;
            }
            NewMatch3UI.Self.SetLimitCount(mTurn);
        }

        mCoolTimeForRope++;
        mCoolTimeForBomb++;

        mCurFallenLeavesCooltime++;
        mCurMysteryCooltime++;
        mCurMagicalPowderCooltime++;

        // Appearances still pending from an earlier turn are dropped before new counts are rolled;
        // e.g. cooltime 3 with Min 1 and Max 2 gives 1 or 2 leaves every third turn.
        mAppearFallenLeavesCount = 0;
        mAppearMysteryCount = 0;
        mAppearMagicalPowderCount = 0;
        if (mFallenLeavesCooltime > 0 && mCurFallenLeavesCooltime >= mFallenLeavesCooltime)
        {
            mAppearFallenLeavesCount = Random.Range(mMinFallenLeaves, mMaxFallenLeaves + 1);
            mCurFallenLeavesCooltime = 0;
        }

        if (mMysteryCooltime > 0 && mCurMysteryCooltime >= mMysteryCooltime)
        {
            mAppearMysteryCount = Random.Range(mMinMystery, mMaxMystery + 1);
            mCurMysteryCooltime = 0;
        }

        if (mMagicalPowderCooltime > 0 && mCurMagicalPowderCooltime >= mMagicalPowderCooltime)
        {
            mAppearMagicalPowderCount = Random.Range(mMinMagicalPowder, mMaxMagicalPowder + 1);
            mCurMagicalPowderCooltime = 0;
        }

        for (int i = 0; i < mStageData.w_count_; ++i)
        {
            for (int j = 0; j < mStageData.h_count_; ++j)
            {
                mSlots[j][i].TurnStart();
            }
        }

        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                mTiles[i].TurnStart();
            }
        }

        NewHeroes.Self.TurnStart();
    }

    /// <summary>
    /// Runs after a swap: waits for both tiles to finish moving, asks the tutorial whether this
    /// pair may match, and looks for matches. A valid match starts the turn and the cascade;
    /// otherwise the tiles are swapped back, and the stage returns to READY once they settle.
    /// </summary>
    IEnumerator CheckMatch3Tile(NewTile a, NewTile b)
    {
        if (a == null || b == null)
        {
            yield break;
        }

        NewSlot aSlot = a.LinkedSlot;
        NewSlot bSlot = b.LinkedSlot;

        if (aSlot == null || bSlot == null)
        {
            yield break;
        }

        SetMatch3State(NewMatch3Global.MATCH3_STATE.MATCHING);

        // Combo counters restart with each player move.
        mCombo = 0;
        mRealCombo = 0;

        for (;;)
        {
            if (a.State == NewMatch3Global.TILE_STATE.SWAP || b.State == NewMatch3Global.TILE_STATE.SWAP)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        bool isMatching = NewTutorialManager.Self.IsMatching(aSlot.Index, bSlot.Index);
        if (isMatching)
        {
            var stack = FindMatch();
            if (stack.Count > 0)
            {
                NewTutorialManager.Self.Matching(aSlot.Index, bSlot.Index);

                // TurnStart runs only after a valid match, so a swap that matches nothing costs no
                // move.
                TurnStart();
                for (int i = 0; i < mTiles.Count; ++i)
                {
                    if (mTiles[i] != null)
                    {
                        mTiles[i].InitDropState();
                    }
                }

                a.MatchingIndex = 1;
                b.MatchingIndex = 1;
                CheckMatch3(stack);
            }
            else
            {
                isMatching = false;
            }
        }

        if (!isMatching)
        {
            Swap(bSlot, aSlot);

            // 타일이 교환이 끝났는가에 대해서 확인
            for (;;)
            {
                if (a.State == NewMatch3Global.TILE_STATE.SWAP || b.State == NewMatch3Global.TILE_STATE.SWAP)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }

            SetMatch3State(NewMatch3Global.MATCH3_STATE.READY);
        }
    }

    /// <summary>
    /// The animation runs as a coroutine on the manager; tile states stay SWAP until it finishes,
    /// and CheckMatch3Tile polls for that.
    /// </summary>
    private void SwapMotion(NewTile a, NewTile b)
    {
        NewMatch3Manager.Self.StartCoroutine(NewMatch3Global.SwapMotionImpl(a, b));
    }

    /// <summary>
    /// Shows the goal text for the goal type (id 0 for goals not listed) for four seconds, then
    /// starts the game UI and the tutorial and enters READY.
    /// </summary>
    private IEnumerator ShowMission()
    {
        int script_id = 0;
        switch(GoalType)
        { 
            case eStageGoalType.kTree:
                script_id = 400003;
                break;

            case eStageGoalType.kBattle:
                script_id = 400008;
                break;

            case eStageGoalType.kBossBattle:
                script_id = 400009;
                break;

            case eStageGoalType.kCollectTile:
                script_id = 400004;
                break;

            case eStageGoalType.kRemoveCloud:
                script_id = 400005;
                break;

            case eStageGoalType.kRescue:
                script_id = 400007;
                break;

            case eStageGoalType.kShapeMatch:
                script_id = 400006;
                break;

            case eStageGoalType.kDefence:
                script_id = 400010;
                break;
        }
        ScriptManager.Inst.WriteTextWithScriptID(NewMatch3UI.Self.ReadyLabel, script_id);
        yield return new WaitForSeconds(4f);

        NewMatch3UI.Self.StartGame();
        NewTutorialManager.Self.StartMatch3(mStageData.name_);

        SetMatch3State(NewMatch3Global.MATCH3_STATE.READY);
    }

    /// <summary>
    /// Forces a clear with fixed scores: game 9000, bonus 22800-9000 = 13800, hero 31800-9000-13800
    /// = 9000, total 31800 and three stars, then runs Clear.
    /// </summary>
    private void OnBtMsgClear()
    {
        // 별 확인.

        int tableKey = Puzzle.Model.GameData.TableKey.GetStarScore((short)NewMatch3Manager.Self.StageIndex);
        ModelStageGuide_Data.Data starData = NewDataManager.StageGuideData.Get(tableKey);

        NewScoreManager.game_score_ = 9000;
        NewScoreManager.bonus_score_ = 22800 - NewScoreManager.game_score_;
        NewScoreManager.hero_score_ = 31800 - NewScoreManager.game_score_ - NewScoreManager.bonus_score_;
        NewScoreManager.score_total_ = NewScoreManager.game_score_ + NewScoreManager.bonus_score_ + NewScoreManager.hero_score_;
        NewScoreManager.star_count_ = 3;

        NewMatch3Manager.Self.StartCoroutine(Clear());
    }

    /// <summary>
    /// Waits one frame, ends the network session, fades the audio out, closes popups and opens the
    /// clear screen.
    /// </summary>
    private IEnumerator Clear()
    {
        yield return null;
        NewNetManager.Self.EndMatch3();

        SoundManager.Inst.FadeAudio(eFade.Out, 0.5f);
        Puzzle.Popup.PopupManager.Instance.CloseAll();
        NewStageClear.Open(NewMatch3Manager.Self.EpIndex, NewMatch3Manager.Self.StageIndex);
    }

    #region Gameplay
    /// <summary>
    /// Per-frame driver. While paused it only closes the game-option panel on a tap outside popups.
    /// Otherwise it acts in MISSION, holding the hint timer at 5, and in READY, where it handles
    /// item taps, the time-attack clock, hints, selection and swaps; other states are advanced by
    /// coroutines and SetMatch3State.
    /// </summary>
    public void Update()
    {
        if (mPause)
        {
            if (mMatch3State == NewMatch3Global.MATCH3_STATE.READY)
            {
                if (!NewTutorialManager.Self.IsBlock)
                {
                    if (NewMatch3UI.Self.DoOpenGameOption())
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            if (!NewTutorialManager.Self.IsCustom(1))
                            {
                                // Pick.
                                if (UICamera.hoveredObject == null || (UICamera.hoveredObject != null && UICamera.hoveredObject.name != "btn_group_anchor"))
                                {
                                    Ray ray;
                                    RaycastHit2D hit;
                                    ray = mCamera.ScreenPointToRay(Input.mousePosition);
                                    hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);

                                    Camera cam = PopupManager.Cam;

                                    if (cam != null)
                                    {
                                        Ray popupRay = cam.ScreenPointToRay(Input.mousePosition);
                                        bool popup = Physics.Raycast(popupRay.origin, popupRay.direction, 10f);

                                        if (!popup)
                                        {
                                            NewMatch3UI.Self.CloseGameOption();  
                                        }
                                    }
                                }
                            } 
                        }
                    }
                }
            }

            return;
        }

        switch (mMatch3State)
        {
            case NewMatch3Global.MATCH3_STATE.MISSION:
                mHintTime = 5f;
                break;

            case NewMatch3Global.MATCH3_STATE.READY:




#region Setting Gameplay
                // Any open popup or pending server reply blocks board input and stops the clock
                // for this frame.
                if (PopupManager.Instance.IsActivatePopup() == true || WaitResponsePopup.IsOpen() == true)
                {
                    return;
                }
#endregion

                // While the item popup is in use, a tap that is not on btn_item and misses both
                // the board and popups calls OnBtnMsgItem, and no other input is handled this
                // frame.
                if (!NewTutorialManager.Self.IsBlock && NewMatch3UI.Self.IsUseItemPopup && Input.GetMouseButtonDown(0) && !NewTutorialManager.Self.IsCustom(1))
                {
                    NewHeroes.Self.TouchHero();

                    // Pick.
                    if (UICamera.hoveredObject == null || (UICamera.hoveredObject != null && UICamera.hoveredObject.name != "btn_item"))
                    {
                        Ray ray;
                        RaycastHit2D hit;
                        ray = mCamera.ScreenPointToRay(Input.mousePosition);
                        hit = Physics2D.Raycast(ray.origin, ray.direction, 10f);

                        Camera cam = PopupManager.Cam;

                        if (cam != null)
                        {
                            Ray popupRay = cam.ScreenPointToRay(Input.mousePosition);
                            bool popup = Physics.Raycast(popupRay.origin, popupRay.direction, 10f);

                            if (hit.collider == null && !popup)
                            {
                                NewMatch3UI.Self.OnBtnMsgItem();  
                            }
                        }
                    }

                    return;
                }

                // Time attack counts down only while the stage is undecided; the display never
                // goes below 0, and reaching 0 fails the stage.
                if (mStageData.type_ == eStageType.kTimeAttack)
                {
                    if (!mIsFailedStage && !mIsClearStage)
                    {
                        mTime -= Time.deltaTime;
                        NewMatch3UI.Self.SetLimitCount(Mathf.Max(0, (int)(float)mTime));
                        if (mTime <= 0)
                        {
                            SetMatch3State(NewMatch3Global.MATCH3_STATE.FAILEDSTAGE);
                            return;
                        }
                    }
                }

                // 힌트
                if (!NewTutorialManager.Self.IsTutorialHintBlock)
                {
                    mHintTime -= Time.deltaTime;
                    if (mHintTime < 0)
                    {
                        mHintTime = 3f;
                        var list = FindHint(NewHeroes.Self.UseTileTypes, false, true);
                        if (list.Count < 3)
                        {
                            list = FindHint(NewHeroes.Self.AllTileTypes);
                            if (list.Count < 3)
                            {
                                list = FindHint(NewHeroes.Self.AllTileTypes, true);
                                if (list.Count < 3)
                                {
                                    mMatch3State = NewMatch3Global.MATCH3_STATE.SHUFFLE;
                                    Shuffle();

                                    return;
                                }
                            }
                        }

                        for (int i = 0; i < list.Count; ++i)
                        {
                            list[i].Hint();
                        }
                    }
                }

                // Tap handling: the first tap selects; a later tap on an orthogonal neighbour
                // becomes nextSlot for a swap, a tap elsewhere selects that slot instead, and
                // tapping the selected slot again does nothing. Example: with (2,3) selected,
                // tapping (3,4) gives dx 1, dy 1, so (3,4) becomes the selection; tapping (2,5)
                // gives dx 0, dy 2 and also reselects.
                NewSlot nextSlot = null;
                if (Input.GetMouseButtonDown(0))
                {
                    mIsDragging = true;

                    nextSlot = GetSlot(Input.mousePosition);
                    if (nextSlot != null)
                    {
                        if (nextSlot.LinkedTile != null)
                        {
                            if (mSelectedSlot == null)
                            {
                                SelectTileSlot(nextSlot);
                                nextSlot = null;
                            }
                            else
                            {
                                if (mSelectedSlot != nextSlot)
                                {
                                    Vector2 pos1 = mSelectedSlot.GetPosition();
                                    Vector2 pos2 = nextSlot.GetPosition();
                                    float x = pos2.x - pos1.x;
                                    float y = pos2.y - pos1.y;
                                    bool diagonalTile = false;
                                    if (x == 0 || y == 0)
                                    {
                                        if (Mathf.Abs(x) > 1 || Mathf.Abs(y) > 1)
                                        {
                                            diagonalTile = true;
                                        }
                                    }
                                    else
                                    {
                                        diagonalTile = true;
                                    }

                                    // 대각선 타일인 경우 이전꺼 리셋
                                    if (diagonalTile)
                                    {
                                        if (mSelectedSlot.LinkedTile != null)
                                        {
                                            mSelectedSlot.LinkedTile.Idle();
                                        }
                                        
                                        SelectTileSlot(nextSlot);
                                    }
                                }
                                else if (mSelectedSlot == nextSlot)
                                {
                                    nextSlot = null;
                                }
                            }
                        }
                        else
                        {
                            nextSlot = null;
                        }
                    }
                }

                // A pending nextSlot is swapped if the tutorial accepts it as a move end;
                // otherwise, while the button is held, dragging from the selected slot picks a
                // neighbour.
                if (mSelectedSlot != null)
                {
                    if (nextSlot != null && mSelectedSlot != nextSlot)
                    {
                        if (!nextSlot.IsEmpty && nextSlot.IsEnable && !nextSlot.IsObject && NewTutorialManager.Self.IsMovingEndSlot(nextSlot.Index))
                        {
                            // 힌트 모드였으면 꺼준다.
                            ClearHint();
                            mHintTime = 5f;
                            Swap(mSelectedSlot, nextSlot);
                            NewMatch3Manager.Self.StartCoroutine(CheckMatch3Tile(mSelectedSlot.LinkedTile, nextSlot.LinkedTile));
                            mSelectedSlot = null;
                        }
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        NewSlot secondSlot = GetSlot(Input.mousePosition);
                        if (secondSlot != null && secondSlot.LinkedTile != null && mIsDragging)
                        {
                            // The touch point is converted to world space and divided by the
                            // slot's lossy scale to compare it with the slot's local position.
                            // Moving past 35 units (half a tile minus 5) picks the neighbour on
                            // that side, x before y; leaving a 43-unit radius ends the drag.
                            Vector3 scale = mSelectedSlot.transform.lossyScale;
                            Vector2 currentPosition = mSelectedSlot.GetPosition();
                            Vector3 slotPosition = mSelectedSlot.transform.localPosition;
                            Vector3 touchPosition = mCamera.ScreenToWorldPoint(Input.mousePosition);
                            touchPosition.x /= scale.x;
                            touchPosition.y /= scale.y;
                            float offset = NewMatch3Stage.TileWidth * 0.5f - 5f;

                            NewSlot nextCandSlot = null;
                            Vector2 currentIndexVector = mSelectedSlot.GetPosition();
                            float xDist = slotPosition.x - touchPosition.x;
                            float yDist = slotPosition.y - touchPosition.y;
                            // 드래그 해소
                            if (Vector3.Distance(touchPosition, slotPosition) > 43f)
                            {
                                mIsDragging = false;
                            }

                            #region 4방향 검사
                            if (xDist < -offset)
                            {
                                nextCandSlot = GetSlot((int)currentIndexVector.x + 1, (int)currentIndexVector.y);
                            }
                            else if (xDist > offset)
                            {
                                nextCandSlot = GetSlot((int)currentIndexVector.x - 1, (int)currentIndexVector.y);
                            }
                            else if (yDist < -offset)
                            {
                                nextCandSlot = GetSlot((int)currentIndexVector.x, (int)currentIndexVector.y + 1);
                            }
                            else if (yDist > offset)
                            {
                                nextCandSlot = GetSlot((int)currentIndexVector.x, (int)currentIndexVector.y - 1);
                            }
                            #endregion

                            if (nextCandSlot != null && !nextCandSlot.IsEmpty && nextCandSlot.IsEnable && !nextCandSlot.IsObject && NewTutorialManager.Self.IsMovingEndSlot(nextCandSlot.Index))
                            {
                                // 힌트 모드였으면 꺼준다.
                                ClearHint();
                                mHintTime = 5f;
                                Swap(mSelectedSlot, nextCandSlot);
                                NewMatch3Manager.Self.StartCoroutine(CheckMatch3Tile(mSelectedSlot.LinkedTile, nextCandSlot.LinkedTile));
                                mSelectedSlot = null;
                            }
                        }
                        else
                        {
                            // 드래그 해소
                            mIsDragging = false;
                        }
                    }
                }

                // Touching a hero while a tile is selected drops the selection.
                if (Input.GetMouseButtonDown(0))
                {
                    if (NewHeroes.Self.TouchHero())
                    {
                        if (mSelectedSlot != null)
                        {
                            if (mSelectedSlot.LinkedTile != null)
                            {
                                mSelectedSlot.LinkedTile.Idle();
                            }
                            mSelectedSlot = null;    
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// ATTACK step: waits for skill points in use, lets heroes attack, then waits for monster,
    /// collect and goal animations. If any was attacking, the board drops again and comes back here
    /// through DROPEND; otherwise the turn moves to AMPSKILLPOINT.
    /// </summary>
    IEnumerator Attacks()
    {
        while (NewSkillPoint.IsUsingPoints())
        {
            yield return null;
        }

        NewHeroes.Self.Attacks();

        if (NewMonsters.Self.IsAttack || NewCollectTile.Self.IsAttack || NewGoalScore.Self.IsAttack)
        {
            for (; ; )
            {
                if (NewMonsters.Self.IsAttack)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            for (; ; )
            {
                if (NewCollectTile.Self.IsAttack)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            for (;;)
            {
                if (NewGoalScore.Self.IsAttack)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }

            SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
        }
        else
        {
            SetMatch3State(NewMatch3Global.MATCH3_STATE.AMPSKILLPOINT);
        }
    }

    /// <summary>
    /// HEROSKILL step: unless the stage is over, heroes try their skills, a second time if the
    /// first try used none. A used skill leads to DROP once it finishes; if none was used, item
    /// rounds go to ENDTURN and normal rounds to SLOTTURN.
    /// </summary>
    IEnumerator UseSkills()
    {
        while (NewSkillPoint.IsUsingPoints())
        {
            yield return null;
        }

        if (!mIsClearStage && !mIsFailedStage)
        {
            NewHeroes.Self.UseSkills();

            if (NewHeroes.Self.IsUsedSkill)
            {
                for (; ; )
                {
                    if (NewHeroes.Self.IsUsedSkill)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }

                SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
            }
            else
            {
                // Amp 속성이 추가될 때 이곳에 한번 더 스킬 사용조건 체크.
                NewHeroes.Self.UseSkills();

                if (NewHeroes.Self.IsUsedSkill)
                {
                    for (; ; )
                    {
                        if (NewHeroes.Self.IsUsedSkill)
                        {
                            yield return null;
                        }
                        else
                        {
                            break;
                        }
                    }

                    SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                }
                else
                {
                    if (mIsUseItemSkills)
                    {
                        mIsUseItemSkills = false;
                        mIsTurnEnded = false;

                        // Item rounds reset the combo counters and set mIsTurnEnded to false, so
                        // ENDTURN runs the turn-end trackers for them.
                        mCombo = 0;
                        mRealCombo = 0;

                        SetMatch3State(NewMatch3Global.MATCH3_STATE.ENDTURN);
                    }
                    else
                    {
                        SetMatch3State(NewMatch3Global.MATCH3_STATE.SLOTTURN);
                    }
                }
            }
        }
        else
        {
            SetMatch3State(NewMatch3Global.MATCH3_STATE.SLOTTURN);
        }
    }

    /// <summary>
    /// Monster phase, run twice per battle turn: the first call lets monsters act until UseTurn
    /// returns false, then starts a drop; when that cycle comes back through NpcTurn, the second
    /// call only waits for attacks to finish and ends the turn.
    /// </summary>
    IEnumerator MonsterAttacks()
    {
        if (mUsedMonsterAttack)
        {
            for (; ; )
            {
                if (NewMonsters.Self.IsWaitAttack())
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
        
            SetMatch3State(NewMatch3Global.MATCH3_STATE.ENDTURN);
        }
        else
        {
            mUsedMonsterAttack = true;

            for (; ; )
            {
                if (NewMonsters.Self.UseTurn())
                {
                    for (; ; )
                    {
                        if (NewMonsters.Self.IsWaitAttack())
                        {
                            yield return null;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            NewMonsters.Self.UsedTurn();
            SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
        }
    }

    /// <summary>
    /// Lets every slot finish its drop; as soon as one is still waiting, another drop round starts.
    /// Otherwise heroes use a sieg and the turn moves to ATTACK.
    /// </summary>
    public void DropEnd()
    {
        for (int x = 0; x < mStageData.w_count_; ++x)
        {
            for (int y = 0; y < mStageData.h_count_; ++y)
            {
                mSlots[y][x].DropEnd();
                if (mSlots[y][x].IsWait)
                {
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                    return;
                }
            }
        }

        NewHeroes.Self.UseSieg();
        SetMatch3State(NewMatch3Global.MATCH3_STATE.ATTACK);
    }

    /// <summary>
    /// SLOTTURN runs turn-end effects in a fixed order: elevators, ice and rainbow towers, dark
    /// breeding and moving darks, all other slots, dark jumping tiles row by row from the top, then
    /// all other tiles. After each phase it goes back to DROP if any slot is waiting, and
    /// IsUsedTurn checks skip slots and tiles already handled when the phases run again. Between
    /// turns it goes straight to NPCTURN.
    /// </summary>
    public void SlotTurn()
    {
        if (!mIsTurnEnded)
        {
            if (CheckState(NewMatch3Global.TILE_STATE.DROP))
            {
                SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                return;
            }

            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                var attr = mSortedSlots[i].GetAttr(eSlotAttr.kElevator);
                if (attr != null)
                {
                    attr.TurnEnd(mSortedSlots[i]);
                }
            }

            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                if (mSortedSlots[i].IsWait)
                {
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                    return;
                }
            }

            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                if (mSortedSlots[i].TileSlotType == eSlotType.kTowerIce ||
                    mSortedSlots[i].TileSlotType == eSlotType.kTowerRainbow)
                {
                    if (!mSortedSlots[i].IsUsedTurn)
                    {
                        mSortedSlots[i].TurnEnd();
                    }
                }
            }

            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                if (mSortedSlots[i].IsWait)
                {
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                    return;
                }
            }

            DarkBreedable.CheckBreedableDark();
            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                var attr = mSortedSlots[i].GetAttr(eSlotAttr.kDarkMovable);
                if (attr != null)
                {
                    attr.TurnEnd(mSortedSlots[i]);
                }
            }

            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                if (mSortedSlots[i].IsWait)
                {
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                    return;
                }
            }

            for (int j = 0; j < mSortedSlots.Count; ++j)
            {
                if (!mSortedSlots[j].IsUsedTurn)
                {
                    mSortedSlots[j].TurnEnd();
                }
            }

            for (int i = 0; i < mSortedSlots.Count; ++i)
            {
                if (mSortedSlots[i].IsWait)
                {
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                    return;
                }
            }

            for (int j = mStageData.h_count_ - 1; j >= 0; --j)
            {
                for (int i = 0; i < mStageData.w_count_; ++i)
                {
                    NewTile tile = mSlots[j][i].LinkedTile;
                    if (tile != null && !tile.IsUsedTurn && tile.Type == eTileType.kDarkJumping)
                    {
                        tile.TurnEnd();
                    }
                }

                for (int jj = 0; jj < mStageData.h_count_; ++jj)
                {
                    for (int ii = 0; ii < mStageData.w_count_; ++ii)
                    {
                        if (mSlots[jj][ii].IsWait)
                        {
                            SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                            return;
                        }
                    }
                }
            }

            for (int j = mStageData.h_count_ - 1; j >= 0; --j)
            {
                for (int i = 0; i < mStageData.w_count_; ++i)
                {
                    NewTile tile = mSlots[j][i].LinkedTile;
                    if (tile != null && !tile.IsUsedTurn)
                    {
                        tile.TurnEnd();
                    }
                }
            }

            for (int j = 0; j < mStageData.h_count_; ++j)
            {
                for (int i = 0; i < mStageData.w_count_; ++i)
                {
                    if (mSlots[j][i].IsWait)
                    {
                        SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                        return;
                    }
                }
            }
        }

        SetMatch3State(NewMatch3Global.MATCH3_STATE.NPCTURN);
    }

    /// <summary>
    /// Queues a bomb explosion for the next READY.
    /// </summary>
    public void SetExplodeBomb()
    {
        mIsExplodeBomb = true;
    }

    /// <summary>
    /// AMPSKILLPOINT: waits for potion flights; collected skill points are sent to all heroes
    /// through ItemBtnToHero, which ends in HEROSKILL, and cleared, otherwise HEROSKILL starts
    /// directly.
    /// </summary>
    IEnumerator AMPSkillPoint()
    {
        while (mAmpPointBulletCount > 0)
        {
            yield return null;
        }

        if (NewMatch3UI.Self.AddedSkillPoint > 0)
        {
            ItemBtnToHero(NewMatch3UI.Self.AddedSkillPoint);
            NewMatch3UI.Self.ClearSkillPoint();
        }
        else
        {
            SetMatch3State(NewMatch3Global.MATCH3_STATE.HEROSKILL);
        }
    }
    
    /// <summary>
    /// NPCTURN: waits for collect, goal and monster animations; during a player turn in a battle
    /// stage monsters act next, otherwise the turn ends.
    /// </summary>
    IEnumerator NpcTurn()
    {
        for (;;)
        {
            if (NewCollectTile.Self.IsAttack)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        for (;;)
        {
            if (NewGoalScore.Self.IsAttack)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        for (;;)
        {
            if (NewMonsters.Self.IsAttack)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        if (!mIsTurnEnded)
        {
            if (GoalType == eStageGoalType.kBattle ||
                GoalType == eStageGoalType.kBossBattle)
            {
                NewMatch3Manager.Self.StartCoroutine(MonsterAttacks());
                yield break;
            }
        }

        SetMatch3State(NewMatch3Global.MATCH3_STATE.ENDTURN);
    }

    /// <summary>
    /// Going back to READY re-runs its checks for a clear, no moves left and a pending bomb.
    /// </summary>
    public void SetReady()
    {
        SetMatch3State(NewMatch3Global.MATCH3_STATE.READY);
    }

    /// <summary>
    /// WAIT has no handler, and Update does nothing in it until another state is set.
    /// </summary>
    public void Wait()
    {
        SetMatch3State(NewMatch3Global.MATCH3_STATE.WAIT);
    }

    /// <summary>
    /// Switches to CLEARSTAGE without running SetMatch3State's handlers, stops the music and starts
    /// the clear sequence.
    /// </summary>
    void ClearStageImpl()
    {
        mMatch3State = NewMatch3Global.MATCH3_STATE.CLEARSTAGE;
        SoundManager.Inst.StopBGM();

        NewMatch3Manager.Self.StartCoroutine(ShowRainbowMagic());

        NewHeroes.Self.Smile();
    }

    /// <summary>
    /// Central state machine. Setting a state runs its handler at once, and several handlers set
    /// the next state recursively or start the coroutine that will. DROP starts CheckDropImpl after
    /// 0.2 s; DROPEND goes to DropEnd, or to ENDTURN during the clear sequence; ATTACK, HEROSKILL,
    /// NPCTURN and AMPSKILLPOINT start their coroutines; SLOTTURN runs directly; ENDTURN closes the
    /// turn; failure states open popups.
    /// </summary>
    private void SetMatch3State(NewMatch3Global.MATCH3_STATE state)
    {
        mMatch3State = state;

        if (mMatch3State == NewMatch3Global.MATCH3_STATE.READY)
        {
            if (mIsClearStage)
            {
                ClearStageImpl();
            }
            else
            {
                // Both checks run, so with no moves left and a bomb pending, EXPLODEBOMB is set
                // last and becomes the state.
                if (mTurn <= 0)
                {
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.FAILEDSTAGE); 
                }

                if (mIsExplodeBomb)
                {
                    mIsExplodeBomb = false;
                    SetMatch3State(NewMatch3Global.MATCH3_STATE.EXPLODEBOMB);
                }
            }
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.MATCHING)
        {
            
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.DROP)
        {
            NewMatch3Manager.Self.StartCoroutine(CheckDropImpl(0.2f));
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.DROPEND)
        {
            // The hippo skill lasts until the end of one drop cycle.
            mIsUseHippoSkill = false;

            if (mShowRainbowMagic)
            {
                SetMatch3State(NewMatch3Global.MATCH3_STATE.ENDTURN); 
            }
            else
            {
                DropEnd();
            }
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.ATTACK)
        {
            NewMatch3Manager.Self.StartCoroutine(Attacks());
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.HEROSKILL)
        {
            NewMatch3Manager.Self.StartCoroutine(UseSkills());
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.SLOTTURN)
        {
            SlotTurn();
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.NPCTURN)
        {
            NewMatch3Manager.Self.StartCoroutine(NpcTurn());
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.AMPSKILLPOINT)
        {
            NewMatch3Manager.Self.StartCoroutine(AMPSkillPoint());
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.ENDTURN)
        {
            // During the rainbow sequence ENDTURN only records the state, which ShowRainbowMagic
            // polls for.
            if (mShowRainbowMagic)
            {
                return;
            }

            if (mIsClearStage)
            {
                ClearStageImpl();
            }
            else if (mIsFailedStage)
            {
                SetMatch3State(NewMatch3Global.MATCH3_STATE.FAILEDSTAGE); 
            }
            else
            {
                // Turn-end trackers run once per turn; mIsTurnEnded stays true afterwards until
                // the next TurnStart.
                if (!mIsTurnEnded)
                {
                    mIsTurnEnded = true;
                    NewRescue.Self.TurnEnd();
                    NewDefence.Self.TurnEnd();
                    NewGoalScore.Self.TurnEnd();
                    NewCloud.Self.TurnEnd();
                    NewTutorialManager.Self.EndTurn();
                }

                // A board with no move left is shuffled before input resumes, and the rest of the
                // turn end is skipped.
                var list = FindHint(NewHeroes.Self.AllTileTypes, true);
                if (list.Count < 3)
                {
                    mMatch3State = NewMatch3Global.MATCH3_STATE.SHUFFLE;
                    Shuffle();

                    return;
                }

                mHintTime = 5;

                // The popup level is the larger of the combo and a margin from destroyed tiles:
                // 50+ gives 5, 60+ gives 6, 80+ gives 8, 100+ gives 10. Only 5, 6, 8 and 10 or
                // more show a popup; e.g. 85 destroyed with combo 3 gives 8 and the third popup,
                // while combo 7 with few tiles shows none.
                int comboMargin = 0;
                if (mDestroyTileCount >= 100)
                {
                    comboMargin = 10;
                }
                else if (mDestroyTileCount >= 80)
                {
                    comboMargin = 8;
                }
                else if (mDestroyTileCount >= 60)
                {
                    comboMargin = 6;
                }
                else if (mDestroyTileCount >= 50)
                {
                    comboMargin = 5;
                }

                int comboComboMargin = Mathf.Max(comboMargin, mCombo);

                if (comboComboMargin == 5)
                {
                    SoundManager.Inst.Play(eSndEfm.kComboGood);

                    NewMatch3Manager.Self.StartCoroutine(CloseCombo(
                        Spawner.Spawn("Puzzle_Mob/prefab/obj_combo_1", Match3Hierarchy.Self.PuzzleUIRoot), 1f));
                }
                else if (comboComboMargin == 6)
                {
                    SoundManager.Inst.Play(eSndEfm.kComboWow);

                    NewMatch3Manager.Self.StartCoroutine(CloseCombo(
                        Spawner.Spawn("Puzzle_Mob/prefab/obj_combo_2", Match3Hierarchy.Self.PuzzleUIRoot), 1f));
                }
                else if (comboComboMargin == 8)
                {
                    SoundManager.Inst.Play(eSndEfm.kComboHurray);

                    NewMatch3Manager.Self.StartCoroutine(CloseCombo(
                        Spawner.Spawn("Puzzle_Mob/prefab/obj_combo_3", Match3Hierarchy.Self.PuzzleUIRoot), 1.5f));
                }
                else if (comboComboMargin >= 10)
                {
                    SoundManager.Inst.Play(eSndEfm.kComboUnbelievable);

                    NewMatch3Manager.Self.StartCoroutine(CloseCombo(
                        Spawner.Spawn("Puzzle_Mob/prefab/obj_combo_4", Match3Hierarchy.Self.PuzzleUIRoot), 1.5f));
                }

                // Pooled StackInfo entries are taken back here, at the end of each turn.
                NewHeroes.Self.RealTurnEnd();
                NewMatch3Stage.StackInfo.Reset();
                SetMatch3State(NewMatch3Global.MATCH3_STATE.READY);
            }
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.FAILEDSTAGE)
        {
            // Failure routing: a defence stage out of moves whose own goal has not failed offers
            // play-on, and other defence failures show the fail popup; number and time stages
            // offer play-on in their own mode.
            SoundManager.Inst.Play(eSndEfm.kTurnOver);

            if (mStageData.goal_type_ == eStageGoalType.kDefence)
            {
                if (!NewDefence.Self.IsFailedStage && mTurn == 0)
                {
                    PlayOnPopup.Open(PlayOnPopup.Mode.Normal);
                }
                else
                {
                    NewStageFailPopup.Open(NewMatch3Manager.Self.EpIndex, NewWorldManager.GetStageNoForWorldStageNo(NewMatch3Manager.Self.StageIndex));
                }
            }
            else if (mStageData.type_ == eStageType.kNumberRage)
            {
                PlayOnPopup.Open(PlayOnPopup.Mode.Normal);
            }
            else if (mStageData.type_ == eStageType.kTimeAttack)
            {
                PlayOnPopup.Open(PlayOnPopup.Mode.TimeAttack);
            }
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.EXPLODEBOMB)
        {
            // A bomb explosion offers play-on in bomb mode.
            PlayOnPopup.Open(PlayOnPopup.Mode.Bomb);
        }
        else if (mMatch3State == NewMatch3Global.MATCH3_STATE.CANNOTFINDMATCH)
        {
            // When no shuffle finds a move, the stage fails outright without play-on.
            mIsFailedStage = true;
            SoundManager.Inst.Play(eSndEfm.kTurnOver);
            NewStageFailPopup.Open(NewMatch3Manager.Self.EpIndex, NewWorldManager.GetStageNoForWorldStageNo(NewMatch3Manager.Self.StageIndex));
        }
    }

    /// <summary>
    /// Keeps the popup in mComboPopup so Release can despawn it if the stage ends first, and
    /// despawns it after delay seconds.
    /// </summary>
    IEnumerator CloseCombo(GameObject go, float delay)
    {
        mComboPopup = go;

        mComboPopup.transform.localPosition = new Vector3(0, 0, -6);
        yield return new WaitForSeconds(delay);

        Spawner.Despawn(go);
        mComboPopup = null;
    }

    /// <summary>
    /// Marks the turn ended so the ENDTURN this shuffle leads to skips the turn-end trackers;
    /// ShuffleImpl does the work.
    /// </summary>
    private void Shuffle()
    {
        mIsTurnEnded = true;

        NewMatch3Manager.Self.StartCoroutine(ShuffleImpl());
    }

    /// <summary>
    /// Collects slots whose tile may move (type not shuffle-disabled, no rope or bomb, slot
    /// matchable and object-free) and animates those tiles out. It then swaps random pairs, count
    /// times per round, until FindHint finds a move; after 1000 failed rounds the stage ends with
    /// CANNOTFINDMATCH. Tiles animate back in, and CheckMatch3 resolves any match the shuffle made.
    /// </summary>
    IEnumerator ShuffleImpl()
    {
        SoundManager.Inst.Play(eSndEfm.kShuffle);
        
        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/obj_shuffling", Match3Hierarchy.Self.PuzzleUIRoot);
        go.transform.localPosition = new Vector3(0, -280, 0);
        NewAnimator animator = NewAnimator.Get(go);
        animator.Play("efx_shuffling", false);
        animator.SetEndCallback(()=>
            {
                Spawner.Despawn(go);
            }
        );

        // 섞기 작업.
        List<NewSlot> slots = new List<NewSlot>();
        for (int x = 0; x < mStageData.w_count_; ++x)
        {
            for (int y = 0; y < mStageData.h_count_; ++y)
            {
                NewSlot slot = mSlots[y][x];
                NewTile tile = slot.LinkedTile;
                if (tile == null)
                {
                    continue;
                }

                if (ContainTileType(mShuffleDisableTiles, tile.Type))
                {
                    continue;
                }

                if (tile.IsAttr(MatchThree.eTileAttr.kRope) || tile.IsAttr(MatchThree.eTileAttr.kBomb))
                {
                    continue;
                }

                if (!slot.IsMatchable || slot.IsObject)
                {
                    continue;
                }

                slots.Add(slot);
            }
        }

        // 일단 타일을 다 없애준다
        int slotCount = slots.Count;
        for (int i = 0; i < slotCount; ++i)
        {
            NewTile tile = slots[i].LinkedTile;
            if (tile != null)
            {
                tile.ShuffleOut();
            }
        }

        yield return new WaitForSeconds(1f);
        
        int loopCount = 0;
        for (;;)
        {
            for (int i = 0; i < slotCount; ++i)
            {
                // Equal indices skip that swap; each exchange relinks both tiles and moves them to
                // their new slots.
                int rnd1 = Random.Range(0, slotCount);
                int rnd2 = Random.Range(0, slotCount);
                if (rnd1 == rnd2)
                {
                    continue;
                }

                NewSlot slot1 = slots[rnd1];
                NewSlot slot2 = slots[rnd2];

                NewTile tile1 = slot1.LinkedTile;
                NewTile tile2 = slot2.LinkedTile;

                if (tile1 != null)
                {
                    tile1.LinkedSlot = slot2;
                    tile1.SetSlotPosition();
                }

                if (tile2 != null)
                {
                    tile2.LinkedSlot = slot1;
                    tile2.SetSlotPosition();
                }
            }

            if (FindHint(NewHeroes.Self.AllTileTypes).Count > 0)
            {
                break;
            }

            loopCount++;
            if (loopCount > 1000)
            {
                SetMatch3State(NewMatch3Global.MATCH3_STATE.CANNOTFINDMATCH);
                yield break;
            }
        }

        for (int i = 0; i < slotCount; ++i)
        {
            NewTile tile = slots[i].LinkedTile;
            if (tile != null)
            {
                tile.ShuffleIn();
            }
        }

        CheckMatch3(FindMatch());
        yield break;
    }

    public void CheckMatch3()
    {
        CheckMatch3(FindMatch());
    }

    /// <summary>
    /// Marks the stage cleared; if the board is waiting in READY the clear sequence starts now,
    /// otherwise the next READY or ENDTURN picks it up.
    /// </summary>
    public void ClearStage()
    {
        mIsClearStage = true;

        if (mMatch3State == NewMatch3Global.MATCH3_STATE.READY)
        {
            SetMatch3State(NewMatch3Global.MATCH3_STATE.READY);
        }

        NewTutorialManager.Self.ClearStage();
    }

    /// <summary>
    /// Enters WAITFAILEDSTAGE, waits, sets the failure flag, then forces ENDTURN to act on it.
    /// </summary>
    IEnumerator WaitFailedStage(float delay)
    {
        SetMatch3State(NewMatch3Global.MATCH3_STATE.WAITFAILEDSTAGE);

        yield return new WaitForSeconds(delay);
        mIsFailedStage = true;

        SetMatch3State(NewMatch3Global.MATCH3_STATE.ENDTURN);
    }

    /// <summary>
    /// With no delay the failure is only flagged, and the next ENDTURN acts on it; with a delay
    /// only the first call starts the waiting coroutine.
    /// </summary>
    public void FailedStage(float delay = 0)
    {
        if (delay == 0)
        {
            mIsFailedStage = true;
        }
        else
        {
            if (!mIsWaitFailedStage)
            {
                mIsWaitFailedStage = true;
                NewMatch3Manager.Self.StartCoroutine(WaitFailedStage(delay));   
            }
        }
    }

    public void UseItemSkills()
    {
        mIsUseItemSkills = true;
    }

    /// <summary>
    /// Adds slots in the half-open box [xx, w) by [yy, h) that are enabled, object-free and hold a
    /// tile other than dark jumping.
    /// </summary>
    void FindRainbowSlot(List<NewSlot> list, int xx, int yy, int w, int h)
    {
        for (int x = xx; x < w; ++x)
        {
            for (int y = yy; y < h;++y )
            {
                NewSlot slot = mSlots[y][x];
                if (slot == null)
                {
                    continue;
                }

                if (!slot.IsEnable)
                {
                    continue;
                }

                if (slot.IsObject)
                {
                    continue;
                }

                NewTile tile = slot.LinkedTile;
                if (tile == null)
                {
                    continue;
                }

                if(tile.Type == eTileType.kDarkJumping)
                {
                    continue;
                }

                list.Add(slot);
            }
        }
    }

    /// <summary>
    /// Flies a bullet from the limit display to toSlot in about one second, stretching it to full
    /// length after two thirds of that time. It then clears the slot, records a RainbowTile with
    /// the slot's plain type (a fossil gives its type minus 6, other or missing tiles kNormal_1),
    /// and shrinks the bullet away in half a second.
    /// </summary>
    IEnumerator FireRainbowMagicBullet(NewSlot toSlot, List<RainbowTile> rainbowTiles)
    {
        Vector3 from, to;
        from = NewMatch3UI.Self.LimitAnimator.transform.position;
        to = toSlot.transform.position;
        to.z = from.z;

        float angle = NewMatch3Global.ContAngle(Vector3.left, to - from);

        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_rbmagic_bullet", Match3Hierarchy.Self.EfxRoot);
        Transform t = go.transform;
        t.localRotation = Quaternion.Euler(0f, 0f, angle);

        float time = 0f;
        for (; ; )
        {
            time += (Time.deltaTime);
            t.position = Vector3.Lerp(from, to, time);
            float s = time * 1.5f;
            if (s > 1f)
            {
                s = 1f;
            }
            t.localScale = new Vector3(s, 1f, 1f);
            if (time > 1f)
            {
                break;
            }
            yield return null;
        }

        eTileType type = eTileType.kNormal_1;
        NewTile tile = toSlot.LinkedTile;
        if (tile != null)
        {
            if (tile.IsTile)
            {
                type = toSlot.LinkedTile.Type;
            }
            else if (tile.IsFossil)
            {
                type = toSlot.LinkedTile.Type - 6;
            }
        }

        toSlot.RemoveAll(false);

        rainbowTiles.Add(new RainbowTile(toSlot, type));

        time = 0f;
        for (; ; )
        {
            time += Time.deltaTime * 2f;
            t.localScale = Vector3.one * (1f - time);
            if (time > 1f)
            {
                break;
            }
            yield return null;
        }
        Spawner.Despawn(go);
    }

    /// <summary>
    /// Stage-clear sequence, run only once: shows the clear and firework objects, turns tiles
    /// normal, awards a sieg bonus, spends the remaining moves firing rainbow bullets, fires the
    /// resulting rainbow tiles with a drop cycle each, computes final scores and ranks, opens the
    /// clear screen and logs the result.
    /// </summary>
    IEnumerator ShowRainbowMagic()
    {
        if (!mShowRainbowMagic)
        {
            mShowRainbowMagic = true;

            yield return new WaitForSeconds(NewMatch3Global.ClearAniTime);
            GameObject clear_go = Object.Instantiate(Resources.Load("UI/prefab_UI/obj_stageclear")) as GameObject;
            clear_go.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
            clear_go.transform.localScale = Vector3.one;
            clear_go.transform.localPosition = new Vector3(0f, 0f, -6f);

            GameObject clear_fireworks_go = Object.Instantiate(Resources.Load("UI/prefab_UI/obj_clearfireworks")) as GameObject;
            clear_fireworks_go.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
            clear_fireworks_go.transform.localScale = Vector3.one;
            clear_fireworks_go.transform.localPosition = new Vector3(0f, 0f, -6f);

            yield return new WaitForSeconds(4f);

            Object.Destroy(clear_go);

            for (int i = 0; i < mTiles.Count; ++i)
            {
                if (mTiles[i] != null)
                {
                    mTiles[i].ToNormal();
                }
            }

            mShowRainbowMagic = true;

            int siegBonus = 0;
            NewScoreManager.remaining_sieg_ = 0;
            if (NewHeroes.Self.SiegCount > 0)
            {
                NewMatch3UI.Self.SiegSpell.Play("efx_siegspell_rbmagic");
                NewScoreManager.remaining_sieg_ = 1;
                siegBonus = GameData.TableData.GetStageScore(eScoreType.kSieg, eColorMatchType.kNone);
            }

            NewScoreManager.UpdateScore();
            NewScoreManager.game_score_ = NewScoreManager.score_tile_ + NewScoreManager.score_bomb_;
            int turn = 0;
            NewMatch3UI.Self.LimitAnimator.Play("top_limit_idle_rb", false);

            for (int y = 0; y < mStageData.h_count_; ++y)
            {
                for (int x = 0; x < mStageData.w_count_; x++)
                {
                    mSlots[y][x].HitAmp();
                }
            }

            yield return new WaitForSeconds(0.2f);

            float size = 1.5f;
            turn = mTurn;
            if (mStageData.type_ == eStageType.kTimeAttack)
            {
                turn = (int)(float)mTime;
            }

            // The board is split into four quadrants at integer halves, and bullets rotate through
            // them. Example 9x7: halves 4 and 3, so quadrant 0 is columns 0-3 and rows 0-2, and
            // quadrant 3 is columns 4-8 and rows 3-6.
            List<NewSlot>[] list = new List<NewSlot>[4];
            list[0] = new List<NewSlot>();
            FindRainbowSlot(list[0], 0, 0, mStageData.w_count_ / 2, mStageData.h_count_ / 2);
            list[1] = new List<NewSlot>();
            FindRainbowSlot(list[1], mStageData.w_count_ / 2, 0, mStageData.w_count_, mStageData.h_count_ / 2);
            list[2] = new List<NewSlot>();
            FindRainbowSlot(list[2], 0, mStageData.h_count_ / 2, mStageData.w_count_ / 2, mStageData.h_count_);
            list[3] = new List<NewSlot>();
            FindRainbowSlot(list[3], mStageData.w_count_ / 2, mStageData.h_count_ / 2, mStageData.w_count_, mStageData.h_count_);

            List<RainbowTile> rainbowTiles = new List<RainbowTile>();
            // Each step uses one move, or two seconds in time attack, updates the remaining-value
            // score and fires at a random unused slot in the current quadrant; an empty quadrant
            // just skips its step. Example: 5 moves left gives five bullets 0.2 s apart in
            // quadrants 0, 1, 2, 3, 0.
            for (int index = 0; turn > 0;)
            {
                Vector3 from = Vector3.one * size;
                size += 0.2f;
                if (size > 3f)
                {
                    size = 3f;
                }
                Vector3 to = Vector3.one * size;

                int addCount = turn;
                if (addCount > 3)
                {
                    addCount = 3;
                }

                if (mStageData.type_ == eStageType.kTimeAttack)
                {
                    turn -= 2;
                }
                else
                {
                    turn--;
                }

                if (turn < 0)
                {
                    turn = 0;
                }
                SoundManager.Inst.Play(eSndEfm.kBonusTime);
                NewMatch3UI.Self.LimitAnimator.Play("top_limit_change_rb", false);
                NewMatch3UI.Self.SetLimitCount(turn);

                if (mStageData.type_ == eStageType.kTimeAttack)
                {
                    NewScoreManager.SetRemainingValue(0, ((int)(float)mTime) - turn, 0);
                }
                else
                {
                    NewScoreManager.SetRemainingValue(mTurn - turn, 0, 0);
                }

                NewScoreManager.UpdateScore();
                NewMatch3UI.Self.SetScore(NewScoreManager.score_total_);

                if (list[index].Count > 0)
                {
                    int rnd = Random.Range(0, list[index].Count);
                    NewMatch3Manager.Self.StartCoroutine(FireRainbowMagicBullet(list[index][rnd], rainbowTiles));
                    list[index].RemoveAt(rnd);
                }

                index++;
                index %= list.Length;

                yield return new WaitForSeconds(0.2f);    
            }

            yield return new WaitForSeconds(1f);

            Object.Destroy(clear_fireworks_go);

            // Rainbow tiles fire from the top row down, and left to right within a row.
            rainbowTiles.Sort(delegate (RainbowTile a, RainbowTile b)
            {
                Vector2 aa = a.mSlot.GetPosition();
                Vector2 bb = b.mSlot.GetPosition();

                // 상,하 반전.
                int ret = aa.y.CompareTo(bb.y) * -1;
                if (ret == 0)
                {
                    ret = aa.x.CompareTo(bb.x);
                }

                return ret;
            }
            );

            // Each rainbow tile fires, then a drop cycle runs and the loop waits for ENDTURN,
            // which the state machine leaves untouched while mShowRainbowMagic is set.
            while (rainbowTiles.Count > 0)
            {
                RainbowTile rb = rainbowTiles[0];
                rainbowTiles.RemoveAt(0);
                NewMatch3Manager.Self.StartCoroutine(rb.Fire(rainbowTiles));
                yield return new WaitForSeconds(0.5f);

                SetMatch3State(NewMatch3Global.MATCH3_STATE.DROP);
                while (mMatch3State != NewMatch3Global.MATCH3_STATE.ENDTURN)
                {
                    yield return null;
                }
            }

            int remainingTurn = 0;
            int remainingTime = 0;
            if (mStageData.type_ == eStageType.kTimeAttack)
            {
                remainingTime = (int)(float)mTime;
            }
            else
            {
                remainingTurn = mTurn;
            }
            NewScoreManager.SetRemainingValue(remainingTurn, remainingTime, NewHeroes.Self.SkillHeroCount);
            NewScoreManager.UpdateScore();
            // Bonus is everything scored since the rainbow started plus the remaining skill, time,
            // turn and sieg bonuses; the sieg bonus is also added to score_total_ separately.
            NewScoreManager.bonus_score_ = NewScoreManager.score_tile_ + NewScoreManager.score_bomb_ - NewScoreManager.game_score_;

            NewScoreManager.bonus_score_ += NewScoreManager.score_remaining_skill_;
            NewScoreManager.bonus_score_ += NewScoreManager.score_remaining_time_;
            NewScoreManager.bonus_score_ += NewScoreManager.score_remaining_turn_;
            NewScoreManager.bonus_score_ += siegBonus;
            
            NewScoreManager.hero_score_ = NewScoreManager.score_tile_bonus_;
            NewScoreManager.score_total_ += siegBonus;
            NewMatch3UI.Self.SetScore(NewScoreManager.score_total_);

            NewUserData.Stage stageInfo = NewUserData.GetStage(NewMatch3Manager.Self.StageIndex);
            if (stageInfo != null)
            {
                NewLeaderBoard.Self.SetLonelyScore(Mathf.Max((int)stageInfo.mScore, NewScoreManager.score_total_));
            }
            else
            {
                NewLeaderBoard.Self.SetLonelyScore(NewScoreManager.score_total_);
            }
            int oldRank = NewLeaderBoard.Self.GetRank(NewMatch3Manager.Self.StageIndex);
            NewLeaderBoard.Self.GetHeighScore(NewMatch3Manager.Self.StageIndex, NewScoreManager.score_total_);
            int newRank = NewLeaderBoard.Self.GetRank(NewMatch3Manager.Self.StageIndex);
            NewLeaderBoard.Self.mOldRank = oldRank;
            NewLeaderBoard.Self.mNewRank = newRank;
            NewLeaderBoard.Self.mNewScore = NewScoreManager.score_total_;

            // IsAchieve needs rank index 0 reached from an old index of 3 or more.
            if (newRank == 0 && oldRank - newRank >= 3)
            {
                NewMatch3Manager.Self.IsAchieve = true;
            }
        
            NewStageClear.Open(NewMatch3Manager.Self.EpIndex, NewMatch3Manager.Self.StageIndex);
            yield return null;
            yield return null;

            mPlayLogger.UpdateResult(true, NewScoreManager.score_total_, NewScoreManager.star_count_, remainingTurn, false, false);

            NewNetManager.Self.EndMatch3();
        }
        else
        {
            yield break;
        }
    }
    #endregion

    #region Common
    /// <summary>
    /// Plays one of four random special-pop animations at position and despawns it when the
    /// animation ends.
    /// </summary>
    public void CreateSpecialpop(Vector3 position)
    {
        var spawned = Spawner.Spawn("Puzzle_Mob/prefab/efx_specialpop", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(spawned);
        animator.Play("efx_specialpop_" + Random.Range(1, 5), false);
        animator.SetEndCallback(()=>
            {
                Spawner.Despawn(animator.gameObject);
            }
        );
        animator.transform.localPosition = position;
    }

    /// <summary>
    /// Plays the tile pop effect at position and despawns it when it ends.
    /// </summary>
    public void CreatePop(Vector3 position)
    {
        var spawned = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_tile", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(spawned);
        animator.Play("efx_pop_tile", false);
        animator.SetEndCallback(()=>
            {
                Spawner.Despawn(animator.gameObject);
            }
        );
        animator.transform.localPosition = position;
    }

    /// <summary>
    /// Plays the default pop effect at position and despawns it when it ends.
    /// </summary>
    public void CreateDefaultpop(Vector3 position)
    {
        var spawned = Spawner.Spawn("Puzzle_Mob/prefab/efx_defaultpop", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(spawned);
        animator.Play("efx_defaultpop", false);
        animator.SetEndCallback(()=>
            {
                Spawner.Despawn(animator.gameObject);
            }
        );
        animator.transform.localPosition = position;
    }
    #endregion
    #region MagicBomb

    /// <summary>
    /// Spawns the match-point effect, which receives the count and the tile type as an int.
    /// </summary>
    public void CreateMatchpoint(int count, eTileType type, Vector3 position)
    {
        var go = Spawner.Spawn("Puzzle_Mob/prefab/efx_matchpoint", Match3Hierarchy.Self.EfxRoot);
        go.GetComponent<MatchPoint>().Fire(count, (int)type);
        go.transform.localPosition = position;
    }

    /// <summary>
    /// Applies one magic-bomb hit: a fossil not already being hit turns into its plain tile; an
    /// idle tile gives match points, scratches its neighbours and hits its slot; otherwise an
    /// object slot is hit. Null or disabled slots are ignored.
    /// </summary>
    void MagicBombHit(NewSlot targetSlot)
    {
        if (targetSlot != null && targetSlot.IsEnable)
        {
            NewTile tile = targetSlot.LinkedTile;

            if (tile != null && tile.IsFossil && !tile.IsHiting)
            {
                tile.FossilToTile();
            }
            else if (tile != null && tile.State == NewMatch3Global.TILE_STATE.NONE)
            {
                if (IsCreateMatchpointTile(tile))
                {
                    CreateMatchpoint(tile.BuffCount, tile.Type, tile.transform.localPosition);
                }

                List<NewSlot> slotList = GetNearSlots(targetSlot);
                for (int i = 0; i < slotList.Count; ++i)
                {
                    slotList[i].Scratch();
                }

                targetSlot.Hit();
            }
            else if (targetSlot.IsObject)
            {
                targetSlot.Hit();
            }
        }
    }

    /// <summary>
    /// Hits the centre after 0.25 s, then the four cells at distance 1, 2 and 3 along the cross,
    /// 0.1 s apart; e.g. centre (4,4) reaches (4,7), (4,1), (7,4) and (1,4) last. The slot stays
    /// IsWait throughout, so drop and slot-turn waits hold until it finishes.
    /// </summary>
    IEnumerator MagicBombImpl(NewSlot slot)
    {
        slot.IsWait = true;
        IsMagicBomb = true;

        yield return new WaitForSeconds(0.25f);
        Vector2 pos = slot.GetPosition();
        MagicBombHit(GetSlot((int)pos.x, (int)pos.y));

        int delta = 1;
        while (delta <= 3)
        {
            yield return new WaitForSeconds(0.1f);

            // Up
            MagicBombHit(GetSlot((int)pos.x, (int)pos.y + delta));

            // Down
            MagicBombHit(GetSlot((int)pos.x, (int)pos.y - delta));

            // Right
            MagicBombHit(GetSlot((int)pos.x + delta, (int)pos.y));

            // Left
            MagicBombHit(GetSlot((int)pos.x - delta, (int)pos.y));

            delta++;
        }

        yield return null;
        IsMagicBomb = false;

        slot.IsWait = false;
    }

    public void MagicBomb(NewSlot slot)
    {
        NewMatch3Manager.Self.StartCoroutine(MagicBombImpl(slot));
    }
    #endregion

    #region GetTileSprite
    /// <summary>
    /// Effect sprites come from the same tile atlas.
    /// </summary>
    public Sprite GetEfxSprite(string spriteName)
    {
        return GetTileSprite(spriteName);
    }

    /// <summary>
    /// Looks in the cache first, then searches the atlas array by name and caches any hit; a
    /// missing name returns null and is searched again on every call.
    /// </summary>
    public Sprite GetMobCommonSprite(string spriteName)
    {
        Sprite ret;
        if (!mMobCommonSpriteMap.TryGetValue(spriteName, out ret))
        {
            for (int i = 0; i < mMobCommonSprites.Length; ++i)
            {
                if (spriteName == mMobCommonSprites[i].name)
                {
                    ret = mMobCommonSprites[i];
                    break;
                }
            }

            if (ret != null)
            {
                mMobCommonSpriteMap[spriteName] = ret;
            }
        }

        return ret;
    }

    /// <summary>
    /// Same cache-then-search lookup over the tile atlas; Set builds the count-sprite tables
    /// through it.
    /// </summary>
    public Sprite GetTileSprite(string spriteName)
    {
        Sprite ret;
        if (!mTileSpriteMap.TryGetValue(spriteName, out ret))
        {
            for (int i = 0; i < mTileSprites.Length; ++i)
            {
                if (spriteName == mTileSprites[i].name)
                {
                    ret = mTileSprites[i];
                    break;
                }
            }

            if (ret != null)
            {
                mTileSpriteMap[spriteName] = ret;
            }
        }

        return ret;
    }

    public Sprite GetTileSprite(NewTile tile)
    {
        return GetTileSprite(NewTile.GetTileSpriteName(tile));
    }

    public Sprite GetTileSprite(eTileType tileType)
    {
        return GetTileSprite(NewTile.GetTileSpriteName(tileType));
    }
    #endregion

    #region AmpBullet
    /// <summary>
    /// Picks a random enabled, object-free slot without an amp attribute, or null when none is
    /// left.
    /// </summary>
    public NewSlot GetRandomSlotForMakeAmp()
    {
        List<NewSlot> slots = new List<NewSlot>();
        for (int x = 0; x < mStageData.w_count_; ++x)
        {
            for (int y = 0; y < mStageData.h_count_; ++y)
            {
                // 널체크 추가.
                if (mSlots[y][x] == null)
                {
                    continue;
                }

                if (!mSlots[y][x].IsObject && mSlots[y][x].IsEnable && !mSlots[y][x].IsAmpAttr())
                {
                    slots.Add(mSlots[y][x]);
                }
            }
        }


        if (slots.Count == 0)
        {
            return null;
        }
        else
        {
            return slots[Random.Range(0, slots.Count)];
        }
    }

    public void AmpBulletMove(Vector3 from, int point, eSlotAttr attr)
    {
        NewMatch3Manager.Self.StartCoroutine(AmpBulletMoveImpl(from, point, attr));
    }

    /// <summary>
    /// Shows the potion for 1.167 s, then sends one bullet per hero in play along a Bezier curve to
    /// its skill gauge over one second and gives each hero point skill points. Red, orange and
    /// yellow heroes' bullets bend to the left, the others' to the right. mAmpPointBulletCount
    /// stays raised during the flight so AMPSkillPoint waits.
    /// </summary>
    IEnumerator AmpBulletMoveImpl(Vector3 from, int point, eSlotAttr attr)
    {
        mAmpPointBulletCount++;

        GameObject bottle = Spawner.Spawn("Puzzle_Mob/prefab/obj_amp_potion", Match3Hierarchy.Self.EfxRoot);
        bottle.transform.position = from;
        bottle.transform.localScale = Vector3.one;

        SetBottle(bottle, attr);

        yield return new WaitForSeconds(1.167f);

        NewHero[] heroes = new NewHero[NewHeroes.Self.UseHeroTypes.Count];
        GameObject[] bullets = new GameObject[NewHeroes.Self.UseHeroTypes.Count];
        Transform[] bulletTails = new Transform[NewHeroes.Self.UseHeroTypes.Count];
        Vector3[] randomOffsets = new Vector3[NewHeroes.Self.UseHeroTypes.Count];
        Vector3[] randomOffsets2 = new Vector3[NewHeroes.Self.UseHeroTypes.Count];

        Vector3 lossyScale = bottle.transform.lossyScale;
        // Bullets start at the potion's neck, 10.5 units left and 33 up, scaled by the potion's
        // lossy scale.
        from += new Vector3(-10.5f * lossyScale.x, 33.0f * lossyScale.y, 0f);

        for (int i = 0; i < NewHeroes.Self.UseHeroTypes.Count; i++)
        {
            heroes[i] = NewHeroes.Self.GetHero(NewHeroes.Self.UseHeroTypes[i]);
            bullets[i] = Spawner.Spawn("Puzzle_Mob/prefab/efx_portion_bullet", Match3Hierarchy.Self.EfxRoot);

            Transform t = bullets[i].transform;

            bulletTails[i] = t.FindChild("tail"); 

            t.localScale = Vector3.one * 1.5f; 

            t.localRotation = Quaternion.Euler(180f, 180f, NewMatch3Global.ContAngle(Vector3.left, from - heroes[i].SkillGauge.Position));
            t.position = from;

            if (NewHeroes.Self.UseHeroTypes[i] == eHeroType.kRed ||
                NewHeroes.Self.UseHeroTypes[i] == eHeroType.kOrange ||
                NewHeroes.Self.UseHeroTypes[i] == eHeroType.kYellow)
            {
                randomOffsets[i] = new Vector3(Random.Range(-100f, -50f) * lossyScale.x, 10f * lossyScale.y, 0);
                randomOffsets2[i] = new Vector3(Random.Range(-30f, -20f) * lossyScale.x, Random.Range(-50f, -60f) * lossyScale.y, 0);
            }
            else
            {
                randomOffsets[i] = new Vector3(Random.Range(50f, 100f) * lossyScale.x, 10f * lossyScale.y, 0);
                randomOffsets2[i] = new Vector3(Random.Range(20f, 30f) * lossyScale.x, Random.Range(-50f, -60f) * lossyScale.y, 0);
            }

            NewMatch3Global.SetSkillIndex(heroes[i], point);
        }

        float time = 0f;
        float a = 0f;
        Vector3 scale = new Vector3(0f, 1f, 1f);
        float dir = 1f;
        for (;;)
        {
            time += (Time.deltaTime);

            a += Time.deltaTime;
            if (a >= 2)
            {
                a = 2;
            }

            float s = time * 2f * dir;
            if (s > 1f)
            {
                s = 1f;
                dir = -1f;
            }
            else if (s < 0f)
            {
                s = 0f;
            }
            s = 0f;

            scale.x = s;

            for (int i = 0; i < heroes.Length; ++i)
            {
                Vector3 to = heroes[i].SkillGauge.Position;
                from.z = to.z;

                Vector3 oldPos = bullets[i].transform.position;
                Vector3 newPos = Mathfx.CalculateBezier(time, from, from + randomOffsets[i], to + randomOffsets2[i], to);
                Vector3 delta = oldPos - newPos;

                float angle = Vector3.Angle(Vector3.left, oldPos - newPos);

                bullets[i].transform.localRotation = Quaternion.Euler(180f, 180f, angle);
                bullets[i].transform.position = newPos;

                bulletTails[i].localScale = scale; 
            }

            if (time > 1f)
            {
                break;
            }

            yield return null;
        }

        for (int i = 0; i < heroes.Length; ++i)
        {
            heroes[i].AddSkillPoint(point, true);
        }

        mAmpPointBulletCount--;

        // 불릿 제거
        for (int i = 0; i < bullets.Length; i++)
        {
            Spawner.Despawn(bullets[i]);
        }

        Spawner.Despawn(bottle);
    }

    /// <summary>
    /// Shows only the point and bottle children for this accelerator level: suffix 1 for the I_4
    /// shapes, 2 for L_T, 3 for I_5, and children named plain point or bottle always stay visible.
    /// Other attributes get no suffix, so only the plain ones show.
    /// </summary>
    void SetBottle(GameObject potion, eSlotAttr attr)
    {
        string nameSuffix = string.Empty;
        if (attr == eSlotAttr.kAccelerator_I_4_H || attr == eSlotAttr.kAccelerator_I_4_V)
        {
            nameSuffix = "1";
        }
        else if (attr == eSlotAttr.kAccelerator_L_T)
        {
            nameSuffix = "2";
        }
        else if (attr == eSlotAttr.kAccelerator_I_5)
        {
            nameSuffix = "3"; 
        }

        Transform[] trs = potion.transform.Find("portion/point").GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trs.Length; ++i)
        {
            trs[i].gameObject.SetActive(trs[i].name == "point" + nameSuffix || trs[i].name == "point");
        }

        Transform[] trs2 = potion.transform.Find("portion/bottle").GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trs2.Length; ++i)
        {
            trs2[i].gameObject.SetActive(trs2[i].name == "bottle" + nameSuffix || trs2[i].name == "bottle");
        }
    }
    #endregion

    #region Convert
    /// <summary>
    /// Sends point skill points from the item button to every hero in play, or, in the second
    /// overload, to one hero.
    /// </summary>
    public void ItemBtnToHero(int point)
    {
        NewMatch3Manager.Self.StartCoroutine(ItemBtnToHeroImpl(NewHeroes.Self.UseHeroTypes, point));
    }

    public void ItemBtnToHero(NewHero hero, int point)
    {
        List<eHeroType> types = new List<eHeroType>();
        types.Add(hero.HeroType);
        NewMatch3Manager.Self.StartCoroutine(ItemBtnToHeroImpl(types, point));
    }

    /// <summary>
    /// Waits for the delay, flies a bullet from the item button to the hero's gauge in half a
    /// second, gives the points and lowers the in-flight count.
    /// </summary>
    IEnumerator MoveToHeroImpl(float deley, Vector3 from, NewHero hero, int point)
    {
        Vector3 to = hero.SkillGauge.Position;
        yield return new WaitForSeconds(deley);
        float angle = NewMatch3Global.ContAngle(Vector3.left, to - from);
        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_portion_bullet", Match3Hierarchy.Self.EfxRoot);
        Transform t = go.transform;
        t.localRotation = Quaternion.Euler(0f, 0f, angle);
        t.localScale = Vector3.one * 2f;
        float time = 0f;
        for (; ; )
        {
            time += (Time.deltaTime * 2f);
            t.position = Vector3.Lerp(from, to, time);
            if (time > 1f)
            {
                break;
            }
            yield return null;
        }
        NewMatch3Global.SetSkillIndex(hero, point);
        hero.AddSkillPoint(point, true);
        mWaitPortionBulletCount--;
        Spawner.Despawn(go);
    }

    /// <summary>
    /// Starts hero turns, enters WAITAMPSKILLPOINT and launches one bullet per hero, staggered by
    /// 0.1 s (0.1, 0.2, 0.3 s for three heroes). Once all land it resets the destroyed-tile count
    /// and the tile drop states and enters HEROSKILL.
    /// </summary>
    IEnumerator ItemBtnToHeroImpl(List<eHeroType> useHeroTypes, int point)
    {
        NewHeroes.Self.TurnStart();
        SetMatch3State(NewMatch3Global.MATCH3_STATE.WAITAMPSKILLPOINT);

        yield return new WaitForSeconds(0.3f);

        mWaitPortionBulletCount = 0;
        Vector3 from = NewMatch3UI.Self.ItemBtn.transform.position;
        for (int i = 0; i < useHeroTypes.Count; i++)
        {
            mWaitPortionBulletCount++;
            
            NewMatch3Manager.Self.StartCoroutine(MoveToHeroImpl(0.1f * i + 0.1f, from, NewHeroes.Self.GetHero(useHeroTypes[i]), point));
        }

        while (mWaitPortionBulletCount > 0)
        {
            yield return null;
        }

        mDestroyTileCount = 0;
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if (mTiles[i] != null)
            {
                mTiles[i].InitDropState();
            }
        }

        SetMatch3State(NewMatch3Global.MATCH3_STATE.HEROSKILL);
    }
    #endregion
}
