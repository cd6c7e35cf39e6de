/*
 * Runs the tree target of a normal-goal stage. Set builds the tree, its flower, the damage popup
 * and the HP gauge. Attack queues hero bullets that Update moves toward the goal position each
 * frame; when one lands, Decrease adds its count to mScore, redraws the gauge and HP text, and
 * clears the stage once mScore reaches mGoalScore. During a turn, AddHP collects HP and grows the
 * flower; TurnEnd then starts AddHpImpl, which subtracts that HP from mScore and animates the
 * gauge back. Set must run before Attack, AddHP, Decrease or TurnEnd, since they use the objects
 * it creates.
 */
using Puzzle;
using Puzzle.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Global = Puzzle.Global;

public class NewGoalScore
{
  /// <summary>
  /// One projectile in flight. Update raises time from 0 to 1 while moving it from 'from' to 'to',
  /// then passes target and count to Decrease.
  /// </summary>
  public class Bullet
  {
    public NewAnimator animator;
    public Vector3 from;
    public Vector3 to;
    public float time;
    public MatchThree.eTileType target;
    public int count;
  }

  /// <summary>
  /// Assigned in the constructor, so it points to the most recently created instance.
  /// </summary>
  public static NewGoalScore Self;

  private NewAnimator mAnimator;
  private NewAnimator mFlowerAnimator;
  private NewAnimator mDamageAnimator;
  private UILabel mHpText;
  private UILabel mAddedHpText;
  private UILabel mDamageText;
  private UISlider mGauge;
  private Vector3 mGoalPosition;
  private Vector3 mGoalRealPosition;
  private List<Bullet> mBullets = new List<Bullet>();
  /// <summary>
  /// mScore is damage dealt so far and stays between 0 and mGoalScore; the HP shown is mGoalScore -
  /// mScore. mAddedHP is HP collected this turn and not yet subtracted.
  /// </summary>
  private AHInt mGoalScore = 0;
  private AHInt mScore = 0;
  private AHInt mAddedHP = 0;
  /// <summary>
  /// Flower growth stage already played this turn, or -1 for none. It stops AddHP from replaying
  /// the same stage, and TurnEnd resets it.
  /// </summary>
  private int mAnimateIndex = -1;
  public bool UsedSkill = false;
  public bool MatchTile = false;

  private bool mIsHit;
  /// <summary>
  /// Running total shown in the damage popup, reset at the start and end of each normal-goal turn.
  /// </summary>
  private int mDamage;

  public NewGoalScore()
  {
    Self = this;
  }

  public bool IsAttack
  {
    get
    {
      return mBullets.Count > 0;
    }
  }

  /// <summary>
  /// The gauge value is the remaining fraction, so this returns the fraction dealt. It returns 0
  /// before Set creates the gauge or after Release.
  /// </summary>
  public float Percent
  {
    get
    {
      if (mGauge != null)
      {
        return 1f - mGauge.value;
      }
      return 0f;
    }
  }

  public Vector3 GoalPosition
  {
    get
    {
      return mGoalPosition;
    }
  }

  public Vector3 GoalRealPosition
  {
    get
    {
      return mGoalRealPosition;
    }
  }

  /// <summary>
  /// Adds to the turn's HP pool and plays the flower stage for the new total. Thresholds are 2, 8,
  /// 14 and 22, and a total below 2 plays nothing. Example: AddHP(3) gives 3 and plays grow1;
  /// AddHP(6) then gives 9 and plays grow2.
  /// </summary>
  public void AddHP(int hp)
  {
    Puzzle.SoundManager.Inst.Play(eSndEfm.kBlackTileIntoTree);

    mAddedHP += hp;
    if (mAddedHP >= 22)
    {
      if (mAnimateIndex != 4)
      {
        mAnimateIndex = 4;
        mFlowerAnimator.Play("treeflower_cursed_grow4");
      }
    }
    else if (mAddedHP >= 14)
    {
      if (mAnimateIndex != 3)
      {
        mAnimateIndex = 3;
        mFlowerAnimator.Play("treeflower_cursed_grow3");
      }
    }
    else if (mAddedHP >= 8)
    {
      if (mAnimateIndex != 2)
      {
        mAnimateIndex = 2;
        mFlowerAnimator.Play("treeflower_cursed_grow2");
      }
    }
    else if (mAddedHP >= 2)
    {
      if (mAnimateIndex != 1)
      {
        mAnimateIndex = 1;
        mFlowerAnimator.Play("treeflower_cursed_grow1");
      }
    }
  }

  public void TurnStart()
  {
    if (NewMatch3Stage.Self.GoalType == eStageGoalType.kNormal)
    {
      mDamage = 0;
    }
  }

  public void TurnEnd()
  {
    if (NewMatch3Stage.Self.GoalType == eStageGoalType.kNormal)
    {
      mDamage = 0;
      // The refill only runs when HP was collected this turn.
      if (mAddedHP > 0)
      {
        NewMatch3Manager.Self.StartCoroutine(AddHpImpl());
      }
    }
    mAnimateIndex = -1;
  }

