/*
 * One checkable row in the game-friend request picker: it shows a friend's name and picture and
 * mirrors the picker's selection in its check mark. Set reads the current check from the popup,
 * OnClick asks the popup to toggle, and ReleaseClick resyncs from IsContain. Update keeps
 * requesting the picture while it is empty.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle;
using Puzzle.Language;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;

public class NewRequestOnlyGameFriendSlot : UIWrapContentItem {
	// 이름
	private UILabel mName;
	// picture
	private UITexture mPicture;
	// 체크표시
	private GameObject mCheck;
	// 친구정보
	private NewFriends.Friend mFriend;

	// Use this for initialization
	private void Awake () {
		UIDragScrollView comp = gameObject.GetComponent<UIDragScrollView>();
		if(comp == null) {
			comp = gameObject.AddComponent<UIDragScrollView>();
		}

		// 이름
		mName = transform.FindChild("label_name").GetComponent<UILabel>();
		// picture
		mPicture = transform.FindChild("profile_frame/profile_pic/Texture").GetComponent<UITexture>();
		// 체크표시
		mCheck = transform.FindChild("checkbox/check").gameObject;
	}

	public void Set(object originalData) {
		mFriend = originalData as NewFriends.Friend;
		if(mFriend != null) {
			ScriptManager.Inst.WriteText(mName.gameObject, mFriend.Name);
			mFriend.Profile.GetPicture((Texture2D tex) => {
				mPicture.mainTexture = tex;
			}, false);
			mCheck.SetActive((NewRequestToFriendPopupOnlyGameFriend.Self.GetCheck(mFriend)));
		}
	}

	private void OnClick() {
		if(null != mFriend) {
			// The popup owns the selection; the row only displays the state Toggle returns.
			mCheck.SetActive(NewRequestToFriendPopupOnlyGameFriend.Self.Toggle(mFriend));
		}
	}
	
	public void ReleaseClick() {
		if(null != mFriend) {
			mCheck.SetActive((NewRequestToFriendPopupOnlyGameFriend.Self.IsContain(mFriend)));
		}
	}

	private void Update() {
		if(mFriend != null && mPicture != null && mPicture.mainTexture == null) {
			mFriend.Profile.GetPicture( (Texture2D tex) => {
				mPicture.mainTexture = tex;
			}, false);
		}
	}
}
