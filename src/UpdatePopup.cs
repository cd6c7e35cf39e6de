using UnityEngine;
using NGUI_Extend;
using Puzzle;

/// <summary>
/// Popup asking for the newer app build (prefab popup_update). "btn_update" opens the store page
/// through GameManager's GoMarket. "btn_close" quits the app when the update is forced; otherwise
/// it closes the popup and runs the callback, so the game goes on with the old build.
/// </summary>
public class UpdatePopup : MonoBehaviour
{
	bool mForce = true;
	System.Action mCallback = null;

	NguiButton mBtnUpdate;
	NguiButton mBtnClose;

	public void SetUpdateMode(bool force, System.Action callback)
	{
		mForce = force;
		mCallback = callback;

		Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(transform.FindChild("6_title").gameObject, 100027);
		Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(transform.FindChild("label_msg").gameObject, force ? 100028 : 100029);
		mBtnUpdate = new NguiButton(transform.FindChild("btn_update").gameObject, 100030, gameObject, "OnBtnMsgUpdate");
		mBtnClose = new NguiButton(transform.FindChild("btn_close").gameObject, force ? 100031 : 100032, gameObject, "OnBtnMsgClose");
	}

	void OnBtnMsgUpdate()
	{
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);
		GameManager.Inst.SendMessage("GoMarket");
	}

	void OnBtnMsgClose()
	{
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClosePopup);
		if (mForce)
		{
			Application.Quit();
			return;
		}

		Destroy(gameObject);
		if (mCallback != null)
		{
			mCallback();
		}
	}
}
