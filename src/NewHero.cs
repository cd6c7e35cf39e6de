/*
 * Drives one hero on the board. Set picks the animation name prefix from the hero type, attaches
 * the scene object, sizes its 2D collider and applies the equipment level to shield count and
 * looks. AddSkillPoint sends matched points into the skill gauge, or the heal gauge while stunned,
 * and launches an attack at the target the stage goal uses. Damage spends a shield or stuns the
 * hero at most once per turn, and UpdateState plays the hit and stun animations. UseSkill hides
 * the hero while the skill runs; TurnEnd restores idle or stun and allows damage again.
 */
using Puzzle;
using Puzzle.Model;
using Puzzle.Popup;
using Puzzle.UI;
using System;
using UnityEngine;
using Global = Puzzle.Global;

public class NewHero
{
  private Global.eHeroType mHeroType = Global.eHeroType.kRed;
  private NewAnimator mAnimator;
  private NewSkillGauge mSkillGauge;
  private AHInt mAttackPoint = 0;
  /// <summary>
  /// Shields left. -1 marks a hero that was hit with none left, which UpdateState treats like stun.
  /// </summary>
  private AHInt mShieldCount = 0;
  private bool mStun;
  /// <summary>
  /// Set by UseSkill and cleared in TurnEnd. While set, a second skill cannot start and points no
  /// longer fill the gauge.
  /// </summary>
  private bool mUseSkill;
  private int mSkillAddedDropIndex;
  /// <summary>
  /// Prefix for every animation name this hero plays, such as prefix + "_idle".
  /// </summary>
  private string mAnimationHeadName = string.Empty;
  public Vector3 Position
  {
    get
    {
      return mAnimator.transform.position;
    }
  }

  public bool IsStun
  {
    get
    {
      return mStun;
    }
    set
    {
      mStun = value;
    }
  }

  public int ShieldCount
  {
    get
    {
      return mShieldCount;
    }
  }

  public NewSkillGauge SkillGauge
  {
    get
    {
      return mSkillGauge;
    }
  }

  public Global.eHeroType HeroType
  {
    get
    {
      return mHeroType;
    }
  }

  public int SkillAddedDropIndex
  {
    get
    {
      return mSkillAddedDropIndex;
    }
    set
    {
      mSkillAddedDropIndex = value;
    }
  }

  public NewHero()
  {
    this.mSkillGauge = new NewSkillGauge(this);
  }

  private bool mIsDamagedTurn;
  public bool IsDamagedTurn
  {
    get
    {
      return mIsDamagedTurn;
    }
  }

  /// <summary>
  /// Violet maps to "purple". Any type not listed keeps the previous prefix. Shield count and
  /// appearance both come from the equipment class for the user's star count.
  /// </summary>
  public void Set(Global.eHeroType heroType, string tag)
  {
    this.mHeroType = heroType;

    if (mHeroType == Global.eHeroType.kRed)
    {
      mAnimationHeadName = "red";
    }
    else if (mHeroType == Global.eHeroType.kOrange)
    {
      mAnimationHeadName = "orange";
    }
    else if (mHeroType == Global.eHeroType.kYellow)
    {
      mAnimationHeadName = "yellow";
    }
    else if (mHeroType == Global.eHeroType.kGreen)
    {
      mAnimationHeadName = "green";
    }
    else if (mHeroType == Global.eHeroType.kBlue)
    {
      mAnimationHeadName = "blue";
    }
    else if (mHeroType == Global.eHeroType.kViolet)
    {
      mAnimationHeadName = "purple";
    }

    GameObject heroObject = Match3Hierarchy.Self.ShowHero(tag);
    mAnimator = NewAnimator.Get(heroObject);
    mSkillGauge.Set(Match3Hierarchy.Self.ShowSkillGauge(tag));

    // Adds a collider if the object has none. Size and center depend on the hero type and are
    // Vector2.zero for an unlisted type.
    BoxCollider2D collider = heroObject.GetComponent<BoxCollider2D>();
    if (collider == null)
    {
      collider = heroObject.AddComponent<BoxCollider2D>();
    }
    collider.size = GetColliderSize(heroType);
    collider.center = GetColliderCenter(heroType);

    int lv = Puzzle.Model.EquipmentStats.GetEquipClassForStarCount(heroType, NewUserData.GetStarCountForHeroLv());
    mShieldCount = Puzzle.Model.EquipmentStats.GetShield(heroType, lv);
    SetAppearance(heroObject, heroType, lv);

    mSkillGauge.SetShield((int)mShieldCount);
  }

