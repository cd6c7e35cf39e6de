/*
 * Fills the leaderboard row for the player. The rank and score come from the caller. The name and
 * picture come from the FB profile when one is loaded, and a plain "You" label is used otherwise.
 * SetLonelyHero is a separate layout that shows only the score, with the default picture.
 */
using UnityEngine;
using Puzzle.UI;

public class NewLeaderBoardMySlot : MonoBehaviour {

    GameObject mRankLabel;
    GameObject mScoreLabel;
    GameObject mNameLabel;
    UITexture mPicture;
    GameObject mDefaultPic;

	// Use this for initialization
	void Awake () {
        mRankLabel = transform.FindChild("3_rank").gameObject;
        mScoreLabel = transform.FindChild("3_score").gameObject;
        mNameLabel = transform.FindChild("3_username").gameObject;
        mDefaultPic = transform.FindChild("profile2").gameObject;
        mPicture = transform.FindChild("profile").GetComponent<UITexture>();
	}

    public void SetData(int rank, int score) {
        // Cleared before the async picture callback can fire, so a stale texture isn't shown in
        // between.
        mPicture.mainTexture = null;

        // A score of zero or less leaves both rank and score blank, e.g. SetData(3, 0) shows no
        // rank at all.
        if (score <= 0) {
            UiManager.TextString(mRankLabel, string.Empty);
            UiManager.TextString(mScoreLabel, string.Empty);
        }
        else {
            UiManager.TextString(mRankLabel, rank.ToString());
            UiManager.TextString(mScoreLabel, string.Format("{0:N0}", score));
        }


        if (Puzzle.Social.FBManager.Inst.MyProfile != null) {
            mPicture.gameObject.SetActive(true);
            Puzzle.Language.ScriptManager.Inst.WriteText(mNameLabel, Puzzle.Social.FBManager.Inst.MyProfile.Name);
            Puzzle.Social.FBManager.Inst.MyProfile.GetPicture(
                delegate(Texture2D tex) {
                    mPicture.mainTexture = tex;
                }, false
            );
            mDefaultPic.gameObject.SetActive(false);
        }
        else {
            // Without a profile the picture is hidden, and mDefaultPic is left in whatever state
            // it already had.
            mPicture.gameObject.SetActive(false);
            UiManager.TextString(mNameLabel, "You");
        }
    }

    public void SetLonelyHero(int score) {
        Puzzle.Language.ScriptManager.Inst.WriteTextNumber(mRankLabel, string.Empty);
        Puzzle.Language.ScriptManager.Inst.WriteTextNumber(mScoreLabel, string.Format("{0:N0}", score));
        Puzzle.Language.ScriptManager.Inst.WriteText(mNameLabel, string.Empty);

        mPicture.gameObject.SetActive(false);
        mDefaultPic.gameObject.SetActive(true);
    }
}
