/*
 * Notice popup that shows a title and a body text with a close button and a toggle. Open creates
 * the popup through the popup manager and stores the two strings on its component. Start, which
 * Unity runs later, loads the prefab and writes those strings into its labels, so they must be set
 * before the popup's first frame.
 */
using NGUI_Extend;
using Puzzle.Language;
using UnityEngine;

namespace Puzzle.Popup.GamePopup {
	internal class NewNotice : PopupObject {

		private string mTitle;
		private string mContents;
		
		private NguiButton btn_close_;
		private UIToggle mDontShowInADay;

		public static void Open(string title, string contents) {
			var popup = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kNotice, eSndEfm.kNone);
			var component = popup.gameObject.GetComponent<NewNotice>();
			component.mTitle = title;
			component.mContents = contents;
			SoundManager.Inst.Play (eSndEfm.kOpenPopup);
		}
		
		// Use this for initialization
		void Start () {
			res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, GetPopupPrefabPath(type_), out Common.Res.result_);
			
			btn_close_ = new NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");
			ScriptManager.Inst.WriteTextWithScriptID (res_.transform.FindChild ("btn_unshow/Label").gameObject, 700112);
			ScriptManager.Inst.WriteText (res_.transform.FindChild ("6_title").gameObject, mTitle);
			ScriptManager.Inst.WriteText (res_.transform.FindChild("content_text/3_content_bg/Scroll View/label").gameObject, mContents);
			mDontShowInADay = res_.transform.FindChild ("btn_unshow").gameObject.GetComponent<UIToggle>();
			
			InitPosAndLayer(0);
			In(0);
		}
		
		// 닫기 버튼
		void OnBtnMsgClose() {
			PopupManager.Close(this);
		}
	}
}
