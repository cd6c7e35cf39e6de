/*
 * Tower slot that reuses the rainbow tower's countdown and gauge but fires ice. It scans up to 8
 * cells in its facing direction and stops at a brick. The target is the first enabled slot without
 * ice whose linked tile is a regular tile. If one is found, a bullet flies there after 0.3 s. On
 * arrival it clears the tile's count and adds small ice to the slot, and IsWait stays true
 * throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TowerIce : TowerRainbow
{
    /// <summary>
    /// Set replaces the base visual with the ice tower prefab. It must assign mAnimator, mGauge and
    /// mGaugeBG, because TowerRainbow.Init uses them right after calling Set.
    /// </summary>
    public override void Set()
    {
        mDirection = (NewMatch3Global.DIRECTION)SlotData.dir_tower_;
        float angle = NewMatch3Global.GetAngle(mDirection);

        GameObject obj = Resources.Load("Puzzle_Mob/prefab/slot_tower_ice") as GameObject;
        GameObject newObj = MonoBehaviour.Instantiate(obj) as GameObject;
        newObj.transform.parent = this.gameObject.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;

        // The tower sprite is turned by angle − 90 degrees, so an angle of 90 leaves it unrotated.
        newObj.transform.FindChild("tower").Rotate(new Vector3(0, 0, angle - 90));

        mAnimator = NewAnimator.Get(newObj);
        mAnimator.Play("slot_tower_ice_idle");

        mGauge = newObj.GetComponent<NewTowerGuage>();
        mGaugeBG = newObj.transform.FindChild("gauge_anc/gauge/frame").GetComponent<SpriteRenderer>();

        // The gauge anchor turns with the tower, and the gauge is turned back by 360 − (angle −
        // 90). With an angle of 180, that is 90 and then 270, a full turn, so the gauge stays
        // upright.
        newObj.transform.FindChild("gauge_anc").Rotate(new Vector3(0, 0, (angle - 90)));
        newObj.transform.FindChild("gauge_anc/gauge").Rotate(new Vector3(0, 0, 360 - (angle - 90)));
    }

    private bool CheckSlot(NewSlot slot)
    {
        // A target must be enabled, carry neither ice attribute, and hold a linked tile whose
        // IsTile is true.
        if (slot.IsEnable == true)
        {
            if (slot.IsAttr(Puzzle.Model.eSlotAttr.kIceSmall) == false &&
                slot.IsAttr(Puzzle.Model.eSlotAttr.kIceBig) == false)
            {
                NewTile tile = slot.LinkedTile;
                if (tile != null && tile.IsTile == true)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override void Fire()
    {
        mAnimator.Play("slot_tower_ice_fire");

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kTowerIce);

        Vector2 pos = GetPosition();
        NewSlot towerSlot = null;

        if (mDirection == NewMatch3Global.DIRECTION.Left)
        {
            // The scan covers cells 1 to 8 away and skips missing slots. A brick ends the scan
            // with no target, and the first slot passing CheckSlot is the target.
            for (int i = 1; i < 9; ++i)
            {
                NewSlot slot = NewMatch3Stage.Self.GetSlot((int)pos.x - i, (int)pos.y);
                if (slot != null)
                {
                    if (slot.IsBrick == true)
                    {
                        break;
                    }
                    else
                    {
                        if (CheckSlot(slot) == true)
                        {
                            towerSlot = slot;
                            break;
                        }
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
                    if (slot.IsBrick == true)
                    {
                        break;
                    }
                    else
                    {
                        if (CheckSlot(slot) == true)
                        {
                            towerSlot = slot;
                            break;
                        }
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
                    if (slot.IsBrick == true)
                    {
                        break;
                    }
                    else
                    {
                        if (CheckSlot(slot) == true)
                        {
                            towerSlot = slot;
                            break;
                        }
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
                    if (slot.IsBrick == true)
                    {
                        break;
                    }
                    else
                    {
                        if (CheckSlot(slot) == true)
                        {
                            towerSlot = slot;
                            break;
                        }
                    }
                }
            }
        }

        // With no target, only the fire animation and sound play. TurnEnd still resets the count.
        if (towerSlot != null)
        {
            StartCoroutine(MovingBullet(transform.localPosition, towerSlot));
        }
    }

    IEnumerator MovingBullet(Vector3 from, NewSlot slot)
    {
        // IsWait keeps this slot busy from launch until the ice is applied.
        IsWait = true;

        yield return new WaitForSeconds(0.3f);

        // The target position is read after the 0.3 s delay.
        Vector3 to = slot.transform.localPosition;

        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_tower_ice", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(go);
        Transform t = go.transform;
        t.localPosition = from;
        t.localRotation = Quaternion.identity;
        t.Rotate(new Vector3(0, 0, (NewMatch3Global.GetAngle(mDirection) - 90)));
        animator.Play("efx_tower_ice_appear");
        animator.SetEndCallback(null);

        float time = 0.0f;
        float len = Vector3.Distance(from, to);
        // Flight takes 0.1 s for every 80 units of distance, so 240 units takes 0.3 s.
        float dist = (len / 80) * 0.1f;
        while (true)
        {
            time += Time.deltaTime;
            float f = time / dist;
            // Vector3.Lerp clamps f to 1, so the final frame lands on the target even when f
            // overshoots.
            t.localPosition = Vector3.Lerp(from, to, f);

            if (f >= 1.0f)
            {
                break;
            }

            yield return null;
        }

        //빙결 오브젝트가 붙은 타일방향으로 날라가서 쪼개진다.
        if (slot.LinkedTile != null)
        {
            // Any tile's count is cleared before the ice attribute is added to the slot.
            slot.LinkedTile.ClearCount();
        }

        slot.AddAttr(Puzzle.Model.eSlotAttr.kIceSmall, false);

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kTowerIceMake);

        IsWait = false;
        animator.Play("efx_tower_ice_disappear");
        // The bullet object despawns only after its disappear animation ends.
        animator.SetEndCallback(() => {
            Spawner.Despawn(go);
        });
    }
}
