/*
 * Runs the blue hero skill, which lets the player swap adjacent tiles a set number of times taken
 * from the hero level data. Init plays the appear animation and frames the skill area when it
 * ends; Update reads taps and drags only while the state is kSelect. A first tap picks a source
 * slot, and either a tap on an orthogonal neighbour or a drag past 33 screen pixels picks the
 * target. Each swap tags both tiles with a matching index, lowers the remaining count and
 * refreshes the labels; at zero the state becomes kSelected and End follows half a second later.
 */
using Puzzle;
using System.Collections;
using UnityEngine;
using Global = Puzzle.Global;

public class NewSkillOwl : NewSkill
{
    /// <summary>
    /// Source slot of the pending swap, or null when nothing is selected.
    /// </summary>
    private NewSlot mSelectedSlot;
    /// <summary>
    /// Screen position of the last press; drags are measured from it.
    /// </summary>
    private Vector3 mSelectMousePosition;
    /// <summary>
    /// The count label and its underlay copy, both set by SetCount to the swaps left.
    /// </summary>
    private UILabel[] mCountLabels;
    /// <summary>
    /// Swaps left; reaching zero ends the skill.
    /// </summary>
    private int mSwapCount;
    /// <summary>
    /// Swaps granted at Init, used with mSwapCount to number each swap.
    /// </summary>
    private int mTotalSwapCount;

    void Awake()
    {
        mCountLabels = new UILabel[2];
        mCountLabels[0] = transform.FindChild("efx/leftcount/Label_left").GetComponent<UILabel>();
        mCountLabels[1] = transform.FindChild("efx/leftcount/Label_left/under").GetComponent<UILabel>();
    }

    // -----------------------------------------------------------------------------
    protected override void Init()
    {
        // Cancels a DelayEnd still pending from an earlier activation so it cannot end this one.
        StopAllCoroutines();
        base.Init();

        mTotalSwapCount = mSwapCount = GetCount(mLevel);

        SetCount();

        mAnimator = NewAnimator.Get(gameObject);

        SoundManager.Inst.Play(eSndEfm.kHeroBlue);

        mAnimator.Play("skill_blue_appear", false);
        // The area frame and state change wait until the appear animation has finished.
        mAnimator.SetEndCallback(() =>
        {
            SoundManager.Inst.Play(eSndEfm.kSkillBlue);
            mAnimator.Play("skill_blue_select", false);

            NewSkill.MakeSkillAreaFrame(mCursor, GetSkillArea(1), new Color[] { new Color(0f, 100f / 255f, 1f), new Color(0f, 1f, 1f), new Color(1f, 1f, 1f) }, this, mDimmHoles, false);

            mState = eState.kAppearArea;
            mCursor.transform.localScale = new Vector3(0f, 0f);
        });
    }

    // -----------------------------------------------------------------------------
    protected override int GetCount(int lv)
    {
        int[] data = HeroLevelDataManager.GetSkillEff(Global.eHeroType.kBlue, lv);
        return data[0];
    }

    // -----------------------------------------------------------------------------
    protected override void End()
    {
        base.End();
    }

    // -----------------------------------------------------------------------------
    void SetCount()
    {
        string text = mSwapCount.ToString();
        mCountLabels[0].text = text;
        mCountLabels[1].text = text;
    }

    // -----------------------------------------------------------------------------
    void SelectTileSlot(NewSlot slot)
    {
        // Cleared first so a slot that fails the checks leaves nothing selected.
        mSelectedSlot = null;

        // A source must be enabled, non-empty, not an object and not kDarkJumping, and the
        // tutorial must allow moves starting there.
        if (slot != null && !slot.IsEmpty &&
            slot.IsEnable && !slot.IsObject &&
            slot.TileType != MatchThree.eTileType.kDarkJumping &&
            NewTutorialManager.Self.IsMovingStartSlot(slot.Index))
        {
            mSelectedSlot = slot;
            mSelectedSlot.LinkedTile.Select();
        }
    }

