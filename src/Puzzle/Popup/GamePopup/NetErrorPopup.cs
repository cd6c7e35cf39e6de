/*
 * Shows a server-error popup whose two buttons both release the current game and load the "game"
 * scene again. Start builds the view from the popup prefab, finding child objects by names read
 * from the prefab's PrefabModel, then puts ment_ into the error-code label. Out, Release and each
 * Update call all keep the popup background visible.
 */
using UnityEngine;
using Puzzle;
using GOTracker;
using NGUI_Extend;
using Puzzle.Global;
namespace Puzzle.Popup.GamePopup
{
public class NetErrorPopup : PopupObject
{
	NguiButton	btn_close_;//클로즈 버튼
	NguiButton	btn_ok_;//확인버튼
	UILabel		label_msg_;//상태 메세지
	PrefabModel	prefab_info_;
	public NetErrorPopup ()
	{
	}
	public static void	Open( string msg )
	{
		// All open popups are closed first, but only when one is active.
		if( PopupManager.Instance.IsActivatePopup() == true )
			PopupManager.Instance.CloseAll();
	}
	void	Start()
	{
		res_ = LoadInstantiateAndSettingDepthWithTitle( Language.eNotiScript.kServerErrTitle );
		prefab_info_ = PrefabModel.LoadForFile( PopupObject.GetPopupPrefabFileName( ePopup.kNetError ) );
		NguiExtendUtils.ChangeUIDepth( res_, depth_ );
		// Child object names come from the prefab info, not from fixed strings.
		btn_close_ = new NguiButton(Common.GO.GetChild(res_,prefab_info_.GetValue("btn_quit")),gameObject,"OnBtnMsgClose");
		btn_ok_ = new NguiButton(Common.GO.GetChild(res_,prefab_info_.GetValue("btn_refresh")),700010,gameObject,"OnBtnMsgRefresh");
		Language.ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_,prefab_info_.GetValue("label_msg")), 700009);
		GameObject obj = Common.GO.GetChild(res_,prefab_info_.GetValue("label_msg_error_code"));
		label_msg_ =  obj.GetComponent<UILabel>();
		Debug.LogWarning(string.Empty+ment_+"\n");
		label_msg_.text = ment_;
		Debug.LogWarning(string.Empty+label_msg_.text+"\n");
		PopupManager.Instance.SetVisiblePopupBG(true);
	}
	public override void Out ()
	{
		PopupManager.Instance.SetVisiblePopupBG(true);
	}
	public override void Release ()
	{
		PopupManager.Instance.SetVisiblePopupBG(true);
	}
	void	Update()
	{
		PopupManager.Instance.SetVisiblePopupBG(true);
	}
	/// <summary>
	/// The close and OK handlers have the same outcome: both call Refresh.
	/// </summary>
	void	OnBtnMsgClose()
	{
		Refresh();
	}
	void	OnBtnMsgRefresh()
	{
		Refresh();
	}
	void	Refresh()
	{
		// The game instance is released before the scene loads.
		GameManager.Inst.ReleaseGameInstance();
		Application.LoadLevel ("game");
	}
}
}
