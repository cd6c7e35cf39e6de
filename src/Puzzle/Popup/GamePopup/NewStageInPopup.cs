/*
 * Runs the stage entry popup opened from the world map, together with the rainbow ball that flies
 * from the HUD counter to the play button. Open builds the popup, or refreshes an already loaded
 * one in place. Start loads the layout, and the SetEntries override shows the hero party, either
 * fixed or hidden behind a random reel. Play spends one rainbow, animates the ball, and after a
 * delay asks NewNetManager to start the match. Without a rainbow it shifts the popups left and
 * opens the recharge popup instead. The static Self is set in Start and cleared in Destroy, and
 * Reopen uses it to reopen the same stage.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.Language;
using Puzzle.Social;
using Puzzle.UI;
using MatchThree;
using MatchThree.Heroes;
using MatchThree.Monsters;

namespace Puzzle.Popup.GamePopup
{
    /// <summary>
    /// Self-moving ball that follows a cubic Bezier path from a start point to a target, then plays
    /// a hold animation and stays there until Release despawns it.
    /// </summary>
    public class Rainbow : MonoBehaviour
    {
        NewAnimator mAnimator;

        System.Action mCallback;

        /// <summary>
        /// The four Bezier control points, filled in by Create.
        /// </summary>
        Vector3[] mPath = new Vector3[4];

        float mTime;

        float mEndTime = 1.2f;

        bool mDoArrived;

        /// <summary>
        /// Every child is moved to PopupLayer, and its sprites get sorting layer "+5", one above
        /// the "+4" that NewStagePopup.Init gives the popup, so the ball draws over it. The two
        /// middle control points bend the path: one sits 0.15625 above the start and one sits
        /// 0.3125 right of the target.
        /// </summary>
        public static Rainbow Create(UnityEngine.GameObject parent, Vector3 pos, Vector3 targetPos)
        {
            UnityEngine.GameObject go = Spawner.Spawn("UI/prefab_parts/obj_rainbow", parent);
            UnityEngine.Transform[] trans = go.GetComponentsInChildren<UnityEngine.Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                trans[i].gameObject.layer = LayerMask.NameToLayer("PopupLayer");
            }

            if (go != null)
            {
                UnityEngine.SpriteRenderer[] spriteRenderers = go.GetComponentsInChildren<UnityEngine.SpriteRenderer>();
                for (int i = 0; i < spriteRenderers.Length; ++i)
                {
                    spriteRenderers[i].sortingLayerName = "+5";
                }

                Rainbow comp = go.GetComponent<Rainbow>();
                if (comp == null) comp = go.AddComponent<Rainbow>();

                comp.mAnimator = NewAnimator.Get(go);
                comp.transform.position = pos;

                comp.mPath[0] = pos;
                comp.mPath[1] = new Vector3(pos.x, pos.y + 0.15625f);
                comp.mPath[2] = new Vector3(targetPos.x + 0.3125f, targetPos.y);
                comp.mPath[3] = new Vector3(targetPos.x, targetPos.y);

                comp.Init();

                return comp;
            }

            return null;
        }

        /// <summary>
        /// Resets the flight. mEndTime becomes 1.0, and Update advances time at 1.3x, so the ball
        /// arrives after about 1 / 1.3 = 0.77 s.
        /// </summary>
        public void Init()
        {
            mTime = 0.0f;
            mEndTime = 1.0f;
            mDoArrived = false;

            // Local z is forced to 0 so the ball stays in the popup's plane.
            Vector3 localPosition = transform.localPosition;
            localPosition.z = 0.0f;
            transform.localPosition = localPosition;
        }

        void Update()
        {
            if (mDoArrived == false)
            {
                // The eased progress t goes into the Bezier curve. Because world position is set
                // on each frame, local z is pinned back to 0 after every move.
                mTime += UnityEngine.Time.deltaTime * 1.3f;

                float t = Mathfx.Sinerp(0.0f, 1.0f, mTime / mEndTime);

                transform.position = Mathfx.CalculateBezier(t, mPath[0], mPath[1], mPath[2], mPath[3]);

                Vector3 localPosition = transform.localPosition;
                localPosition.z = 0.0f;
                transform.localPosition = localPosition;

                // mDoArrived stops further updates, so the arrival sound and the hold animation
                // fire once.
                if (mTime >= mEndTime)
                {
                    SoundManager.Inst.Play(eSndEfm.kRemoveRainbowInStartPop);
                    mDoArrived = true;
                    mAnimator.Play("rainbow_hold", false);
                }
            }
        }

        public void Release()
        {
            Spawner.Despawn(gameObject);
        }
    }
    public class NewStageInPopup : NewStagePopup 
	{
        /// <summary>
        /// Kept so the close and play buttons can be rebuilt when LoadStage runs again.
        /// </summary>
        NGUI_Extend.NguiButton mBtnClose;
        NGUI_Extend.NguiButton mBtnPlay;

        NewAnimator mRandomAnimator;

        Rainbow mRainbowBall;

        /// <summary>
        /// Set in Start and cleared in Destroy. Reopen uses it to find the stage to reopen.
        /// </summary>
        public static NewStageInPopup Self;

        int mEpNo;
        int mStageNo;

        List<eHeroType> mEntries = new List<eHeroType>();

        bool IsRandomEntry;

        /// <summary>
        /// Reset to false on each Open.
        /// </summary>
        public static bool mBeforeOtherPopOpen = false;


        //----------------------------------------

        public static bool wait_recharge_rainbow_ = false;
        public static void OpenWithCheckOtherPopup( int ep_no, int stage_no )
        {
            // No-op while the stage passing popup is open.
            if (StagePassingPopup.IsOpen) return;

            Open(ep_no, stage_no);
        }

        public static void Open(int ep_no, int stage_no)
		{
            // Flat stage number, 25 per episode. For example, episode 3 stage 1 gives 51.
            UniversalAnalytics.LogScreenView(25 * (ep_no - 1) + stage_no + " 스테이지 진입 팝업");

            NewWorldManager.Self.MyProfile.IsMyProfileMoving = false;
            mBeforeOtherPopOpen = false;

            // No entry popup is opened for the episode whose number equals EpisodeCount.
            if( ep_no == NewWorldManager.Self.EpisodeCount ) {
				return;
			}

			
            if( PopupManager.Instance.IsActivatePopup() ){ UnityEngine.Debug.Log("Can not open stage info popup. Already another popup active"); return; }

            PopupObject _popup = UiManager.Inst.popup_.Open(ePopup.kStageInfo);
            NewStageInPopup popup = _popup.gameObject.GetComponent<NewStageInPopup>();
            // A new component defers its loading to Start. A reused one that already has a layout
            // is refreshed here: it is placed at x = 1024, its leaderboard is opened, and it
            // slides in at height 80.
            if( popup == null ){
                popup = _popup.gameObject.AddComponent<NewStageInPopup>();
            }
            else if( popup.res_ != null )
            {
                popup.RefreshStage(ep_no, stage_no);
                popup.res_.transform.localPosition = new Vector3(1024.0f, 80.0f, 0.0f);
                popup.OpenLeaderBoard((25 * (ep_no - 1) + stage_no));
                popup.In(80.0f);
            }

            // Start reads these on a new component. The refresh branch above has already used the
            // arguments directly.
            popup.mEpNo = ep_no;
            popup.mStageNo = stage_no;
        }

        /// <summary>
        /// Clears the rainbow wait flag and reopens the last stage shown. Nothing happens if the
        /// popup has been destroyed and Self is null.
        /// </summary>
        public static void Reopen()
        {
            wait_recharge_rainbow_ = false;

            if( Self != null )
            {
                Open((short)Self.mEpNo, (short)Self.mStageNo);
            }
        }

		void Start()
		{
            // Self must be set before anything calls Reopen.
            Self = this;

			LoadStage(mEpNo, mStageNo);

			EnabledAllButton(true);

            OpenLeaderBoard((25 * (mEpNo - 1) + mStageNo));

			// Slides in at the height InitPosAndLayer gave the layout.
			In (res_.transform.localPosition.y);

            SetLeaderBoardPos();
        }
        private void RefreshStage(int ep_no, int stage_no)
        {
            // LoadStage loads a new layout, so the old one goes.
            GameObject.Destroy(res_);
            LoadStage(ep_no, stage_no);
        }
        /// <summary>
        /// Loads the stage's layout and wires its close and play buttons and its mission text.
        /// </summary>
        private void LoadStage(int ep_no, int stage_no)
        {
            // Init creates res_, so it has to come before the FindChild lookups that follow.
            Init(ep_no, stage_no);
            mBtnClose = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");
            mBtnPlay = new NGUI_Extend.NguiButton(res_.transform.FindChild("btn_play").gameObject, 100002, gameObject, "OnBtnMsgPlay");
            ScriptManager.Inst.WriteText(res_.transform.FindChild("4_content1_stroke/label_mission").gameObject, GameScript.GetGoalScript(StageModelData.goal_type_));
        }

        void Update()
        {
            SetLeaderBoardPos();
        }
        /// <summary>
        /// Keeps the leaderboard under the popup. It follows the popup's x, so it slides in and out
        /// with it, while y is pinned at -470. Update calls this on every frame.
        /// </summary>
        void SetLeaderBoardPos()
        {
            Vector3 lpos = res_.transform.localPosition + new Vector3(0.0f, -470.0f);
            lpos.y = -470.0f;
            NewLeaderBoard.Self.transform.localPosition = lpos;
        }

        /// <summary>
        /// Stores the random flag and the party for Play. In random mode every owned hero shows
        /// with sprite "1" and its level icons, unowned ones show "x", and the reel idles until
        /// Play reveals the picks. Otherwise the reel is hidden and the fixed party is revealed at
        /// once.
        /// </summary>
        protected override void SetEntries(bool isRandom, List<eHeroType> entries)
        {
            IsRandomEntry = isRandom;
            mEntries = entries;

            mRandomAnimator = NewAnimator.Get(res_.transform.FindChild("content2_entries/random").gameObject);

            ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("content2_entries/random/Label_1").gameObject, 400011);

            if( isRandom )
            {
                UnityEngine.Debug.Log("Stage in GetLastClearStage : " + NewUserData.GetLastClearStage().mStageNo + "\n");

                string[] tags = MatchThree.Heroes.HeroColor.GetTags();
                for( int i = 0; i < tags.Length; ++i )
				{
					eHeroType heroType = MatchThree.Heroes.HeroColor.ToHeroType(tags[i]);
					
                    UnityEngine.GameObject hero = res_.transform.FindChild("content2_entries/heroes/" + tags[i]).gameObject;

                    bool isContain = NewHeroes.IsContainHero(heroType);
                    SetHeroSprite(hero, heroType, (isContain ? "1" : "x"));

                    {
                        int equipClass = Model.EquipmentStats.GetEquipClassForStarCount(heroType, (int)NewUserData.GetStarCountForHeroLv());
                        UnityEngine.GameObject icon_parent = res_.transform.FindChild("content2_entries/heroes/" + tags[i] + "/level").gameObject;
                        icon_parent.SetActive(true);
                        HeroesPopup.SetLevelIcon(icon_parent.GetComponentsInChildren<UnityEngine.Transform>(), equipClass);
                    }

					hero.transform.FindChild("select").gameObject.SetActive(false);
					hero.transform.FindChild("deselect").gameObject.SetActive(false);
                    hero.transform.localScale = new Vector3(1.0f, 1.0f);
				}

                mRandomAnimator.Play("stage_randomselect_idle");
            }
            else
            {
                mRandomAnimator.gameObject.SetActive(false);

                StartCoroutine(SetEntries(entries, 0.0f));
            }
        }

        /// <summary>
        /// Starts the reel animation and its click sounds. When the reel ends, the party is
        /// revealed after 0.2 s and the match start is delayed by 0.5 s per entry. For example,
        /// three entries give a 1.5 s delay.
        /// </summary>
        void Random(List<eHeroType> entries)
        {
            mRandomAnimator.Play("stage_randomselect_selecting");
            StartCoroutine(PlayRandomSound());

            mRandomAnimator.SetEndCallback(() =>
            {
                StartCoroutine(SetEntries(entries, 0.2f));

                StartCoroutine(OnWaitingToMatch3Start(entries.Count * 0.5f));
            });
        }

        /// <summary>
        /// Seven reel clicks with widening gaps of 0.1, 0.1, 0.1, 0.2, 0.4 and 0.5 s, 1.4 s in all,
        /// which sounds like a slowing reel.
        /// </summary>
        IEnumerator PlayRandomSound()
        {
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
            yield return new WaitForSeconds(0.1f);
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
            yield return new WaitForSeconds(0.1f);
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
            yield return new WaitForSeconds(0.1f);
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
            yield return new WaitForSeconds(0.2f);
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
            yield return new WaitForSeconds(0.4f);
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
            yield return new WaitForSeconds(0.5f);
            SoundManager.Inst.Play(eSndEfm.kSlotReelDown);
        }

        int mContainCount = 0;
        /// <summary>
        /// Among owned heroes, party members get sprite "0" and the rest get "3". Unowned heroes
        /// get "x". In random mode each party member waits 0.2 s times its running count before it
        /// is revealed: three picks wait 0.2, 0.4 and 0.6 s, 1.2 s in all. Heroes outside the party
        /// do not wait, and in fixed mode every hero is revealed in the same frame.
        /// </summary>
        IEnumerator SetEntries( List<eHeroType> entries, float delay )
        {
            yield return new WaitForSeconds(delay);

            mRandomAnimator.Play("stage_randomselect_done");

            mContainCount = 0;

            string[] heroeTags = MatchThree.Heroes.HeroColor.GetTags();
            for( int i = 0; i < heroeTags.Length; ++i)
            {
                eHeroType heroType = MatchThree.Heroes.HeroColor.ToHeroType(heroeTags[i]);

                bool isContain = entries.Contains(heroType);
                GameObject hero = res_.transform.FindChild("content2_entries/heroes/" + heroeTags[i]).gameObject;

                if (NewHeroes.IsContainHero(heroType))
                    SetHeroSprite(hero, heroType, (entries.Contains(heroType) ? "0" : "3"));
                else
                    SetHeroSprite(hero, heroType, "x");

                if (isContain)
                    mContainCount++;

                if( IsRandomEntry )
                {
                    yield return new WaitForSeconds((isContain && IsRandomEntry) ? (0.2f * mContainCount) : 0.0f);
                    SetContain(hero, heroType, entries, i);
                }
                else
                {
                    SetContain(hero, heroType, entries, i);
                }
            }
        }

        /// <summary>
        /// Party members show level icons and the select frame and are scaled to 1.2. Owned heroes
        /// outside the party show the deselect frame instead. In random mode each pick also spawns
        /// the selection effect and a sound.
        /// </summary>
        void SetContain(GameObject hero, eHeroType heroType, List<eHeroType> entries, int idx)
        {
            bool isContain = entries.Contains(heroType);
            

            {
                int equipClass = Model.EquipmentStats.GetEquipClassForStarCount(heroType, (int)NewUserData.GetStarCountForHeroLv());
                GameObject icon_parent = res_.transform.FindChild("content2_entries/heroes/" + MatchThree.Heroes.HeroColor.GetTags()[idx] + "/level").gameObject;
                HeroesPopup.SetLevelIcon(res_.transform.FindChild("content2_entries/heroes/" + MatchThree.Heroes.HeroColor.GetTags()[idx] + "/level").GetComponentsInChildren<UnityEngine.Transform>(), equipClass);
                icon_parent.SetActive(isContain);
            }
            hero.transform.FindChild("select").gameObject.SetActive(isContain);
            hero.transform.FindChild("deselect").gameObject.SetActive(isContain == false && NewHeroes.IsContainHero(heroType));
            hero.transform.localScale = isContain ? new Vector3(1.2f, 1.2f) : new Vector3(1.0f, 1.0f);
            if (isContain && IsRandomEntry)
            {
                GameObject random_eff = Spawner.Spawn("UI/prefab_parts/efx_heroselect", hero);
                random_eff.transform.localScale = Vector3.one;
                random_eff.transform.localPosition = Vector3.zero;

                SoundManager.Inst.Play(eSndEfm.kHeroSelected);
            }
        }
		
        

		public void OnBtnMsgClose()
		{
            // Slides the popup off to x = -1024. OutEnd then closes every popup at once.
            Out(new Vector3(-1024.0f, 80.0f, 0.0f));
            SoundManager.Inst.Play(eSndEfm.kClosePopup);
		}

		void OnBtnMsgPlay()
		{
            int need_rainbow = 1;
            wait_recharge_rainbow_ = false;

            SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

            // Buttons are disabled on both paths so the play action cannot be repeated while the
            // match starts or the recharge popup opens.
            if ( NewUserData.IsHaveRainbow( need_rainbow ) )
            {
                GameManager.SetScene( GameManager.eScene.kWorldMapToMatch3 );

                EnabledAllButton(false);

                if(IsRandomEntry)
                    Random(mEntries);
                else
                    StartCoroutine(OnWaitingToMatch3Start( 0.5f ));
            }
            else
            {
                EnabledAllButton(false);

                // Set before the recharge popup opens, so Reopen can restore this stage once
                // rainbows are bought.
                wait_recharge_rainbow_ = true;
                PopupManager.Instance.ShiftAll(eDir.kLeft);

					const Global.eProductType RAINBOW = Global.eProductType.kRainbow;
					ModelProduct_Data.Data[] datas = Model.GameData.TableData.GetProducts(RAINBOW);

					RechargeRainbowPopup.Open(datas);
            }
        }

        /// <summary>
        /// Spends the rainbow before any animation runs. The ball starts at the HUD counter, whose
        /// position is converted from the UI camera through screen space into the popup camera's
        /// world, and it flies to the play button icon. The match starts delay_time + 1.5 s later.
        /// In fixed mode that is 0.5 + 1.5 = 2 s, plus one frame.
        /// </summary>
        IEnumerator OnWaitingToMatch3Start(float delay_time)
        {
			// The cooldown clock is set to now only when the count drops from the maximum.
			if(    NewUserData.Rainbow == NewUserData.MaxRainbow )
            {
				NewUserData.RainbowCoolTime = DateTime.Now;
			}
            NewUserData.Rainbow--;

            yield return null;


            // 레인보우() 보낼방법
            Vector3 screenPoint = UiManager.Inst.ui_camera_.WorldToScreenPoint(UiManager.Inst.hud_.RainbowPos());
            Vector3 target_pos = PopupManager.Cam.ScreenToWorldPoint(screenPoint);

            mRainbowBall = Rainbow.Create(this.res_, target_pos, res_.transform.FindChild("btn_play/icon").position);

			yield return new WaitForSeconds( delay_time + 1.5f);

            UnityEngine.Debug.Log("OnWaitingToMatch3Start ep_no_ " + mEpNo + "\n");
			NewNetManager.Self.StartMatch3((short)mEpNo, (short)mStageNo, mEntries);
        }

        //----------------------------------------

        public void Destroy()
        {
			// The ball only exists once play has started, so it is released only if present.
			if (mRainbowBall != null) {
				mRainbowBall.Release ();
			}
            Hide();
            Release();

            Self = null;
        }

        public override void OutEnd ()
        {
			UiManager.Inst.popup_.ImmediatelyCloseAll();
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// Calls GameManager.ClearMemory and deactivates the layout rather than destroying it.
        /// </summary>
        void Hide()
        {
			GameManager.ClearMemory();
            res_.SetActive( false );
        }
        //----------------------------------------
    }
}
