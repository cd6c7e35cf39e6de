/*
 * Shows the episode-clear popup for two seconds, then routes the player onward. Create
 * instantiates the prefab and stores the two flags; Start plays the clear sound and starts Close.
 * Close copies the flags onto GameManager and destroys the popup. It then opens the beat-boss
 * popup when Facebook reports a login, and otherwise clears the stage with the current index,
 * total score and star count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Puzzle;

namespace MatchThree
{
	
	internal class EpisodeClear : MonoBehaviour
	{

		#region Variables

		private int particle_count_ = 0;
		private List<GameObject> eff_group_ = new List<GameObject> ();
		private float delay_time_ = 0.5f;

		private bool is_pop_;
		private bool is_retry_;

		#endregion

		public static EpisodeClear Create (bool is_pop, bool is_retry)		
		{
			GameObject prefab = Instantiate (Resources.Load ("UI/prefab_UI/popup_episodeclear")) as GameObject;
			EpisodeClear info = prefab.AddComponent<EpisodeClear> ();
			info.is_pop_ = is_pop;
			info.is_retry_ = is_retry;
			return info;
		}

		private void Start ()
		{
			// 사운드 추가
			Puzzle.SoundManager.Inst.Play (eSndEfm.kEpisodeClear);

			StartCoroutine ("Close", 2.0f);
		}

		private IEnumerator Close (float delay_time)
		{				
			yield return new WaitForSeconds (delay_time);
		
			// 게임매니저 파라미터 정의
			GameManager.Inst.is_open_stage_info_popup_ = is_pop_;
			GameManager.Inst.is_open_stage_retry_ = is_retry_;
			Release ();

			if (FB.IsLoggedIn) 
			{
				Puzzle.UI.UiManager.Inst.popup_.Open (Puzzle.Popup.ePopup.kBeatBoss);			
			}
			else		
			{
				GameManager.Inst.ClearStageAndReturnToWorldMap (NewMatch3Manager.Self.StageIndex, NewScoreManager.score_total_, NewScoreManager.star_count_);		
			}
		}

	

		public void Release ()
		{		
			DestroyImmediate (gameObject);
		}	
	}
	
}
