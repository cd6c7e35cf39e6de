/*
 * Slot add-on whose durability, from 1 to 5, comes from its rock attribute. Each scratch or hit
 * removes one point, updates the idle animation and plays a break effect. The add-on is released
 * when no points remain.
 */
using UnityEngine;

class Rock : NewSlotAddOn
{
    private int mDamage = 0;

    public override void Init()
    {
        base.Init();

        // Any attribute other than kRock1 to kRock5 leaves mDamage at 0, so the idle animation
        // name ends in 0.
        if (mAttr == Puzzle.Model.eSlotAttr.kRock1)
        {
            mDamage = 1;
        }
        else if (mAttr == Puzzle.Model.eSlotAttr.kRock2)
        {
            mDamage = 2;
        }
        else if (mAttr == Puzzle.Model.eSlotAttr.kRock3)
        {
            mDamage = 3;
        }
        else if (mAttr == Puzzle.Model.eSlotAttr.kRock4)
        {
            mDamage = 4;
        }
        else if (mAttr == Puzzle.Model.eSlotAttr.kRock5)
        {
            mDamage = 5;
        }

        mAnimator.Play("slot_rock_idle" + mDamage);
    }

    public override void Scratch(NewSlot slot)
    {
        //그림 이미지와 데미지 값이 다른 경우가 있다.
        //동시에 두번 데미지를 입는 경우가 그것.
        mDamage--;
        // Scratches after the rock is gone push mDamage below zero and do nothing.
        if (mDamage < 0)
        {
            return;
        }

        if (mDamage > 0)
        {
            mAnimator.Play("slot_rock_idle" + mDamage);
        }

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearRock);

        // The effect matches the level just lost. Going from 3 to 2 spawns efx_pop_rock3, and the
        // level-2 prefab plays the efx_pop_rock1 animation.
        int damage = mDamage + 1;
        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_rock" + damage, Match3Hierarchy.Self.PuzzleTilesRoot);
        go.transform.localPosition = slot.transform.localPosition;
        NewAnimator animator = NewAnimator.Get(go);
        if (damage == 2)
        {
            damage = 1;
        }

        animator.Play("efx_pop_rock" + damage);
        animator.SetEndCallback(() => {
            // The effect object despawns when its animation ends.
            Spawner.Despawn(go);
        });

        if (mDamage <= 0)
        {
            IsRemove = true;
            Release();
        }
    }

    public override bool Hit(NewSlot slot)
    {
        Scratch(slot);
        return true;
    }

    public override void Release()
    {
        base.Release();
    }
}
