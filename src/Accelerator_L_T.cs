// ================================================================================
//file         : Accelerator_L_T.cs
//date         : 2014. 06. 28
//desc         : ======================== L_T 가속기 엠프 ===========================
// ================================================================================


using UnityEngine;
using System.Collections;
using DG.Tweening;
using Puzzle.Model;


public class Accelerator_L_T : NewSlotAddOn
{
    /// <summary>
    /// Guards against repeat hits until the next Init, so effects and counting fire once.
    /// </summary>
    bool mIsHit = false;
    /// <summary>
    /// Read in Init for this attribute. It holds the per-cell tile_bonus_ and the
    /// skill_gauge_charge_ sent with the bullet.
    /// </summary>
    ModelAccelerator_Data.Data mData;
    Transform mLaserLeft;
    Transform mLaserRight;
    Transform mLaserUp;
    Transform mLaserDown;
    Transform mHeadLeft;
    Transform mHeadRight;
    Transform mHeadUp;
    Transform mHeadDown;
    GameObject mBoom;

    protected override void Awake()
    {
        base.Awake();
        mLaserUp = transform.FindChild("boom/laser/las_u/img");
        mLaserDown = transform.FindChild("boom/laser/las_d/img");
        mLaserLeft = transform.FindChild("boom/laser/las_l/img");
        mLaserRight = transform.FindChild("boom/laser/las_r/img");

        mHeadUp = transform.FindChild("boom/head/head_u");
        mHeadDown = transform.FindChild("boom/head/head_d");
        mHeadLeft = transform.FindChild("boom/head/head_l");
        mHeadRight = transform.FindChild("boom/head/head_r");
        // FindChild gives null for an absent path, and this .gameObject then throws, so the prefab
        // must contain "boom" and its children.
        mBoom = transform.FindChild("boom").gameObject;
    }

    public override void Init()
    {
        base.Init();
        mIsHit = false;
        mData = NewDataManager.AcceleratorData.Get((int)eSlotAttr.kAccelerator_L_T);
        mAnimator.Play("slot_amp_cross_appear", false);
        mBoom.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the single-axis amps, a cell qualifies here when its slot type is not kClose, rather
    /// than by IsEnable. It must also hold no object. The scan goes from 9 cells out inward and
    /// keeps the farthest match, or 0.
    /// </summary>
    void SetDimensions(Transform laser, Transform head, Vector2 slotPos, int xDir, int yDir)
    {
        int length = 0;
        for (int i = 9; i > 0; --i)
        {
            NewSlot slot = NewMatch3Stage.Self.GetSlot((int)slotPos.x + xDir * i, (int)slotPos.y + yDir * i);
            if (slot != null
                && slot.SlotData.type_ != eSlotType.kClose
                && (false == slot.IsObject))
            {
                length = i;
                break;
            }
        }

        // One factor for all four straight rays: 8 cells scale to 2.1 and 6 cells to 1.575.
        laser.transform.localScale = new Vector3(length / 8f * 2.1f, 1f, 1f);
        // One of xDir and yDir is 0 for each call in Hit, so the head moves 80 units per cell
        // along a single axis. For example, length 4 on (0, -1) ends at y = -320.
        NewMatch3Manager.Self.StartCoroutine(MoveHead(head, length * 80 * xDir, length * 80 * yDir));
    }

    public override bool Hit(NewSlot slot)
    {
        if (mIsHit) return true;
        mIsHit = true;
        IsRemove = true;
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kApplyAmpLT);
        mAnimator.Play("slot_amp_cross_pop", false);
        // Release is deferred until the pop animation ends.
        mAnimator.SetEndCallback(() => 
        {
            Release();
        });

        Vector2 slotPos = slot.GetPosition();
        SetDimensions(mLaserLeft, mHeadLeft, slotPos, -1, 0);
        SetDimensions(mLaserRight, mHeadRight, slotPos, 1, 0);
        SetDimensions(mLaserDown, mHeadDown, slotPos, 0, -1);
        SetDimensions(mLaserUp, mHeadUp, slotPos, 0, 1);
        // The four SetDimensions calls only size visuals. Scoring is the fixed nine-step sweep in
        // SetCount.
        NewMatch3Manager.Self.StartCoroutine(SetCount(slot));
        NewMatch3Stage.Self.AmpBulletMove(slot.transform.position, mData.skill_gauge_charge_, eSlotAttr.kAccelerator_L_T);

        return true;
    }

    IEnumerator MoveHead(Transform head, float x, float y)
    {
        head.localPosition = Vector3.zero;
        Vector3 from = Vector3.zero;
        Vector3 to = new Vector3(x, y, 0);
        float t = 0f;
        // Waits 0.16 s, then lerps over 0.167 s. The clamp in Lerp puts the head exactly on target
        // at the final frame.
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
        // The hit slot is held for the full sweep, about 0.9 s.
        slot.IsWait = true;
        Vector2 slotPos = slot.GetPosition();
        NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y), mData.tile_bonus_);
        // Steps 1 to 9, every 0.1 s. Each step adds tile_bonus_ to the four cells at distance
        // count along both axes, a plus-shaped spread. The center is counted once, before the
        // loop.
        for (int count = 0; count != 9;)
        {
            yield return new WaitForSeconds(0.1f);
            ++count;
            NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y - count), mData.tile_bonus_);
            NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y + count), mData.tile_bonus_);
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
