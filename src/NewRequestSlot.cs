/*
 * One checkable row in the friend request picker, keyed by the friend's FbId. Set writes the name,
 * takes the picture straight from the friend and reads the check from the request popup, and
 * OnClick toggles through that popup. Update fills in the picture while it is missing and copies
 * the check state from the popup every frame, so a change made elsewhere shows on the next frame.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle;
using Puzzle.Model;
using Puzzle.UI;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;

public class NewRequestSlot : UIWrapContentItem {
	// 이름
	private UILabel mName;
	// picture
	private UITexture mPicture;
	// 체크표시
	private GameObject mCheck;
	// 친구정보
	private SocialFriend mFriend;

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
		mFriend = originalData as SocialFriend;
		if(mFriend != null) {
			ScriptManager.Inst.WriteText(mName.gameObject, mFriend.Name);
			mPicture.mainTexture = mFriend.GetPicture();
			mCheck.SetActive((NewRequestToFriendPopup.Self.GetCheck(mFriend.FbId)));

		}
	}

	private void OnClick() {
		if(null != mFriend) {
			mCheck.SetActive(NewRequestToFriendPopup.Self.Toggle(mFriend.FbId));
			Debug.Log("mFriend.FbId:" + mFriend.FbId + "\n");
		}
	}

	private void Update() {
		if(mFriend != null && mPicture != null && mPicture.mainTexture == null) {
			mPicture.mainTexture = mFriend.GetPicture();
		}
		mCheck.SetActive((NewRequestToFriendPopup.Self.GetCheck(mFriend.FbId)));
	}
}
