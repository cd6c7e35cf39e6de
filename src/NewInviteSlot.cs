/*
 * One friend row in the invite list. Set shows a SocialFriend's name and picture, and the checkbox
 * mirrors the selection kept by InviteFriendsPopup.Self, which a click toggles.
 */
using UnityEngine;
using Puzzle.Social;
using Puzzle.Popup.GamePopup;

public class NewInviteSlot : UIWrapContentItem {

    private UILabel mName;
    private UITexture mPicture;
    private GameObject mCheck;
    private SocialFriend mFriend = null;

    void Awake() {
        // Adds a drag forwarder if the prefab lacks one, so that dragging on the row scrolls the
        // list.
        UIDragScrollView dragable = gameObject.GetComponent<UIDragScrollView>();
        if (dragable == null) {
            dragable = gameObject.AddComponent<UIDragScrollView>();
        }

        mName = transform.FindChild("label_name").GetComponent<UILabel>();
        mPicture = transform.FindChild("profile_frame/profile_pic/Texture").GetComponent<UITexture>();
        mCheck = transform.FindChild("checkbox/check").gameObject;
    }

    public void Set(object originalData) {
        // Data that is not a SocialFriend leaves mFriend null, which turns clicks and per-frame
        // updates into no-ops.
        mFriend = originalData as SocialFriend;

        if (mFriend != null) {
            Puzzle.Language.ScriptManager.Inst.WriteText(mName.gameObject, mFriend.Name);
            mPicture.mainTexture = mFriend.GetPicture();
            mCheck.SetActive(InviteFriendsPopup.Self.GetCheck(mFriend));
        }
    }

    void OnClick() {
        if (mFriend != null) {
            mCheck.SetActive(InviteFriendsPopup.Self.Toggle(mFriend));
        }
    }
    void Update() {
        if (mFriend != null) {
            if (mPicture != null) {
                // Retries the picture each frame until one is available, and re-reads the check so
                // that selections made elsewhere show up.
                if (mPicture.mainTexture == null) {
                    mPicture.mainTexture = mFriend.GetPicture();
                }

                mCheck.SetActive(InviteFriendsPopup.Self.GetCheck(mFriend));
            }
        }
    }
}
