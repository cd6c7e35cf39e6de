/*
 * Defines the game's shared enums: score kinds and score ids, purchase items and platforms, UI
 * resource ids, effect resource ids grouped by use, social request codes, and window, table,
 * platform, language, hero and product ids. Effect ids from the several effect enums share one
 * number space. Many groups are runs of consecutive numbers, some ordered like eHeroType, so a
 * base id plus an index or a hero value lands on a member. Where two names share a value, a switch
 * can list only one of them and Enum.ToString may return either.
 */
namespace Puzzle.Global
{
    /// <summary>
    /// Values run 0 to 7 with no gap. kNone is 0, so it is also the value of any unset field of
    /// this type.
    /// </summary>
    public enum eScoreType
    {
        kNone           = 0,
        kNormalTile     = 1,
        kFossilTile     = 2,
        kBomb           = 3,
        kTurn           = 4,
        kTime           = 5,
        kSkill          = 6,
        kSieg           = 7,
    }

    /// <summary>
    /// The values follow a digit pattern. The thousands digit picks the tile kind (1 normal, 2
    /// fossil, 3 bomb) and the hundreds digit picks include (1) or exclude (2). For example,
    /// kFossilExclude is 3202200 and kBombInclude is 3203100.
    /// </summary>
    public enum eTileScore
    {
        kNormalInclude              = 3201100,
        kFossilInclude              = 3202100,
        kBombInclude                = 3203100,
        kNormalExclude              = 3201200,
        kFossilExclude              = 3202200,
        kBombExclude                = 3203200,
        /// <summary>
        /// The retain bonuses continue the pattern with thousands digits 4, 5 and 6 and zeros below
        /// them, e.g. 3205000 for time.
        /// </summary>
        kBonusPerRetainTurn         = 3204000,
        kBonusPerRetainTime         = 3205000,
        kBonusPerRetainSkill        = 3206000,
    }

    public enum eIAP
    {
        /// <summary>
        /// Crystal packs are consecutive from 11, so pack n is kCrystal_1 + (n - 1); for example,
        /// 11 + 3 = 14 is kCrystal_4.
        /// </summary>
        kCrystal_1  = 11,
        kCrystal_2  = 12,
        kCrystal_3  = 13,
        kCrystal_4  = 14,
        kCrystal_5  = 15,
        kCrystal_6  = 16,

        /// <summary>
        /// Listed after the packs but holds 0, the default of any unset eIAP field. kDoublePass and
        /// kVip30 continue the pack run at 17 and 18.
        /// </summary>
        kNone       = 0,
        kDoublePass = 17,
        kVip30      = 18,
    }

    /// <summary>
    /// No member holds 0, so an unset field of this type has no named value. Values 1 and 2 match
    /// ePlatformType's kIOS and kAOS by number. Value 3, however, is kFBCanvas here and kWeb there,
    /// and ePlatformType.kEditor (4) has no counterpart here.
    /// </summary>
    public enum eIAPPlatformType
    {
        kIOS    = 1,
        kAOS    = 2,
        kFBCanvas    = 3,
    }

    public enum eIAPBuyingType
    {
        kSelf    = 1,
        kGift    = 2,
        // Names the purchase paths use: a purchase with no friend is for oneself.
        kFriendNone = kSelf,
        kFriend     = kGift,
    }
    
    public enum eResId
    {
        kNone               = 0,
        /// <summary>
        /// Stands alone at 101; every other nonzero id in this enum is 2000 or above.
        /// </summary>
        kSlotBoard_01       = 101,

        kCrystalBuySlot     = 2000,
        kCrystalGiftSlot    = 2001,
        kRequestSlot        = 2002,
        kInviteSlot         = 2003,
        kLeaderBoardFrinedSlot  = 2004,
        kLeaderBoardInviteSlot  = 2005,
        kLeaderBoardMeSlot  = 2006,
        kUnCompleteStage    = 2007,


        kMonster_gauge      = 2040,
        kMonster_boss_gauge = 2041,
        kCloud_gauge        = 2042,
        kGoalTreeWell       = 2050,
        kGoalPrison         = 2052,
        kGoalMatchingShapeCount = 2056,
        
