/*
 * Reports the result of linking through FB. Outside the loading scene, Open first clears the popup
 * stack on success or shifts it left on failure. It then creates the popup manager if missing and
 * stores the result before Start builds the matching title and text. Confirming a success closes
 * everything and continues the login; confirming a failure closes this popup and shifts the others
 * back right.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.UI;
using Common;
using MatchThree;

namespace Puzzle.Popup.GamePopup
{
	public class ResultConnectFB: PopupObjectWithPrefabData
	{
		public static void Open(bool is_successful)
		{
			if (GameManager.Scene != GameManager.eScene.kLoading) 
			{
				// 연동 결과 팝업이 나오면 그 이전 팝업을 모두 닫는다.
				if(is_successful)
				{			
					if(Puzzle.UI.UiManager.Inst.popup_ != null)
					{
						Puzzle.UI.UiManager.Inst.popup_.CloseAll();
					}
				}
				// 실패 했을 경우는 이전팝업의 오른쪽으로 꺼지게 한다.
				else
				{
					if(Puzzle.UI.UiManager.Inst.popup_ != null)
					{
						Puzzle.UI.UiManager.Inst.popup_.ShiftAll(eDir.kLeft);
					}
				}
			}
				
			if(Puzzle.UI.UiManager.Inst.popup_ == null)
			{
				Puzzle.UI.UiManager.Inst.CreatePopupManager();
			}
			
			PopupObject popup				= Puzzle.UI.UiManager.Inst.popup_.Open (ePopup.kFBConnectResult);
			// A direct cast, so the popup object registered for this type must itself be a
			// ResultConnectFB.
			ResultConnectFB info			= (ResultConnectFB)popup;
			info.is_successful_				= is_successful;
		}
		
		private NguiButton btn_ok_;
		private bool is_successful_ = false;
		
		private void Start ()
		{
			res_ = LoadInstantiateAndSettingDepthWithTitle (is_successful_ ? eLoadingScript.eFBConnectResultSuccessTitle : eLoadingScript.eFBConnectResultFailTitle);

			ScriptManager.Inst.WriteTextWithScriptID(res_.GetChild (PrefabInfo.GetValue("label_contents")), is_successful_ ? eLoadingScript.eFBConnectResultSuccessContents : eLoadingScript.eFBConnectResultFailContents);	
			
			btn_ok_ = new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_ok")), ePopupScript.kOkay, gameObject, "OnBtnMsgOK");
			InitPosAndLayer (0.0f);

			In (0.0f);
		}
		
		public void OnBtnMsgOK ()
		{
			SoundManager.Inst.Play (eSndEfm.kClosePopup);

			if (is_successful_ == true) 
			{
				UiManager.Inst.popup_.CloseAll();

				// In the loading scene the title screen continues the connection; elsewhere the
				// login is sent with the current FB user id.
				if (GameManager.Scene == GameManager.eScene.kLoading) 
				{
					NewTitle.Self.OnConnectFB();
				}
				else
				{
					NewNetManager.Self.LoginFB(FB.UserId, null, true);
				}
			} 
			else 
			{
				PopupManager.Close(this);

				if (GameManager.Scene != GameManager.eScene.kLoading) 
				{
					UiManager.Inst.popup_.ShiftAll(eDir.kRight);
				}
			}
		}
	}
}
