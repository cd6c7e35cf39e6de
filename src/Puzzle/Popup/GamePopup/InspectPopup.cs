/*
 * A maintenance notice popup. Start closes the wait popup, shows the background, loads the prefab,
 * writes the notice text and remaining time, and binds the button. Pressing the button tries the
 * Facebook app link, falls back to the mobile web page after one second, then closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Puzzle;
using Puzzle.Language;

namespace Puzzle.Popup.GamePopup
{
  /// <summary>
  /// 調査ポップアップ
  /// 運営がサーバー側のデータを調査など直すときに開く
  /// メンテナンスと違ってアプリすぐ起動しているユーザーに使う
  /// </summary>
  public class InspectPopup : PopupObjectWithPrefabData
  {
    #region Variables
		NGUI_Extend.NguiButton btn_;
		bool leftApp;

    #endregion // Variables
    
    #region Functions
		void Start()
		{
			WaitResponsePopup.Close();

			PopupManager.Instance.SetVisiblePopupBG(true);
      // リソース読み込み
      res_ = LoadInstantiateAndSettingDepth();
      Common.GO.SetLayer(res_, "PopupLayer");
      
			// 各機能セットアップ
			btn_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, "btn_mint"), 200046, gameObject, "OnBtnMsg" );
			ScriptManager.Inst.WriteTextWithScriptID(Common.GO.GetChild(res_, "Label"), Language.eLoadingScript.eInspectContents);
			var time = Common.GO.GetChild(res_, "time").GetComponent<UILabel>();
			// InspectTime is shown in whole minutes by integer division, so 450 reads "7 min.
			// left". A value of 300 or less shows 5 minutes.
			if (NewNetManager.Self.InspectTime > 300) {
				time.text = NewNetManager.Self.InspectTime/60 + " min. left";
			} else {
				time.text = "5 min. left";
			}
			
		}
		
		/// <summary>
		/// OKボタン
		/// </summary>
		void OnBtnMsg()
		{
			StartCoroutine(OpenFacebookPage());
			btn_.SetEnabled(false);
		}
		void OnApplicationPause()
		{
			leftApp = true;
		}
		IEnumerator OpenFacebookPage()
		{
			// Cleared before the app link opens. OnApplicationPause sets it if the app goes to the
			// background during the one-second wait, and only then is the web fallback skipped.
			leftApp = false;
			Application.OpenURL("fb://profile/000000000000000");
			yield return new WaitForSeconds(1f);
			// wait時間中にアプリが閉じられて居ないか?
			if(leftApp)
			{
				leftApp = false;
			}
			else
			{
				Application.OpenURL("https://m.facebook.com/examplefanpage");
			}
			// トグルで操作しているのであまり意味が無い
			btn_.SetEnabled(true);
			PopupManager.Close(this);
		}
    #endregion // Functions
  }
} // namespace Puzzle.Popup.GamePopup