        /// <summary>
        /// Seven consecutive ids, so tile index i (0 to 6) maps to kUI_tile0 + i; for example, 2060
        /// + 4 = 2064 is kUI_tile4.
        /// </summary>
        kUI_tile0 = 2060,
        kUI_tile1 = 2061,
        kUI_tile2 = 2062,
        kUI_tile3 = 2063,
        kUI_tile4 = 2064,
        kUI_tile5 = 2065,
        kUI_tile6 = 2066,

        /// <summary>
        /// Goal condition ids run 2070 to 2074 without a gap, and kTutorialDialogBox continues the
        /// run at 2075.
        /// </summary>
        kAchieveConditionBattle			= 2070,
        kAchieveConditionBossBattle		= 2071,
        kAchieveConditionLeftMultiple	= 2072,
        kAchieveConditionLeft			= 2073,
        kAchieveConditionScore			= 2074,
        kTutorialDialogBox              = 2075,

        /// <summary>
        /// The six colors after kEquipIcon follow eHeroType's order, so kEquipIcon plus a hero
        /// value gives that color. For example, 2080 + kBlue (5) = 2085, kEquipBlue, and kNone (0)
        /// gives kEquipIcon itself.
        /// </summary>
        kEquipIcon  = 2080,
        kEquipRed   = 2081,
        kEquipOrange    = 2082,
        kEquipYellow    = 2083,
        kEquipGreen     = 2084,
        kEquipBlue      = 2085,
        kEquipPurple    = 2086,

        kStageButton = 2100,
        kGateButton  = 2101,
        kProfileMe = 2102,
        kProfileFriend = 2103,
        kRainbowSendButton = 2104,
        kStagePrisoner = 2111,
        kSelectLanguageSlot = 2112,


        kSlotKey = 2120,

        /// <summary>
        /// These use the same six colors in eHeroType's order, so 2129 plus a hero value gives the
        /// popup id (2129 + kBlue 5 = 2134). Each in-game id below is its popup id plus 10, e.g.
        /// 2134 and 2144.
        /// </summary>
        kCollectTileRedInPopup      = 2130,
        kCollectTileOrangeInPopup   = 2131,
        kCollectTileYellowInPopup   = 2132,
        kCollectTileGreenInPopup    = 2133,
        kCollectTileBlueInPopup     = 2134,
        kCollectTilePurpleInPopup   = 2135,
        
        kCollectTileRedInGame       = 2140,
        kCollectTileOrangeInGame    = 2141,
        kCollectTileYellowInGame    = 2142,
        kCollectTileGreenInGame     = 2143,
        kCollectTileBlueInGame      = 2144,
        kCollectTilePurpleInGame    = 2145,

        /// <summary>
        /// Declared last, but 2043 places it numerically between kCloud_gauge (2042) and
        /// kGoalTreeWell (2050). Enum.GetValues returns it at that numeric position, not at this
        /// spot.
        /// </summary>
        kCloudGroupManager          = 2043,

        // The crystal pack buttons of the shop.
        obj_btnbuycrystal           = kCrystalBuySlot,
        obj_btngiftcrystal          = kCrystalGiftSlot,
    }
    
    /// <summary>
    /// UI effect ids spread from 1120 to 1427 in small groups. None of these numbers recurs in
    /// eFxResId, eFxResIdForGameUI or eFxResIdMonster.
    /// </summary>
    public enum eFxResIdForUIEff
    {
        kClearpopParticle           = 1120,
        kClearpopSideStar           = 1121,
        kClearpopCenterStar         = 1122,
        kEpisodeClear               = 1123,
        kClearpopGetCrystal         = 1124,
        kClearpopHighScore          = 1125,
        kClearpopBack               = 1126,
        kGainStarInMatch3           = 1127,

        kDailyRewardBgEff           = 1160,
        kDailyRewardGetEff          = 1161,

        kClearpopParticleFromStar   = 1170,
        kClearpopParticleToStar     = 1171,
        kClearpopLevelUp            = 1172,
        kEquipIconLevelUpEff        = 1173,

        kRainbowMagicEff            = 1180,

        kHeroEntryShuffle           = 1190,
        kHeroEntrySelect            = 1191,
        kHeroEntryIdle              = 1192,
        kHeroEntryRandom            = 1193,
        kHeroEntryMask              = 1194,

        kDisappearRainbow           = 1210,
        kBgStageCrystal             = 1230,
        kBgStageCrystalLight        = 1231,
        kGameTipAlam                = 1232,

        kUnderConstructionStar      = 1250,

