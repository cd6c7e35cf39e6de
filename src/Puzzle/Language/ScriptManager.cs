using System;
using UnityEngine;
using Puzzle.Model;
using Puzzle.UI;

namespace Puzzle.Language
{
	/// <summary>
	/// Texts by script id (the rows of ModelNewScript_Data) in the current language, and writing
	/// them into an object's UILabel (and its "under" shadow label) through UiManager.TextString.
	/// Script ids are ints or values of the script enums (eGameScript, ePopupScript, ...).
	/// </summary>
	public class ScriptManager
	{
		static ScriptManager inst_;

		public static ScriptManager Inst
		{
			get
			{
				if (inst_ == null) inst_ = new ScriptManager();
				return inst_;
			}
		}

		public string GetTextWithScriptID(int script_id)
		{
			return GameData.TableData.GetScript(script_id, Language.Inst.Type);
		}

		public string GetTextWithScriptID(Enum script_id)
		{
			return GetTextWithScriptID(Convert.ToInt32(script_id));
		}

		public void WriteTextWithScriptID(GameObject go, int script_id)
		{
			WriteText(go, GetTextWithScriptID(script_id));
		}

		public void WriteTextWithScriptID(GameObject go, Enum script_id)
		{
			WriteText(go, GetTextWithScriptID(script_id));
		}

		public void WriteText(GameObject go, string text)
		{
			UiManager.TextString(go, text);
		}

		public void WriteTextNumber(GameObject go, string text)
		{
			UiManager.TextString(go, text);
		}

		public void WriteTextNumber(GameObject go, int number)
		{
			WriteTextNumber(go, number.ToString());
		}

		// 1234567 is written as "1,234,567".
		public void WriteThreeDigitCommaStringFormat(GameObject go, int number)
		{
			WriteTextNumber(go, global::Common.Utils.GetThreeDigitCommaStringFormat(number));
		}
	}
}
