/*
 * Declares game-wide enums for amp shapes, combos, equipment class, events, country, color match,
 * dark attack, binary format and default setting keys. By the braces all nine sit in
 * Puzzle.Global, including those indented as if outside it.
 */
using UnityEngine;

namespace Puzzle
{
	namespace Global
	{
		public enum eAmpType
		{
			kNone,
			kI_4_H,
			kI_4_V,
			kL_T,
			kL_5,
		}
		
		/// <summary>
		/// kNone is -1, so kGood_10 through kUnbelievable_50 take 0 to 3.
		/// </summary>
		public enum eComboType
		{
			kNone = -1,
			
			kGood_10,
			kWow_20,
			kHurray_30,
			kUnbelievable_50,
		}
		
		/// <summary>
		/// kNone is 0 and kDefault 1, then kC to kS run 2 to 5 and kEnhanceItIsNotClassType is 6.
		/// </summary>
		public enum eEquipmentClassType
		{
			kNone,
			
			kDefault,
			kC,
			kB,
			kA,
			kS,
			
			kEnhanceItIsNotClassType,
		}
		
		public enum eEventType
		{
			kDailyAttendance = 1,
			kFriendInvitation,
			kFBConnection,
			kReview,
		}

	public enum eCountryType
	{
		kUSA			= 1,
		kEU				= 2,
		kENG			= 3,
		kJPN			= 4,
		kKOR			= 5,
	}

	public enum eColorMatchType
	{
		kNone			= 0,
		kMatch			= 1,
		kMismatch		= 2
	}

	public enum eDarkAttackType
	{
		kBreedable		= 0,
		kMovable		= 1,
		kCircuit		= 2,
	}

	public enum eBinType
	{
		kMsgPack		= 0,
		kSerialize
	}


	/// <summary>
	/// Keys step by 1000 from 1001000 to 1010000, then jump to 1014000 and 1015000.
	/// </summary>
	public enum eDefaultSetting
	{
		kCountForCrystal	= 1001000,
		kCountForRainbow	= 1002000,
		kCountForGateKey	= 1003000,
		kCoolTimeForRainbow	= 1004000,
		kMaxCountForRainbow = 1005000,
		kHeroSkillPoint		= 1006000,
		kHeroRecovery		= 1007000,
		kCoolTimeForRequestFriend = 1008000,
		kMaxEquipClass		= 1009000,
		kLastEpisode		= 1010000,
		kMaxScore			= 1014000,
		kMinScore			= 1015000,
	}
	}
}
