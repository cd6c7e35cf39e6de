// ================================================================================
//file         : Accelerator_I_4_H.cs
//date         : 2014. 06. 09
//desc         : ============================ 가속기 엠프 ===========================
// ================================================================================


using UnityEngine;
using System.Collections;
using DG.Tweening;
using Puzzle.Model;


public class Accelerator_I_4_H : NewSlotAddOn
{
    /// <summary>
    /// Set by the first Hit and cleared by Init. Any later Hit returns early, so the sound, the
    /// animation and the bonus sweep run once per Init.
    /// </summary>
    bool mIsHit = false;
    /// <summary>
    /// Row for this add-on's attribute, loaded in Init. It supplies tile_bonus_ for each counted
    /// cell and skill_gauge_charge_ for the bullet sent from Hit.
    /// </summary>
    ModelAccelerator_Data.Data mData;
    Transform mLaserLeft;
    Transform mLaserRight;
    Transform mHeadLeft;
    Transform mHeadRight;
    GameObject mBoom;

    protected override void Awake()
    {
        base.Awake();
        mLaserLeft = transform.FindChild("boom/laser/las_l/img");
        mLaserRight = transform.FindChild("boom/laser/las_r/img");
        mHeadLeft = transform.FindChild("boom/head/head_l");
        mHeadRight = transform.FindChild("boom/head/head_r");
        // FindChild returns null for an absent path, and .gameObject on that null throws here, so
        // the prefab must contain these child paths.
        mBoom = transform.FindChild("boom").gameObject;
    }

    public override void Init()
    {
        base.Init();
        mIsHit = false;
        mData = NewDataManager.AcceleratorData.Get((int)eSlotAttr.kAccelerator_I_4_H);
        mAnimator.Play("slot_amp_cross_appear", false);
        mBoom.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scans from 9 cells out back toward the slot and keeps the farthest cell that is enabled and
    /// holds no object. Cells past a gap still count. If no cell qualifies, length stays 0.
    /// </summary>
    void SetDimensions(Transform laser, Transform head, Vector2 slotPos, int xDir)
    {
        int length = 0;
        for (int i = 9; i > 0; --i)
        {
            NewSlot slot = NewMatch3Stage.Self.GetSlot((int)slotPos.x + xDir * i, (int)slotPos.y);
            if (slot != null && slot.IsEnable && (false == slot.IsObject))
            {
                length = i;
                break;
            }
        }

        // The laser's X scale grows with reach: 8 cells give 2.1, 4 cells give 1.05, and 0
        // collapses it.
        laser.transform.localScale = new Vector3(length / 8f * 2.1f, 1f, 1f);
        // The head travels 80 local units per cell in the scan direction. For example, length 3
        // with xDir -1 ends at x = -240. The coroutine runs on the manager, so it lives as long as
        // the manager, not this add-on.
        NewMatch3Manager.Self.StartCoroutine(MoveHead(head, length * 80 * xDir));
    }

    public override bool Hit(NewSlot slot)
    {
        if (mIsHit) return true;
        mIsHit = true;
        IsRemove = true;
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kApplyAmp4);
        mAnimator.Play("slot_amp_cross_pop", false);
        // Release waits until the pop animation ends, so the add-on stays alive while the beam
        // plays.
        mAnimator.SetEndCallback(() => 
        {
            Release();
        });

        Vector2 slotPos = slot.GetPosition();
        SetDimensions(mLaserLeft, mHeadLeft, slotPos, -1);
        SetDimensions(mLaserRight, mHeadRight, slotPos, 1);
        NewMatch3Manager.Self.StartCoroutine(SetCount(slot));
        NewMatch3Stage.Self.AmpBulletMove(slot.transform.position, mData.skill_gauge_charge_, eSlotAttr.kAccelerator_I_4_H);

        return true;
    }

    IEnumerator MoveHead(Transform head, float length)
    {
        head.localPosition = Vector3.zero;
        Vector3 from = Vector3.zero;
        Vector3 to = new Vector3(length, 0, 0);
        float t = 0f;
        // The head holds at the origin for 0.16 s, then covers the distance in 0.167 s.
        // Vector3.Lerp clamps per at 1, so the last frame lands exactly on the target.
        yield return new WaitForSeconds(0.16f);
        while (true)
        {
            t += Time.deltaTime;
            float per = t / 0.167f;
            head.localPosition = Vector3.Lerp(from, to, per);
            if (per >= 1f) break;
            yield return null;
        }
    }

    IEnumerator SetCount(NewSlot slot)
    {
        // IsWait stays true for the whole sweep, about 0.9 s, and clears only after the ninth
        // step.
        slot.IsWait = true;
        Vector2 slotPos = slot.GetPosition();
        NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y), mData.tile_bonus_);
        // count runs 1 to 9 inside the body. Every 0.1 s it adds tile_bonus_ to the two cells one
        // column further out on each side. The sweep always takes 9 steps, whatever laser length
        // SetDimensions found.
        for (int count = 0; count != 9;)
        {
            yield return new WaitForSeconds(0.1f);
            ++count;
            NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x - count, (int)slotPos.y), mData.tile_bonus_);
            NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x + count, (int)slotPos.y), mData.tile_bonus_);
        }
        slot.IsWait = false;
    }

    public override void Release()
    {
        base.Release();
    }
}