        kLeaderBoardLightForWin     = 1260,
        kLeaderBoardLightForInvite  = 1261,

        kTutorialHand               = 1270,

        kWorldMapGainStar           = 1290,
        kWorldMapEpOpen             = 1291,

        
        /// <summary>
        /// kLevelUpEff plus an eHeroType value gives that color's level-up effect: 1421 + kGreen
        /// (4) = 1425, kLevelUpGreen.
        /// </summary>
        kLevelUpDisappear           = 1420,
        kLevelUpEff                 = 1421,
        kLevelUpRed                 = 1422,
        kLevelUpOrange              = 1423,
        kLevelUpYello               = 1424,
        kLevelUpGreen               = 1425,
        kLevelUpBlue                = 1426,
        kLevelUpPurple              = 1427,
    }
    

    /// <summary>
    /// The leading four digits group the codes: 4001 holds the daily gift, 4002 both requests and
    /// 4003 the invite. The last three digits count within a group, so kRequestGateKey is 4002002.
    /// </summary>
    public enum eSocialReqeustCode
    {
        kUnknown                    = 0,
        kGiftRainbowForDaily        = 4001001,
        kRequestRainbow             = 4002001,
        kRequestGateKey             = 4002002,
        kInvite                     = 4003001,
    }

    /// <summary>
    /// Four names repeat eSocialReqeustCode's, but the values differ, so a cast between the two
    /// enums does not carry the meaning. (eSelectFriendType)0 is kGiftRainbowForDaily, while
    /// (eSocialReqeustCode)0 is kUnknown; converting by name keeps them aligned.
    /// </summary>
    public enum eSelectFriendType
    {
        kGiftRainbowForDaily        = 0,
        kRequestRainbow             = 1,
        kRequestGateKey             = 2,
        kInvite                     = 3,
        kGiftCrystal                = 4,
    }

    /// <summary>
    /// Values 1, 2 and 100 with no zero member, so an unset field of this type holds no named
    /// window.
    /// </summary>
    public enum eGUIWindowID
    {
        kWorldMap                   = 1,
        kHUD                        = 2,
        kPopup                      = 100,
    }
    
    /// <summary>
    /// Declared out of numeric order: kStarScore (34) and kMonster (33) follow 41, and kLanguage
    /// (11) follows 90. Every number is distinct, and Enum.GetValues returns them sorted by value
    /// rather than in this order.
    /// </summary>
    public enum eTableType
    {
        kDefaultSetting                     = 10,
        kInAppPurchase                      = 20,
        kProduct                            = 21,
        kReward                             = 22,
        kEventRewardGuide                   = 23,
        kEquipmentClass                     = 24,
        kEquipmentGrade                     = 25,
        kEquipmentLevel                     = 26,
        kEquipment                          = 27,
        kNeedGateKeyCountForEpisode         = 30,
        kStageScore                         = 32,
        kRequest                            = 40,
        kFBOpenGraph                        = 41,
        kStarScore                          = 34,
        kMonster                            = 33,
        kGuideVersion                       = 90,
        kLanguage                           = 11,
        kMatchingCombo                      = 35,
        kAccelerator                        = 36,
        
        
    }

    /// <summary>
    /// kUnknown is 5, not 0, so an unset field holds 0, which has no member here.
    /// </summary>
    public enum ePlatformType
    {
        kIOS                        = 1,
        kAOS                        = 2,
        kWeb                        = 3,
        kEditor                     = 4,
        
        kUnknown                    = 5
    }

    /// <summary>
    /// Values 1 to 18 run without gaps, and kMax (19) is one past the last. A loop from 1 while
    /// below kMax therefore visits all 18 members, and an array of kMax entries has no member for
    /// index 0.
    /// </summary>
    public enum eLanguageType
    {
        en                          = 1,
        ko                          = 2,
        de                          = 3,
        it                          = 4,
        nl                          = 5,
        es                          = 6,
        pt                          = 7,
        sv                          = 8,
        da                          = 9,
        nb                          = 10,
        ru                          = 11,
        zh                          = 12,
        fr                          = 13,
        th                          = 14,
        id                          = 15,
        zh_b                        = 16,
        ja                          = 17,
        vi                          = 18,
        
        kMax                        = 19
    }

