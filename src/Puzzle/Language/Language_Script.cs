/*
 * Holds the numeric ids of localized texts, one enum per screen area. The leading digit groups
 * them: 1000xx loading, 2000xx popups, 3000xx heroes, 4000xx game, 5000xx social, 6000xx common,
 * 7000xx notices and 8000xx tutorial, though a few members sit in another group's range. Several
 * names are aliases of, or share a number with, another member, so each such pair is one value
 * with two names.
 */
namespace Puzzle.Language
{
	public enum eLoadingScript {
		/// <summary>
		/// Listed first but holds the largest number here; the connection entries below run 100011
		/// to 100015.
		/// </summary>
		eInspectContents 				= 100019,
		eFBConnectingContents 			= 100011,
		eFBConnectionFailTitle 			= 100012,
		eFBConnectionFailContents 		= 100013,
		eFBConnectionSuccessfulTitle 	= 100014,
		eFBConnectionSuccessfulContents = 100015,

		/// <summary>
		/// Aliases of the connection entries above. Because the values are equal, a switch may name
		/// only one of each pair.
		/// </summary>
		eFBConnectResultSuccessTitle	= eFBConnectionSuccessfulTitle,
		eFBConnectResultSuccessContents	= eFBConnectionSuccessfulContents,
		eFBConnectResultFailTitle		= eFBConnectionFailTitle,
		eFBConnectResultFailContents	= eFBConnectionFailContents,
	}


	public enum eNotiScript {

		kNetworkErr = 700001,
		kNetworkErrContents = 700002,
		
		kServerErrTitle = 700008,
		kServerErrContents = 700009,
		
		kRefresh = 700010,
		
		kBuyRainbow = 700011,
		kBuyCrystal = 700012,
		kBuyCompleteTitle = 700013,
		
		kExitGameTitle		= 700016,
		kExitGame			= 700017,
		
		kBuyVIP1			= 700027,
		/// <summary>
		/// Shares 700021 with kVipBuyTitle, and kBuyVIP1 shares 700027 with k1DAYUnlimitedRainbow,
		/// so each pair compares equal.
		/// </summary>
		kBuyVIP30			= 700021,

		RainbowIsFullTitle	= 700018,
		RainbowIsFullContents = 700019,
		
		kVipBuyTitle		= 700021,
		kVipBuyLabel		= 700022,
		kVipBuySubTitle		= 700023,
		kVipBuyLabel1		= 700024,
		kVipBuyLabel2		= 700025,
		kVipUntill			= 700026,
		
		k1DAYUnlimitedRainbow			= 700027,
	}

	public enum eTutoScript {
		kTutorialTitle					= 800001
	}
	

	public enum ePopupScript {
		kDailyBonusTiltle				= 200002,
		kDailyBonusContents				= 200003,
		kGotYouCrystals					= 200004,
		kDailyBonusAccept				= 200005,
		
		kNoti							= 200053,
		kMessageCenterTitle				= 200006,
		kYouHaveReceivedGift			= 200007,
		kINeedHelp						= 200008,
		
		kMessageAccept					= 200009,
		kAcceptAll						= 200010,
		
		
		kSendRainbowToHelpYourFriends			= 200011,
		kGiftToFriend							= 200013,
		kSendAll								= 200014,
		
		/// <summary>
		/// Holds 500018, which lies in the 5000xx range rather than the 2000xx range of its
		/// neighbors.
		/// </summary>
		kYouHaveNoMoreFriendsToRequest			= 500018,
		
		kLikeTitle								= 200015,
		kLikeTitleContents						= 200016,
		
		kNeedKeysTitle							= 200017,
		kNeedKeysContents						= 200018,
		kOpenNow								= 200019,
		kAskKeyFriends							= 200020,
		
		kOpenGateTitle							= 200021,
		kOpenNewEpisode							= 200022,
		
		kGateOpenButton							= 200023,
		
		kUnderConstructionTitle					= 200024,
		kUnderConstructionContents				= 200025,
		kUnderConstructionAllClearContents		= 200029,
		
		kPlayWithYourFriendsTitle				= 200031,
		kInviteSelectAll						= 200032,
		
		kRainbow								= 200034,
		kRainbows								= 200035,

		kGetMoreRainbowTitle					= 200037,
		
		kOutOfRainbowTitle						= 200039,
		kGetCrystalTitle						= 200041,
		
		kSelectFriendTitle						= 200042,
		kSend									= 200043,
		kCancle									= 200045,
		kOkay									= 200046,
		
		kSettingsTitle			= 200047,
		kHowtoPlay				= 200048,
		
		kMusic					= 200049,
		kSoundEffects			= 200050,
		kReview					= 200051,
		
		kSupportToDeveloper		= 200054,

		kWatchTrailer			= 200055,
		
		kConnectFB				= 200056,
		kLogOutFB				= 200057,

		kRatingTitle			= 200059,
		kRatingContents			= 200060,
		kRatingButton			= 200061,
		
		kRestorePurchases		= 200062,
		
		
		kSupport				= 200063,
		kSupportCategori		= 200064,
		kSupportBillingIssue	= 200065,
		kSupportGamePlay		= 200066,
		kSupportAccount			= 200067,
		kSupportFeedback		= 200068,
		kSupportEtc				= 200069,
		kLanguage				= 200070,
		
		kTermsofService			= 200080,
		kPrivacyPolicy			= 200081,

		kPauseGameTitle			= 200071,
		kPauseGameQuitMsg		= 200072,
		kPauseGameRetryMsg		= 200073,

