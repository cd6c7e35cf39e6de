/*
 * Drives one match-three play session from a MonoBehaviour that owns the stage, hero roster,
 * monsters and mission helpers. Awake registers the instance and hides the object. StartGame sets
 * up the heroes before the stage, shows the board and UI, and schedules Init. While the object is
 * active, Update advances play time and ticks the subsystems every frame. EndGame hides everything
 * and releases each subsystem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NewMatch3Manager
/// 매치3 라이브러리의 메니저. 매치3의 스테이지, UI등을 총괄
/// </summary>
public class NewMatch3Manager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other classes reach the manager and its StageIndex through it.
	/// </summary>
	public static NewMatch3Manager	Self;

	bool		mIsAchieve;

	// 스테이지상 몇번째 에피소드인지
	int			mEpIndex	= 1;

	// 스테이지 상 몇번째에 있는 스테이지인지
	int			mStageIndex;

	// 게임을 플레이 하는 시간. 초단위
	float		mGamePlayTime;

	// 스테이지
	NewMatch3Stage	mStage = new NewMatch3Stage();

	// 전체영웅
	NewHeroes		mHeroes = new NewHeroes();

	// 몬스터
	NewMonsters		mMonsters = new NewMonsters();

	// 구름
	NewCloud		mCloud = new NewCloud();

	// 타일 수집
	NewCollectTile	mCollectTile = new NewCollectTile();

	// 구출
	NewRescue		mRescue = new NewRescue();
	
	// 모양 매치
	NewShapeMatch	mShapeMatch = new NewShapeMatch();

	// 점수 클리어	
	NewGoalScore	mNewGoalScore = new NewGoalScore();

	// 방어임무	
	NewDefence		mNewDefence = new NewDefence();
	
	public int EpIndex		{ get { return mEpIndex; } }
	public int StageIndex	{ get { return mStageIndex; } }
	public bool IsAchieve   { get { return mIsAchieve; } set { mIsAchieve = value; } }
	public float GamePlayTime { get { return mGamePlayTime; } }

	void Awake()
	{
		Self = this;
		// Starts hidden, so Update does nothing until StartGame activates the object.
		gameObject.SetActive( false );
	}

	public void StartGame( Puzzle.Model.StageModel data, int epIndex, int stageIndex, List<string> heroesString )
	{
		gameObject.SetActive( true );
		mEpIndex = epIndex;
		mStageIndex = stageIndex;
		// Heroes are set up before the stage.
		mHeroes.Set( heroesString );
		mStage.Set( data );
		Match3Hierarchy.Self.SetBackground( mEpIndex );
		NewMatch3UI.Self.gameObject.SetActive( true );
		mIsAchieve = false;
		// Deferred by 0.01 seconds, so hero Init runs on a later frame rather than inside
		// StartGame.
		Invoke("Init", 0.01f);
	}

	void Init()
	{
		NewHeroes.Self.Init();
		// Play time restarts here, which discards the time Update counted between StartGame and
		// Init.
		mGamePlayTime = 0;
	}

	// 스테이지를 클리어하거나 실패하였을시 정리
	public void EndGame()
	{
		Puzzle.Popup.GamePopup.WaitResponsePopup.Close();
		NewMatch3UI.Self.gameObject.SetActive( false );
		// Deactivating the object stops Update before the subsystems are released.
		gameObject.SetActive( false );
		mStage.Release();
		mMonsters.Release();
		mCloud.Release();
		mCollectTile.Release();
		mRescue.Release();
		mShapeMatch.Release();
		mNewGoalScore.Release();
		mNewDefence.Release();
	}

	void Start ()
	{

	}

	void Update()
	{
		// Time only accumulates while the object is active.
		mGamePlayTime += Time.deltaTime;
		mStage.Update();
		mMonsters.Update();
		mCollectTile.Update();
		mNewGoalScore.Update();
		mCloud.Update();
		mNewDefence.Update();
	}
}