    /// <summary>
    /// Red 1 to Violet 6 is the color order that the equipment, collect-tile, level-up and
    /// clear-ring ids elsewhere follow, which is what makes base-plus-hero-value arithmetic land on
    /// the right member.
    /// </summary>
    public enum eHeroType
    {
        kNone   = 0,
        kRed    = 1,
        kOrange = 2,
        kYellow = 3,
        kGreen  = 4,
        kBlue   = 5,
        kViolet = 6,
    }

    /// <summary>
    /// Blocks of ten per color start at 690, in the order red, green, orange, blue, violet, yellow.
    /// This is not eHeroType's order, so a block start cannot be derived as a fixed base plus ten
    /// times a hero value. Inside each block, offset 8 is the _Equip entry, e.g. 720 + 8 = 728,
    /// kBlue_Equip.
    /// </summary>
    public enum eFxResIdForHeroes {
        kNone        = 0,
        
        kRed_01      = 690,
        kRed_02      = 691,
        kRed_03      = 692,
        kRed_04      = 693,
        kRed_05      = 694,
        kRed_06      = 695,
        kRed_07      = 696,
        kRed_08      = 697,
        kRed_Equip   = 698,
        kRed_010     = 699,
        
        kGreen_01    = 700,
        kGreen_02    = 701,
        kGreen_03    = 702,
        kGreen_04    = 703,
        kGreen_05    = 704,
        kGreen_06    = 705,
        kGreen_07    = 706,
        kGreen_08    = 707,
        kGreen_Equip = 708,
        kGreen_10    = 709,
        
        kOrange_01   = 710,
        kOrange_02   = 711,
        kOrange_03   = 712,
        kOrange_04   = 713,
        kOrange_05   = 714,
        kOrange_06   = 715,
        kOrange_07   = 716,
        kOrange_08   = 717,
        kOrange_Equip= 718,
        kOrange_10   = 719,
        
        kBlue_01     = 720,
        kBlue_02     = 721,
        kBlue_03     = 722,
        kBlue_04     = 723,
        kBlue_05     = 724,
        kBlue_06     = 725,
        kBlue_07     = 726,
        kBlue_08     = 727,
        kBlue_Equip  = 728,
        kBlue_10     = 729,
        
        kViolet_01   = 730,
        kViolet_02   = 731,
        kViolet_03   = 732,
        kViolet_04   = 733,
        kViolet_05   = 734,
        kViolet_06   = 735,
        /// <summary>
        /// kViolet_07 has its own value after kViolet_06, so ToString and a switch tell the two
        /// names apart.
        /// </summary>
        kViolet_07   = 736,
        kViolet_08   = 737,
        kViolet_Equip= 738,
        kViolet_10   = 739,
        
        kYellow_01   = 740,
        kYellow_02   = 741,
        kYellow_03   = 742,
        kYellow_04   = 743,
        kYellow_05   = 744,
        kYellow_06   = 745,
        kYellow_07   = 746,
        kYellow_08   = 747,
        kYellow_Equip= 748,
        kYellow_10   = 749,
        
        /// <summary>
        /// Stands alone at 767, past the yellow block (740 to 749) and outside the ten-per-color
        /// layout.
        /// </summary>
        kLionEquipLong = 767,
    }
    public enum eFxResIdForEpEff{
        
        kEp4Mushroom           = 750,
        kEp4WaterWave          = 751,
        kEp4FlowerClose        = 752,
        kEp4FlowerOpen         = 753,
        kEp4FlowerStop         = 754,
        kEp4Plant              = 755,
        kEp4Light              = 756,
        
        kGateClose             = 760,
        kGateOpened            = 761,
        kGateOpen              = 762,
        kGateConstruction      = 763,
        kGateArrow             = 764, 
        
        kCloud                 = 765,
    }
    
    /// <summary>
    /// Hero skill ids grouped in the 620 to 685 range, with a second bear run in the 920s and
    /// selection effects from 960.
    /// </summary>
    public enum eFxResIdForSkill {
        kNone                   = 0,
        //Bear
        kBearSkillCursor        = 620,
        /// <summary>
        /// The arrow tiles run 621 to 629 and the idle tiles 921 to 929, so tile i is the first id
        /// plus i. The same tile index differs by 300 between the two runs, e.g. 623 and 923 for
        /// tile 2.
        /// </summary>
        kBearSkillArrowTile0    = 621,
        kBearSkillArrowTile1    = 622,
        kBearSkillArrowTile2    = 623,
        kBearSkillArrowTile3    = 624,
        kBearSkillArrowTile4    = 625,
        kBearSkillArrowTile5    = 626,
        kBearSkillArrowTile6    = 627,
        kBearSkillArrowTile7    = 628,
        kBearSkillArrowTile8    = 629,
        
