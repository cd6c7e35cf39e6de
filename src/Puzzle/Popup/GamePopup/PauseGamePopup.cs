/*
 * Pause menu for a match-three stage. One button resumes by clearing the stage's Pause flag; the
 * other two close the option and item popups, log the result and fade back to the world map, the
 * retry path also asking for the stage info popup. _is_quit lets only the first button press act.
 */
#region

using System;
using Common;
using UnityEngine;
using Puzzle.Language;
using NGUI_Extend;

#endregion

namespace Puzzle.Popup.GamePopup {
	public class PauseGamePopup : PopupObject {
		private bool _is_quit;

		//------------------------------------------------------------
		private void Start() {
			// Reset on each Start so the new popup accepts exactly one press.
			_is_quit          = false;
			res_              = LoadInstantiateAndSettingDepthWithTitle(ePopupScript.kPauseGameTitle);

			// btn_quit is wired to OnBtnMsgClose, btn_retry to OnBtnMsgRetry and btn_continue to
			// OnBtnMsgQuit, each by method name.
			new NguiButton (this.res_.transform.Find("btn_quit").gameObject, this.gameObject, "OnBtnMsgClose" );
			new NguiButton (this.res_.transform.Find("btn_retry").gameObject, ePopupScript.kPauseGameQuitMsg, this.gameObject, "OnBtnMsgRetry" );
			new NguiButton (this.res_.transform.Find("btn_continue").gameObject, ePopupScript.kPauseGameRetryMsg, this.gameObject, "OnBtnMsgQuit" );
			GO.SetFamilyAndNormalize(PopupManager.Obj, res_);
			InitPosAndLayer(0f);
			In(0f);
		}

		public void OnBtnMsgClose() {
			if(_is_quit)
				return;
			_is_quit = true;
			PopupManager.Close (this);
			// Play resumes only after the popup is closed.
			NewMatch3Stage.Self.Pause = false;
		}


		//------------------------------------------------------------
		private void OnBtnMsgQuit() {
			if(_is_quit)
				return;
			_is_quit = true;
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			PopupManager.Close (this);
			QuitGame(false);
		}
		
		//------------------------------------------------------------
		private void OnBtnMsgRetry() {
			if(_is_quit)
				return;
			_is_quit = true;
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			PopupManager.Close (this);
			QuitGame(true);
		}

		/// <summary>
		/// retry decides whether the world map reopens the stage info popup; is_open_stage_retry_
		/// is set on both paths.
		/// </summary>
		private void QuitGame(bool retry) {	
			// These steps are handed to the fade instead of running now; the calls after
			// StartFadeInOut run right away.
			Action action = () => {
				PopupManager.Close(this);
				GameManager.Inst.is_open_stage_info_popup_ = retry;
				GameManager.Inst.is_open_stage_retry_ = true;
				GameManager.Inst.ReturnWorldMapFromMatch3();
			};
			Puzzle.UI.SceneFadeInOut.StartFadeInOut(action);
			NewMatch3UI.Self.CloseGameOption();
			NewMatch3UI.Self.CloseItemPopup();
			NewNetManager.Self.LoadAssetState(null);
			// Logs the stage with the current total score, star count and turn, passing retry
			// through.
			NewMatch3Stage.Self.PlayLogger.UpdateResult(false, NewScoreManager.score_total_, NewScoreManager.star_count_, NewMatch3Stage.Self.Turn, true, retry);
		}
	}
}
