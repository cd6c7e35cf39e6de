/*
 * Tracks the caged animals of a rescue stage. Set spawns one cage per dictionary entry and resets
 * the counters. GetRescueAnimalType hands animal types to the board once the cooldown has run out,
 * and Decrease frees one animal per call, clearing the stage when every cage is empty.
 * mRescueCount rises in ResetCooltime and AddAnimalCount and falls in Increase and Decrease, and
 * handouts stop once it reaches mMaxRescueCount. TurnEnd and ResetCooltime drive the cooldown, and
 * the static Self points to the instance constructed most recently.
 */
using UnityEngine;
using System.Collections.Generic;
using Puzzle.Model;

public class NewRescue
{
    /// <summary>
    /// Per-cage state. count is how many animals remain inside and drives the label and the stage
    /// clear. apperCount is how many may still be handed out to the board. Set starts count,
    /// totalCount and apperCount at the same value.
    /// </summary>
    public class Cage
    {
        public eRescueAnimalType type;
        public AHInt count;
        public AHInt totalCount;
        public AHInt apperCount;
        public NewAnimator animator;
        public UILabel countLabel;
    }

    public static NewRescue Self;

    private List<Cage> mCages = new List<Cage>();
    private AHInt mCooltime = (AHInt)0;
    private AHInt mMaxCooltime = (AHInt)0;
    private AHInt mRescueCount = (AHInt)0;
    private AHInt mMaxRescueCount = (AHInt)0;

    public List<Cage> Cages
    {
        get { return mCages; }
        set { mCages = value; }
    }

    public int Cooltime
    {
        get { return mCooltime; }
    }

    public int MaxRescueCount
    {
        get { return mMaxRescueCount; }
    }

    public NewRescue()
    {
        Self = this;
    }

    public void Set(Dictionary<string, int> infos, int cooltime, int maxRescueCount)
    {
        mCages.Clear();

        mMaxCooltime = mCooltime = cooltime;
        mMaxRescueCount = maxRescueCount;
        mRescueCount = 0;

        // Centres the row on x = 0 with 220 units between cages. With three entries x starts at
        // -(2 * 220) / 2 = -220, so the cages land at -220, 0 and 220.
        var x = -((infos.Count - 1) * 220) / 2;

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginRescuePrison);

        foreach (var pair in infos)
        {
            var type = eRescueAnimalType.kType_1;
            // Only the key "rescue_dog" selects kType_2 and the second prisoner prefab; every
            // other key becomes kType_1.
            if (pair.Key == "rescue_dog") type = eRescueAnimalType.kType_2;

            GameObject go = null;
            if (type == eRescueAnimalType.kType_1)
            {
                go = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_prisoner1")) as GameObject;
            }
            else
            {
                go = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_prisoner2")) as GameObject;
            }

            var cage = new Cage();
            cage.animator = NewAnimator.Get(go);
            cage.animator.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
            cage.animator.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            cage.animator.transform.localPosition = new Vector3(x, 315, 0);
            cage.animator.Play("prisoner_intro", false);

            // The dictionary value seeds all three counters, and the label starts at that number.
            cage.totalCount = cage.apperCount = cage.count = pair.Value; ;
            cage.countLabel = go.transform.FindChild("count").GetComponent<UILabel>();
            cage.countLabel.text = cage.count.ToString();
            cage.type = type;

            mCages.Add(cage);

            x += 220;
        }
    }

    public void TurnEnd()
    {
        mCooltime--;
    }

    /// <summary>
    /// Counts one more animal against the cap and restarts the cooldown at the value given to Set.
    /// </summary>
    public void ResetCooltime()
    {
        mRescueCount++;
        mCooltime = mMaxCooltime;
    }

    /// <summary>
    /// Destroys each cage's spawned prisoner object and empties the list; the counters keep their
    /// values until the next Set.
    /// </summary>
    public void Release()
    {
        for (int n = 0; n < mCages.Count; n++)
        {
            Cage cage = mCages[n];
            GameObject.Destroy(cage.animator.gameObject);
        }
        mCages.Clear();
    }

    /// <summary>
    /// Returns the type of the first cage, in Set order, that still has appearances left, and
    /// spends one. With cages [kType_1 at 0, kType_2 at 2] it returns kType_2 and leaves 1. kLength
    /// means nothing is handed out: the cooldown is above zero, the cap is reached or every cage is
    /// spent.
    /// </summary>
    public eRescueAnimalType GetRescueAnimalType()
    {
        if (mMaxRescueCount > mRescueCount && mCooltime <= 0)
        {
            for (int n = 0; n < mCages.Count; n++)
            {
                Cage cage = mCages[n];
                if (cage.apperCount > 0)
                {
                    cage.apperCount--;
                    return cage.type;
                }
            }
        }

        return eRescueAnimalType.kLength;
    }

    /// <summary>
    /// Spends one appearance from the first cage of this type and counts one more animal against
    /// the cap; the cooldown is not touched.
    /// </summary>
    public void AddAnimalCount(eRescueAnimalType type)
    {
        mRescueCount++;
        for (int n = 0; n < mCages.Count; n++)
        {
            Cage cage = mCages[n];
            if (cage.type == type)
            {
                cage.apperCount--;
                break;
            }
        }
    }

    /// <summary>
    /// Gives an appearance back to the first cage of this type and frees a place under the cap. A
    /// cage whose count is 0 gets nothing back.
    /// </summary>
    public void Increase(eRescueAnimalType type)
    {
        mRescueCount--;
        for (int n = 0; n < mCages.Count; n++)
        {
            Cage cage = mCages[n];
            if (cage.type == type)
            {
                if (cage.count == 0) break;
                cage.apperCount++;
                break;
            }
        }
    }

    /// <summary>
    /// Frees one animal from the first cage of this type. The label drops at once, then
    /// prisoner_out plays. If the cage is now empty, prisoner_clear follows; otherwise
    /// prisoner_appear follows and refreshes the label.
    /// </summary>
    public void Decrease(eRescueAnimalType type)
    {
        mRescueCount--;
        for (int n = 0; n < mCages.Count; n++)
        {
            Cage cage = mCages[n];
            if (cage.type == type)
            {
                if (cage.count == 0) break;

                cage.count--;
                cage.countLabel.text = cage.count.ToString();
                Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBreakPrison);
                Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kCheersAnimal);

                if (cage.count <= 0)
                {
                    cage.animator.Play("prisoner_out", false);
                    cage.animator.SetEndCallback(
                        () =>
                        {
                            cage.animator.Play("prisoner_clear", false);
                        }
                    );
                }
                else
                {
                    cage.animator.Play("prisoner_out", false);
                    cage.animator.SetEndCallback(
                        () =>
                        {
                            cage.animator.Play("prisoner_appear", false);
                            cage.animator.SetEndCallback(
                                () =>
                                {
                                    cage.countLabel.text = cage.count.ToString();
                                }
                            );
                        }
                    );
                }
                break;
            }
        }

        // Checked after every call, including one that changed no cage. The stage clears once no
        // cage has a count above zero, and an empty cage list also counts as clear.
        bool isClear = true;
        for (int n = 0; n < mCages.Count; n++)
        {
            if (mCages[n].count > 0)
            {
                isClear = false;
                break;
            }
        }

        if (isClear) NewMatch3Stage.Self.ClearStage();
    }
}
