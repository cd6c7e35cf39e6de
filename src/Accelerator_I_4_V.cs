// ================================================================================
//file         : Accelerator_I_4_V.cs
//date         : 2014. 06. 09
//desc         : ============================ 가속기 엠프 ===========================
// ================================================================================


using UnityEngine;
using System.Collections;
using DG.Tweening;
using Puzzle.Model;


public class Accelerator_I_4_V : NewSlotAddOn
{
    /// <summary>
    /// Set by the first Hit and reset by Init. A repeated Hit returns true without replaying sound,
    /// animation or counting.
    /// </summary>
    bool mIsHit = false;
    /// <summary>
    /// Loaded in Init for this add-on's own attribute. It provides tile_bonus_ per counted cell and
    /// skill_gauge_charge_ for the bullet.
    /// </summary>
    ModelAccelerator_Data.Data mData;
    Transform mLaserUp;
    Transform mLaserDown;
    Transform mHeadUp;
    Transform mHeadDown;
    GameObject mBoom;

    protected override void Awake()
    {
        base.Awake();
        mLaserUp = transform.FindChild("boom/laser/las_u/img");
        mLaserDown = transform.FindChild("boom/laser/las_d/img");
        mHeadUp = transform.FindChild("boom/head/head_u");
        mHeadDown = transform.FindChild("boom/head/head_d");
        // A missing "boom" child makes FindChild return null, and this line then throws, so the
        // prefab must have all these paths.
        mBoom = transform.FindChild("boom").gameObject;
    }

    public override void Init()
    {
        base.Init();
        mIsHit = false;
        mData = NewDataManager.AcceleratorData.Get((int)eSlotAttr.kAccelerator_I_4_V);
        mAnimator.Play("slot_amp_cross_appear", false);
        mBoom.gameObject.SetActive(false);
    }

    /// <summary>
    /// Walks rows from 9 away back toward the slot and stops at the farthest one that is enabled
    /// and free of objects. Disabled cells closer in do not shorten the beam. With no such cell,
    /// length is 0.
    /// </summary>
    void SetDimensions(Transform laser, Transform head, Vector2 slotPos, int yDir)
    {
        int length = 0;
        for (int i = 9; i > 0; --i)
        {
            NewSlot slot = NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y + yDir * i);
            if (slot != null && slot.IsEnable && (false == slot.IsObject))
            {
                length = i;
                break;
            }
        }

        // Scale follows reach: 8 cells give 2.1 and 2 cells give 0.525.
        laser.transform.localScale = new Vector3(length / 8f * 2.1f, 1f, 1f);
        // The head moves 80 local units per row, for example length 5 with yDir 1 ends at y = 400.
        // It is started on the manager, so it is not tied to this add-on's lifetime.
        NewMatch3Manager.Self.StartCoroutine(MoveHead(head, length * 80 * yDir));
    }

    public override bool Hit(NewSlot slot)
    {
        if (mIsHit) return true;
        mIsHit = true;
        IsRemove = true;
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kApplyAmp4);
        mAnimator.Play("slot_amp_cross_pop", false);
        // Release is deferred until the pop animation finishes.
        mAnimator.SetEndCallback(() => 
        {
            Release();
        });

        Vector2 slotPos = slot.GetPosition();
        SetDimensions(mLaserDown, mHeadDown, slotPos, -1);
        SetDimensions(mLaserUp, mHeadUp, slotPos, 1);
        NewMatch3Manager.Self.StartCoroutine(SetCount(slot));
        NewMatch3Stage.Self.AmpBulletMove(slot.transform.position, mData.skill_gauge_charge_, eSlotAttr.kAccelerator_I_4_V);

        return true;
    }

    IEnumerator MoveHead(Transform head, float length)
    {
        head.localPosition = Vector3.zero;
        Vector3 from = Vector3.zero;
        Vector3 to = new Vector3(0, length, 0);
        float t = 0f;
        // After a 0.16 s hold, the head lerps over 0.167 s. Lerp clamps per at 1, so the final
        // frame sits exactly on the target before the loop exits.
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
        // Keeps the hit slot waiting until all nine steps of the sweep have run, about 0.9 s.
        slot.IsWait = true;
        Vector2 slotPos = slot.GetPosition();
        NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y), mData.tile_bonus_);
        // The counter advances inside the body, giving steps 1 to 9. Each step adds tile_bonus_ to
        // the rows count below and above, 0.1 s apart. The reach is always 9, independent of the
        // laser length.
        for (int count = 0; count != 9;)
        {
            yield return new WaitForSeconds(0.1f);
            ++count;
            NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y - count), mData.tile_bonus_);
            NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y + count), mData.tile_bonus_);
        }
        slot.IsWait = false;
    }

    public override void Release()
    {
        base.Release();
    }
}