		/// <summary>
		/// Aliases of kConnectFB (200056) and kLogOutFB (200057), so each pair compares equal.
		/// </summary>
		kLoginWithFacebook		= kConnectFB,
		kLogout					= kLogOutFB,
	}

	public enum eSocialScript {
		kConnectAccountTitle	= 500001,
		kConnectAccountContents	= 500002,
		kConnectAccountBt		= 500003
	}

	public enum eUIScript {
		/// <summary>
		/// Both ids lie in the 2000xx range that ePopupScript also draws from, without matching any
		/// of its members.
		/// </summary>
		kHEROES					= 200001,
		kInviteMe				= 200030,
	}

	public enum eGameScript {
		kEntries				= 400001,
		kPlay					= 400002,
		
		kScoreGoalText			= 400003,
		kCollectTileGoalText	= 400004,
		kRemoveCloudGoalText	= 400005,
		kMatchShapeGoalText		= 400006,
		kRescueAnimalGoalText	= 400007,
		kBattleGoalText			= 400008,
		kBossBattleGoalText = 400009,
		
		kLeaderBoard		= 400017,
		
		kYOU						= 400019,
		kLonelyHero					= 400021,
		
		kTryAgainTitle				= 400025,
		kTryAgainContents			= 400026,
		kQuitTitle					= 400027,
		kQuitContents				= 400028,
		
		
		kCLEAR						= 400033,
		
		kRetry						= 400035,
		kContinue					= 400036,
		kRoadMapTitle				= 400040,
		kGet						= 400041,
		/// <summary>
		/// kNone is 400042, not 0; default(eGameScript) is 0 and matches no member.
		/// </summary>
		kNone						= 400042,
		
		kOutOfMovesTitle            = 400043,
		kOutOfMovesContents         = 400044,
		kPlayOn						= 400045,
		kGiveUp						= 400046,
		kInviteFriendForMoreTurn	= 400048,
        kPlayFree					= 400049,
		
		/// <summary>
		/// These share 400048 and 400049 with kInviteFriendForMoreTurn and kPlayFree, so each pair
		/// compares equal and a switch can name only one of each.
		/// </summary>
		kOutOfTimesTitle			= 400048,
		kOutOfTimesContents			= 400049,
		
		kFailed							= 400053,
		kNextLevelUp					= 400055,
		kMyStar							= 400056,
		kLeft							= 400057,
		kMYStars						= 400058,
		kDetails						= 400059,
		kItemIsReadyToUpgrade			= 400060,	
		
		kTileMatchingBonus				= 400063,
		kHeroBonus						= 400064,
		kRainboMagicBonus				= 400065,
        
        kStars                          = 400073,
        kLevel                          = 400074,

		kPlayOnTime						= 400047,
		kGetMorePlayOnReward			= 400050,
		kGetGoalPlayOnTime				= 400051,
		kShareMsg						= 400066,
		kShareScript					= 400067,
		kStageCompletion3				= 400068,
	}

	public enum eHeroesScript {
		kClose					= 300001,
		kMarksmanBow			= 300002,
		kStarfireTiara			= 300003,
		kRoyalScepter			= 300004,
		kStradivarius			= 300005,
		kCrescentWand			= 300006,
		kTheHolyBible			= 300007,
		kRainbowMagicPowder		= 300008,
		
		/// <summary>
		/// These seven run parallel to the seven items above and the seven roles below at a
		/// distance of 7. For example, kRoyalScepter is 300004, kAslan 300011 and kKing 300018.
		/// </summary>
		kBernardo				= 300009,
		kAnne					= 300010,
		kAslan					= 300011,
		kRano					= 300012,
		kOlorin					= 300013,
		kKiboko					= 300014,
		kSieg					= 300015,
		
		
		kArcher					= 300016,
		kPrincess				= 300017,
		kKing					= 300018,
		kMusician				= 300019,
		kMagician				= 300020,
		kWizard					= 300021,
		kSage					= 300022,
		
		kMultiShot				= 300023,
		kDefodio				= 300024,
		kCommandingShout		= 300025,
		kTheGreatMarch			= 300026,
		kTimeLeap				= 300027,
		kLayonHand				= 300028,
		
		
		kSkillPreview			= 300029,
		kItem					= 300030,
		kSkill					= 300031,
		kTile					= 300032,
		kShield					= 300033,
		
		kBeginner				= 300034,
		kProfessional			= 300035,
		kWoreon					= 300036,
		
		kRedSkill_1				= 300037,
		kOrangeSkill_1			= 300038,
		kYellowSkill_1			= 300039,
		kGreenSkill_1			= 300040,
		kBlueSkill_1			= 300041,
		kPurpleSkill_1			= 300042,
		
		/// <summary>
		/// Each second-row skill is its first-row id plus 7, e.g. kBlueSkill_1 300041 and
		/// kBlueSkill_2 300048.
		/// </summary>
		kRedSkill_2			= 300044,
		kOrangeSkill_2			= 300045,
		kYellowSkill_2			= 300046,
		kGreenSkill_2			= 300047,
		kBlueSkill_2			= 300048,
		kPurpleSkill_2			= 300049,

		kBonusDetail				= 300051,
		kShieldDetail				= 300052,
	}

	/// <summary>
	/// Support popup texts: the category label and the first of five consecutive category buttons
	/// (the same rows as ePopupScript.kSupportCategori and kSupportBillingIssue onward).
	/// </summary>
	public enum eNewGameScript {
		kSupport				= 200064,
		kSupport1				= 200065,
	}

	/// <summary>
	/// Texts shared by several screens, in the 6000xx range.
	/// </summary>
	public enum eCommonScript {
		kShare					= 600001,
	}
}
