/*
 * Builds one key slot on PopupLayer from the obj_slot_key prefab. Create makes a host object,
 * stores the open flag, parent depth and friend id, and calls Init. An open slot shows its on
 * branch; when a friend id is given and that friend's texture is available, it swaps in the
 * profile picture and hides sieg_pic. A closed slot shows its off branch with a hidden timer
 * label, which SetLabelTime and EnableLabelTime control. Release destroys the slot.
 */
using UnityEngine;
using Puzzle;

namespace Puzzle.Popup.GamePopup {
	/// <summary>
	/// キースロットのロジック
	/// </summary>
	internal class KeySlot : MonoBehaviour {
		GameObject mOnRoot;
		GameObject mOffRoot;
		GameObject mRoot;
		UISprite mActivated;
		UILabel mTime;
		bool mIsOpen;

		/// <summary>
		/// A value above 0 asks Init to show that friend's picture on an open slot.
		/// </summary>
		int mFriendId;

		/// <summary>
		/// 親の深度値
		/// </summary>
		int mParentDepth;

		/// <summary>
		/// アニメーター
		/// </summary>
		NewAnimator mAnimator;


		/// <summary>
		/// キースロット生成
		/// </summary>
		/// <param name="is_open">On表示</param>
		/// <param name="parent_depth">親の深度値</param>
		/// <returns></returns>
		public static KeySlot Create(bool is_open, int parent_depth, int friend_id) {
			GameObject obj = Common.GO.Create("key_slot");
			KeySlot ret = obj.AddComponent<KeySlot>();

			ret.mIsOpen = is_open;
			ret.mParentDepth = parent_depth;
			ret.mFriendId = friend_id;
			ret.Init();
			return ret;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Init() {
			mRoot = Instantiate(Resources.Load("UI/prefab_parts/obj_slot_key")) as GameObject;
			mAnimator = mRoot.AddComponent<NewAnimator>();
			// Parents the prefab under this object and puts the whole hierarchy on PopupLayer.
			Common.GO.SetFamilyAndNormalize(gameObject, mRoot);
			Common.GO.SetLayer(gameObject, LayerMask.NameToLayer("PopupLayer"));

			mOnRoot = mRoot.transform.FindChild("key_thumb/on").gameObject;
			mOffRoot = mRoot.transform.FindChild("key_thumb/off").gameObject;
			mActivated = mOffRoot.transform.FindChild("ico_activated").GetComponent<UISprite>();
            
			if(mIsOpen) {
				//ON表示(キーが空いてる表示)
				mOnRoot.SetActive(true);
				mOffRoot.SetActive(false);
				mAnimator.Play("keyslot_key_on",false);

				// 救助者がいる場合プロフィール画像を差し替える
				if( mFriendId > 0 ) {
					GameObject _profile = Common.GO.GetChild(mRoot, "profile_frame","profile_pic");
					if(_profile != null) {
						UISprite _sprPath = _profile.GetComponent<UISprite>();
						// Stays null when GetFriend returns null. The sprite is swapped only when
						// both the sprite and the texture exist.
						Texture2D _texture = null;
						NewFriends.Friend _friend = NewFriends.GetFriend(mFriendId);
						if(_friend != null) {
							_texture = TextureDownloader.GetTexture(_friend.PictureUrl);
						}

						// サーバーからの情報が間に合うか間に合わないかで差し替え表示が行われない
						if(_sprPath != null && _texture != null) {
							// OnしかおりませんのでON用だけの差し替えで良し
							NGUI_Extend.NguiExtendUtils.RelocateUISpriteToTexture2D(_sprPath,_texture);
							// ハートが出てきては台無しなので非表示にする
							GameObject _sieg = Common.GO.GetChild(mRoot, "profile_frame","sieg_pic");
							if(_sieg != null) {
								_sieg.SetActive(false);
							}
						}
					}
				}
			} else {
				// OFF表示(キーがまだ開いてない表示)
				mOnRoot.SetActive(false);
				mOffRoot.SetActive(true);
				mAnimator.Play("keyslot_key_off",false);

				// Passing true includes inactive children and the root itself, so every object
				// under the off branch is switched on.
				Transform [] ts = mOffRoot.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in ts) {
					t.gameObject.SetActive(true);
				}
				
				// タイム
				mTime = mOffRoot.transform.FindChild("timer").GetComponent<UILabel>();
				// mTime is found only for a closed slot, so an open slot keeps it null.
				mTime.depth = 1100;
				EnableLabelTime(false);

				GameObject _profile = Common.GO.GetChild(mRoot, "profile_frame", "sieg_pic");
				if(_profile != null) {
					_profile.SetActive(false);
				}
			}
		}

		/// <summary>
		/// TimerRabelのセッター。
		/// 表示のオンオフもこちらで行う。
		/// </summary>
		/// <param name="time"></param>
		public void SetLabelTime(string time) {
			// On an open slot mTime is null, so the text is dropped and the activated icon is
			// hidden.
			if(mTime != null) {
				mTime.text = time;
				mActivated.enabled = true;
			} else {
				mActivated.enabled = false;
			}
		}

		/// <summary>
		/// 表示している状態から状態変えたいときに使って下さい。
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableLabelTime(bool enabled) {
			if(mTime != null) {
				mTime.enabled = enabled;
				mActivated.enabled = enabled;
			} else {
				mActivated.enabled = false;
			}
		}

		/// <summary>
		/// 後始末
		/// </summary>
		public void Release() {
			// Destroys the prefab instance and this component at once, rather than at the end of
			// the frame.
			DestroyImmediate(mRoot);
			DestroyImmediate(this);
		}
	}
}
