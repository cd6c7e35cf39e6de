/*
 * A slot add-on that flips the slot between lowered and raised at each turn end. Lowered closes
 * the slot, clears its tile's count and shrinks the tile and add-ons to 0.8 scale. Raised restores
 * the slot type saved in Ready and scales everything back to 1. Ready records the starting state
 * and the original type before applying them.
 */
using UnityEngine;
using System.Collections;

public class Elevator : NewSlotAddOn
{
    protected bool mIsDown;
    protected bool mIsUsedTurn;

    Puzzle.Model.eSlotType mSlotType;

    public override void Init()
    {
        base.Init();
    }

    public override void Ready(NewSlot slot)
    {
        mIsDown = slot.SlotData.elevator_state_;
        mSlotType = slot.SlotData.type_;

        Set(slot);

        mIsUsedTurn = false;
    }

    IEnumerator SetScale(NewSlot slot, Vector3 from, Vector3 to)
    {
        // The slot waits during the scale animation, which lasts about 0.45 s because t grows by
        // 2.2 per second.
        slot.IsWait = true;

        var tile = slot.LinkedTile;

        float t = 0.0f;

        while(true)
        {
            t += Time.deltaTime * 2.2f;
            Vector3 s = Vector3.Lerp(from, to, t);

            if(tile != null)
            {
                tile.transform.localScale = s;
            }

            slot.SetAddOnScale(s);

            if(t >= 1.0f)
                break;

            yield return null;
        }

        slot.IsWait = false;
    }

    void Set(NewSlot slot)
    {
        if(mIsDown)
        {
            slot.SlotData.type_ = Puzzle.Model.eSlotType.kClose;
            var tile = slot.LinkedTile;

            if(tile != null)
            {
                tile.ClearCount();
            }

            StartCoroutine(SetScale(slot, Vector3.one, Vector3.one * 0.8f));

            mAnimator.Play("slot_elevator_down");
            mAnimator.SetEndCallback(delegate()
            {

            });
        }
        else
        {
            slot.SlotData.type_ = mSlotType;
            StartCoroutine(SetScale(slot, Vector3.one * 0.8f, Vector3.one));

            mAnimator.Play("slot_elevator_up");
            mAnimator.SetEndCallback(delegate()
            {

            });
        }
    }

    public override void TurnStart(NewSlot slot)
    {
        mIsUsedTurn = false;
    }

    public override void TurnEnd(NewSlot slot)
    {
        // The flip happens at most once per turn, and TurnStart allows it again.
        if(mIsUsedTurn == false)
        {
            mIsUsedTurn = true;

            mIsDown = !mIsDown;
            Set(slot);
        }
    }    
}
