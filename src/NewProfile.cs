/*
 * Places profile avatars on the world map and animates them. Each instance is either the player's
 * own marker or a friend's. SetOwner builds the avatar, and SetSocialPlatformId and SetGameId
 * attach identity. SetStep then places a friend at a stage or episode gate and registers it in a
 * static dictionary keyed by step, stacking repeats 8 units apart. Move or MoveNextEpisode tween
 * the own marker; when a tween ends, the friend stacks at the previous and current step are
 * repositioned, and a stage-passing popup or the stage-in popup may open. Clicking a friend stack
 * fans it upward with a send button, and a later press collapses it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Puzzle;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using Puzzle.Social;
using Global = Puzzle.Global;

public class NewProfile : MonoBehaviour
{
    /// <summary>
    /// Avatar prefab instance created in SetOwner and parented to this object. The fan-out and
    /// collapse tweens move this child, not the profile's own transform, which lets ResetPosition
    /// zero it back in place.
    /// </summary>
    GameObject mProfileObj;

    /// <summary>
    /// Placeholder sprite from the prefab's "pic" child, hidden once a picture texture has arrived.
    /// </summary>
    UISprite mEmpty;
    UITexture mPic;
    /// <summary>
    /// Panel added in Awake. SetOwner gives the own marker sortingOrder 51 over the friends' 50 and
    /// gives a friend depth 1; SetStep drops later stack members to depth 0.
    /// </summary>
    UIPanel mPanel;

    NewFBProfile mFBProfile;

    bool mIsMe;

    /// <summary>
    /// Dictionary key this profile was registered under by SetStep, gate offset included. Clicks
    /// and collapses use it to find every member of the same stack.
    /// </summary>
    int mStageStep;
    /// <summary>
    /// Stage and episode this friend sits at. When they match the player's last stage, the fan-out
    /// and collapse move 30 further.
    /// </summary>
    int mStageIndex;
    int mEpIndex;


    /// <summary>
    /// True while a stack is fanned out. A click sets it on every member, and ProfileMoveEnd clears
    /// it on every member.
    /// </summary>
    bool mIsPop;
    /// <summary>
    /// True while a fan-out or collapse tween runs, so LateUpdate ignores presses until the tween
    /// ends.
    /// </summary>
    bool mIsProfileMoving;

	/// <summary>
	/// Own-marker travel flag backed by mIsMyProfileMoving. Move and MoveNextEpisode raise it;
	/// their end callbacks and OpenStage lower it.
	/// </summary>
	public bool IsMyProfileMoving
	{
		get { return mIsMyProfileMoving; }
		set { mIsMyProfileMoving = value; }
	}

    string mSocialPlatformId;
    int mGameId;
    float mBounceTime;
    /// <summary>
    /// World stage number that OpenStage offers after a move. The default -1, or any value of 0 or
    /// less, opens nothing.
    /// </summary>
    public int NextStage = -1;
    /// <summary>
    /// Shared by all instances: each step key maps to the profiles stacked there, in registration
    /// order, and a profile's list index sets its 8-unit lift. Only Clear empties it.
    /// </summary>
    static Dictionary<int, List<NewProfile>> mFriendProfiles = new Dictionary<int, List<NewProfile>>();

	public NewFBProfile FBProfile
	{
		get { return mFBProfile; }
	}

	public int GameId
	{
		get { return mGameId; }
	}

    /// <summary>
    /// Each profile draws in its own UIPanel on the WorldEtc layer, so its sorting can be set apart
    /// from the map.
    /// </summary>
    void Awake()
    {
		mPanel = gameObject.AddComponent<UIPanel>();
		mPanel.sortingOrder = 50;
		gameObject.layer = LayerMask.NameToLayer( "WorldEtc" );
    }

    /// <summary>
    /// Resets the shared background renderer; this profile's own fields are untouched.
    /// </summary>
    public void Reset()
    {
        WorldBGRenderer.Self.Reset();
    }

    /// <summary>
    /// Must run before SetSocialPlatformId and SetStep, which use the avatar, picture and panel set
    /// up here. The own prefab is built once and reused with its collider off, so it takes no
    /// clicks. A friend prefab is created on every call and routes clicks to OnProfileClick.
    /// </summary>
    public void SetOwner(bool me)
    {
        mIsMe = me;

        if (me)
        {
            if (mProfileObj == null)
            {
                mProfileObj = Instantiate(Resources.Load("UI/prefab_UI/obj_profile_me")) as GameObject;
                mProfileObj.collider.enabled = false;
            }
            // Only the own profile is known here. A friend's profile is attached later by
            // SetSocialPlatformId, which repeats the picture loading below.
            mFBProfile = FBManager.Inst.MyProfile;
			mPanel.sortingOrder = 51;
        }
        else
        {
            mProfileObj = Instantiate(Resources.Load("UI/prefab_UI/obj_profile_friend")) as GameObject;
            UIButtonMessage btnMessage = mProfileObj.GetComponent<UIButtonMessage>();
            btnMessage.target = gameObject;
            btnMessage.functionName = "OnProfileClick";
			mPanel.depth = 1;
        }

        mProfileObj.transform.parent = transform;
        mProfileObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        mEmpty = mProfileObj.transform.FindChild("pic").GetComponent<UISprite>();
        mPic = mProfileObj.transform.FindChild("tex").GetComponent<UITexture>();
        mPic.SetDimensions(54, 54);


        if(mFBProfile != null)
        {
            mPic.mainTexture = null;
            if(mPic.mainTexture != null)
            {
                mEmpty.gameObject.SetActive(false);
            }

            // The picture arrives through this callback; the placeholder stays visible if no
            // texture comes back.
            mFBProfile.GetPicture((tex) =>
            {
                mPic.mainTexture = tex;
                if (mPic.mainTexture != null && mEmpty != null)
                {
                    mEmpty.gameObject.SetActive(false);
                }
            });
        }
    }

    /// <summary>
    /// Ignores both arguments and returns the lift for an uncleared stage that is not the last one.
    /// </summary>
    static public Vector3 GetStageMyOffset(int epIndex, int stageIndex)
    {
        return new Vector3(0f, 33f, 0f);
    }

    /// <summary>
    /// Vertical lift above a stage point: 16 for a cleared-and-rewarded stage and 33 otherwise,
    /// plus 8 when it is the player's last stage, giving 24 or 41.
    /// </summary>
    static public Vector3 GetStageOffset(int epIndex, int stageIndex)
    {
        if(NewWorldManager.IsClearNReward(epIndex, stageIndex))
        {
            if ( NewUserData.GetLastEpisodeIndex() == epIndex && NewUserData.GetLastStageIndex() == stageIndex ) {
                return new Vector3( 0f, 24f, 0f );
            }

            return new Vector3( 0f, 16f, 0f );
        }

        if ( NewUserData.GetLastEpisodeIndex() == epIndex && NewUserData.GetLastStageIndex() == stageIndex ) {
            return new Vector3( 0f, 41f, 0f );
        }

        return new Vector3( 0f, 33f, 0f );
    }

    bool mIsMyProfileMoving;
    public void Move(Vector3 position)
    {
        // Restacks the friends at the step being left before the marker travels.
        ResetFriendPositions(NewUserData.GetLastWorldStageIndex() - 1);

        mIsMyProfileMoving = true;
        // Killing coroutines and tweens first cancels any earlier move, so only this tween's
        // MoveEnd runs. The tween starts after 1.2 s and lasts 2 s.
        StopAllCoroutines();
        Transform myTransform = transform;

        myTransform.DOKill();

        myTransform.DOLocalMove(position, 2f).SetDelay(1.2f).OnComplete(MoveEnd);
    }

    Vector3[] mMoveNextEpisodePath;
    public void MoveNextEpisode(Vector3 position)
    {
        ResetFriendPositions(NewUserData.GetLastWorldStageIndex() - 1);

        StopAllCoroutines();

        mIsMyProfileMoving = true;

        // A one-point path tweened linearly over 4.5 s after a 0.2 s delay. Its end callback
        // restacks friends but opens no popup.
        mMoveNextEpisodePath = new Vector3[1];
		mMoveNextEpisodePath[0] = position;

        Transform myTransform = transform;
        myTransform.DOKill();
        myTransform.DOLocalPath(mMoveNextEpisodePath, 4.5f, PathType.Linear, PathMode.Full3D, 10).SetDelay(0.2f).OnComplete(MoveNextEpisodeEnd);

		NewTutorialManager.Self.StartStageEvent( NewUserData.GetLastEpisodeIndex() * 25, true, false );
    }

    private void OpenStage()
    {
        // Cleared before the early returns, so the travel flag drops even when no popup opens.
        mIsMyProfileMoving = false;

        if (GameManager.Inst.ShowNewAccountRewardPopup)
            return;

        if (GameManager.Scene != GameManager.eScene.kWorldMap)
            return;

        SoundManager.Inst.Play(eSndEfm.kOnBtnClick);

		// NextStage is split into episode and stage numbers. The stage-in popup is shown only if
		// NewUserData reports that stage as open.
		if( NextStage > 0 )
		{
			int epIdx = NewWorldManager.GetEpisodeNoForWorldStageNo(NextStage);
			int stageIdx = NewWorldManager.GetStageNoForWorldStageNo(NextStage);
			if ( NewUserData.IsOpenStage( NextStage ) ) {
				NewStageInPopup.OpenWithCheckOtherPopup( epIdx, stageIdx );
			}
		}
    }

    /// <summary>
    /// With the retry flag set, nothing opens. Otherwise a friend who already passed the step is
    /// shown first when four conditions hold: the step index exceeds 18, it is not a multiple of
    /// 25, FB.IsLoggedIn is true, and the step's non-gate key has friends. For example, last world
    /// stage 30 gives step 29 and 29 % 25 = 4, so it qualifies; 26 gives step 25 and opens the
    /// stage directly.
    /// </summary>
    public void MoveEndImpl()
    {
        IsMyProfileMoving = false;

        if (GameManager.Inst.is_open_stage_retry_)
        {
        }
        else
        {
            bool normalOpen = true;

            int stepIdx = NewUserData.GetLastWorldStageIndex() - 1;
            if (stepIdx > 18 && stepIdx % 25 != 0 && FB.IsLoggedIn)
            {
                List<NewProfile> listFriends;
                if (mFriendProfiles.TryGetValue(NewUserData.GetLastWorldStageIndex() - 1, out listFriends))
                {
                    normalOpen = false;

                    // Picks one friend at random from that stack. The popup's callback then
                    // continues to OpenStage.
                    int rIdx = Random.Range(0, listFriends.Count);
                    NewProfile friend = listFriends[rIdx];
                    StagePassingPopup popup = UiManager.Inst.popup_.Open(ePopup.kStagePassing) as StagePassingPopup;

                    popup.SetFriendInfo(friend.FBProfile.Name, friend.FBProfile.ID);
                    // Pictures can load after the popup closes, so each callback checks IsOpen
                    // before setting the picture.
                    friend.FBProfile.GetPicture((tex) =>
                    {
                        if (StagePassingPopup.IsOpen)
                            popup.SetFriend(tex);
                    });

                    popup.SetMyInfo(mFBProfile.Name);
                    mFBProfile.GetPicture((tex) =>
                    {
                        if (StagePassingPopup.IsOpen)
                            popup.SetMe(tex);
                    });

                    popup.SetCallback(() =>
                    {
                        OpenStage();
                    });
                }
            }

            if (normalOpen)
            {
                OpenStage();
            }
        }
    }

    /// <summary>
    /// Reapplies the SetStep layout to the stack at one step, using the player's current last
    /// episode. Each member goes to the gate point when the step's episode equals EpisodeCount or
    /// is behind the player, otherwise to the stage point, then gets GetStageOffset plus 8 per
    /// earlier member. On the gate branch it reads the step + 10000 key, so only profiles
    /// registered at the gate move. Nothing happens if the episode is missing.
    /// </summary>
    private void ResetFriendPositions(int stageStep)
    {
        int epIdx = NewWorldManager.GetEpisodeNoForWorldStageNo((short)stageStep);
		int stageIdx = NewWorldManager.GetStageNoForWorldStageNo((short)stageStep);

        int lastEpIdx = NewUserData.GetLastEpisodeIndex();

        bool isMeOnGate = false;
		NewEpisode episode = NewWorldManager.Self.GetEpisode( epIdx );
		if ( episode != null )
		{
			if( epIdx == NewWorldManager.Self.EpisodeCount || epIdx < lastEpIdx )
			{
				isMeOnGate = true;
			}

			if ( isMeOnGate ) {
				stageStep += 10000;
			}

			List<NewProfile> listFriend;
			if ( mFriendProfiles.TryGetValue( stageStep, out listFriend ) ) {
				for ( int i = 0; i < listFriend.Count; i++ ) {
					if ( isMeOnGate ) {
						listFriend[ i ].transform.localPosition = episode.GetGatePosition();
					}
					else {
						listFriend[ i ].transform.localPosition = episode.GetStagePosition( stageIdx );
					}
					// The offset is recomputed because it depends on which stage is the player's
					// last, and a move changes that.
					listFriend[ i ].transform.localPosition += GetStageOffset( epIdx, stageIdx );
					listFriend[ i ].transform.localPosition += new Vector3( 0f, i * 8, 0f );
				}
			}
		}
    }

    /// <summary>
    /// Both the step left and the step reached are restacked, since the last-stage lift moved from
    /// one to the other. A blocking tutorial stops here, before any popup.
    /// </summary>
    public void MoveEnd()
    {
        IsMyProfileMoving = false;

        ResetFriendPositions(NewUserData.GetLastWorldStageIndex() - 1);
        ResetFriendPositions(NewUserData.GetLastWorldStageIndex());

        if ( NewTutorialManager.Self.IsBlock == true ) {
            return;
        }

        MoveEndImpl();
    }

    private void MoveNextEpisodeEnd()
    {
        IsMyProfileMoving = false;

		ResetFriendPositions(NewUserData.GetLastWorldStageIndex() - 1);
		ResetFriendPositions(NewUserData.GetLastWorldStageIndex());

		mPanel.sortingOrder = 51;
    }

    /// <summary>
    /// Fans out this profile's stack; presses while already popped do nothing.
    /// </summary>
    void OnProfileClick()
    {
        if (!mIsPop)
        {
            mIsPop = true;
            mIsProfileMoving = true;

            int lastWorldStage = NewUserData.GetLastWorldStageIndex();
            int lastStage = NewWorldManager.GetStageNoForWorldStageNo((short)lastWorldStage);
            int lastEp = NewUserData.GetLastEpisodeIndex();

            // Stacks at the player's last stage rise 30 further. For example, the third member
            // there moves up 30 * 2 + 30 = 90.
            float adjustedY = 0f;
            if (lastEp == mEpIndex && lastStage == mStageIndex)
            {
                adjustedY = 30f;
            }
            List<NewProfile> listFriends;
            if (mFriendProfiles.TryGetValue(mStageStep, out listFriends))
            {
                for (int i = 0; i < listFriends.Count; i++)
                {
                    Transform targetTransform = listFriends[i].mProfileObj.transform;
                    // Every member is marked popped and moving, but each tween calls PopProfileEnd
                    // on this clicked instance. Only this instance's moving flag clears, so only
                    // its LateUpdate can later collapse the stack.
                    listFriends[i].mIsPop = true;
                    listFriends[i].mIsProfileMoving = true;
                    Vector3 localPos = targetTransform.localPosition;
                    localPos.y += 30 * i + adjustedY;


                    targetTransform.DOKill();
                    targetTransform.DOLocalMove(localPos, 0.5f).OnComplete(PopProfileEnd);
                }


                // The shared send button appears only when the stack was found. It is placed at
                // this profile, lowered 14 (or 22 at the player's last stage), pushed to z -10 and
                // grown from zero to half scale in 0.3 s.
                GameObject Btn = NewWorldManager.Self.BtnRainbowSend;
                Btn.SetActive(true);
                Btn.transform.position = transform.position;
                Vector3 localbtnpos = Btn.transform.localPosition;
                if (adjustedY == 0f)
                {
                    localbtnpos -= new Vector3(0f, 14f, 0f);
                }
                else
                {
                    localbtnpos -= new Vector3(0f, 22f, 0f);
                }
                localbtnpos.z = -10.0f;
                Btn.transform.localPosition = localbtnpos;
                Btn.transform.localScale = Vector3.zero;

                Btn.layer = LayerMask.NameToLayer( "WorldEtc" );
                UIButtonMessage btnMsg = Btn.GetComponent<UIButtonMessage>();
                btnMsg.target = gameObject;
                btnMsg.functionName = "OnBtnMsgSendRainbow";

                Btn.transform.DOKill();
                Btn.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f);




            }
        }
    }

    void OnBtnMsgSendRainbow()
    {
        NewRequestToFriendPopup.Open(Global.eSelectFriendType.kGiftRainbowForDaily, null);
    }

    void PopProfileEnd()
    {
        mIsProfileMoving = false;
    }

    /// <summary>
    /// The own marker passes the background renderer a point 100 scaled units above itself every
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (mIsMe)
        {
            Vector3 pos = transform.position;
            pos.y += 100f * transform.lossyScale.y;
            WorldBGRenderer.Self.SetOffset(pos);
        }

        // Any press after the fan-out finishes collapses the stack, unless an object is hovered
        // and NewWorldScroller reports the send button.
        if (mIsPop && !mIsProfileMoving && Input.GetMouseButtonDown(0))
        {
            bool startProcess = true;
            if (UICamera.hoveredObject)
            {
                if (NewWorldScroller.Self.IsBtnRainbowSend())
                {
                    startProcess = false;
                }
            }

            if (startProcess)
            {
                mIsProfileMoving = true;
                float adjustedY = 0f;
                if (NewUserData.GetLastEpisodeIndex() == mEpIndex && NewUserData.GetLastStageIndex() == mStageIndex)
                {
                    adjustedY = 30f;
                }
                List<NewProfile> listFriends;
                if (mFriendProfiles.TryGetValue(mStageStep, out listFriends))
                {
                    for (int i = 0; i < listFriends.Count; i++)
                    {
                        Transform targetTransform = listFriends[i].mProfileObj.transform;
                        listFriends[i].mIsProfileMoving = true;
                        Vector3 localPos = targetTransform.localPosition;
                        // Subtracts the same offsets the click added, returning each avatar to
                        // where it was.
                        localPos.y -= 30 * i + adjustedY;
                        targetTransform.DOKill();
                        targetTransform.DOLocalMove(localPos, 0.5f).OnComplete(ProfileMoveEnd);
                    }
                }


                GameObject btn = NewWorldManager.Self.BtnRainbowSend;
                UIButtonMessage btnMsg = btn.GetComponent<UIButtonMessage>();
                // The button's target is cleared, so it no longer reaches this profile while it
                // shrinks.
                btnMsg.target = null;
                btnMsg.functionName = string.Empty;

                btn.transform.DOKill();
                btn.transform.DOScale(Vector3.zero, 0.3f);
            }
        }
    }

    /// <summary>
    /// Runs on this instance once per member tween and clears both flags on every member, ending
    /// the popped state for the whole stack.
    /// </summary>
    void ProfileMoveEnd()
    {
        mIsPop = false;
        mIsProfileMoving = false;
        List<NewProfile> listFriends;
        if (mFriendProfiles.TryGetValue(mStageStep, out listFriends))
        {
            for (int i = 0; i < listFriends.Count; i++)
            {
                listFriends[i].mIsPop = false;
                listFriends[i].mIsProfileMoving = false;
            }
        }
    }



    /// <summary>
    /// An unknown id leaves the current profile and picture as they are, but the id is still
    /// stored.
    /// </summary>
    public void SetSocialPlatformId(string socialPlatformId)
    {
        NewFriends.Friend friend = NewFriends.GetFriend(socialPlatformId);
        if (friend != null)
        {
            mFBProfile = friend.Profile;
            if (mFBProfile != null)
            {
                mPic.mainTexture = null;
                if (mPic.mainTexture != null)
                {
                    mEmpty.gameObject.SetActive(false);
                }
                
                mFBProfile.GetPicture((tex) =>
                {
                    mPic.mainTexture = tex;
                    if (mPic.mainTexture != null && mEmpty != null && mEmpty.gameObject != null)
                    {
                        mEmpty.gameObject.SetActive(false);
                    }
                });
            }
        }

        mSocialPlatformId = socialPlatformId;
    }

    public void SetGameId(int gameId)
    {
        mGameId = gameId;
    }

    /// <summary>
    /// Places this friend and adds it to its stack. The episode and stage used for placement come
    /// from stageStep; epIndex only decides the gate case. The gate case also raises the key by
    /// 10000, so gate and stage stacks at the same step stay apart.
    /// </summary>
    public void SetStep(int epIndex, int stageStep)
	{
        int epIdx = NewWorldManager.GetEpisodeNoForWorldStageNo((short)stageStep);
		int stageIdx = NewWorldManager.GetStageNoForWorldStageNo((short)stageStep);
        mStageIndex = stageIdx;
        mEpIndex = epIndex;

        bool isMeOnGate = false;

		NewEpisode episode = NewWorldManager.Self.GetEpisode( epIdx );
		if ( episode != null )
		{
			if( epIndex == NewWorldManager.Self.EpisodeCount || epIndex < epIdx )
			{
                transform.localPosition = episode.GetGatePosition();
                isMeOnGate = true;
			}
			else
			{
				transform.localPosition = episode.GetStagePosition( stageIdx );
			}
            transform.localPosition += GetStageOffset(epIdx, stageIdx);
		}

        if (isMeOnGate)
        {
            stageStep += 10000;
        }

		List<NewProfile> listFriend;
		if ( !mFriendProfiles.TryGetValue( stageStep, out listFriend ) )
		{
			listFriend = new List<NewProfile>();
			mFriendProfiles.Add( stageStep, listFriend );
		}

		// Every profile after the first in a stack loses its click handler and drops to depth 0,
		// so the first one receives the stack's clicks.
		if ( listFriend.Count > 0 ) {
			mProfileObj.GetComponent<UIButtonMessage>().enabled = false;
			mPanel.depth = 0;
		}

        mStageStep = stageStep;
        // Each later member sits 8 higher; for example, the third one at a step is lifted 2 * 8 =
        // 16.
        transform.localPosition += new Vector3(0f, listFriend.Count * 8, 0f);
        listFriend.Add(this);
    }

    /// <summary>
    /// Empties the shared registry; the profiles themselves are not destroyed.
    /// </summary>
    static public void Clear()
    {
        mFriendProfiles.Clear();
    }

    /// <summary>
    /// Snaps every registered avatar back to its parent origin and ends the popped state;
    /// mIsProfileMoving is left as it was.
    /// </summary>
    static public void ResetPosition()
    {
        foreach (KeyValuePair<int, List<NewProfile>> pair in mFriendProfiles)
        {
            List<NewProfile> listFriends = pair.Value;
            for (int i = 0; i < listFriends.Count; i++)
            {
                Transform targetTransform = listFriends[i].mProfileObj.transform;
                targetTransform.DOKill();
                targetTransform.localPosition = Vector3.zero;
                listFriends[i].mIsPop = false;
            }
        }
    }

    /// <summary>
    /// Gate stacks are stored under step + 10000, so callers must pass that key to count them.
    /// Unknown keys give 0.
    /// </summary>
    static public int GetStageFriendCount(int stageStep)
    {
        List<NewProfile> listFriends;
        if (mFriendProfiles.TryGetValue(stageStep, out listFriends))
        {
            return listFriends.Count;
        }

        return 0;
    }

}