  private Vector2 GetColliderSize(Global.eHeroType hero)
  {
    switch (hero)
    {
      case Global.eHeroType.kRed:
        return new Vector2(260, 256);
      case Global.eHeroType.kOrange:
        return new Vector2(200, 280);
      case Global.eHeroType.kYellow:
        return new Vector2(330, 320);
      case Global.eHeroType.kGreen:
        return new Vector2(175, 218);
      case Global.eHeroType.kBlue:
        return new Vector2(260, 270);
      case Global.eHeroType.kViolet:
        return new Vector2(260, 270);
    }

    return Vector2.zero;
  }

  private Vector2 GetColliderCenter(Global.eHeroType hero)
  {
    switch (hero)
    {
      case Global.eHeroType.kRed:
        return new Vector2(-20, 237);
      case Global.eHeroType.kOrange:
        return new Vector2(6, 236);
      case Global.eHeroType.kYellow:
        return new Vector2(7, 259);
      case Global.eHeroType.kGreen:
        return new Vector2(5, 202);
      case Global.eHeroType.kBlue:
        return new Vector2(-1, 230);
      case Global.eHeroType.kViolet:
        return new Vector2(-20, 230);
    }

    return Vector2.zero;
  }

  /// <summary>
  /// Casts a 2D ray of length 10 from the UI camera through the mouse position. A hit object
  /// matches when its name, minus the first four characters, equals the prefix; for example, any
  /// four characters followed by "red" match a red hero. A match opens the item popup. Touch is off
  /// during custom tutorial step 1.
  /// </summary>
  public bool IsTouch()
  {
    if (NewTutorialManager.Self.IsCustom(1))
    {
      return false;
    }

    Ray ui_ray = UiManager.Inst.ui_camera_.ScreenPointToRay(Input.mousePosition);
    RaycastHit2D hit = Physics2D.Raycast(ui_ray.origin, ui_ray.direction, 10f);
    if (hit.transform == null)
    {
      return false;
    }

    GameObject go = hit.transform.gameObject;
    if (go.name.Length > 5)
    {
      if (go.name.Remove(0, 4) == mAnimationHeadName)
      {
        NewMatch3UI.Self.OpenItemPopup();
        return true;
      }
    }

    return false;
  }

  public void Init()
  {
    mSkillGauge.Init();
  }

