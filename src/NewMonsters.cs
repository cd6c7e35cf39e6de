/*
 * Spawns the monsters of a stage, picks which one hero shots hit, and moves those shots each
 * frame, while passing turn calls on to every monster. Set spawns and lays out the monsters, and
 * after 4.4 seconds WaitSetTarget chooses the first target. Attack adds a Bullet and Update moves
 * it; on arrival it calls Damage on the monster that was the target when the shot was fired. A
 * monster brought to zero HP calls SetNextTarget, which clears the stage when none are left. Per
 * turn, the expected order is TurnStart, UseTurn, polling IsWaitAttack, then UsedTurn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
using Puzzle.Model;
using Global = Puzzle.Global;


public class NewMonsters 
{
    /// <summary>
    /// Holds the most recently constructed instance; monsters call back through it.
    /// </summary>
    public static NewMonsters                       Self;
    private NewMonster                              mTargetMonster;
    private List<NewMonster>                        mMonsters   = new List<NewMonster>();
    /// <summary>
    /// Hero shots still in flight; IsAttack is true while any remain.
    /// </summary>
    private List<Bullet>                            mBullets    = new List<Bullet>();
    /// <summary>
    /// Created on the first Set and reused by later ones.
    /// </summary>
    private GameObject                              mSelector;

    public NewMonsters()
    {
        Self    = this;
    }

    public List<NewMonster>                         Monsters { get { return mMonsters; } }

    public bool IsAttack
    {
        get
        {
            return mBullets.Count > 0;
        }
    }

	public void TurnStart()
	{
        for( int i = 0; i < mMonsters.Count; ++ i )
        {
            mMonsters[i].ClearDamage();
        }
    }
    public void Set(List<InfoMonsterNewType> infos)
    {
        // Centers the row with 140-unit spacing: 3 monsters give x = -140, so they sit at -140, 0
        // and 140; 2 give -70 and 70 through integer division.
        float x     = -((infos.Count - 1) * 140) / 2;
        for (int i = 0; i < infos.Count; ++i)
        {
            GameObject      o   = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_npc")) as GameObject;
            o.transform.parent  = Match3Hierarchy.Self.MonsterRoot.transform;
            o.transform.localScale = Vector3.one;
            NewMonster      monster = o.AddComponent<NewMonster>();
            // The order matters: Set stores the stats the gauge needs, and SetPosition must run
            // before SetGauge, which reads the local position to place the gauge and the center.
            monster.Set(infos[i]);
            monster.SetPosition(new Vector3(x + 140 * i, 260, 0));
            monster.SetGauge(infos[i].hp_for_curse_);
            mMonsters.Add(monster);
        }


        if (mSelector == null)
        {
			mSelector	= GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/obj_mobselector")) as GameObject;
			mSelector.transform.parent	= Match3Hierarchy.Self.PuzzleUIRoot.transform;
            mSelector.transform.localScale = Vector3.one;
		}
		// With no target, Attack does nothing until WaitSetTarget chooses one.
		mTargetMonster	= null;
		mSelector.SetActive(true);

        GameObject             efx                 = Spawner.Spawn("Puzzle_Mob/prefab/efx_shadowball", Match3Hierarchy.Self.EfxRoot);
        efx.transform.localPosition             = new Vector3(0, 200, -6.0f);
        efx.transform.localScale                = Vector3.one;
        NewAnimator         efxAnimator         = NewAnimator.Get(efx);
        efxAnimator.Play("npc_parts_ball", false);
        efxAnimator.SetEndCallback(delegate () { Spawner.Despawn(efx); });

        NewMatch3Manager.Self.StartCoroutine(WaitSetTarget());
    }

    public void Set(InfoBoss    info)
    {

        GameObject      o   = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/mob_npc")) as GameObject;
        o.transform.parent  = Match3Hierarchy.Self.MonsterRoot.transform;
        o.transform.localScale = Vector3.one;
        NewMonster      monster = o.AddComponent<NewMonster>();
        monster.Set(info);
        monster.SetPosition(new Vector3(0, 260, 0));
        monster.SetGauge(info.hp_for_curse_);
        mMonsters.Add(monster);


		if(mSelector == null)
		{
			mSelector	= GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/obj_mobselector")) as GameObject;
			mSelector.transform.parent	= Match3Hierarchy.Self.PuzzleUIRoot.transform;
            mSelector.transform.localScale = Vector3.one;
		}
        // The boss is targeted at once; WaitSetTarget selects it again later.
        SetTarget(mMonsters[0]);

        GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_shadowball", Match3Hierarchy.Self.EfxRoot);
        efx.transform.localPosition = new Vector3(0, 200, -6.0f);
        efx.transform.localScale = Vector3.one;
        NewAnimator         efxAnimator = NewAnimator.Get(efx);
        efxAnimator.Play("npc_parts_ball", false);
        efxAnimator.SetEndCallback(delegate () { Spawner.Despawn(efx); });

        NewMatch3Manager.Self.StartCoroutine(WaitSetTarget());
    }


    /// <summary>
    /// Plays the battle-start sound that matches the goal type after 2 seconds, then after 2.4 more
    /// seconds picks the lowest-HP target in battle stages or the first monster otherwise.
    /// </summary>
    private IEnumerator WaitSetTarget()
    {
        yield return new WaitForSeconds(2.0f);
        if (NewMatch3Stage.Self.GoalType == eStageGoalType.kBattle)
        {
            SoundManager.Inst.Play(eSndEfm.kBeginBattleDarkshadow);
        }
        else
        {
            SoundManager.Inst.Play(eSndEfm.kBeginBossDarkshadow);
        }

        yield return new WaitForSeconds(2.4f);

        if (NewMatch3Stage.Self.GoalType == eStageGoalType.kBattle)
        {
            // 빌런전
            SetNextTarget();
        }
        else
        {
            SetTarget(mMonsters[0]);
        }
    }

    public void Release()
    {
        if (mSelector != null)
        {
            GameObject.Destroy(mSelector);
            mSelector = null;
        }

        for (int i = 0; i < mMonsters.Count; ++i)
        {
            mMonsters[i].Release();
            GameObject.Destroy(mMonsters[i]);
        }
        mMonsters.Clear();


        // Shots still in flight are despawned without dealing their damage.
        for (int i = 0; i < mBullets.Count; ++i)
        {
            Spawner.Despawn(mBullets[i].animator.gameObject); 
        }
        mBullets.Clear();
    }

    /// <summary>
    /// Not a MonoBehaviour, so the owner must call this each frame. The loop runs backwards so
    /// RemoveAt does not skip the next shot. Progress adds twice deltaTime, so each linear flight
    /// lasts about 0.5 seconds.
    /// </summary>
    public void Update()
    {

        for (var i = mBullets.Count - 1; i >= 0; --i)
        {
            Bullet b = mBullets[i];
            b.time                          += Time.deltaTime * 2;
            b.animator.transform.localPosition   = Vector3.Lerp(b.from, b.to, b.time);
            if (b.time >= 1)
            {
                // Damage goes to the monster captured when the shot was fired, even if the target
                // has changed since.
                b.target.Damage(b.damage);

                mBullets.RemoveAt(i);
                b.animator.Play("efx_heroesbullet_disappear", false);
                // b is declared inside the loop, so each callback despawns its own shot.
                b.animator.SetEndCallback(delegate () { Spawner.Despawn(b.animator.gameObject); });
            }
        }
    }

	/// <summary>
	/// Needs mSelector to exist, so it may only run after Set; it hides the HP text of the previous
	/// target.
	/// </summary>
	public void SetTarget(NewMonster monster)
	{
		if(mTargetMonster != null)
		{
			mTargetMonster.HideHPText();
		}

        monster.ShowHPText();
		mTargetMonster	= monster;
		mSelector.transform.localPosition = mTargetMonster.GetCenterPos();
        NewTutorialManager.Self.ChangeTarget(monster);
	}

	/// <summary>
	/// Chooses among living monsters by lowest HP, then lowest default cool time, then lowest
	/// current cool time, then list order. With A (50 HP, 3, 2), B (50 HP, 3, 1) and C (80 HP), B
	/// wins. If none are alive, it hides the HP texts and the selector and clears the stage.
	/// </summary>
	public void SetNextTarget()
	{
		float	minValue	= 1000000000;
		for(int i=0; i<mMonsters.Count; ++i)
		{
            NewMonster      m = mMonsters[i];
            if (!m.IsNormal && minValue > m.Hp)
				minValue   = mMonsters[i].Hp;
		}

        int     defaultCool = 100000000;
		for(int i=0; i<mMonsters.Count; ++i)
		{
            NewMonster      m = mMonsters[i];
            if (!m.IsNormal && minValue == m.Hp && defaultCool > m.mDefaultAttackCoolTime)
                defaultCool      = m.mDefaultAttackCoolTime;
        }
        
        int     cool    = 100000000;
		for(int i=0; i<mMonsters.Count; ++i)
		{
            NewMonster      m = mMonsters[i];
            if (!m.IsNormal && minValue == m.Hp && defaultCool == m.mDefaultAttackCoolTime && cool > m.mAttackCoolTime)
                cool    = m.mAttackCoolTime;
        }
        
        for (int i=0; i<mMonsters.Count; ++i)
		{
            NewMonster      m = mMonsters[i];
            if (!m.IsNormal && minValue == m.Hp && defaultCool == m.mDefaultAttackCoolTime && cool == m.mAttackCoolTime)
            {
                SetTarget(m);
                return;
            }
        }

        // Falls back to the first living monster if the filtered search found none.
        for (int i = 0; i < mMonsters.Count; ++i)
		{
            if (!mMonsters[i].IsNormal)
            {
                SetTarget(mMonsters[i]);
                return;
            }
		}
      
        for (int i = 0; i < mMonsters.Count; ++i)
            mMonsters[i].HideHPText();
		mSelector.SetActive(false);
		NewMatch3Stage.Self.ClearStage();
	}

    /// <summary>
    /// Does nothing without a target. The shot starts 100 units above from, and both ends get z =
    /// -2.
    /// </summary>
    public void Attack( Vector3 from, int damage, Global.eHeroType heroType )
    {
		if(mTargetMonster != null)
		{

            from.y              += 100;

			var obj				= Spawner.Spawn(NewMatch3Global.GetBulletPath(heroType), Match3Hierarchy.Self.EfxRoot);

            obj.transform.localPosition   = from;


            Bullet b = new Bullet();
            b.animator = NewAnimator.Get(obj);
            b.from = from;
            b.to = mTargetMonster.GetCenterPos();
            b.from.z = -2.0f;
            b.to.z = -2.0f;
            b.time = 0;
            b.target = mTargetMonster;
            b.damage = damage;
            b.animator.Play("efx_heroesbullet_appear", false);
            mBullets.Add(b);
		}
	}

	/// <summary>
	/// One hero shot; time runs from 0 to 1 across its flight.
	/// </summary>
	public class Bullet
	{
		public NewAnimator		animator;
		public Vector3			from;
		public Vector3			to;
		public float			time;
		public NewMonster		target;
		public int				damage;
	}

    /// <summary>
    /// Calls every monster without stopping early, so each counts down even after another attacks;
    /// returns true if any attacked.
    /// </summary>
    public bool UseTurn()
    {
        bool            used    = false;
        for (int i = 0; i < mMonsters.Count; ++i)
        {
            if( mMonsters[i].UseTurn() )
                used    = true;
        }

        return used;
    }

	public void UsedTurn()
	{
		for(int i=0; i < mMonsters.Count; ++i)
		{
			mMonsters[i].UsedTurn();
        }
    }

    /// <summary>
    /// Reports monster bullets still flying; hero shots are tracked separately by IsAttack.
    /// </summary>
    public bool IsWaitAttack()
    {
        for (int i = 0; i < mMonsters.Count; ++i)
        {
            if (mMonsters[i].IsWaitAttack)
                return true;
        }

        return false;
    }
};