  /// <summary>
  /// Pauses the stage, waits 0.5 s, shows "+N", and moves mScore back by mAddedHP, clamped at 0.
  /// The gauge and text follow a Hermite curve; t grows by 3*deltaTime, so the animation lasts
  /// about a third of a second. Example: goal 100, mScore 40, added 10 moves the gauge from 0.6 to
  /// 0.7 and the HP from 60 to 70.
  /// </summary>
  private IEnumerator AddHpImpl()
  {
    NewMatch3Stage.Self.Pause = true;

    yield return new WaitForSeconds(0.5f);

    Puzzle.SoundManager.Inst.Play(eSndEfm.kBlacktileAbsorb);

    mAddedHpText.text = "+" + mAddedHP.ToString();
    mFlowerAnimator.Play("treeflower_cursed_fill");
    mAnimator.Play("tree_fill");
    mAnimator.SetEndCallback(() => {
      mAnimator.Play("tree_idle");
    });

    Puzzle.SoundManager.Inst.Play(eSndEfm.kBossLaugh);

    int from = mScore;
    mScore -= mAddedHP;
    // Cleared before the animation, so HP added from now on starts a fresh pool.
    mAddedHP = 0;
    if (mScore < 0)
    {
      mScore = 0;
    }
    int to = mScore;

    float t = 0f;
    while (true)
    {
      t += Time.deltaTime * 3;
      float cur = Mathfx.Hermite(from, to, t);
      mGauge.value = 1f - cur / (int)mGoalScore;
      SetHpText((int)(mGoalScore - (int)cur), (int)mGoalScore);

      if (t >= 1f)
      {
        break;
      }

      yield return null;
    }

    NewMatch3Stage.Self.Pause = false;
    // The stage 17 tutorial popup appears only if a tile was matched this turn without a skill;
    // both flags are then reset for the next turn.
    if (NewMatch3Manager.Self.StageIndex == 17 && MatchTile && !UsedSkill)
    {
      NewTutorialManager.Self.Show17StagePopup();
    }
    UsedSkill = false;
    MatchTile = false;
  }

