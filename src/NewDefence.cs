/// <summary>
/// Runs a defence goal in which jumping-dark tiles enter from entry slots. Set records the kill
/// target, the per-map and per-wave spawn limits and the spawn cooldown, then builds entry shadows,
/// the goal counter and the mob. Each TurnEnd counts down the cooldown, spawns a random wave into
/// free entries, and sets the mob's alert level from the highest row any dark tile has reached.
/// Increase and Decrease keep the on-map and stage totals in step, and Decrease clears the stage
/// when the kill target reaches zero. Update animates the label down toward the remaining kills.
/// </summary>
public class NewDefence
{
	public static NewDefence Self;

	/// <summary>
	/// The number currently shown on the label, which trails mClearCount in Update.
	/// </summary>
	private int mLastCount;

	private AHInt mMaxJumpingDarkCountInMap;

	private AHInt mMinJumpingDarkAppearCount;

	private AHInt mMaxJumpingDarkAppearCount;

	private AHInt mJumpingDarkCooltime;

	private AHInt mCooltime;

	/// <summary>
	/// Dark tiles now on the map, capped by mMaxJumpingDarkCountInMap.
	/// </summary>
	private AHInt mAppearCount;

	/// <summary>
	/// Dark tiles added over the whole stage; TurnEnd stops spawning once this reaches mTotalCount.
	/// </summary>
	private AHInt mTotalAppearCount;

	private System.Collections.Generic.List<NewSlot> mEntrys;

	private UnityEngine.GameObject mGoalUI;

	private UILabel mCountLabel;

	private NewAnimator mMob;

	private NewAnimator mAlert;

	private NewAnimator mGoalAnimator;

	private UnityEngine.SpriteRenderer mNormalImg;

	private UnityEngine.SpriteRenderer mCurseredImg;

	/// <summary>
	/// The highest row last used to pick the alert animation; only a change triggers a new one.
	/// </summary>
	private int mMaxLine;

	private bool mIsDefenceStage;

	private bool mIsFailedStage;

	private float mTime;

	private AHInt mClearCount = 0;

	private AHInt mCount = 0;

	private AHInt mTotalCount = 0;

	public int Count => mCount;

	public int ClearCount => mClearCount;

	public int TotalCount => mTotalCount;

	public bool IsFailedStage => mIsFailedStage;

	public NewDefence()
	{
		Self = this;
	}

	public void Set(int count, int maxJumpingDarkCointInMap, int minJumpingDarkAppearCount, int maxJumpingDarkAppearCount, int jumpingDarkCooltime)
	{
		mIsFailedStage = false;
		mIsDefenceStage = true;
		mMaxLine = 0;
		// All the counters start at the kill target, and mClearCount is the one Decrease counts
		// down.
		mClearCount = mTotalCount = mCount = mLastCount = count;
		mMaxJumpingDarkCountInMap = maxJumpingDarkCointInMap;
		mMinJumpingDarkAppearCount = minJumpingDarkAppearCount;
		mMaxJumpingDarkAppearCount = maxJumpingDarkAppearCount;
		// The first wave comes when the cooldown first reaches zero. With a cooldown of 3, that is
		// the third TurnEnd.
		mCooltime = mJumpingDarkCooltime = jumpingDarkCooltime;
		mAppearCount = 0;
		mTotalAppearCount = 0;
		// Entry slots are fetched once here and reused by every TurnEnd.
		mEntrys = NewMatch3Stage.Self.GetSlots(Puzzle.Model.eSlotType.kDarkJumpingEntry);
		for (int i = 0; i < mEntrys.Count; i++)
		{
			UnityEngine.GameObject shadow = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Puzzle_Mob/prefab/slot_shadow3entry")) as UnityEngine.GameObject);
			shadow.transform.parent = mEntrys[i].transform;
			shadow.transform.localPosition = UnityEngine.Vector3.zero;
			shadow.transform.localScale = UnityEngine.Vector3.one;
		}
		mGoalUI = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI/prefab_UI/goal_defence")) as UnityEngine.GameObject);
		mGoalUI.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
		mGoalUI.transform.localPosition = new UnityEngine.Vector3(0f, 450f, -2f);
		mGoalUI.transform.localScale = UnityEngine.Vector3.one;
		mGoalAnimator = NewAnimator.Get(mGoalUI);
		mCountLabel = mGoalUI.transform.FindChild("count").GetComponent<UILabel>();
		SetCount();
		mMob = NewAnimator.Get(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Puzzle_Mob/prefab/mob_defence")) as UnityEngine.GameObject);
		mMob.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
		mMob.transform.localPosition = new UnityEngine.Vector3(0f, 280f, 0f);
		mMob.transform.localScale = UnityEngine.Vector3.one;
		mMob.Play("defence_intro", false);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginDefence);
		mAlert = NewAnimator.Get(mMob.transform.FindChild("alert").gameObject);
		NewMatch3Manager.Self.StartCoroutine(ShowGoalUI());
	}