  /// <summary>
  /// Among equip_1 to equip_7 under the first "equip" descendant, only equip_lv is left active, and
  /// missing children are skipped. lv 0 or below leaves them as they are. vis_index picks the body
  /// variant: levels 4–6 give 1, level 7 gives 2, and any other level gives 0.
  /// </summary>
  public static void SetAppearance(GameObject go, Global.eHeroType heroType, int lv)
  {
    GameObject equipObj = null;
    foreach (var item in go.GetComponentsInChildren<Transform>(true))
    {
      if (item.gameObject.name == "equip")
      {
        equipObj = item.gameObject;
        break;
      }
    }

    if (equipObj != null && lv > 0)
    {
      for (int i = 1; i <= 7; i++)
      {
        Transform t = equipObj.transform.FindChild("equip_" + i);
        if (t == null)
        {
          continue;
        }
        t.gameObject.SetActive(i == lv);
      }
    }

    int vis_index = 0;
    switch (lv)
    {
      case 4: case 5: case 6: vis_index = 1; break;
      case 7: vis_index = 2; break;
      default: vis_index = 0; break;
    }

    switch (heroType)
    {
      case Global.eHeroType.kRed:
        for (int i = 0; i < 3; ++i)
        {
          go.transform.FindChild("body/parts_" + i).gameObject.SetActive(i == vis_index);
          go.transform.FindChild("arm_r/img_" + i).gameObject.SetActive(i == vis_index);
        }
        // Reuses existing costume_fore and costume_back children or instantiates them. They are
        // placed under body with zeroed position and unit scale, and set to the body's layer. The
        // front also takes the sorting layer of body/img.
        if (NewHeroes.DoHaveCostume())
        {
          var fore = GetChild(go, "costume_fore");
          if (fore == null)
          {
            fore = UnityEngine.Object.Instantiate(Resources.Load("Puzzle_Mob/prefab/costume_red_fore_friendgift")) as GameObject;
            fore.name = "costume_fore";
          }
          fore.transform.parent = go.transform.FindChild("body");
          Common.GO.SetLayer(fore, fore.transform.parent.gameObject.layer);
          fore.transform.localPosition = Vector3.zero;
          fore.transform.localScale = Vector3.one;
          foreach (var wt in fore.GetComponentsInChildren<Transform>())
          {
            wt.gameObject.layer = go.layer;
          }

          var back = GetChild(go, "costume_back");
          if (back == null)
          {
            back = UnityEngine.Object.Instantiate(Resources.Load("Puzzle_Mob/prefab/costume_red_back_friendgift")) as GameObject;
            back.name = "costume_back";
          }
          Common.GO.SetLayer(back, fore.transform.parent.gameObject.layer);
          back.transform.parent = go.transform.FindChild("body");
          back.transform.localPosition = Vector3.zero;
          back.transform.localScale = Vector3.one;

          var hwt = back.GetComponentsInChildren<Transform>();
          foreach (var wt in hwt)
          {
            wt.gameObject.layer = go.layer;
          }
          var sr = go.transform.FindChild("body/img").GetComponent<SpriteRenderer>();
          if (sr != null)
          {
            PopupObject.SetSortingLayer(fore.transform.FindChild("img").gameObject, sr.sortingLayerName);
          }
        }
        break;
      case Global.eHeroType.kOrange:
        for (int i = 0; i < 3; ++i)
        {
          go.transform.FindChild("tail/img_" + i).gameObject.SetActive(i == vis_index);
          go.transform.FindChild("head/ear_l/img_" + i).gameObject.SetActive(i == vis_index);
          go.transform.FindChild("head/ear_r/img_" + i).gameObject.SetActive(i == vis_index);
        }
        break;
      case Global.eHeroType.kYellow:
        for (int i = 0; i < 3; ++i)
        {
          go.transform.FindChild("head/img_" + i).gameObject.SetActive(i == vis_index);
        }
        break;
      case Global.eHeroType.kGreen:
        for (int i = 0; i < 3; ++i)
        {
          go.transform.FindChild("body/parts_" + i).gameObject.SetActive(i == vis_index);
          go.transform.FindChild("body/mouth part/img_" + i).gameObject.SetActive(i == vis_index);
        }
        break;
      case Global.eHeroType.kBlue:
        for (int i = 0; i < 3; ++i)
        {
          go.transform.FindChild("body/img_" + i).gameObject.SetActive(i == vis_index);
          go.transform.FindChild("head/eye/head parts_r/parts_" + i + "_r").gameObject.SetActive(i == vis_index);
          go.transform.FindChild("head/eye/head parts_l/parts_" + i + "_l").gameObject.SetActive(i == vis_index);
        }
        // Blue eyebrows have a base image for variant 0 and another for 1 and 2. Tail and right
        // arm use img_0 for variants 0 and 1, and img_2 only for 2.
        go.transform.FindChild("head/eyebrow/img_r_0").gameObject.SetActive(vis_index == 0);
        go.transform.FindChild("head/eyebrow/img_r_1").gameObject.SetActive(vis_index > 0);
        go.transform.FindChild("head/eyebrow/img_l_0").gameObject.SetActive(vis_index == 0);
        go.transform.FindChild("head/eyebrow/img_l_1").gameObject.SetActive(vis_index > 0);
        go.transform.FindChild("tail/img_0").gameObject.SetActive(vis_index < 2);
        go.transform.FindChild("tail/img_2").gameObject.SetActive(vis_index == 2);
        go.transform.FindChild("arm_r/img_0").gameObject.SetActive(vis_index < 2);
        go.transform.FindChild("arm_r/img_2").gameObject.SetActive(vis_index == 2);
        break;
      case Global.eHeroType.kViolet:
        // At variant 0 both body parts and the head part are hidden.
        go.transform.FindChild("body/parts_1").gameObject.SetActive(vis_index == 1);
        go.transform.FindChild("body/parts_2").gameObject.SetActive(vis_index == 2);
        go.transform.FindChild("head/parts_2").gameObject.SetActive(vis_index == 2);
        break;
    }
  }