  /// <summary>
  /// Resets all counters, then builds the tree, flower, damage popup and gauge.
  /// </summary>
  public void Set(int goalScore)
  {
    UsedSkill = false;
    MatchTile = false;
    mAddedHP = 0;
    mGoalScore = goalScore;
    mScore = 0;
    mDamage = 0;
    mAnimator = NewAnimator.Get(Object.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_tree")) as GameObject);
    mAnimator.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
    mAnimator.transform.localScale = Vector3.one;
    mAnimator.transform.localPosition = new Vector3(0, 183, 0);
    mAnimator.Play("tree_intro");
    mAnimator.StartCoroutine(PlaySoundShadowBall());

    mFlowerAnimator = NewAnimator.Get(mAnimator.transform.FindChild("flower").gameObject);
    mFlowerAnimator.Play("treeflower_cursed_idle0");

    foreach (var item in mFlowerAnimator.GetComponentsInChildren<Transform>(true))
    {
      if (item.name == "amount")
      {
        mAddedHpText = item.GetComponent<UILabel>();
        break;
      }
    }

    GameObject obj = Object.Instantiate(Resources.Load("UI/prefab_parts/obj_gauge")) as GameObject;
    obj.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
    obj.transform.localScale = Vector3.one;
    obj.transform.localPosition = new Vector3(0, 460, 0);

    mGauge = obj.transform.FindChild("gauge").GetComponent<UISlider>();
    obj.transform.FindChild("attack_1").gameObject.SetActive(false);
    obj.transform.FindChild("attack_2").gameObject.SetActive(false);
    UISprite bg = mGauge.transform.FindChild("bg").GetComponent<UISprite>();
    bg.width = 420;

    mHpText = obj.transform.FindChild("hp").GetComponent<UILabel>();
    SetHpText(goalScore, goalScore);

    // The tree is lifted 100 units only long enough to record the bullet target in local and world
    // space, then put back.
    mAnimator.transform.localPosition += new Vector3(0f, 100f, 0f);
    mGoalPosition = mAnimator.transform.localPosition;
    mGoalRealPosition = mAnimator.transform.position;
    mAnimator.transform.localPosition -= new Vector3(0f, 100f, 0f);

    mDamageAnimator = NewAnimator.Get(Object.Instantiate(Resources.Load("UI/prefab_parts/obj_mob_damage")) as GameObject);
    mDamageAnimator.transform.parent = mAnimator.transform;
    mDamageAnimator.transform.localScale = Vector3.one;
    mDamageAnimator.transform.localPosition = new Vector3(0, 100, 0);
    mDamageText = mDamageAnimator.transform.FindChild("label").GetComponent<UILabel>();
    mDamageAnimator.gameObject.SetActive(false);
    // The gauge stays hidden until ShowGauge turns it on 5 s later.
    mGauge.transform.parent.gameObject.SetActive(false);

    NewMatch3Manager.Self.StartCoroutine(ShowGauge());
  }

  private IEnumerator PlaySoundShadowBall()
  {
    yield return new WaitForSeconds(1.5f);
    Puzzle.SoundManager.Inst.Play(eSndEfm.kBeginTreeDarkshadow);
    yield return new WaitForSeconds(1f);
    Puzzle.SoundManager.Inst.Play(eSndEfm.kBeginTreeDalckcurse);
  }

  private IEnumerator ShowGauge()
  {
    yield return new WaitForSeconds(5f);
    mGauge.transform.parent.gameObject.SetActive(true);
  }

  /// <summary>
  /// Only cur is displayed; max is not used.
  /// </summary>
  private void SetHpText(int cur, int max)
  {
    mHpText.text = string.Format("{0}", cur);
  }

  /// <summary>
  /// The flower and damage popup are children of the tree, so destroying the tree removes them too.
  /// Bullets still in flight are despawned.
  /// </summary>
  public void Release()
  {
    mAddedHP = 0;

    if (mAnimator != null)
    {
      Object.Destroy(mAnimator.gameObject);
      mAnimator = null;
    }

    if (mGauge != null)
    {
      Object.Destroy(mGauge.transform.parent.gameObject);
      mGauge = null;
    }

    for (int i = 0; i < mBullets.Count; ++i)
    {
      Spawner.Despawn(mBullets[i].animator.gameObject);
    }
    mBullets.Clear();
  }

  /// <summary>
  /// Walks the list backwards so RemoveAt does not skip entries. time grows by 2*deltaTime, so each
  /// bullet flies for about 0.5 s.
  /// </summary>
  public void Update()
  {
    for (int i = mBullets.Count - 1; i >= 0; --i)
    {
      Bullet bullet = mBullets[i];

      bullet.time += Time.deltaTime * 2f;
      bullet.animator.transform.localPosition = Vector3.Lerp(bullet.from, bullet.to, bullet.time);

      if (bullet.time >= 1f)
      {
        Decrease(bullet.target, bullet.count);
        mBullets.RemoveAt(i);

        // The bullet is already out of the list; it is despawned only after its disappear
        // animation ends.
        bullet.animator.Play("efx_heroesbullet_disappear");
        bullet.animator.SetEndCallback(() => {
          Spawner.Despawn(bullet.animator.gameObject);
        });
      }
    }
  }

  /// <summary>
  /// Both ends get z = -2, so the flight stays on that depth while lerping.
  /// </summary>
  public void Attack(MatchThree.eTileType type, Global.eHeroType heroType, Vector3 from, int count)
  {
    GameObject obj = Spawner.Spawn(NewMatch3Global.GetBulletPath(heroType), Match3Hierarchy.Self.EfxRoot);
    obj.transform.localPosition = from;
    Bullet bullet = new Bullet();
    bullet.animator = NewAnimator.Get(obj);
    bullet.from = from;
    bullet.to = mGoalPosition;
    bullet.from.z = -2;
    bullet.to.z = -2;
    bullet.time = 0;
    bullet.target = type;
    bullet.count = count;
    bullet.animator.Play("efx_heroesbullet_appear");
    mBullets.Add(bullet);
  }

  /// <summary>
  /// Returns at once when the goal is already reached, so bullets that land later do nothing.
  /// </summary>
  private void Decrease(MatchThree.eTileType type, int count)
  {
    bool bIsClear = false;

    if (mScore >= mGoalScore)
    {
      return;
    }

    if (!mDamageAnimator.gameObject.activeSelf)
    {
      mDamageAnimator.gameObject.SetActive(true);
    }

    mDamage += count;
    mDamageText.text = "-" + mDamage;
    // Each hit restarts the popup: the old end callback is dropped before damage_appear plays, and
    // damage_disappear is chained again afterwards.
    mDamageAnimator.SetEndCallback(null);
    mDamageAnimator.Play("damage_appear");
    mDamageAnimator.SetEndCallback(() => { mDamageAnimator.Play("damage_disappear"); });



    // Example: goal 100, mScore 95, count 10 gives mScore 100, gauge 0 and a stage clear; mScore
    // 30 would give a gauge of 0.7 instead.
    mScore += count;
    if (mScore >= mGoalScore)
    {
      mScore = mGoalScore;
      bIsClear = true;
      mGauge.value = 0f;
    }
    else
    {
      mGauge.value = 1f - (float)mScore / mGoalScore;
    }

    if (bIsClear)
    {
      mHpText.gameObject.SetActive(false);
      mGauge.gameObject.SetActive(false);
      mAnimator.Play("tree_norm");
      mFlowerAnimator.Play("treeflower_norm_clear");
      NewMatch3Stage.Self.ClearStage();
    }
    else
    {
      mAnimator.Play("tree_hit");
      Puzzle.SoundManager.Inst.Play(eSndEfm.kRecoveryTree);
    }

    SetHpText((int)(mGoalScore - mScore), (int)mGoalScore);
  }
}
