/*
 * Tile add-on that absorbs one hit. The first Hit plays a sound, strips the rope attribute from
 * the tile and returns false. It holds the tile's slot waiting until the disappear animation ends,
 * then despawns the add-on.
 */
using UnityEngine;

public class Rope : NewTileAddOn
{
    //---------------------------------------------------------------------
    // Members.
    //---------------------------------------------------------------------
    bool mIsHit = false;
    SpriteRenderer mRope1;
    SpriteRenderer mRope2;

    //---------------------------------------------------------------------
    // 일반.
    //---------------------------------------------------------------------
    public override void Init(NewTile tile)
    {
        base.Init(tile);
        mIsHit = false;
        mAnimator.Play("tile_rope_appear");

        mRope1 = transform.FindChild("1").GetComponent<SpriteRenderer>();
        mRope2 = transform.FindChild("2").GetComponent<SpriteRenderer>();
    }

    public override bool Hit(NewTile tile)
    {
        if (mIsHit == true)
        {
            // Hits that arrive during the disappear animation return true and have no further
            // effect.
            return true;
        }

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearBand);

        mIsHit = true;
        NewSlot slot = tile.LinkedSlot;
        if (slot != null)
        {
            // The slot is captured before the attribute is removed and stays waiting until the end
            // callback runs.
            slot.IsWait = true;
        }
        IsRemove = true;

        tile.IsDestroy = false;
        tile.RemoveAttr(Attr);

        mAnimator.Play("tile_rope_disappear");
        mAnimator.SetEndCallback(() => {

            if (slot != null)
            {
                slot.IsWait = false;
            }

            mIsHit = false;
            Release();
        });

        return false;
    }

    public override void Release()
    {
        // Release does nothing while mIsHit is set. The end callback clears the flag first, so
        // only that call despawns the object.
        if (mIsHit == false)
        {
            base.Release();
        }
    }

    /// <summary>
    /// The two rope sprites normally sort at 5 and 4. SwapDown drops both to 1.
    /// </summary>
    public override void SwapNormal()
    {
        mRope1.sortingOrder = 5;
        mRope2.sortingOrder = 4;
    }
    public override void SwapDown()
    {
        mRope1.sortingOrder = 1;
        mRope2.sortingOrder = 1;
    }
}
