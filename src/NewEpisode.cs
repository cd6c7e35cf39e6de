/*
 * Builds and drives one vertical episode section of the world map, holding up to 25 stage markers,
 * a background sprite, animated scenery and an optional gate to the next episode. Awake registers
 * the episode with NewWorldManager, reads its number from the object name, wires the gate and
 * records the background height in a shared static list. Start stacks the episode above the lower
 * ones, sets the arrow and gate rocks, then runs InitStage to build NewStage wrappers from saved
 * progress. Each Update compares the camera with the episode's vertical span and borrows or
 * returns stage icons. Later calls such as StageClear, OpenGate and Reset refresh this state from
 * user data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
using Puzzle.Popup.GamePopup;

public class NewEpisode : MonoBehaviour {

	/// <summary>
	/// Keeps one stage's state (clear state, stars, crystal flag) even while no icon exists, so the
	/// values can be reapplied whenever Show borrows an icon from NewWorldManager.
	/// </summary>
	public class NewStage {

		/// <summary>
		/// The *Open values are handed to the icon once, and SetClearState then stores the matching
		/// settled value (ClearOpen becomes Clear, and so on); Deactive hides the icon in Enable.
		/// </summary>
		public enum ClearState {
			Clear = 0,
			ClearOpen,
			UnClear,
			UnClearOpen,
			Normal,
			NormalOpen,
			Close,
			Deactive,
		};

		public GameObject mGO;
		Transform mTransform;
		public Vector3 mPosition;
		public ClearState mClearStage = ClearState.Close;

		int mStageIndex;

		int mStarCount;
		bool mIsCrystal;

		GameObject mEpGO;
		NewStageIcon mIcon;

		/// <summary>
		/// Called before any icon exists, so the three setters only store their defaults (0 stars,
		/// no crystal, Close); the world stage number is assigned last.
		/// </summary>
		public void Init(GameObject episodeGO, GameObject go, int stageIndex) {
			mGO = go;
			mGO.name = go.name;

			mTransform = mGO.transform;
			mTransform.parent = go.transform.parent;
			mTransform.localScale = Vector3.one;
			mTransform.localPosition = go.transform.localPosition;

			mPosition = go.transform.position;

			mEpGO = episodeGO;

			SetStarCount(0);
			SetCrystal(false);
			SetClearState(ClearState.Close);

			mStageIndex = stageIndex;
		}

		/// <summary>
		/// The icon receives the state exactly as given, but the stored value drops the Open
		/// suffix, so a later Show applies e.g. Normal, not NormalOpen again.
		/// </summary>
		public void SetClearState(ClearState state) {
			mClearStage = state;
			if (mIcon != null) {
				mIcon.SetClearState(state);
			}
			switch (state) {
			case ClearState.NormalOpen :
				mClearStage = ClearState.Normal;
				break;
			case ClearState.ClearOpen :
				mClearStage = ClearState.Clear;
				break;
			case ClearState.UnClearOpen :
				mClearStage = ClearState.UnClear;
				break;
			}
		}

		public void SetStarCount(int count) {
			mStarCount = count;
			if (mIcon != null) {
				mIcon.SetStarCount(count);
			}
		}

		/// <summary>
		/// The icon is given the negated flag, here and in Show alike, so both paths pass it the
		/// same value.
		/// </summary>
		public void SetCrystal(bool isCrystal) {
			mIsCrystal = isCrystal;
			if (mIcon != null) {
				mIcon.SetCrystal(!mIsCrystal);
			}
		}

		public void PlayStarAnimation(int count) {
			if (mIcon != null) {
				mIcon.PlayStarAnimation(count);
			}
		}

		public bool Equal(GameObject go) {
			if (mIcon != null && go == mIcon.gameObject) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// With forced set, the stage first re-reads its saved stars using the same mapping as
		/// InitStage: 3 stars give crystal and Clear, 1 or 2 give UnClear, 0 gives Normal. The icon
		/// is then enabled unless the stored state is Deactive.
		/// </summary>
		public void Enable(bool forced = false) {
			if (forced == true) {
				// 튜토리얼에서 갈 수 있는 4개의 스테이지로 보이지만
				// 하트소진, 구매 후 해금 연출 등으로 다음 에피소드로 신기능 스테이지가 가려질 수 있을 수 있도록
				// 다음 에피소드 가상 스테이지가 보일 때만 적용한다.
				if (NewWorldManager.Self.IsClearNewStage == false) {
					// Only refreshes stages whose episode is already unlocked; e.g. world stage 30
					// belongs to episode 2 and needs last episode index of at least 2.
					if (NewUserData.GetLastEpisodeIndex() >= NewWorldManager.GetEpisodeNoForWorldStageNo(mStageIndex))
					{
						NewUserData.Stage stage = NewUserData.GetStage(mStageIndex);
						if (stage != null)
						{
							if (stage.mStar == 3)
							{
								SetCrystal(true);
								SetClearState(ClearState.Clear);
							}
							else if (stage.mStar > 0)
							{
								SetCrystal(false);
								SetClearState(ClearState.UnClear);
							}
							else
							{
								SetCrystal(false);
								SetClearState(ClearState.Normal);
							}
							SetStarCount(stage.mStar);
						}
					}
				}
			}

			if (mIcon != null) {
				if (mClearStage != ClearState.Deactive) {
					mIcon.Enable(forced);
				}
				else {
					mIcon.Disable();
				}
			}
		}

		public void Disable() {
			if (mIcon != null) {
				mIcon.Disable();
			}
		}

		/// <summary>
		/// Borrows an icon only when none is held, places it on the marker and pushes all cached
		/// values into it, so repeated calls from Update each frame do nothing further.
		/// </summary>
		public void Show() {
			if (mIcon == null) {
				mIcon = NewWorldManager.Self.GetStageIcon(mGO);
				if (mIcon != null) {
					mIcon.transform.position = mTransform.position;
					mIcon.SetClearState(mClearStage);
					mIcon.SetStarCount(mStarCount);
					mIcon.SetCrystal(!mIsCrystal);
					mIcon.SetStageIndex(mStageIndex);
					mIcon.SetBtnMessage(mEpGO);

					// World stage numbers that are multiples of 25 are the last stage of an
					// episode; e.g. 50 keeps its boss illustration, while 49 has it switched off.
					if ((mStageIndex % NumStageCount) != 0)
					{
						// 보스 스테이지인 경우에만 일러스트를 출력해준다.
						if (mIcon.mBossAnimator.gameObject.activeSelf == true)
						{
							mIcon.mBossAnimator.gameObject.SetActive(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the icon to NewWorldManager and drops the reference; cached state survives for
		/// the next Show.
		/// </summary>
		public void Hide() {
			if (mIcon != null) {
				NewWorldManager.Self.RemoveStageIcon(mIcon);
				mIcon = null;
			}
		}
	}

	/// <summary>
	/// Background heights indexed by episode number, shared by every episode; index 0 stays 0
	/// unless an episode is numbered 0.
	/// </summary>
	public static List<float> mStageOffsets = new List<float>();
	const int NumStageCount = 25;
	/// <summary>
	/// Slot i holds stage_(i+1); a slot stays null when the child is missing or before InitStage
	/// has run.
	/// </summary>
	NewStage[] mStages = new NewStage[NumStageCount];

	int mEpisodeNo;

	SpriteRenderer mBG;

	GameObject mRoot;
	GameObject mGate;

	NewAnimator[] mGateKeys;
	NewAnimator mArrow;
	NewAnimator[] mAnimators;
	NewAniObjects mAniObjects;

	NewAnimator mGateAnimator;

	Vector3 mPosition;

	/// <summary>
	/// Starts true so the Disable call at the end of InitStage really switches everything off.
	/// </summary>
	bool mIsEnable = true;

	int mGateKeyCount = 2;
	bool mIsInitStage = false;

	/// <summary>
	/// Child names searched under Root/Stage, in stage order.
	/// </summary>
	static string[] mStageNames = new string[] {
		"stage_1", "stage_2", "stage_3", "stage_4", "stage_5", "stage_6", "stage_7", "stage_8", "stage_9", "stage_10",
		"stage_11", "stage_12", "stage_13", "stage_14", "stage_15", "stage_16", "stage_17", "stage_18", "stage_19", "stage_20",
		"stage_21", "stage_22", "stage_23", "stage_24", "stage_25"
		};

	public int EpisodeNo {
		get { return mEpisodeNo; }
	}

	int mBgHeight;
	public int BgHeight {
		get { return mBgHeight; }
	}

	float mStageOffset;

	/// <summary>
	/// Registration happens first so the manager knows the episode even if a later lookup here
	/// throws.
	/// </summary>
	void Awake() {
		NewWorldManager.Self.AddEpisode(this);

		mRoot = transform.FindChild("Root").gameObject;

		// The number after the first underscore is the episode number, e.g. "Episode_3" gives 3; a
		// name without '_' throws.
		mEpisodeNo = int.Parse(name.Split('_')[1]);

		// 게이트를 세팅합니다.
		SetGate();

		mBG = mRoot.transform.FindChild("BG").GetComponent<SpriteRenderer>();
		mBG.gameObject.layer = LayerMask.NameToLayer("WorldBG");
		mBgHeight = mBG.sprite.texture.height;

		// Grows the list with zeros so the index equals the episode number; e.g. with 2 entries
		// and episode 4, three zeros are added and then entry 4 gets the height.
		if (mStageOffsets.Count <= mEpisodeNo) {
			for (int i = mStageOffsets.Count; i <= mEpisodeNo; i++) {
				mStageOffsets.Add(0);
			}
		}
		mStageOffsets[mEpisodeNo] = mBgHeight;
		
	}

	private static NewAnimator GetOrAddAnimator(GameObject go) {
		NewAnimator animator = go.GetComponent<NewAnimator>();
		if(animator == null) {
			animator = go.AddComponent<NewAnimator>();
		}
		return animator;
	}

	/// <summary>
	/// Episode_1 never has a gate. A gate built as obj_gate_unavailable still gets its click
	/// wiring, but isExistGate stays false so no open or closed animation is played on it.
	/// </summary>
	private void SetGate() {
		int lastEpisodeNo = NewUserData.GetLastEpisodeIndex();

		bool isExistGate = false;

		if(name != "Episode_1") {
			isExistGate = true;

			if(mGate == null) {
				mGate  = mRoot.transform.FindChild("Gate").gameObject;
			}

			if(mGate != null) {
				Transform t = mGate.transform.FindChild("obj_gate");
				if(t == null) {
					isExistGate = false;
					t = mGate.transform.FindChild("obj_gate_unavailable");
				}

				if(t != null) {
					t.gameObject.layer = LayerMask.NameToLayer("WorldBG");
					mGateAnimator = GetOrAddAnimator(t.gameObject);

					UIButtonMessage gateBtnMesage = mGateAnimator.GetComponent<UIButtonMessage>();

					if(gateBtnMesage != null) {
						gateBtnMesage.target = gameObject;
						// The button sends OnGateClick to this episode's GameObject.
						gateBtnMesage.functionName = "OnGateClick";
					}
				}

				t = mGate.transform.FindChild("obj_arrow/click_arrow");
				mArrow = GetOrAddAnimator(t.gameObject);
				mArrow.gameObject.SetActive(false);
			}
		}

		// Opened when the player's last episode already reaches this one; closed only for episodes
		// below 10, others keep their default animation.
		if(isExistGate) {
			// 이미 오픈된 게이트인 경우에는 오픈된 애니메이션으로
			if(lastEpisodeNo >= mEpisodeNo) {
				if(mGateAnimator != null) mGateAnimator.Play("gate_opened");
			}
			// 아직 오픈되지 않은 게이트인 경우에는 닫힌 애니메이션으로
			else {
				// 에피소드 10까지는 분리 되어 있기 때문에...
				if(mGateAnimator != null && mEpisodeNo < 10) mGateAnimator.Play("gate_closed");
			}
		}
	}

	/// <summary>
	/// Sums the heights of all lower-numbered episodes; e.g. episode 3 sits at height(1)+height(2).
	/// This relies on those episodes having run Awake first, otherwise their entries are still 0.
	/// </summary>
	void Start () {
        for (int i = 0; i < mEpisodeNo; i++) {
            mStageOffset += mStageOffsets[i];
        }
        mPosition.y = mStageOffset;
        transform.localPosition = mPosition;

        SetArrow();
        SetGateKey(Puzzle.Model.GameData.TableData.GetNeedGateKeyForEpisode(mEpisodeNo));

        InitStage();
    }

	/// <summary>
	/// Runs once; mIsInitStage blocks repeats, and Reset also depends on it being set.
	/// </summary>
	public void InitStage() {
		if(mIsInitStage) return;

		// 스테이지 애니 붙이는 부분.
		GameObject origin = (GameObject)Resources.Load("_worldMap/Episode_" + mEpisodeNo + "_Ani");
		GameObject go = (GameObject)Instantiate(origin);

		Transform t = go.transform;
		// Setting parent keeps the world position, so the prefab's own local position is captured
		// first and restored after reparenting.
		Vector3 localPosition = t.transform.localPosition;
		t.parent = mRoot.transform;
		t.localScale = Vector3.one;

		t.localPosition = localPosition;

		if (t != null) {
			mAniObjects = go.AddComponent<NewAniObjects>();

			// Includes inactive children so every scenery Animator gets a NewAnimator that Enable
			// and Disable can drive.
			Animator[] animators = go.GetComponentsInChildren<Animator>(true);
			if(animators.Length > 0) {
				mAnimators = new NewAnimator[animators.Length];

				for(int i = 0; i < animators.Length; i++) {
					mAnimators[i] = animators[i].gameObject.AddComponent<NewAnimator>();
				}
			}
		}
		
		// 스테이지 정보 넣어주시.
		mIsInitStage = true;

		int episodeIndex = NewUserData.GetLastEpisodeIndex();
		int stageIndex = NewUserData.GetLastStageIndex();
		// 개선 금지
		int wordStageIndex = NewUserData.GetLastWorldStageIndex();

		Transform stages = mRoot.transform.FindChild("Stage");
		
		if(stages != null) {
			GameObject stageGO = stages.gameObject;

			for(int i = 0; i < mStageNames.Length; i++) {
				Transform tf = stageGO.transform.FindChild(mStageNames[i]);
				
				if(tf != null) {
					// World stage number: e.g. episode 2, slot 0 gives 26.
					int stageNo = (mEpisodeNo - 1) * NumStageCount + (i + 1);
					mStages[i] = new NewStage();
					mStages[i].Init(gameObject, tf.gameObject, stageNo);

					// Stages in an episode beyond the last unlocked one are always Deactive; in
					// unlocked episodes a stage is Deactive only when it is not open and lies at
					// or past the last world stage index.
					if(episodeIndex >= mEpisodeNo) {
						if(NewUserData.IsOpenStage(stageNo) == false && stageNo >= wordStageIndex) {
							mStages[i].SetClearState(NewStage.ClearState.Deactive);
							continue;
						}
					}
					else {
						mStages[i].SetClearState(NewStage.ClearState.Deactive);
						continue;
					}

					NewUserData.Stage sd = NewUserData.GetStage(stageNo);
					if(sd != null) {
						if(sd.mStar == 3) {
							mStages[i].SetCrystal(true);
							mStages[i].SetClearState(NewStage.ClearState.Clear);
						}
						else if(sd.mStar > 0) {
							mStages[i].SetCrystal(false);
							mStages[i].SetClearState(NewStage.ClearState.UnClear);
						}
						else {
							mStages[i].SetCrystal(false);
							mStages[i].SetClearState(NewStage.ClearState.Normal);
						}
						
						mStages[i].SetStarCount(sd.mStar);
					}
					else {
						// A missing record is created so that later lookups find one, and the
						// stage is shown as Normal with no stars.
						NewUserData.AddStage(stageNo);
						sd = NewUserData.GetStage(stageNo);
						if(sd !=null) {
							mStages[i].SetCrystal(false);
							mStages[i].SetClearState(NewStage.ClearState.Normal);
						}
					}
				}
			}

			
		}
		// Leaves everything off; Update turns the episode back on once the camera reaches it.
		Disable();
	}

    /// <summary>
    /// Expects mGateKeys to have been built by SetGateKey(int); shows any hidden rock among the
    /// first mGateKeyCount, plays its appear animation followed by idle, then shows the arrow.
    /// </summary>
    public void SetGateKey() {
        for (int i = 0; i < mGateKeyCount; i++) {
            if(mGateKeys[i].gameObject.activeSelf == false) {
                mGateKeys[i].gameObject.SetActive(true);
                mGateKeys[i].Play("rock_off_appear");
                mGateKeys[i].LastAnimationName = "rock_off_idle";
            }
        }

        ApperArrow();
    }

    /// <summary>
    /// Only gated episodes below the last one get rocks. They are visible only on the episode right
    /// after the last unlocked one, and only once that episode's stage 25 is cleared; the first
    /// gateKeyCount of the four rocks are shown, the rest are hidden.
    /// </summary>
    public void SetGateKey(int gateKeyCount) {
        mGateKeyCount = gateKeyCount;
        if (mGate != null && mEpisodeNo < NewWorldManager.Self.EpisodeCount)
        {
            bool isActive = false;
            int openTargetNo = NewUserData.GetLastEpisodeIndex();
            int stageNo = NewUserData.GetLastStageIndex();
            if (openTargetNo + 1 == mEpisodeNo)
            {
                isActive = NewWorldManager.IsClearStage(openTargetNo, NumStageCount);
            }

            mGateKeys = new NewAnimator[4];
            for (int i = 0; i < mGateKeys.Length; i++)
            {
                mGateKeys[i] = GetOrAddAnimator(mGate.transform.FindChild("obj_gate_rocks/rock_" + (i + 1)).gameObject);
                if (isActive == true)
                {
                    if (i < gateKeyCount)
                    {
                        mGateKeys[i].Play("rock_off_idle");
                    }
                    else
                    {
                        mGateKeys[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    mGateKeys[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void ApperArrow() {
        if (mArrow != null) {
            mArrow.gameObject.SetActive(true);
            mArrow.Play("clickarrow_appear");
        }
    }

    /// <summary>
    /// Activates the arrow and turns it off after 1.5 s, the same wait OpenGateImpl uses before
    /// moving on.
    /// </summary>
    public void DisapperArrow() {
        if (mArrow != null) {
            mArrow.gameObject.SetActive(true);
            StartCoroutine(DelayActiveObject(mArrow.gameObject, 1.5f, false));
        }
    }

    IEnumerator DelayActiveObject(GameObject obj, float delay, bool active) {
        yield return new WaitForSeconds(delay);

        if (obj != null) {
            obj.SetActive(active);
        }
    }

    /// <summary>
    /// The arrow is hidden unless one of two cases holds: this is the last episode and it is
    /// already unlocked, or this is the next episode and the player has gone past the current one.
    /// E.g. last episode 2 and last world stage 51 &gt; 50 show it on episode 3; so does stage 25
    /// of episode 2 being cleared.
    /// </summary>
    void SetArrow() {
        if (mArrow != null) {
            mArrow.gameObject.SetActive(false);

            int stageIndex = NewUserData.GetLastStageIndex();
            int episodeIndex = NewUserData.GetLastEpisodeIndex();

            if (episodeIndex == NewWorldManager.Self.EpisodeCount && mEpisodeNo == NewWorldManager.Self.EpisodeCount) {
                mArrow.gameObject.SetActive(true);
                mArrow.Play("clickarrow_idle");
            }
            else if (mEpisodeNo == (episodeIndex + 1)) {
                bool isActive = false;
                int wordStageIndex = NewUserData.GetLastWorldStageIndex();

                if (wordStageIndex > (episodeIndex * NumStageCount)) {
                    isActive = true;
                }
                else if(stageIndex == NumStageCount && NewWorldManager.IsClearStage(episodeIndex, stageIndex)) {
                    isActive = true;
                }

                if (isActive) {
                    mArrow.gameObject.SetActive(true);
                    mArrow.Play("clickarrow_idle");
                }
            }
        }
    }

	/// <summary>
	/// Total height of all registered episodes, zero entries included.
	/// </summary>
	public static float GetTotalStageOffset() {
		float offset = 0;
		for(int i = 0; i < mStageOffsets.Count; i++) {
			offset += mStageOffsets[i];
		}

		return offset;
	}

	void Update () {
		// 구름이 넘어 갈 때 해당 에피소드가 걸치는 시점에서는 불을 켜고 그 외의 시점에서는 끈다.

		Vector3 cameraPos = NewWorldScroller.Self.transform.localPosition;
		float scrY = Screen.height * 0.5f;

		// The scroller's local y is divided by 1.4 before comparing it with episode positions.
		cameraPos.y = cameraPos.y / 1.4f;

		float cy = mPosition.y;

		bool isEnable = false;

		// Visible when the window camera y ± half the screen height overlaps [mPosition.y,
		// mPosition.y + mBgHeight]; e.g. camera 1400 becomes 1000, screen 800 gives 600..1400,
		// which overlaps an episode at 1200.
		if(cameraPos.y + scrY >= cy && cameraPos.y - scrY <= cy + mBgHeight) {
			isEnable = true;
		}

		// Icons are borrowed before Enable so the stage Enable calls reach real icons; on leaving,
		// Disable runs before the icons are returned.
		if(isEnable) {
			for(int i = 0; i < mStages.Length; i++) {
				if(mStages[i] != null) {
					mStages[i].Show();
				}
			}
			Enable();
		}
		else {
			Disable();
			for(int i = 0; i < mStages.Length; i++) {
				if(mStages[i] != null) {
					mStages[i].Hide();
				}
			}
		}
	}

	/// <summary>
	/// Clearing mIsEnable makes the next Enable run its full pass. Nothing is refreshed before
	/// InitStage; afterwards every stage not both unlocked and open is set Deactive, and the rest
	/// are rebuilt from saved stars.
	/// </summary>
	public void Reset() {
		int episodeIndex = NewUserData.GetLastEpisodeIndex();
		int stageIndex = NewUserData.GetLastStageIndex();

		mIsEnable = false;

		if(mIsInitStage) {
			for(int i = 0; i < mStages.Length; i++) {
				if(mStages[i] != null) {
					int stageNo = (mEpisodeNo - 1) * NumStageCount + (i + 1);
					if(episodeIndex >= mEpisodeNo && NewUserData.IsOpenStage(stageNo)) {
						NewUserData.Stage stage = NewUserData.GetStage(stageNo);

						if(stage != null) {
							if(stage.mStar == 3) {
								mStages[i].SetClearState(NewStage.ClearState.Clear);
							}
							else if(stage.mStar > 0) {
								mStages[i].SetClearState(NewStage.ClearState.UnClear);
							}
							else {
								mStages[i].SetClearState(NewStage.ClearState.Normal);
							}
							mStages[i].SetStarCount(stage.mStar);
							mStages[i].SetCrystal(stage.mStar == 3);
						}
					}
					else {
						mStages[i].SetClearState(NewStage.ClearState.Deactive);
					}
				}
			}

			SetGate();
			SetArrow();
			SetGateKey(Puzzle.Model.GameData.TableData.GetNeedGateKeyForEpisode(mEpisodeNo));
		}
	}

	/// <summary>
	/// Works only on the world map scene; the click sound plays even when the stage is not open and
	/// no popup follows.
	/// </summary>
	public void OpenStagePopup(int stage_no) {
		if( GameManager.Scene != GameManager.eScene.kWorldMap )
			return;

		SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
		if(NewUserData.IsOpenStage(mEpisodeNo, stage_no) == true) {
			NewStageInPopup.Open (mEpisodeNo, stage_no);
		}
	}

	/// <summary>
	/// Ignored while the player's profile is moving; the clicked object is matched against each
	/// stage's icon, and slot i opens stage i+1 of this episode.
	/// </summary>
	void OnStageClick(Object obj) {
		if(NewWorldManager.Self.MyProfile != null && NewWorldManager.Self.MyProfile.IsMyProfileMoving == true) {
			return;
		}
		for(int i = 0; i < mStages.Length; i++) {
			if(mStages[i].Equal((GameObject)obj)) {
				OpenStagePopup(i + 1);
				break;
			}
		}
	}

	/// <summary>
	/// Clicks are dropped while a tutorial blocks input or the profile is moving.
	/// </summary>
	void OnGateClick() {
        if (NewTutorialManager.Self.IsBlock) { Debug.Log(NewTutorialManager.Self.IsBlock); return; }
		if(NewWorldManager.Self.MyProfile != null && NewWorldManager.Self.MyProfile.IsMyProfileMoving == true) {
            Debug.Log(NewWorldManager.Self.MyProfile.IsMyProfileMoving);
			return;
		}

		int stageIndex = NewUserData.GetLastStageIndex();
        int episodeIndex = NewUserData.GetLastEpisodeIndex();

        Debug.Log(stageIndex);
        Debug.Log(episodeIndex);

        bool isLastEpisode = false;
		// The last episode counts as reached once stage 25 of the previous episode is cleared; it
		// then shows the under-construction popups.
		if(mEpisodeNo == NewWorldManager.Self.EpisodeCount && NewUserData.IsClearStage(mEpisodeNo - 1, NumStageCount)) {
			isLastEpisode = true;
		}

		if(isLastEpisode) {
			UniversalAnalytics.LogScreenView( "공사 중 게이트 팝업" );

			int curStarCount = NewUserData.GetStarCount();
			// Maximum stars over all earlier episodes; e.g. 5 episodes give 4*25*3 = 300.
			int allStarCount = (NewWorldManager.Self.EpisodeCount - 1) * NumStageCount * 3;

			// 모든 별을 획득했을 때 메세지 팝업을 표기해줍니다.
			if(curStarCount >= allStarCount) {
				UnderConstructionAllClearPopup.Open();
			}
			else {
				Dictionary<short, int> uncompleteShortCutStageNos = new Dictionary<short, int>();
				List<NewUserData.Stage> stages = NewUserData.Stages;
				for(int i = 0; i < stages.Count; i++)
				{
					// The size check runs before each add, so up to four unfinished stages are
					// collected.
					if(uncompleteShortCutStageNos.Count > 3)
					{
						break;
					}
					
					NewUserData.Stage stageData = stages[i];
					// 클리어 하지 않은 스테이지만 긁어옴.
					if(stageData.mStar < 3 && stageData.mStageNo > 0)
					{
						uncompleteShortCutStageNos.Add((short)stageData.mStageNo, stageData.mStar);
					}
				}
				UnderConstructionPopup.Open(uncompleteShortCutStageNos, curStarCount, allStarCount);
			}
			return;
		}
		else {
			// Otherwise, a still-locked episode whose previous episode has stage 25 cleared shows
			// a wait popup and requests a key for the episode after the last unlocked one.
			if(episodeIndex < mEpisodeNo && NewUserData.IsClearStage(mEpisodeNo - 1, NumStageCount)) {
				UniversalAnalytics.LogScreenView( "열쇠 팝업 에피소드" + mEpisodeNo );
				
				WaitResponsePopup.Open (0);

				NewNetManager.Self.LoadEpisodeKey((short)(NewUserData.GetLastEpisodeIndex() + 1), 1);
			}

		}

        
    }

	/// <summary>
	/// Switches the first keyCount visible rocks to their "on" idle, stopping at the four-rock
	/// array length.
	/// </summary>
	public void GateKeyUpdate(int keyCount) {
        for (int i = 0; i < keyCount; i++) {
            if (mGateKeys.Length <= i) {
                break;
            }

            if (mGateKeys[i].gameObject.activeSelf == true) {
                mGateKeys[i].Play("rock_on_idle");
            }
        }
	}

	public void OpenGate() {
		StartCoroutine(OpenGateImpl());
	}

	/// <summary>
	/// On gated episodes below the last one, the gate opens (then stays opened), the shown rocks
	/// and the arrow disappear, and the routine waits 1.5 s. The first stage is then opened and the
	/// profile walks to it.
	/// </summary>
	IEnumerator OpenGateImpl() {
		NewProfile profile = NewWorldManager.Self.MyProfile;

		if(mGateAnimator != null && mEpisodeNo < NewWorldManager.Self.EpisodeCount) {
			mGateAnimator.Play("gate_opening");
			mGateAnimator.LastAnimationName = "gate_opened";

            for (int i = 0; i < mGateKeys.Length; i++) {
                if (mGateKeys[i].gameObject.activeSelf == true) {
                    mGateKeys[i].Play("rock_on_disappear");
                }
            }

            DisapperArrow();
            yield return new WaitForSeconds(1.5f);
		}
		Vector3 nextStagePos = Vector3.zero;

		if(mStages[0] != null) {
			mStages[0].Show();
			// The icon plays NormalOpen while the stored state becomes Normal.
			mStages[0].SetClearState(NewStage.ClearState.NormalOpen);

			Transform stageTransform = mStages[0].mGO.transform;
			// Converts the marker position into this episode's local space, adds the episode's own
			// local position and lifts it 30 units to get the profile's target.
			nextStagePos = (Vector3)(stageTransform.localToWorldMatrix * (Vector4)stageTransform.localPosition);
			nextStagePos = (Vector3)(transform.worldToLocalMatrix * (Vector4)nextStagePos);
			nextStagePos = transform.localPosition + nextStagePos + new Vector3(0, 30, 0);
		}

        if (mGateKeys != null) {
            for (int i = 0; i < mGateKeys.Length; i++) {
                mGateKeys[i].gameObject.SetActive(false);
            }
        }

        if(mStages[0] != null) {
			// First world stage of this episode; e.g. episode 4 gives 76.
			profile.NextStage = (mEpisodeNo - 1) * NumStageCount + 1;
			profile.MoveNextEpisode(nextStagePos);
		}
	}

	public void StageClear(int stageIndex, int score, int starCount) {
		int episodeIndex = NewUserData.GetLastEpisodeIndex();
		int wordStageIndex = NewUserData.GetLastWorldStageIndex();
		// Turns the last world stage index into an index inside the last episode; e.g. last
		// episode 3 and world stage 57 give 7, or 6 when IsClearNewStage is set.
		wordStageIndex -= (episodeIndex - 1) * NumStageCount;

		// 마지막 인덱스는 이미 새로 생긴(별이 0개인) 스테이지로 처리하기 때문에.
		if(NewWorldManager.Self.IsClearNewStage) wordStageIndex--;

		NewUserData.Stage stage = NewUserData.GetStage(mEpisodeNo, stageIndex);
		bool isOver = true;

		// isOver stays false only for a stage in the last unlocked episode at or beyond that
		// index, i.e. a first clear at the frontier.
		if(mEpisodeNo == episodeIndex) {

			if(stageIndex >= wordStageIndex) {
				isOver = false;
			}
		}

		// A first clear sets stars and crystal, opens the next stage unless this is stage 25, and
		// plays UnClearOpen (under 3 stars) or ClearOpen before the star animation.
		if(!isOver) {
			mStages[stageIndex - 1].SetStarCount(starCount);
			mStages[stageIndex - 1].SetCrystal(starCount == 3);

			if(stageIndex < NumStageCount) {
				mStages[stageIndex].Show();
				mStages[stageIndex].SetClearState(NewStage.ClearState.NormalOpen);
			}

			int wcount = starCount;
			if(wcount < 3) {
				mStages[stageIndex - 1].SetClearState(NewStage.ClearState.UnClearOpen);
			}
			else {
				mStages[stageIndex - 1].SetClearState(NewStage.ClearState.ClearOpen);
			}
			mStages[stageIndex - 1].PlayStarAnimation(starCount);
		}
		else {
			// A replay changes the marker only when the new stars beat the saved ones, and plays
			// the Open transition only when the stage is not already in the matching settled
			// state.
			if(stage.mStar < starCount) {
				mStages[stageIndex - 1].SetStarCount(starCount);
				mStages[stageIndex - 1].SetCrystal(starCount == 3);

				if(starCount < 3) {
					if(mStages[stageIndex - 1].mClearStage != NewStage.ClearState.UnClear) {
						mStages[stageIndex - 1].SetClearState(NewStage.ClearState.UnClearOpen);
					}
				}
				else if(mStages[stageIndex - 1].mClearStage != NewStage.ClearState.Clear) {
					mStages[stageIndex - 1].SetClearState(NewStage.ClearState.ClearOpen);
				}

				if(stage.mStar < starCount) {
					mStages[stageIndex - 1].PlayStarAnimation(starCount);
				}
			}
		}
	}

	/// <summary>
	/// Falls back to the raw Stage child before InitStage. Local x and y are halved and then lifted
	/// by the episode offset; e.g. (200, 400) with offset 3000 gives (100, 3200).
	/// </summary>
	public Vector3 GetStagePosition(int stageIndex) {
		Vector3 position = Vector3.zero;
		if(mStages[stageIndex - 1] == null) {
			Transform stage = mRoot.transform.FindChild("Stage/stage_" + stageIndex);
			if(stage != null) {
				position = stage.transform.localPosition;
			}
		}
		else {
			position = mStages[stageIndex - 1].mGO.transform.localPosition;
		}

		position.x *= 0.5f;
		position.y *= 0.5f;
		position.y += mStageOffset;

		return position;
	}

	/// <summary>
	/// Returns null when neither a built stage nor a matching child exists.
	/// </summary>
	public Transform GetStageTransform(int stageIndex) {
		if(mStages[stageIndex - 1] == null) {
			Transform stage = mRoot.transform.FindChild("Stage/stage_" + stageIndex);
			if(stage != null) {
				return stage.transform;
			}
			return null;
		}

		return mStages[stageIndex - 1].mGO.transform;
	}
	
	/// <summary>
	/// Unlike stage positions, the gate position is not halved; it is only lifted by the episode
	/// offset.
	/// </summary>
	public Vector3 GetGatePosition() {
		Vector3 pos = mGate.transform.localPosition;
		pos.y += mStageOffset;
		return pos;
	}
	
	public Transform GetGateTransform() {
		return mGate.transform;
	}
	
	/// <summary>
	/// Work is done only on an off-to-on change; forced is passed to every stage so each re-reads
	/// its saved stars.
	/// </summary>
	public void Enable(bool forced = false) {
		if(!mIsEnable) {
			mBG.enabled = true;

            if (mGateAnimator != null) {
                mGateAnimator.Enable();
            }
			if(mAnimators != null) {
				for(int i = 0; i < mAnimators.Length; i++) {
					mAnimators[i].Enable();
				}
			}

			for(int i = 0; i < mStages.Length; i++) {
				if(mStages[i] != null) {
					mStages[i].Enable(forced);
				}
			}
		}
		mIsEnable = true;
	}
	
	/// <summary>
	/// Turns off the background, the gate and scenery animators and the stage icons only when
	/// currently enabled; stage icons stay borrowed until Update calls Hide.
	/// </summary>
	public void Disable() {
		if(mIsEnable) {
			mBG.enabled = false;

            if (mGateAnimator != null) {
                mGateAnimator.Disable();
            }

			if(mAnimators != null) {
				for(int i = 0; i < mAnimators.Length; i++) {
					mAnimators[i].Disable();
				}
			}

			for(int i = 0; i < mStages.Length; i++) {
				if(mStages[i] != null) {
					mStages[i].Disable();
				}
			}
		}
		mIsEnable = false;
	}
}
