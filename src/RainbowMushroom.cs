/*
 * Slot type that shows a mushroom model. When scratched, it plays its fire animation and a sound.
 * Half a second later it adds 3 to the count of every live tile in the eight surrounding slots,
 * skipping missing and closed slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class RainbowMushroom : NewSlot
{
    private NewAnimator mAnimator;

    public override void Init()
    {
        base.Init();
        // The prefab instance is parented under the slot at zero offset and unit scale, so it sits
        // on the slot.
        GameObject obj = Resources.Load("Puzzle_Mob/prefab/slot_mushroom") as GameObject;
        GameObject newObj = MonoBehaviour.Instantiate(obj) as GameObject;
        newObj.transform.parent = this.gameObject.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;

        mAnimator = NewAnimator.Get(newObj);
        mAnimator.Play("slot_mushroom_idle");
    }

    public override void Scratch()
    {
        base.Scratch();
        mAnimator.Play("slot_mushroom_fire");
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kPlusTileBonus);

        Vector2 pos = GetPosition();

        List<NewSlot> rainbowSlotList = new List<NewSlot>();

        // The offsets pair up by index. The first four point to the orthogonal neighbours and the
        // last four to the diagonals.
        int[] addx = new int[8] { 0, 1, 0, -1, 1, 1, -1, -1 };
        int[] addy = new int[8] { 1, 0, -1, 0, 1, -1, -1, 1 };
        for (int i = 0; i < addx.Length; i++)
        {
            NewSlot slot = NewMatch3Stage.Self.GetSlot((int)pos.x + addx[i], (int)pos.y + addy[i]);
            if (slot != null && slot.TileSlotType != Puzzle.Model.eSlotType.kClose)
            {
                // Tiles already flagged IsDestroy are skipped.
                if (slot.LinkedTile != null && slot.LinkedTile.IsDestroy == false)
                {
                    StartCoroutine(SetCount(slot.LinkedTile));
                }
            }
        }
    }

    IEnumerator SetCount(NewTile tile)
    {
        yield return new WaitForSeconds(0.5f);
        tile.AddCount(3, false);
    }
}
