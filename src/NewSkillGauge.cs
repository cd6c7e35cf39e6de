/*
 * Drives one hero's gauge wheel, which shows skill points or, while the hero is stunned, healing
 * progress. Set must run first: it binds the child widgets and reads both maxima from the default
 * settings table, and all other methods use those fields. AddPoint fills skill points up to the
 * maximum and, on the call that reaches it exactly, registers the hero through
 * NewHeroes.AddSkillHero. AddHealPoint fills healing the same way, and on reaching the maximum it
 * wakes the hero and switches the wheel back through ShowGauge. SetBuyMode previews a gain of 10
 * in the increase sprite, and the shield methods drive a separate animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewSkillGauge
{
    NewHero mHero;

    NewAnimator mAnimator;
    NewAnimator mShieldAnimator;

    UISprite mGauge;
    UISprite mIncreseGauge;
    UILabel mSkillPointLabel;
    UnityEngine.GameObject mHealGauge;

    UILabel[] mMaxLabels = new UILabel[2];

    /// <summary>
    /// Current skill points and healing progress, clamped against mSkillPointMax and
    /// mHealingTimeMax.
    /// </summary>
    AHInt mSkillPoint;
    AHInt mHealingTime;

    AHFloat mSkillPointMax;
    AHFloat mHealingTimeMax;

    /// <summary>
    /// mAddedPoint collects points since the last SetAddPoint flush. mAddedSkillPoint is only
    /// stored and exposed through AddedSkillPoint.
    /// </summary>
    int mAddedSkillPoint;
    int mAddedPoint;

    Vector3 mPosition;

    public NewSkillGauge(NewHero hero)
    {
        mHero = hero;
    }

    public Vector3 Position
    {
        get
        {
            return mPosition;
        }
    }

    public bool IsMaxGauge { get { return mSkillPoint >= mSkillPointMax; } }
    public int SkillPoint { get { return mSkillPoint; } }
    public int AddedSkillPoint { get { return mAddedSkillPoint; } set { mAddedSkillPoint = value; } }

    public void Set(GameObject gaugeGO)
    {
        mAnimator = NewAnimator.Get(gaugeGO);
        mShieldAnimator = NewAnimator.Get(gaugeGO.transform.FindChild("shield").gameObject);

        mPosition = gaugeGO.transform.position;

        mGauge = gaugeGO.transform.FindChild("wheel/color").GetComponent<UISprite>();
        mHealGauge = gaugeGO.transform.FindChild("wheel/heal").gameObject;
        // Passing true includes inactive children. If several objects share a name, the last one
        // found is kept.
        var trans = gaugeGO.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; ++i)
        {
            if (trans[i].name == "point")
            {
                mSkillPointLabel = trans[i].GetComponent<UILabel>();
            }
            else if(trans[i].name == "increse")
            {
                mIncreseGauge = trans[i].GetComponent<UISprite>();
            }
        }

        mMaxLabels[0] = gaugeGO.transform.FindChild("focus/value").GetComponent<UILabel>();
        mMaxLabels[1] = gaugeGO.transform.FindChild("focus/value/under").GetComponent<UILabel>();

        mSkillPoint = 0;
        mHealingTime = 0;
        mGauge.fillAmount = 0;
        mIncreseGauge.fillAmount = 0;
        mHealGauge.SetActive (false);
        mSkillPointMax = Puzzle.Model.GameData.TableData.GetDefaultSetting(Puzzle.Global.eDefaultSetting.kHeroSkillPoint);
        mHealingTimeMax = Puzzle.Model.GameData.TableData.GetDefaultSetting(Puzzle.Global.eDefaultSetting.kHeroRecovery);
    }

    public void Init()
    {
        mSkillPoint = 0;
        mHealingTime = 0;
        mGauge.fillAmount = 0;
        mHealGauge.SetActive(false);

        mAddedSkillPoint = 0;
        mAddedPoint = 0;
        SetSkillPoint(0);
        SetHealPoint(0);

        mAnimator.Play("skillgauge_start_focus");
    }

    public void SetShield(int count)
    {
        NewMatch3Manager.Self.StartCoroutine(SetShieldImpl(count));
    }

    /// <summary>
    /// Waits until the shield object is active in the hierarchy, then clamps count to the range 0–2
    /// and plays "shield_N_idle". For example, 5 plays shield_2_idle and -1 plays shield_0_idle.
    /// </summary>
    IEnumerator SetShieldImpl(int count)
    {
        while(true)
        {
            if(mShieldAnimator.gameObject.activeInHierarchy)
            {
                break;
            }

            yield return null;
        }

        if (count > 2)
        {
            count = 2;
        }

        if (count < 0)
        {
            count = 0;
        }

        mShieldAnimator.Play("shield_" + count + "_idle");
    }
    /// <summary>
    /// Maps a heal step to a tuned fill amount. Steps of 10 or more fill completely, and 3 gives
    /// 0.31. A negative step matches no branch and leaves the fill unchanged.
    /// </summary>
    private void SetHealFill(int step, UISprite gauge)
    {
        if (step >= 10)
            gauge.fillAmount = 1.0f;
        else if (step >= 9)
            gauge.fillAmount = 0.88f;
        else if (step >= 8)
            gauge.fillAmount = 0.78f;
        else if (step >= 7)
            gauge.fillAmount = 0.69f;
        else if (step >= 6)
            gauge.fillAmount = 0.6f;
        else if (step >= 5)
            gauge.fillAmount = 0.5f;
        else if (step >= 4)
            gauge.fillAmount = 0.4f;
        else if (step >= 3)
            gauge.fillAmount = 0.31f;
        else if (step >= 2)
            gauge.fillAmount = 0.22f;
        else if (step >= 1)
            gauge.fillAmount = 0.12f;
        else if (step >= 0)
            gauge.fillAmount = 0.0f;
    }

    public void SetBuyMode(bool set)
    {
        if (set)
        {
            if(mHero.IsStun)
            {
                // Previews healing 10 higher, capped at the maximum. For example, healing 4 with a
                // maximum of 10 shows step 10, which is a full fill.
                int healPoint = Mathf.Min((int)mHealingTime + 10, (int)mHealingTimeMax);

                SetHealFill(healPoint, mIncreseGauge);
                SetHealPoint((int)mHealingTime, (int)mHealingTimeMax);
                mAnimator.Play("skillgauge_heal_focus");
            }
            else
            {
                // Previews skill points 10 higher, capped at the maximum, in the increase sprite.
                int point = Mathf.Min((int)mSkillPoint + 10, (int)mSkillPointMax);
                mIncreseGauge.fillAmount = (float)((int)point / mSkillPointMax);
                SetSkillPoint((int)mSkillPoint, (int)mSkillPointMax);
                mAnimator.Play("skillgauge_normal_focus");
            }
        }
        else
        {
            if(mHero.IsStun)
            {
                SetHealPoint((int)mHealingTime);
                mAnimator.Play("skillgauge_heal_idle");
            }
            else
            {
                SetSkillPoint((int)mSkillPoint);
                mAnimator.Play("skillgauge_normal_idle");
            }
        }
    }

    /// <summary>
    /// Only the maximum is displayed, written to both max labels. The heal overload below does the
    /// same.
    /// </summary>
    public void SetSkillPoint(int cur, int max)
    {
        mMaxLabels[0].text = max.ToString();
        mMaxLabels[1].text = mMaxLabels[0].text;
    }

    public void SetHealPoint(int cur, int max)
    {
        mMaxLabels[0].text = max.ToString();
        mMaxLabels[1].text = mMaxLabels[0].text;
    }
    
    /// <summary>
    /// This and SetHealPoint(int) both write to the same point label, so whichever runs last is
    /// what shows.
    /// </summary>
    public void SetSkillPoint(int cur)
    {
        mSkillPointLabel.text = cur.ToString();
    }

    public void SetHealPoint(int cur)
    {
        mSkillPointLabel.text = cur.ToString();
    }

    public void SetAddPoint(int cur)
    {
    }

    /// <summary>
    /// Does nothing once healing is full. Otherwise it clamps the new value, redraws the fill and
    /// label, and flushes mAddedPoint only when NewSkillPoint.IsUsingPoints is false for this hero.
    /// </summary>
    public void AddHealPoint(int point)
    {
        if(mHealingTime >= mHealingTimeMax)
        {
            return;
        }

        mHealingTime = Mathf.Min((int)mHealingTime + point, (int)mHealingTimeMax);
        SetHealFill(mHealingTime, mGauge);
        mAddedPoint += point;
        SetHealPoint((int)mHealingTime);
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kChargeSkillGauge);
        if (!NewSkillPoint.IsUsingPoints(mHero.HeroType))
        {
            mAnimator.Play("skillgauge_heal_get");
            mAnimator.SetEndCallback(delegate()
            {
                mAnimator.Play("skillgauge_heal_idle");
            });
            
            SetAddPoint(mAddedPoint);
            mAddedPoint = 0;
        }
        else
        {
            mAnimator.Play("skillgauge_heal_get");
            mAnimator.SetEndCallback(delegate()
            {
                mAnimator.Play("skillgauge_heal_idle");
            });
        }

        if (mHealingTime == mHealingTimeMax)
        {
            // Replaces the idle callback set just above, so the full clip plays once the get clip
            // ends. ShowGauge then resets healing to 0 and redraws the skill points.
            mAnimator.SetEndCallback(delegate()
            {
                mAnimator.Play("skillgauge_heal_full");
            });
            NewTutorialManager.Self.WakeUp();
            mHero.Wake();
            ShowGauge();
        }
    }

    /// <summary>
    /// When the gauge is already full, no points are added, and battle, boss battle or no-goal
    /// stages play AttackOutAni. Otherwise the total is clamped; for example, 95 + 10 with a
    /// maximum of 100 gives 100, which reaches the full branch below.
    /// </summary>
    public void AddPoint(int point, bool isItem)
    {
        if (mSkillPoint >= mSkillPointMax)
        {
            if (!NewSkillPoint.IsUsingPoints(mHero.HeroType))
            {
                var stageType = NewMatch3Stage.Self.GoalType;
                if (stageType == Puzzle.Model.eStageGoalType.kBattle || stageType == Puzzle.Model.eStageGoalType.kBossBattle || stageType == Puzzle.Model.eStageGoalType.kNone)
                {
                    mHero.AttackOutAni();
                }
            }
        }
        else
        {
            mAddedPoint += point;
            mSkillPoint = Mathf.Min((int)mSkillPoint + point, (int)mSkillPointMax);
            mGauge.fillAmount = (float)((int)mSkillPoint / mSkillPointMax);
            SetSkillPoint((int)mSkillPoint);
            Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kChargeSkillGauge);
            if (!NewSkillPoint.IsUsingPoints(mHero.HeroType))
            {
                mAnimator.Play("skillgauge_normal_get");
                mAnimator.SetEndCallback(delegate()
                {
                    if (!mHero.IsStun)
                    {
                        mAnimator.Play("skillgauge_normal_idle");
                    }
                });
                
                SetAddPoint(mAddedPoint);
                mAddedPoint = 0;
                var stageType = NewMatch3Stage.Self.GoalType;
                if (stageType == Puzzle.Model.eStageGoalType.kBattle || stageType == Puzzle.Model.eStageGoalType.kBossBattle || stageType == Puzzle.Model.eStageGoalType.kNone)
                {
                    mHero.AttackOutAni();
                }
                else
                {
                    mHero.GetAni();
                }
            }
            else
            {
                mAnimator.Play("skillgauge_normal_get");
                mAnimator.SetEndCallback(delegate()
                {
                    if (!mHero.IsStun)
                    {
                        mAnimator.Play("skillgauge_normal_idle");
                    }
                });
            }

            // The equality holds only on the call that reaches the maximum, because later calls
            // take the early branch. AddSkillHero therefore runs once per fill, until ClearPoint
            // empties the gauge.
            if (mSkillPoint == mSkillPointMax)
            {
                mAnimator.SetEndCallback(delegate()
                {
                    mAnimator.Play("skillgauge_normal_full");
                });

                NewHeroes.Self.AddSkillHero(mHero, isItem);
            }
        }
    }

    public void Lock()
    {
        mAnimator.Play("skillgauge_lock_idle");
    }

    /// <summary>
    /// Resets the points, the pending added points and the fill. The lock-to-normal clip is
    /// optional.
    /// </summary>
    public void ClearPoint(bool setAni = true)
    {
        mAddedPoint = 0;
        mSkillPoint = 0;
        mGauge.fillAmount = 0;

        if(setAni)
        {
            mAnimator.Play("skillgauge_lock_tonorm");
        }

        SetSkillPoint(mSkillPoint);
    }


    /// <summary>
    /// A count of 1 plays shield_2_consume, and any other value plays shield_1_consume.
    /// </summary>
    public void ShieldConsume(int count)
    {
        if (count == 1)
        {
            mShieldAnimator.Play("shield_2_consume");
        }
        else
        {
            mShieldAnimator.Play("shield_1_consume");
        }
    }


    /// <summary>
    /// Resets healing to 0, hides the heal wheel and redraws the fill and label from the stored
    /// skill points.
    /// </summary>
    public void ShowGauge()
    {
        mHealingTime = 0;
        mGauge.fillAmount = (float)((int)mSkillPoint / mSkillPointMax);
        mHealGauge.SetActive(false);
        SetSkillPoint((int)mSkillPoint);
    }

    /// <summary>
    /// Empties the skill fill and shows the heal wheel, labelled with the current healing value.
    /// </summary>
    public void ShowHeal()
    {
        mAnimator.Play("skillgauge_normal_toheal");
        mGauge.fillAmount = 0;
        mHealGauge.SetActive(true);
        SetHealPoint((int)mHealingTime);
    }
}
