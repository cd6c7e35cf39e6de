/*
 * Runs the match-three stage HUD: the score bar with its three rating stars, the remaining-moves
 * or time counter, the settings button group, the ready overlay and the potion purchase popup.
 * Awake finds every child by a fixed path and routes button messages back to this component. Start
 * loads the potion product rows. Set resets the HUD for a stage and picks the ready overlay for
 * its goal type, and StartGame then reveals the HUD anchors. Score changes are stored by SetScore
 * and drawn by Update. The item toggle's change event drives the popup, and most handlers first
 * check NewMatch3Stage.Self state and tutorial flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Puzzle;
using MatchThree;
using Puzzle.UI;
using Global = Puzzle.Global;
using Model = Puzzle.Model;
using Popup = Puzzle.Popup;

public class NewMatch3UI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other code reaches the HUD through this field once the object has
	/// woken; a later Awake on another instance replaces it.
	/// </summary>
	public static NewMatch3UI Self = null;

	NewAnimator				mScoreAnchorAnimator;
	NewAnimator				mLimitAnchorAnimator;
	NewAnimator				mBtnGroupAnchorAnimator;
	NewAnimator				mBtnGroupAnimator;
	NewAnimator				mBtnItemAnimator;

	UISlider				mScoreProgress;		// 現在のスコア
	UILabel[]				mStageLabels = new UILabel[2];		// 現在のステージ
	UILabel[]				mScoreLabels = new UILabel[2];		// 現在のスコア
	/// <summary>
	/// Indexed in star order; the flag at the same index in mOnScoreStars records that the star's
	/// appear animation has played, so it plays once per stage until Set clears it.
	/// </summary>
	NewAnimator[]			mScoreStarAnimators = new NewAnimator[3];
	bool[]					mOnScoreStars = new bool[3];

	UILabel[]				mLimitCountLabels = new UILabel[2];	// 残り個数
	UISprite[]				mLimitIcons = new UISprite[2];		// 制限アイコン
	NewAnimator				mLimitAnimator;

	UIPanel					mLimitPanel;

	NewAnimator				mTopLimitAnimator;
	UILabel[]				mTopLimitCountLabels = new UILabel[2];	// 増加個数


	/// <summary>
	/// mItemDatas holds the six per-colour rows in red-to-purple order, so index i matches hero
	/// type 1+i. mItemAllDatas holds the all-colour rows, and mItemAllData is the one chosen for
	/// the open popup.
	/// </summary>
	ModelProduct_Data.Data[]	mItemDatas = null;
	ModelProduct_Data.Data[]	mItemAllDatas = null;
	ModelProduct_Data.Data		mItemAllData = null;

	NewAnimator				mItemPopupAnimator;
	GameObject				mItemRoot = null;
	GameObject[]			mItems = null;
	UIButtonMessage[]		mItemBtns = null;

	/// <summary>
	/// Two labels per item, main at i*2 and its "under" copy at i*2+1, always given the same text;
	/// the all-colour item at index 6 uses entries 12 and 13.
	/// </summary>
	UILabel[]				mItemAmountLabels = null;
	UILabel[]				mItemCostLabels = null;

	/// <summary>
	/// One counter per colour, zeroed by Set at the start of each stage.
	/// </summary>
	int[]					mItemUseCount = null;

	/// <summary>
	/// Filled in reverse child order: index 0 is p3 and index 2 is p1.
	/// </summary>
	GameObject[]            mSiegPack = null;
	NewAnimator				mSiegSpell = null;

	public NewAnimator SiegSpell { get { return mSiegSpell; } }
	public GameObject[] SiegPack { get { return mSiegPack; } }
	public NewAnimator LimitAnimator { get { return mLimitAnimator; } }
	public NewAnimator LimitAnchorAnimator { get { return mLimitAnchorAnimator; } }
	public NewAnimator TopLimitAnimator { get { return mTopLimitAnimator; } }
	public UILabel[] TopLimitCountLabels { get { return mTopLimitCountLabels; } }
	public UIPanel LimitPanel { get { return mLimitPanel; } }

	GameObject				mDefanceLine = null;

	GameObject				mDimmReady		= null;
	UIToggle				mItemBtn		= null;
	public GameObject ItemBtn { get { return mItemBtn.gameObject; } }

	GameObject				mReadyLabel		= null;
	public GameObject ReadyLabel { get { return mReadyLabel; } }
	GameObject[]			mReadyObjs		= null;

	GameObject				mSoundOff		= null;
	GameObject				mMusicOff		= null;

	NewAnimator				mItemBtnAnimator;

	UISprite				mItemBtnRainbow;

	int						mAddedSkillPoint = 0;
	public int AddedSkillPoint { get { return mAddedSkillPoint; } }

	bool					mIsUseItemPopup = false;
	public bool IsUseItemPopup
	{
		get{ return mIsUseItemPopup; }
	}

	/// <summary>
	/// Starts true, and Set sets it true again with a score of 0, so the first Update after Set
	/// redraws the score labels and bar from zero.
	/// </summary>
	bool					mIsChangeScore = true;
	int						mChangeScore = 0;
	int						mMaxTurn;

	/// <summary>
	/// Three thresholds from SetStarScores; entry 2, the third-star score, is the full scale for
	/// both star placement and the progress bar.
	/// </summary>
	List< int >				mStarScores	= new List< int >();

	void Awake()
	{
		Self = this;

		//--------------------------------------
		// SCORE
		mScoreAnchorAnimator = NewAnimator.Get( transform.FindChild( "top_score_anchor" ).gameObject );
		// Every lookup here depends on the prefab's child paths; if a child is missing, FindChild
		// returns null and the following member access throws in Awake.
		mScoreProgress = transform.FindChild( "top_score_anchor/top_score_new" ).GetComponent< UISlider >();
		mStageLabels[0] = mScoreProgress.transform.FindChild( "stage/Label" ).GetComponent< UILabel >();
		mStageLabels[1] = mScoreProgress.transform.FindChild( "stage/Label/under" ).GetComponent< UILabel >();
		mScoreLabels[0] = mScoreProgress.transform.FindChild( "score" ).GetComponent< UILabel >();
		mScoreLabels[1] = mScoreProgress.transform.FindChild( "score/under" ).GetComponent< UILabel >();
		mScoreStarAnimators[0] = NewAnimator.Get( mScoreProgress.transform.FindChild( "ratingstar/star_1" ).gameObject );
		mScoreStarAnimators[1] = NewAnimator.Get( mScoreProgress.transform.FindChild( "ratingstar/star_2" ).gameObject );
		mScoreStarAnimators[2] = NewAnimator.Get( mScoreProgress.transform.FindChild( "ratingstar/star_3" ).gameObject );
		
		mSiegSpell = NewAnimator.Get( transform.FindChild( "obj_siegspell" ).gameObject );
		mSiegPack = new GameObject[ 3 ];
		mSiegPack[ 0 ] = mSiegSpell.transform.FindChild( "body/pack/p3" ).gameObject;
		mSiegPack[ 1 ] = mSiegSpell.transform.FindChild( "body/pack/p2" ).gameObject;
		mSiegPack[ 2 ] = mSiegSpell.transform.FindChild( "body/pack/p1" ).gameObject;
		mSiegSpell.gameObject.SetActive( false );
		
		//--------------------------------------
		// LIMIT
		mLimitAnchorAnimator = NewAnimator.Get( transform.FindChild( "top_limit_anchor" ).gameObject );
		mLimitAnimator = NewAnimator.Get( transform.FindChild( "top_limit_anchor/top_limit" ).gameObject );
		mLimitCountLabels[0] = mLimitAnimator.transform.FindChild( "count" ).GetComponent< UILabel >();
		mLimitCountLabels[1] = mLimitAnimator.transform.FindChild( "count/under" ).GetComponent< UILabel >();
		mLimitIcons[0] = mLimitAnimator.transform.FindChild( "ico/ico_time" ).GetComponent< UISprite >();
		mLimitIcons[1] = mLimitAnimator.transform.FindChild( "ico/ico_move" ).GetComponent< UISprite >();

		// The limit anchor's panel, exposed through LimitPanel.
		mLimitPanel = mLimitAnchorAnimator.GetComponent< UIPanel >();

		mTopLimitAnimator = NewAnimator.Get( mLimitAnchorAnimator.transform.FindChild( "top_limit" ).gameObject );
		mTopLimitCountLabels[0] = mTopLimitAnimator.transform.FindChild( "addcount" ).GetComponent< UILabel >();
		mTopLimitCountLabels[1] = mTopLimitCountLabels[0].transform.FindChild( "under" ).GetComponent< UILabel >();
		// The added-count label starts hidden; other code reaches it through TopLimitCountLabels.
		mTopLimitCountLabels[0].gameObject.SetActive( false );
		
		//--------------------------------------
		// Defence Line
		mDefanceLine = transform.FindChild( "obj_defenceline" ).gameObject;
		mDefanceLine.SetActive( false );
		
		//--------------------------------------
		// MENU
		mBtnItemAnimator = NewAnimator.Get( transform.FindChild( "btn_item" ).gameObject );
		mBtnGroupAnchorAnimator = NewAnimator.Get( transform.FindChild( "btn_group_anchor" ).gameObject );
		mBtnGroupAnimator = NewAnimator.Get( transform.FindChild( "btn_group_anchor/btn_group" ).gameObject );

		// UIButtonMessage calls the method named in functionName on target by name, so renaming
		// any OnBtnMsg handler breaks its button without a compile error.
		UIButtonMessage btn = transform.FindChild( "btn_group_anchor/btn_group/btn_setting" ).gameObject.GetComponent< UIButtonMessage >();
		btn.target = gameObject;
		btn.functionName = "OnBtnMsgBtnGroup";

		btn = transform.FindChild( "btn_group_anchor/btn_group/btn_quit" ).gameObject.GetComponent< UIButtonMessage >();
		btn.target = gameObject;
		btn.functionName = "OnBtnMsgPause";

		mSoundOff	= transform.FindChild( "btn_group_anchor/btn_group/setting_group/btn_sound/ico_off" ).gameObject;
		btn = transform.FindChild( "btn_group_anchor/btn_group/setting_group/btn_sound" ).gameObject.GetComponent< UIButtonMessage >();
		btn.target = gameObject;
		btn.functionName = "OnBtnMsgSound";

		mMusicOff	= transform.FindChild( "btn_group_anchor/btn_group/setting_group/btn_music/ico_off" ).gameObject;
		btn = transform.FindChild( "btn_group_anchor/btn_group/setting_group/btn_music" ).gameObject.GetComponent< UIButtonMessage >();
		btn.target = gameObject;
		btn.functionName = "OnBtnMsgMusic";

		btn = transform.FindChild( "btn_group_anchor/btn_group/setting_group/btn_howto" ).gameObject.GetComponent< UIButtonMessage >();
		btn.target = gameObject;
		btn.functionName = "OnBtnMsgHowTo";

		mItemBtn = transform.FindChild( "btn_item" ).GetComponent< UIToggle >();
		// The toggle calls OnBtnMsgItem by name whenever its value changes; OpenItemPopup and
		// CloseItemPopup change that value through Set rather than showing or hiding the popup
		// directly.
		mItemBtn.onChange.Add( new EventDelegate( this, "OnBtnMsgItem" ) );


		mItemBtnAnimator = NewAnimator.Get( mItemBtn.transform.FindChild( "portion" ).gameObject );
		mItemBtnRainbow = mItemBtnAnimator.transform.FindChild( "fill_rainbow" ).GetComponent< UISprite >();

		mAddedSkillPoint = 0;


		//--------------------------------------
		// READY
		mDimmReady = transform.FindChild( "obj_ready" ).gameObject;
		mReadyLabel = mDimmReady.transform.FindChild( "Label" ).gameObject;
		// Seven slots indexed by casting ReadyConditionType, so the array must be large enough for
		// every value cast here.
		mReadyObjs = new GameObject[ 7 ];
		mReadyObjs[ (int)ReadyConditionType.kCloud ] = mDimmReady.transform.FindChild( "obj/cloud" ).gameObject;
		mReadyObjs[ (int)ReadyConditionType.kCollectTile ] = mDimmReady.transform.FindChild( "obj/collect" ).gameObject;
		mReadyObjs[ (int)ReadyConditionType.kBattle ] = mDimmReady.transform.FindChild( "obj/battle" ).gameObject;
		mReadyObjs[ (int)ReadyConditionType.kDefence ] = mDimmReady.transform.FindChild( "obj/defence" ).gameObject;
		mReadyObjs[ (int)ReadyConditionType.kScore ] = mDimmReady.transform.FindChild( "obj/score" ).gameObject;
		mReadyObjs[ (int)ReadyConditionType.kPost ] = mDimmReady.transform.FindChild( "obj/signpost" ).gameObject;
		mReadyObjs[ (int)ReadyConditionType.kHuman ] = mDimmReady.transform.FindChild( "obj/prisoner" ).gameObject;
		
		//--------------------------------------
		// Item
		mItemRoot = transform.FindChild( "popup_item1" ).gameObject;
		mItemPopupAnimator = NewAnimator.Get( mItemRoot );

		// Six colour items plus the all-colour item at index 6; the amount and cost arrays hold
		// two labels per item, so their size is 14.
		mItems = new GameObject[ 7 ];
		mItemBtns = new UIButtonMessage[ 7 ];
		mItemAmountLabels = new UILabel[ 14 ];
		mItemCostLabels = new UILabel[ 14 ];

		mItemUseCount = new int[ 6 ];
		
		// This order fixes each item's index, which OnBtnMsgItem maps to hero type 1+i and
		// OnBtnMsgUseItem matches against the clicked object's name.
		string[] powerNames = new string[]{ "red","orange","yellow","green","blue","purple","all" };
		for( int i = 0; i < mItems.Length; ++i )
		{
			mItems[ i ] = mItemRoot.transform.FindChild( powerNames[i] ).gameObject;
			
			mItemBtns[ i ] = mItems[ i ].GetComponent< UIButtonMessage >();
			{
				UIButtonMessage btnMsg = mItemBtns[i];
				// All seven buttons send to the same handler, which receives the clicked object
				// and identifies the item by its name.
				btnMsg.enabled = true;
				btnMsg.target = gameObject;
				btnMsg.functionName = "OnBtnMsgUseItem";
			}
			
			mItemAmountLabels[ i *2 ] = mItems[ i].transform.FindChild( "label_value" ).GetComponent< UILabel >();
			mItemAmountLabels[ i *2 +1 ] = mItems[ i].transform.FindChild( "label_value/under" ).GetComponent< UILabel >();
			
			mItemCostLabels [ i *2 ] = mItems[ i].transform.FindChild( "label_cost" ).GetComponent< UILabel >();
			mItemCostLabels [ i *2 +1 ] = mItems[ i].transform.FindChild( "label_cost/under" ).GetComponent< UILabel >();
		}
		mItemRoot.SetActive( false );
	}

	public void OnBtnMsgPause()
	{
		// Taps during a scene fade are ignored.
		if( SceneFadeInOut.Self.mState != SceneFadeInOut.State.None )
			return;

		// The pause popup opens only in the match-three scene, in the READY state, before clear or
		// failure, with items enabled by the tutorial, and never during the first-item-open
		// tutorial step.
		if( GameManager.Scene == GameManager.eScene.kMatch3 && 
		   NewMatch3Stage.Self.Match3State == NewMatch3Global.MATCH3_STATE.READY &&
		   NewMatch3Stage.Self.IsClearStage == false 
		   && NewMatch3Stage.Self.IsFailedStage == false
		   && NewTutorialManager.Self.IsItemEnabled() == true )
		{
			if( NewTutorialManager.Self.IsCustom( NewTutorialManager.FlickCustomType.kFirstItemOpen ) == false )
			{
				SoundManager.Inst.Play( eSndEfm.kOnBtnClick );

				UiManager.Inst.popup_.Open( Popup.ePopup.kPauseGame );
			}
		}
	}

	/// <summary>
	/// Local copies of the sound settings. OnBtnMsgBtnGroup reloads them from NewUserData each time
	/// the group opens, so their initial true values are only a default.
	/// </summary>
	bool bgm_ = true;
	bool sound_ = true;
	void OnBtnMsgSound()
	{
		SoundManager.Inst.Play( eSndEfm.kOnBtnClick );

		// Flips the local flag, saves it to user data, applies it to the sound manager and shows
		// the off icon when the sound is disabled.
		sound_ = sound_ ? false : true;
		NewUserData.EfmOn = sound_;
		SoundManager.Inst.EnableEfm( sound_ );
		mSoundOff.SetActive( !sound_ );

	}

	void OnBtnMsgMusic()
	{
		SoundManager.Inst.Play( eSndEfm.kOnBtnClick );
	
		bgm_ = bgm_ ? false : true;
		NewUserData.BgmOn = bgm_;
		SoundManager.Inst.EnableBgm( bgm_ );
		mMusicOff.SetActive( !bgm_ );
	}

	public void OnBtnMsgHowTo()
	{
		// The settings group is closed first, which also unpauses the stage, before the how-to
		// popup opens.
		if( DoOpenGameOption() == true )
			CloseGameOption();

		
		Popup.GamePopup.HowToPopup.Open( 0 );
	}

	void Start()
	{
		// Copies the first six per-colour rows; the product table must return at least six of them
		// in red-to-purple order, or the copy loop throws. The all-colour rows are kept whole for
		// OnBtnMsgItem.
		mItemDatas = new ModelProduct_Data.Data[ 6 ];
		mItemAllDatas = Model.GameData.TableData.GetProducts( Global.eProductType.kPotionAll );
		ModelProduct_Data.Data[] powerDatas = Model.GameData.TableData.GetProducts( Global.eProductType.kPotionByColor );
		
		string[] powerNames = new string[]{ "red","orange","yellow","green","blue","purple" };
		for( int i = 0; i < mItemDatas.Length; ++i )
		{
			mItemDatas[ i ] = powerDatas[ i ];
		}
	}

	/// <summary>
	/// Walks goal_tile_ in enumeration order and gives children tile1, tile2 and so on the sprite
	/// for each key's tile type; for example, keys kNormal_1 then kNormal_5 set tile1 to red and
	/// tile2 to blue. Keys outside the six normal types leave the sprite unchanged, while the index
	/// still advances.
	/// </summary>
	void SetCollectTiles( Model.StageModel data, GameObject go )
	{
		int index = 1;
		foreach( KeyValuePair< int, int > it in data.goal_tile_ )
		{
			UISprite target = go.transform.FindChild( "tile"+ index ).GetComponent< UISprite >();
			switch( it.Key )
			{
			   case (int)eTileType.kNormal_1 :	target.spriteName = "tile_red_0";
				   break;
			   case (int)eTileType.kNormal_2 :	target.spriteName = "tile_orange_0";
				   break;
			   case (int)eTileType.kNormal_3 :	target.spriteName = "tile_yellow_0";
				   break;
			   case (int)eTileType.kNormal_4 :	target.spriteName = "tile_green_0";
				   break;
			   case (int)eTileType.kNormal_5 :	target.spriteName = "tile_blue_0";
				   break;
			   case (int)eTileType.kNormal_6 :	target.spriteName = "tile_purple_0";
				   break;
			}

			++index;
		}
	}

	/// <summary>
	/// Resets the HUD for a new stage and must run before StartGame. It hides every anchor, sets
	/// the limit counter and stars, and shows the ready overlay with the object for the stage's
	/// goal type.
	/// </summary>
	public void Set( int stageIndex, Model.StageModel data )
	{
		mIsUseItemPopup = false;
		mIsChangeScore = true;
		mChangeScore = 0;

		// SetLimitCount reads this to decide on the alert, so it has to be set before the call
		// below.
		mMaxTurn = data.limit_point_;

		mItemRoot.SetActive( false );
		//--------------------------------------
		SetStarScores( stageIndex );
		mScoreProgress.value = 0.0f;

		string text = stageIndex.ToString();
		mStageLabels[0].text = text;
		mStageLabels[1].text = text;

		text = "0";
		mScoreLabels[0].text = text;
		mScoreLabels[1].text = text;

		float oneStar = (float)mStarScores[2];
		for( int i = 0; i < 3; ++i )
		{
			// Each star's x position is its threshold as a fraction of the third-star score,
			// scaled by 0.9055118 and by 254. With thresholds 1000, 2000 and 4000, star 1 lands at
			// 0.25 × 0.9055118 × 254 ≈ 57.5 and star 3 at about 230.
			float socreUV = (float)(mStarScores[i]) / (float)(mStarScores[2]);
			socreUV = socreUV * 0.9055118f;
			float scorePosX = 254 * socreUV;


			mScoreStarAnimators[i].Play( "scorebar_star_off_idle" );
			mScoreStarAnimators[i].transform.localPosition = new Vector3( scorePosX, -25, 0 );
			mOnScoreStars[i] = false;
		}
		
		for( int i = 0; i < mItemUseCount.Length; ++i )
		{
			mItemUseCount[i] = 0;
		}

		//--------------------------------------
		// Limit
		if( data.type_ == Model.eStageType.kTimeAttack )
		{
			mLimitIcons[ 0 ].gameObject.SetActive( true );
			mLimitIcons[ 1 ].gameObject.SetActive( false );
		}
		else
		{
			mLimitIcons[ 0 ].gameObject.SetActive( false );
			mLimitIcons[ 1 ].gameObject.SetActive( true );
		}

		mLimitAnchorAnimator.Play( "limit_anchor_idle" );
		SetLimitCount( data.limit_point_ );

		//--------------------------------------
		// Defence Line
		mDefanceLine.SetActive( (data.goal_type_ == Model.eStageGoalType.kDefence) );
		//--------------------------------------
		mSiegSpell.gameObject.SetActive( false );
		
		//--------------------------------------
		// Animator
		mScoreAnchorAnimator.gameObject.SetActive( false );
		mLimitAnchorAnimator.gameObject.SetActive( false );
		mBtnGroupAnchorAnimator.gameObject.SetActive( false );
		mBtnItemAnimator.gameObject.SetActive( false );


		mBtnGroupAnchorAnimator.Play( "btngroup_anchor_outidle" );
		mItemBtnAnimator.Play( "portion_idle" );
		mAddedSkillPoint = 0;
		mItemBtn.Set( false );
		
		//--------------------------------------
		// READY
		mDimmReady.SetActive( true );
		mReadyObjs[ (int)ReadyConditionType.kCloud ].SetActive( false );
		mReadyObjs[ (int)ReadyConditionType.kCollectTile ].SetActive( false );
		mReadyObjs[ (int)ReadyConditionType.kBattle ].SetActive( false );
		mReadyObjs[ (int)ReadyConditionType.kDefence ].SetActive( false );
		mReadyObjs[ (int)ReadyConditionType.kScore ].SetActive( false );
		mReadyObjs[ (int)ReadyConditionType.kPost ].SetActive( false );
		mReadyObjs[ (int)ReadyConditionType.kHuman ].SetActive( false );
		// Marking the group as closed makes DoOpenGameOption report false and lets CloseGameOption
		// skip replaying the close animation.
		mBtnGroupAnimator.LastAnimationName = "btngroup_close";


		//--------------------------------------
		// Battle
		if( data.goal_type_ == Model.eStageGoalType.kBattle )
		{
			mReadyObjs[ (int)ReadyConditionType.kBattle ].SetActive( true );
			SpriteRenderer battleCharacterSprite = mReadyObjs[ (int)ReadyConditionType.kBattle ].transform.FindChild( "cha" ).GetComponent< SpriteRenderer >();
			
			string monsterName = string.Empty;
			int maxHP = 0;
			for( int i = 0; i < data.info_monster.Count; ++i )
			{
				if( maxHP < data.info_monster[ i ].hp_for_curse_ )
				{
					maxHP = data.info_monster[ i ].hp_for_curse_;
					monsterName = data.info_monster[ i ].name_;
				}
			}
			// Looks for a sprite named with a "_0" suffix among all sprites loaded from the atlas
			// path; with no match, the character sprite is left as it was.
			string spriteName = NewMatch3Global.GetSpriteName( monsterName );
			
			string spriteName0 = spriteName +"_0";
			Sprite[] sprites = Resources.LoadAll< Sprite >( NewMatch3Global.GetAtlasName( monsterName ) );
			for( int i = 0; i < sprites.Length; ++i )
			{
				if( sprites[ i ].name == spriteName0 )
				{
					battleCharacterSprite.sprite = sprites[ i ];
					break;
				}
			}
		}
		//--------------------------------------
		// Boss Battle
		else if( data.goal_type_ == Model.eStageGoalType.kBossBattle )
		{
			mReadyObjs[ (int)ReadyConditionType.kBattle ].SetActive( true );
			SpriteRenderer battleCharacterSprite = mReadyObjs[ (int)ReadyConditionType.kBattle ].transform.FindChild( "cha" ).GetComponent< SpriteRenderer >();
			
			string spriteName = NewMatch3Global.GetSpriteName( data.info_boss_.name_ );
			
			string spriteName0 = spriteName +"_0";
			Sprite[] sprites = Resources.LoadAll< Sprite >( NewMatch3Global.GetAtlasName( data.info_boss_.name_ ) );
			for( int i = 0; i < sprites.Length; ++i )
			{
				if( sprites[ i ].name == spriteName0 )
				{
					battleCharacterSprite.sprite = sprites[ i ];
					break;
				}
			}
		}
		//--------------------------------------
		// Collect Tile
		else if( data.goal_type_ == Model.eStageGoalType.kCollectTile )
		{
			mReadyObjs[ (int)ReadyConditionType.kCollectTile ].SetActive( true );
			GameObject[] collectObjs = new GameObject[ 3 ];
			collectObjs[0] = mReadyObjs[ (int)ReadyConditionType.kCollectTile ].transform.FindChild( "one" ).gameObject;
			collectObjs[1] = mReadyObjs[ (int)ReadyConditionType.kCollectTile ].transform.FindChild( "two" ).gameObject;
			collectObjs[2] = mReadyObjs[ (int)ReadyConditionType.kCollectTile ].transform.FindChild( "three" ).gameObject;

			collectObjs[0].SetActive( false );
			collectObjs[1].SetActive( false );
			collectObjs[2].SetActive( false );

			if( data.goal_tile_.Count == 3 )
			{
				collectObjs[2].SetActive( true );
				SetCollectTiles( data, collectObjs[2] );
			}
			else if( data.goal_tile_.Count == 2 )
			{
				collectObjs[1].SetActive( true );
				SetCollectTiles( data, collectObjs[1] );
			}
			else if( data.goal_tile_.Count == 1 )
			{
				collectObjs[0].SetActive( true );
				SetCollectTiles( data, collectObjs[0] );
			}
		}
		//--------------------------------------
		// Defence
		else if( data.goal_type_ == Model.eStageGoalType.kDefence )
		{
			mReadyObjs[ (int)ReadyConditionType.kDefence ].SetActive( true );
		}
		//--------------------------------------
		// Remove Cloud
		else if( data.goal_type_ == Model.eStageGoalType.kRemoveCloud )
		{
			mReadyObjs[ (int)ReadyConditionType.kCloud ].SetActive( true );
		}
		else if( data.goal_type_ == Model.eStageGoalType.kRescue )
		{
			mReadyObjs[ (int)ReadyConditionType.kHuman ].SetActive( true );
		}
		else if( data.goal_type_ == Model.eStageGoalType.kShapeMatch )
		{
			mReadyObjs[ (int)ReadyConditionType.kPost ].SetActive( true );
		}
		else if( data.goal_type_ == Model.eStageGoalType.kTree )
		{
			mReadyObjs[ (int)ReadyConditionType.kScore ].SetActive( true );
		}
	}


	/// <summary>
	/// Reveals the HUD and hides the ready overlay. The item button appears only from stage index
	/// 25 onward, and plays btnitem_norm once its entry animation ends.
	/// </summary>
	public void StartGame()
	{
		mScoreAnchorAnimator.gameObject.SetActive( true );
		mLimitAnchorAnimator.gameObject.SetActive( true );
		mBtnGroupAnchorAnimator.gameObject.SetActive( true );

		if( NewMatch3Manager.Self.StageIndex < 25 )
		{
			mBtnItemAnimator.gameObject.SetActive( false );
		}
		else
		{
			mBtnItemAnimator.gameObject.SetActive( true );
			mBtnItemAnimator.Play( "btnitem_in" );
			mBtnItemAnimator.SetEndCallback( () => { mBtnItemAnimator.Play( "btnitem_norm" ); });
		}
	
		mScoreAnchorAnimator.Play( "score_anchor_in" );
		mLimitAnchorAnimator.Play( "limit_anchor_in" );
		mBtnGroupAnchorAnimator.Play( "btngroup_anchor_in" );

		mDimmReady.SetActive( false );
	}

	/// <summary>
	/// The score anchor always moves; the limit anchor moves only when rainbow is true, and UpUI
	/// mirrors this.
	/// </summary>
	public void DownUI( bool rainbow=false )
	{
		mScoreAnchorAnimator.Play( "score_anchor_down" );
		if( rainbow == true )
			mLimitAnchorAnimator.Play( "limit_anchor_down" );
	}

	public void UpUI( bool rainbow=false )
	{
		mScoreAnchorAnimator.Play( "score_anchor_up" );
		if( rainbow == true )
			mLimitAnchorAnimator.Play( "limit_anchor_up" );
	}
	
	/// <summary>
	/// Writes the count to both labels, then starts the alert when five or fewer remain, no turns
	/// have been bought, the stage began with more than five and it is not yet cleared. With a
	/// maximum of 20, a count of 5 alerts, and a later count of 6 returns to idle only if the alert
	/// was the last animation played. Stages starting with five or fewer never alert.
	/// </summary>
	public void SetLimitCount( int count )
	{
		string text = count.ToString();
		mLimitCountLabels[0].text = text;
		mLimitCountLabels[1].text = text;

		if( count <= 5 && NewMatch3Stage.Self.PlayLogger.TurnBuyCount == 0
		    && mMaxTurn > 5
		    && NewMatch3Stage.Self.IsClearStage == false )
		{
			mLimitAnimator.Play( "top_limit_alert" );
		}
		else
		{
			if( mLimitAnimator.LastAnimationName == "top_limit_alert" )
				mLimitAnimator.Play( "top_limit_idle" );
		}
	}

	/// <summary>
	/// Looks up the stage guide row through the star-score key table. If no row is found, the list
	/// stays empty, and Set and Update, which index entry 2, need that row to exist.
	/// </summary>
	public void SetStarScores( int stageIndex )
	{
		mStarScores.Clear();
		
		int starScoreTabel = (int)Model.GameData.TableKey.GetStarScore( (short)stageIndex );
		ModelStageGuide_Data.Data stageGuideData = NewDataManager.StageGuideData.Get( starScoreTabel );
		if( stageGuideData != null )
		{
			mStarScores.Add( stageGuideData.star_1_score_ );
			mStarScores.Add( stageGuideData.star_2_score_ );
			mStarScores.Add( stageGuideData.star_3_score_ );
		}
	}

	/// <summary>
	/// Only records the value; Update draws it on the next frame, so several calls within one frame
	/// show only the last score.
	/// </summary>
	public void SetScore( int score )
	{
		mIsChangeScore = true;
		mChangeScore = score;
	}


	/// <summary>
	/// Accumulates the points exposed through AddedSkillPoint and plays the gain animation;
	/// ClearSkillPoint resets the total to zero.
	/// </summary>
	public void AddSkillPoint( int point )
	{
		mAddedSkillPoint += point;
		mItemBtnAnimator.Play( "portion_get" );
	}

	public void ClearSkillPoint()
	{
		mAddedSkillPoint = 0;
		mItemBtnAnimator.Play( "portion_pop" );
	}

	/// <summary>
	/// Toggles the settings group, but only while the stage is READY, not cleared or failed, and
	/// the tutorial allows it. When opening, it refreshes the sound icons from saved user data.
	/// </summary>
	public void OnBtnMsgBtnGroup() {
		if ( NewMatch3Stage.Self.Match3State != NewMatch3Global.MATCH3_STATE.READY ||
		   NewMatch3Stage.Self.IsClearStage == true ||
		   NewMatch3Stage.Self.IsFailedStage == true ||
		   NewTutorialManager.Self.IsItemEnabled () == false ||
		   NewTutorialManager.Self.IsCustom (NewTutorialManager.FlickCustomType.kFirstItemOpen) == true) {
			return;
		}

		SoundManager.Inst.Play (eSndEfm.kOnBtnClick);

		if (DoOpenGameOption () == true) {
			CloseGameOption ();
		} else {
			mBtnGroupAnimator.Play ("btngroup_open");
			bgm_ = NewUserData.BgmOn;
			sound_ =  NewUserData.EfmOn;
			mSoundOff.SetActive( !sound_ );
			mMusicOff.SetActive( !bgm_ );
		}
		// Pause follows the group's last animation, so the stage is paused exactly while the group
		// is shown as open.
		NewMatch3Stage.Self.Pause = (mBtnGroupAnimator.LastAnimationName == "btngroup_open");
	}
	
	/// <summary>
	/// Open state is read from the last animation name, never from a separate flag.
	/// </summary>
	public bool DoOpenGameOption()
	{
		return (mBtnGroupAnimator.LastAnimationName == "btngroup_open");
	}

	/// <summary>
	/// Unpauses even when the group was already closed.
	/// </summary>
	public void CloseGameOption()
	{
		if( mBtnGroupAnimator.LastAnimationName != "btngroup_close" )
			mBtnGroupAnimator.Play( "btngroup_close" );

		NewMatch3Stage.Self.Pause = false;
	}

	void Update()
	{
		if( mIsChangeScore == true )
		{
			mIsChangeScore = false;
			string text = string.Format( "{0:N0}", mChangeScore );
			mScoreLabels[0].text = text;
			mScoreLabels[1].text = text;

			// The bar uses the same scale as the star positions: a score of 2000 against a
			// third-star score of 4000 gives 0.5 × 0.9055118 ≈ 0.453.
			float socreUV = (float)mChangeScore / (float)mStarScores[2];
			socreUV = socreUV * 0.9055118f;
			mScoreProgress.value = socreUV;

			for( int i = 0; i < 3; ++i )
			{
				// Stars only turn on. A star stays lit until Set resets it, even if a lower score
				// arrives later.
				if( mStarScores[i] <= mChangeScore )
				{
					if( mOnScoreStars[i] == false )
					{
						mOnScoreStars[i] = true;
						mScoreStarAnimators[i].Play( "scorebar_star_on_appear" );
					}
				}
			}

			mChangeScore = 0;
		}

		////////////////////////////////////////
		// Item
		if( NewMatch3Stage.Self.Pause == true )
		{
			if( mItemBtn.enabled == true )
				mItemBtn.enabled = false;
		}
		else
		{
			if( mItemBtn.enabled == false )
				mItemBtn.enabled = true;
		}
	}

	/// <summary>
	/// Leaves buy mode and hides the crystal display. If the popup is open, it plays the disappear
	/// animation and deactivates the root at its end, then unchecks the toggle if it is still set.
	/// </summary>
	public void CloseItemPopup()
	{
		Debug.Log( "CloseItemPopup" );

		SoundManager.Inst.Play( eSndEfm.kOnBtnClick );
		
		NewHeroes.Self.SetBuyMode( false );
		UiManager.Inst.hud_.DisappearCrystal();
		
		if( mIsUseItemPopup == true )
		{
			mIsUseItemPopup = false;
			
			mItemPopupAnimator.Play( "popup_item1_disappear" );

			// 演出
			mItemPopupAnimator.SetEndCallback( () => 
			                                  {
				mItemRoot.SetActive( false ); }
			);
		}

		if( mItemBtn.value == true )
		{
			mItemBtn.Set( false );
		}
	}
	
	/// <summary>
	/// Does not build the popup itself: it flips the toggle, whose change event runs OnBtnMsgItem.
	/// This only happens from stage index 25, in the READY state, before clear or failure and while
	/// logged in.
	/// </summary>
	public void OpenItemPopup()
	{
		if( NewMatch3Manager.Self.StageIndex < 25 )
			return;

		if( NewMatch3Stage.Self.Match3State != NewMatch3Global.MATCH3_STATE.READY ||
		   NewMatch3Stage.Self.IsClearStage == true ||
		   NewMatch3Stage.Self.IsFailedStage == true )
		{
			return;
		}
		if( NewNetManager.Self.IsLogin == false )
			return;
		
		if( mItemBtn.value == true )
		{
			mItemBtn.Set( false );
		}
		else
		{
			mItemBtn.Set( true );
		}
	}
	
	/// <summary>
	/// Runs whenever the toggle changes. When blocked by scene, fade, tutorial or pause, it
	/// unchecks the toggle. If the popup is open, it closes it, except during the first-item-open
	/// tutorial, where it forces the toggle back on. If the popup is closed and the toggle is off,
	/// it only runs the close cleanup. Otherwise it fills and shows the popup.
	/// </summary>
	public void OnBtnMsgItem()
	{
		if( GameManager.Scene != GameManager.eScene.kMatch3 ||
		   SceneFadeInOut.Self.mState != SceneFadeInOut.State.None ||
		   NewTutorialManager.Self.IsItemEnabled() == false ||
		   NewTutorialManager.Self.IsCustom( NewTutorialManager.FlickCustomType.kFirstItemUse ) == true ||
		   NewMatch3Stage.Self.Pause == true )
		{
			if( mItemBtn.value == true )
			{
				mItemBtn.Set( false );
			}
			return;
		}

		if( mIsUseItemPopup == true )
		{
			if( NewTutorialManager.Self.IsCustom( NewTutorialManager.FlickCustomType.kFirstItemOpen ) == true )
			{
				mItemBtn.Set( true );
				return;
			}

			CloseItemPopup();
			return;
		}
		else
		{
			if( mItemBtn.value == false )
			{
				CloseItemPopup();
				return;
			}
		}
		
		if( NewMatch3Stage.Self.Match3State != NewMatch3Global.MATCH3_STATE.READY ||
		   NewMatch3Stage.Self.IsClearStage == true ||
		   NewMatch3Stage.Self.IsFailedStage == true )
		{
			if( mItemBtn.value == true )
			{
				mItemBtn.Set( false );
			}
			return;
		}
		
		StartCoroutine( UiManager.Inst.hud_.AppearCrystal() );
		
		mIsUseItemPopup = true;
		
		NewHeroes.Self.SetBuyMode( true );
		
		// In the first-item-open tutorial, only the orange item (1+i equal to kOrange) is shown,
		// so count stays 1 and the all-colour item is hidden. The item's position is passed to the
		// tutorial.
		int count = 0;
		if( NewTutorialManager.Self.IsCustom( NewTutorialManager.FlickCustomType.kFirstItemOpen ) == true )
		{
			count = 1;
			
			Vector3 itemPosition = Vector3.zero;
			for( int i = 0; i < 6; ++i )
			{
				if( 1+i == (int)Global.eHeroType.kOrange )
				{
					string value = "+" + mItemDatas[ i ].amount_.ToString();
					mItems[ i ].SetActive( true );
					mItemAmountLabels[ i *2 ].text = value;
					mItemAmountLabels[ i *2 +1 ].text = value;
					
					value = mItemDatas[ i ].crystal_price_.ToString();
					mItemCostLabels [ i *2 ].text = value;
					mItemCostLabels [ i *2 +1 ].text = value;
					
					itemPosition = mItems[ i ].transform.position;
				}
				else
				{
					mItems[ i ].SetActive( false );
				}
			}

			NewTutorialManager.Self.OpenItem( itemPosition );
		}
		else
		{
			if( NewNetManager.Self.IsLogin == false )
			{
				Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open( null, false );
				CloseItemPopup();
				return;
			}


			// Shows one item for each colour whose hero is in use; count is the number shown.
			for( int i = 0; i < 6; ++i )
			{
				if( NewHeroes.Self.IsUseHero( (Global.eHeroType)(1+i ) ) == true )
				{
					string value = "+" + mItemDatas[ i ].amount_.ToString();
					mItems[ i ].SetActive( true );
					mItemAmountLabels[ i *2 ].text = value;
					mItemAmountLabels[ i *2 +1 ].text = value;
					
					value = mItemDatas[ i ].crystal_price_.ToString();
					mItemCostLabels [ i *2 ].text = value;
					mItemCostLabels [ i *2 +1 ].text = value;

					count += 1;
				}
				else
				{
					mItems[ i ].SetActive( false );
				}
			}
		}

		// The all-colour row is picked by count-2: two heroes use row 0 and six use row 4. With
		// zero or one hero, no all-colour item is offered, and the table needs at least count-1
		// rows.
		if( count > 1 )
		{
			mItemAllData = mItemAllDatas[ count-2 ];
		}
		else
		{
			mItemAllData = null;
		}

		if( mItemAllData != null )
		{
			mItems[ 6 ].SetActive( true );
			string value = "+" + mItemAllData.amount_.ToString();
			mItemAmountLabels[ 12 ].text = value;
			mItemAmountLabels[ 13 ].text = value;
			
			value = mItemAllData.crystal_price_.ToString();
			mItemCostLabels [ 12 ].text = value;
			mItemCostLabels [ 13 ].text = value;
		}
		else
		{
			mItems[ 6 ].SetActive( false );
		}

		
		mItemRoot.SetActive( true );

		SoundManager.Inst.Play( eSndEfm.kOnBtnClick );

		mItemPopupAnimator.Play( "popup_item1_appear" );
		// Clearing the end callback keeps the deactivate step set by CloseItemPopup from running
		// after this appear animation.
		mItemPopupAnimator.SetEndCallback( null );

		// Re-enables the buttons that OnBtnMsgUseItem disabled, so each opening allows one
		// purchase tap.
		for( int i = 0; i < mItemBtns.Length; ++i )
		{
			mItemBtns[ i ].enabled = true;
		}
	}


	/// <summary>
	/// Ignores taps during a fade or pause, then disables every item button so a second tap cannot
	/// start another purchase before the popup is reopened.
	/// </summary>
	void OnBtnMsgUseItem( GameObject obj )
	{
		if( SceneFadeInOut.Self.mState != SceneFadeInOut.State.None )
			return;

		if( NewMatch3Stage.Self.Pause == true )
			return;

		for( int i = 0; i < mItemBtns.Length; ++i )
		{
			mItemBtns[ i ].enabled = false;
		}

		SoundManager.Inst.Play( eSndEfm.kOnBtnClick );

		// The tutorial purchase makes no network call: it gives the orange hero 10 skill points
		// and animates the crystal count down by 6.
		if( NewTutorialManager.Self.IsCustom( NewTutorialManager.FlickCustomType.kFirstItemOpen ) == true )
		{
			CloseItemPopup();

			NewHero hero = NewHeroes.Self.GetHero( Global.eHeroType.kOrange );
			hero.AddSkillPoint( 10, true, false );
			
			UiManager.Inst.hud_.AnimateCrystalValue( NewUserData.Crystal, -6 );

			NewTutorialManager.Self.UseItem();
		}
		else
		{
			string[] powerNames = new string[]{ "red","orange","yellow","green","blue","purple","all" };
			for( int i = 0; i < powerNames.Length; ++i )
			{
				if( obj.name == powerNames[ i ] )
				{
					if( i == 6 )
					{
						System.Action callback = () => {
							CloseItemPopup();
							ClearSkillPoint();
							
							// The all-colour purchase uses mItemAllData as chosen when the popup
							// was opened.
							NewMatch3Stage.Self.ItemBtnToHero( mItemAllData.amount_ );
							NewMatch3Stage.Self.UseItemSkills();
						};
						
						NewNetManager.Self.BuyItemForSkill( mItemAllData.id_, mItemAllData.crystal_price_, callback );
					}
					else
					{
						ModelProduct_Data.Data powerData = mItemDatas[ i ];

						System.Action callback = () => {
							CloseItemPopup();
							ClearSkillPoint();
							
							// The lambda reads the shared loop variable i when it runs; the break
							// below leaves i at the matched index, so the right hero and amount
							// are used.
							NewHero hero = NewHeroes.Self.GetHero( (Global.eHeroType)(1+i) );
							NewMatch3Stage.Self.ItemBtnToHero( hero, mItemDatas[ i ].amount_ );
							NewMatch3Stage.Self.UseItemSkills();
						};

						NewNetManager.Self.BuyItemForSkill( powerData.id_, powerData.crystal_price_, callback );
					}

					break;
				}
			}
		}
	}
	
}
