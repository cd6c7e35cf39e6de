/*
 * Runs the yellow hero skill. After an appear animation and two timed sounds, it frames the skill
 * area and then adds the skill count to the tiles in a 9x9 block around grid cell (4,4). It works
 * outward one square ring every 0.1 s, then reports to the tutorial and ends. Init starts the
 * sequence, Update only moves the cursor, and Counting applies the effect to each cell.
 */
using Puzzle;
using System.Collections;
using UnityEngine;
using Global = Puzzle.Global;

public class NewSkillLion : NewSkill
{
    // -----------------------------------------------------------------------------
    protected override void Init()
    {
        base.Init();

        SoundManager.Inst.Play(eSndEfm.kHeroYellow);

        mAnimator.Play("skill_yellow_appear", false);
        base.gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);

        // The coroutine runs on the match-3 manager rather than on this object, so stopping this
        // skill's coroutines does not cancel it.
        NewMatch3Manager.Self.StartCoroutine(CountingTiles());
    }

    // -----------------------------------------------------------------------------
    void Update()
    {
        UpdateCursor();
    }

    // -----------------------------------------------------------------------------
    IEnumerator CountingTiles()
    {
        yield return new WaitForSeconds(1.5f);

        SoundManager.Inst.Play(eSndEfm.kSkillYellow);

        yield return new WaitForSeconds(1f);

        NewSkill.MakeSkillAreaFrame(mCursor, GetSkillArea(1), new Color[] { new Color(1f, 230f/255f, 0f), new Color(1f, 1f, 100f/255f), new Color(1f, 1f, 1f) }, this, mDimmHoles, false);

        mState = eState.kAppearArea;
        mCursor.transform.localScale = new Vector3(0f, 0f);
        Callback();
        
        int count = GetCount(mLevel);

        // Ring i is the square perimeter at distance i, 8*i cells. For i=1 the loops visit
        // (0,1),(1,1),(1,0),(1,-1),(0,-1),(-1,-1),(-1,0),(-1,1), so rings 0 to 4 cover all 81
        // cells once each.
        for (int i = 0; i < 5; ++i)
        {
            if (i == 0)
            {
                Counting(0, 0, count);
            }
            else
            {
                for(int x=-i + 1; x<=i; ++x)
                    Counting( x,  i, count);

                for (int y=-i + 1; y<=i; ++y)
                    Counting( i, -y, count);

                for (int x=-i + 1; x<=i; ++x)
                    Counting(-x, -i, count);

                for (int y=-i + 1; y<=i; ++y)
                    Counting(-i,  y, count);
                
            }

            yield return new WaitForSeconds(0.1f);
        }
        
        yield return new WaitForSeconds(0.5f);

        NewTutorialManager.Self.UsedSkill(3);

        End();
    }

    // -----------------------------------------------------------------------------
    void Counting(int x, int y, int count)
    {
        // Offsets shift by 4 into grid coordinates; a null or disabled slot, or one without a
        // tile, is skipped.
        NewSlot slot = NewMatch3Stage.Self.GetSlot(x + 4, y + 4);
        if(null != slot && slot.IsEnable)
        {
            NewTile tile = slot.LinkedTile;
            if (tile != null)
            {
                // A fossil that is already being hit is not converted and gets the count instead.
                if(tile.IsFossil && !tile.IsHiting)
                {
                    NewMatch3Stage.Self.CreateSpecialpop(tile.transform.localPosition);
                    tile.FossilToTile();
                }
                else
                {
                    tile.AddCount(count, true);
                }
            }
        }
    }

    protected override int GetCount(int lv)
    {
        int[] data = HeroLevelDataManager.GetSkillEff(Global.eHeroType.kYellow, lv);
        return data[0];
    }
}
