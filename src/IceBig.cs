/*
 * An ice add-on with one or two layers: kIceSmall starts with one, and any other attribute starts
 * with two. Each hit plays the ice pop effect and removes a layer. The last layer marks the add-on
 * for removal and releases it when the disappear animation ends. Hit returns false for a hit that
 * removed a layer and true for any later hit.
 */
using UnityEngine;

class IceBig : NewSlotAddOn
{
    private int mDamage;
        
    public override void Init()
    {
        base.Init();
        
        IsFirstHit = false;

        mDamage = mAttr == Puzzle.Model.eSlotAttr.kIceSmall ? 1 : 2;
        mAnimator.Play(mAttr == Puzzle.Model.eSlotAttr.kIceSmall ? "slot_ice_1_appear" : "slot_ice_2_appear");
    }

    public override bool Hit(NewSlot slot)
    {
        mDamage -= 1;

        if(mDamage < 0)
            return true;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearIce);

        GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_ice",
                                        Match3Hierarchy.Self.EfxRoot);

        efx.transform.localPosition = slot.transform.localPosition;
        efx.transform.localScale = Vector3.one;

        NewAnimator animator = NewAnimator.Get(efx);
        animator.Play("efx_pop_ice");
        animator.SetEndCallback(delegate()
        {
            Spawner.Despawn(efx);
        });

        if(mDamage == 1)
        {            
            mAnimator.Play("slot_ice2_disappear");
        }
        else
        {
            slot.IsWait = false;
            IsRemove = true;

            mAnimator.Play("slot_ice_1_disappear");
            mAnimator.SetEndCallback(delegate()
            {
                Release();
            });
        }

        return false;
    }

    public override void Release()
    {
        base.Release();
    }
}