        kBearSkillArrow         = 920,
        kBearSkilIdleTile0      = 921,
        kBearSkilIdleTile1      = 922,
        kBearSkilIdleTile2      = 923,
        kBearSkilIdleTile3      = 924,
        kBearSkilIdleTile4      = 925,
        kBearSkilIdleTile5      = 926,
        kBearSkilIdleTile6      = 927,
        kBearSkilIdleTile7      = 928,
        kBearSkilIdleTile8      = 929,        

        
        //Frog
        kFrogSkillForce         = 630,
        kFrogSkillSelectTileAni = 631,
        kFrogSkillSelectTileEff = 632,
        kFrogSkillMusic         = 633,
        kFrogSkillCursor        = 634,
        kFrogSkillMusicEnd      = 635,
        kFrogSkillBack          = 636,
        kFrogSkillBackEnd       = 637,
        kFrogSkillSelectColorEff= 638,
        //Fox
        kFoxSkillCursor         = 650,
        kFoxSkillCursorDisappear = 651,
        kFoxSkillCursorTiara    = 652,
        //Hippo
        kHippoSkillTime         = 660,
        kHippoSkillSpark        = 661,
        kHippoSkillLimitConditionTime = 663,
        kHippoSkillLimitConditionTurn = 664,
        //Lion
        kLionSkillFace          = 670,
        kLionSkillNumber        = 671,
        //Owl
        kOwlSkillOverHead_Idle  = 680,
        kOwlSkillOverHeadDisappear = 681,
        kOwlSkillWindIdle       = 682,
        kOwlSkillWindDisappear  = 683,
        kOwlSkillGetTileEff     = 684,
        kOwlSkillNum            = 685,
        
        kSelectArea             = 960,
        kSelectOneColor         = 961,
        kSelectLine             = 962,
        kMoveBlocks             = 963,
        kSelectTwoColor         = 964,
    }
    
    /// <summary>
    /// Board effect ids, mostly in groups that start on a multiple of ten from 500 upward, with
    /// further groups beyond 1100.
    /// </summary>
    public enum eFxResId {
        //no effect
        kNone               = 0,
        
        //Breeding Shadow
        kBreedingShadowIdle = 500,
        kBreedingShadowCloneDown    = 501,
        kBreedingShadowCloneLeft    = 502,
        kBreedingShadowCloneRight   = 503,
        kBreedingShadowCloneUp      = 504,
        kBreedingShadowCloneDie     = 505,
        kBreedingShadowAppear       = 506,
        
        //Moving Shadow
        kMovingShadowIdle       = 510,
        kMovingShadowAppear     = 511,
        kMovingShadowMove       = 512,
        kMovingShadowSturn      = 513,
        kMovingShadowDie        = 514,
        kMovingShadowStrunDie   = 515,
        
        
        //Rescue Objects
        kRescueAnimal01_drop    = 520,
        /// <summary>
        /// The two animals alternate, so each idle id is its drop id plus 2: 520 pairs with 522 and
        /// 521 with 523.
        /// </summary>
        kRescueAnimal02_drop    = 521,
        kRescueAnimal01_idle    = 522,
        kRescueAnimal02_idle    = 523,
        
        //Ampersand Tiles
        kAmpH                   = 530,
        kAmpV                   = 531,
        kAmpCross               = 532,
        kAmpHall                = 533,
        kAmpHEff                = 534,
        kAmpVEff                = 535,
        kAmpHallEff             = 537,
        
        
        
        //bomb
        kBombExplosion          = 540,
        kBombIdle               = 541,
        kBombErase              = 542,
        kBombTileWarning        = 543,
        kBombWarning            = 544,
        
        //ice
        kIceBigBroken           = 550,
        kIceSmallBroken         = 551,
        kIceBigIdle             = 552,
        kIceSmallIdle           = 553,
        
        //normal
        kTileNormalBroken01     = 560,
        kTileNormalBroken02     = 561,
        kTileNormalBroken03     = 562,
        kTileNormalBroken04     = 563,
        kTileNormalBroken05     = 564,
        kTileNormalBroken06     = 565,
        
