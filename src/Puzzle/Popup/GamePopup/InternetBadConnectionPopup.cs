/*
 * A network error popup that also serves as the maintenance notice. Open can close every popup
 * first, then opens this one, stores the callback and counts opens. Start picks the inspect prefab
 * while the server is under inspection and the error prefab otherwise, and draws either one above
 * other panels. Both buttons lead to Retry, which closes the popup and then runs the callback or
 * restores a remaining popup.
 */
using UnityEngine;
using System;
using Puzzle;
using NGUI_Extend;
using Puzzle.Language;

namespace Puzzle.Popup.GamePopup
{
public class InternetBadConnectionPopup : PopupObject
{

	private NguiButton btn_close_;
	
	private NguiButton btn_ok_;
	
	private GOTracker.PrefabModel prefab_info_;

	private Action callback_;
	
	private bool mCloseAll;
	
	// !エラー画面が連続で出て居ないかカウントする場合
	public static int mShowCount = 0;

	public static void Open(Action callback = null,bool isCloseAll = true )
	{
		
		if (isCloseAll)
			PopupManager.Instance.CloseAll();
		InternetBadConnectionPopup res = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kInternetBadConnection) as InternetBadConnectionPopup;	
		res.callback_ = callback;
		res.mCloseAll = isCloseAll;
		NewNetManager.Self.ResetLoginWaitTime();

		// !エラー画面が連続で出て居ないかカウントする場合
		mShowCount++;
		// On the fourth open, the count goes back to 0 and the user is logged out.
		if (mShowCount >= 4) {
			mShowCount = 0;
			NewNetManager.Self.Logout();
		}
	}

	private void Start()
	{
		// Under inspection, the inspect prefab is loaded instead, and its only button also goes
		// through OnBtnMsgClose to Retry.
		if (NewNetManager.Self.IsInspect) {
			WaitResponsePopup.Close();
			res_ = LoadInstantiateAndSettingDepth( ePopup.kInspect );
			
			UIPanel panel = res_.GetComponent<UIPanel>();
			panel.sortingLayerName = "+5";
			// Sorting layer "+5" and order 10000 keep the popup drawn above other panels.
			panel.sortingOrder = 10000;

			PopupManager.Instance.SetVisiblePopupBG( true );
			// 各機能セットアップ
			new NguiButton(Common.GO.GetChild(res_, "btn_mint"), 200046, gameObject, "OnBtnMsgClose" );
			ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "Label"), Language.eLoadingScript.eInspectContents);
			var time = Common.GO.GetChild(res_, "time").GetComponent<UILabel>();
			if (NewNetManager.Self.InspectTime > 300) {
				time.text = NewNetManager.Self.InspectTime/60 + " min. left";
			} else {
				time.text = "5 min. left";
			}
		} else {
			res_ = LoadInstantiateAndSettingDepth();

			prefab_info_ = GOTracker.PrefabModel.LoadForFile(PopupObject.GetPopupPrefabFileName(ePopup.kInternetBadConnection));
			
			UIPanel panel = res_.GetComponent<UIPanel>();
			panel.sortingLayerName = "+5";
			panel.sortingOrder = 10000;

			btn_close_ = new NguiButton(Common.GO.GetChild(res_, prefab_info_.GetValue("btn_quit")), gameObject, "OnBtnMsgClose");
			btn_ok_ = new NguiButton(Common.GO.GetChild(res_, prefab_info_.GetValue("btn_retry")), 200046, gameObject, "OnBtnMsgRetry");
		
			ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("6_title").gameObject, Language.eNotiScript.kNetworkErr);	
			ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("label1").gameObject, Language.eNotiScript.kNetworkErrContents);	

			// ガチャ中など履歴を閉じられない時はdepthを下げる
			UIPanel p = res_.GetComponent<UIPanel>();
			// While the heroes popup is open, the panel depth drops to 1; otherwise the prefab
			// depth stays.
			p.depth = PopupManager.Instance.IsOpen(ePopup.kHeroes) ? 1 : p.depth;
		}
		In();
	}
	
	private void OnBtnMsgClose()
	{
		Retry();
	}
	
	private void OnBtnMsgRetry()
	{
		Retry();
	}

	private void Retry()
	{
		PopupManager.Close(this);

		// If the match-3 clear result is open, Retry only closes this popup and runs no callback.
		if (PopupManager.Instance.IsOpen(ePopup.kResultMatch3Clear))
			return;

		if (callback_ != null)
			callback_();
		else
		{
			bool visible_popup = false;
			// With no callback, the stack is searched from its last entry backwards for the first
			// popup of another type, which is shifted back to its zero position. If there is none,
			// all popups are closed.
			for (int i = PopupManager.Instance.PopupStack.Count - 1; i >= 0; i--)
				if(PopupManager.Instance.PopupStack[i].type_ != ePopup.kInternetBadConnection)
				{
					PopupManager.Instance.PopupStack[i].ShiftZero();
					visible_popup = true;
					break;
				}

			if (visible_popup == false)
				PopupManager.Instance.CloseAll();
		}

	}
}
}
