/*
 * Shows a notice popup saying the rainbow count is full, with a single OK button. Start loads the
 * prefab with its title, fills the body label and wires the button, then slides the popup in.
 * Pressing OK plays the close sound, shifts the other popups right and closes this one through
 * PopupManager.
 */
using NGUI_Extend;
using UnityEngine;
using Puzzle.UI;
using Puzzle.Language;

namespace Puzzle.Popup.GamePopup
{
    public class FullRainbow : PopupObjectWithPrefabData
    {
        private NguiButton btn_ok_;

        private void Start()
        {
            this.res_ = this.LoadInstantiateAndSettingDepthWithTitle(eNotiScript.RainbowIsFullTitle);

            // The child's name is not fixed in code. It is looked up in the prefab data loaded by
            // Create, under the key "label_contents".
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, this.PrefabInfo.GetValue("label_contents")),
                                                     eNotiScript.RainbowIsFullContents);

            // The button sends the "OnBtnMsgOK" message to this GameObject, so the handler must
            // stay public and keep that exact name.
            this.btn_ok_ = new NguiButton(Common.GO.GetChild(res_, this.PrefabInfo.GetValue("bt_ok")),
                                          ePopupScript.kOkay,
                                          this.gameObject,
                                          "OnBtnMsgOK");

            this.In();
        }

        public void OnBtnMsgOK()
        {
            SoundManager.Inst.Play(eSndEfm.kClosePopup);

            UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
            PopupManager.Close(this);
        }
    }
}