  /// <summary>
  /// Searches depth-first, including inactive objects and go itself, and returns the first object
  /// with that name or null.
  /// </summary>
  private static GameObject GetChild(GameObject go, string name)
  {
    var wts = go.GetComponentsInChildren<Transform>(true);
    for (int i = 0; i < wts.Length; ++i)
    {
      if (wts[i].name == name)
      {
        return wts[i].gameObject;
      }
    }
    return null;
  }

  /// <summary>
  /// Runs once until TurnEnd clears mUseSkill. The hero is hidden while the skill plays; its
  /// completion callback shows the hero again, plays skillconsume, empties the gauge and locks it.
  /// </summary>
  public void UseSkill()
  {
    if (!mUseSkill)
    {
      mUseSkill = true;

      mAnimator.gameObject.SetActive(false);
      int lv = Puzzle.Model.EquipmentStats.GetEquipClassForStarCount(mHeroType, NewUserData.GetStarCountForHeroLv());
      NewSkill skill = NewSkill.Create(mHeroType, lv, mAnimationHeadName, () => {
        mAnimator.gameObject.SetActive(true);
        mAnimator.Play(mAnimationHeadName + "_skillconsume");
        mSkillGauge.ClearPoint(true);
        mSkillGauge.Lock();
      });
    }
  }

  public void SkillPointUp()
  {
    if (IsStun)
    {
      mAnimator.Play(mAnimationHeadName + "_skillpointup2");
    }
    else
    {
      mAnimator.Play(mAnimationHeadName + "_skillpointup");
    }
  }

  public void Smile()
  {
    mAnimator.Play(mAnimationHeadName + "_smile");
  }

  public void SetBuyMode(bool set)
  {
    mSkillGauge.SetBuyMode(set);
  }

  /// <summary>
  /// While stunned, points only go to the heal gauge and no attack is made. Otherwise they fill the
  /// skill gauge, unless a skill is in use; then, in battle, boss or normal goals, the attack-out
  /// animation plays if NewSkillPoint is not using this hero's points. With do_get_tiles false,
  /// only the point-up animation plays. Goal types other than the four handled launch no attack.
  /// </summary>
  public void AddSkillPoint(int point, bool isItem, bool do_get_tiles = true)
  {
    if (IsStun)
    {
      mSkillGauge.AddHealPoint(point);
    }
    else
    {
      if (!mUseSkill)
      {
        mSkillGauge.AddPoint(point, isItem);
      }
      else
      {
        if (!NewSkillPoint.IsUsingPoints(HeroType))
        {
          switch (NewMatch3Stage.Self.GoalType)
          {
            case eStageGoalType.kBattle:
            case eStageGoalType.kBossBattle:
            case eStageGoalType.kNormal:
              AttackOutAni();
              break;
          }
        }
      }

      if (!do_get_tiles)
      {
        SkillPointUp();
        return;
      }

      if (NewMatch3Stage.Self.GoalType == eStageGoalType.kBattle
        || NewMatch3Stage.Self.GoalType == eStageGoalType.kBossBattle)
      {
        NewMonsters.Self.Attack(mAnimator.transform.localPosition, point, mHeroType);
        Puzzle.SoundManager.Inst.Play(eSndEfm.kHeroAttack);
      }
      else if (NewMatch3Stage.Self.GoalType == eStageGoalType.kNormal)
      {
        NewGoalScore.Self.Attack(NewMatch3Global.GetTileType(mHeroType), mHeroType, mAnimator.transform.localPosition, point);
        Puzzle.SoundManager.Inst.Play(eSndEfm.kHeroAttack);
      }
      else if (NewMatch3Stage.Self.GoalType == eStageGoalType.kCollectTile)
      {
        NewCollectTile.Self.Attack(NewMatch3Global.GetTileType(mHeroType), mHeroType, mAnimator.transform.localPosition, point);
        Puzzle.SoundManager.Inst.Play(eSndEfm.kHeroAttack);
      }
    }
  }

