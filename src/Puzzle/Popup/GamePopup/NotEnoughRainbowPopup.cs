/*
 * Popup for running short of rainbow: it loads a titled prefab and offers a close button and a
 * recharge button that swaps this popup for the rainbow recharge popup.
 */
#region

using Common;
using UnityEngine;
using Puzzle.UI;
using Puzzle.Popup;
using Puzzle.Language;
using NGUI_Extend;
using ePopup = Puzzle.Popup.ePopup;

#endregion

namespace Puzzle.Popup.GamePopup {
	//============================================================
	// OK / Cancel
	//============================================================
	public class NotEnoughRainbowPopup : PopupObject {
		private NguiButton btn_close_;
		private NguiButton btn_buy_crystal_;

		//------------------------------------------------------------
		public NotEnoughRainbowPopup() {
		}

		//------------------------------------------------------------
		private void Start() {
			// One call loads the prefab, applies depth and sets the out-of-rainbow title.
			res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kOutOfRainbowTitle);
			btn_close_            = new NguiButton(GO.GetChild(res_, "btn_close"), gameObject, "OnBtnMsgClose");
			// The recharge button is held in btn_buy_crystal_ and reaches OnBtnMsgRecharge by
			// name, so that string must match the method name.
			btn_buy_crystal_   = new NguiButton(GO.GetChild(res_, "btn_recharge"), gameObject, "OnBtnMsgRecharge");
			InitPosAndLayer(0f);
		}

		//------------------------------------------------------------
		private void OnBtnMsgClose() {
			SoundManager.Inst.Play(eSndEfm.kClosePopup);
			PopupManager.Close(this);
		}
		//------------------------------------------------------------
		private void OnBtnMsgRecharge() {
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			// This popup closes before the recharge popup is opened.
			PopupManager.Close (this);
			UiManager.Inst.popup_.Open(ePopup.kRechargeRainbow);
		}
	}
}
