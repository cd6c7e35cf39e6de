/*
 * Shows the result popup for a failed match-three stage and sends the player back to the world
 * map. The static Open closes any open popups, opens the fail popup, reuses or adds this
 * component, and stores the episode and stage numbers for Start. Start then builds the shared
 * stage layout through NewStagePopup.Init and wires the retry and quit buttons. Both buttons lead
 * to DecreaseRainbowAndGoToWorldMap. Only the retry flag differs, and the world map reads it to
 * decide whether to reopen the stage info popup.
 */
using Puzzle.UI;
using System;
using System.Collections.Generic;

namespace Puzzle.Popup.GamePopup
{
	public class NewStageFailPopup : NewStagePopup 
	{
	    NGUI_Extend.NguiButton	btn_quit_	;
	    /// <summary>
	    /// Written by Open and read in Start, which Unity runs after Open has returned.
	    /// </summary>
	    int						mEpNo		;
		int						mStageNo	;		

		//----------------------------------------

		public static void Open(int ep_no, int stage_no)
		{
            // Any open popup is closed first, so the fail popup never stacks on top of another.
            if( PopupManager.Instance.IsActivatePopup() ){
                PopupManager.Instance.CloseAll();
            }
            // The popup object may already carry this component, so it is reused when present and
            // added only when missing.
            PopupObject _popup = UiManager.Inst.popup_.Open(ePopup.kResultMatch3Fail);
            NewStageFailPopup popup = _popup.gameObject.GetComponent<NewStageFailPopup>();
            if( popup == null ){ popup = _popup.gameObject.AddComponent<NewStageFailPopup>(); }

            popup.mEpNo = ep_no;
            popup.mStageNo = stage_no;

            // Fades the music out over 0.5 before the fail sound so the two do not overlap.
            SoundManager.Inst.FadeAudio(eFade.Out, 0.5f);
            SoundManager.Inst.Play(eSndEfm.kGameResultFail);

			// Flat stage number with 25 stages per episode. For example, episode 2 stage 3 gives
			// 25 * 1 + 3 = 28.
			int ep_stage = 25 * (ep_no - 1) + stage_no;
            UniversalAnalytics.LogScreenView(ep_stage + " 스테이지 실패 팝업");
			UniversalAnalytics.LogEvent("레인보우 소진", ep_stage + "스테이지 소진", 1);
		}


		void Awake()
		{
		}


		void Start()
		{
			// Init instantiates res_, so it must run before the FindChild lookups below.
			base.Init(mEpNo, mStageNo);

            new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_retry").gameObject, 400035, gameObject, "OnBtnMsgRetry");
            new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_quit").gameObject, 400046, gameObject, "OnBtnMsgQuit");

			EnabledAllButton(true);
			In(0f);
		}

        /// <summary>
        /// Hides the random-entry indicator. Every owned hero is shown with sprite "3" and its
        /// level icons. A hero the player does not own gets the "x" sprite, but its slot is then
        /// deactivated, so only owned heroes stay visible.
        /// </summary>
        protected override void SetEntries(bool isRandom, List<Global.eHeroType> entries)
        {
            res_.transform.FindChild("content2_entries/random").gameObject.SetActive(false);

            string[] tags = MatchThree.Heroes.HeroColor.GetTags();

            for (int i = 0; i < tags.Length; ++i)
            {
                Global.eHeroType heroType = MatchThree.Heroes.HeroColor.ToHeroType(tags[i]);
                
                UnityEngine.GameObject hero = res_.transform.FindChild("content2_entries/heroes/" + tags[i]).gameObject;

                bool isContain = NewHeroes.IsContainHero(heroType);
                SetHeroSprite(hero, heroType, (isContain ? "3" : "x"));

                {
                    int equipClass = Model.EquipmentStats.GetEquipClassForStarCount(heroType, (int)NewUserData.GetStarCountForHeroLv());
                    HeroesPopup.SetLevelIcon(res_.transform.FindChild("content2_entries/heroes/" + tags[i] + "/level").GetComponentsInChildren<UnityEngine.Transform>(), equipClass);
                }

                hero.transform.FindChild("select").gameObject.SetActive(false);
                hero.transform.FindChild("deselect").gameObject.SetActive(false);
                hero.SetActive(isContain);
            }
        }
        
        void OnBtnMsgQuit()
        {
            // Buttons are disabled first so a second tap cannot start the fade and the result
            // logging twice.
            EnabledAllButton(false);
            SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

            DecreaseRainbowAndGoToWorldMap(false);
        }

        void OnBtnMsgRetry()
        {
            EnabledAllButton(false);
            SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

            DecreaseRainbowAndGoToWorldMap(true);
        }

        /// <summary>
        /// The world-map return is handed to the fade as its callback. The failed result is logged
        /// with the current total score, stars and turn as soon as the fade has been started.
        /// </summary>
        public void DecreaseRainbowAndGoToWorldMap(bool retry)
        {
            Action callback = () =>
            {
                CloseWithLeaderBoard();

                // With retry the world map reopens the stage info popup. With quit it does not,
                // while is_open_stage_retry_ is set in both cases.
                GameManager.Inst.is_open_stage_info_popup_ = retry;
                GameManager.Inst.is_open_stage_retry_ = true;
                GameManager.Inst.ReturnWorldMapFromMatch3();
            };

            SceneFadeInOut.StartFadeInOut(callback);

            NewMatch3Stage.Self.PlayLogger.UpdateResult(false, NewScoreManager.score_total_, NewScoreManager.star_count_, NewMatch3Stage.Self.Turn, false, false);
        }
        public override void Release()
        {

            base.Release();
        }
    }
}
