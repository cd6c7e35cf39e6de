/*
 * Holds the stage's hero roster and passes match-three events on to each hero. Set turns hero
 * color strings into NewHero objects and the tile types they bring, and it must run before Init.
 * Each turn, TurnStart resets the skill bookkeeping. Heroes whose gauge fills are queued by
 * AddSkillHero, UseSkills fires the head of that queue, UsedSkill removes it, and RealTurnEnd
 * closes the turn. A three-charge Sieg bonus is tracked in shared flags, so UseSieg applies at
 * most once between TurnStart calls. Static helpers answer hero ownership and unlock questions
 * from user data and the hero level tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 전체 영웅 클래스
/// </summary>
public class NewHeroes
{
	/// <summary>
	/// Points at the most recently constructed instance, because the constructor assigns it.
	/// NewMatch3Manager.Init reaches the roster through it.
	/// </summary>
	public static NewHeroes	Self;

	// 등장한 영웅들
	List<Puzzle.Global.eHeroType>	mUseHeroTypes = new List<Puzzle.Global.eHeroType>();
	/// <summary>
	/// Holds two entries per recognised hero: its normal tile type and the fossil type six enum
	/// values above it.
	/// </summary>
	List<MatchThree.eTileType>		mUseTileTypes = new List<MatchThree.eTileType>();
	// 스킬 발동을 대기중인 영웅들
	List<NewHero>					mUseSkillHeroes = new List<NewHero>();
	/// <summary>
	/// After Set this always holds all six normal and all six fossil types, whichever heroes are
	/// present.
	/// </summary>
	List<MatchThree.eTileType>		mAllTileTypes = new List<MatchThree.eTileType>();

	List<NewHero>					mHeroes = new List<NewHero>();
	bool							mIsUsedSkill;
	/// <summary>
	/// Set once a Sieg charge has been used or granted this turn. TurnStart clears it, so UseSieg
	/// takes effect at most once per turn.
	/// </summary>
	bool							mIsAddedSieg;
	/// <summary>
	/// Tells RealTurnEnd to play the disappear effect once the last charge is spent.
	/// </summary>
	bool							mIsDisappearSieg;
	/// <summary>
	/// Remaining Sieg charges, 3 after SetSieg. UseSieg counts it down and also uses it to choose
	/// which pack icon to hide.
	/// </summary>
	int								mSiegCount;

	public int SiegCount	{ get{return mSiegCount;} }
	public bool IsUsedSkill { get {  return mIsUsedSkill; } }
	public bool IsSkillHero	{ get { return mUseSkillHeroes.Count > 0; } }
	public int SkillHeroCount	{ get { return mUseSkillHeroes.Count; } }
	public List<Puzzle.Global.eHeroType> UseHeroTypes { get {  return mUseHeroTypes; } }
	public List<MatchThree.eTileType> UseTileTypes { get {  return mUseTileTypes; } }
	public List<MatchThree.eTileType> AllTileTypes { get {  return mAllTileTypes; } }

	public NewHeroes()
	{
		Self = this;
	}

	public bool IsWaitSkillHero( Puzzle.Global.eHeroType type )
	{
		for( int i=0; i<mUseSkillHeroes.Count; i++ )
			if( mUseSkillHeroes[i].HeroType == type )
				return true;

		return false;
	}

	public bool IsUseHero( Puzzle.Global.eHeroType type )
	{
		for( int i=0; i<mUseHeroTypes.Count; i++ )
			if( mUseHeroTypes[i] == type )
				return true;

		return false;
	}

	/// <summary>
	/// Fossil and other non-normal tiles map to kRed through GetHeroType, so for them this reports
	/// whether the red hero is in play.
	/// </summary>
	public bool IsUseHero( MatchThree.eTileType type )
	{
		return IsUseHero( NewMatch3Global.GetHeroType( type ) );
	}

	/// <summary>
	/// Grants three charges but marks this turn as already used, so the first UseSieg only takes
	/// effect after the next TurnStart.
	/// </summary>
	public void SetSieg()
	{
		mIsAddedSieg = true;
		mIsDisappearSieg = false;
		mSiegCount = 3;
		SkillPointUp();
	} 
	
	/// <summary>
	/// Resets the per-stage lists and counters, then builds one NewHero per recognised string.
	/// Unknown strings are skipped by the continue, which applies to the for loop. Duplicate
	/// strings create duplicate heroes, and GetHero then returns the first. The Sieg flags are not
	/// reset here.
	/// </summary>
	public void Set( List<string> heroesString )
	{
		mIsUsedSkill = false;
		mSiegCount = 0;
		mHeroes.Clear();
		mUseHeroTypes.Clear();
		mUseTileTypes.Clear();
		mUseSkillHeroes.Clear();
		mAllTileTypes.Clear();

		for( int i=0; i<heroesString.Count; i++ )
		{
			Puzzle.Global.eHeroType heroType = Puzzle.Global.eHeroType.kRed;

			switch( heroesString[i] )
			{
			case "red":		heroType = Puzzle.Global.eHeroType.kRed;		break;
			case "orange":	heroType = Puzzle.Global.eHeroType.kOrange;	break;
			case "yellow":	heroType = Puzzle.Global.eHeroType.kYellow;	break;
			case "green":	heroType = Puzzle.Global.eHeroType.kGreen;		break;
			case "blue":	heroType = Puzzle.Global.eHeroType.kBlue;		break;
			case "purple":	heroType = Puzzle.Global.eHeroType.kViolet;	break;
			default:
				continue;
			}

			// Hero 기본 데이터 설정
			mUseHeroTypes.Add( heroType );
			NewHero hero = new NewHero();
			// The hero also receives the raw string it was parsed from.
			hero.Set( heroType, heroesString[i] );
			mHeroes.Add( hero );

			// 스테이지에 등장하는 타입 추가
			// 일반
			mUseTileTypes.Add( NewMatch3Global.GetTileType( heroType ) );
			// 화석
			mUseTileTypes.Add( (MatchThree.eTileType)( (int)NewMatch3Global.GetTileType( heroType ) + 6 ) );
		}

		mAllTileTypes.Add( MatchThree.eTileType.kNormal_1 );
		mAllTileTypes.Add( MatchThree.eTileType.kNormal_2 );
		mAllTileTypes.Add( MatchThree.eTileType.kNormal_3 );
		mAllTileTypes.Add( MatchThree.eTileType.kNormal_4 );
		mAllTileTypes.Add( MatchThree.eTileType.kNormal_5 );
		mAllTileTypes.Add( MatchThree.eTileType.kNormal_6 );
		mAllTileTypes.Add( MatchThree.eTileType.kFossil_1 );
		mAllTileTypes.Add( MatchThree.eTileType.kFossil_2 );
		mAllTileTypes.Add( MatchThree.eTileType.kFossil_3 );
		mAllTileTypes.Add( MatchThree.eTileType.kFossil_4 );
		mAllTileTypes.Add( MatchThree.eTileType.kFossil_5 );
		mAllTileTypes.Add( MatchThree.eTileType.kFossil_6 );
	}
	/// <summary>
	/// Must follow Set. NewMatch3Manager invokes it shortly after StartGame.
	/// </summary>
	public void Init()
	{
		for( int i=0; i<mHeroes.Count; i++ ) mHeroes[i].Init();
	}

	public NewHero GetHero( MatchThree.eTileType tileType )
	{
		return GetHero( NewMatch3Global.GetHeroType( tileType ) );
	}

	/// <summary>
	/// Linear search that returns the first hero of that type, or null when the type is not in the
	/// roster.
	/// </summary>
	public NewHero GetHero( Puzzle.Global.eHeroType type )
	{
		for( int i=0; i<mHeroes.Count; i++ )
			if( mHeroes[i].HeroType == type )
				return mHeroes[i];
		
		return null;
	}

	public void SetBuyMode( bool set )
	{
		for( int i=0; i<mHeroes.Count; i++ ) mHeroes[i].SetBuyMode( set );
	}

	// 스킬 사용 가능한 영웅 추가
	// bool isItem	: 아이템에 의해 스킬사용가능하게 되는것, 아이템에 의한 스킬은 우선순위가 높다.
	public void AddSkillHero( NewHero hero, bool isItem )
	{
		// Ignores a hero that is already queued, so repeated gauge fills queue it only once.
		for( int i=0; i<mUseSkillHeroes.Count; i++ )
			if( mUseSkillHeroes[i] == hero )
				return;

		mUseSkillHeroes.Add( hero );
		// Orders the queue by the combo index at which each hero's gauge filled, earliest first.
		// TurnStart sets that index to 999999, so heroes without a fill this turn sort last. Ties
		// follow the order yellow, red, orange, green, blue, violet: if red and yellow both filled
		// at index 3, yellow goes first.
		mUseSkillHeroes.Sort( (a,b)=>{
			int aa = a.SkillAddedDropIndex.CompareTo( b.SkillAddedDropIndex );
			if( aa == 0 )
			{
				Puzzle.Global.eHeroType[] h = {
					Puzzle.Global.eHeroType.kYellow,
					Puzzle.Global.eHeroType.kRed,
					Puzzle.Global.eHeroType.kOrange,
					Puzzle.Global.eHeroType.kGreen,
					Puzzle.Global.eHeroType.kBlue,
					Puzzle.Global.eHeroType.kViolet
				};

				int aaa = 0;
				for( int i=0; i<h.Length; i++ )
					if( a.HeroType == h[i] ) { aaa = i; break; }

				int bbb = 0;
				for( int i=0; i<h.Length; i++ )
					if( b.HeroType == h[i] ) { bbb = i; break; }

				return aaa.CompareTo( bbb );
			}
			else
				return aa;
		});
	}

	// 스킬 모두 사용
	public void UseSkills()
	{
		// Fires only the head of the queue. The used flag stays set until UsedSkill clears it.
		if( mUseSkillHeroes.Count > 0 )
		{
			mIsUsedSkill = true;
			// 스킬 사용
			
			// 첫 튜토리얼에서는 애니메이션이 끝나고 2초뒤 스킬 발동
			if( NewMatch3Manager.Self.StageIndex == 1 || NewMatch3Manager.Self.StageIndex == 2 )
			{
				// On stages 1 and 2, when the tutorial is waiting for a skill, the skill is
				// deferred to a coroutine. The coroutine runs on the manager because this class is
				// not a MonoBehaviour.
				if( NewTutorialManager.Self.IsWaitSkill )
				{
					NewTutorialManager.Self.UseSkill(1);
					NewMatch3Manager.Self.StartCoroutine( WaitTutorialSkill() );

					return;
				}
			}

			mUseSkillHeroes[0].UseSkill();
		}
	}

	/// <summary>
	/// Waits two seconds, then checks each frame until the tutorial stops blocking, and only then
	/// fires the queue head.
	/// </summary>
	IEnumerator WaitTutorialSkill()
	{
		yield return new WaitForSeconds(2f);

		while( NewTutorialManager.Self.IsBlock )
			yield return null;

		mUseSkillHeroes[0].UseSkill();
	}

	/// <summary>
	/// Runs at the start of each turn. It reopens Sieg for this turn and pushes every hero's drop
	/// index to 999999, so only fills made during this turn sort ahead. It also syncs
	/// AddedSkillPoint to the current SkillPoint, so SetSkillIndex counts from the real gauge.
	/// </summary>
	public void TurnStart()
	{
		mIsAddedSieg = false;
		for( int i=0; i<mHeroes.Count; i++ ) { mHeroes[i].SkillAddedDropIndex = 999999; mHeroes[i].SkillGauge.AddedSkillPoint = mHeroes[i].SkillGauge.SkillPoint; }
	}

	/// <summary>
	/// Spends one charge and gives every hero 5 skill points. The hidden icon is 3 minus the
	/// remaining count: with 3, 2 and 1 charges left it hides pack 0, 1 and 2.
	/// </summary>
	public void UseSieg()
	{
		if( mSiegCount > 0 && !mIsAddedSieg )
		{
			mIsAddedSieg = true;
			NewMatch3UI.Self.SiegSpell.Play( "efx_siegspell_skillup", false );
			NewMatch3UI.Self.SiegPack[ 3-mSiegCount ].SetActive( false );
			mSiegCount--;
			for( int i=0; i<mHeroes.Count; i++ )
				mHeroes[i].AddSkillPoint( 5, false, false );

			if( mSiegCount <= 0 )
				mIsDisappearSieg = true;
		}
	}

	/// <summary>
	/// Plays the disappear effect after every hero's turn end, and the effect object deactivates
	/// itself from its end callback.
	/// </summary>
	public void RealTurnEnd()
	{
		for( int i=0; i<mHeroes.Count; i++ ) { mHeroes[i].TurnEnd(); }

		if( mIsDisappearSieg )
		{
			mIsDisappearSieg = false;
			NewMatch3UI.Self.SiegSpell.Play( "efx_siegspell_disappear", false );
			NewMatch3UI.Self.SiegSpell.SetEndCallback(()=>{ NewMatch3UI.Self.SiegSpell.gameObject.SetActive( false ); });
		}
	}

	// 타입에 맞는 스킬을 사용한다.
	public void UsedSkill( Puzzle.Global.eHeroType type )
	{
		// Clears the in-progress flag even when no queued hero matches. When one does match, only
		// the first matching entry is logged and removed.
		mIsUsedSkill = false;
		for( int i=0; i<mUseSkillHeroes.Count; i++ )
		{
			if( mUseSkillHeroes[i].HeroType == type )
			{
				NewMatch3Stage.Self.PlayLogger.UseSkill( type );
				mUseSkillHeroes.RemoveAt( i );
				break;
			}
		}
	}

	// 영웅들의 모두 공격
	public void Attacks()
	{
		// No attacks happen once the stage is cleared.
		if( NewMatch3Stage.Self.IsClearStage )
			return;

		for( int i=0; i<mHeroes.Count; i++ )
			mHeroes[i].Attack();
	}

	public void AddPoint( int point, bool getTile = true )
	{
		for( int i=0; i<mHeroes.Count; i++ )
			mHeroes[i].AddSkillPoint( point, false, getTile );
	}

	public void SkillPointUp()
	{
		for( int i=0; i<mHeroes.Count; i++ )
			mHeroes[i].SkillPointUp();
	}

	public void Smile()
	{
		for( int i=0; i<mHeroes.Count; i++ )
			mHeroes[i].Smile();
	}

	// 기절상태이지만 이번턴에 공격로 깨어나는 영웅들이 있는가?
	public List<NewHero>  FindWakeHeroes()
	{
		// Collects the heroes that can act: those that are not stunned, and stunned ones that were
		// damaged this turn.
		List<NewHero> heroes = new List<NewHero>();

		for( int i=0; i<mHeroes.Count; i++ )
		{
			if( mHeroes[i].IsStun == false || mHeroes[i].IsDamagedTurn == true )
				heroes.Add( mHeroes[i] );
		}

		return heroes;
	}

	// 영웅들이 터치 지점에 있는지 알아낸다.
	public bool TouchHero()
	{
		for( int i=0; i<mHeroes.Count; i++ )
			if( mHeroes[i].IsTouch() ) return true;

		return false;
	}

	// 코스튬 가진여부
	public static bool DoHaveCostume()
	{
		for( int i=0; i<NewUserData.OwnedItems.Count; i++ )
			if( (int)NewUserData.OwnedItems[i].mModelId == Puzzle.Social.InviteFriendsManager.PRODUCTID_CAPE )
				return true;

		return false;
	}

	// 해당 영웅을 보유하고 있는지 알아낸다.
	public static bool IsContainHero( Puzzle.Global.eHeroType hero )
	{
		// With no cleared stage yet, only the red hero counts as owned.
		if( NewUserData.GetLastClearStage() == null )
			return Puzzle.Global.eHeroType.kRed == hero;

		// Scans the level rows for this hero, skipping level 0 rows. The first matching row above
		// level 1 answers false. A level 1 row answers true once the last cleared stage number
		// reaches required_star_/3; for example, 30 stars needs stage 10.
		for( int i=0; i<NewDataManager.HeroLevelData.datas.Count; i++ )
		{
			var data = NewDataManager.HeroLevelData.datas[i];
			if( hero != (Puzzle.Global.eHeroType)data.hero_type_ || data.level_ < 1 )
				continue;
			
			if( data.level_ > 1 ) return false;
			if( NewUserData.GetLastClearStage().mStageNo >= (data.required_star_/3) ) return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns one more than required_star_/3 from the hero's level 1 row, so 30 stars gives stage
	/// 11. Red, or a hero with no such row, gives 1.
	/// </summary>
	public static int GetAppearHeroStage( Puzzle.Global.eHeroType hero )
	{
		if( hero == Puzzle.Global.eHeroType.kRed )
			return 1;
		
		for( int i=0; i<NewDataManager.HeroLevelData.datas.Count; i++ )
		{
			var data = NewDataManager.HeroLevelData.datas[i];
			if( hero == (Puzzle.Global.eHeroType)data.hero_type_ && data.level_ == 1 )
				return (data.required_star_/3)+1;
		}
		
		return 1;
	}

	public static int GetHeroCount()
	{
		// Walks the level rows from the last one down to index 1, so index 0 is never read. A
		// level 0 row returns 1, an affordable level 1 row returns its hero_type_ value, and an
		// affordable higher-level row returns 6.
		for( int i=NewDataManager.HeroLevelData.datas.Count-1; i>0; i-- )
		{
			var data = NewDataManager.HeroLevelData.datas[i];
			if( data.level_ == 0 )
				return 1;
			
			if( data.level_ == 1 && data.required_star_ <= NewUserData.GetStarCountForHeroLv() )
				return data.hero_type_;
			
			if( data.level_ > 1 && data.required_star_ <= NewUserData.GetStarCountForHeroLv() )
				return 6;
		}
		
		return 1;
	}
}
