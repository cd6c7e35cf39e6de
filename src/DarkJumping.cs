/*
 * A two-hit dark tile that climbs the board. At each turn end, while unhurt, it tries to swap with
 * a suitable tile above it: first through linked portals, then straight up, then after a sideways
 * step. Reaching the top row fails the stage. TurnStart clears the per-turn flag, and TurnEnd
 * picks a target using the two CheckSlot overloads. The chosen move runs as a Move or MovePortal
 * coroutine, which holds the source slot in IsWait until the swap ends. Scratch and Hit share
 * Damage: the first hit stuns the tile and the second removes it.
 */
using UnityEngine;
using System.Collections.Generic;

class DarkJumping : NewTile
{
    /// <summary>
    /// Hits left: 2 means active, 1 means stunned, and 0 means removal has begun. Further hits push
    /// it negative, and Damage ignores them.
    /// </summary>
    int mDamage;
    /// <summary>
    /// Set once TurnEnd gets past its guards, and also on the copy that MovePortal creates, so
    /// TurnEnd leaves that tile alone until TurnStart clears the flag.
    /// </summary>
    bool mMoving;

    #region Override NewTile

    /// <summary>
    /// The base is always initialised with false whatever the argument. isMapData only decides
    /// whether the creation sound plays, so tiles placed from map data appear silently.
    /// </summary>
    public override void Init(bool isMapData = false)
    {
        base.Init(false);

        mDamage = 2;

        mAnimator.Play("slot_shadow3_idle");

        if(isMapData == false)
            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kCreateJumpingDark);
    }

    public override void SwapNormal()
    {
        
    }

    public override void SwapDown()
    {
        
    }

    /// <summary>
    /// From 2, a hit stuns the tile (1); from 1, it removes it (0). Setting mUsedTurn means a tile
    /// hit this turn neither moves nor recovers at this turn end.
    /// </summary>
    void Damage()
    {
        mDamage -= 1;

        if(mDamage < 0)
            return;

        mUsedTurn = true;

        if(mDamage == 1)
        {
            mAnimator.Play("slot_shadow3_stunned");
            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kStunJumpingDark);
        }
        else
        {
            // The slot is kept in a local because LinkedSlot is cleared next. The slot stays in
            // IsWait until the disappear animation ends, and only then is the tile destroyed.
            var slot = LinkedSlot;

            if(slot != null)
               slot.IsWait = true;

            LinkedSlot = null;            

            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kRemoveJumpingDark);
            mAnimator.Play("slot_shadow3_disappear");
            mAnimator.SetEndCallback(delegate()
            {
                if (slot != null)
               slot.IsWait = false;

                NewMatch3Stage.Self.DestroyTile(this);
            });

            GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_shadow",
                                           Match3Hierarchy.Self.EfxRoot);

            efx.transform.localPosition = slot.transform.localPosition;

            NewAnimator animator = NewAnimator.Get(efx);
            animator.Play("efx_pop_shadow");
            animator.SetEndCallback(delegate()
            {
                Spawner.Despawn(efx);
            });

            // Each removed dark jumping tile lowers the defence counter by one.
            NewDefence.Self.Decrease(1);
        }
    }

    public override void Scratch()
    {
        Damage();
    }

    public override void Hit()
    {
        Damage();
    }

    public override void Idle()
    {

    }

    public override void Drop()
    {
                
    }

    public override void Bump()
    {
        // Only an active tile plays the bump reaction, so a stunned one keeps its stunned
        // animation.
        if(mDamage == 2)
            mAnimator.Play("slot_shadow3_bump");
    }

    protected override void SetTileSprite()
    {
        
    }

    /// <summary>
    /// A read-only test used by the sideways scan. It returns true only for an enabled, non-object
    /// slot holding a plain tile, fossil or fallen leaves. An empty slot or another dark jumping
    /// tile gives false.
    /// </summary>
    bool CheckSlot(NewSlot targetSlot)
    {
        if(targetSlot != null && targetSlot.IsObject == false && targetSlot.IsEnable)
        {
            NewTile targetTile = targetSlot.LinkedTile;

            if(targetTile != null)
            {
                if(targetTile.Type == MatchThree.eTileType.kDarkJumping)
                    return false;

                if(targetTile.IsTile || targetTile.IsFossil || targetTile.Type == MatchThree.eTileType.kFallenLeaves)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The same test with a wider set of targets (adding magical powder and sieg). On success it
    /// also starts the swap coroutine, so a true result means the move is already under way. The
    /// portal variant is used when the source slot is a portal exit.
    /// </summary>
    bool CheckSlot(NewSlot slot, NewSlot targetSlot)
    {
        if (targetSlot != null && targetSlot.IsObject == false && targetSlot.IsEnable)
        {
            NewTile targetTile = targetSlot.LinkedTile;

            if (targetTile != null)
            {
                if (targetTile.Type == MatchThree.eTileType.kDarkJumping)
                    return false;

                if (targetTile.IsTile || targetTile.IsFossil || targetTile.Type == MatchThree.eTileType.kFallenLeaves ||
                    targetTile.Type == MatchThree.eTileType.kMagicalPowder || targetTile.Type == MatchThree.eTileType.kSieg)
                {
                    if(slot.IsAttr(Puzzle.Model.eSlotAttr.kPortalOut) == true)
                        StartCoroutine(MovePortal(slot, targetSlot));
                    else
                        StartCoroutine(Move(slot, targetSlot));

                    return true;
                }
            }
        }

        return false;
    }

    public override void TurnStart()
    {
        base.TurnStart();

        mMoving = false;
    }

    public override void TurnEnd()
    {
        // The guards stop the move in three cases: the tile already moved (or is a fresh portal
        // copy), it was hit or already acted this turn, or the stage is already lost.
        if(mMoving)
            return;

        if(mUsedTurn)
            return;

        if(NewMatch3Stage.Self.IsFailedStage)
            return;

        mUsedTurn = true;
        // Both flags are set before any target is tried, so even when no move is found the tile
        // stays put for the rest of this turn.
        mMoving = true;

        if(mDamage == 2)
        {
            var slot = LinkedSlot;

            if(slot.IsEnable == false)
                return;

            var pos = slot.GetPosition();

            // y + 1 is the row above. With h_count_ of 9, a tile at y = 8 has nowhere to go, so it
            // plays the rising failure instead of a swap.
            if(pos.y + 1 >= NewMatch3Stage.Self.StageData.h_count_)
            {
                slot.IsWait = true;
                StartCoroutine(MoveTop());
                return;
            }

            if(slot.IsAttr(Puzzle.Model.eSlotAttr.kPortalOut) == true)
            {
                // From a portal exit, each linked entry slot is tried in order and the first one
                // that accepts wins.
                var slotInIndex = slot.InPortalSlotIndices;

                for(int i = 0; i < slotInIndex.Count; i++)
                {
                    if (CheckSlot(slot, NewMatch3Stage.Self.GetSlot(slotInIndex[i])) == true)
                        return;
                }
            }

            // Straight up comes next. Candidates are tried in priority order, and the first
            // accepted move ends the turn.
            if (CheckSlot(slot, NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y + 1)) == true)
                return;

            // Scans offsets 0 to 4 on both sides in the row above. For offset i, a side swap to
            // x+1 or x-1 is attempted only if the slot above at x±i passes the narrow test and
            // every current-row slot from x to x±(i-1) passes it too. Offset 0 is the slot
            // straight above, which the wider test has just rejected, so it cannot pass the narrow
            // one.
            int lCount = 5;

            for (int i = 0; i < lCount; ++i)
            {
                if(CheckSlot(NewMatch3Stage.Self.GetSlot((int)pos.x + i, (int)pos.y + 1)) == true)
                {
                    bool Bool = true;

                    for(int j = 0; j < i; ++j)
                    {
                        if (CheckSlot(NewMatch3Stage.Self.GetSlot((int)pos.x + j, (int)pos.y)) == false)
                        {
                            Bool = false;
                            break;
                        }
                    }

                    if(Bool == true && CheckSlot(slot, NewMatch3Stage.Self.GetSlot((int)pos.x + 1, (int)pos.y)) == true)
                        return;
                }

                if (CheckSlot(NewMatch3Stage.Self.GetSlot((int)pos.x - i, (int)pos.y + 1)) == true)
                {
                    bool Bool = true;

                    for (int j = 0; j < i; ++j)
                    {
                        if (CheckSlot(NewMatch3Stage.Self.GetSlot((int)pos.x - j, (int)pos.y)) == false)
                        {
                            Bool = false;
                            break;
                        }
                    }

                    if (Bool == true && CheckSlot(slot, NewMatch3Stage.Self.GetSlot((int)pos.x - 1, (int)pos.y)) == true)
                        return;
                }
            }

            // As a last resort the tile tries a sideways swap, picking a side at random and then
            // trying the other. If both fail, it stays where it is this turn.
            bool isRight = Random.Range(0, 2) > 0;

            if(CheckSlot(slot, NewMatch3Stage.Self.GetSlot(isRight ? (int)pos.x + 1 : (int)pos.x - 1, (int)pos.y)))
                return;

            isRight = !isRight;

            if(CheckSlot(slot, NewMatch3Stage.Self.GetSlot(isRight ? (int)pos.x + 1 : (int)pos.x - 1, (int)pos.y)))
                return;
        }
        else if(mDamage == 1)
        {
            // A stunned tile that gets past the guards recovers fully here. Because a hit sets
            // mUsedTurn, recovery cannot happen at the end of the same turn as the stun.
            mDamage = 2;
            mAnimator.Play("slot_shadow3_idle");
        }
    }

    public override void Copy(NewTile src)
    {
        base.Copy(src);

        DarkJumping darkJump = src as DarkJumping;

        // The hit count is carried over so that a stunned source yields a stunned copy, complete
        // with its animation.
        mDamage = darkJump.mDamage;

        if(mDamage == 1)
        {
            mAnimator.Play("slot_shadow3_stunned");
        }
    }

    #endregion

    /// <summary>
    /// Raises the tile 75 units in 0.2 s, since t grows by 5 per second. It then fails the stage
    /// with a 3.0 argument and reports the loss to the defence counter.
    /// </summary>
    System.Collections.IEnumerator MoveTop()
    {
        var pos = transform.localPosition;
        var toPos = pos;
        toPos.y += 75.0f;

        mAnimator.Play("slot_shadow3_moving");
        
        float t = 0.0f;

        while(true)
        {
            t += Time.deltaTime * 5.0f;
            transform.localPosition = Vector3.Lerp(pos, toPos, t);

            if(t >= 1.0f)
                break;

            yield return null;
        }

        NewMatch3Stage.Self.FailedStage(3.0f);
        NewDefence.Self.FailedStage();        
    }

    /// <summary>
    /// Swaps this tile with the tile in b. Source a waits through the whole swap, and the move does
    /// not begin while b is still waiting, so it never cuts into something settling into b. Logical
    /// positions are exchanged first, then the swap motion runs on the manager, and the loop polls
    /// aTile until it leaves SWAP.
    /// </summary>
    System.Collections.IEnumerator Move(NewSlot a, NewSlot b)
    {
        a.IsWait = true;

        while(b.IsWait)
            yield return null;

        mAnimator.Play("slot_shadow3_moving");

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kMoveJumpingDark);

        var aTile = a.LinkedTile;
        var bTile = b.LinkedTile;

        aTile.SetPosition(b.GetPosition(), b);
        bTile.SetPosition(a.GetPosition(), a);

        NewMatch3Manager.Self.StartCoroutine(NewMatch3Global.SwapMotionImpl(aTile, bTile));

        yield return null;

        b.RemoveAmp();

        while(aTile.State == NewMatch3Global.TILE_STATE.SWAP)
            yield return null;

        mAnimator.Play("slot_shadow3_idle");

        a.IsWait = false;
    }

    /// <summary>
    /// The portal version of Move. Instead of sliding the originals, it creates new tiles from both
    /// tiles' data at the swapped positions and offsets them 80 units toward their origin. It
    /// animates them into place, then destroys the originals.
    /// </summary>
    System.Collections.IEnumerator MovePortal(NewSlot a, NewSlot b)
    {
        a.IsWait = true;

        while (b.IsWait)
            yield return null;

        mAnimator.Play("slot_shadow3_moving");
               
        var aTile = a.LinkedTile;
        var bTile = b.LinkedTile;

        var newATile = NewMatch3Stage.Self.CreateTile(aTile.Data);
        DarkJumping newDarkJumping = newATile as DarkJumping;
        // The new dark tile is marked as moving so that its own TurnEnd this turn does not move it
        // again.
        newDarkJumping.mMoving = true;
        var newBTile = NewMatch3Stage.Self.CreateTile(bTile.Data);

        newATile.SetPosition(b.GetPosition(), b);
        newBTile.SetPosition(a.GetPosition(), a);

        // a.Index - b.Index = -1 means b is one index past a, so the dark copy starts 80 units to
        // b's left. A difference of +1 mirrors this, and any other difference uses an 80-unit
        // vertical offset.
        if(a.Index - b.Index == -1)
        {
            newATile.transform.localPosition = b.transform.localPosition + new Vector3(-80, 0, 0);
            newBTile.transform.localPosition = a.transform.localPosition + new Vector3(80, 0, 0);
        }
        else if (a.Index - b.Index == 1)
        {
            newATile.transform.localPosition = b.transform.localPosition + new Vector3(80, 0, 0);
            newBTile.transform.localPosition = a.transform.localPosition + new Vector3(-80, 0, 0);
        }
        else
        {
            newATile.transform.localPosition = b.transform.localPosition + new Vector3(0, -80, 0);
            newBTile.transform.localPosition = a.transform.localPosition + new Vector3(0, 80, 0);
        }

        NewMatch3Manager.Self.StartCoroutine(NewMatch3Global.SwapMotionFromTilePositionImpl(newBTile, aTile));
        NewMatch3Manager.Self.StartCoroutine(NewMatch3Global.SwapMotionFromTilePositionImpl(newATile, bTile));

        yield return null;

        b.RemoveAmp();

        while (aTile.State == NewMatch3Global.TILE_STATE.SWAP)
            yield return null;

        // The originals are destroyed only once aTile leaves the SWAP state, leaving the new
        // copies in their places.
        NewMatch3Stage.Self.DestroyTile(aTile);
        NewMatch3Stage.Self.DestroyTile(bTile);

        mAnimator.Play("slot_shadow3_idle");

        a.IsWait = false;
    }
}
