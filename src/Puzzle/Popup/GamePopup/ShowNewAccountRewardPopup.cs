/*
 * Shows a reward notice for the account and picks its text by the static is_new_account_ flag.
 * Open runs a static coroutine on GameManager that waits 1.5 seconds, then waits until the
 * tutorial no longer blocks and no popup is active, and only then opens the popup.
 */
using UnityEngine;
using System.Collections;
using NGUI_Extend;
using Puzzle.UI;
using Puzzle.Global;
using Puzzle.Language;
using Common;
using MatchThree;

namespace Puzzle.Popup.GamePopup
{
	public class ShowNewAccountRewardPopup: PopupObject
	{
		public static bool is_new_account_ = false;
		
		private NguiButton btn_ok_;
		private bool shift_ = false;
		
		public static void Open()
		{
			// The coroutine runs on GameManager because this static method has no component of its
			// own to run it.
			GameManager.Inst.StartCoroutine(ShowPopup());
		}

		private static IEnumerator ShowPopup()
		{
			yield return new WaitForSeconds(1.5f);

			while(NewTutorialManager.Self.IsBlock)
			{
				yield return null;
			}

			while(UiManager.Inst.popup_.IsActivatePopup())
			{
				yield return null;
			}

			PopupObject popup = UiManager.Inst.popup_.Open(ePopup.kNewAccountReward);
			ShowNewAccountRewardPopup info = popup.gameObject.GetComponent<ShowNewAccountRewardPopup>();
		}
		
		private void Start ()
		{
			res_ = LoadInstantiateAndSettingDepthWithTitle (100014);
			
			ScriptManager.Inst.WriteTextWithScriptID (res_.GetChild ("label_1"), is_new_account_ == true ? 100017 : 100018);
			
			btn_ok_ = new NguiButton (res_.GetChild ("btn_mint"), ePopupScript.kOkay, gameObject, "OnBtnMsgOK");

			InitPosAndLayer (0.0f);
			
			In (0.0f);
		}
		
		private void OnBtnMsgOK ()
		{
			SoundManager.Inst.Play (eSndEfm.kClosePopup);

			// The other popups are shifted right only when shift_ is true.
			if( shift_ == true ) 
			{
				UiManager.Inst.popup_.ShiftAll(eDir.kRight);
			}

			PopupManager.Close(this);
		}
	}
}
