/*
 * Runs a timed skill sequence inside the Run coroutine. It flags the stage as using this skill,
 * draws the area frame and calls Callback. It then turns the limit UI purple with "+N" and places
 * an effect on every cursed or bomb tile. After 2 s it adds mCount turns and 3 bomb count, and 1.5
 * s later it clears each cursed tile's slot. Finally it despawns the effects, restores the limit
 * panel's sorting and calls End, about 6.2 s after Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewSkillHippo : NewSkill
{
	/// <summary>
	/// Turn-limited stages use the first skill effect entry; every other stage type uses the
	/// second.
	/// </summary>
	int mCount;
    Vector3 mLimitConditionPos;
    int mBulletCount = 0;
	void Awake()
	{
	}

	protected override void Init()
	{
		base.Init ();

		mCount = GetCount(mLevel);

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kHeroViolet);

        mAnimator.Play("skill_purple_appear");

        // The skill object is placed at local z -1.
        gameObject.transform.localPosition = new Vector3(0, 0, -1f);
        mLimitConditionPos = Match3Hierarchy.Self.PuzzleUIRoot.transform.FindChild("top_limit_anchor").gameObject.transform.localPosition;
        mBulletCount = 0;

        StartCoroutine(Run());
    }

	protected override int GetCount (int lv)
	{
		int[] skillData = Puzzle.HeroLevelDataManager.GetSkillEff(Puzzle.Global.eHeroType.kViolet, lv);
		if (NewMatch3Stage.Self.StageData.type_ == Puzzle.Model.eStageType.kTurn)
		{
			return skillData[0];
		}
		else
		{
			return skillData[1];
		}
	}
	
	void Update()
    {
        UpdateCursor();
    }

    IEnumerator Run()
    {
        yield return new WaitForSeconds(1.0f);

        // Both flags are set before the area frame appears, 1 s after Init.
        NewMatch3Stage.Self.IsUseHippoSkill = true;
        NewGoalScore.Self.UsedSkill = true;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kSkillViolet);
        NewSkill.MakeSkillAreaFrame(mCursor, GetSkillArea(1), new Color[] {
                new Color(150.0f / 255.0f, 0, 1),
                new Color(200.0f / 255.0f, 100.0f / 255.0f, 1),
                new Color(1, 1, 1),
            }, this, mDimmHoles);

        mState = eState.kAppearArea;
        // The frame is built and then collapsed to zero scale.
        mCursor.transform.localScale = new Vector3(0, 0);
        yield return new WaitForSeconds(1.2f);

        Callback();

        NewMatch3UI.Self.LimitAnchorAnimator.Play("limit_anchor_purple");
        NewMatch3UI.Self.TopLimitAnimator.Play("top_limit_purple");
        // The limit panel is raised to order 20020 on layer "+5" for the duration, and restored to
        // 0 on "+4" before End.
        NewMatch3UI.Self.LimitPanel.sortingOrder = 20020;
        NewMatch3UI.Self.LimitPanel.sortingLayerName = "+5";

        // Shows the bonus as "+N" on both labels; for example, mCount 5 shows "+5".
        NewMatch3UI.Self.TopLimitCountLabels[0].text = "+" + mCount.ToString();
        NewMatch3UI.Self.TopLimitCountLabels[1].text = NewMatch3UI.Self.TopLimitCountLabels[0].text;

        List<GameObject> bullets = new List<GameObject>();

        // Scans a fixed 9 × 9 range rather than the stage's width and height. Null or disabled
        // slots are skipped.
        for(int y = 0 ; y < 9 ; ++y)
        {
            for(int x = 0 ; x < 9 ; ++x)
            {
                var slot = NewMatch3Stage.Self.GetSlot(x, y);
                if(slot != null && slot.IsEnable)
                {
                    var tile = slot.LinkedTile;
                    if(tile != null)
                    {
                        // Bombs get an effect here, but only cursed tiles are cleared later in the
                        // sequence.
                        if(tile.IsCursed || tile.IsBomb())
                        {
                            var efx = Spawner.Spawn("Puzzle_Mob/prefab/obj_skill_parts_purple_bullet", Match3Hierarchy.Self.EfxRoot);
                            bullets.Add(efx);

                            var animator = NewAnimator.Get(efx);
                            animator.Play("skill_purple_parts_bullet");

                            var pos = slot.transform.localPosition;
                            pos.z = -6f;
                            efx.transform.localPosition = pos;
                            efx.transform.localScale = Vector3.one;
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(2.0f);
        // The bonus amounts are applied 2 s after the effects appear.
        NewMatch3Stage.Self.AddTurn(mCount);
        NewMatch3Stage.Self.AddBombCount(3);

		yield return new WaitForSeconds(1.5f);

		for(int y = 0 ; y < 9 ; ++y)
		{
			for(int x = 0 ; x < 9 ; ++x)
			{
				var slot = NewMatch3Stage.Self.GetSlot(x, y);
				if(slot != null && slot.IsEnable)
				{
					var tile = slot.LinkedTile;
					if(tile != null)
					{
						if (tile.IsCursed)
                        {
                            // Picks a random break sound from the enum range that starts at
                            // kBigTile_break1.
                            Puzzle.SoundManager.Inst.Play((Puzzle.eSndEfm)UnityEngine.Random.Range((int)Puzzle.eSndEfm.kBigTile_break1, (int)Puzzle.eSndEfm.kBigTile_break5));
                            NewMatch3Stage.Self.CreateDefaultpop(slot.transform.localPosition);
							slot.RemoveAllNotAmp();
                        }
					}
				}
			}
		}
        
		yield return new WaitForSeconds(0.5f);

		for(int i = 0 ; i < bullets.Count ; ++i)
		{
			Spawner.Despawn(bullets[i]);
		}
		bullets.Clear();

        NewMatch3UI.Self.LimitPanel.sortingOrder = 0;
        NewMatch3UI.Self.LimitPanel.sortingLayerName = "+4";

        End();
    }

    /// <summary>
    /// Reports tutorial step 6 before the base cleanup runs.
    /// </summary>
    protected override void End()
    {
        NewTutorialManager.Self.UsedSkill(6);

        base.End();
    }
}
