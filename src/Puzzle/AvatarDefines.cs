/*
 * Declares fade direction, reload type and the numeric ids for background music and sound effects.
 * eSndEfm mixes implicitly counted members with explicit values and aliases, so several names
 * share one number and some numbers are skipped. An implicit member takes the previous member's
 * value plus one in text order, and each alias here is followed by an explicitly valued member, so
 * counting never restarts from an alias.
 */
namespace Puzzle
{
    public enum eFade
    {
        In,
        Out,
    }

    public enum eReloadType
    {
        kNone,
        kCheckAll,
        kEnterLobby,
    }

    /// <summary>
    /// kTitle is 1 and the next five count up, so kWorldMap is 2 and kStageType_1 to kStageType_4
    /// are 3 to 6.
    /// </summary>
    public enum eSndBgm
    {
        kTitle          = 1,
        kWorldMap       ,
        kStageType_1    ,
        kStageType_2    ,
        kStageType_3    ,
        kStageType_4    , 
        /// <summary>
        /// kIntro sits at 74, leaving 7 to 73 unused in this enum.
        /// </summary>
        kIntro          = 74,
    }

    /// <summary>
    /// Values 1 to 6 are unnamed; counting starts at kGameResultClear 7 and runs unbroken through
    /// kUseSkillBlue 73, e.g. kChargeSkillGauge 19, kPlusTileBonus 28, kApplyAmp5 39.
    /// </summary>
    public enum eSndEfm
    {
        kNone                   = 0,

        kGameResultClear        = 7,
        kGameResultFail         ,
        kEpisodeClear           ,
        kOpenGate               ,
        kEnterStage             ,
        kStageMissionNotification,
            
        kSkillRed               ,
        kSkillOrgane            ,
        kSkillYellow            ,
        kSkillGreen             ,
        kSkillBlue              ,
        kSkillViolet            ,
        kChargeSkillGauge       ,
            
        kMatchingTile_1         ,
        kMatchingTile_2         ,
        kMatchingTile_3         ,
        kMatchingTile_4         ,
        kMatchingTile_5         ,
        kDropedTile_1           ,
        kDropedTile_2           ,
        kDropedTile_3           ,
        kPlusTileBonus          ,
        kShuffle                ,
        kComboGood              ,
        kComboWow               ,
        kComboHurray            ,
        kComboUnbelievable      ,
        kCreateAmp4             ,
        kCreateAmpLT            ,
        kCreateAmp5             ,
        kApplyAmp4              ,
        kApplyAmpLT             ,
        kApplyAmp5              ,
        kClearCloud             ,
        kClearIce               ,
        kClearRock              ,
        kClearShadow            ,
        kClearBand              ,
        kExplosionBomb          ,
        kBonusTime              ,
        kGameResultIncreaseScore,
        kRecoveryTree           ,
        kRechargeEquipPower     ,
        kRemoveCloud            ,
        kMatchingShape          ,
        kBreakPrison            ,
        kCheersAnimal           ,
        kHeroFainting           ,
        kHeroRecovery           ,
        kHeroAttack             ,
        kMonsterRecovery        ,
        kAttackToHero           ,
        kBossAttackBlock        ,
        kBossLaugh              ,
        kBossRecovery           ,
        kWarningTurn            ,
        kTurnOver               ,
        kGameResultGahterStar   ,
        kContinueMatch          ,
        kUpgradeEquip           ,

        kOnBtnClick             ,
        kOpenPopup              ,
        kClosePopup             ,

        kUseSkillRed            ,
        kUseSkillOrange         ,
        kUseSkillGreen          ,
        kUseSkillBlue           ,

        /// <summary>
        /// kBombRainow equals kApplyAmp5, 39; names sharing a value cannot both be case labels in
        /// one switch, and Enum.ToString may return either name.
        /// </summary>
        kBombRainow             = kApplyAmp5,
        /// <summary>
        /// kCrystal needs its explicit 75: left implicit it would follow the alias as 40 and
        /// collide with kClearCloud. Counting then runs on to kDoor 87.
        /// </summary>
        kCrystal                = 75,

