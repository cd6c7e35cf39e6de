/*
 * Asks the player to confirm leaving the game. Cancel closes the popup; confirm may schedule an
 * Android local notification, then fades the scene out and quits the application. IsOpened is a
 * static flag set when the popup builds and cleared on cancel.
 */
using UnityEngine;
using System.Collections;
using NGUI_Extend;
using Puzzle.UI;
using Puzzle.Language;
using Common;

namespace Puzzle.Popup.GamePopup
{
	class ExitGamePopup : PopupObject 
	{
		public static bool IsOpened = false;
		
		private NguiButton btn_close_;
		private NguiButton btn_sure_;
		
		public static void Open(bool retry)
		{
			UiManager.Inst.popup_.Open (ePopup.kExitGame);
		}
		
		private void Start ()
		{	
			IsOpened = true;

			res_ = LoadInstantiateAndSettingDepthWithTitle (eNotiScript.kExitGameTitle);			
			
			ScriptManager.Inst.WriteTextWithScriptID(res_.GetChild ("label1"), 700017);
			
			btn_close_	= new NguiButton (res_.GetChild("btn_gray"), ePopupScript.kCancle, this.gameObject, "OnBtnMsgClose");
			btn_sure_ 	= new NguiButton (res_.GetChild("btn_mint"), ePopupScript.kOkay, this.gameObject, "OnBtnMsgQuit");
			PopupManager.Obj.SetFamilyAndNormalize(res_);
			
			InitPosAndLayer (0.0f);
		}
		
		private void OnBtnMsgClose ()
		{
			IsOpened = false;

			SoundManager.Inst.Play (eSndEfm.kClosePopup);

			// In the loading scene every popup is closed; elsewhere only this one.
			if ( GameManager.Scene == GameManager.eScene.kLoading )
			{
				UiManager.Inst.popup_.CloseAll ();
			}
			else
			{
				PopupManager.Close(this);
			}
		}
		
		private void OnBtnMsgQuit ()
		{
			// The "Noti Recv" preference defaults to 1, so the notification is scheduled unless 0
			// was stored.
			if (PlayerPrefs.GetInt ("Noti Recv", 1) != 0) 
			{
				GameManager.Inst.AndroidLocalNotification(true);
			}
			
			StartCoroutine (Quit ());
		}
		
		IEnumerator Quit ()
		{	
			// Application.Quit runs only inside the fade callback, which starts 0.1 seconds after
			// the tap.
			yield return new WaitForSeconds (0.1f);
			
			System.Action callback = () =>
			{
				Application.Quit ();
			};
			
			SceneFadeInOut.StartFadeInOut (callback);	
		}
	}
}
