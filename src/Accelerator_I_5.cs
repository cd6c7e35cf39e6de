// ================================================================================
//file         : Accelerator_I_5.cs
//date         : 2014. 06. 09
//desc         : ============================ 가속기 엠프 ===========================
// ================================================================================


using UnityEngine;
using System.Collections;
using DG.Tweening;
using Puzzle.Model;


public class Accelerator_I_5 : NewSlotAddOn
{
    /// <summary>
    /// Latched by the first Hit and reset by Init. Later hits return true without firing the eight
    /// beams or the sweep again.
    /// </summary>
    bool mIsHit = false;
    /// <summary>
    /// Fetched in Init for this attribute. tile_bonus_ is added per counted cell, and
    /// skill_gauge_charge_ goes with the bullet.
    /// </summary>
    ModelAccelerator_Data.Data mData;
    Transform mLaserLeft;
    Transform mLaserRight;
    Transform mLaserUp;
    Transform mLaserDown;
    Transform mLaserLeftUp;
    Transform mLaserRightUp;
    Transform mLaserLeftDown;
    Transform mLaserRightDown;
    Transform mHeadLeft;
    Transform mHeadRight;
    Transform mHeadUp;
    Transform mHeadDown;
    Transform mHeadLeftUp;
    Transform mHeadRightUp;
    Transform mHeadLeftDown;
    Transform mHeadRightDown;
    GameObject mBoom;

    protected override void Awake()
    {
        base.Awake();
        mLaserUp = transform.FindChild("boom/laser/las_u/img");
        mLaserDown = transform.FindChild("boom/laser/las_d/img");
        mLaserLeft = transform.FindChild("boom/laser/las_l/img");
        mLaserRight = transform.FindChild("boom/laser/las_r/img");
        mLaserLeftUp = transform.FindChild("boom/laser/las_lu/img");
        mLaserRightUp = transform.FindChild("boom/laser/las_ur/img");
        mLaserLeftDown = transform.FindChild("boom/laser/las_dl/img");
        mLaserRightDown = transform.FindChild("boom/laser/las_rd/img");

        mHeadUp = transform.FindChild("boom/head/head_u");
        mHeadDown = transform.FindChild("boom/head/head_d");
        mHeadLeft = transform.FindChild("boom/head/head_l");
        mHeadRight = transform.FindChild("boom/head/head_r");
        mHeadLeftUp = transform.FindChild("boom/head/head_lu");
        mHeadRightUp = transform.FindChild("boom/head/head_ur");
        mHeadLeftDown = transform.FindChild("boom/head/head_dl");
        mHeadRightDown = transform.FindChild("boom/head/head_rd");
        // Every FindChild path above must exist. A missing "boom" makes this line throw, and a
        // missing laser or head is null when Hit uses it.
        mBoom = transform.FindChild("boom").gameObject;
    }

    public override void Init()
    {
        base.Init();
        mIsHit = false;
        mData = NewDataManager.AcceleratorData.Get((int)eSlotAttr.kAccelerator_I_5);
        mAnimator.Play("slot_amp_octa_appear", false);
        mBoom.SetActive(false);
    }

    /// <summary>
    /// xDir and yDir pick one of eight rays. The scan starts 9 steps out and keeps the farthest
    /// enabled cell with no object, so a diagonal step moves one column and one row at once. Length
    /// is 0 when nothing qualifies.
    /// </summary>
    void SetDimensions(Transform laser, Transform head, Vector2 slotPos, int xDir, int yDir)
    {
        int length = 0;
        for (int i = 9; i > 0; --i)
        {
            NewSlot slot = NewMatch3Stage.Self.GetSlot((int)slotPos.x + xDir * i, (int)slotPos.y + yDir * i);
            if (slot != null && slot.IsEnable && (false == slot.IsObject))
            {
                length = i;
                break;
            }
        }
        // Diagonal rays use a larger factor than straight ones for the same cell count: 8 cells
        // give 2.85 on a diagonal and 2.1 on a straight line.
        if (xDir != 0 && yDir != 0)
            laser.transform.localScale = new Vector3((float)length / 8f * 2.85f, 1f, 1f);
        else
            laser.transform.localScale = new Vector3((float)length / 8f * 2.1f, 1f, 1f);

        // Both components scale by 80 per cell. For example, length 2 on the (-1, 1) ray ends at
        // (-160, 160).
        NewMatch3Manager.Self.StartCoroutine(MoveHead(head, length * 80 * xDir, length * 80 * yDir));
    }

