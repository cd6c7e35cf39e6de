/*
 * Offers five support categories, each of which opens a mail draft once connectivity is confirmed.
 * The static Open goes through UiManager and then sets the popup's local z to -10. Start loads the
 * prefab, labels the cancel button and the five category buttons, and binds each one to a handler
 * whose name is built from its index. Closing plays a sound and shifts every popup back right,
 * reversing the left shift the settings popup makes before opening this one.
 */
using UnityEngine;
using NGUI_Extend;

namespace Puzzle.Popup
{
    namespace GamePopup
    {
        class SupportPopup : PopupObject
        {
            private NguiButton[] btns_;
            private NguiButton btn_close_;
            public static void Open(bool retry)
            {
                Transform tr = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kSupport).transform;
                Vector3 pos = tr.localPosition;
                pos.z = -10.0f;
                tr.localPosition = pos;
            }

            private void Start()
            {
                res_ = LoadInstantiateAndSettingDepthWithTitle(Language.ePopupScript.kSupport);
     

                btn_close_ = new NguiButton(Common.GO.GetChild(res_, "btn_quit"), Language.ePopupScript.kCancle, gameObject, "OnBtnMsgClose");
                Language.ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "Label_1"), (int)Language.eNewGameScript.kSupport);
                // Button i uses child btn_mint(i+1), script id kSupport1+i and handler OnBtnMsg
                // plus i; for example, i=2 binds btn_mint3 to OnBtnMsg2, so the handler names
                // below must stay in step.
                btns_ = new NguiButton[5];
                for (int i = 0; i < 5; ++i)
                {
                    btns_[i] = new NguiButton(Common.GO.GetChild(res_, "btn_mint" + (1 + i)),
                        (Language.eGameScript)(Language.eNewGameScript.kSupport1 + i), gameObject, "OnBtnMsg" + i);
                }
                
                // Parents the prefab under the popup root before positioning and In.
                Common.GO.SetFamilyAndNormalize(PopupManager.Obj, res_);
                InitPosAndLayer();
                In();
            }

            /// <summary>
            /// Plays the close sound, closes this popup and shifts the remaining popups right.
            /// </summary>
            private void OnBtnMsgClose()
            {
				Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClosePopup);

				PopupManager.Close(this);
				PopupManager.Instance.ShiftAll (MatchThree.eDir.kRight);
            }

            /// <summary>
            /// Every category handler follows the same flow: click sound, wait popup, connectivity
            /// check. Online sends mail with the category name ("Billing" here) and closes; offline
            /// shows the bad-connection popup and leaves this one open.
            /// </summary>
            private void OnBtnMsg0()
            {
				Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);

                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                        {
                            MailManager.SendMail("Billing");
                            OnBtnMsgClose();
                        }
                        else
                            InternetBadConnectionPopup.Open(null, true);
                    });

            }

            /// <summary>
            /// Same flow, with category "Game Play".
            /// </summary>
            private void OnBtnMsg1()
            {
				Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);
                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                        {
                            MailManager.SendMail("Game Play");
                            OnBtnMsgClose();
                        }
                        else
                            InternetBadConnectionPopup.Open(null, true);
                    });
            }

            /// <summary>
            /// Same flow, with category "Account".
            /// </summary>
            private void OnBtnMsg2()
            {
				Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);
				WaitResponsePopup.Open();
				NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                        {
                            MailManager.SendMail("Account");
                            OnBtnMsgClose();
                        }
                        else
                            InternetBadConnectionPopup.Open(null, true);
                });
            }

            /// <summary>
            /// Same flow, with category "Suggest".
            /// </summary>
            private void OnBtnMsg3()
            {
				Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);
                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                        {
                            MailManager.SendMail("Suggest");
                            OnBtnMsgClose();
                        }
                        else
                            InternetBadConnectionPopup.Open(null, true);
                });
            }

            /// <summary>
            /// Same flow, with category "Etc".
            /// </summary>
            private void OnBtnMsg4()
            {
				Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);
                WaitResponsePopup.Open();
                NewNetManager.Self.InternetConnection((connect) =>
                    {
                        WaitResponsePopup.Close();
                        if (connect)
                        {
                            MailManager.SendMail("Etc");
                            OnBtnMsgClose();
                        }
                        else
                            InternetBadConnectionPopup.Open(null, true);
                });
            }
        }
    }

}