        //rock (1HP)
        //Brown
        kRockBrownBroken        = 570,
        kRockBrownCreate        = 571,
        kRockBrownIdle          = 572,
        
        //Gray (2HP)
        kRockGrayBrokenFirst    = 580,
        kRockGrayBrokenSecond   = 581,
        kRockGrayIdle           = 582,
        kRockGrayIdleForBroken  = 583,
        
        //Cloud
        kCloudDarkIdle          = 590,
        kCloudDarkRemove        = 591,
        
        kCloudGrayIdle          = 600,
        kCloudGrayRemove        = 601,
        
        //fossil
        kTileFossilBroken01     = 610,
        kTileFossilBroken02     = 611,
        kTileFossilBroken03     = 612,
        kTileFossilBroken04     = 613,
        kTileFossilBroken05     = 614,
        kTileFossilBroken06     = 615,
        
        //Skillgauge
        kEff_ep_cloud           = 765,
        kEff_hero_force_01      = 770,
        kEff_hero_force_02      = 771,
        kEff_hero_force_03      = 772,
        kEff_hero_force_04      = 773,
        kEff_hero_force_05      = 774,
        kEff_hero_force_06      = 775,
        
        //normal
        kNormal01               = 780,
        kNormal02               = 781,
        kNormal03               = 782,
        kNormal04               = 783,
        kNormal05               = 784,
        kNormal06               = 785,
        
        //fossil
        kStone01                = 790,
        kStone02                = 791,
        kStone03                = 792,
        kStone04                = 793,
        kStone05                = 794,
        kStone06                = 795,
        
        //rope
        kNormalRope1            = 800,
        
        kRemoveRope             = 801,
        
        
        
        //#Tower
        //common
        kTowerShootAni          = 814,
        //ice tower
        kIceTowerEff            = 810,
        kIceCannon              = 811,
        kIceTower               = 815,
        kIceTowerMoveDoneEff    = 817,
        //rainbow tower
        kRainbowTowerEff        = 812,
        kRainbowCannon          = 813,
        kRainbowTower           = 816,
        kRainbowTowerMoveDoneEff= 818,
        
        //#Hint
        kHintAni                = 820,
        kHintEff                = 821,
        
        //tile select 
        kTileSelectAni          = 830,
        kTileSelectEff          = 831,
        
        //rescue
        kRescueSlot             = 840,
        kPortalIn               = 841,
        kPortalOut              = 842,
        
        //bomb Number effect
        kBombNumber             = 850,
        
        //tile number
        kTileNumber             = 870,
        kTileNumberCreative     = 880,
        
        //tile move done
        kTileMoveDoneAni        = 890,
        
        //tileCountforSkillGauge
        kTileCountForSkillGauge = 891,
        
        //stone matching
        kStoneMatchingAni       = 900,
        kStoneMatchingEff       = 901,
        
        //hero back
        kHeroBackGradient       = 942,
        
        
        //skill gauge
        kSkillgaugeIncrease     = 943,
        kSkillgaugeFull         = 944,
        kSkillgaugeRecovery     = 945,
        
        //Skill Cut In
        kUnbelievable           = 950,
        kGood                   = 951,
        kWow                    = 952,
        kHurray                 = 953,
        
        //shuffle
        kRainbowMagic           = 954,
        kShuffle                = 955,
        
        kWarningTime             = 1110,
        kWarningTurn             = 1111,

		kShieldBroken            = 1112,
        //shape matching
        kShapeMatchingEff       = 1150,
        kShapeMatching          = 1151,

        /// <summary>
        /// The rings run 1181 to 1186 in eHeroType's color order, so 1180 plus a hero value gives
        /// the ring: 1180 + kYellow (3) = 1183, kClearRingYellow.
        /// </summary>
        kClearRingRed           = 1181,
        kClearRingOrange        = 1182,
        kClearRingYellow        = 1183,
        kClearRingGreen         = 1184,
        kClearRingBlue          = 1185,
        kClearRingPurple        = 1186,

        kClearBall              = 1410,
        kClearText              = 1411,
        kClearClock             = 1412,

        // Episode effects, from 1500 up (numbers no other effect id uses).
        kRescueAnimalFxSeq_1            = 1500,
        kRescueAnimalFxSeq_2            = 1501,
        kRescueAnimalFxSeq_3            = 1502,

