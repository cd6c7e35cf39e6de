/*
 * Shows a prompt to link the account through FB and, on confirm, checks the internet connection
 * before starting the FB login from the world map. Open stores the open callback after the popup
 * is created. Start, which Unity runs on a later frame, then builds the labels and buttons and
 * hands that callback to the entry animation, so it fires once the popup has come in.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle.Social;
using Puzzle.Language;
using Puzzle.UI;
using Common;
using MatchThree;

namespace Puzzle.Popup.GamePopup
{
	public class ConnectFB: PopupObjectWithPrefabData
	{
		private NguiButton btn_close_;
		private NguiButton btn_connect_;
		private System.Action mOpenCallback;	// 연동 팝업이 열린 뒤 호출
		
		public static void Open(System.Action openCallback)
		{
			PopupObject popup = UiManager.Inst.popup_.Open (ePopup.kConnectFB);
			ConnectFB info = popup.gameObject.GetComponent<ConnectFB> ();
			info.mOpenCallback = openCallback;
		}
		
		private void Start ()
		{
			res_ = LoadInstantiateAndSettingDepthWithTitle (eSocialScript.kConnectAccountTitle);		
			
			ScriptManager.Inst.WriteTextWithScriptID(res_.GetChild (PrefabInfo.GetValue("label_contents")), eSocialScript.kConnectAccountContents);
			
			btn_close_ = new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_close")), gameObject, "OnBtnMsgClose");
			btn_connect_ = new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_connect")), 200056, gameObject, "OnBtnMsgConnectFB");
			InitPosAndLayer (0.0f);

			In(() =>
			   {
					if(mOpenCallback != null)
					{
						mOpenCallback();
					}
				},
			   0.0f);
		}
		
		public void OnBtnMsgClose ()
		{
			SoundManager.Inst.Play (eSndEfm.kClosePopup);
			PopupManager.Close (this);
			UiManager.Inst.popup_.ShiftAll (eDir.kRight);
		}
		
		private void OnBtnMsgConnectFB ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
			
			// Closing goes through OnBtnMsgClose, so the close sound and the right shift of the
			// other popups also happen here, before the network check.
			OnBtnMsgClose ();
			
			WaitResponsePopup.Open (0.0f);
				
			NewNetManager.Self.InternetConnection (delegate(bool connect) 
			{
				WaitResponsePopup.Close ();

				if(connect == true) 
				{
					// The flag is set just before the login starts, and only when the connection
					// check passes.
					GameManager.Inst.ShowNewAccountRewardPopup = true;

					//FB
					FBManager.Inst.LoginFBFromWorldMap ();
				} 
				else 
				{
					InternetBadConnectionPopup.Open (null, true);
				}
			});
		}	
	}
}
