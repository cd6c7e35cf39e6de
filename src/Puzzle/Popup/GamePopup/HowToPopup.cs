/*
 * A paged how-to-play popup with five tip pages. Open builds it through the popup manager, runs
 * Init to load the prefab and find the buttons and pages, writes the title, shows the requested
 * page and plays In. Init must run first because the title text and SetPage use the objects it
 * finds. Prev and Next wrap around, and the in-game button slides the popup off with a tween that
 * ends in OnOutEnd.
 */
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
	/// <summary>
	/// こんな遊び方ポップアップ
	/// </summary>
	internal class HowToPopup : PopupObject
	{
		#region Variables
		/// <summary>
		/// Open sets this flag, and both closing paths, OnOutEnd and OnBtnMsgClose, clear it.
		/// </summary>
		private static bool is_open_ = false;
		NGUI_Extend.NguiButton btn_close_;
		NGUI_Extend.NguiButton btn_prev_;
		NGUI_Extend.NguiButton btn_next_;
		GameObject title_;
		UILabel page_num_;
		private Transform transform_;
		UILabel summary_;
		GameObject[] bgs_; // ゲーム中だけタップリセットさせるのでここに
		NGUI_Extend.NguiButton in_game_btn_;
		GameObject[] pages_ = new GameObject[5];
		int page_; // 現在のページ
		int max_page_; // 最大ページ数
		#endregion // Variables

		/// <summary>
		/// こんな遊び方ポップアップ
		/// </summary>
		/// <param name="page"></param>
		public static void Open(int page) {
			is_open_ = true;
			var popup = Puzzle.UI.UiManager.Inst.popup_.Open(ePopup.kHowTo, eSndEfm.kNone);
			HowToPopup obj = popup.gameObject.GetComponent<HowToPopup>();
			obj.Init();
			SoundManager.Inst.Play(eSndEfm.kOpenPopup);
			Language.ScriptManager.Inst.WriteTextWithScriptID(obj.title_, 200048);
			obj.SetPage(page);
			obj.In();
		}

		public override void Out()
		{
			if (GameManager.Scene == GameManager.eScene.kWorldMap)
			{
				this.Out(new Vector3(-1024, 0, 0));
			}
			else
			{
                this.Out(new Vector3(-1024, 0, 0));
			}
		}

		void OnOutEnd() {
			is_open_ = false;
			// 70/256 is roughly 0.27.
			PopupManager.BgAlpha = 70f / 256f; // 透過背景戻す
			PopupManager.Close(this);
		}
    
		#region Functions

		/// <summary>
		/// 初期化
		/// プレハブからロード、子オブジェクト取得、クラス作成、説明セットアップ
		/// </summary>
		void Init() {
			// リソース読み込み
			res_ = LoadInstantiateAndSettingDepth();
			transform_ = res_.transform;
			title_ = transform_.FindChild("6_title").gameObject;
			page_num_ = transform_.FindChild("label_pagenum").GetComponent<UILabel>();

			// 各機能セットアップ
			btn_close_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, "btn_quit"), gameObject, "OnBtnMsgClose");
			btn_prev_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, "btn_prev"), gameObject, "OnBtnMsgPrev");
			btn_next_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, "btn_next"), gameObject, "OnBtnMsgNext");
			in_game_btn_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(res_, "in_game_btn"), gameObject, "OnBtnMsgInGameNext");

			bgs_ = new GameObject[7];
			bgs_[0] = transform_.FindChild("2_frame").gameObject;
			bgs_[1] = transform_.FindChild("4_content_stroke").gameObject;
			bgs_[2] = btn_prev_.go_;
			bgs_[3] = btn_next_.go_;
			bgs_[4] = btn_close_.go_;
			bgs_[5] = page_num_.gameObject;
			bgs_[6] = title_;

			for (int i = 0; i < pages_.Length; ++i)
			{
				// Child paths are one-based, so pages_[0] is tip_1 and pages_[4] is tip_5. Every
				// page starts hidden.
				pages_[i] = transform_.FindChild(string.Format("4_content_stroke/tips/tip_{0}", i + 1)).gameObject;
				pages_[i].gameObject.SetActive(false);
			}
	
	  // ポップアップ位置の調整とレイヤー設定
	  Common.GO.SetFamilyAndNormalize(PopupManager.Obj, res_);
	  InitPosAndLayer();

			if (GameManager.Scene == GameManager.eScene.kMatch3)
			{
				// Only the Match3 scene changes the sorting layer; other scenes keep the prefab's
				// layer.
				res_.GetComponent<UIPanel>().sortingLayerName = "+5";
			}
		}


		/// <summary>
		/// ページセットアップ
		/// </summary>
		/// <param name="page"></param>
		void SetPage(int page) {
			// page is zero-based and indexes pages_ directly, so it must be 0 to 4. The label
			// shows it one-based with two digits, so page 0 of 5 reads "01/05".
			page_ = page;
			max_page_ = pages_.Length;

			transform_.localPosition = Vector3.zero;
            // The balloon text id is title_scr_id + 1, which is 901001 + page. For example, page 2
            // gives 901003.
            int title_scr_id = 901001 + (page_) - 1;
			for (int i = 0; i < pages_.Length; i++)
			{
				if (page == i)
				{
					pages_[i].gameObject.SetActive(true);
                    Language.ScriptManager.Inst.WriteTextWithScriptID(pages_[i].transform.FindChild("obj_tut/balloon/script").gameObject, title_scr_id + 1);
				}
				else
				{
					pages_[i].gameObject.SetActive(false);
				}
			}

			// 何ページ目/全ページ数テキスト
			page_num_.text = string.Format("{0:D2}/{1:D2}", (page_+1) , max_page_);
			
			// エフェクトは一部レイヤー違い、調整が必要な
			var effect = pages_[page_].transform.FindChild( "eff" );
			// The eff child is optional; pages without it are left alone.
			if( effect != null ) {
				Common.GO.SetLayer( effect.gameObject , LayerMask.NameToLayer( "SkillPreview" ) );
			}
		}
		#endregion // Functions
    
		#region CallBack
		/// <summary>
		/// 閉じるボタン
		/// </summary>
		void OnBtnMsgClose()
		{
			is_open_ = false;
			SoundManager.Inst.Play(eSndEfm.kClosePopup);
            
            // 自分を閉じる
			PopupManager.Close(this);

            if (GameManager.Scene == GameManager.eScene.kWorldMap)
            {
                // On the world map, the remaining popups are shifted right after this one closes.
                PopupManager.Instance.ShiftAll(MatchThree.eDir.kRight);
            }
		}


		/// <summary>
		/// 前へ(Prev)
		/// </summary>
		void OnBtnMsgPrev()
		{
			--page_;
			if( page_ < 0 ) {
				// From page 0, Prev goes to page 4, the last of five.
				page_ = max_page_ - 1; // 最終ページにジャンプ > メニューに瞬殺されないため
			}
			SetPage(page_);
		}


		/// <summary>
		/// 次へ(Next)
		/// </summary>
		void OnBtnMsgNext()
		{
			++page_;
			if( page_ >= max_page_ ) {
				// From page 4, Next goes back to page 0.
				page_ = 0; // 最初にジャンプ
			}
			SetPage(page_);
		}

		// ゲーム中用(すぐ次のページに行けるようにする奴に追記)
		void OnBtnMsgInGameNext()
		{
			// Reuses the TweenPosition on res_ if one exists, and adds one only the first time.
			var tween = res_.GetComponent<TweenPosition>();
			if( tween == null ) {
				tween = res_.AddComponent<TweenPosition>();
			}
			tween.from = new Vector3( 0.0f , 0.0f , 0.0f );
			tween.to = new Vector3( -1000.0f , 0.0f , 0.0f );
			tween.duration = 0.3f;
			tween.eventReceiver = this.gameObject;
			// When the 0.3 s slide to x -1000 ends, OnOutEnd clears is_open_, resets the
			// background alpha and closes the popup.
			tween.callWhenFinished = "OnOutEnd";
			// Resetting first makes a reused tween replay from x 0.
			tween.ResetToBeginning();
			tween.PlayForward();
		}

		#endregion // CallBack
    
		/// <summary>
		/// 後始末
		/// </summary>
		public override void Release() {
			base.Release();
			// GameManager.ClearMemory runs only outside the Match3 scene.
			if( GameManager.Scene == GameManager.eScene.kMatch3 ) {
				
			}
			else {
            GameManager.ClearMemory();
			}
		}
	}
}
