/*
 * A popup that can only be closed. Start loads and normalizes the prefab for type_ under the popup
 * root, applies depth_, binds the close button named in the prefab data to OnBtnMsgClose, and
 * positions it. Closing plays the close sound and removes the popup.
 */
using UnityEngine;
using Puzzle;
using Puzzle.Language;
using NGUI_Extend;

namespace Puzzle.Popup.GamePopup
{
   internal class GiftCrystalToFriendsPopup : PopupObjectWithPrefabData
   {
      NguiButton	btn_close_;
		
		void Start()
		{
         // リソース読み込み
         res_ = Common.Res.LoadInstantiateAndNormalize(
            PopupManager.Obj, 
            PopupObject.GetPopupPrefabPath(type_),
            out Common.Res.result_ );
			NguiExtendUtils.ChangeUIDepth(res_, depth_);
			// 各機能セットアップ
			btn_close_ = new NguiButton(
            Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_close")),
            base.gameObject, "OnBtnMsgClose");
			
		   // ポップアップ位置の調整とレイヤー設定
         InitPosAndLayer();
		}
		
		void OnBtnMsgClose()
		{
		   SoundManager.Inst.Play(eSndEfm.kClosePopup);
			
			// 自分を閉じる
		   PopupManager.Close(this);
		}
  }
}
