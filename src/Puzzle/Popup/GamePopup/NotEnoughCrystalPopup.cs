/*
 * Popup for running short of crystals: it loads its prefab for its popup type under the popup root
 * and offers a close button and a button that swaps this popup for the crystal purchase popup,
 * each playing its own sound.
 */
#region

using Common;
using UnityEngine;
using Puzzle.UI;
using Puzzle.Popup;
using NGUI_Extend;
using ePopup = Puzzle.Popup.ePopup;

#endregion

namespace Puzzle.Popup.GamePopup {
//============================================================
// OK / Cancel
//============================================================
public class NotEnoughCrystalPopup : PopupObject {
	private NguiButton btn_close_;
	private NguiButton btn_buy_crystal_;

	//------------------------------------------------------------
	public NotEnoughCrystalPopup() {
	}

	//------------------------------------------------------------
	private void Start() {
		// res_, type_ and depth_ come from PopupObject; depth is applied to the new instance
		// before the buttons are wired.
		res_                  = Res.LoadInstantiateAndNormalize(PopupManager.Obj, GetPopupPrefabPath(type_), out Res.result_);
		res_.ChangeUIDepth(depth_);
		// Handlers are given as method-name strings with this gameObject, so renaming a handler
		// below means updating its string here.
		btn_close_            = new NguiButton(GO.GetChild(res_, "btn_close"), gameObject, "OnBtnMsgClose");
		btn_buy_crystal_   = new NguiButton(GO.GetChild(res_, "btn_buy_crystal"), gameObject, "OnBtnMsgBuyCrystal");
		InitPosAndLayer(0f);
	}

	//------------------------------------------------------------
	private void OnBtnMsgClose() {
		SoundManager.Inst.Play(eSndEfm.kClosePopup);
		PopupManager.Close(this);
	}
	//------------------------------------------------------------
	private void OnBtnMsgBuyCrystal() {
		SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
		// This popup closes before the purchase popup is opened.
		PopupManager.Close (this);
		UiManager.Inst.popup_.Open(ePopup.kBuyingCrystal);
	}
}
}
