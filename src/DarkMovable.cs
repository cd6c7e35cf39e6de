/*
 * A dark add-on that sits on a slot and, at each turn end while unhurt, jumps to a random
 * locatable slot and leaves a rock behind. All instances share a static registry, so each can skip
 * destinations another has already reserved through ToSlot; Clear empties that registry. Hits go
 * through Damage: the first stuns the add-on and the second purifies and removes it. A stunned
 * add-on recovers at its second turn end after the stun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class DarkMovable : NewSlotAddOn
{
    int mDamage;
    /// <summary>
    /// Counts turn ends spent stunned: the first sets it, and the second restores full health and
    /// clears it.
    /// </summary>
    bool mDamageTurn;
    public bool mIsUsedTurn;
    /// <summary>
    /// The reserved destination. It is non-null only while a move is in progress, and other
    /// instances check it before choosing their own target.
    /// </summary>
    NewSlot mToSlot;

    /// <summary>
    /// Static, so it outlives any one add-on. Instances join in Init and leave when purified.
    /// </summary>
    static List<DarkMovable> mDarkMovables = new List<DarkMovable>();

    public NewSlot ToSlot
    {
        get { return mToSlot; }
    }

    public static void Clear()
    {
        mDarkMovables.Clear();
    }

    public override void Init()
    {
        base.Init();

        mDamageTurn = false;
        // A kDarkMovableStunned attribute starts the add-on stunned with one hit left; any other
        // attribute starts it with two.
        mDamage = mAttr == Puzzle.Model.eSlotAttr.kDarkMovableStunned ? 1 : 2;
        
        mAnimator.Play(mAttr == Puzzle.Model.eSlotAttr.kDarkMovableStunned ? 
            "slot_shadow2_stunned" : "slot_shadow2_appear");

        mToSlot = null;
        mDarkMovables.Add(this);
    }

    /// <summary>
    /// Below zero the call does nothing, so extra hits during the disappear animation are ignored.
    /// At zero the slot waits until that animation ends, and the instance leaves the registry at
    /// once, so it stops counting when others reserve destinations.
    /// </summary>
    void Damage(NewSlot slot)
    {
        mDamage--;

        if(mDamage < 0)
            return;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearShadow);

        if(mDamage == 1)
        {
            mAnimator.Play("slot_shadow2_stunned");

            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kDarkStun);
        }
        else
        {
            IsRemove = true;
            slot.IsWait = true;

            GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_shadow",
                                           Match3Hierarchy.Self.EfxRoot);

            efx.transform.position = slot.transform.position;
            efx.transform.localScale = Vector3.one;

            NewAnimator animator = NewAnimator.Get(efx);
            animator.Play("efx_pop_shadow");
            animator.SetEndCallback(delegate()
            {
                Spawner.Despawn(efx);
            });

            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kDarkPurification_1);
            mAnimator.Play("slot_shadow2_disappear");
            mAnimator.SetEndCallback(delegate()
            {
                slot.IsWait = false;
                Release();                
            });

            mDarkMovables.Remove(this);
        }
    }

    public override void Scratch(NewSlot slot)
    {
        Damage(slot);
    }

    public override bool Hit(NewSlot slot)
    {
        Damage(slot);
        return base.Hit(slot);
    }

    public override void TurnStart(NewSlot slot)
    {
        mIsUsedTurn = false;
    }

    public override void TurnEnd(NewSlot slot)
    {
        if(mIsUsedTurn)
            return;

        mIsUsedTurn = true;

        base.TurnEnd(slot);

        // Any old reservation is cleared before a new target is chosen, so the add-on's own
        // previous target never blocks it.
        mToSlot = null;

        if(mDamage == 2)
        {
            if(slot.IsEnable == false)
                return;

            List<NewSlot> wantSlots = new List<NewSlot>();

            // Scans a fixed 9 by 9 grid. Cells where GetSlot returns null are skipped.
            for(int i = 0; i < 9; i++)
            {
                for(int j = 0; j < 9; j++)
                {
                    var compareSlot = NewMatch3Stage.Self.GetSlot(i, j); 

                    if(compareSlot != null)
                    {
                        bool isEqualSlot = false;
                        for(int k = 0; k < mDarkMovables.Count; k++)
                        {
                            if(mDarkMovables[k].ToSlot == compareSlot)
                            {
                                isEqualSlot = true;
                                break;
                            }
                        }

                        // A slot another dark movable is already heading for is skipped, since a
                        // reservation is only cleared when that Move finishes.
                        if(isEqualSlot == true)
                            continue;
                        if (DarkBreedable.IsDarkLocatable(compareSlot) == true && compareSlot != slot)
                        {
                            wantSlots.Add(compareSlot);
                        }
                    }
                }
            }

            if(wantSlots.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so with 5 candidates
                // the index is 0 to 4.
                mToSlot = wantSlots[Random.Range(0, wantSlots.Count)];

                StartCoroutine(Move(slot));
            }
        }
        else if(mDamage == 1)
        {
            if(mDamageTurn == false)
                mDamageTurn = true;
            else
            {
                mDamageTurn = false;
                mDamage = 2;
                mAnimator.Play("slot_shadow2_idle");
            }
        }
    }

    public override void Release()
    {
        base.Release();
    }

    IEnumerator MakeRock(NewSlot slot)
    {
        yield return new WaitForSeconds(0.2f);

        slot.AddAttr(Puzzle.Model.eSlotAttr.kRock1,false);
    }

    /// <summary>
    /// Flies the add-on to mToSlot, taking 0.2 s per 80 world units divided by lossyScale.x. For
    /// example, slots 240 units apart at scale 1 give 240 / 80 * 0.2 = 0.6 s. The target slot is
    /// set to kClose during the flight and gets its original type back after arrival.
    /// </summary>
    IEnumerator Move(NewSlot fromSlot)
    {
        Vector3 to = mToSlot.transform.position;
        Vector3 from = fromSlot.transform.position;

        // While in flight the add-on is marked removable and the source slot waits. MakeRock adds
        // a rock to the source 0.2 s after departure.
        IsRemove = true;
        fromSlot.IsWait = true;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kDarkMove);

        StartCoroutine(MakeRock(fromSlot));

        var slotType = mToSlot.SlotData.type_;
        mToSlot.SlotData.type_ = Puzzle.Model.eSlotType.kClose;

        float time = Vector3.Distance(to, from) / (80.0f * transform.lossyScale.x) * 0.2f;
        float t = 0.0f;

        while(true)
        {
            t += Time.deltaTime;
            float percent = t / time;

            transform.position = new Vector3(Mathfx.Hermite(from.x, to.x, percent),
                                                Mathfx.Hermite(from.y, to.y, percent), -5.0f);

            if(percent >= 1.0f)
                break;

            yield return null;
        }

        yield return null;

        // On arrival the add-on is reparented to the target slot, everything on that slot is
        // cleared, and the add-on is attached there.
        transform.parent = mToSlot.transform;
        transform.localPosition = Vector3.zero;

        IsRemove = false;

        fromSlot.IsWait = false;

        mToSlot.IsWait = true;

        var tile = mToSlot.LinkedTile;

        // A rescue tile about to be wiped out still counts toward the rescue total.
        if(tile != null && tile.Type == MatchThree.eTileType.kRescue)
        {
            NewRescue.Self.Increase(tile.RescueAnimalType);
        }

        mToSlot.RemoveAll(false);

        mToSlot.AddAttr(this);
        mToSlot.SlotData.type_ = slotType;

        yield return null;

        // Clearing the reservation last lets other instances target this slot again at later turn
        // ends.
        mToSlot.IsWait = false;
        mToSlot = null;        
    }
}