        kJungleSeatTreasureBox5         = 1510,
        kJungleSeatTreasureBoxGold5     = 1511,
        kJungleSeatTreasureBox10        = 1512,
        kJungleSeatTreasureBoxGold10    = 1513,
        kRacingSeatTreasureBox5         = 1514,
        kRacingSeatTreasureBoxGold5     = 1515,
        kRacingSeatTreasureBox10        = 1516,
        kRacingSeatTreasureBoxGold10    = 1517,
        kSnowSeatTreasureBox3           = 1518,
        kSnowSeatTreasureBoxGold3       = 1519,
        kGhostSeatTreasureBox5          = 1520,
        kGhostSeatTreasureBoxGold5      = 1521,

        kSeatDeadEffectForEp5           = 1530,
        kCircusSeatGlassBreak3          = 1531,
        kTreasureBoxSnowSeatGoldApear   = 1532,
        kSeatDestroyDustBlow            = 1533,
        kDebuffSeatIconForEp5           = 1534,
        kFallCarpet                     = 1535,

        kSpinCountdown                  = 1540,
        kHotAirBalloonProjecttile       = 1541,
        kBombCollpath                   = 1542,
        kSelectedTileBgSpriteAnim       = 1543,
    }
    
    /// <summary>
    /// Effects played on a board cell, from 1600 up in blocks of ten; they share the number space of the
    /// other effect ids.
    /// </summary>
    public enum eFxResIdOnCell {
        kEpResFxResAttack_1     = 1600,
        kEpResFxResAttack_2     = 1601,
        kEpResFxResAttack_3     = 1602,
        kEpResFxResAttack_4     = 1603,
        kEpResFxResAttack_5     = 1604,
        kEpResFxResAttack_6     = 1605,

        kEpResFxAreaEnemy_1     = 1610,
        kEpResFxAreaEnemy_2     = 1611,
        kEpResFxAreaEnemy_3     = 1612,

        /// <summary>
        /// This block starts at suffix 2, so buff n is 1620 + (n - 2); for example, buff 4 is 1622.
        /// </summary>
        kEpResFxBuffEffect_2    = 1620,
        kEpResFxBuffEffect_3    = 1621,
        kEpResFxBuffEffect_4    = 1622,
        kEpResFxBuffEffect_5    = 1623,

        kEpResFxDoingEffect_1   = 1630,
        kEpResFxDoingEffect_2   = 1631,
        kEpResFxDoingEffect_3   = 1632,
        kEpResFxDoingEffect_4   = 1633,
        kEpResFxDoingEffect_5   = 1634,
        kEpResFxDoingEffect_6   = 1635,

        kAttackByMonster_1      = 1640,
        kAttackByMonster_2      = 1641,

        /// <summary>
        /// The three cards appear in the same order twice, so a card's fade id is its level-up id
        /// plus 3, e.g. 1651 and 1654.
        /// </summary>
        kItemIceCardLvUp        = 1650,
        kItemRainbowCardLvUp    = 1651,
        kItemWhipCardLvUp       = 1652,
        kItemIceCardFade        = 1653,
        kItemRainbowCardFade    = 1654,
        kItemWhipCardFade       = 1655,

        kWaterBrush_1           = 1660,
        kWaterBrush_2           = 1661,
    }
    
    /// <summary>
    /// Game UI ids placed between other enums' ranges, e.g. 946 to 949 right after eFxResId's skill
    /// gauge ids (943 to 945) and before 950.
    /// </summary>
    public enum eFxResIdForGameUI {
        kNone                   = 0,
        
        kSlotDeco1              = 946,
        kSlotDeco2              = 947,
        kSlotTrans              = 948,
        kSlotMask               = 949,

        kEscapeAnimal1          = 970,
        kEscapeAnimal2          = 971,
        kPrison                 = 980,
        kDestroyPrison          = 981,
		
		kGoalTreeIdle           = 1070,
        kGoalTree               = 1071,
		kGoalTreeHit            = 1080,
		kGoalTreeHitEff         = 1081,
		kGoalTreeShadowOut      = 1090,
		kGoalTreeShadowOutEff   = 1091,
		
		/// <summary>
		/// The dark and gray cloud goals use the same layout 200 apart: idle at base and base + 1,
		/// remove at base + 3 and base + 4 (1100 and 1300).
		/// </summary>
		kGoalDarkCloudIdle1     = 1100,
		kGoalDarkCloudIdle2     = 1101,
        kGoalDarkCloudRemove1   = 1103,
        kGoalDarkCloudRemove2   = 1104,
		
