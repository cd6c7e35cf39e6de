/*
 * Builds a popup with close, review, FB connect, FB like and collect buttons from the prefab for
 * its popup type. Only close does more than play a click: it plays the close sound and removes the
 * popup, while the other four handlers only play the click sound.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle.UI;
using Common;

namespace Puzzle.Popup.GamePopup
{
	public class FreeCrystalPopup : PopupObject
	{
		private NguiButton btn_close_;
		private NguiButton btn_review_;
		private NguiButton btn_facebook_connect_;
		private NguiButton btn_facebook_like_;
		private NguiButton btn_collect_;
		
		private void Start ()
		{
			// The prefab path comes from type_, and the loaded object is then given this popup's
			// depth so it draws at its place in the popup stack.
			res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, PopupObject.GetPopupPrefabPath(type_), out Common.Res.result_);
			
			NGUI_Extend.NguiExtendUtils.ChangeUIDepth (res_, depth_);
			
			btn_close_	 		= new NguiButton (res_.GetChild("btn_close"), gameObject, "OnBtnMsgClose");
			btn_review_ 		= new NguiButton (res_.GetChild("btn_review"), gameObject, "OnBtnMsgReview");
			btn_facebook_connect_ = new NguiButton (res_.GetChild("btn_facebook_connect"), gameObject, "OnBtnMsgFacebookConnect");		
			btn_facebook_like_	 = new NguiButton (res_.GetChild("btn_facebook_like"), gameObject, "OnBtnMsgFacebookLike");
			btn_collect_ 		= new NguiButton (res_.GetChild("btn_collect"), gameObject, "OnBtnMsgCollect");
			
			InitPosAndLayer (0.0f);
		}
		
		private void OnBtnMsgClose ()
		{
			SoundManager.Inst.Play (eSndEfm.kClosePopup);
			PopupManager.Close(this);	
		}
		
		private void OnBtnMsgReview ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
		}
		
		private void OnBtnMsgFacebookConnect ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
		}
		
		private void OnBtnMsgFacebookLike ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
		}
		
		private void OnBtnMsgCollect ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
		}
	}
}
