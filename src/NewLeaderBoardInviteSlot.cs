/*
 * One row of the leaderboard's invite list: it shows a friend's name and downloaded picture, and
 * its button sends an invite to that friend's id, then hides the row and refreshes the leaderboard
 * scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewLeaderBoardInviteSlot : MonoBehaviour {

    GameObject mNameLabel;
    UITexture mPicture;

    string mFbId;

    // Use this for initialization
    void Awake() {
        mNameLabel = transform.FindChild("3_username").gameObject;
        mPicture = transform.FindChild("profile").GetComponent<UITexture>();
        UIButtonMessage btmsg = GetComponent<UIButtonMessage>();
        // The button on this same object is routed to OnInvite below.
        btmsg.target = gameObject;
        btmsg.functionName = "OnInvite";
    }

    public void SetData(string name, string fbId, string pictureUrl) {

        Puzzle.Language.ScriptManager.Inst.WriteText(mNameLabel, name);

        // The old texture is cleared first, so a reused row doesn't show the previous friend's
        // picture while the new one downloads.
        mPicture.mainTexture = null;

        mFbId = fbId;
        TextureDownloader.Get(pictureUrl, delegate(Texture2D tex) {
            mPicture.mainTexture = tex;
        }, false);
    }

    public void OnInvite() {
        List<string> fbIds = new List<string>();
        fbIds.Add(mFbId);

        Puzzle.Social.InviteFriendsManager.RequestInvite(fbIds,
            // on complete
            delegate(List<int> reward) {
                // When invite rewards are on, the open popups shift left only if a reward came
                // back, but the reward popup opens even for an empty list.
                if (NewUserData.Self.EnableInviteReward > 0) {
                    if (reward.Count > 0) {
                        Puzzle.Popup.PopupManager.Instance.ShiftAll(MatchThree.eDir.kLeft);
                    }
                    Puzzle.Popup.GamePopup.PopupInviteReward.OpenWithReward(reward, false);
                }

                gameObject.SetActive(false);
                NewLeaderBoard.Self.UpdateScrollView(false);
            },
            // on cancel
            null
        );
    }

}