		kMatchingShapeSignPost  = 1140,
		kMatchingShapeCheck     = 1141,

		kGoalGate 				= 1280,
		kGoalGateEff 			= 1281,

		kGoalGrayCloudIdle1     = 1300,
		kGoalGrayCloudIdle2     = 1301,
        kGoalGrayCloudRemove1   = 1303,
        kGoalGrayCloudRemove2   = 1304,

        //preview skill effect icon
        kSkillPreviewBear       = 1310,
        kSkillPreviewFox        = 1311,
        kSkillPreviewLion       = 1312,
        kSkillPreviewFrog       = 1313,
        kSkillPreviewOwl        = 1314,
        kSkillPreviewHippo      = 1315,
        //line Matching
        kSlotLine1              = 1320,
        kSlotLine2              = 1321,
        kSlotLine3              = 1322,
        kSlotLine4              = 1323,
        
        kMask                   = 1400,
        kMaskSquare             = 1401,
        kMakCircle              = 1402,
    }
    
    /// <summary>
    /// Twenty-one monster kinds run 990 to 1010 with no gap, so zero-based monster index i is 990 +
    /// i; for example, 990 + 10 = 1000, kMonster_sloth.
    /// </summary>
    public enum eFxResIdMonster {
        //Monster
        kMonster_duck           = 990,
        kMonster_sheep          = 991,
        kMonster_horse          = 992,
        kMonster_wolf           = 993,
        kMonster_bighorn        = 994,
        kMonster_moose          = 995,
        kMonster_seahorse       = 996,
        kMonster_turtle         = 997,
        kMonster_whale          = 998,
        kMonster_monkey         = 999,
        kMonster_sloth          = 1000,
        kMonster_crocodile      = 1001,
        kMonster_coyote         = 1002,
        kMonster_scorpion       = 1003,
        kMonster_eagle          = 1004,
        kMonster_meerkat        = 1005,
        kMonster_giraffe        = 1006,
        kMonster_rhinoceros     = 1007,
        kMonster_alpaca         = 1008,
        kMonster_yak            = 1009,
        kMonster_leopard        = 1010,
        
        /// <summary>
        /// The action groups start on tens from 1020 to 1060, and the boss skill ids sit apart at
        /// 1220.
        /// </summary>
        kMonsterAttack          = 1020,
        kMonsterAttackEye       = 1021,
        kMonsterAttackEff       = 1022,
        kMonsterAttackMoveEff   = 1023,
        
        kMonsterDecode1         = 1030,
        kMonsterDecode2         = 1031,
        kMonsterChangeToFriend  = 1032,
        kMonsterChangeToFriendEff = 1033,
        
        kMonsterDamage          = 1040,
        kMonsterDamageCurse     = 1041,
        kMonsterDamageEff       = 1042,
        
        kMonsterCursorSelect    = 1050,
        kMonsterCursorEff       = 1052,
        kMonsterIdle            = 1053,
        kMonsterCursorIdle      = 1054,
        kMonsterReadyAttack     = 1055,
        kMonsterReadyAttackEff  = 1056,
        
        kMonsterDecodeShadow1   = 1060,
        kMonsterShadowOut       = 1061,
        kMonsterShadowOutEff    = 1062,
        kMonsterDecodeShadow2   = 1063,
        
        kBossSkillEff            = 1220,
        kBossSkillShadow         = 1221,
        
        
        
    }
    
    /// <summary>
    /// Values run 1 to 11 with no gap and no zero member, so an unset field holds 0, which names no
    /// product.
    /// </summary>
    public enum eProductType
    {
        
        //rainbow
        kRainbow                = 1,
        
        kAddMove                = 2,
        kAddTime                = 3,
        kGateKey                = 4,
        kEquipmentFirst         = 5,
        kEquipmentContinue      = 6,
        
        
        kBomb                   = 7,
        kSieg                   = 8,
        kPotionByColor          = 9,
        kPotionAll              = 10,
        
        //mobile
        kRainbowMobile          = 11,

        // Play-on products: more turns, or more time in time attack stages.
        kTurn                   = kAddMove,
        kTimeAttackTime         = kAddTime,
    }
}