	private System.Collections.IEnumerator PlaySoundFail()
	{
		// Plays five jump sounds at about 0.45, 1.15, 1.25, 1.95 and 2.05 seconds after the
		// failure starts, in close pairs after the first.
		yield return new UnityEngine.WaitForSeconds(0.45f);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMoveJumpingDark);
		yield return new UnityEngine.WaitForSeconds(0.7f);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMoveJumpingDark);
		yield return new UnityEngine.WaitForSeconds(0.1f);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMoveJumpingDark);
		yield return new UnityEngine.WaitForSeconds(0.7f);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMoveJumpingDark);
		yield return new UnityEngine.WaitForSeconds(0.1f);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMoveJumpingDark);
	}

	private System.Collections.IEnumerator ShowGoalUI()
	{
		mGoalUI.SetActive(false);
		yield return new UnityEngine.WaitForSeconds(4.2f);
		mGoalUI.SetActive(true);
	}

	private void SetSprite(string name)
	{
		// Sprites in the atlas are matched by exact name. The base name with _0 goes to the cursed
		// renderer and with _1 to the normal one, and a name that is not found leaves that
		// renderer unchanged.
		string spriteName = NewMatch3Global.GetSpriteName(name);
		string cursedName = spriteName + "_0";
		string normalName = spriteName + "_1";
		UnityEngine.Sprite[] sprites = UnityEngine.Resources.LoadAll<UnityEngine.Sprite>(NewMatch3Global.GetAtlasName(name));
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].name == cursedName)
			{
				mCurseredImg.sprite = sprites[i];
				break;
			}
		}
		for (int j = 0; j < sprites.Length; j++)
		{
			if (sprites[j].name == normalName)
			{
				mNormalImg.sprite = sprites[j];
				break;
			}
		}
	}

	public void SetCount()
	{
		mCountLabel.text = mLastCount.ToString();
	}

	public void Release()
	{
		mIsDefenceStage = false;
		mClearCount = mLastCount = mCount = 0;
		if (mGoalUI != null)
		{
			UnityEngine.Object.Destroy(mGoalUI);
			mGoalUI = null;
		}
		if (mMob != null)
		{
			UnityEngine.Object.Destroy(mMob.gameObject);
			mMob = null;
		}
	}

	public void TurnEnd()
	{
		if (mIsDefenceStage)
		{
			mCooltime--;
			// A wave needs the cooldown expired and room on the map. The cooldown resets only when
			// a wave is attempted, so while the map is full it keeps counting below zero, and a
			// wave follows on the first turn that has room.
			if (mCooltime <= 0 && mAppearCount < mMaxJumpingDarkCountInMap)
			{
				mCooltime = mJumpingDarkCooltime;
				System.Collections.Generic.List<NewSlot> list = new System.Collections.Generic.List<NewSlot>();
				for (int i = 0; i < mEntrys.Count; i++)
				{
					// Candidates are entries with no object, still of entry type, and not already
					// holding a dark tile.
					if (!mEntrys[i].IsObject && mEntrys[i].TileSlotType == Puzzle.Model.eSlotType.kDarkJumpingEntry && mEntrys[i].TileType != MatchThree.eTileType.kDarkJumping)
					{
						list.Add(mEntrys[i]);
					}
				}
				// The int overload of Range excludes its upper bound, hence the +1. A minimum of 1
				// and a maximum of 3 give 1, 2 or 3 tiles.
				int spawnCount = UnityEngine.Random.Range((int)mMinJumpingDarkAppearCount, mMaxJumpingDarkAppearCount + 1);
				for (int j = 0; j < spawnCount; j++)
				{
					// Each attempt rechecks the free entries, the on-map cap and the stage total,
					// so a wave can be cut short.
					if (list.Count > 0 && mAppearCount < mMaxJumpingDarkCountInMap && mTotalAppearCount < mTotalCount)
					{
						int index = UnityEngine.Random.Range(0, list.Count);
						NewSlot newSlot = list[index];
						NewTile linkedTile = newSlot.LinkedTile;
						if (linkedTile != null)
						{
							// Clears whatever occupies the slot. The new tile then starts at y =
							// -640, and Move carries it toward the slot.
							newSlot.RemoveAll(false);
							Puzzle.Model.InfoTile infoTile = new Puzzle.Model.InfoTile(MatchThree.eTileType.kDarkJumping);
							NewTile newTile = NewMatch3Stage.Self.CreateTile(infoTile);
							if (newTile != null)
							{
								newTile.LinkedSlot = newSlot;
								UnityEngine.Vector3 localPosition = newSlot.transform.localPosition;
								localPosition.y = -640f;
								newTile.transform.localPosition = localPosition;
								newTile.Move();
								mAppearCount += 1;
								mTotalAppearCount += 1;
							}
						}
						// The entry is dropped even when nothing spawned, so no entry is tried
						// twice in one wave.
						list.RemoveAt(index);
					}
				}
			}
			int highestLine = 0;
			System.Collections.Generic.List<NewTile> tiles = NewMatch3Stage.Self.GetTiles(MatchThree.eTileType.kDarkJumping);
			for (int k = 0; k < tiles.Count; k++)
			{
				// The row comes from the slot position, and the highest row among all dark tiles
				// sets the alert level; with no dark tiles it stays 0.
				highestLine = UnityEngine.Mathf.Max(highestLine, (int)tiles[k].LinkedSlot.GetPosition().y);
			}
			if (mMaxLine != highestLine)
			{
				mMaxLine = highestLine;
				// Rows below 4 give alert 0, rows 4 to 5 give alert 1, rows 6 to 7 give alert 2,
				// and rows of 8 or more give alert 3. For example, a top row of 5 plays alert_1.
				if (mMaxLine < 4)
				{
					mAlert.Play("defence_parts_alert_0", false);
				}
				else if (mMaxLine < 6)
				{
					mAlert.Play("defence_parts_alert_1", false);
				}
				else if (mMaxLine < 8)
				{
					mAlert.Play("defence_parts_alert_2", false);
				}
				else
				{
					mAlert.Play("defence_parts_alert_3", false);
				}
			}
		}
	}

	public void Update()
	{
		// Steps the label down once per 0.2 seconds until it meets mClearCount.
		if (mClearCount >= mLastCount)
		{
			return;
		}
		mTime += UnityEngine.Time.deltaTime;
		if (!(mTime > 0.2f))
		{
			return;
		}
		mLastCount--;
		mGoalAnimator.Play("goal_defence_count", false);
		if (mClearCount > mLastCount)
		{
			mLastCount = mClearCount;
		}
		SetCount();
		mTime = 0f;
	}

	public void FailedStage()
	{
		mIsFailedStage = true;
		mMob.Play("defence_failed", false);
		NewMatch3Manager.Self.StartCoroutine(PlaySoundFail());
	}

	public void Increase(int count)
	{
		// Adds to both the on-map and stage totals, so these tiles count against the same caps as
		// TurnEnd's spawns.
		mAppearCount += count;
		mTotalAppearCount += count;
		SetCount();
	}

	public void Decrease(int count)
	{
		int prevClearCount = mClearCount;
		mClearCount -= count;
		if (mClearCount < 0)
		{
			mClearCount = 0;
		}
		// Frees room on the map so that later waves can spawn.
		mAppearCount -= count;
		// mClearCount is clamped at zero, so overkill still clears the stage. Calls after that
		// start from zero and do not clear the stage again.
		if (mClearCount == 0 && prevClearCount > 0)
		{
			NewMatch3Global.ClearAniTime = 2f;
			NewMatch3Stage.Self.ClearStage();
			mMob.Play("defence_clear", false);
		}
	}
}
