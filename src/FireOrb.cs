/*
 * A slot that charges from scratches and erupts at turn end once it has more than three. When the
 * boom animation ends, its callback hits the eight surrounding slots and sends the collected tiles
 * to the match check. mFireCount holds the charge and picks the idle animation, while mIsFire
 * stops charging during an eruption. IceOrb reuses this counting and overrides Set, SetIdle and
 * Fire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class FireOrb : NewSlot
{
    protected NewAnimator mAnimator;
    protected int mFireCount;
    protected bool mIsFire;

    public override void Init()
    {
        base.Init();
        
        // Set creates the animator, so it must run before anything plays an animation.
        Set();

        mIsFire = false;
        mFireCount = 0;
    }

    public virtual void Set()
    {
        GameObject newBg = Instantiate(Resources.Load("Puzzle_Mob/prefab/slot_orb_fire"))
            as GameObject;
        newBg.transform.parent = gameObject.transform;
        newBg.transform.localPosition = Vector3.zero;
        newBg.transform.localScale = Vector3.one;

        mAnimator = NewAnimator.Get(newBg);
       
        mAnimator.Play("slot_orb_fire_idle0");
    }

    public override void Scratch()
    {
        base.Scratch();

        // Scratches are ignored while an eruption is under way.
        if(mIsFire)
            return;

        mFireCount++;

        SetIdle(mFireCount);
    }

    public override void TurnEnd()
    {
        base.TurnEnd();

        // The orb erupts at the turn end after the fourth counted scratch. The count resets at
        // once, and mIsFire stops new scratches from counting until the eruption's callback clears
        // it.
        if (mFireCount > 3)
        {
            StartCoroutine(Fire());
            mFireCount = 0;
            mIsFire = true;
        }
    }

    public virtual void SetIdle(int fire_count)
    {
        // Charge above 3 still shows the idle3 animation; for example, a count of 5 plays idle3.
        if(fire_count > 3)
            fire_count = 3;

        mAnimator.Play("slot_orb_fire_idle" + fire_count.ToString());
    }

    public virtual IEnumerator Fire()
    {
        // The slot waits from the start until the boom callback finishes.
        IsWait = true;

        yield return null;

        List<NewMatch3Stage.StackInfo> stack = new List<NewMatch3Stage.StackInfo>();
        
        mAnimator.Play("slot_orb_fire_boom");
        mAnimator.SetEndCallback(delegate ()
        {
            mAnimator.Play("slot_orb_fire_idle0");

            var pos = GetPosition();

            List<NewSlot> hitSlots = new List<NewSlot>();

            // Offsets for the eight neighbours, orthogonal ones first and then diagonal. From
            // (3,4) they give (3,5), (4,4), (3,3), (2,4), (4,5), (4,3), (2,3) and (2,5).
            int[] x = { 0, 1, 0, -1, 1, 1, -1, -1 };
            int[] y = { 1, 0, -1, 0, 1, -1, -1, 1 };
            
            for(int i = 0; i < x.Length; i++)
            {
                var slot = NewMatch3Stage.Self.GetSlot((int)pos.x + x[i], (int)pos.y + y[i]);

                if (slot != null && slot.TileSlotType != Puzzle.Model.eSlotType.kClose)
                {
                    var tile = slot.LinkedTile;
                    
                    // A tile already being hit is left alone and its slot gets Hit instead, as
                    // does a slot with no tile. Fossils become tiles, and other tiles get a pop
                    // effect and are queued by position and type for CheckMatch3.
                    if(tile != null && tile.IsHiting == false)
                    {
                        if(tile.IsFossil)
                        {
                            tile.FossilToTile();
                        }
                        else
                        {
                            var slotPos = slot.GetPosition();

                            NewMatch3Stage.Self.CreateSpecialpop(slot.transform.localPosition);

                            NewMatch3Stage.StackInfo info = NewMatch3Stage.StackInfo.Create();
                            
                            info.x = (int)slotPos.x;
                            info.y = (int)slotPos.y;
                            info.type = tile.Type;
                            
                            stack.Add(info);
                        }
                    }
                    else
                    {
                        slot.Hit();
                    }
                }
            }
            
            // Drop checks are allowed again before the queued tiles are resolved.
            NewMatch3Stage.Self.WaitCheckDrop = false;
            NewMatch3Stage.Self.CheckMatch3(stack, false, false);
           
            mIsFire = false;
            
            IsWait = false;
        });
    }
}
