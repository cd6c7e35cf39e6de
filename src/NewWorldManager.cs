/*
 * Builds and drives the world map of episodes and stages through one lazily created shared
 * instance. Create loads the map prefab and the stage digit sprites, CreateMyProfile then places
 * the player's marker, and Enable shows or hides the whole map. Episodes register through
 * AddEpisode and are looked up by their episode number. Clearing a stage runs as a coroutine on
 * GameManager that waits, updates the episode, and moves the marker to the next stage or the next
 * episode's gate. Static helpers convert between episode/stage pairs and a single world stage
 * number of 25 stages per episode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
public class NewWorldManager
{
	/// <summary>
	/// Friends beyond this episode are not shown, and a next episode numbered above it only shows
	/// an arrow after a clear.
	/// </summary>
	public const int MaxEpisode = 10;
	/// <summary>
	/// Stages per episode; every world-stage conversion below divides or multiplies by this.
	/// </summary>
	public const int MaxStageForEpisode = 25;

	static private NewWorldManager mSelf;
	public GameObject mWorldMap;

	private GameObject mUIRoot;
	private NewAnimator mEpisodeTitle;

	GameObject mEpisodeTitleLabel;

	private List<NewEpisode> mEpisodes = new List<NewEpisode>();
	private NewProfile mMyProfile;
	private int mCurrentEpisodeIndex = 0;

	private List<int> mFriendProfiles = new List<int>();
	private List<NewStageIcon> mStageIcons = new List<NewStageIcon>();

	private GameObject mBtnRainbowSend;

	/// <summary>
	/// Set from outside before StageClear; only when true does a clear record the next stage and
	/// move the marker onward.
	/// </summary>
	private bool mIsClearNewStage;
	public bool IsClearNewStage
	{
		get { return mIsClearNewStage; }
		set { mIsClearNewStage = value; }
	}

	/// <summary>
	/// Filled by Create, indexed by digit 0 to 9.
	/// </summary>
	private Sprite[] mStageNumberSprites;

	public GameObject BtnRainbowSend
	{
		get
		{
			// Built on first access and parented under the world map, so mWorldMap must already
			// exist.
			if ( mBtnRainbowSend == null )
			{
				mBtnRainbowSend = GameObject.Instantiate( Resources.Load( "UI/prefab_UI/btn_rainbowsend" ) ) as GameObject;
				mBtnRainbowSend.transform.parent = mWorldMap.transform;
				mBtnRainbowSend.transform.localScale = new Vector3( 0.5f, 0.5f, 1.0f );
			}
			return mBtnRainbowSend;
		}
	}

	public NewProfile MyProfile
	{
		get { return mMyProfile; }
	}

	public int CurrentEpisodeIndex
	{
		get { return mCurrentEpisodeIndex; }
		set { mCurrentEpisodeIndex = value; }
	}

	static public NewWorldManager Self
	{
		get
		{
			if ( mSelf == null )
			{
				// Created on first access with no arguments; Create must still run before anything
				// that touches the map or the UI root.
				mSelf = new NewWorldManager();
			}
			return mSelf;
		}
	}

	public int EpisodeCount
	{
		get { return mEpisodes.Count; }
	}

	public void AddEpisode( NewEpisode ep )
	{
		mEpisodes.Add( ep );
	}

	/// <summary>
	/// Matches on EpisodeNo, not on list position, so lookups work whatever order episodes were
	/// added in; returns null when no episode has that number.
	/// </summary>
	public NewEpisode GetEpisode( int index )
	{
		for ( int i = 0; i < mEpisodes.Count; i++ )
		{
			if ( mEpisodes[i].EpisodeNo == index )
			{
				return mEpisodes[i];
			}
		}
		return null;
	}

	public void Create()
	{
		mUIRoot = GameObject.Find( "UI_Root/cam" );
		// Runs only once per map; after Destroy sets mWorldMap to null, the next Create builds it
		// again, while mUIRoot is looked up again on every call.
		if ( mWorldMap == null )
		{
			mStageNumberSprites = new Sprite[MaxEpisode];
			Sprite[] sprites = Resources.LoadAll<Sprite>("UI/atlas/UI_sub");
			for (int i = 0; i < MaxEpisode; i++)
			{
				// Sprite names "stage-digit_0" to "stage-digit_9" go to the index of their digit;
				// a name with no matching sprite leaves that slot null.
				string n = "stage-digit_" + i;
				for (int j = 0; j < sprites.Length; j++)
				{
					if (sprites[j].name == n)
					{
						mStageNumberSprites[i] = sprites[j];
						break;
					}
				}
			}
			mWorldMap = GameObject.Instantiate( Resources.Load( "_worldMap/WorldMap" ) ) as GameObject;
			mWorldMap.transform.parent = mUIRoot.transform;
			// The map is scaled by 1.4, the same factor used when the camera follows the marker
			// and when NewWorldScroller totals the scroll height.
			mWorldMap.transform.localScale = new Vector3( 1.4f, 1.4f, 1.0f );
			mWorldMap.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

			if ( NewUserData.IsPlayedIntro )
			{
				Puzzle.SoundManager.Inst.PlayBgm( Puzzle.eSndBgm.kWorldMap );
			}
		}
	}

	public Sprite GetStageNumberSprite(int num)
	{
		// Valid only for 0 to 9 after Create; any other number throws.
		return mStageNumberSprites[num];
	}

	/// <summary>
	/// Clears episodes, marker and profiles along with the map, so Create and CreateMyProfile both
	/// have to run again afterward.
	/// </summary>
	public void Destroy()
	{
		mEpisodes.Clear();
		mMyProfile = null;
		mCurrentEpisodeIndex = 0;
		NewProfile.Clear();
		
		GameObject.Destroy( mWorldMap );
		mWorldMap = null;
	}

	private void LoadEpisodeKey()
	{
		int lastEpisodeIndex = NewUserData.GetLastEpisodeIndex();
		if ( lastEpisodeIndex < Self.EpisodeCount )
		{
			// 에피소드키를 요청한다.
			NewNetManager.Self.LoadEpisodeKey( ( short )( lastEpisodeIndex + 1 ), 0 );
		}
	}

	public void CreateMyProfile()
	{
		// Needs Create to have run first, since it uses both the UI root camera and the map.
		mUIRoot.camera.orthographicSize = 1.0f;
		mWorldMap.SetActive( true );

		GameObject profileGo = new GameObject( "My Profile" );
		mMyProfile = profileGo.AddComponent<NewProfile>();
		mMyProfile.SetOwner( true );

		SetMyProfilePosition();

		// Resets the background's highest fade point so it starts over for the new marker.
		WorldBGRenderer.Self.Reset();
	}

	private void SetMyProfilePosition()
	{
		if ( mMyProfile == null )
		{
			return;
		}

		// The placement waits a frame inside the coroutine, giving episodes time to set up their
		// stage positions.
		GameManager.Inst.StartCoroutine( SetMyProfilePositionImpl() );


	}

	private IEnumerator SetMyProfilePositionImpl()
	{
		yield return null;

		NewEpisode ep = GetEpisode( NewUserData.GetLastEpisodeIndex() );
		if ( ep != null )
		{
			mMyProfile.transform.parent = mWorldMap.transform;
			mMyProfile.transform.localScale = Vector3.one;

			// Both values come from the last world stage, e.g. world stage 27 gives episode 2,
			// stage 2.
			int stageIndex = GetStageNoForWorldStageNo( NewUserData.GetLastWorldStageIndex() );
			int epIndex = GetEpisodeNoForWorldStageNo( NewUserData.GetLastWorldStageIndex() );
			
			Debug.Log( NewUserData.GetLastWorldStageIndex() );
			Debug.Log( NewUserData.GetLastEpisodeIndex() );
			Debug.Log( stageIndex );
			Debug.Log( epIndex );
			
			// The last world stage lies in an episode past the last opened one, so the marker
			// waits at that next episode's gate.
			if ( epIndex > NewUserData.GetLastEpisodeIndex() )
			{
				NewEpisode nextEp = GetEpisode( NewUserData.GetLastEpisodeIndex() + 1 );
				if ( nextEp != null )
				{
					mMyProfile.transform.localPosition = nextEp.GetGatePosition() + NewProfile.GetStageMyOffset( epIndex, stageIndex );
				}
			}
			else
			{
				// In the final episode the marker sits on its gate instead of a stage.
				if ( epIndex == Self.EpisodeCount )
				{
					mMyProfile.transform.localPosition = ep.GetGatePosition();
				}
				else
				{
					mMyProfile.transform.localPosition = ep.GetStagePosition( stageIndex );
				}
				
				mMyProfile.transform.localPosition += NewProfile.GetStageMyOffset( epIndex, stageIndex );
			}

			mMyProfile.Reset();
			
			SetWorldEyePosition();
		}
	}

	public void SetWorldEyePosition()
	{
		GameManager.Inst.StartCoroutine( SetWorldEyePositionImpl() );
	}

	private IEnumerator SetWorldEyePositionImpl()
	{
		yield return null;

		// For world stages 1 and 2 the camera keeps its current position; otherwise it moves to
		// the marker scaled by the map's 1.4.
		if ( NewUserData.GetLastWorldStageIndex() <= 2 )
		{
		}
		else
		{
			NewWorldScroller.Self.Move( mMyProfile.transform.localPosition * 1.4f );
		}
	}

	public IEnumerator CraeteFriendProfile()
	{
		yield return null;

		mFriendProfiles.Clear();

		if ( FB.IsLoggedIn )
		{
			// Waits for the world map scene and one more frame before placing friend markers.
			while ( GameManager.Scene != GameManager.eScene.kWorldMap )
			{
				yield return null;
			}

			yield return null;

			if ( NewFriends.GameFriends != null && NewFriends.GameFriends.Count > 0 )
			{
				foreach ( KeyValuePair<int, NewFriends.Friend> data in NewFriends.GameFriends )
				{
					NewFriends.Friend friend = data.Value;

					// A friend gets a marker only if not already made, if fewer than 4 friends
					// share that stage, and if within MaxEpisode.
					if ( !NewFriends.IsMakedFriend( friend.GameId ) &&
						 NewProfile.GetStageFriendCount( friend.WorldStageNo ) < 4 &&
						 !mFriendProfiles.Contains( friend.GameId ) &&
						 friend.EpisodeNo <= MaxEpisode )
					{
						GameObject profileGo = new GameObject( friend.GameId + " Profile" );
						profileGo.transform.parent = mWorldMap.transform;
						profileGo.transform.localScale = Vector3.one;

						NewProfile friendProfile = profileGo.AddComponent<NewProfile>();
						friendProfile.SetOwner( false );
						friendProfile.SetSocialPlatformId( friend.FbId );
						friendProfile.SetGameId( friend.GameId );
						friendProfile.SetStep( friend.EpisodeNo, friend.WorldStageNo );

						// Recording the friend here makes later runs of this coroutine skip them.
						NewFriends.AddMakedFriend( friend.GameId );
					}
				}
			}
		}
	}

	private IEnumerator StageClearImpl( int epIndex, int stageIndex, int score, int starCount )
	{
		int lastEpIndex = NewUserData.GetLastEpisodeIndex();
		int lastStageIndex = NewUserData.GetLastStageIndex();

		// 리모트에서 로드해 오므로 카운트는 지워줌 ///
		if ( mIsClearNewStage )
		{
			--lastStageIndex;
		}

		if ( mIsClearNewStage )
		{
			mMyProfile.IsMyProfileMoving = true;
			SetWorldEyePosition();
		}
		
		// The marker's move and camera focus start first; the episode's stage update follows two
		// seconds later.
		yield return new WaitForSeconds( 2.0f );

		NewEpisode ep = GetEpisode( epIndex );
		if ( ep != null )
		{
			ep.StageClear( stageIndex, score, starCount );
		}

		if ( mIsClearNewStage )
		{
			// Achievement
			SocialPlatforms.ReportStage( epIndex, stageIndex );

			// Stage 25 is the last stage of an episode, so no stage 26 is added and the else
			// branch below moves to the next episode instead.
			if ( stageIndex < MaxStageForEpisode )
			{
				NewUserData.AddStage( epIndex, stageIndex + 1 );
			}

			if ( stageIndex < MaxStageForEpisode )
			{
				// 다음 스테이지로 이동한다.
				Transform stageTransform = ep.GetStageTransform( stageIndex + 1 );
				// The next stage's position is passed through its own and the episode's matrices,
				// then shifted by the episode's position into map space, plus the marker offset.
				Vector3 nextStagePos = stageTransform.localToWorldMatrix * stageTransform.localPosition;
				nextStagePos = ep.transform.worldToLocalMatrix * nextStagePos;
				nextStagePos += ep.transform.localPosition + NewProfile.GetStageMyOffset( epIndex, stageIndex );

				// Builds a world stage number, e.g. last episode 2 and cleared stage 4 give 25 + 5
				// = 30.
				mMyProfile.NextStage = ( ( lastEpIndex - 1 ) * NewWorldManager.MaxStageForEpisode ) + ( stageIndex + 1 );
				mMyProfile.Move( nextStagePos );
			}
			else
			{
				// 다음 에피소드의 시작 관문으로 이동한다.
				NewUserData.Stage stage = NewUserData.GetStage( epIndex, stageIndex );

				NewEpisode nextEp = GetEpisode( NewUserData.GetLastEpisodeIndex() + 1 );
				if ( nextEp != null )
				{
					Transform gateTransform = nextEp.GetGateTransform();

					Vector3 nextGatePos = gateTransform.localToWorldMatrix * gateTransform.localPosition;
					nextGatePos = nextEp.transform.worldToLocalMatrix * nextGatePos;
					nextGatePos += nextEp.transform.localPosition + NewProfile.GetStageMyOffset( epIndex, stageIndex );
					// NextStage 0 marks a move to a gate rather than to a stage.
					mMyProfile.NextStage = 0;
					mMyProfile.Move( nextGatePos );

					if ( nextEp.EpisodeNo > NewWorldManager.MaxEpisode )
					{
						nextEp.ApperArrow();
					}
					else if ( nextEp.EpisodeNo == EpisodeCount )
					{
						// The final episode's gate opens here only when the cleared stage's record
						// shows zero stars.
						if ( stage != null && stage.mStar == 0 )
						{
							OpenGate( nextEp.EpisodeNo );
						}
					}
					else
					{
						nextEp.SetGateKey();
					}
				}
			}
		}
	}

	public void StageClear( int epIndex, int stageIndex, int score, int starCount )
	{
		GameManager.Inst.StartCoroutine( StageClearImpl( epIndex, stageIndex, score, starCount ) );
	}

	public void GateKeyUpdate( int epIndex, int keyCount )
	{
		// The final episode takes no gate key update.
		if ( epIndex == EpisodeCount )
		{
			return;
		}

		NewEpisode ep = GetEpisode( epIndex );
		if ( ep != null )
		{
			ep.GateKeyUpdate( keyCount );
		}
	}

	public void OpenGate( int epIndex )
	{
		NewEpisode ep = GetEpisode( epIndex );
		if ( ep != null )
		{
			OpenGraphManager.Enter( epIndex );
			ep.OpenGate();
		}

		// Opening an episode also records its first stage as reachable.
		NewUserData.SetEpisodeOpenStep( epIndex );
		NewUserData.AddStage( epIndex, 1 );
		
		// The sync episode index is swapped to the open step only for the duration of the
		// SyncStage call, then the earlier value is put back.
		int syncEpIndex = NewUserData.Self.SyncEpIndex;
		NewUserData.Self.SyncEpIndex = NewUserData.EpisodeOpenStep;
		NewUserData.Self.SyncStage = true;
		NewNetManager.Self.SyncStage( null );
		NewUserData.Self.SyncEpIndex = syncEpIndex;
	}

	IEnumerator DisableEpisodeTitle( GameObject go )
	{
		yield return new WaitForSeconds( 3.5f );
		GameObject.Destroy( go );
	}

	public void ShowEpisodeTitle( int epIndex )
	{
		// The title object destroys itself 3.5 seconds after creation; Unity then reports the
		// destroyed component as null, so the next call builds a new one.
		if ( mEpisodeTitle == null )
		{
			GameObject epTitle = GameObject.Instantiate( Resources.Load( "UI/prefab_UI/obj_episodetitle" ) ) as GameObject;
			epTitle.transform.parent = mUIRoot.transform;
			epTitle.transform.localPosition = new Vector3( 0.0f, -460.0f, 0.0f );
			epTitle.transform.localScale = Vector3.one;
			mEpisodeTitle = epTitle.AddComponent<NewAnimator>();

			mEpisodeTitleLabel = epTitle.transform.FindChild( "Label" ).gameObject;

			Common.GO.SetLayer( epTitle, LayerMask.NameToLayer( "PopupLayer" ) );

			GameManager.Inst.StartCoroutine( DisableEpisodeTitle( epTitle ) );
		}

		if ( mEpisodeTitleLabel != null )
		{
			// Text IDs run from 110001 upward by episode, e.g. episode 3 reads ID 110003.
			string text = Puzzle.Language.ScriptManager.Inst.GetTextWithScriptID( ( epIndex - 1 ) + 110001 );
			Puzzle.Language.ScriptManager.Inst.WriteText( mEpisodeTitleLabel, text );
		}

		mEpisodeTitle.Play( "eptitle_appear", false );
	}



	public void Enable( bool enable )
	{
		UniversalAnalytics.LogScreenView( "월드맵 페이지" );

		Debug.Log( "월드맵 페이지" );
		WorldBGRenderer.Self.Enable( enable );

		// Hiding resets the zoom and disables each episode before the map itself is deactivated.
		if ( !enable )
		{
			mUIRoot.camera.orthographicSize = 1.0f;

			for ( int i = 0; i < mEpisodes.Count; i++ )
			{
				mEpisodes[i].Disable();
			}
		}

		if ( mWorldMap != null )
		{
			mWorldMap.SetActive( enable );
		}

		// Showing activates the map first, then resets profile positions, enables episodes and
		// hides pooled stage icons.
		if ( enable )
		{
			mUIRoot.camera.orthographicSize = 1.0f;

			NewProfile.ResetPosition();

			for ( int i = 0; i < mEpisodes.Count; i++ )
			{
				mEpisodes[i].Enable( true );
			}

			DisableStageIcon();
		}
	}

	static public int GetEpisodeNoForWorldStageNo( int world_stage_no )
	{
		// Integer division maps stages 1 to 25 to episode 1 and 26 to 50 to episode 2, e.g. 50
		// gives 49 / 25 + 1 = 2.
		return ( ( world_stage_no - 1 ) / MaxStageForEpisode ) + 1;
	}




	static public int GetStageNoForWorldStageNo( int world_stage_no )
	{
		// A remainder of 0 means the last stage, e.g. world stage 50 gives 0 and returns 25, while
		// 26 gives 1.
		int num = world_stage_no % MaxStageForEpisode;
		return ( num == 0 ) ? MaxStageForEpisode : num;
	}

	static public int GetWorldStageNo( int ep, int stage_no )
	{
		// Inverse of the two methods above, e.g. episode 2, stage 1 gives 26.
		return ( ep - 1 ) * MaxStageForEpisode + stage_no;
	}

	static public short GetLastEpisodeNo()
	{
		return ( short )( Puzzle.Model.GameData.TableData.GetDefaultSetting( Puzzle.Global.eDefaultSetting.kLastEpisode ) );
	}

	static public bool IsClearStage( int last_ep_no, int last_stage_no )
	{
		return NewUserData.IsClearStage( last_ep_no, last_stage_no );
	}

	static public bool IsClearNReward( int last_ep_no, int last_stage_no )
	{
		NewUserData.Stage stage = NewUserData.GetStage( last_ep_no, last_stage_no );
		// Only a three-star record counts; a missing record returns false.
		if ( stage != null && stage.mStar == 3 )
		{
			return true;
		}
		return false;
	}

	static public void ResetEpisodes()
	{
		for ( int i = 0; i < Self.mEpisodes.Count; i++ )
		{
			Self.mEpisodes[i].Reset();
		}
	}

	static public void Reset()
	{
		// Episodes are reset before the marker is repositioned against them.
		ResetEpisodes();
		ResetPositions();
	}

	static public void ResetPositions()
	{
		if ( Self.mMyProfile != null )
		{
			Self.mMyProfile.Reset();
			Self.SetMyProfilePosition();
		}
	}

	public NewStageIcon GetStageIcon( GameObject go )
	{
		// Whenever the pool is empty, 75 disabled icons are spawned under the given object and
		// parked far off screen at y and z of -100000.
		if ( mStageIcons.Count == 0 )
		{
			for ( int i = 0; i < 75; i++ )
			{
				NewStageIcon comp = Spawner.Spawn( "UI/prefab_UI/obj_stage", go ).GetComponent<NewStageIcon>();
				comp.Disable();
				comp.transform.localPosition = new Vector3( 0.0f, -100000.0f, -100000.0f );
				mStageIcons.Add( comp );
			}
		}

		NewStageIcon liveIcon = null;

		if ( mStageIcons.Count > 0 )
		{
			// Hands out the first pooled icon and removes it, so each icon is held by one caller
			// until returned.
			liveIcon = mStageIcons[0];
			mStageIcons.RemoveAt( 0 );
		}

		return liveIcon;
	}

	public void RemoveStageIcon( NewStageIcon icon )
	{
		// The Contains check keeps an icon from entering the pool twice.
		if ( !mStageIcons.Contains( icon ) )
		{
			mStageIcons.Add( icon );
		}

		icon.Disable();
		icon.transform.position = new Vector3( 0.0f, -100000.0f, -100000.0f );
	}

	public void DisableStageIcon()
	{
		for ( int i = 0; i < mStageIcons.Count; i++ )
		{
			mStageIcons[i].Disable();
		}
	}
}
