/*
 * Shows the stage-passing popup that pairs the player with a friend and offers a share. Awake
 * loads the prefab from Resources, wires the quit and share buttons through UIButtonMessage, plays
 * the intro animation and finds both profile textures, so the Set methods only work after Awake
 * has run. The static IsOpen flag is true from Awake until quit or share. Sharing builds localized
 * texts with both names, posts a feed story to the friend, then takes the quit path, which runs
 * the stored callback.
 */
using UnityEngine;
using Puzzle.Language;
using Puzzle.Popup;
using Puzzle.Social;
using Puzzle.UI;

namespace Puzzle.Popup
{
    namespace GamePopup
    {
        class StagePassingPopup : PopupObject
        {
            /// <summary>
            /// It is static, so it is shared by all instances; Awake sets it, and OnBtnQuit and
            /// OnBtnShare clear it.
            /// </summary>
            public static bool IsOpen = false;
            private UIButton mShareButton;
            private UIButton mQuitButton;
            private NewAnimator mAnimator;
            private UITexture mMe;
            private UITexture mFriend;
            private string mMyName;
            private string mFriendName;
            private string mFriendID;
			private System.Action mCallback;

            /// <summary>
            /// The texture is shown at 54x54 whatever its source size; SetFriend does the same.
            /// </summary>
            public void SetMe(Texture2D tex)
            {
                mMe.mainTexture = tex;
                mMe.SetDimensions(54, 54);
            }

            public void SetMyInfo(string name)
            {
                mMyName = name;
            }

            public void SetFriendInfo(string name, string id)
            {
                mFriendName = name;
                mFriendID = id;
            }

            public void SetFriend(Texture2D tex)
            {
                mFriend.mainTexture = tex;
                mFriend.SetDimensions(54, 54);
            }
			
			/// <summary>
			/// Invoked once on quit, after Out; a null callback is skipped.
			/// </summary>
			public void SetCallback(System.Action callback)
			{
				mCallback = callback;
			}

            void Awake()
            {
                IsOpen = true;
                // Loaded by path and parented under this object, with local position and scale
                // reset so the prefab sits at this object's origin.
                res_ = Instantiate(Resources.Load("UI/prefab_UI/popup_stagepassing")) as GameObject;
                res_.transform.parent = this.transform;
                res_.transform.localPosition = Vector3.zero;
                res_.transform.localScale = Vector3.one;

                UIButtonMessage btnMsg = res_.transform.FindChild("btn_quit").GetComponent<UIButtonMessage>();
                btnMsg.target = this.gameObject;
                btnMsg.functionName = "OnBtnQuit";
                mQuitButton = btnMsg.GetComponent<UIButton>();

                btnMsg = res_.transform.FindChild("btn_mint").GetComponent<UIButtonMessage>();
                btnMsg.target = this.gameObject;
                btnMsg.functionName = "OnBtnShare";
                mShareButton = btnMsg.GetComponent<UIButton>();

                mAnimator = NewAnimator.Get(res_.transform.FindChild("4_content_stroke/Sprite").gameObject);
                mAnimator.Play("popup_stagepassing");

                // Both profile textures are found under the animated sprite, so they move with the
                // animation.
                mMe = mAnimator.transform.FindChild("obj_profile_me/tex").GetComponent<UITexture>();
                mFriend = mAnimator.transform.FindChild("obj_profile_friend/tex").GetComponent<UITexture>();

                In();

                ScriptManager.Inst.WriteTextWithScriptID(res_.transform.FindChild("6_title").gameObject, (int)eGameScript.kStageCompletion3);
                ScriptManager.Inst.WriteTextWithScriptID(mShareButton.transform.FindChild("Label").gameObject, (int)eCommonScript.kShare);
            }

			private void Start()
			{
				// Resets this object's own scale; Awake only reset res_.
				this.transform.localScale = Vector3.one;
			}

            void OnBtnQuit()
            {
                IsOpen = false;
                Out();
                UiManager.Inst.popup_.SetVisiblePopupBG(false);
				if(mCallback != null) mCallback.Invoke();
            }

            void OnBtnShare()
            {
                // The localized text marks names as <r>userName</r> and <r>friendsName</r>. These
                // become {0} and {1} and are filled by string.Format, which throws FormatException
                // if the text holds other unmatched braces.
                string shareMsg = ScriptManager.Inst.GetTextWithScriptID((int)eGameScript.kShareMsg).Replace("<r>userName</r>", "{0}");
                shareMsg = shareMsg.Replace("<r>friendsName</r>", "{1}");
                shareMsg = string.Format(shareMsg, mMyName, mFriendName);

                string desc = ScriptManager.Inst.GetTextWithScriptID((int)eGameScript.kShareScript).Replace("<r>userName</r>", "{0}");
                desc = string.Format(desc, mMyName);

                string surl = OpenGraphManager.GetShareLinkUrl();

                IsOpen = false;
                // The feed result is ignored; the popup closes right after the call without
                // waiting for it.
                FB.Feed(mFriendID, surl, shareMsg, ScriptManager.Inst.GetTextWithScriptID(100001), desc,
                        "https://eldaza.hs.llnwd.net/e1/ph/images/og/share_pass.png?v=1", string.Empty, string.Empty,
                        string.Empty, string.Empty, null, delegate(FBResult result)
                        {
                            
                        });
                

                // Both colliders are turned off so neither button can fire again before the popup
                // is gone.
                mQuitButton.collider.enabled = false;
                mShareButton.collider.enabled = false;
                OnBtnQuit();
            }

            /// <summary>
            /// Closes the popup through UiManager's popup_ before the base release.
            /// </summary>
            public override void Release()
            {
                UiManager.Inst.popup_.Close();
                base.Release();
            }
        }
    }
}
