/*
 * Identifies each popup by kind, and the button layout a popup shows. ePopup runs from kNone (0)
 * to kRanking (46) with no gap, so its 47 values can index an array directly. kNone, being 0, is
 * also the value of any unset field.
 */
namespace Puzzle.Popup{
    public enum ePopup
    {
        kNone                       = 0,
        kStageInfo                  = 1,
        kGameSetting                = 2,
        kSelectLanguage             = 3,
        kHeroes                     = 4,
        kLevelUpConfirm             = 5,
        kBuyingCrystal              = 6,
        kBuyingCompletedForCrystal  = 7,
        kBuyingCompletedForRainbow  = 8,
        kGiftCrystalToFriends       = 9,
        kNotEnoughRainbow           = 10,
        kGateKey                    = 11,
        kDailyReward                = 12,
        kFreeCrystal                = 13,
        kRequestToFriend            = 14,
        kRequestToOnlyGameFriend    = 15,
        kInviteToFriend             = 16,
        kInviteFriends              = 17,
        kInviteReward               = 18,
    
        /// <summary>
        /// The blank line above is layout only; numbering continues from 18 to 19 without a break.
        /// </summary>
        kRechargeRainbow            = 19,
        kMessageCenter              = 20,
        kPauseGame                  = 21,
        kResultMatch3Clear          = 22,
        kResultMatch3Fail           = 23,
        kResultPlayOn               = 24,
        kRating                     = 25,
        kLikeUS                     = 26,
        kRoadMap                    = 27,
        kConnectFB                  = 28,
        kNetError                   = 29,
        kInternetBadConnection      = 30,
        kInspect                    = 31,
        kUnderConstruction          = 32,
        kUnderConstructionAllClear  = 33,
        kFBConnecting               = 34,
        kFBConnectResult            = 35,
        kFullRainbow                = 36,
        kNewAccountReward           = 37,
        kExitGame                   = 38,
        kSupport                    = 39,
        kWaitResponse               = 40,
        kHowTo                      = 41,
        kAchieve                    = 42,
        kBeatBoss                   = 43,
        kStagePassing               = 44,
        kNotice                     = 45,
        /// <summary>
        /// Highest value at 46, which with kNone at 0 makes 47 members.
        /// </summary>
        kRanking                    = 46,
    }
    
    /// <summary>
    /// kNone is 0 and so is the value of any unset field; the other three members run 1 to 3.
    /// </summary>
    public enum ePopupButtonType
    {
        kNone                       = 0,
        kOK                         = 1,
        kYesNo                      = 2,
        kMulti                      = 3,
    }    
}
