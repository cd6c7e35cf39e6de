/*
 * A variant of FireOrb that charges the same way, but its eruption freezes its neighbours instead
 * of clearing them. The boom callback adds a small ice layer to each tile whose IsTile is true in
 * the eight surrounding open slots. Set and SetIdle differ from FireOrb only in prefab and
 * animation names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class IceOrb : FireOrb
{
    public override void Set()
    {
        GameObject newBg = Instantiate(Resources.Load("Puzzle_Mob/prefab/slot_orb_ice"))
            as GameObject;
        newBg.transform.parent = gameObject.transform;
        newBg.transform.localPosition = Vector3.zero;
        newBg.transform.localScale = Vector3.one;

        mAnimator = NewAnimator.Get(newBg);
       
        mAnimator.Play("slot_orb_ice_idle0");
    }

    public override void Scratch()
    {
        base.Scratch();
    }

    public override void SetIdle(int fire_count)
    {
        if(fire_count > 3)
            fire_count = 3;

        mAnimator.Play("slot_orb_ice_idle" + fire_count);
    }

    public override IEnumerator Fire()
    {
        IsWait = true;

        yield return null;
        
        mAnimator.Play("slot_orb_ice_boom");
        mAnimator.SetEndCallback(delegate ()
        {
            mAnimator.Play("slot_orb_ice_idle0");

            var pos = GetPosition();

            // Uses the same eight neighbour offsets as FireOrb. Closed slots, empty slots and
            // tiles whose IsTile is false are skipped, and no match check runs.
            int[] x = { 0, 1, 0, -1, 1, 1, -1, -1 };
            int[] y = { 1, 0, -1, 0, 1, -1, -1, 1 };
            
            for(int i = 0; i < x.Length; i++)
            {
                var slot = NewMatch3Stage.Self.GetSlot((int)pos.x + x[i], (int)pos.y + y[i]);

                if (slot != null && slot.TileSlotType != Puzzle.Model.eSlotType.kClose)
                {
                    var tile = slot.LinkedTile;
                    
                    if(tile != null)
                    {
                        if(tile.IsTile)
                            slot.AddAttr(Puzzle.Model.eSlotAttr.kIceSmall, false);
                    }
                }
            }
             
            // Clearing mIsFire lets scratches charge the orb again; mFireCount was already reset
            // by FireOrb.TurnEnd.
            mIsFire = false;
            
            IsWait = false;
        });
    }
}