  /// <summary>
  /// Does nothing after a stage clear or while stunned, and does not restart the animation if it
  /// was the last one played.
  /// </summary>
  public void AttackAni()
  {
    if (!NewMatch3Stage.Self.IsClearStage)
    {
      string name = mAnimationHeadName + "_attackin";
      if (IsStun)
      {
      }
      else if (name != mAnimator.LastAnimationName)
      {
        mAnimator.Play(mAnimationHeadName + "_attackin");
      }
    }
  }

  public void AttackOutAni()
  {
    if (!NewMatch3Stage.Self.IsClearStage)
    {
      string name = mAnimationHeadName + "_attackout";
      if (IsStun)
      {
      }
      else if (name != mAnimator.LastAnimationName)
      {
        mAnimator.Play(mAnimationHeadName + "_attackout");
      }
    }
  }

  public void GetAni()
  {
    if (!NewMatch3Stage.Self.IsClearStage)
    {
      if (IsStun)
      {
      }
      else
      {
        mAnimator.Play(mAnimationHeadName + "_get");
      }
    }
  }

  /// <summary>
  /// Sends any stored attack points to the monsters and zeroes them, so a second call does nothing.
  /// </summary>
  public void Attack()
  {
    if (mAttackPoint > 0)
    {
      NewMonsters.Self.Attack(mAnimator.transform.localPosition, mAttackPoint, mHeroType);
      mAttackPoint = 0;
    }
  }

  /// <summary>
  /// Only the first hit in a turn counts, until TurnEnd resets the flag. Example: with 2 shields,
  /// hits in two turns leave 1 and then 0; the third sets -1 and stuns.
  /// </summary>
  public void Damage()
  {
    if (mIsDamagedTurn)
    {
      return;
    }
    mIsDamagedTurn = true;

    if (mShieldCount > 0)
    {
      mShieldCount--;
    }
    else
    {
      mShieldCount = -1;
      mStun = true;
    }
  }

  public void Wake()
  {
    Puzzle.SoundManager.Inst.Play(eSndEfm.kHeroRecovery);

    mStun = false;
    mAnimator.Play(mAnimationHeadName + "_heal");
  }

  /// <summary>
  /// Passes the count already lowered by Damage.
  /// </summary>
  public void ShieldConsume()
  {
    Puzzle.SoundManager.Inst.Play(eSndEfm.kShieldBreak);

    mSkillGauge.ShieldConsume(mShieldCount);
  }

  /// <summary>
  /// Plays the hit animation, then chains stun and its sound when it ends.
  /// </summary>
  public void UpdateState()
  {
    if (mShieldCount < 0 || mStun)
    {
      mSkillGauge.ShowHeal();

      mAnimator.Play(mAnimationHeadName + "_hit");
      mAnimator.SetEndCallback(() => {
        mAnimator.Play(mAnimationHeadName + "_stun");
        Puzzle.SoundManager.Inst.Play(eSndEfm.kHeroFainting);
      });
    }
  }

  /// <summary>
  /// After a skill turn, plays idle or stun and clears the gauge points. The gauge argument is
  /// false while stunned, and the heal gauge is shown again. Resetting mIsDamagedTurn lets Damage
  /// apply next turn.
  /// </summary>
  public void TurnEnd()
  {
    if (mUseSkill)
    {
      if (!IsStun)
      {
        mAnimator.Play(mAnimationHeadName + "_idle");
      }
      else
      {
        mSkillGauge.ShowHeal();
        mAnimator.Play(mAnimationHeadName + "_stun");
      }
      mSkillGauge.ClearPoint(!IsStun);
      mUseSkill = false;
    }

    mIsDamagedTurn = false;
  }
}
