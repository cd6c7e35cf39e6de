/*
 * Looks up localized hero texts from the table data for the current language. Each method adds its
 * own fixed offset to the hero type's enum value to form the table key.
 */
using System;

using Puzzle.Global;
using Puzzle.Model;

namespace Puzzle.Language
{
    class HeroScript
    {
        public HeroScript()
        {
        }

        static public string GetHeroName( eHeroType type) 
        {
            // The four offsets are seven apart, so a hero type with value 2 reads keys 300010
            // here, 300003 for the equip name, 300017 for the job name and 300024 for the skill
            // name.
            return GameData.TableData.GetScript((int)type + 300008, Language.Inst.Type);
        }
        static public string GetHeroEquipName( eHeroType type) 
        {
            return GameData.TableData.GetScript((int)type + 300001, Language.Inst.Type);
        }

        static public string GetHeroJobName(eHeroType type)
        {
            return GameData.TableData.GetScript((int)type + 300015, Language.Inst.Type);
        }

        static public string GetHeroSkillName(eHeroType type)
        {
            return GameData.TableData.GetScript((int)type + 300022, Language.Inst.Type);
        }
    }
}
