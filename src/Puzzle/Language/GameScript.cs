/*
 * Looks up localized script text from the table data for the current language, using either a
 * goal-type offset or an eGameScript value as the table key.
 */
using System;

using Puzzle.Global;
using Puzzle.Model;

namespace Puzzle.Language
{
    class GameScript
    {
        public GameScript()
        {
        }

        static public string GetGoalScript(Puzzle.Model.eStageGoalType type)
        {
            // The key is the enum value plus 400003, so a goal type with value 2 reads entry
            // 400005.
            return GameData.TableData.GetScript((int)type + 400003, Language.Inst.Type);
        }

        static public string GetScript(eGameScript id)
        {
            int table_id = (int)id;
            return GameData.TableData.GetScript(table_id, Language.Inst.Type);
        }
    }
}
