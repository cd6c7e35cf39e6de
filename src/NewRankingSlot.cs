/*
 * Shows one ranking row for a RankFriend: the rank badge or number, the name, the last stage, the
 * profile picture and a button that sends a daily rainbow gift. Set styles the player's own entry,
 * which hides the rainbow button, differently from a friend's. For friends, Update keeps asking
 * for the picture each frame while the texture is still empty.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Global;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;
using Puzzle.UI;

public class NewRankingSlot : UIWrapContentItem {
	// 이름
	private UILabel mName;
	// picture
	private UITexture mPicture;
	// 스테이지 번호
	private GameObject mStageNum;
	// 친구정보
	private Puzzle.Popup.GamePopup.RankFriend mFriend;
	// 버튼
	private NguiButton mRainbowBT;

	// Use this for initialization
	private void Awake () {
		UIDragScrollView comp = gameObject.GetComponent<UIDragScrollView>();
		if(comp == null) {
			comp = gameObject.AddComponent<UIDragScrollView>();
		}

		// 이름
		mName = transform.FindChild("username").GetComponent<UILabel>();
		// picture
		mPicture = transform.FindChild("profile_frame/profile_pic/Texture").GetComponent<UITexture>();
		// 별 amount
		transform.FindChild ("amount/star").gameObject.SetActive (false);
		// 스테이지 번호
		mStageNum = transform.FindChild ("amount/stage/Label").gameObject;
		// 레인보우
		mRainbowBT = new NguiButton(transform.FindChild("rainbow_send").gameObject, gameObject, "OnBtnMsgSendRainbow");
	}

	public void Set(object originalData) {
		mFriend = originalData as RankFriend;
		if(mFriend != null) {
			// Ranks 1 to 3 show their badge and any higher rank shows the etc label with the
			// number; a rank of 0 or below shows none of them.
			transform.FindChild("rank/1st").gameObject.SetActive(mFriend.Rank == 1);
			transform.FindChild("rank/2nd").gameObject.SetActive(mFriend.Rank == 2);
			transform.FindChild("rank/3rd").gameObject.SetActive(mFriend.Rank == 3);
			transform.FindChild("rank/etc").gameObject.SetActive(mFriend.Rank > 3);
			if(mFriend.Rank > 3)
				ScriptManager.Inst.WriteTextNumber(transform.FindChild("rank/etc/label").gameObject, mFriend.Rank);
			if(mFriend.IsMe) {
				// The name, stage and picture are written only when a profile is loaded; the
				// sprite, the hidden button and the name color are set either way.
				if(FBManager.Inst.MyProfile != null) {
					mPicture.gameObject.SetActive(true);
					UiManager.TextString(mName.gameObject, FBManager.Inst.MyProfile.Name);
					WriteLastStage(NewUserData.GetLastWorldStageIndex());
					FBManager.Inst.MyProfile.GetPicture((Texture2D tex) => {
						mPicture.mainTexture = tex;
					}, false);
				}
				GetComponent<UISprite>().spriteName = "btn_ranking_me";
				mRainbowBT.go_.SetActive(false);
				mName.GetComponent<UILabel>().color =  new Color(0.56862745f, 0.37254903f, 0.17254902f);
			} else {
				ScriptManager.Inst.WriteText(mName.gameObject, mFriend.Friend.Name);
				WriteLastStage(mFriend.Friend.WorldStageNo);
				mFriend.Friend.Profile.GetPicture( (Texture2D tex) => {
					mPicture.mainTexture = tex;
				}, false);
				GetComponent<UISprite>().spriteName = "btn_ranking_friend";
				mRainbowBT.go_.SetActive(!mFriend.SentRainbow);
				mName.GetComponent<UILabel>().color =  new Color(0, 0.51372546f, 0.6f);
			}
		}
	}

	private void WriteLastStage(int stage) {
		// Stages above 250 are shown as 250; for example 312 shows 250 and 87 shows 87.
		int stageNum = Mathf.Min(stage, 250);
		ScriptManager.Inst.WriteTextNumber(mStageNum, stageNum.ToString());
	}

	private void Update() {
		if(mFriend != null && mPicture != null && !mFriend.IsMe && mPicture.mainTexture == null) {
			mFriend.Friend.Profile.GetPicture( (Texture2D tex) => {
				mPicture.mainTexture = tex;
			}, false);
		}
	}

	void OnBtnMsgSendRainbow() {
		mRainbowBT.go_.SetActive(false);
		mRainbowBT.go_.SetActive(false);
		// 레인보우버튼을 한번만 눌리도록
		mFriend.SentRainbow = true;
		// The flag is set on the shared RankFriend, so a later Set of the same entry keeps the
		// button hidden.
		AppRequestManager.SendRequest(null, Puzzle.Global.eSocialReqeustCode.kGiftRainbowForDaily, mFriend.Friend.GameId);
	}
}
