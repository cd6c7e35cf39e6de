/*
 * Drives a shape-goal signpost in a match-3 stage. The public Set spawns the signpost; once its
 * intro animation ends, it adds a pattern child with five tile sprites, copies the goal queue and
 * shows the first goal. Matching takes the slots of a match, keeps those of the goal's colour and
 * searches them for the goal's shape. On success it marks those slots, drops the goal and shows
 * the next one a second later through DelaySet. The stage clears when the queue empties. Update
 * runs a 2-second timer that turns mAngle by 90 degrees, and Self is the latest instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Puzzle.Model;

public class NewShapeMatch
{
    public static NewShapeMatch Self;

    private NewAnimator mAnimator;
    private NewAnimator mPatternAnimator;
    private UILabel mCountLabel;
    private SpriteRenderer[] mTiles = new SpriteRenderer[5];
    /// <summary>
    /// Goal queue. Index 0 is the goal shown and checked, and Count reports how many goals remain.
    /// </summary>
    private List<InfoShapeMatch> mInfos = new List<InfoShapeMatch>();
    private float mAngle;
    private float mFromAngle;
    /// <summary>
    /// mTime counts down to the next 90-degree step; mDeltaTime accumulates time while mFromAngle
    /// differs from mAngle.
    /// </summary>
    private float mTime = 2f;
    private float mDeltaTime = 2f;

    public int Count
    {
        get { return mInfos.Count; }
    }

    public NewShapeMatch()
    {
        Self = this;
    }

    public void Set(List<InfoShapeMatch> infos)
    {
        GameObject go = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_signpost")) as GameObject;
        go.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
        go.transform.localPosition = new Vector3(0, 300, 0);
        go.transform.localScale = Vector3.one;

        mCountLabel = go.transform.FindChild("leftcount").GetComponent<UILabel>();

        mAnimator = NewAnimator.Get(go);
        mAnimator.Play("signpost_intro", false);
        // The start sound is delayed 3 seconds by a coroutine run on the signpost's animator.
        mAnimator.StartCoroutine(PlaySoundStand());
        // Everything in this callback waits for the intro to end. Until then mPatternAnimator and
        // mTiles stay unset and mInfos stays empty, so on a new instance Matching returns false.
        mAnimator.SetEndCallback(
        () =>
        {
            mAnimator.Play("signpost_idle", false);

            go = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_signpost_pattern")) as GameObject;
            go.transform.parent = mAnimator.transform;
            go.transform.localPosition = new Vector3(-10, 140, 0);
            go.transform.localScale = Vector3.one;

            mPatternAnimator = NewAnimator.Get(go);
            for (int n = 0; n < mTiles.Length; n++)
            {
                // The pattern prefab needs children named tile1 to tile5 carrying SpriteRenderers,
                // one for each entry of mTiles.
                mTiles[n] = mPatternAnimator.transform.FindChild("tile" + (n + 1)).GetComponent<SpriteRenderer>();
            }

            mInfos.Clear();
            for (int n = 0; n < infos.Count; n++)
            {
                mInfos.Add(infos[n]);
            }

            Set();
        });
    }

    private IEnumerator PlaySoundStand()
    {
        yield return new WaitForSeconds(3f);
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginShapeBoard);
    }

    private void SetAngle()
    {
    }

	/// <summary>
	/// While mFromAngle and mAngle differ, only mDeltaTime grows. Otherwise, when isReady,
	/// mDeltaTime resets and mTime counts down. Each time mTime drops below zero, mAngle turns by
	/// 90 and the 2-second countdown restarts.
	/// </summary>
	public void Update(bool isReady)
	{
		if (mFromAngle != mAngle)
		{
			mDeltaTime += Time.deltaTime;
			SetAngle();
		}
		else if (isReady)
		{
            mDeltaTime = 0f;
			
            mTime -= Time.deltaTime;
			if (mTime < 0f)
			{
				mAngle += 90f;
                mTime = 2f;
			}
			SetAngle();
		}
	}

    /// <summary>
    /// Restarts the rotation state and shows the first queued goal: its pattern animation and
    /// colour, with the label showing the queue length. An empty queue plays the clear animation,
    /// clears the stage and hides the pattern.
    /// </summary>
    private void Set()
    {
        mAngle = 0f;
        mFromAngle = 0f;
        mTime = 2f;

        SetAngle();

        mCountLabel.text = mInfos.Count.ToString();

        if (mInfos.Count > 0)
        {
            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginShapeGoal);

            InfoShapeMatch info = mInfos[0];
            switch (info.shape_type_)
            {
                case eShapeMatchType.kStraight3:
                    mPatternAnimator.Play("signpost_parts_pattern_3", false);
                    SetTileSprite(info.color_type_);
                    break;

                case eShapeMatchType.kStraight4:
                    mPatternAnimator.Play("signpost_parts_pattern_4", false);
                    SetTileSprite(info.color_type_);
                    break;

                case eShapeMatchType.kStraight5:
                    mPatternAnimator.Play("signpost_parts_pattern_5", false);
                    SetTileSprite(info.color_type_);
                    break;

                case eShapeMatchType.kL:
                    mPatternAnimator.Play("signpost_parts_pattern_L", false);
                    SetTileSprite(info.color_type_);
                    break;

                case eShapeMatchType.kT:
                    mPatternAnimator.Play("signpost_parts_pattern_T", false);
                    SetTileSprite(info.color_type_);
                    break;
            }

            // Stage 15 with a kNormal_1 goal also opens its tutorial popup.
            if (info.color_type_ == MatchThree.eTileType.kNormal_1 && NewMatch3Manager.Self.StageIndex == 15)
            {
                NewTutorialManager.Self.Show15StagePopup();
            }
        }
        else
        {
            mAnimator.Play("signpost_clear", false);
            NewMatch3Stage.Self.ClearStage();
            mPatternAnimator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a tile colour to its small sprite name; colours not listed keep the red default. All
    /// five pattern tiles get the same sprite.
    /// </summary>
    private void SetTileSprite(MatchThree.eTileType type)
    {
        string sprite_name = "tile_red_s";
        switch (type)
        {
            case MatchThree.eTileType.kNormal_1: sprite_name = "tile_red_s"; break;
            case MatchThree.eTileType.kNormal_2: sprite_name = "tile_orange_s"; break;
            case MatchThree.eTileType.kNormal_3: sprite_name = "tile_yellow_s"; break;
            case MatchThree.eTileType.kNormal_4: sprite_name = "tile_green_s"; break;
            case MatchThree.eTileType.kNormal_5: sprite_name = "tile_blue_s"; break;
            case MatchThree.eTileType.kNormal_6: sprite_name = "tile_purple_s"; break;
            case MatchThree.eTileType.kNone: sprite_name = "tile_gray_s"; break;
        }

        Sprite sprite = NewMatch3Stage.Self.GetMobCommonSprite(sprite_name);
        for(int i = 0; i < mTiles.Length; ++i)
        {
            mTiles[i].sprite = sprite;
        }
    }

    /// <summary>
    /// Walks from slot one grid step at a time in direction (dirX, dirY). It adds each neighbour
    /// with the same TileType as the slot it came from, and stops after depth steps, at a gap or at
    /// a different type. The start slot is not added. Neighbours are found by exact position
    /// equality, so a step is one whole unit of GetPosition. Example: with same-type slots at y =
    /// 0, 1, 2 and 3, starting at y = 0 in direction (0, 1) with depth 2 returns the slots at y = 1
    /// and 2.
    /// </summary>
    private void GetSlots(List<NewSlot> slots, List<NewSlot> rSlots, NewSlot slot, int dirX, int dirY, int depth)
    {
        if (depth <= 0) return;

        depth--;
        Vector2 position = slot.GetPosition();
        position.x += dirX;
        position.y += dirY;

        for (int n = 0; n < slots.Count; n++)
        {
            NewSlot testSlot = slots[n];
            Vector2 testPosition = testSlot.GetPosition();
            if (testPosition.x == position.x && testPosition.y == position.y)
            {
                if (testSlot.TileType == slot.TileType)
                {
                    rSlots.Add(slots[n]);
                    GetSlots(slots, rSlots, slots[n], dirX, dirY, depth);
                }
                // Only the first slot at the stepped position is examined; a type mismatch there
                // ends the walk.
                break;
            }
        }
    }

    private List<NewSlot> GetSlots(List<NewSlot> slots, NewSlot slot, int dirX, int dirY, int depth)
    {
        var rSlots = new List<NewSlot>();
        GetSlots(slots, rSlots, slot, dirX, dirY, depth);
        return rSlots;
    }

    /// <summary>
    /// Returns true only when the first goal's shape is found among matchingSlots. An empty queue
    /// or a missing shape returns false and changes nothing.
    /// </summary>
    public bool Matching(List<NewSlot> matchingSlots)
    {
        if (mInfos.Count > 0)
        {
            var sameColorSlots = new List<NewSlot>();
            InfoShapeMatch info = mInfos[0];
            for (int n = 0; n < matchingSlots.Count; n++)
            {
                // A kNormal_1 goal accepts slots of any type. Other goals keep only slots of
                // exactly the goal colour, skipping types from kRect upward. GetSlots still
                // requires equal types along each run.
                if (info.color_type_ != MatchThree.eTileType.kNormal_1)
                {
                    MatchThree.eTileType matchingTileType = matchingSlots[n].TileType;
                    if (matchingTileType >= MatchThree.eTileType.kRect) continue;
                    if (info.color_type_ != matchingTileType) continue;
                }
                sameColorSlots.Add(matchingSlots[n]);
            }

            var checkingSlots = new List<NewSlot>();

            // L shape: a corner slot with two more same-type slots vertically (up first, then
            // down) and two horizontally (right first, then left), five slots in all. The first
            // corner found wins.
            if (info.shape_type_ == eShapeMatchType.kL)
            {
                if (sameColorSlots.Count < 5) return false;

                // 모양체크
                for (int n = 0; n < sameColorSlots.Count; n++)
                {
                    var fResult = GetSlots(sameColorSlots, sameColorSlots[n], 0, 1, 2);
                    if (fResult.Count < 2)
                    {
                        fResult = GetSlots(sameColorSlots, sameColorSlots[n], 0, -1, 2);
                    }

                    if (fResult.Count >= 2)
                    {
                        Debug.Log("======> " + sameColorSlots[n].name);
                        var sResult = GetSlots(sameColorSlots, sameColorSlots[n], 1, 0, 2);
                        if (sResult.Count < 2)
                        {
                            sResult = GetSlots(sameColorSlots, sameColorSlots[n], -1, 0, 2);
                        }

                        Debug.Log(sResult.Count);
                        if (sResult.Count >= 2)
                        {
                            for (int i = 0; i < fResult.Count; i++) checkingSlots.Add(fResult[i]);
                            for (int i = 0; i < sResult.Count; i++) checkingSlots.Add(sResult[i]);
                            checkingSlots.Add(sameColorSlots[n]);

                            break;
                        }
                    }
                }
            }
            else if (info.shape_type_ == eShapeMatchType.kT)
            {
                // T shape: first tries a slot with one neighbour above and one below plus two in a
                // row to the right or left. If that fails for this slot, it tries one neighbour
                // right and one left plus two up or down. Example: slots at (0,-1), (0,0), (0,1),
                // (1,0) and (2,0) match with (0,0) as the centre.
                if (sameColorSlots.Count < 5) return false;

                // 모양체크
                for (int n = 0; n < sameColorSlots.Count; n++)
                {
                    var fResult = GetSlots(sameColorSlots, sameColorSlots[n], 0, 1, 1);
                    if (fResult.Count >= 1)
                    {
                        var tResult = GetSlots(sameColorSlots, sameColorSlots[n], 0, -1, 1);
                        if (tResult.Count >= 1)
                        {
                            var sResult = GetSlots(sameColorSlots, sameColorSlots[n], 1, 0, 2);
                            if (sResult.Count < 2)
                            {
                                sResult = GetSlots(sameColorSlots, sameColorSlots[n], -1, 0, 2);
                            }

                            if (sResult.Count >= 2)
                            {
                                for (int i = 0; i < fResult.Count; i++) checkingSlots.Add(fResult[i]);
                                for (int i = 0; i < tResult.Count; i++) checkingSlots.Add(tResult[i]);
                                for (int i = 0; i < sResult.Count; i++) checkingSlots.Add(sResult[i]);
                                checkingSlots.Add(sameColorSlots[n]);

                                break;
                            }
                        }
                    }

                    // Runs only when the vertical form did not match for this slot, because a
                    // vertical match breaks out of the loop first.
                    if (checkingSlots.Count == 0)
                    {
                        fResult = GetSlots(sameColorSlots, sameColorSlots[n], 1, 0, 1);
                        Debug.Log(fResult.Count);
                        if (fResult.Count >= 1)
                        {
                            var tResult = GetSlots(sameColorSlots, sameColorSlots[n], -1, 0, 1);
                            Debug.Log(tResult.Count);
                            if (tResult.Count >= 1)
                            {
                                var sResult = GetSlots(sameColorSlots, sameColorSlots[n], 0, 1, 2);
                                if (sResult.Count < 2)
                                {
                                    sResult = GetSlots(sameColorSlots, sameColorSlots[n], 0, -1, 2);
                                }

                                Debug.Log(sResult.Count);
                                if (sResult.Count >= 2)
                                {
                                    for (int i = 0; i < fResult.Count; i++) checkingSlots.Add(fResult[i]);
                                    for (int i = 0; i < tResult.Count; i++) checkingSlots.Add(tResult[i]);
                                    for (int i = 0; i < sResult.Count; i++) checkingSlots.Add(sResult[i]);
                                    checkingSlots.Add(sameColorSlots[n]);

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (info.shape_type_ == eShapeMatchType.kStraight3)
            {
                // Three in a line: two more slots upward, else two to the right. Starting from
                // each slot in turn covers a line from its lower or left end.
                if (sameColorSlots.Count < 3) return false;

                // 모양체크
                for (int n = 0; n < sameColorSlots.Count; n++)
                {
                    var result = GetSlots(sameColorSlots, sameColorSlots[n], 0, 1, 2);
                    if (result.Count < 2)
                    {
                        result = GetSlots(sameColorSlots, sameColorSlots[n], 1, 0, 2);
                    }

                    if (result.Count >= 2)
                    {
                        for (int i = 0; i < result.Count; i++) checkingSlots.Add(result[i]);
                        checkingSlots.Add(sameColorSlots[n]);
                        break;
                    }
                }
            }
            else if (info.shape_type_ == eShapeMatchType.kStraight4)
            {
                // Four in a line: at least three further slots upward, else to the right.
                if (sameColorSlots.Count < 4) return false;

                // 모양체크
                for (int n = 0; n < sameColorSlots.Count; n++)
                {
                    var result = GetSlots(sameColorSlots, sameColorSlots[n], 0, 1, 3);
                    if (result.Count < 3)
                    {
                        result = GetSlots(sameColorSlots, sameColorSlots[n], 1, 0, 4);
                    }

                    if (result.Count >= 3)
                    {
                        for (int i = 0; i < result.Count; i++) checkingSlots.Add(result[i]);
                        checkingSlots.Add(sameColorSlots[n]);
                        break;
                    }
                }
            }
            else if (info.shape_type_ == eShapeMatchType.kStraight5)
            {
                // Five in a line: four further slots upward, else to the right.
                if (sameColorSlots.Count < 5) return false;

                // 모양체크
                for (int n = 0; n < sameColorSlots.Count; n++)
                {
                    var result = GetSlots(sameColorSlots, sameColorSlots[n], 0, 1, 4);
                    if (result.Count < 4)
                    {
                        result = GetSlots(sameColorSlots, sameColorSlots[n], 1, 0, 4);
                    }

                    if (result.Count >= 4)
                    {
                        for (int i = 0; i < result.Count; i++) checkingSlots.Add(result[i]);
                        checkingSlots.Add(sameColorSlots[n]);
                        break;
                    }
                }
            }

            Debug.Log("============> checkingSlots.Count -> " + checkingSlots.Count);
            if (checkingSlots.Count > 0)
            {
                // Only the slots forming the shape, not the whole match, get a check-mark effect,
                // and each effect is despawned when its animation ends.
                for (int i = 0; i < checkingSlots.Count; ++i)
                {
                    GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_rightmark", Match3Hierarchy.Self.EfxRoot);
                    go.transform.localPosition = checkingSlots[i].transform.localPosition;
                    NewAnimator animator = NewAnimator.Get(go);
                    animator.Play("efx_rightmark", false);
                    animator.SetEndCallback(
                        () =>
                        {
                            Spawner.Despawn(go);
                        }
                        );
                }

                NewMatch3Stage.Self.WaitCheckDrop = true;
                // Drops the met goal at once. The next goal is shown one second later by DelaySet,
                // and the stage is cleared now if no goal remains.
                mInfos.RemoveAt(0);
                mAnimator.Play("signpost_right", false);

                Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMatchingShape);
                NewMatch3Manager.Self.StartCoroutine(DelaySet());

                if (mInfos.Count == 0)
                {
                    NewMatch3Stage.Self.ClearStage();
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Waits one second so signpost_right can play before the next goal or the clear animation
    /// appears.
    /// </summary>
    private IEnumerator DelaySet()
    {
        yield return new WaitForSeconds(1f);
        Set();
    }

    /// <summary>
    /// Destroys the signpost, whose children include the pattern, then the tile renderers, and
    /// empties the queue. The null check lets this run when the signpost was never created or was
    /// already released.
    /// </summary>
    public void Release()
    {
        if (mAnimator != null)
        {
            GameObject.Destroy(mAnimator.gameObject);
            mAnimator = null;
        }

        for (int n = 0; n < mTiles.Length; n++)
        {
            GameObject.Destroy(mTiles[n]);
        }

        mInfos.Clear();
    }
}