        kEvil                   ,
        kBat                    ,
        kCurseFlower            ,
        kTransition1            ,
        kTown                   ,
        kVoiceAnimals           ,
        kLake                   ,
        kVoiceSquirrel,
        kCurseSquirrel,
        kTransition2,
        kBirds,
        kDoor,
        
        kRainbowMushroom        = kPlusTileBonus,
        /// <summary>
        /// kVoice1 restarts at 88 after the kRainbowMushroom alias (28), so kVoice1 to
        /// kRainbowmaigcBomb are 88 to 92.
        /// </summary>
        kVoice1                 = 88,
        kVoice2         ,
        kGuideMission,
        kGuideHerotile,
            
        kRainbowmaigcBomb,
        /// <summary>
        /// kCrackedFloor and kSecondCrackedFloor both equal kClearRock 42, and kMagicPowder equals
        /// kCreateAmp5 36, so none of them can be told apart from its twin by value.
        /// </summary>
        kCrackedFloor           = kClearRock,
        kSecondCrackedFloor     = kClearRock,
        kMagicPowder            = kCreateAmp5,
        /// <summary>
        /// kDarkMove 93 continues right after kRainbowmaigcBomb 92, and the run ends at
        /// kSkillGreen_bullet 100.
        /// </summary>
        kDarkMove               = 93,
        kDarkStun,
        kDarkPurification_1,
        kDarkBreed,
        kDarkPurification_2,
        kTowerIce,
        kTowerRainbow,
        kSkillGreen_bullet,
        /// <summary>
        /// kGetCrystal equals kRecoveryTree 48; kLevelUp then restarts at 101 and counting
        /// continues to kArmadiloLanding 112.
        /// </summary>
        kGetCrystal             = kRecoveryTree,
        kLevelUp                = 101,
        kShieldBreak,
        kTowerIceMake,

        kCreateJumpingDark,
        kMoveJumpingDark,
        kStunJumpingDark,
        kRemoveJumpingDark,
        kBlackTileIntoTree,
        kBlacktileAbsorb,
            
        kGetupArmadillo,
        kArmadiloFly,
        kArmadiloLanding,
        /// <summary>
        /// kCreateNewHero refers forward to kHeroSelected and so equals 114, one above
        /// kSlotReelDown 113.
        /// </summary>
        kCreateNewHero          = kHeroSelected,
        kSlotReelDown           = 113,
        kHeroSelected,
        kHeroRed,
        kHeroOrange,
        kHeroYellow,
        kHeroGreen,
        kHeroBlue,
        kHeroViolet,

        /// <summary>
        /// kHeroRed to kHeroViolet are 115 to 120, and counting goes on from here through
        /// kBeginDefence 135.
        /// </summary>
        kRemoveRainbowInStartPop,
        kFireWork,
        kSiegRescue,

        kBeginTreeDarkshadow,
        kBeginTreeDalckcurse,
        kBeginBattleDarkshadow,
        kBeginBossDarkshadow,
        kBeginCollectGate,
        kBeginCollectGoal,
        kBeginCloudTown,
        kBeginCloudMap,
        kBeginShapeBoard,
        kBeginShapeGoal,
        kBeginRescuePrison,
        kBeginDefence,

        /// <summary>
        /// kChargeClearGauge equals kChargeSkillGauge 19; kOpenCollectGate is set to 139, leaving
        /// 136 to 138 unused, and kFlowerIntoTree equals kBossLaugh 60.
        /// </summary>
        kChargeClearGauge       = kChargeSkillGauge,
        kOpenCollectGate        = 139,
        kFlowerIntoTree         = kBossLaugh,

        /// <summary>
        /// Big tile breaking sounds, five in a row after kOpenCollectGate; one is picked at random.
        /// </summary>
        kBigTile_break1         = 140,
        /// <summary>
        /// kBigTile_break2 to kBigTile_break5 take 141 to 144.
        /// </summary>
        kBigTile_break2,
        kBigTile_break3,
        kBigTile_break4,
        kBigTile_break5,
    }
}
