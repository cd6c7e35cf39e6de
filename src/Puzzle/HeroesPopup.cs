/*
 * Shows a popup where the player browses the unlocked heroes, reads their profile and stats, and
 * watches a hero level up when the star count has grown. The static Open methods fill in the star
 * counts and flags, then Start builds the tabs, spawns hero models into a paged scroll view and
 * starts Init. Init picks the first hero and, in the level-up case, plays the level-up animation
 * and the delayed tab, stat and appearance update. After that, Update turns horizontal swipes into
 * focus changes, and the arrow and tab buttons lead to SetFocus, which moves the scroll, the tab
 * highlight and the info panel together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MatchThree;
using MatchThree.Heroes;
using Puzzle;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.UI;

using UnityEngine;
using NGUI_Extend;

namespace Puzzle
{
    namespace Popup
    {
        namespace GamePopup
        {
			/// <summary>
			/// Each hero type is treated as a 1-based position along the scroll and along the tab
			/// row (btn_tab1, btn_tab2, ...), so casts between eHeroType and int appear throughout.
			/// </summary>
			class HeroesPopup : PopupObjectWithPrefabData
			{
				const float	mHeroScale = 0.6f;
				
				/// <summary>
				/// Hero tags in display order. Index i matches tab btn_tab(i+1) and the hero placed
				/// at x = i * mHeroGap.
				/// </summary>
				public	string[] 		mTags = HeroColor.GetTags();
				/// <summary>
				/// Number of heroes the game reports, capped at six in Start. It bounds the right
				/// arrow, swipes and the right-edge scroll clamp.
				/// </summary>
				int						mHeroCount = 0;
				
				/// <summary>
				/// Before and now star counts drive the level-up flow: when they differ, the popup
				/// opens in level-up mode. The real count is only passed on to the level-up bar.
				/// </summary>
				int						mNowStarCount, mBeforeStarCount, mRealGetStarCount;
				
				/// <summary>
				/// Currently focused hero. SetFocus and SetSelectHero read it as the old selection
				/// before overwriting it.
				/// </summary>
				eHeroType				mSelectHero = eHeroType.kRed;
				/// <summary>
				/// True only while a level-up is pending or playing. The level-up animation's end
				/// callback clears it.
				/// </summary>
				bool					mIsLevelUp;
				/// <summary>
				/// Blocks swipes, tab clicks, closing and the profile while a level-up animation
				/// plays.
				/// </summary>
				bool					mIsAnimatingLevelUp;
				bool					mIsCostume;

				LevelupBar				mLevelUpBar;
				StatBar					mStatBar;

                GameObject              mProfile;
                GameObject              mProfileText1;
                GameObject              mProfileText2;

				GameObject				mHeroName;
				GameObject				mHeroJob;
				
				GameObject				mScrollViewGo;
				UIScrollView			mScrollView;
				UICenterOnChild			mCenterOnChild;
				/// <summary>
				/// Distance between heroes in scroll units. Start overwrites it with the grid cell
				/// width.
				/// </summary>
				float					mHeroGap = 500.0f;
				
                
				float					mStartPosition;
				float					mStartTime;
				bool					mTouchDown;
				bool					mIsScrolling;
				bool					mIsOpenLevelupNow;
				
				Dictionary<string, GameObject>	mSkilltaps =	new Dictionary<string, GameObject>();
				Dictionary<eHeroType, GameObject> mHeroesBT = new Dictionary<eHeroType, GameObject>();
				
				Action					mCloseCallback;
				/// <summary>
				/// Vertical band of the screen where swipes count. Index 0 is the upper bound and
				/// index 1 the lower, both in Input.mousePosition pixels measured from the bottom.
				/// </summary>
				float[]					mTouchRangeY = new float[2];
				
				/// <summary>
				/// Spawned hero models, keyed by type. Only heroes unlocked at the now-star count
				/// are present.
				/// </summary>
				Dictionary<eHeroType, GameObject> mHeroes = new Dictionary<eHeroType, GameObject>();
				/// <summary>
				/// Highest equipment class seen per hero. SetHeroInfo raises it and never lowers
				/// it, and the stat detail and SetHeroPositionWithScroll read it.
				/// </summary>
				public Dictionary<eHeroType, int> mHeroLv = new Dictionary<eHeroType, int>();
			
				public bool BeAnimatingLevelUp
				{
					get
					{
						return mIsAnimatingLevelUp;
					}
				}

                public eHeroType SelectHero
                {
                    get
                    {
                        return mSelectHero;
                    }
                }

				Transform[]				mLevels;
				eHeroType				mTouchHero;
				
				/// <summary>
				/// Scroll view inside the profile panel. It is reset whenever profile text changes
				/// so the new text starts at the top.
				/// </summary>
				UIScrollView        mDraggablePanel;

                /// <summary>
                /// Reduces to 1280 / Screen.height. It is evaluated once, when the component is
                /// created.
                /// </summary>
                float               ratioW = (Screen.width * 1280f / Screen.height) / Screen.width;

                NguiButton              mBtnRight, mBtnLeft;

                /// <summary>
                /// Passes the same count as both before and now, so this overload never opens in
                /// level-up mode.
                /// </summary>
                public static void Open(int starCount, int realGetCount, bool isOpenLevelupNow, Action closeCallback = null)
                {
                    UniversalAnalytics.LogScreenView("히어로 스킬 창 (우측 상단)");
					
                    Open(starCount, starCount, realGetCount, isOpenLevelupNow, closeCallback);
                }

                /// <summary>
                /// Sets the fields on the component of the popup just opened, before Start runs and
                /// reads them. For example, before 10 and now 12 sets mIsLevelUp to true, and Init
                /// then plays the level-up sequence.
                /// </summary>
                public static void Open(int beforeStarCount, int nowStarCount, int realGetStarCount, bool isOpenLevelupNow, Action closeCallback = null)
                {
                    UniversalAnalytics.LogScreenView("히어로 스킬 창 (우측 상단)");
					
                    PopupObject popup = UiManager.Inst.popup_.Open(ePopup.kHeroes);
                    HeroesPopup win = popup.gameObject.GetComponent<HeroesPopup>();
                    win.mNowStarCount = nowStarCount;
                    win.mBeforeStarCount = beforeStarCount;
                    win.mRealGetStarCount = realGetStarCount;
                    win.mIsLevelUp = win.mNowStarCount != win.mBeforeStarCount;
                    win.mIsCostume = false;
                    win.mIsOpenLevelupNow = isOpenLevelupNow;
                    win.mCloseCallback = closeCallback;
                }
				
                /// <summary>
                /// Waits one frame after Start so the level-up bar is fully set up before its
                /// get-now action is triggered.
                /// </summary>
                IEnumerator OpenConfirmPop()
                {
                    yield return null;
                    mLevelUpBar.OnBtnGetNow();
                }
				
				/// <summary>
				/// Costume mode uses the current hero-level star count for both before and now, so
				/// no level-up plays. Init then focuses the red hero.
				/// </summary>
				public static void OpenCostume()
				{
					PopupObject popup = UiManager.Inst.popup_.Open(ePopup.kHeroes);
					HeroesPopup win = popup.gameObject.GetComponent<HeroesPopup>();
					win.mNowStarCount = NewUserData.GetStarCountForHeroLv();
					win.mBeforeStarCount = NewUserData.GetStarCountForHeroLv();
					win.mRealGetStarCount = NewUserData.GetStarCount();
					win.mIsLevelUp = false;
					win.mIsCostume = true;
				}

                /// <summary>
                /// The order matters here. mHeroLv is filled before LoadHero and SetHeroButton, and
                /// Init runs as a coroutine one frame later, once the grid and hero objects exist.
                /// </summary>
                new void Start()
                {
                    UiManager.Inst.hud_.DisappearRainbowAndCrystal(0);

					// Capped at six, the number of cases GetCenter and GetInfoTextNum handle.
					mHeroCount = Mathf.Min(NewHeroes.GetHeroCount(), 6);

                    res_ = LoadInstantiateAndSettingDepthWithTitle(eUIScript.kHEROES);
                    
					new NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");

                    mBtnRight = new NguiButton(res_.transform.FindChild("btn_right").gameObject, gameObject, "OnBtnMsgRight");
                    mBtnLeft = new NguiButton(res_.transform.FindChild("btn_left").gameObject, gameObject, "OnBtnMsgLeft");
                    new NguiButton(res_.transform.FindChild("bar/btn_profile").gameObject, gameObject, "OnBtnMsgProfile");
                    new NguiButton(res_.transform.FindChild("profile/btn_close").gameObject, gameObject, "OnBtnMsgCloseProfile");

                    InitPosAndLayer();
					
					mHeroName			= res_.transform.FindChild("bar/Label_name").gameObject;
					mHeroJob			= res_.transform.FindChild("bar/Label_class").gameObject;

					mLevels				= res_.transform.FindChild("bar/level").GetComponentsInChildren<Transform>();
					
					GameObject statbox	= res_.transform.FindChild("statbox").gameObject;
					
                    mProfile = res_.transform.FindChild("profile").gameObject;
                    mProfileText1 = res_.transform.FindChild("profile/column_hero_text1").gameObject;
                    mProfileText2 = res_.transform.FindChild("profile/Scroll/Table/column_hero_text2").gameObject;

                    ScriptManager.Inst.WriteTextWithScriptID(mProfile.transform.FindChild("head1").gameObject, 300206);
                    ScriptManager.Inst.WriteTextWithScriptID(mProfile.transform.FindChild("head2").gameObject, 300205);

                    mDraggablePanel = mProfile.transform.FindChild("Scroll").gameObject.GetComponent<UIScrollView>();
					
					mScrollViewGo		= res_.transform.FindChild("Scroll View").gameObject;
					mScrollView			= mScrollViewGo.GetComponent<UIScrollView>();
					// Hidden outside level-up mode until Init has positioned the scroll, then
					// shown at the end of Init.
					mScrollViewGo.SetActive(mIsLevelUp);
					mCenterOnChild		= res_.transform.FindChild("Scroll View/Grid").GetComponent<UICenterOnChild>();
					UIGrid _grid		= mCenterOnChild.gameObject.GetComponent<UIGrid>();
					// Grid cell width and hero gap share one value, so LoadHero's i * mHeroGap
					// positions line up with the cells UICenterOnChild snaps to. For example, a
					// 720-pixel-wide screen gives a gap of 820.
					mHeroGap = _grid.cellWidth = (Screen.width) + 100;
					mCenterOnChild.nextPageThreshold = 1.0f;
					
					mLevelUpBar			= LevelupBar.Create(res_.transform.FindChild("obj_lvgauge").gameObject, mBeforeStarCount, mNowStarCount, this, mRealGetStarCount);
					mStatBar			= StatBar.Create(res_.transform.FindChild("statbox").gameObject, this);

					// Seeds each hero's class from the before-star count, so the stat detail after
					// a level-up starts from the old class until SetHeroInfo raises it.
					for (int i = 0; i < mTags.Length; i++)
					{
						eHeroType _hero			= mTags[i].ToHeroType();
						int _equipClass			= Puzzle.Model.EquipmentStats.GetEquipClassForStarCount(_hero, mBeforeStarCount);
						mHeroLv.Add(_hero, _equipClass);
					}
					LoadHero();

					// Tabs are drawn from the before-star count, so a hero unlocked by this
					// level-up still looks locked until UpdateHeroAppearance reveals its tab.
					SetHeroButton(mBeforeStarCount);

					StartCoroutine(Init());
					
					// With a 1280-pixel-tall screen, swipes count only between y = 290 and y =
					// 940. Taps above or below this band are left to the buttons there.
					mTouchRangeY[0]				= Screen.height * 940f / 1280f;
					mTouchRangeY[1]				= Screen.height * 290f / 1280f;

					mDraggablePanel.SetDragAmount(0, 0, false);

					if (mIsOpenLevelupNow)
					{
						StartCoroutine(OpenConfirmPop());
					}
                }
				
                /// <summary>
                /// Runs one frame after Start so the grid has laid out the spawned heroes before
                /// positions are reset and the scroll is moved.
                /// </summary>
                IEnumerator Init()
                {
                    yield return null;

                    foreach (var hero in mHeroes)
                    {
                        hero.Value.transform.localPosition = new Vector3(hero.Value.transform.localPosition.x, 0);
                    }

                    // The default focus is hero 3 when more than two heroes are loaded, otherwise
                    // hero 1.
                    eHeroType        _selectedHeroType = (eHeroType)(mHeroes.Count > 2 ? 3 : 1);

	                // In level-up mode the hero comes from the before-star count. A class of 0 at
	                // that count means the hero is new, so the appear animation plays with no
	                // sound delay; otherwise the levelup animation plays with the sound 0.3 s in.
	                if (mIsLevelUp)
	                {
                        _selectedHeroType	= EquipmentStats.GetHeroToUpgradbleEquip(mBeforeStarCount);

	                    int _select_equip_class = EquipmentStats.GetEquipClassForStarCount(_selectedHeroType, mBeforeStarCount);

                        // mIsLevelUp is true in this branch, so this always passes mNowStarCount.
                        // The coroutine waits 4 s before updating tabs and stats.
                        StartCoroutine(UpdateHeroAppearance(mIsLevelUp ? mNowStarCount : NewUserData.GetStarCountForHeroLv(), _selectedHeroType));

                        if (_select_equip_class == 0)
                        {
                            SetAnimate(_selectedHeroType, _selectedHeroType.GetHeroColor() + "_appear", 0.0f);
                        }
                        else
                        {
                            SetAnimate(_selectedHeroType, _selectedHeroType.GetHeroColor() + "_levelup", 0.3f);
                        }
                        
                        SetLevelUpHero(_selectedHeroType);
	                }
	                else if (mIsCostume)
	                {
	                    mLevelUpBar.SetBtnGetNow();
						SetFocus(eHeroType.kRed);
	                }
	                else
	                {
						mLevelUpBar.SetBtnGetNow();
	
		                // Outside level-up mode the scroll jumps directly instead of centering.
		                // With a gap of 820, hero 3 moves the scroll by -1640.
		                if ((int)_selectedHeroType >= 1 && (int)_selectedHeroType <= mHeroes.Count)
		                {
						    mScrollView.MoveRelative(new Vector3(-mHeroGap * (((int)_selectedHeroType ) - 1), 0));
						    SetHeroScaleByPosition();
						    SetSelectHero(_selectedHeroType);
						}
	                }
					
					mScrollViewGo.SetActive(true);

                    // The left arrow hides on the first hero and the right arrow hides once the
                    // last counted hero is reached.
                    mBtnLeft.go_.SetActive(_selectedHeroType != eHeroType.kRed);
                    mBtnRight.go_.SetActive((int) _selectedHeroType < mHeroCount);
                }
				
				/// <summary>
				/// Locks scrolling and input until the animation's end callback runs. That callback
				/// also clears mIsLevelUp and opens the stat detail for the hero's recorded class.
				/// </summary>
				void SetAnimate(eHeroType heroType, string animation, float delaySound)
				{
					mScrollViewGo.SetActive(true);
					mIsAnimatingLevelUp		= true;
					mScrollView.enabled		= false;
					
					if (mHeroes[heroType] == null) return;

                    StartCoroutine(PlayLevelUpSound(delaySound));
					SetSelectHero(heroType);
					NewAnimator _anim	= NewAnimator.Get(mHeroes[heroType]);
					_anim.Play(animation, false);
					_anim.SetEndCallback(() =>
					{
						mScrollView.enabled	= true;
						mIsAnimatingLevelUp	= mIsLevelUp = false;
						
						var detailType			= mStatBar.GetStatDetail(mHeroLv[heroType]);
						mStatBar.OpenStatboxDetail(detailType, heroType, true);
					});
				}

                IEnumerator PlayLevelUpSound(float delay)
                {
                    yield return new WaitForSeconds(delay);
                    SoundManager.Inst.Play(eSndEfm.kLevelUp);
                }
				
				/// <summary>
				/// Delayed level-up presentation. After 4 s, only the tab whose index matches
				/// heroType and is unlocked at starcount is updated: it pulses, is revealed and
				/// made clickable, and stat effects are spawned. The model's appearance is then
				/// refreshed.
				/// </summary>
				IEnumerator UpdateHeroAppearance(int starcount, eHeroType heroType)
				{
					yield return new WaitForSeconds(4.0f);
					
					for (int i = 0; i < mTags.Length; i++)
					{
						var _hero_type = mTags[i].ToHeroType();
						int _lv = EquipmentStats.GetEquipClassForStarCount(_hero_type, starcount);
						Transform bt_transform = res_.transform.FindChild("btn_tab_group/btn_tab" + (i + 1));

						// The condition (int)heroType == i+1 restricts this block to the levelled
						// hero's own tab.
						if (i < mHeroCount && _lv > 0 && (int)heroType == i+1)
						{
							TweenScale _tp = bt_transform.gameObject.GetComponent<TweenScale>();
							if (_tp == null) _tp = bt_transform.gameObject.AddComponent<TweenScale>();

							_tp.method = UITweener.Method.EaseIn;
							_tp.style = UITweener.Style.Once;
							// Scales 1 to 1.5 over 0.3 s. ScaleReset reverses it after the same
							// 0.3 s, which gives a single pulse.
							_tp.from = new Vector3(1, 1);
							_tp.to = new Vector3(1.5f, 1.5f);
							_tp.eventReceiver = gameObject;
							_tp.duration = 0.3f;
							_tp.Play(true);
							
							StartCoroutine(ScaleReset(_tp));
							
							bt_transform.gameObject.SetActive(true);
							bt_transform.FindChild("character").gameObject.GetComponent<UISprite>().spriteName = "cha_" + mTags[i] + "_0";

							bt_transform.FindChild("level").gameObject.SetActive(true);
							SetLevelIcon(bt_transform.FindChild("level").GetComponentsInChildren<Transform>(true), _lv);

							UISprite[] spriteInBT = bt_transform.GetComponentsInChildren<UISprite>();
							// Index 0 is skipped, and lock sprites keep their alpha. This restores
							// full opacity that SetHeroButton divided by three for locked tabs.
							for (int j = 1; j < spriteInBT.Length; j++)
							{
								if (spriteInBT[j].name != "lock")
								{
									Color tempColor = spriteInBT[j].color;
									tempColor.a = 1.0f;
									spriteInBT[j].color = tempColor;
								}
							}

							new NguiGroupButton(bt_transform.gameObject, gameObject, "OnBtnSelectHeroesTab", _hero_type);

							Color tempForeColor = bt_transform.FindChild("frame").gameObject.GetComponent<UISprite>().color;
							tempForeColor.a = 1.0f;
							bt_transform.FindChild("frame").gameObject.GetComponent<UISprite>().color = tempForeColor;
							
							for (int j = 0; j < 3; j++)
							{
								ModelHeroLevel_Data.Data _beforeSkillData = HeroLevelDataManager.Get(_hero_type, Mathf.Max(_lv - 1, 0));
								ModelHeroLevel_Data.Data _nowSkillData = HeroLevelDataManager.Get(_hero_type, _lv);

								if (j == 0 && _beforeSkillData.skill_effect_ == _nowSkillData.skill_effect_) continue;
								if (j == 1 && _beforeSkillData.score_bonus_ == _nowSkillData.score_bonus_) continue;
								if (j == 2 && _beforeSkillData.shield_ == _nowSkillData.shield_) continue;

								GameObject _efx = Spawner.Spawn("UI/prefab_parts/efx_levelup_stat", res_.transform.FindChild("statbox/line" + (j + 1) + "/value").gameObject);
								_efx.transform.localScale = Vector3.one;
								_efx.transform.localPosition = Vector3.zero;
                                UiManager.SetPopupLayer(_efx, LayerMask.NameToLayer("PopupLayer"));
								
								SpriteRenderer[] renderers = _efx.GetComponentsInChildren<SpriteRenderer>();
								for (int k = 0; k < renderers.Length; k++)
								{
                                    renderers[k].sortingLayerName = "+5";
								}
							}
                            
                            // The pause lets the stat effects show before the info panel is
                            // redrawn with the new class.
                            yield return new WaitForSeconds(0.5f);

							SetHeroInfo(heroType, _lv);
							OpenGraphManager.LevelUp(heroType, _lv);
						}
					}
							
					mLevelUpBar.SetHeroInfo(starcount);
					mLevelUpBar.SetBtnGetNow();
					
					// The class is clamped to the maximum equipment class before being applied to
					// the model.
					int level = Mathf.Min(EquipmentStats.GetEquipClassForStarCount(heroType, starcount), EquipmentStats.GetMaxEquipClass());
					NewHero.SetAppearance(mHeroes[heroType], heroType, level);
					
					SocialPlatforms.ReportHero();
				}
				
				IEnumerator ScaleReset(TweenScale tp)
				{
					yield return new WaitForSeconds(0.3f);
					tp.PlayReverse();
				}
				
				/// <summary>
				/// Public entry for a level-up triggered while the popup is open. The starcount
				/// passed on is the now-star count while still in level-up mode, and the current
				/// hero-level star count afterwards.
				/// </summary>
				public void LevelUp(eHeroType heroType)
				{
					SetFocus(heroType);					
					StartCoroutine(UpdateHeroAppearance(mIsLevelUp ? mNowStarCount : NewUserData.GetStarCountForHeroLv(), heroType));
			
					SetAnimate(heroType, heroType.GetHeroColor() + "_levelup", 0.3f);
				}

				/// <summary>
				/// Out-of-range types are ignored, which makes left and right steps past either end
				/// no-ops. mSelectHero is assigned last because AnimateSelectBT needs the previous
				/// selection.
				/// </summary>
				void SetFocus(eHeroType heroType)
				{
					if((int)heroType < 1 || (int)heroType > mHeroes.Count) return;

                    mBtnLeft.go_.SetActive(heroType != eHeroType.kRed);
                    mBtnRight.go_.SetActive((int)heroType < mHeroCount);

					AnimateSelectBT(mSelectHero, heroType);
					SetHeroPositionWithScroll(heroType);
					SetHeroInfo(heroType, EquipmentStats.GetEquipClassForStarCount(heroType, NewUserData.GetStarCountForHeroLv()));
					mSelectHero = heroType;
				}

				/// <summary>
				/// Both tweens start from the tabs' current scale, so an interrupted tween does not
				/// jump. If both types are equal they configure the same TweenScale and the second
				/// setting wins, leaving the tab at 1.3.
				/// </summary>
				void AnimateSelectBT(eHeroType beforeHeroType, eHeroType selectHeroType)
				{
					TweenScale _tp = mHeroesBT[beforeHeroType].GetComponent<TweenScale>();
					if (_tp == null) _tp = mHeroesBT[beforeHeroType].AddComponent<TweenScale>();
					_tp.method = UITweener.Method.Linear;
					
					_tp.from = new Vector3(mHeroesBT[beforeHeroType].transform.localScale.x, mHeroesBT[beforeHeroType].transform.localScale.y, mHeroesBT[beforeHeroType].transform.localScale.z);
					_tp.to = new Vector3(1.0f, 1.0f, 1.0f);
					_tp.eventReceiver = gameObject;
					_tp.duration = 0.35f;
					_tp.callWhenFinished = null;
					_tp.ResetToBeginning();
					_tp.Play(true);
					
					TweenScale _tp2 = mHeroesBT[selectHeroType].GetComponent<TweenScale>();
					if (_tp2 == null) _tp2 = mHeroesBT[selectHeroType].AddComponent<TweenScale>();
					_tp2.method = UITweener.Method.Linear;
					_tp2.from = new Vector3(mHeroesBT[selectHeroType].transform.localScale.x, mHeroesBT[selectHeroType].transform.localScale.y, mHeroesBT[selectHeroType].transform.localScale.z);
					_tp2.to = new Vector3(1.3f, 1.3f, 1.0f);
					_tp2.eventReceiver = gameObject;
					_tp2.duration = 0.35f;
					_tp2.callWhenFinished = null;
					_tp2.ResetToBeginning();
					_tp2.Play(true);
				}
				
				/// <summary>
				/// Unlike SetFocus, this shows the class at the before-star count and does not
				/// animate the tabs, so the panel shows the old level until UpdateHeroAppearance
				/// redraws it.
				/// </summary>
				void SetLevelUpHero(eHeroType heroType)
                {
                    if ((int)heroType < 1 || (int)heroType > mHeroes.Count) return;
                    
					SetHeroPositionWithScroll(heroType);
					SetHeroInfo(heroType, EquipmentStats.GetEquipClassForStarCount(heroType, mBeforeStarCount));
					mSelectHero = heroType;
				}
				
				/// <summary>
				/// Each frame: close the profile on a release outside it, keep the scroll from
				/// running past the first or last hero, and detect swipes when nothing else holds
				/// input.
				/// </summary>
				new void Update()
				{
					if (mProfile.activeInHierarchy && Input.GetMouseButtonUp(0) && !IsContainProfileBox())
					{
						CloseProfile();
					}
					else
					{
						SetHeroScaleByPosition();
					}

					// Re-centers when the scroll is pulled more than half a gap past the first
					// hero. With a gap of 820 that happens above x = 410.
					if (mScrollView.transform.localPosition.x > mHeroGap / 2)
					{
						mCenterOnChild.CenterOn(mHeroes[eHeroType.kRed].transform);
					}
					
					// Right-edge counterpart. With six heroes and a gap of 820, the threshold is
					// -4100 - 410 = -4510.
					if (mScrollView.transform.localPosition.x < (mHeroGap * (mHeroCount-1) * -1) - mHeroGap / 2)
					{
						mCenterOnChild.CenterOn(mHeroes[(eHeroType)mHeroCount].transform);
					}

					if (mProfile.activeInHierarchy) return;
					if (DoOpenPopup()) return;
					if (mStatBar.DoOpenDetailPop()) return;

					// A press only starts a swipe inside the touch band and when no animation is
					// running.
					if (Input.GetMouseButtonDown(0))
					{
						if (mIsAnimatingLevelUp) return;
                        if (Input.mousePosition.y < mTouchRangeY[1] || Input.mousePosition.y > mTouchRangeY[0]) return;
						
                        mTouchDown = true;
                        mStartPosition = Input.mousePosition.x;
                        mStartTime = Time.time;
					}

					if (Input.GetMouseButtonUp(0))
					{
                        if (!mTouchDown) return;
						if (mIsAnimatingLevelUp) return;
						if (Input.mousePosition.y < mTouchRangeY[1] || Input.mousePosition.y > mTouchRangeY[0]) return;
						
						if (IsContainButton()) return;
                        mTouchDown = false;
						
                        float elapsedTime = Time.time - mStartTime;
                        float mouseMovePosX = mStartPosition - Input.mousePosition.x;

                        // A swipe needs more than 500 pixels per second and more than 20 pixels of
                        // travel. For example, 100 pixels in 0.1 s gives 1000 px/s and changes the
                        // hero. A positive move means the finger went left, which selects the next
                        // hero.
                        float speed = Mathf.Abs(mouseMovePosX) / elapsedTime;
                        int heroIndex = (int)Math.Abs(mScrollView.transform.localPosition.x / mHeroGap);

                        if (speed > 500.0f && Mathf.Abs(mouseMovePosX) > 20)
                        {
                            heroIndex = (int)mSelectHero;

                            if (mouseMovePosX > 0 && heroIndex < mHeroCount)
                            {
                                SetFocus(mSelectHero + 1);
                            }
                            else if (mouseMovePosX <= 0 && heroIndex > 1)
                            {
                                SetFocus(mSelectHero - 1);
                            }
                        }
					}
				}
				
				/// <summary>
				/// Reports whether the release point is over an arrow button. Those buttons handle
				/// the tap themselves, so the swipe logic ignores it.
				/// </summary>
				bool IsContainButton()
				{
					Ray _ray = PopupManager.Cam.ScreenPointToRay(Input.mousePosition);
					RaycastHit[] hits = Physics.RaycastAll(_ray.origin, _ray.direction);
					
					for (int i = 0; i < hits.Length; i++)
					{
						if (hits[i].transform.name == "btn_left" || hits[i].transform.name == "btn_right")
						{
                            return true;
						}
					}
                    
                    return false;
				}
				
				public bool DoOpenPopup()
				{
                    return PopupManager.Instance.IsOpen(ePopup.kLevelUpConfirm) || PopupManager.Instance.IsOpen(ePopup.kRoadMap);
				}

                /// <summary>
                /// Hits on the profile panel, the tab row or the profile button count as inside.
                /// That way tapping a tab or the toggle does not also trigger the outside-tap close
                /// in Update.
                /// </summary>
                bool IsContainProfileBox()
                {
                    Ray _ray = PopupManager.Cam.ScreenPointToRay(Input.mousePosition);
                    RaycastHit[] hits = Physics.RaycastAll(_ray.origin, _ray.direction);

                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.transform.name == "profile" || hit.transform.name == "btn_tab_group" || hit.transform.name == "btn_profile")
                        {
                            return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Opening the profile disables scrolling and centering so drags inside the profile
                /// do not move the heroes.
                /// </summary>
                void OpenProfile()
                {
                    if (mIsAnimatingLevelUp) return;
					mProfile.SetActive(true);
					SetEnableScrollView(false);
                }

                void CloseProfile()
                {
                    mProfile.SetActive(false);
                    SetEnableScrollView(true);
                }
                
				/// <summary>
				/// Spawns one model per hero that is unlocked at the now-star count and within
				/// mHeroCount. Each model is put on the popup layer and sorting layer, given a
				/// collider and a drag script so dragging it moves the scroll view, and placed at i
				/// * mHeroGap.
				/// </summary>
				void LoadHero()
				{
					GameObject _heroWrappersRoot = res_.transform.FindChild("Scroll View/Grid").gameObject;
					
					for(int i = 0; i < mTags.Length; i++)
					{
						eHeroType _heroType	= mTags[i].ToHeroType();
						int _equipClass		= EquipmentStats.GetEquipClassForStarCount(_heroType, mNowStarCount);
						Transform bt_transform = res_.transform.FindChild("btn_tab_group/btn_tab" + (i + 1));

						if (i < mHeroCount && _equipClass > 0)
						{
							GameObject heroWrapper	= Spawner.Spawn("Puzzle_Mob/prefab/cha_" + mTags[i], _heroWrappersRoot);
							// Passing true includes inactive children, so parts that are hidden
							// now still render on the popup layer when enabled later.
							Transform[] childrenOfWrapper = heroWrapper.GetComponentsInChildren<Transform>(true);
							heroWrapper.transform.localScale = Vector3.one;
							
							PopupObject.SetSortingLayer(heroWrapper, "+3");
							
							for (int j = 0; j < childrenOfWrapper.Length; j++)
							{
                                childrenOfWrapper[j].gameObject.layer = LayerMask.NameToLayer("PopupLayer");
							}
							
							NewHero.SetAppearance(heroWrapper, _heroType, _equipClass);
							BoxCollider _boxCollider = heroWrapper.GetComponent<BoxCollider>();
							if (_boxCollider == null) _boxCollider = heroWrapper.AddComponent<BoxCollider>();
							_boxCollider.size = GetColliderSize(_heroType);
							_boxCollider.center = GetCenter(_heroType);
							
							UIDragScrollView _dragScroll = heroWrapper.GetComponent<UIDragScrollView>();
							if (_dragScroll == null) _dragScroll = heroWrapper.AddComponent<UIDragScrollView>();
							
							heroWrapper.transform.localPosition = new Vector3((i * mHeroGap), 0);
								
							mHeroes.Add(mTags[i].ToHeroType(), heroWrapper);
						}
					}
				}

                /// <summary>
                /// Returns the same 400 by 800 size for every hero type.
                /// </summary>
                Vector2 GetColliderSize(eHeroType hero)
                {
					return new Vector2(400, 800);
                }

                /// <summary>
                /// Per-hero collider offsets. The Vector3 values convert to Vector2 and drop z, and
                /// unlisted types get zero.
                /// </summary>
                Vector2 GetCenter(eHeroType hero)
                {
                    switch (hero)
                    {
                        case eHeroType.kRed:
                            return new Vector3(-20.0f, 180.0f);

                        case eHeroType.kOrange:
                            return new Vector3(16, 180.0f);

                        case eHeroType.kYellow:
                            return new Vector3(7.0f, 203.0f);

                        case eHeroType.kGreen:
                            return new Vector3(0.0f, 175.0f);

                        case eHeroType.kBlue:
                            return new Vector3(-20, 180.0f);

                        case eHeroType.kViolet:
                            return new Vector3(-20.0f, 180.0f);

                        default: return Vector3.zero;
                    }
                }

                /// <summary>
                /// Every tab, locked or not, is registered in mHeroesBT so AnimateSelectBT can
                /// index any hero type. Add throws on a repeated key, so this runs once per popup.
                /// </summary>
                void SetHeroButton(int starCount)
				{
					for (int i = 0; i < mTags.Length; i++)
					{
						eHeroType _heroType		= mTags[i].ToHeroType();
						int _equipClass			= EquipmentStats.GetEquipClassForStarCount(_heroType, starCount);

						Transform bt_transform	= res_.transform.FindChild("btn_tab_group/btn_tab" + (i + 1));
						
						mHeroesBT.Add(_heroType, bt_transform.gameObject);
						
						// Locked tabs get the x sprite, no level icon and no click handler. Their
						// sprites other than index 0 and lock, plus the frame, fade to a third of
						// their alpha, so an alpha of 1 becomes about 0.33.
						if (i < mHeroCount && _equipClass > 0)
						{
                            NewStagePopup.SetHeroSprite(bt_transform.gameObject, _heroType, "0", 1);
							
							SetLevelIcon(bt_transform.FindChild("level").GetComponentsInChildren<Transform>(), _equipClass);
							
							new NguiGroupButton(bt_transform.gameObject, gameObject, "OnBtnSelectHeroesTab", _heroType);
						}
						else
						{
							NewStagePopup.SetHeroSprite(bt_transform.gameObject, _heroType, "x", 1);
							
							bt_transform.FindChild("level").gameObject.SetActive(false);
							
							
							UISprite[]	sprs		= bt_transform.GetComponentsInChildren<UISprite>();
							for(int j=1;j<sprs.Length;++j)
							{
								if(sprs[j].name == "lock")
									continue;
								
								Color tempColor = sprs[j].color;
								tempColor.a = Math.Max(0.0f, tempColor.a / 3);
								sprs[j].color = tempColor;
							}
							
							Color tempForeColor = bt_transform.FindChild("frame").gameObject.GetComponent<UISprite>().color;
							tempForeColor.a = Math.Max(0.0f, tempForeColor.a / 3);
							bt_transform.FindChild("frame").gameObject.GetComponent<UISprite>().color = tempForeColor;
						}
					}
				}

				/// <summary>
				/// The click sound plays before the same-hero check, so re-tapping the selected tab
				/// still clicks. An open stat detail is switched to the new hero before the focus
				/// changes.
				/// </summary>
				void OnBtnSelectHeroesTab(eHeroType hero_type)
				{
					if (mIsAnimatingLevelUp) return;
                    if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes) return;
					
                    SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
					
					if (mSelectHero == hero_type)		return;
					
					if (mStatBar.DoOpenDetailPop())		mStatBar.SetStatboxDetail(mStatBar.CurDetailType, hero_type, false);
					
					SetFocus(hero_type);
				}
				
				/// <summary>
				/// Redraws the name, job, level icons, stat bar and profile texts for one hero, and
				/// raises its recorded class. For example, a recorded class of 3 called with 2
				/// stays 3.
				/// </summary>
				void SetHeroInfo(eHeroType hero_type, int select_equip_class)
				{
					ScriptManager.Inst.WriteText(mHeroJob, HeroScript.GetHeroJobName(hero_type));
					ScriptManager.Inst.WriteText(mHeroName, HeroScript.GetHeroName(hero_type));

					SetLevelIcon(mLevels, select_equip_class);
					
					if (mHeroLv.ContainsKey(hero_type))
					{
					    mHeroLv[hero_type] = Mathf.Max(mHeroLv[hero_type], select_equip_class);
					}
					else
					{
						mHeroLv.Add(hero_type, select_equip_class);
					}
					
					mStatBar.DrawSkillInfo(hero_type, select_equip_class);

					// Profile texts use consecutive script IDs. For orange, 300103 is the short
					// text and 300104 the scrolling one.
					ScriptManager.Inst.WriteTextWithScriptID(mProfileText1, GetInfoTextNum(hero_type));
					ScriptManager.Inst.WriteTextWithScriptID(mProfileText2, GetInfoTextNum(hero_type) + 1);
                    mDraggablePanel.ResetPosition();
				}

                int GetInfoTextNum(eHeroType hero)
                {
                    switch (hero)
                    {
                        case eHeroType.kRed:
                            return 300101;

                        case eHeroType.kOrange:
                            return 300103;

                        case eHeroType.kYellow:
                            return 300105;

                        case eHeroType.kGreen:
                            return 300107;

                        case eHeroType.kBlue:
                            return 300109;

                        default:
                            return 300111;
                    }
                }

                /// <summary>
                /// Closing is refused when another popup is on top, while a level-up animates, and
                /// during the stage-3 tutorial level-up. The close callback and the HUD restoring
                /// run only in the match-3 scene.
                /// </summary>
                public void OnBtnMsgClose()
                {
                    if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes) return;

                    if (GameManager.Scene == GameManager.eScene.kMatch3 && NewMatch3Manager.Self.StageIndex == 3 && NewTutorialManager.Self.GetStage3index() == 0 && mIsLevelUp)
                        return;

                    if (mIsAnimatingLevelUp) return;

                    SoundManager.Inst.Play(eSndEfm.kClosePopup);
                    PopupManager.Close(this);
					
					UiManager.Inst.hud_.PutBackRinbowCrystal();
					UiManager.Inst.EnableHud(true);

                    if (GameManager.Scene == GameManager.eScene.kMatch3)
                    {
                        UiManager.Inst.popup_.ShiftAll(eDir.kRight);
                        PopupManager.Instance.SetVisiblePopupBG(true);

                        UiManager.Inst.hud_.AppearRainbowAndCrystal();
                        UiManager.Inst.hud_.CrystalUI.BuyBtnEnable(false);
                        UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(false);

                        if (mCloseCallback != null)
                            mCloseCallback();

                        if(NewMatch3Manager.Self.StageIndex == 3)
                            NewTutorialManager.Self.Show3StagePopup4();
                    }
                }

                /// <summary>
                /// SetFocus bounds-checks, so pressing left on the first hero only plays the click
                /// sound.
                /// </summary>
                void OnBtnMsgLeft()
                {
                    if (!IsPossibleControl()) return;

                    if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes) return;
                    SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

                    SetFocus(mSelectHero - 1);
                }

                void OnBtnMsgRight()
                {
                    if (!IsPossibleControl()) return;

                    if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes) return;
                    SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

                    SetFocus(mSelectHero + 1);
                }
                
                /// <summary>
                /// A toggle. Opening clears mTouchDown so a press that began before the profile
                /// opened cannot finish as a swipe, and the profile scroll is reset a frame later
                /// once the panel is active.
                /// </summary>
                void OnBtnMsgProfile()
                {
                    if (GameManager.Scene == GameManager.eScene.kMatch3 && NewMatch3Manager.Self.StageIndex == 3 && NewTutorialManager.Self.IsStage3Tutorial()) return;
                    if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes) return;

                    if (mProfile.activeInHierarchy)
                    {
                        CloseProfile();
                    }
                    else
                    {
                        mTouchDown = false;
                        OpenProfile();
                        StartCoroutine(ResetScroll());
                    }
                }

                IEnumerator ResetScroll()
                {
                    yield return null;
                    mDraggablePanel.ResetPosition();
                }

                void OnBtnMsgCloseProfile()
                {
                    if (PopupManager.Instance.GetLastPopupType() != ePopup.kHeroes) return;
                    if (!mProfile.activeInHierarchy) return;

                    CloseProfile();
                }

				/// <summary>
				/// Index 0 is skipped because GetComponentsInChildren includes the parent transform
				/// itself. Children are named by level number, so lv 2 leaves only the child named
				/// "2" active.
				/// </summary>
				public static void SetLevelIcon(Transform[] levels, int lv)
				{
					for(int i = 1; i < levels.Length; i++)
						levels[i].gameObject.SetActive(levels[i].gameObject.name == lv.ToString());
				}

                void SetHeroScaleByPosition()
                {
				}

				/// <summary>
				/// Uses the now-star count, so the panel shows the post-level class, unlike
				/// SetLevelUpHero.
				/// </summary>
				void SetSelectHero(eHeroType heroType)
				{
					SetHeroInfo(heroType, EquipmentStats.GetEquipClassForStarCount(heroType, mNowStarCount));
					AnimateSelectBT(mSelectHero, heroType);
					mSelectHero = heroType;
				}
				
				/// <summary>
				/// mIsScrolling stays true until UICenterOnChild reports the centering has
				/// finished. Heroes with a recorded class of zero or less are skipped when
				/// resetting y.
				/// </summary>
				void SetHeroPositionWithScroll(eHeroType selectHero)
				{
					mIsScrolling		= true;
					for (int i = 0; i < mTags.Length; i++)
					{
						eHeroType _currHero	= (eHeroType)(i+1);
						if (mHeroLv[_currHero] <= 0) continue;
						
						mHeroes[_currHero].transform.localPosition = new Vector3(mHeroes[_currHero].transform.localPosition.x, 0);
					}
					
					mCenterOnChild.onFinished = () => { mIsScrolling = false; };
					mCenterOnChild.CenterOn(mHeroes[selectHero].transform);
				}
				
				/// <summary>
				/// Closes the profile and any open stat detail together.
				/// </summary>
				public void CloseProfileAndStateDetail()
				{
					CloseProfile();
					
					if (mStatBar.DoOpenDetailPop()) mStatBar.CloseStatboxDetail();
				}
				
				/// <summary>
				/// Arrow buttons work only when no profile, stat detail or level-up animation holds
				/// input.
				/// </summary>
				public bool IsPossibleControl()
				{
					return !mProfile.activeInHierarchy && !mStatBar.DoOpenDetailPop() && !mIsAnimatingLevelUp;
				}
				
				public void SetEnableScrollView(bool enable)
				{
					// Scroll view and centering are switched together so neither acts while the
					// other is off.
					mScrollView.enabled = mCenterOnChild.enabled = enable;
				}
				
				/// <summary>
				/// Returns the rainbow and crystal HUD elements before the base release, matching
				/// their removal in Start.
				/// </summary>
				public override void Release()
				{
					UiManager.Inst.hud_.PutBackRinbowCrystal();
					base.Release();
				}
			}
        }
    }
}