    /// <summary>
    /// Adds tile_bonus_ to the cell count steps along the ray (xDir, yDir). For example, count 3 on
    /// (1, -1) from (4, 4) targets (7, 1).
    /// </summary>
    void SetCount(Vector2 slotPos, int count, int xDir, int yDir)
    {
        NewMatch3Global.AddCount(
            NewMatch3Stage.Self.GetSlot((int)slotPos.x + count * xDir, (int)slotPos.y + count * yDir), mData.tile_bonus_);
    }

    public override bool Hit(NewSlot slot)
    {
        if (mIsHit) return true;
        mIsHit = true;
        IsRemove = true;
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kApplyAmp5);
        mAnimator.Play("slot_amp_octa_pop", false);
        // Release runs once the pop animation completes.
        mAnimator.SetEndCallback(() =>
        {
            Release();
        });

        Vector2 slotPos = slot.GetPosition();
        SetDimensions(mLaserLeft, mHeadLeft, slotPos, -1, 0);
        SetDimensions(mLaserRight, mHeadRight, slotPos, 1, 0);
        SetDimensions(mLaserDown, mHeadDown, slotPos, 0, -1);
        SetDimensions(mLaserUp, mHeadUp, slotPos, 0, 1);
        SetDimensions(mLaserLeftDown, mHeadLeftDown, slotPos, -1, -1);
        SetDimensions(mLaserLeftUp, mHeadLeftUp, slotPos, -1, 1);
        SetDimensions(mLaserRightUp, mHeadRightUp, slotPos, 1, 1);
        SetDimensions(mLaserRightDown, mHeadRightDown, slotPos, 1, -1);
        // Scoring is not driven by the laser lengths found above. The coroutine counts a fixed 9
        // steps on every ray.
        NewMatch3Manager.Self.StartCoroutine(SetCount(slot));
        NewMatch3Stage.Self.AmpBulletMove(slot.transform.position, mData.skill_gauge_charge_, eSlotAttr.kAccelerator_I_5);

        return true;
    }

    IEnumerator MoveHead(Transform head, float x, float y)
    {
        head.localPosition = Vector3.zero;
        Vector3 from = Vector3.zero;
        Vector3 to = new Vector3(x, y, 0);
        float t = 0f;
        // Holds 0.16 s, then moves over 0.167 s. Lerp clamps per, so the head ends exactly on (x,
        // y).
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
        // The hit slot stays waiting until the ninth ring is counted, about 0.9 s later.
        slot.IsWait = true;
        Vector2 slotPos = slot.GetPosition();
        NewMatch3Global.AddCount(NewMatch3Stage.Self.GetSlot((int)slotPos.x, (int)slotPos.y), mData.tile_bonus_);
        // Steps 1 to 9, 0.1 s apart. Each step adds tile_bonus_ to eight cells, one per direction,
        // at distance count. The center cell is counted once, before the loop.
        for (int count = 0; count != 9;)
        {
            yield return new WaitForSeconds(0.1f);
            ++count;
            SetCount(slotPos, count, 0, -1);
            SetCount(slotPos, count, 0, 1);
            SetCount(slotPos, count, -1, 0);
            SetCount(slotPos, count, 1, 0);
            SetCount(slotPos, count, 1, 1);
            SetCount(slotPos, count, 1, -1);
            SetCount(slotPos, count, -1, 1);
            SetCount(slotPos, count, -1, -1);
        }
        slot.IsWait = false;
    }

    public override void Release()
    {
        base.Release();
    }
}
