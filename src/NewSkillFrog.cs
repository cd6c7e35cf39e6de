/*
 * Runs a skill that fires projectiles at the nearest tiles of one chosen type. Init plays the
 * "skill_green_appear" clip, and when it ends it draws an area frame over every usable cell and
 * moves the state to kAppearArea. Update then reads the pointer. While the button is held, it
 * tears down that frame once and calls ClickTile, which marks the nearest same-type tiles with
 * dimm holes and frames. On release it launches one NewSkillFrogBullet per marked tile, and
 * CheckEnd waits on the bullets' shared list before calling End.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewSkillFrog : NewSkill
{
	/// <summary>
	/// Tiles picked by the latest ClickTile, nearest first. It stays null until the first pick, and
	/// Update only reads it once mSelectTile is also set, since ClickTile sets both together.
	/// </summary>
	List<NewTile> mSelectedTiles;
	NewTile mSelectTile;
	/// <summary>
	/// The most tiles one use can hit, taken from the first entry of the level's skill effect data.
	/// </summary>
	int mCount = 0;

	bool mIsTouchTile = false;
	int mCurTileIdx = 0;
    /// <summary>
    /// One frame object per marked tile. ClearFrame destroys them on each new pick and again in
    /// End.
    /// </summary>
    List<GameObject> mSeletFrames = new List<GameObject>();
	
    List<MatchThree.eTileType> mUseTiles = new List<MatchThree.eTileType>();

	protected override void Init()
	{
		base.Init ();
		mCount = GetCount(mLevel);
        mSelectTile = null;
        mSelectedTiles = null;
        mIsTouchTile = false;
        mUseTiles = NewMatch3Stage.Self.StageData.use_tile_;

        mAnimator.Play("skill_green_appear");
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kHeroGreen);
        // Runs when the appear clip finishes. Because kAppearArea is set only here, Update ignores
        // input for the whole appear clip.
        mAnimator.SetEndCallback(delegate() {
            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kSkillGreen);
            mAnimator.Play("skill_green_select");
            NewSkill.MakeSkillAreaFrame(mCursor, GetSkillArea(1), new Color[] {
                new Color(0, 255.0f / 255.0f, 0),
                new Color(190.0f / 255.0f, 255.0f / 255.0f, 100.0f / 255.0f),
                new Color(1, 1, 1),
            }, this, mDimmHoles);
            mState = eState.kAppearArea;
        });

		Puzzle.Language.ScriptManager.Inst.WriteTextNumber(this.transform.FindChild("efx/leftcount/Label_left").gameObject, mCount.ToString());
	}

	protected override int GetCount (int lv)
	{
		int[] skillData = Puzzle.HeroLevelDataManager.GetSkillEff(Puzzle.Global.eHeroType.kGreen, lv);
		return skillData[0];
	}
	
	protected override void End ()
	{
		base.End ();
        ClearFrame();
	}

    /// <summary>
    /// Builds a mask indexed rtn[row][column], h rows by w columns. A cell is true only when its
    /// slot exists, is enabled and links a tile with IsTile or IsFossil set. Every other case
    /// yields false.
    /// </summary>
    protected override bool[][] GetSkillArea(int lv = 1)
    {
        int w = NewMatch3Stage.Self.StageData.w_count_;
        int h = NewMatch3Stage.Self.StageData.h_count_;

        bool[][] rtn = new bool[h][];
        for (int i = 0; i < h; i++)
        {
            bool[] t = new bool[w];
            for (int j = 0; j < w; j++)
            {
                // GetSlot takes the column (j) first and the row (i) second.
                var slot = NewMatch3Stage.Self.GetSlot(j, i);
                if (slot != null && slot.IsEnable)
                {
                    var tile = slot.LinkedTile;
                    if (tile != null)
                    {
                        if (tile.IsTile || tile.IsFossil)
                        {
                            t[j] = true;
                        }
                        else
                        {
                            t[j] = false;
                        }
                    }
                    else
                    {
                        t[j] = false;
                    }
                }
                else
                {
                    t[j] = false;
                }
            }

            rtn[i] = t;
        }

        return rtn;
    }

	void Update()
	{
		// kAppearArea becomes kSelect on the first Update after the frame is built, and input is
		// read later in that same call.
		if (mState == eState.kAppearArea)
		{
			mState = eState.kSelect;
		}

		if (mState != eState.kSelect) return;

		// GetMouseButton is true on every frame the button is held. Dragging therefore re-picks
		// each time the pointer enters a slot whose tile differs from mSelectTile.
		if (Input.GetMouseButton(0))
		{
			mIsTouchTile = true;
			var slot = NewMatch3Stage.Self.GetSlot(Input.mousePosition);
			if (slot != null && slot.IsEnable && slot.LinkedTile != null && mSelectTile != slot.LinkedTile)
			{
				// 듀토에서 사용되는 슬롯
				if (!NewTutorialManager.Self.IsMovingStartSlot(slot.Index))
					return;

                // The first accepted pick removes the whole-board area display: its dimm holes,
                // the cursor's children and the cursor itself. Nulling mCursor makes this run only
                // once.
                if (mCursor != null)
                {
                    for (var i = 0; i < mDimmHoles.Count; ++i)
                        Spawner.Despawn(mDimmHoles[i]);

                    // The hole list is emptied here, so ClickTile rebuilds holes for the marked
                    // tiles from the pool.
                    mDimmHoles.Clear();

                    var ptr = mCursor.transform;
                    for (var i = 0; i < ptr.childCount; ++i)
                        Spawner.Despawn(ptr.GetChild(i).gameObject);
                    GameObject.DestroyImmediate(mCursor);
                    mCursor = null;
                }

				ClickTile(slot);
			}
		}

        // Releasing after a pick commits the skill. Setting kSelected stops all further input
        // handling. A release with nothing picked does nothing, and selection continues.
        if (Input.GetMouseButtonUp(0) && mSelectTile != null)
        {
            NewTutorialManager.Self.UsedSkill(4);

            ClearDimm();

            mState = eState.kSelected;

            for (int i = 0; i < mSelectedTiles.Count; i++)
            {
                // Bullet i starts after i × 0.3 s, all from the picked tile's world position. For
                // example, three tiles get delays of 0, 0.3 and 0.6 s.
                NewSkillFrogBullet.Create(mSelectTile.transform.position, mSelectedTiles[i], i * 0.3f);
            }

            mAnimator.Play("skill_green_boom");
            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kUseSkillGreen);
            StartCoroutine(CheckEnd());
        }
	}

	IEnumerator ChangeSelectTile()
	{
		yield return new WaitForSeconds(0.7f);

		if (!mIsTouchTile)
		{
			StartCoroutine(ChangeSelectTile());
		}
	}

	/// <summary>
	/// Only a slot holding a tile or fossil is accepted. The dimm-hole pool is resized to the
	/// number of marked tiles, then each marked tile gets a hole and a tinted frame, and Callback
	/// runs last.
	/// </summary>
	void ClickTile(NewSlot slot)
	{
		if (slot.LinkedTile == null) return;
		if (!slot.LinkedTile.IsTile && !slot.LinkedTile.IsFossil) return;

		mSelectTile = slot.LinkedTile;
		mSelectedTiles = GetSkillArea(slot, mLevel);

        // Worked example of the resize: with 2 holes and 5 tiles, 3 are spawned; with 5 holes and
        // 2 tiles, holes 0–1 are activated and 2–4 hidden.
        if(mDimmHoles.Count < mSelectedTiles.Count)
        {
            int dimms = mDimmHoles.Count;
            for (int i = dimms; i < mSelectedTiles.Count; i++)
            {
                GameObject dimmObj = Spawner.Spawn("Puzzle_Mob/prefab/obj_dimmhole", Match3Hierarchy.Self.EfxRoot);
                dimmObj.transform.localScale = new Vector3(2.0f, 2.0f);
                mDimmHoles.Add(dimmObj);
            }

        }else if(mDimmHoles.Count > mSelectedTiles.Count)
        {
            int dimmsCount = mDimmHoles.Count;

            for (int i = 0; i < mSelectedTiles.Count; i++)
            {
                mDimmHoles[i].SetActive(true);
            }

            for (int i = mSelectedTiles.Count; i < dimmsCount; i++)
            {
                mDimmHoles[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < mSelectedTiles.Count; i++)
            {
                mDimmHoles[i].SetActive(true);
            }
        }

		// Frames from the previous pointer position are destroyed before the new set is spawned,
		// so only the current pick's frames show.
		ClearFrame ();

		for (int i = 0; i < mSelectedTiles.Count; i++)
		{
            GameObject dimmHole = mDimmHoles[i];
            Vector3 dimmPos = mSelectedTiles[i].transform.localPosition;
            // The hole sits at local z -3 and the frame at z 2, which keeps them on separate
            // depths over the same tile.
            dimmPos.z = -3f;
            dimmHole.transform.localPosition = dimmPos;

            var frame = Spawner.Spawn("Puzzle_Mob/prefab/obj_skillarea_left_right_top_bottom", Match3Hierarchy.Self.EfxRoot);
			frame.transform.localPosition = new Vector3(mSelectedTiles[i].transform.localPosition.x, mSelectedTiles[i].transform.localPosition.y, 2f);
			frame.transform.localScale = Vector3.one;
            mSeletFrames.Add(frame);
            frame.transform.FindChild("1").GetComponent<SpriteRenderer>().color = new Color(0, 255.0f / 255.0f, 0);
            frame.transform.FindChild("2").GetComponent<SpriteRenderer>().color = new Color(190.0f / 255.0f, 255.0f / 255.0f, 100.0f / 255.0f);
            frame.transform.FindChild("3").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
		}

        Callback();
	}

	/// <summary>
	/// Waits 0.3 s, then polls every frame until the shared bullet list is empty before ending the
	/// skill.
	/// </summary>
	IEnumerator CheckEnd()
	{
		yield return new WaitForSeconds(0.3f);
		while (!NewSkillFrogBullet.IsEnd())
		{
			yield return null;
		}

		End();
	}
	
	/// <summary>
	/// Takes every tile of the picked tile's type, drops those with no slot or a disabled slot,
	/// sorts them by distance from the picked slot and keeps the first mCount. If fewer remain, all
	/// are kept; for example, mCount 5 with 3 candidates returns 3.
	/// </summary>
	List<NewTile> GetSkillArea(NewSlot slot, int lv)
	{
		List<NewTile> rtn = NewMatch3Stage.Self.GetTiles(slot.LinkedTile.Type);
	
		// Walking backwards keeps RemoveAt from shifting entries that have not been visited yet.
		for (int i = rtn.Count - 1; i >= 0; i--)
		{
			var s = rtn[i].LinkedSlot;
			if (s != null)
			{
				if (!s.IsEnable)
				{
					rtn.RemoveAt(i);
				}
			}
			else
			{
				rtn.RemoveAt(i);
			}
		}

		int count = mCount;
		// The comparator returns 1 when a is at least as far as b and -1 otherwise, which gives
		// ascending distance.
		rtn.Sort((a, b) =>
		{
			if (GetDistance(slot, a.LinkedSlot) >= GetDistance(slot, b.LinkedSlot))
			{
				return 1;
			}
			else
			{
				return -1;
			}
		});

		if (rtn.Count < count)
		{
			count = rtn.Count;
		}

		return rtn.GetRange(0, count);
	}

    /// <summary>
    /// Each axis difference is truncated to int before squaring, and the root is truncated again.
    /// For example, dx 3.7 and dy 4.2 become 3 and 4, giving 5.
    /// </summary>
    private int GetDistance(NewSlot standard, NewSlot compare)
    {
        int first = Mathf.Abs((int)(standard.gameObject.transform.localPosition.x - compare.gameObject.transform.localPosition.x));
        int second = Mathf.Abs((int)(standard.gameObject.transform.localPosition.y - compare.gameObject.transform.localPosition.y));

        return (int)(Mathf.Sqrt((first * first) + (second * second)));
    }

    /// <summary>
    /// Destroys every recorded frame and empties the list, so repeated calls are harmless.
    /// </summary>
    private void ClearFrame()
    {
        for (int i = 0; i < mSeletFrames.Count; i++)
        {
            GameObject.DestroyImmediate(mSeletFrames[i]);
        }
        mSeletFrames.Clear();
    }
}
