/*
 * A popup with only a title and a close button. The static Open refuses and logs when any other
 * popup is already active, so Open never stacks this one over another.
 */
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.UI;
using NGUI_Extend;
using UnityEngine;

namespace Puzzle.Popup
{
    namespace GamePopup
    {
        public class UnderConstructionAllClearPopup : PopupObjectWithPrefabData
        {
            private NguiButton btn_close_;
            void Start()
            {
                res_ = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kUnderConstructionTitle);
                btn_close_ = new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_quit")), gameObject, "OnBtnMsgClose");
            }
            /// <summary>
            /// Plays the close sound and hands this popup to PopupManager.Close.
            /// </summary>
            private void OnBtnMsgClose()
            {
                SoundManager.Inst.Play(eSndEfm.kClosePopup);
                PopupManager.Close(this);
            }

            public static void Open()
            {
                if(PopupManager.Instance.IsActivatePopup())
                {
                    Debug.Log("can not UnderConstructionAllClearPopup. already another popup active");
                    return;
                }
                PopupObject popup = UiManager.Inst.popup_.Open(ePopup.kUnderConstructionAllClear);
            }
        }

    }
}
