/*
 * Asks the player to rate the game, with a close button and a rating button. On rating, it shows a
 * wait popup while it checks the internet connection. With a connection it closes every popup and
 * opens the store page. Without one it shows the bad-connection popup. Closing removes this popup
 * first and then shifts the remaining popups right.
 */
using Puzzle.Language;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
    public class RatingPopup : PopupObjectWithPrefabData
    {
        private NGUI_Extend.NguiButton btn_close_;
        private NGUI_Extend.NguiButton btn_rating_;

        private void Start()
        {
            this.res_ = this.LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kRatingTitle);
            // The instance is re-parented and normalized under PopupManager.Obj after loading,
            // before its children are read.
            Common.GO.SetFamilyAndNormalize(PopupManager.Obj, res_);
            ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(this.res_, this.PrefabInfo.GetValue("label_contents")),
                                                     ePopupScript.kRatingContents);

            // This overload gets no script ID, so the close button's label text is not set here.
            this.btn_close_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(this.res_, this.PrefabInfo.GetValue("btn_close")),
                                                         this.gameObject,
                                                         "OnBtnMsgClose");

            this.btn_rating_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(this.res_, this.PrefabInfo.GetValue("btn_rating")),
                                                          ePopupScript.kRatingButton,
                                                          this.gameObject,
                                                          "OnBtnMsgRating");

            // Puts the root on PopupLayer at y = 0 before the slide-in starts, so the tween runs
            // along that height.
            this.InitPosAndLayer(0f);
            this.In(0f);
        }

        private void OnBtnMsgClose()
        {
            SoundManager.Inst.Play(eSndEfm.kClosePopup);

            PopupManager.Close(this);
            // The close happens before the shift. ShiftAll therefore runs while this popup is
            // being released.
            PopupManager.Instance.ShiftAll(MatchThree.eDir.kRight);
        }

        private void OnBtnMsgRating()
        {
            SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

            // The wait popup stays up until the connection callback closes it, on both the success
            // and the failure path.
            WaitResponsePopup.Open(0f);
            NewNetManager.Self.InternetConnection(connect =>
                                                  {
                                                      WaitResponsePopup.Close();

                                                      // All popups, including this one, are closed before
                                                      // the external store page opens.
                                                      if (connect == true)
                                                      {
                                                          UiManager.Inst.popup_.CloseAll();
                                                          Application.OpenURL("market://details?id=com.eldaza.puzzleheroes");
                                                      }
                                                      else
                                                      {
                                                          InternetBadConnectionPopup.Open(null, true);
                                                      }
                                                  });
        }
    }
}
