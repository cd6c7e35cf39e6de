/*
 * Runs one enemy in a match-3 battle: it holds hit points and two turn countdowns, shows a
 * floating damage popup and an HP gauge, and fires bullets at heroes or empty board slots. Set
 * (for a regular monster or a boss) must run before SetGauge, because SetGauge reads the stats,
 * the sprite and the cool times that Set stores. Each turn UseTurn counts both timers down and, at
 * zero, starts Attack or DarkAttack, whose coroutines keep the wait flags up until their bullets
 * land. Damage lowers HP, and at zero it removes the gauge and asks NewMonsters.Self to pick the
 * next target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
using Puzzle.Model;
using System;
using Global = Puzzle.Global;

public class NewMonster : MonoBehaviour
{
	/// <summary>
	/// Reset to false by the shared Set, so the boss Set raises it only after that call.
	/// </summary>
	private bool				mIsBoss;
	private string				mName;
	/// <summary>
	/// Remaining HP; Damage clamps it at 0, and at zero or below IsNormal turns true and further
	/// damage is ignored.
	/// </summary>
	private AHFloat				mHp;
	private AHFloat				mMaxHp;
    /// <summary>
    /// Turns left until the next regular attack, and the value it is reset to on firing; both are
    /// public so NewMonsters.SetNextTarget can rank targets by them.
    /// </summary>
    public AHInt                mAttackCoolTime, mDefaultAttackCoolTime;
    /// <summary>
    /// Raised while a bullet from this monster is still flying; UseTurn refuses to act while either
    /// flag is set.
    /// </summary>
    private bool                mWaitAttack, mWaitDarkAttack;
    /// <summary>
    /// Dark bullets still in flight; the dark wait flag clears only when this returns to 0.
    /// </summary>
    private int                 mDarkBulletCount;
	private NewAnimator			mAnimator;

	private UnityEngine.SpriteRenderer				mNormalImg, mCurseredImg;
	private UIButtonMessage		mBtnMsg;
	private UISlider			mGauge;
    private GameObject[]        mAttackIcons;
    private UILabel[]           mAttackLabels;
    private UILabel             mHpText;

    private NewAnimator         mDamageAnimator;
    private UILabel             mDamageText;
    /// <summary>
    /// Damage summed over the current turn for the popup; ClearDamage and UsedTurn reset it.
    /// </summary>
    private int                 mDamage;

    public bool                 mIsDarkAttackEnable;
    public AHInt                mDarkAttackDefaultCoolTime;
    public AHInt                mDarkAttackCoolTime;
    /// <summary>
    /// How many distinct empty slots one dark attack hits; forced to at least 1 when loaded.
    /// </summary>
    public AHInt                mDarkAttackCount;
    public Global.eDarkAttackType mDarkAttackType;

    /// <summary>
    /// Lets UseTurn act at most once until UsedTurn clears it.
    /// </summary>
    private bool                mIsUsedTurn;

	/// <summary>
	/// Computed in SetGauge from the local position raised by half the cursed sprite height; used
	/// as the selector position and as the aim point for hero bullets.
	/// </summary>
	private Vector3				mCenterPos;

    public AHInt[]              first_cool_time_ = new AHInt[2];

	public float Hp					{ get { return (float)mHp; } }
	public float MaxHp				{ get { return (float)mMaxHp; } }
	public string Name				{ get { return mName; } }
	public bool IsNormal			{ get { return mHp <= 0; } }
    public bool IsWaitAttack        { get { return mWaitAttack || mWaitDarkAttack; } }

    /// <summary>
    /// Resets turn state, loads stats and finds the child renderers, the button, the animator and
    /// the damage popup.
    /// </summary>
    public void Set(InfoMonsterNewType info)
    {
		mIsBoss				= false;
		mWaitAttack			= false;
		mWaitDarkAttack		= false;
		mIsUsedTurn			= false;
		mDamage				= 0;

		mName				= info.name_;
		mHp					= info.hp_for_curse_;
		// Damage later divides by this to get the gauge ratio, so it keeps the starting HP.
		mMaxHp				= mHp;
        mDefaultAttackCoolTime = info.cool_time_for_attack_;
        mAttackCoolTime     = info.GetFirstAttackCoolTime();

		mNormalImg			= transform.FindChild("img/norm")	  .GetComponent<UnityEngine.SpriteRenderer>();
		mCurseredImg			= transform.FindChild("img/cursed").GetComponent<UnityEngine.SpriteRenderer>();
		mBtnMsg				= transform.FindChild("img")      .GetComponent<UIButtonMessage>();

		// The image child's button calls OnTarget on this object by method name when tapped.
		mBtnMsg.target		= gameObject;
		mBtnMsg.functionName= "OnTarget";

		SetSprite();

		mAnimator			= NewAnimator.Get(gameObject);
        mAnimator.Play("npc_intro", false);


		// The damage popup is a child placed 100 units above the monster and stays hidden until
		// the first hit.
		mDamageAnimator		= NewAnimator.Get( Instantiate( Resources.Load("UI/prefab_parts/obj_mob_damage") ) as GameObject );
		mDamageAnimator.transform.parent = transform;
        mDamageAnimator.transform.localScale = Vector3.one;
		mDamageAnimator.transform.localPosition = new Vector3(0,100,0);
		mDamageText			= mDamageAnimator.transform.FindChild("label").GetComponent<UILabel>();

		mDamageAnimator.gameObject.SetActive(false);
	}

    /// <summary>
    /// The dark-attack fields are filled before the shared Set runs; that call does not touch them,
    /// but it does reset mIsBoss.
    /// </summary>
    public void Set( InfoBoss info )
    {
        mIsDarkAttackEnable = info.dark_attack_.is_enable_;
        if (mIsDarkAttackEnable)
        {
            mDarkAttackCoolTime = info.dark_attack_.GetFirstCoolTime();
            mDarkAttackCount = info.dark_attack_.bullet_count_;
            // A bullet count of 0 would fire nothing, so it is treated as 1.
            if (mDarkAttackCount == 0)
                mDarkAttackCount = 1;
            mDarkAttackDefaultCoolTime = info.dark_attack_.cool_time_;
            mDarkAttackType = info.dark_attack_.type_;
        }
        Set(info as InfoMonsterNewType);

		mIsBoss				= true;
    }

    /// <summary>
    /// Only cur is written to the label; max is not displayed.
    /// </summary>
    private void SetHpText( int cur, int max )
    {
        mHpText.text = string.Format( "{0}", cur );
    }

	/// <summary>
	/// Builds the gauge under the puzzle UI root and overwrites mHp with maxHP. It needs Set and
	/// SetPosition to have run first, because it reads the cool times, the sprite height and the
	/// local position.
	/// </summary>
	public void SetGauge(int maxHP)
	{
		GameObject	o = Instantiate(Resources.Load("UI/prefab_parts/obj_gauge")) as GameObject;
		o.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
        o.transform.localScale = Vector3.one;

		mHp		= maxHP;
		mGauge	= o.transform.FindChild("gauge").GetComponent<UISlider>();

        mAttackIcons    = new GameObject[2];
        mAttackIcons[0] = o.transform.FindChild("attack_1").gameObject;
        mAttackIcons[1] = o.transform.FindChild("attack_2").gameObject;

        mAttackLabels = new UILabel[2];
        mAttackLabels[0] = mAttackIcons[0].transform.FindChild("Label").GetComponent<UILabel>();
        mAttackLabels[1] = mAttackIcons[1].transform.FindChild("Label").GetComponent<UILabel>();

        // With no regular attack configured, its icon starts hidden; SetAttackCoolTime below
        // decides again from the current count.
        if (mDefaultAttackCoolTime == 0)
        {
            mAttackIcons[0].SetActive(false);
        }
        if (mIsDarkAttackEnable)
        {
            mAttackLabels[1].text = mDarkAttackCoolTime.ToString();
        }
        else
        {
            mAttackIcons[1].SetActive(false);
        }

		mCenterPos										= transform.localPosition;
		// The gauge sits a full sprite height plus 20 above the monster, and the center sits half
		// a height up: with a height of 200 at y=260, the gauge is at 480 and the center at 360.
		o.transform.localPosition = new Vector3(mCenterPos.x, mCenterPos.y + mCurseredImg.sprite.textureRect.height+20, 0 );
		mCenterPos.y									+= mCurseredImg.sprite.textureRect.height / 2;

		UISprite	gaugeBg	= mGauge.transform.FindChild("bg").GetComponent<UISprite>();

		if(mIsBoss)
		{
			gaugeBg.width = 420;
		}
		else
		{
			// The width scales with the HP ratio, clamped at 0.5: mMaxHp 100 with maxHP 400 gives
			// 0.25, which is raised to 0.5, so the width is 56.
			float scale	= (float)(mMaxHp / maxHP);
			if(scale < 0.5f)
			{
				scale = 0.5f;
			}
			gaugeBg.width = (int)(112 * scale);
		}

        SetAttackCoolTime();

        mHpText = o.transform.FindChild("hp").GetComponent<UILabel>();
        SetHpText( maxHP, maxHP );
        HideHPText();

		// The gauge stays hidden until ShowGauge reveals it.
		mGauge.transform.parent.gameObject.SetActive(false);

		// The coroutine runs on the manager's component, so it does not depend on this object;
		// ShowGauge's null check covers a gauge destroyed during the 5-second wait.
		NewMatch3Manager.Self.StartCoroutine(ShowGauge());
	}

	private IEnumerator ShowGauge()
	{
		yield return new WaitForSeconds(5.0f);
		if(mGauge != null)
			mGauge.transform.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Looks up the atlas for this monster name and assigns the "_0" sprite to the cursed image and
	/// the "_1" sprite to the normal image; if a name is not found, that renderer keeps its sprite.
	/// </summary>
	private void SetSprite()
	{
		string		spriteName		= NewMatch3Global.GetSpriteName(mName);

		string		cursedSpriteName= spriteName + "_0";
		string		normalSpriteName= spriteName + "_1";


		var			sprites			= Resources.LoadAll<Sprite>(NewMatch3Global.GetAtlasName(mName));
		for(int i=0; i<sprites.Length; ++i)
		{
			if(sprites[i].name == cursedSpriteName)
			{
				mCurseredImg.sprite = sprites[i];
				break;
			}
		}
		for(int i=0; i<sprites.Length; ++i)
		{
			if(sprites[i].name == normalSpriteName)
			{
				mNormalImg.sprite = sprites[i];
				break;
			}
		}
	}



	/// <summary>
	/// Nulling the field makes repeated calls, and a pending ShowGauge, do nothing.
	/// </summary>
	private void DestroyGauge()
	{
		if(mGauge != null)
		{
			Destroy(mGauge.transform.parent.gameObject);
			mGauge = null;
		}
	}

	public void	Release()
	{
		DestroyGauge();
	}

	public Vector3 GetCenterPos()
	{
		return mCenterPos;
	}

	public void SetPosition(Vector3 pos)
	{
		mAnimator.transform.localPosition= pos;
	}

	/// <summary>
	/// Only monsters with HP left can become the target.
	/// </summary>
	public void OnTarget()
	{
	 	if(mHp > 0)
		{
			NewMonsters.Self.SetTarget(this);
			mAnimator.Play("npc_select", false);
	 	}
	}
    public void ShowHPText()
    {
        if (mHpText != null)
            mHpText.gameObject.SetActive(true);
    }
    public void HideHPText()
    {
        if (mHpText != null)
            mHpText.gameObject.SetActive(false);
    }

    public void ClearDamage()
    {
        mDamage = 0;
    }
	/// <summary>
	/// Each hit raises the turn total, so hits of 30 and then 20 show "-30" and then "-50".
	/// Reaching zero HP heals the monster and hands targeting to NewMonsters. This needs SetGauge
	/// to have run, because mGauge is written without a null check.
	/// </summary>
	public void Damage(int damage)
	{
        if ((float)mHp <= 0)
            return;

        mDamage += damage;
        if (!mDamageAnimator.gameObject.activeSelf)
		    mDamageAnimator.gameObject.SetActive(true);
        mDamageText.text = "-" + mDamage.ToString();


        mDamageAnimator.SetEndCallback(null);
		mDamageAnimator.Play("damage_appear", false);
        // After the appear animation finishes, the popup plays its disappear animation.
        mDamageAnimator.SetEndCallback(delegate () { mDamageAnimator.Play("damage_disappear", false); });


		mHp -= damage;
        if ((float)mHp <= 0)
        {
            mHp = 0;

            // The gauge is zeroed before DestroyGauge removes it; SetNextTarget then skips this
            // monster because IsNormal is now true.
            mGauge.value = 0;

            mAnimator.Play("npc_heal", false);
			if(mIsBoss)
			{
				SoundManager.Inst.Play(eSndEfm.kBossRecovery);
			}
			else
			{
				SoundManager.Inst.Play(eSndEfm.kMonsterRecovery);
			}

            DestroyGauge();

            NewMonsters.Self.SetNextTarget();
        }
		else
		{
			// This is the remaining fraction: 60 of 100 HP gives 0.6.
			mGauge.value = mHp / mMaxHp;

            mAnimator.Play("npc_hit", false);
		}

        SetHpText((int)mHp, (int)mMaxHp);
	}

    /// <summary>
    /// Shows each countdown on its icon and hides the icon when the count is zero or below; the
    /// dark icon is touched only when dark attacks are enabled.
    /// </summary>
    private void SetAttackCoolTime()
    {
        if (mAttackCoolTime <= 0)
        {
            mAttackLabels[0].text = string.Empty;
            mAttackIcons[0].SetActive(false);
        }
        else
        {
            if (!mAttackIcons[0].activeSelf)
                mAttackIcons[0].SetActive(true);
            mAttackLabels[0].text = mAttackCoolTime.ToString();
        }
        if (mIsDarkAttackEnable)
        {
            if (mDarkAttackCoolTime <= 0)
            {
                mAttackLabels[1].text = string.Empty;
                mAttackIcons[1].SetActive(false);
            }
            else
            {
                if (!mAttackIcons[1].activeSelf)
                    mAttackIcons[1].SetActive(true);
                mAttackLabels[1].text = mDarkAttackCoolTime.ToString();
            }
        }
    }

	/// <summary>
	/// Re-arms UseTurn for the next turn and clears the popup total.
	/// </summary>
	public void UsedTurn()
	{
		mIsUsedTurn = false;
		mDamage		= 0;
	}

    /// <summary>
    /// Returns true if this monster attacked this turn. With a default of 3 and a current value of
    /// 1, the count drops to 0 and is reset to 3, and the attack fires. The labels are refreshed
    /// before that reset, so the icon hides at 0 until the bullet coroutine, or a no-target path,
    /// refreshes them again.
    /// </summary>
    public bool UseTurn()
    {
		if(mWaitAttack)
		{
			return false;
		}
		if(mWaitDarkAttack)
		{
			return false;
		}
		if(mIsUsedTurn)
		{
			return false;
		}

		mIsUsedTurn	= true;

        bool        used    = false;

        // A monster at zero HP still uses up its turn flag but does not count down.
        if (!IsNormal)
        {
            -- mAttackCoolTime;
            -- mDarkAttackCoolTime;
            SetAttackCoolTime();

            if (mAttackCoolTime == 0)
            {
                mAttackCoolTime = mDefaultAttackCoolTime;
                Attack();
                used = true;
            }
            if (mDarkAttackCoolTime == 0)
            {
                mDarkAttackCoolTime = mDarkAttackDefaultCoolTime;
                DarkAttack();
                used = true;
            }

            if (used)
            {
                mAnimator.Play("npc_attack", false);
                mAnimator.SetEndCallback(delegate () { mAnimator.Play("npc_idle", false); });
            }
        }

        return used;
    }

    /// <summary>
    /// With no hero set by the tutorial (-1), picks a random awake hero, preferring heroes not yet
    /// damaged this turn; otherwise it hits the awake hero of the tutorial's type. With no awake
    /// hero, it only refreshes the labels to show the reset count.
    /// </summary>
    private void Attack()
    {
		if(mIsBoss)
		{
			SoundManager.Inst.Play(eSndEfm.kBossLaugh);
		}

        int hero    = NewTutorialManager.Self.GetTargetHero();
        if (hero == -1)
        {
            List<NewHero> heroes    = NewHeroes.Self.FindWakeHeroes();
            if (heroes.Count > 0)
            {
                List<NewHero> notDamagedHeroes = new List<NewHero>();
                for (int i = 0; i < heroes.Count; ++i)
                {
                    NewHero     hero1   = heroes[i];
                    if (!hero1.IsDamagedTurn)
                        notDamagedHeroes.Add(hero1);
                }

                NewHero     damagedHero = null;
                if (notDamagedHeroes.Count > 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index
                    // always lies within the list.
                    damagedHero = notDamagedHeroes[UnityEngine.Random.Range(0, notDamagedHeroes.Count)];
                }
                else
                {
                    damagedHero = heroes[UnityEngine.Random.Range(0, heroes.Count)];
                }

                // The hero takes its damage now; the bullet that follows is only the visual and
                // the wait flag.
                damagedHero.Damage();
                StartCoroutine(MovingBullet(damagedHero));

                NewTutorialManager.Self.MonsterAttack();
            }
            else
            {
                SetAttackCoolTime();
            }
        }
        else
        {
            List<NewHero> heroes = NewHeroes.Self.FindWakeHeroes();
            if (heroes.Count == 0)
            {
                SetAttackCoolTime();
            }
            else
            {

                for (int i = 0; i < heroes.Count; ++i)
                {
                    NewHero hero1 = heroes[i];
                    if (hero1.HeroType == (Global.eHeroType)hero)
                    {
                        hero1.Damage();
                        StartCoroutine(MovingBullet(hero1));
                        // In this branch the tutorial is told only when the hit hero is stunned.
                        if (hero1.IsStun)
                        {
                            NewTutorialManager.Self.MonsterAttack();
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks up to mDarkAttackCount distinct random empty slots; removing each pick prevents
    /// repeats, so 3 bullets with 2 empty slots fire only 2.
    /// </summary>
    private void DarkAttack()
    {
		if(mIsBoss)
		{
			SoundManager.Inst.Play(eSndEfm.kBossLaugh);
		}

        List<NewSlot>       slots   = NewMatch3Stage.Self.GetEmptySlots();
        if (slots.Count == 0)
            SetAttackCoolTime();
        else
        {
            for (int i = 0; i < mDarkAttackCount; ++i)
            {
                if (slots.Count > 0)
                {
                    int index = UnityEngine.Random.Range(0, slots.Count);
                    NewSlot slot = slots[index];
                    StartCoroutine(MovingDark(slot));
                    slots.RemoveAt(index);
                }
            }
        }
    }


    /// <summary>
    /// For the flight, the slot's type is saved and set to kClose; after MakeDark lands, the saved
    /// type is written back.
    /// </summary>
    private IEnumerator   MovingDark( NewSlot slot )
    {
        ++mDarkBulletCount;
        mWaitDarkAttack = true;

        GameObject          go  = Spawner.Spawn("Puzzle_Mob/prefab/obj_shadowbullet", Match3Hierarchy.Self.EfxRoot);
        NewAnimator         animator        = NewAnimator.Get(go);
        animator.Play("efx_shadowbullet_appear", false);
		SoundManager.Inst.Play(eSndEfm.kBossAttackBlock);

        eSlotType           slotType        = slot.SlotData.type_;

        slot.SlotData.type_     = eSlotType.kClose;

        Vector3             from    = transform.position;

        from.y              += 60 * transform.lossyScale.y;;

        Vector3             to  = slot.transform.position;

        float               z   = -5 * transform.lossyScale.z;

        // The angle is negated when the start lies right of the target, so the Z rotation points
        // the bullet to either side.
        float               angle           = NewMatch3Global.ContAngle(new Vector3(0, 1, 0), from - to);
        if (from.x > to.x)
            angle = -angle;

        go.transform.position   = from;
        go.transform.localRotation  = Quaternion.Euler(0, 0, angle);

        // The bullet holds at its start for 0.67 seconds before moving.
        yield return new WaitForSeconds(0.67f);

        // The flight time grows with distance: 400 units at scale 1 gives 400/80*0.2 = 1.0.
        // Progress adds deltaTime times speed squared, and speed climbs to a cap of 3, so the
        // bullet speeds up until progress runs up to 9 times real time.
        float               time    = Vector3.Distance(from, to) / (80 * transform.lossyScale.y) * 0.2f;
        float               t       = 0;
        float               speed   = 1;


        while( true )
        {
            t       += Time.deltaTime * speed * speed;
            speed   = Mathf.Min(speed + Time.deltaTime, 3.0f);

            float       per = t / time;
            go.transform.position   = new Vector3( Mathfx.Hermite(from.x, to.x, per), Mathfx.Hermite(from.y, to.y, per), z );
            if (per >= 1)
            {         
                // The wait flag stays true while other dark bullets from this attack are still
                // flying.
                mWaitDarkAttack = --mDarkBulletCount > 0;

                slot.MakeDark(mDarkAttackType);
                slot.SlotData.type_     = slotType;

                animator.Play("efx_shadowbullet_disappear", false);
                animator.SetEndCallback(delegate () { Spawner.Despawn(go);  });

                break;
            }

            yield return null;
        }

		
        // Refreshes the labels after landing so the reset countdown appears.
        SetAttackCoolTime();
    }

    /// <summary>
    /// Flies one bullet to a point 100 scaled units above the hero. Progress adds twice deltaTime,
    /// so the move takes about 0.5 seconds after the 0.67-second hold.
    /// </summary>
    private IEnumerator MovingBullet(NewHero hero)
    {
		mWaitAttack	= true;

        GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/obj_shadowbullet", Match3Hierarchy.Self.EfxRoot);
        NewAnimator animator = NewAnimator.Get(go);
        animator.Play("efx_shadowbullet_appear", false);
		SoundManager.Inst.Play(eSndEfm.kAttackToHero);

		Vector3 from = transform.position;
        from.y += 60 * transform.lossyScale.y;

		Vector3 to = hero.Position;
        to.y += 100 * transform.lossyScale.y;

        float z = -5 * transform.lossyScale.z;

		float angle = NewMatch3Global.ContAngle(new Vector3(0, 1, 0), from - to);
		if(from.x > to.x)
			angle = -angle;

		go.transform.position			= from;
		go.transform.localRotation		= Quaternion.Euler(0,0,angle);

		yield return new WaitForSeconds(0.67f);

		float time       = 0;
		if (hero.ShieldCount >= 0)
		    hero.ShieldConsume();

        while( true )
        {
			time			+= Time.deltaTime * 2;
			go.transform.position = new Vector3( Mathfx.Hermite(from.x, to.x, time), Mathfx.Hermite(from.y, to.y, time), z );
            if (time >= 1)
            {         
				// On arrival it clears the wait flag, lets the hero refresh its state, and
				// despawns the bullet after its disappear animation.
				mWaitAttack	= false;
                hero.UpdateState();

                animator.Play("efx_shadowbullet_disappear", false);
                animator.SetEndCallback(delegate ()	{ Spawner.Despawn(go); });
                break;
            }

            yield return null;
        }

		
        // Shows the reset countdown once the bullet has landed.
        SetAttackCoolTime();
    }
}