    // -----------------------------------------------------------------------------
    void Update()
    {
        UpdateCursor();

        if (mState != eState.kSelect)
            return;

        NewSlot focusedSlot = null;

        if (Input.GetMouseButtonDown(0))
        {
            mSelectMousePosition = Input.mousePosition;

            focusedSlot = NewMatch3Stage.Self.GetSlot(mSelectMousePosition);
            if (null != focusedSlot)
            {
                if (focusedSlot.LinkedTile != null)
                {
                    if (mSelectedSlot == null)
                    {
                        SelectTileSlot(focusedSlot);
                    }
                    else if (mSelectedSlot != focusedSlot)
                    {
                        Vector2 a = mSelectedSlot.GetPosition();
                        Vector2 b = focusedSlot.GetPosition();

                        float dx = b.x - a.x;
                        float dy = b.y - a.y;

                        bool isDifferent = false;

                        // Only orthogonal neighbours swap. With a at (2,3), b at (2,4) gives dx 0
                        // and dy 1 and stays the target, while (3,4) or (2,5) sets isDifferent and
                        // moves the selection to b.
                        if (dx == 0 || dy == 0)
                        {
                            if (Mathf.Abs(dx) > 1 || Mathf.Abs(dy) > 1)
                                isDifferent = true;
                        }
                        else
                        {
                            isDifferent = true;
                        }

                        if (isDifferent)
                        {
                            if (mSelectedSlot.LinkedTile != null)
                                mSelectedSlot.LinkedTile.Idle();

                            // If b becomes selected it equals focusedSlot, so the swap step below
                            // is skipped for this press.
                            SelectTileSlot(focusedSlot);
                        }
                    }
                    else if (mSelectedSlot == focusedSlot)
                    {
                        if (mSelectedSlot.LinkedTile != null)
                            mSelectedSlot.LinkedTile.Idle();

                        // Tapping the selected slot again deselects it without swapping.
                        mSelectedSlot = null;
                        focusedSlot = null;
                    }
                }
                else
                {
                    focusedSlot = null;
                }
            }
        }

        if (mSelectedSlot != null)
        {
            // Drops the selection once the tutorial no longer allows moves from that slot.
            if (!NewTutorialManager.Self.IsMovingStartSlot(mSelectedSlot.Index))
            {
                mSelectedSlot = null;
                return;
            }

            if (focusedSlot != null && mSelectedSlot != focusedSlot)
            {
                if (!focusedSlot.IsEmpty && focusedSlot.IsEnable && !focusedSlot.IsObject &&
                    focusedSlot.TileType != MatchThree.eTileType.kDarkJumping &&
                    NewTutorialManager.Self.IsMovingEndSlot(focusedSlot.Index))
                {
                    NewTutorialManager.Self.Moved();

                    // Numbers swaps from 1001. With 3 granted, the first swap gives 3-3+1+1000 =
                    // 1001 and the second 1002.
                    int matchingIndex = mTotalSwapCount - mSwapCount + 1 + 1000;
                    mSelectedSlot.LinkedTile.MatchingIndex = matchingIndex;
                    focusedSlot.LinkedTile.MatchingIndex = matchingIndex;

                    SoundManager.Inst.Play(eSndEfm.kUseSkillBlue);

                    NewMatch3Stage.Self.Swap(mSelectedSlot, focusedSlot);

                    --mSwapCount;
                    SetCount();
                    if (mSwapCount <= 0)
                    {
                        mState = eState.kSelected;
                        StartCoroutine(DelayEnd());
                    }

                    mSelectedSlot = null;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                Vector2 pos = mSelectedSlot.GetPosition();
                Vector3 screenPos = Input.mousePosition;

                // Threshold in screen pixels; horizontal movement is tested before vertical.
                float tileWidth = 33f;

                NewSlot slot = null;
                float dx = mSelectMousePosition.x - screenPos.x;
                float dy = mSelectMousePosition.y - screenPos.y;

                // dx is press minus current, so dx below -33 means the pointer moved right and the
                // target is x+1. Input.mousePosition y grows upward, so dy below -33 targets y+1.
                if (dx < -tileWidth)
                {
                    slot = NewMatch3Stage.Self.GetSlot((int)pos.x + 1, (int)pos.y);
                }
                else if (dx > tileWidth)
                {
                    slot = NewMatch3Stage.Self.GetSlot((int)pos.x - 1, (int)pos.y);
                }
                else if (dy < -tileWidth)
                {
                    slot = NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y + 1);
                }
                else if (dy > tileWidth)
                {
                    slot = NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y - 1);
                }

                if (slot != null && !slot.IsEmpty && slot.IsEnable && !slot.IsObject && slot.TileType != MatchThree.eTileType.kDarkJumping && NewTutorialManager.Self.IsMovingEndSlot(slot.Index))
                {
                    NewTutorialManager.Self.Moved();

                    SoundManager.Inst.Play(eSndEfm.kUseSkillBlue);

                    int matchingIndex = mTotalSwapCount - mSwapCount + 1 + 1000;
                    mSelectedSlot.LinkedTile.MatchingIndex = matchingIndex;
                    slot.LinkedTile.MatchingIndex = matchingIndex;

                    NewMatch3Stage.Self.Swap(mSelectedSlot, slot);
                    // Clearing the selection stops the drag from swapping again on later frames
                    // while the button is still down.
                    mSelectedSlot = null;

                    --mSwapCount;
                    SetCount();
                    if (mSwapCount <= 0)
                    {
                        mState = eState.kSelected;
                        StartCoroutine(DelayEnd());
                    }
                }
            }
        }
    }

    // -----------------------------------------------------------------------------
    IEnumerator DelayEnd()
    {
        // Half-second pause after the last swap before ending.
        yield return new WaitForSeconds(0.5f);

        End();
    }
}
