/*
 * Tower slot that counts down one step per turn and fires once the count drops below 1. Init
 * builds the visual through the virtual Set. It then starts the count from the first cooldown if
 * that is positive, otherwise from the regular cooldown clamped to at least 1. Fire collects slots
 * in the facing direction up to the first one with IsTowerThrough and sends a bullet just past the
 * last collected slot. It then adds 1 to the tile count in each collected slot, one by one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TowerRainbow : NewSlot
{
    protected NewAnimator mAnimator;
    protected NewTowerGuage mGauge;
    protected SpriteRenderer mGaugeBG;
    
    /// <summary>
    /// mFireCount holds the turns left before firing. mMaxFireCount is the full scale of the gauge,
    /// and Init sets it to at least 1 so the division in SetCount is never by zero.
    /// </summary>
    protected AHInt mFireCount = 0;
    protected AHInt mMaxFireCount = 0;

    protected NewMatch3Global.DIRECTION mDirection = NewMatch3Global.DIRECTION.Left;

    public override void Init()
    {
        base.Init();
        Set();
        Puzzle.Model.InfoSlot data = SlotData;
        // A cooldown of 0 or less becomes 1, which is the one-turn case that SetCount handles
        // separately.
        mMaxFireCount = Mathf.Max( 1, data.cooltime_tower_);

        //첫번째 쿨타임으로 설정된 것이 있으면 그걸로 첫 쿨타임을 돌림.
        if (data.first_cooltime_tower_ > 0)
        {
            mFireCount = data.first_cooltime_tower_;
        }
        else
        {
            mFireCount = mMaxFireCount;
        }

        // The gauge frame sprite is chosen by the maximum count clamped to 1–5, so a cooldown of 7
        // uses slot_tower_gauge5.
        mGaugeBG.sprite = NewMatch3Stage.Self.GetTileSprite("slot_tower_gauge" + Mathf.Max(1,Mathf.Min(5, mMaxFireCount)));
        SetCount();
    }

    public virtual void Set()
    {
        mDirection = (NewMatch3Global.DIRECTION)SlotData.dir_tower_;
        float angle = NewMatch3Global.GetAngle(mDirection);

        GameObject obj = Resources.Load("Puzzle_Mob/prefab/slot_tower_bonus") as GameObject;
        GameObject newObj = MonoBehaviour.Instantiate(obj) as GameObject;
        newObj.transform.parent = this.gameObject.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;

        newObj.transform.FindChild("tower").Rotate(new Vector3(0, 0, angle - 90));

        mAnimator = NewAnimator.Get(newObj);
        mAnimator.Play("slot_tower_bonus_idle");

        mGauge = newObj.GetComponent<NewTowerGuage>();
        mGaugeBG = newObj.transform.FindChild("gauge_anc/gauge/frame").GetComponent<SpriteRenderer>();
        newObj.transform.FindChild("gauge_anc").Rotate(new Vector3(0, 0, (angle - 90)));
        newObj.transform.FindChild("gauge_anc/gauge").Rotate(new Vector3(0, 0, 360 - (angle - 90)));
    }

    public void SetCount()
    {
        // fillAmount is the fraction of turns left. With a maximum of 4 and 1 left it is 0.25, and
        // the gauge is set to 270 degrees and 0.75.
        float fillAmount = (float)mFireCount / (float)mMaxFireCount;
        if (mMaxFireCount == 1)
        {
            // A one-turn tower empties the gauge, and FillOneCount sets it to 360 and 0.5 after
            // 0.3 s.
            mGauge.Set(0, 0);
            StartCoroutine(FillOneCount());
        }
        else
        {            
            mGauge.Set((1 - fillAmount) * 360, 1 - fillAmount);
        }
    }

    public override void Scratch()
    {
        base.Scratch();
    }

    public override void Hit()
    {
        base.Hit();
    }

    public override void TurnStart()
    {
        base.TurnStart();
        mFireCount--;
        
        // A one-turn tower is not redrawn each turn. Its gauge stays as FillOneCount left it.
        if (mMaxFireCount > 1)
        {
            SetCount();
        }
    }

    public override void TurnEnd()
    {
        base.TurnEnd();
        // With a cooldown of 3, the count goes 2, 1, 0 over three TurnStart calls, and the tower
        // fires in the third TurnEnd.
        if (mFireCount < 1)
        {
            Fire();

            // The reset reads cooltime_tower_ as stored, not the clamped mMaxFireCount. The gauge
            // redraw waits 0.3 s, the same delay as the bullet.
            mFireCount = SlotData.cooltime_tower_;
            StartCoroutine(WaitSetCount());
        }
    }

    IEnumerator WaitSetCount()
    {
        yield return new WaitForSeconds(0.3f);
        SetCount();
    }

    IEnumerator FillOneCount()
    {
        yield return new WaitForSeconds(0.3f);
        mGauge.Set(360, 0.5f);
    }

    public virtual void Fire()
    {
        mAnimator.Play("slot_tower_bonus_fire");

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kTowerRainbow);

        Vector2 pos = GetPosition();
        Vector3 moveTo = transform.localPosition;

        List<NewSlot> towerSlotList = new List<NewSlot>();

        if (mDirection == NewMatch3Global.DIRECTION.Left)
        {
            // The scan covers cells 1 to 8 away and skips missing slots. The first slot with
            // IsTowerThrough ends the scan without being collected.
            for (int i = 1; i < 9; ++i)
            {
                NewSlot slot = NewMatch3Stage.Self.GetSlot((int)pos.x - i, (int)pos.y);
                if (slot != null)
                {
                    if (slot.IsTowerThrough == true)
                    {
                        break;
                    }
                    else
                    {
                        // moveTo follows the last collected slot, pushed 40 units further out, so
                        // the bullet ends just past it.
                        moveTo = slot.transform.localPosition;
                        moveTo.x -= 40;
                        towerSlotList.Add(slot);
                    }
                }
            }
        }
        else if (mDirection == NewMatch3Global.DIRECTION.Right)
        {
            for (int i = 1; i < 9; ++i)
            {
                NewSlot slot = NewMatch3Stage.Self.GetSlot((int)pos.x + i, (int)pos.y);
                if (slot != null)
                {
                    if (slot.IsTowerThrough == true)
                    {
                        break;
                    }
                    else
                    {
                        moveTo = slot.transform.localPosition;
                        moveTo.x += 40;
                        towerSlotList.Add(slot);
                    }
                }
            }
        }
        else if (mDirection == NewMatch3Global.DIRECTION.Top)
        {
            for (int i = 1; i < 9; ++i)
            {
                NewSlot slot = NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y + i);
                if (slot != null)
                {
                    if (slot.IsTowerThrough == true)
                    {
                        break;
                    }
                    else
                    {
                        moveTo = slot.transform.localPosition;
                        moveTo.y += 40;
                        towerSlotList.Add(slot);
                    }
                }
            }
        }
        else if (mDirection == NewMatch3Global.DIRECTION.Bottom)
        {
            for (int i = 1; i < 9; ++i)
            {
                NewSlot slot = NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y - i);
                if (slot != null)
                {
                    if (slot.IsTowerThrough == true)
                    {
                        break;
                    }
                    else
                    {
                        moveTo = slot.transform.localPosition;
                        moveTo.y -= 40;
                        towerSlotList.Add(slot);
                    }
                }
            }
        }

        // When no slot was collected, only the fire animation and sound play.
        if (towerSlotList.Count > 0)
        {
            StartCoroutine(MovingBullet(transform.localPosition, moveTo));
            StartCoroutine(Counting(towerSlotList));
        }
    }

    IEnumerator MovingBullet(Vector3 from, Vector3 to)
    {
        // IsWait keeps this slot busy during the delay and the flight.
        IsWait = true;

        yield return new WaitForSeconds(0.3f);

        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_tower_bonus", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(go);
        Transform t = go.transform;
        t.localPosition = from;
        t.localRotation = Quaternion.identity;
        t.Rotate(new Vector3(0, 0, (NewMatch3Global.GetAngle(mDirection) - 90)));
        animator.Play("efx_tower_bonus_appear");
        animator.SetEndCallback(null);

        float time = 0.0f;
        float len = Vector3.Distance(from, to);
        // Flight takes 0.1 s for every 80 units of distance, so 400 units takes 0.5 s.
        float dist = (len / 80) * 0.1f;
        while (true)
        {
            time += Time.deltaTime;
            float f = time / dist;
            t.localPosition = Vector3.Lerp(from, to, f);

            if (f >= 1.0f)
            {
                break;
            }

            yield return null;
        }

        // IsWait clears on arrival, before the disappear animation finishes.
        IsWait = false;
        animator.Play("efx_tower_bonus_disappear");
        animator.SetEndCallback(() => {
            Spawner.Despawn(go);
        });
    }

    IEnumerator Counting(List<NewSlot> slots)
    {
        yield return new WaitForSeconds(0.3f);

        // After the same 0.3 s delay as the bullet, one slot is processed every 0.1 s, nearest
        // first.
        for (int i = 0; i < slots.Count; ++i)
        {
            yield return new WaitForSeconds(0.1f);

            // IsEnable and the linked tile are read when each slot's turn comes, not when it was
            // collected.
            if (slots[i] != null && slots[i].IsEnable == true)
            {
                NewTile tile = slots[i].LinkedTile;
                if (tile != null)
                {
                    tile.AddCount(1, false);
                }
            }
        }
    }
}
