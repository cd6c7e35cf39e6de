/*
 * Shows a notice without buttons while the FB connection is in progress; Start only loads the
 * prefab and writes its text.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle.Language;
using Common;

namespace Puzzle.Popup.GamePopup
{
	public class ConnectingFB: PopupObjectWithPrefabData
	{		
		private void Start ()
		{
			res_ = LoadInstantiateAndSettingDepth();
			
			ScriptManager.Inst.WriteTextWithScriptID(res_.GetChild (PrefabInfo.GetValue("label_contents")), eLoadingScript.eFBConnectingContents);
		}
	}
}
