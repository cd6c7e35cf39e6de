/*
 * Plain object that puts a rainbow magic marker over a slot. The constructor spawns the visual and
 * closes the slot, saving its old type. Fire plays a pop effect and starts the disappear
 * animation, whose end callback despawns the visual and restores the slot type. It then hits slots
 * outward along the row and column in nine steps, 0.05 s apart. Any pending marker in the shared
 * list whose slot gets hit is removed from the list and fires in turn, so markers chain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RainbowTile
{
    public NewSlot mSlot;

    NewAnimator mAnimator;
    UILabel[] mScoreLabels;

    private Puzzle.Model.eSlotType mOldSlotType;
    private MatchThree.eTileType mTileType;
    
    public RainbowTile(NewSlot slot, MatchThree.eTileType type)
    {
        mSlot = slot;
        mTileType = type;

        // The slot stays closed while the marker sits on it, and Fire's disappear callback
        // restores the saved type.
        mOldSlotType = mSlot.SlotData.type_;
        mSlot.SlotData.type_ = Puzzle.Model.eSlotType.kClose;

        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/tile_rbmagic", Match3Hierarchy.Self.PuzzleUIRoot);
        mAnimator = NewAnimator.Get(go);
        mAnimator.Play("tile_rbmagic_appear");

        SpriteRenderer sprite = mAnimator.transform.FindChild("img").GetComponent<SpriteRenderer>();
        // The sprite name ends with the tile type's integer value.
        sprite.sprite = NewMatch3Stage.Self.GetTileSprite("tile_rbmagic_" + (int)type);

        Vector3 localPos = mSlot.transform.localPosition;
        localPos.z = -5.0f;
        mAnimator.transform.localPosition = localPos;
        mAnimator.transform.localScale = Vector3.one;
        
        mScoreLabels = new UILabel[2];
        mScoreLabels[0] = mAnimator.transform.FindChild("score").GetComponent<UILabel>();
        mScoreLabels[1] = mAnimator.transform.FindChild("score/under").GetComponent<UILabel>();

        // Both labels show the same text; the second is the child at score/under.
        mScoreLabels[0].text = "1000";
        mScoreLabels[1].text = "1000";
    }

    void HitSlot(List<RainbowTile> rainbowTiles, NewSlot slot)
    {
        if (slot != null)
        {
            NewTile tile = slot.LinkedTile;
            bool isTile = (tile != null);

            bool isFossil = false;

            if(isTile)
            {
                // A tile in any state other than NONE stops the whole hit, including the check for
                // a marker on this slot.
                if(slot.LinkedTile.State != NewMatch3Global.TILE_STATE.NONE)
                {
                    return;
                }

                isTile = tile.IsTile;
                isFossil = tile.IsFossil;

                // A fossil is turned into a tile and skips the slot hit. Other tiles may spawn a
                // match point before the slot is hit.
                if (tile.IsHiting == false)
                {
                    if (isFossil)
                    {
                        tile.FossilToTile();
                    }
                    else if (NewMatch3Stage.IsCreateMatchpointTile(tile))
                    {
                        NewMatch3Stage.Self.CreateMatchpoint(tile.BuffCount, tile.Type, slot.transform.localPosition);
                    }
                }
            }

            if (isFossil == false)
            {
                slot.Hit();
            }

            // If the hit left the slot without a tile, a special pop is spawned and the chain
            // check is skipped.
            if( isTile || isFossil)
            {
                if (slot.LinkedTile == null)
                {
                    NewMatch3Stage.Self.CreateSpecialpop(slot.transform.localPosition);
                    return;
                }
            }

            for (int i = 0; i < rainbowTiles.Count; ++i)
            {
                // Removing the marker from the shared list before its Fire starts keeps it from
                // being triggered twice. The coroutine runs on NewMatch3Manager because
                // RainbowTile is not a MonoBehaviour.
                if( rainbowTiles[i].mSlot == slot)
                {
                    RainbowTile rainbowTile = rainbowTiles[i];
                    rainbowTiles.RemoveAt(i);
                    NewMatch3Manager.Self.StartCoroutine(rainbowTile.Fire(rainbowTiles));
                    break;
                }
            }
        }
    }

    public IEnumerator Fire(List<RainbowTile> rainbowTiles)
    {
        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_rbmagic", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(go);
        animator.Play("efx_pop_rbmagic");


        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kApplyAmp5);


        go.transform.localPosition = mSlot.transform.localPosition;
        go.transform.localScale = Vector3.one;

        //메인이 사라지는 시간 계산.
        Puzzle.Model.eSlotType oldSlotType = mOldSlotType;
        mAnimator.Play("tile_rbmagic_disappear");
        mAnimator.SetEndCallback(() => {
            Spawner.Despawn(mAnimator.gameObject);
            mSlot.SlotData.type_ = oldSlotType;
        });

        Vector2 pos = mSlot.GetPosition();

        // Step i hits the four slots i cells away, reaching 8 cells each way. At i = 0, all four
        // calls target the marker's own slot. This marker is expected to be out of rainbowTiles
        // already, as HitSlot ensures.
        for (int i = 0; i < 9; ++i)
        {
            HitSlot(rainbowTiles, NewMatch3Stage.Self.GetSlot((int)pos.x + i, (int)pos.y));
            HitSlot(rainbowTiles, NewMatch3Stage.Self.GetSlot((int)pos.x - i, (int)pos.y));
            HitSlot(rainbowTiles, NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y + i));
            HitSlot(rainbowTiles, NewMatch3Stage.Self.GetSlot((int)pos.x, (int)pos.y - i));

            yield return new WaitForSeconds(0.05f);
        }
    }
}
