/*
 * Provides static lookups over the hero level table by hero type and equip class, plus a map from
 * each required star count to the hero type of the first row needing it. Init fills that map, and
 * the next-star and upgradeable-hero queries scan it; the per-class getters return 0 when no table
 * row exists.
 */
using System.Collections.Generic;
using Puzzle.Global;

namespace Puzzle.Model
{
    public class EquipmentStats
    {
        public static Dictionary<int, eHeroType> equip_hero_to_required_ = new Dictionary<int, eHeroType>();
        public static bool is_initialized_ = false;

        public static void Init()
        {
            InitEquipUnlockInfo();
            is_initialized_ = true;
        }

        /// <summary>
        /// The map is not cleared, and the ContainsKey check keeps the first row for each star
        /// count, so rerunning Init adds nothing for counts already present.
        /// </summary>
        static void InitEquipUnlockInfo()
        {
            for (var i = 0; i < NewDataManager.HeroLevelData.datas.Count; i++)
            {
                var data = NewDataManager.HeroLevelData.datas[i];
                if (!equip_hero_to_required_.ContainsKey(data.required_star_))
                {
                    equip_hero_to_required_.Add(data.required_star_, (eHeroType)data.hero_type_);
                }
            }
        }

        public static int GetTileBonus(eHeroType heroType, int equip_class)
        {        		      
            ModelHeroLevel_Data.Data data = HeroLevelDataManager.Get(heroType, equip_class);
            if (data != null)
            {
				return 0;
            }
            return 0;
        }

        public static int GetScoreBonus(eHeroType heroType, int equip_class)
        {            
            ModelHeroLevel_Data.Data data = HeroLevelDataManager.Get(heroType, equip_class);
            if (data != null)
            {
				return data.score_bonus_;
            }
            return 0;
        }

        public static int GetShield(eHeroType heroType, int equip_class)
        {        	            
            ModelHeroLevel_Data.Data data = HeroLevelDataManager.Get(heroType, equip_class);
            if (data != null)
            {
				return data.shield_;
            }
            return 0;
        }

        public static int GetSkillLevel(eHeroType heroType, int equip_class)
        {        	
            ModelHeroLevel_Data.Data data = HeroLevelDataManager.Get(heroType, equip_class);
            if (data != null)
            {
				return data.level_;
            }
			return 0;
        }

		public static int GetRequiredStarCount(eHeroType hero, int equip_class)
		{
			ModelHeroLevel_Data.Data data = HeroLevelDataManager.Get(hero, equip_class);
			if (data != null)
			{
				return data.required_star_;
			}

			return 0;
		}

        /// <summary>
        /// Returns the first key, in the dictionary's enumeration order, that is above star_count,
        /// or 0 if none is; if keys enumerate as 5, 10, 20, star_count 7 gives 10.
        /// </summary>
        public static int GetNextRequiredStarCount(int star_count)
        {
            UnityEngine.Debug.Log("star : " + star_count);
            foreach (var item in equip_hero_to_required_ )
            {
                if (item.Key > star_count)
                {
                    return item.Key;
                }
            }
            return 0;
        }
        
        public static int GetEquipClassForStarCount(eHeroType hero_type, int star_count)
        {
            // A star count at or above the max class requirement returns the max class straight
            // away.
            if (star_count >= GetRequiredStarCount(hero_type, GetMaxEquipClass()))
            {
                return GetMaxEquipClass();
            }
            
            // Scans classes 7 down to 0 and returns the first whose requirement is met; a class
            // without a row counts as requiring 0 and so matches. E.g. class 7 needing 30 with
            // star_count 35 gives 7; the final 1 is reached only when every class from 7 to 0 has
            // a row requiring more.
            for (int i = 7; i >= 0; --i)
            {
                int required_count = GetRequiredStarCount(hero_type, i);
                if (star_count >= required_count)
                {
                    return i; 
                }
            }

            return 1;
        }

        /// <summary>
        /// Uses the same scan as GetNextRequiredStarCount but returns the hero type stored with
        /// that key, and kRed when no key exceeds star_count.
        /// </summary>
        public static eHeroType GetHeroToUpgradbleEquip(int star_count)
        {
            UnityEngine.Debug.Log("star : " + star_count);
			
            foreach (var item in equip_hero_to_required_ )
            {
                if (item.Key > star_count)
                {		
                    return item.Value;
                }
            }
            return eHeroType.kRed;
        }

        public static int GetMaxEquipClass()
        {
            // Read from the default settings table on every call.
            return GameData.TableData.GetDefaultSetting(eDefaultSetting.kMaxEquipClass);
        }
    }
}
