/*
 * Drives a friends leaderboard popup for one world stage, built from a fixed pool of slot objects
 * that Awake finds under the scroll view's grid. Scores come in through AddScoreInfo or
 * GetHeighScore and are cached per stage in mSavedScoreInfos, sorted from highest to lowest. Reset
 * turns a stage's cached list into visible slots, and RankUp animates the player's own slot into a
 * better position. When the player is not logged in, the board shows only the player's slot and a
 * connect button. NewLeaderBoardFriendSlot shows one friend and sends a once-only gift request,
 * which it records back into the board's mRequestFriends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Puzzle;
using Puzzle.Global;
using Puzzle.Popup;
using Puzzle.Social;
using Puzzle.Language;
using Puzzle.Popup.GamePopup;

/// <summary>
/// Single live instance, exposed through Self so that friend slots and network callbacks can reach
/// it.
/// </summary>
public class NewLeaderBoard : MonoBehaviour
{
	public static NewLeaderBoard Self;
	
	public class ScoreInfo
	{
		public int id;
		public int score;
	}

	/// <summary>
	/// Keyed by world stage number; each list is kept sorted by score from highest to lowest after
	/// every change.
	/// </summary>
	private Dictionary<int, List<ScoreInfo>> mSavedScoreInfos = new Dictionary<int, List<ScoreInfo>>();

	/// <summary>
	/// Game ids of friends who have already been sent a gift request; null means the request
	/// history has not been loaded yet.
	/// </summary>
	private List<int>	mRequestFriends;

	private NewLeaderBoardMySlot mMySlot;
	private Vector3 mSlotStartPos = new Vector3(-224f, 3f, -1);
	
	private NewLeaderBoardFriendSlot[] mFriendSlots;
	private NewLeaderBoardInviteSlot mInviteSlot;
	

	private GameObject mLoadingwheel = null;
	private GameObject mFreeCrystalLabel;
	private UIGrid mGrid;
	private UIScrollView mScrollView;
	public NGUI_Extend.NguiButton mFBBtn;
	private GameObject mFBBtnLabel;
	private GameObject mTitleLabel;
	private GameObject mWarningText;
	private int mWorldStageIndex;
	private Vector4 mBaseClipRegion;

	public int mOldRank = -1;
	public int mNewScore;
	public int mNewRank = -1;
	private int mLonelyScore;
	
	

	void Awake()
	{
		Self = this;
		mTitleLabel = transform.FindChild("6_title").gameObject;

		Transform tr = transform.FindChild("4_content_stroke/3_content_bg/Scroll View");
		mScrollView = tr.gameObject.GetComponent<UIScrollView>();
		mGrid = mScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();

		mFBBtn = new NGUI_Extend.NguiButton(mScrollView.transform.FindChild("btn_connect").gameObject, 200056, this.gameObject, "OnConnectFB");
		mFBBtn.go_.SetActive(false);
		mFBBtnLabel = mFBBtn.go_.transform.FindChild("Label").gameObject;
		mFreeCrystalLabel = mFBBtn.go_.transform.FindChild("ico_freecrystal/amount").gameObject;
		mLoadingwheel = transform.FindChild("4_content_stroke/3_content_bg/obj_loadingwheel").gameObject;
		mWarningText = mFBBtn.go_.transform.FindChild("Label_warning").gameObject;
		
		mMySlot = mGrid.transform.FindChild("me").gameObject.AddComponent<NewLeaderBoardMySlot>();
		mInviteSlot = mGrid.transform.FindChild("invite").gameObject.AddComponent<NewLeaderBoardInviteSlot>();
		mInviteSlot.gameObject.SetActive(false);

		// The pool is fixed at ten friend slots, so Reset can never show more than ten friends.
		mFriendSlots = new NewLeaderBoardFriendSlot[10];
		for ( int i = 0; i < mFriendSlots.Length; ++i ) {
			mFriendSlots[i] = mGrid.transform.FindChild("friend" + i).gameObject.AddComponent<NewLeaderBoardFriendSlot>();
			mFriendSlots[i].gameObject.SetActive(false);
		}

		// Parks the board far off to the side until Open or Move places it.
		transform.localPosition = new Vector3(10000, 0, 0);
	}


	void Start()
	{
		// The clip region must be captured here, before EnableScroll2 zeroes it and later restores
		// it from this value.
		mBaseClipRegion = mScrollView.panel.baseClipRegion;
		this.gameObject.SetActive(false);
	}

	public void StopMove()
	{
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		if (tweenPos != null) {
			tweenPos.enabled = false;
		}
	}


	/// <summary>
	/// Eases from the current local position to pos over 0.3 seconds, reusing one TweenPosition on
	/// this object.
	/// </summary>
	public void Move(Vector3 pos)
	{
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		if (tweenPos == null) {
			tweenPos = gameObject.AddComponent<TweenPosition>();
		}

		tweenPos.method = UITweener.Method.EaseIn;
		tweenPos.from = transform.localPosition;
			
		tweenPos.to = pos;
			
		tweenPos.eventReceiver = gameObject;
		tweenPos.callWhenFinished = string.Empty;
		tweenPos.duration = 0.3f;
			
		tweenPos.ResetToBeginning();
		tweenPos.Play(true);
	}


	/// <summary>
	/// Only left or right swipes move the board, by 1000 units along x; other directions and an
	/// inactive board are ignored.
	/// </summary>
	public void Shift(MatchThree.eDir dir)
	{
		if (gameObject.activeSelf) {
			if (dir != MatchThree.eDir.kRight && dir != MatchThree.eDir.kLeft) {
				return;
			}

			float x = dir == MatchThree.eDir.kLeft ? -1000 : 1000;
			Move(new Vector3(transform.localPosition.x + x, transform.localPosition.y, transform.localPosition.z));
		}
	}
	
	/// <summary>
	/// Ranks here are 0-based list indices (see GetRank). If a previous rank is known and the new
	/// one is not better (old 2, new 3), only the score is refreshed; otherwise the scroll view is
	/// reset and the climb is animated.
	/// </summary>
	private void RankUp(int worldStageNo, bool showInviteSlot = true)
	{
		if(mOldRank != -1 && mOldRank <= mNewRank) {
			mNewRank = mOldRank;
			StartCoroutine(ScoreUpImpl(worldStageNo));
		} else {
			
			mScrollView.transform.localPosition = Vector3.zero;
			mScrollView.panel.clipOffset = Vector2.zero;
			
			StartCoroutine(RankUpImpl());
		}
	}


	/// <summary>
	/// After a half-second pause it reloads the stored best score and rebuilds the board, then
	/// writes the 1-based rank onto the player's slot.
	/// </summary>
	IEnumerator ScoreUpImpl(int worldStageNo)
	{
		yield return new WaitForSeconds(0.5f);

		NewUserData.Stage stage = NewUserData.GetStage(worldStageNo);
		if (stage != null) {
			mNewScore = (int)stage.mScore;
		}

		Reset(worldStageNo, true);
		mMySlot.SetData(mNewRank+1, mNewScore);
	}

	/// <summary>
	/// Animates in three phases: drop the player's slot to y -221, slide it along x to the new
	/// rank's place while the passed friends shift one slot right, then raise it back to y 0.
	/// </summary>
	IEnumerator RankUpImpl()
	{
		yield return new WaitForSeconds(0.5f);

		// Any rank beyond the ten friend slots is clamped to 11, so the slide ends just past the
		// last pooled slot.
		if (mNewRank > 10) {
			mNewRank = 11;
		}

		mMySlot.gameObject.SetActive(true);
		
		Vector3 from = mMySlot.transform.localPosition;
		Vector3	to = from;

		float t = 0;

		// With no earlier rank, the slot starts lowered at the end of the row: 175 times 10 is
		// 1750, plus 175 more when the invite slot occupies the first position.
		if (mOldRank == -1) {
			mOldRank = mFriendSlots.Length;
			from.x = 175 * mOldRank;

			if (mInviteSlot.gameObject.activeSelf) {
				from.x += 175;
			}

			from.y = -221f;
			mMySlot.transform.localPosition = from;
		}
		else {
			to = from;
			to.y = -221f;

			t = 0;
			while(true) {
				t += Time.deltaTime * 2f;
				mMySlot.transform.localPosition = Vector3.Lerp(from, to, t);
				if (t >= 1) {
					break;
				}
				yield return null;
			}
		}

		from = mMySlot.transform.localPosition;
		to = from;
		
		// Each rank step is 175 units along x. For example, new rank 2 with the invite slot shown
		// gives 175*2+175 = 525.
		to.x = 175 * mNewRank;

		if (mInviteSlot.gameObject.activeSelf) {
			to.x += 175;
		}

		if (to.x == 0) {
			mScrollView.transform.localPosition = Vector3.zero;
			mScrollView.panel.clipOffset = Vector2.zero;
		}

		Vector3 friendSlotOffset = Vector3.zero;
		List<Vector3> friendSlotFroms = new List<Vector3>();
		List<Transform> friendSlots = new List<Transform>();
		for (int i = 0; i < mFriendSlots.Length; i++) {
			if (mFriendSlots[i].gameObject.activeSelf) {
				// Picks out the friends being overtaken: a slot whose Rank is above mNewRank and
				// at most mOldRank. With old 5 and new 2, ranks 3, 4 and 5 shift right and each
				// gains one rank.
				if (mFriendSlots[i].Rank <= mOldRank && mFriendSlots[i].Rank > mNewRank) {
					friendSlots.Add(mFriendSlots[i].transform);
					friendSlotFroms.Add(mFriendSlots[i].transform.localPosition);
					mFriendSlots[i].AddRank(1);
				}
			}
		}

		mMySlot.SetData(mNewRank+1, mNewScore);

		t = 0;
		while(true) {
			t += Mathf.Clamp01(Time.deltaTime * 2f);
			mMySlot.transform.localPosition = Vector3.Lerp(from, to, t);

			// Friend slots move in step with the player's slot, covering exactly one 175-unit slot
			// as t reaches 1.
			friendSlotOffset.x = t * 175f;
			for (int i = 0; i < friendSlots.Count; i++) {
				if (friendSlots[i] != null) {
					friendSlots[i].localPosition = friendSlotFroms[i] + friendSlotOffset;
				}
			}

			if (t >= 1) {
				break;
			}
			yield return null;
		}

		from = mMySlot.transform.localPosition;
		to = from;
		to.y = 0;

		t = 0;
		while(true) {
			t += Time.deltaTime;
			mMySlot.transform.localPosition = Vector3.Lerp(from, to, t);

			if (t >= 1) {
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Rebuilds the visible slots from the cached list for worldStageNo. Counter-based names are
	/// handed out in display order: "0" to "9", then "a10" and up, so that as strings they still
	/// sort after "9". Placeholders "aaaaa9999999" and "b999999999" compare greater than all of
	/// them.
	/// </summary>
	void Reset(int worldStageNo, bool showInviteSlot = true)
	{
		int myID = NewUserData.UserID;
		int right = 0;
		int renameFriendGoName = 0;

		mMySlot.name = "aaaaa9999999";
		mInviteSlot.name = "aaaaa9999999";
		
		for (int i = 0; i < mFriendSlots.Length; ++i ) {
			mFriendSlots[i].name = "aaaaa9999999";
			mFriendSlots[i].gameObject.SetActive(false);
		}
		
		mMySlot.gameObject.SetActive(false);

		int invitedFriendCount = InviteFriendsManager.Friends.Count;

		if (invitedFriendCount > 0) {

			mInviteSlot.gameObject.SetActive(true);

			// Shows one invited friend, chosen at random by skipping that many dictionary entries.
			int randInvitedFriend = UnityEngine.Random.Range(0, invitedFriendCount);

			int j = 0;

			foreach(KeyValuePair<string, SocialFriend> pair in InviteFriendsManager.Friends) {
				if (j < randInvitedFriend) {
					++j;
					continue;
				}

				mInviteSlot.SetData(pair.Value.Name, pair.Value.FbId, pair.Value.PicUrl);
				mInviteSlot.name = renameFriendGoName.ToString();
				++renameFriendGoName;
				break;
			}
		} else {
			mInviteSlot.gameObject.SetActive(false);
		}
		
		bool assignedMine = false;
		
		
		int rank = 1;
		bool lack = false;

		// Until the request history has been loaded, the gift state must be fetched from the
		// network before gifts can be shown.
		if(lack == false && mRequestFriends == null) {
			lack = true;
		}

		bool findMe = false;

		if (IsSavedStage(worldStageNo) == true) {
			List<ScoreInfo> infos = mSavedScoreInfos[worldStageNo];

			for (int i = 0; i < infos.Count; i++) {
				ScoreInfo info = infos[i];

				// The player's own entry always uses the my-slot and takes a rank position. When
				// its score is 0 or less the slot stays hidden, but the rank counter still
				// advances.
				if (info.id == myID) {
					if (info.score > 0) {
						assignedMine = true;
						
						mMySlot.gameObject.SetActive(true);
						mMySlot.SetData(rank, info.score);
						
						if (renameFriendGoName > 9) {
							mMySlot.name = "a" + renameFriendGoName;
						} else {
							mMySlot.name = renameFriendGoName.ToString();
						}
						
						++renameFriendGoName;
					}

					findMe = true;
				} else if (rank <= 10) {
					if (mFriendSlots.Length > right) {

						NewLeaderBoardFriendSlot slot = mFriendSlots[right++];
						
						
						NewFriends.Friend friend = NewFriends.GetFriend(info.id);
						
						// A score entry whose id is not in the friends list hides the slot it took
						// and skips the rank increment, so the next friend reuses that rank
						// number.
						if (friend != null) {
							slot.gameObject.SetActive(true);
							
							if (renameFriendGoName > 9) {
								slot.name = "a" + renameFriendGoName;
							} else {
								slot.name = renameFriendGoName.ToString();
							}
							
							++renameFriendGoName;
							
							slot.SetData(rank, info.id, info.score, friend, showInviteSlot);
							
							// A shown friend missing from a loaded request history also forces a
							// reload of that history.
							if (mRequestFriends != null && !mRequestFriends.Contains(info.id)) {
								lack = true;
							}
						} else {
							slot.name = "b999999999";
							slot.gameObject.SetActive(false);
							continue;
						}
					} else {
						break;
					}
				}

				rank++;
				
				// Once the player has been placed, scanning stops after rank 10. Before that, the
				// loop continues down the list to find the player.
				if (findMe && rank > 10) {
					break;
				}
			}
			
			if (showInviteSlot) {
				if (lack) {

					// The history callback may pass null; an empty list is used instead, so every
					// friend then gets a gift button.
					System.Action <object> temp = (object param)=>{
						if (param == null) {
							Self.OnSocialRequestHistoryLoad(new List<string>());
						} else {
							Self.OnSocialRequestHistoryLoad((List<string>)param);
						}
					};

					NewNetManager.Self.LoadSocialRequestHistoryForGiftRainbow(temp);
				} else {
					UpdateGift();
				}
			}
		}
		
		if (assignedMine == false) {
			mMySlot.name = "aaaaa9999999";
			mMySlot.gameObject.SetActive(false);
		}
		
		for (int i = right; i < mFriendSlots.Length; ++i ) {
			mFriendSlots[i].gameObject.SetActive(false);
		}

		// A coroutine cannot start on an inactive object, so the scroll refresh is skipped while
		// the board is hidden.
		if (gameObject.activeSelf) {
			StartCoroutine(EnableScroll2());
		}

		Common.GO.SetLayer(gameObject, LayerMask.NameToLayer("PopupLayer"));
	}

	/// <summary>
	/// From the world map it closes the stage popup and every other popup first. The button stays
	/// disabled until the connection check fails and the bad-connection popup is dismissed.
	/// </summary>
	private void OnConnectFB()
	{
		if (GameManager.Scene == GameManager.eScene.kWorldMap) {
			if (NewStageInPopup.Self != null) {
				NewStageInPopup.Self.Destroy();
			}

			PopupManager.Instance.CloseAll();
		}

		mFBBtn.SetEnabled(false);

		WaitResponsePopup.Open(0f);

		
		NewNetManager.Self.InternetConnection((bool connect)=>{
			WaitResponsePopup.Close();

			if (connect == true) {
				GameManager.Inst.ShowNewAccountRewardPopup = true;
				
				FBManager.Inst.LoginFBFromWorldMap();
			} else {
				SetActiveFBBtn();
				
				
				if (GameManager.Scene == GameManager.eScene.kWorldMap) {
					InternetBadConnectionPopup.Open(()=>{
						mFBBtn.SetEnabled(true);
					}, true);
				} else {
					InternetBadConnectionPopup.Open(()=>{
						mFBBtn.SetEnabled(true);
					}, false);
				}
			}
		});
	}

	/// <summary>
	/// Called by a friend slot right after it sends a gift, so that a later UpdateGift keeps that
	/// friend's button off.
	/// </summary>
	public void AddRequestFriend(int id)
	{
		if (mRequestFriends == null) {
			mRequestFriends = new List<int>();
		}

		mRequestFriends.Add(id);
	}
	
	public void UpdateScrollView(bool showInviteSlot)
	{
		Reset(mWorldStageIndex, showInviteSlot);
	}
	
	/// <summary>
	/// With no history loaded, every visible friend gets a gift button; otherwise only friends not
	/// yet in mRequestFriends get one.
	/// </summary>
	void UpdateGift()
	{
		if (mRequestFriends == null) {
			for (int i = 0; i < mFriendSlots.Length; i++) {
				
				if (mFriendSlots[i].gameObject.activeSelf) {
					mFriendSlots[i].SetGift(true);
				}
			}
		} else {
			for (int i = 0; i < mFriendSlots.Length; i++) {
				
				if (mFriendSlots[i].gameObject.activeSelf) {
					mFriendSlots[i].SetGift(mRequestFriends.Contains(mFriendSlots[i].ID) == false);
				}
			}
		}
	}

	public void SetLonelyScore(int score)
	{
		mLonelyScore = score;
	}

	/// <summary>
	/// Logged-out view: only the player's slot at the start position with myScore, every friend and
	/// invite slot hidden, and the connect button shown.
	/// </summary>
	void SetLonelyHero(int myScore)
	{
		mScrollView.gameObject.SetActive(true);

		SetActiveFBBtn();

		mMySlot.transform.localPosition = this.mSlotStartPos;
		mMySlot.SetLonelyHero(myScore);

		mInviteSlot.gameObject.SetActive(false);

		for (int i = 0; i < mFriendSlots.Length; i++) {
			mFriendSlots[i].gameObject.SetActive(false);
		}

		mScrollView.UpdateScrollbars(true);

		ScriptManager.Inst.WriteTextWithScriptID(mWarningText, 400021);
		ScriptManager.Inst.WriteTextWithScriptID(mFBBtnLabel, 200056);
		// The free crystal amount on the connect button is fixed at 9 and is not taken from any
		// data.
		ScriptManager.Inst.WriteTextNumber(mFreeCrystalLabel, "9");
	}


	/// <summary>
	/// Hides the player's slot and the button for one frame while the grid repositions, then shows
	/// them again. It does nothing once the player is logged in.
	/// </summary>
	IEnumerator EnableScroll()
	{
		if (!FB.IsLoggedIn) {
			if (mMySlot != null) {
				mMySlot.gameObject.SetActive(false);
			}

			mMySlot.name = "0";
			mFBBtn.go_.SetActive(false);

			mGrid.Reposition();
			mScrollView.panel.SetDirty();
			
			yield return null;

			if (mMySlot != null) {
				mMySlot.gameObject.SetActive(true);
			}

			SetActiveFBBtn();
		}
	}


	public void SetActiveFBBtn()
	{
		mFBBtn.go_.SetActive(true);
	}


	/// <summary>
	/// For one frame the scroll view is pushed far along z and its clip region is zeroed while the
	/// grid lays out. Then the saved clip region from Start is restored and scrolling is reset to
	/// the start.
	/// </summary>
	IEnumerator EnableScroll2()
	{
		mScrollView.transform.localPosition = new Vector3(0, 0, -10000000000);
		mScrollView.gameObject.SetActive(true);

		mScrollView.panel.baseClipRegion = new Vector4(0, 0, 0, 0);
		mGrid.Reposition();
		yield return null;

		mScrollView.transform.localPosition = new Vector3(0, 0, 0);
		mScrollView.panel.clipOffset = new Vector2(0, 0);
		mScrollView.panel.baseClipRegion = mBaseClipRegion;
		mScrollView.ResetPosition();
		mScrollView.RestrictWithinBounds(true);
		mScrollView.UpdateScrollbars(false);
	}
	
	/// <summary>
	/// Holds a stage whose scores still need loading. Update consumes it and sets it back to 0.
	/// </summary>
	int mWorldStageNo = 0;
	
	/// <summary>
	/// Logged in with cached scores: in the match-three scene the rank-up animation plays.
	/// Elsewhere the board is built only when more than two entries exist; otherwise loading is
	/// deferred to Update.
	/// </summary>
	public void Open(int worldStageNo)
	{
		gameObject.SetActive(true);
		mLoadingwheel.SetActive(false);
		
		StopMove();

		int score = 0;
		mWorldStageIndex = worldStageNo;
		
		ScriptManager.Inst.WriteTextWithScriptID(mTitleLabel, 400017);
		
		Common.GO.SetLayer(gameObject, LayerMask.NameToLayer("PopupLayer"));

		NewUserData.Stage stage = NewUserData.GetStage(mWorldStageIndex);
		
		if (stage != null) {
			score = (int)stage.mScore;
		}		
		
		if (FB.IsLoggedIn) {
			mFBBtn.go_.SetActive(false);

			List<ScoreInfo> infos = null;

			if (mSavedScoreInfos.TryGetValue(worldStageNo, out infos)) {
				if (GameManager.Scene == GameManager.eScene.kMatch3) {
					RankUp(worldStageNo);
				} else if (infos.Count > 2) {
					Reset(worldStageNo);
				} else {
					mScrollView.gameObject.SetActive(false);
					mWorldStageNo = worldStageNo;
				}
			} else {
				mScrollView.gameObject.SetActive(false);
				mWorldStageNo = worldStageNo;
			}

		} else {
			if (GameManager.Scene == GameManager.eScene.kMatch3) {
				// In the match-three scene the score passed to SetLonelyScore is shown instead of
				// the stored stage best.
				SetLonelyHero(mLonelyScore);
			} else {
				SetLonelyHero(score);
			}
			// Started on GameManager, so Close's StopAllCoroutines on this object does not cancel
			// it.
			GameManager.Inst.StartCoroutine(EnableScroll());
		}
	}
	

	/// <summary>
	/// The deferred load waits until the friends list has entries. It is cleared even in the
	/// match-three scene, where no request is sent.
	/// </summary>
	void Update()
	{
		if (mWorldStageNo > 0 && NewFriends.GameFriends.Count > 0) {
			if (GameManager.Scene != GameManager.eScene.kMatch3) {
				mLoadingwheel.SetActive(true);

				NewNetManager.Self.LoadStageScoreHistory(mWorldStageNo);
			}

			mWorldStageNo = 0;
		}
	}


	/// <summary>
	/// Stops tweens and this object's coroutines and clears pending stage state before hiding the
	/// board off to the side.
	/// </summary>
	public void Close()
	{
		StopMove();

		StopAllCoroutines();
		
		mWorldStageNo = 0;
		transform.localPosition = new Vector3(1000, -510, 0f);
		this.gameObject.SetActive(false);
		mWorldStageIndex = 0;
	}


	/// <summary>
	/// Prefers the player's cached leaderboard score, then the locally stored stage score, and
	/// otherwise returns 0.
	/// </summary>
	public int GetMyHighScore(int stageIndex)
	{
		if (IsSavedStage(stageIndex) == true) {
			for (int i = 0; i < mSavedScoreInfos[stageIndex].Count; ++i) {
				ScoreInfo info = mSavedScoreInfos[stageIndex][i];
				
				if (info.id == NewUserData.UserID) {
					return info.score;
				}
			}
		}

		NewUserData.Stage stage = NewUserData.GetStage(stageIndex);

		if (stage != null) {
			return (int)stage.mScore;
		}

		return 0;
	}

	public bool IsSavedStage(int stage)
	{
		return mSavedScoreInfos.ContainsKey(stage);
	}


	/// <summary>
	/// Stores the results under mWorldStageIndex, the stage last opened, and replaces any previous
	/// list. Other players' scores that fail validation are dropped, while the player's own entry
	/// is always kept. Null or empty input leaves the cache unchanged, but the board is still
	/// rebuilt.
	/// </summary>
	public void AddScoreInfo(List<com.eldaza.ph.gen.StageP> infos)
	{
		mLoadingwheel.SetActive(false);

		if(infos != null && infos.Count > 0) {

			List<ScoreInfo> cache = null;

			if (mSavedScoreInfos.TryGetValue(mWorldStageIndex, out cache)) {
				cache.Clear();
			} else {
				cache = new List<ScoreInfo>();
				mSavedScoreInfos.Add(mWorldStageIndex, cache);
			}

			for (int i = 0; i < infos.Count; i++) {
				com.eldaza.ph.gen.StageP tmp = infos[i];

				if (NewUserData.UserID != tmp.Id && NewMatch3Global.IsValidateScroe(tmp.Score) == false) {
					continue;
				}

				ScoreInfo info = new ScoreInfo();
				info.id = tmp.Id;
				info.score = tmp.Score;
				
				cache.Add(info);
			}

			// Orders from highest to lowest; List.Sort is not stable, so tied scores may swap
			// order.
			cache.Sort((ScoreInfo a, ScoreInfo b)=>{

				return b.score.CompareTo(a.score);
			});
		}

		Reset(mWorldStageIndex);
	}


	/// <summary>
	/// Maps the history's string ids to game ids through the friends list and drops ids with no
	/// matching friend. The result replaces mRequestFriends entirely.
	/// </summary>
	public void OnSocialRequestHistoryLoad(List<string> friends_history)
	{
		mRequestFriends = new List<int>();

		for (int i = 0; i < friends_history.Count; i++) {
			NewFriends.Friend f = NewFriends.GetFriend(friends_history[i]);
			
			if (f != null) {
				mRequestFriends.Add(f.GameId);
			}
		}

		UpdateGift();
	}
	
	
	/// <summary>
	/// Returns the player's 0-based position, or Count when the player is not in the list. It
	/// returns -1 with no cache for the stage and 1 when logged out.
	/// </summary>
	public int GetRank(int worldStageNo)
	{
		if (!FB.IsLoggedIn) {
			return 1;
		}
		
		int myID = NewUserData.UserID;

		List<ScoreInfo> infos;

		if (mSavedScoreInfos.TryGetValue(worldStageNo, out infos)) {
			for (int i = 0; i < infos.Count; i++) {
				if (infos[i].id == myID) {
					return i;
				}
			}
			
			return infos.Count;
		}

		return -1;
	}
	
	/// <summary>
	/// Returns 1 when logged out and 0 when the stage has no cached list.
	/// </summary>
	public int GetCount(int worldStageNo)
	{
		if (!FB.IsLoggedIn) {
			return 1;
		}
		
		int myID = NewUserData.UserID;

		List<ScoreInfo> infos = null;

		if (mSavedScoreInfos.TryGetValue(worldStageNo, out infos)) {
			return infos.Count;
		}

		return 0;
	}

	/// <summary>
	/// Logged out, it just shows the higher of the stored and the new score. Logged in, it raises
	/// the player's cached score only if the new one is higher, adds an entry if none exists, and
	/// calls OpenGraphManager.Beat when a known friend sits directly below the player. With reset
	/// true the board is then rebuilt.
	/// </summary>
	public void GetHeighScore(int worldStageNo, int score, bool reset = true)
	{
		if (!FB.IsLoggedIn) {
			int old = 0;
			NewUserData.Stage stage = NewUserData.GetStage(worldStageNo);
			if (stage != null) {
				old = (int)stage.mScore;
			}

			if (old > score) {
				SetLonelyHero(old);
			} else {
				SetLonelyHero(score);
			}

			return;
		}
		
		int myID = NewUserData.UserID;

		List<ScoreInfo> infos;

		if (mSavedScoreInfos.TryGetValue(worldStageNo, out infos)) {
			for (int i = 0; i < infos.Count; i++) {
				if (infos[i].id == myID) {
					if (score > infos[i].score) {
						infos[i].score = score;

						int beforeIndex = i;

						infos.Sort((ScoreInfo a, ScoreInfo b)=>{
							return b.score.CompareTo(a.score);
						});

						for (int j = 0; j < infos.Count; j++) {
							if (infos[j].id == myID) {
								// Beat is sent only when the player actually moved up (a new index
								// below beforeIndex) and someone is ranked just below.
								if (beforeIndex > j && infos.Count > j+1) {
									NewFriends.Friend nearFriend = NewFriends.GetFriend(infos[j+1].id);

									if (nearFriend != null) {
										OpenGraphManager.Beat(worldStageNo);
									}
								}
							}
						}
					}

					if (reset) {
						// This branch rebuilds the board for the stage currently open, not for
						// worldStageNo.
						Reset(mWorldStageIndex);
					}
					return;
				}
			}
		} else {
			infos = new List<ScoreInfo>();
			mSavedScoreInfos.Add(worldStageNo, infos);
		}

		
		ScoreInfo new_info = new ScoreInfo();
		new_info.id = myID;
		new_info.score = score;
		infos.Add(new_info);

		infos.Sort((ScoreInfo a, ScoreInfo b)=>{
			return b.score.CompareTo(a.score);
		});

		// A newly added entry always counts as a climb, so any known friend right below triggers
		// Beat.
		for (int i = 0; i < infos.Count; i++) {
			if (infos[i].id == myID) {
				if (infos.Count > i+1) {
					NewFriends.Friend nearFriend = NewFriends.GetFriend(infos[i+1].id);
					
					if (nearFriend != null) {
						OpenGraphManager.Beat(worldStageNo);
					}
				}
			}
		}

		if (reset) {
			Reset(worldStageNo);
		}
	}


	public int GetScore(int worldStageNo, int gameID)
	{
		if (!FB.IsLoggedIn) {
			return 0;
		}
		
		List<ScoreInfo> infos;
		
		if (mSavedScoreInfos.TryGetValue(worldStageNo, out infos)) {
			for (int i = 0; i < infos.Count; i++) {
				if (infos[i].id == gameID) {
					return infos[i].score;
				}
			}
		}

		return 0;
	}
}


/// <summary>
/// One pooled leaderboard entry for a friend: rank, name, score and picture, with a gift button
/// that works once.
/// </summary>
public class NewLeaderBoardFriendSlot : MonoBehaviour
{
	private GameObject	mRankLabel;
	private GameObject	mNameLabel;
	private GameObject	mScoreLabel;
	private GameObject	mIcon;
	private UIButtonMessage mBtnMessage;
	private UIButton	mBtn;

	private UITexture	mPicture;

	private int mID;

	public int ID {
		get {
			return mID;
		}

		set {
			mID = value;
		}
	}

	private int mRank;
	public int Rank {
		get {
			return mRank;
		}
	}

	private bool mIsGift;

	void Awake()
	{
		mRankLabel = transform.FindChild("3_rank").gameObject;
		mNameLabel = transform.FindChild("3_username").gameObject;
		mPicture = transform.FindChild("profile").GetComponent<UITexture>();
		mScoreLabel = transform.FindChild("3_score").gameObject;
		mIcon = transform.FindChild("3_icon").gameObject;
		
		mBtn = GetComponent<UIButton>();
		mBtnMessage = GetComponent<UIButtonMessage>();
		mBtnMessage.target = gameObject;
		mBtnMessage.functionName = "OnFriend";
	}
	
	/// <summary>
	/// Works once: it turns off the icon and button, records the friend on the board, then sends
	/// the daily gift request for mID.
	/// </summary>
	private void OnFriend()
	{
		if (mIsGift) {
			mIsGift = false;
			mIcon.SetActive(false);
			mBtn.isEnabled = false;
			mBtnMessage.enabled = false;

			NewLeaderBoard.Self.AddRequestFriend(mID);

			AppRequestManager.SendRequest(null, eSocialReqeustCode.kGiftRainbowForDaily, mID);
		}
	}
	
	/// <summary>
	/// Shifts the stored rank by the given amount and redraws the label; RankUpImpl uses it to push
	/// overtaken friends down.
	/// </summary>
	public void AddRank(int rank)
	{
		mRank += rank;
		ScriptManager.Inst.WriteTextNumber(mRankLabel, mRank.ToString());
	}
		
	/// <summary>
	/// When calGift is true the gift button starts off. UpdateGift turns it back on once the
	/// request history is known.
	/// </summary>
	public void SetData(int rank, int id, int score, NewFriends.Friend friend, bool calGift)
	{
		mID = id;
		mRank = rank;
		
		Action<Texture2D> action = (Texture2D tex)=> {
			mPicture.mainTexture = tex;
		};
		
		mPicture.mainTexture = null;
		
		ScriptManager.Inst.WriteTextNumber(mRankLabel, rank.ToString());
		ScriptManager.Inst.WriteText(mNameLabel, friend.Name);
		ScriptManager.Inst.WriteTextNumber(mScoreLabel, string.Format("{0:N0}", score));
		
		// The picture is cleared first so the slot does not keep the previous friend's image until
		// the new texture arrives.
		friend.GetPIcture(action, false);

		if (calGift) {
			mIsGift = false;
			mIcon.SetActive(false);
			mBtn.isEnabled = false;
			mBtnMessage.enabled = false;
		}
	}
	
	/// <summary>
	/// The animation runs on GameManager and only for a visible slot being enabled.
	/// </summary>
	public void SetGift(bool enable)
	{
		mIsGift = enable;
		mIcon.SetActive(enable);
		mBtn.isEnabled = enable;
		mBtnMessage.enabled = enable;

		if (enable && gameObject.activeSelf) {
			GameManager.Inst.StartCoroutine(Redraw());
		}
	}

	/// <summary>
	/// Moves the icon from z -1000000 to 0 over 0.2 seconds, then sets the final position.
	/// </summary>
	IEnumerator Redraw()
	{
		Vector3 pos = mIcon.transform.localPosition;
		pos.z = -1000000;
		float t = 0;
		while (t < 0.2f) {
			t += Time.deltaTime;
			pos.z = Mathf.Lerp(-1000000, 0, (t/0.2f));
			mIcon.transform.localPosition = pos;
			yield return null;
		}

		mIcon.transform.localPosition = pos;
	}
	
}
