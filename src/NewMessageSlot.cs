/*
 * Fills one message center row from a received message and hands the row's button press back to
 * the message center. Awake caches the child widgets, and Set picks a layout by message kind: a
 * crystal gift from sender id 0, a crystal gift from a friend, or anything else, which is read as
 * a RequestNode. The int SetIcon reads a reward table row, the string SetIcon derives the icon,
 * text and button from request data, and SetBtn shows one of two buttons, both wired to OnBtnMsg.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;
using Puzzle.UI;
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.Model;

public class NewMessageSlot : UIWrapContentItem {

	// 텍스트
	private UILabel mContents;
	// 사람 그림
	private UITexture mPicture;
	private UISprite mPictureBg;
	// 아이콘 루트
	private GameObject mIconRoot;
	private GameObject mCrystalIcon;
	private GameObject mRainbowIcon;
	private GameObject mKeyIcon;
	private GameObject mCrystalAmount;
	// 유저이름
	private GameObject mName;
	// 버튼뭉치
	private NguiButton mMintBtn;
	private NguiButton mBlueBtn;
	// 데이터
	private IReceptionMessage mReceptionMessage;
	private NewFriends.Friend mFriend;
	/// <summary>
	/// Picture url for the current message. The download callbacks read it when they run, not when
	/// they are registered, and do nothing while it is empty.
	/// </summary>
	private string mPicUrl = string.Empty;

	private void Awake() {
		// 내용
		mContents = transform.FindChild("contents").GetComponent<UILabel>();
		// 사람이름
		mName = transform.FindChild("username").gameObject;
		// 사람그림
		mPicture = transform.FindChild("profile_frame/profile_pic/Texture").GetComponent<UITexture>();
		mPictureBg = transform.FindChild("profile_frame/profile_pic").GetComponent<UISprite>();
		// 아이콘 루트
		mIconRoot = transform.FindChild("icon").gameObject;
		mCrystalIcon = mIconRoot.transform.FindChild("crystal").gameObject;
		mCrystalAmount = mCrystalIcon.transform.FindChild("amount").gameObject;
		mRainbowIcon = mIconRoot.transform.FindChild("rainbow").gameObject;
		mKeyIcon = mIconRoot.transform.FindChild("key").gameObject;
		// 버튼
		mMintBtn = new NguiButton(transform.FindChild("btn_mint").gameObject, gameObject, "OnBtnMsg");
		mBlueBtn = new NguiButton(transform.FindChild("btn_blue").gameObject, gameObject, "OnBtnMsg");
	}

	public void Set(object originalData){
		// Outside the message center the call changes nothing, so the row keeps its previous
		// contents.
		if (PopupManager.Instance.GetLastPopupType() == ePopup.kMessageCenter) {
			mReceptionMessage = originalData as IReceptionMessage;
			if (null != mReceptionMessage) {
				if(mReceptionMessage is GiftCrystal) {
					GiftCrystal giftCrystal = mReceptionMessage as GiftCrystal;
					// 운영팀이면
					if (giftCrystal.sender_id_ == 0) {
						// 텍스트
						ScriptManager.Inst.WriteTextWithScriptID(mContents.gameObject, giftCrystal._scriptId);
						// 이름
						ScriptManager.Inst.WriteTextWithScriptID(mName, 200012);
						// 운영진 프로필로 변경
						mPictureBg.spriteName = "parts_profile_pic2";
						// Clearing the texture and the url together keeps a pending picture
						// callback from replacing the operator frame.
						mPicture.mainTexture = null;
						mPicUrl = string.Empty;
						// 아이콘 설정
						SetIcon((int)giftCrystal._rewardId);
						// 버튼 설정
						SetBtn(true);
					} else {
						// If the sender is no longer in the friend list, the text, picture and
						// amount are still reset and the name is left empty.
						NewFriends.Friend f = NewFriends.GetFriend (giftCrystal.sender_id_);
						// 그림 set
						mPicture.mainTexture = null;
						mPicUrl = string.Empty;
						// 텍스트
						ScriptManager.Inst.WriteTextWithScriptID(mContents.gameObject, ePopupScript.kGotYouCrystals);
						// 크리스탈 수량
						UiManager.TextString(mCrystalAmount, giftCrystal.amount_.ToString());
						ScriptManager.Inst.WriteText(mName, string.Empty);
						if (null != f) {
							// 이름
							ScriptManager.Inst.WriteText(mName, f.Name);
							mPicUrl = f.PictureUrl;
							// The callback ignores the texture it receives and looks up mPicUrl in
							// TextureDownloader instead; if nothing is found there, the picture
							// stays blank.
							f.GetPIcture ((Texture2D tex) => {
								if(mPicUrl != string.Empty) {
									tex = TextureDownloader.GetTexture(mPicUrl);
									if(null != tex) {
										mPicture.mainTexture = tex;
									}
								}
							}, true);
						}
						// 아이콘 설정
						SetIcon("gift_iap");
					}
				} else {
					RequestNode r = mReceptionMessage as RequestNode;
					// 이름
					ScriptManager.Inst.WriteText(mName, r.from_.name_);
					// 그림
					mPicUrl = NewFriends.GetPIctureUrl(r.from_.id_);
					NewFriends.GetPIcture (r.from_.id_, (Texture2D tex) => {
						if(mPicUrl != string.Empty) {
							tex = TextureDownloader.GetTexture(mPicUrl);
							if(null != tex) {
								mPicture.mainTexture = tex;
							}
						}
					}, true);
					// 아이콘 설정
					SetIcon(r.data_);
				}
			}
		}
	}

	/// <summary>
	/// 아이콘 세팅
	/// </summary>
	void SetIcon(int rewardID) {
		// Each icon shows when its amount is above zero, but the one amount label takes the first
		// positive value in the order crystal, rainbow, key. For example, rainbow 3 and key 1
		// shows both icons with the number 3. If all three are zero, the label keeps its old text.
		ModelReward_Data.Data data = GameData.TableData.GetReward (rewardID);
		mIconRoot.SetActive(true);
		mCrystalIcon.SetActive (data.crystal_ > 0);
		mRainbowIcon.SetActive (data.rainbow_ > 0);
		mKeyIcon.SetActive (data.key_ > 0);
		// 표시될 숫자
		if (data.crystal_ > 0) {
			UiManager.TextString (mCrystalAmount, data.crystal_.ToString ());
		} else if (data.rainbow_ > 0) {
			UiManager.TextString (mCrystalAmount, data.rainbow_.ToString ());
		} else if (data.key_ > 0) {
			UiManager.TextString (mCrystalAmount, data.key_.ToString ());
		}
	}
	void SetIcon(string data) {
		// A request with no data hides the whole icon root; a later call turns it on again for a
		// reused slot.
		if (null == data) {
			mIconRoot.SetActive(false);
			return;
		}
		mIconRoot.SetActive(true);
		eSocialReqeustCode reqeustType = SocialUtils.GetReqeustCodeForAppRequestData (data);
 		// 메시지
		if (reqeustType == eSocialReqeustCode.kRequestRainbow) {
			ScriptManager.Inst.WriteTextWithScriptID(mContents.gameObject, ePopupScript.kINeedHelp);
			// 버튼 설정
			SetBtn(false);
		} else if (reqeustType == eSocialReqeustCode.kRequestGateKey) {
			ScriptManager.Inst.WriteTextWithScriptID(mContents.gameObject, ePopupScript.kINeedHelp);
			// 버튼 설정
			SetBtn(false);
		} else {
			ScriptManager.Inst.WriteTextWithScriptID(mContents.gameObject, ePopupScript.kYouHaveReceivedGift);
			// 버튼 설정
			SetBtn(true);
		}
		// Rainbow gifts and requests show the rainbow and key requests show the key. Among other
		// codes only the exact string "gift_iap" shows the crystal, and anything else hides the
		// root that was turned on above.
		switch (reqeustType) {
		case eSocialReqeustCode.kGiftRainbowForDaily:
		case eSocialReqeustCode.kRequestRainbow:
			mCrystalIcon.SetActive(false);
			mRainbowIcon.SetActive(true);
			mKeyIcon.SetActive(false);
			break;
		case eSocialReqeustCode.kRequestGateKey:
			mCrystalIcon.SetActive (false);
			mRainbowIcon.SetActive (false);
			mKeyIcon.SetActive (true);
			break;
		default:
			if ("gift_iap" == data) {
				mCrystalIcon.SetActive(true);
				mRainbowIcon.SetActive(false);
				mKeyIcon.SetActive(false);
			}
			else {
				mIconRoot.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// 버튼 설정
	/// </summary>
	void SetBtn(bool isMint) {
		if (isMint) {
			ScriptManager.Inst.WriteTextWithScriptID(mMintBtn.label_, ePopupScript.kMessageAccept);
			mBlueBtn.go_.SetActive(false);
			mMintBtn.go_.SetActive(true);
		} else {
			ScriptManager.Inst.WriteTextWithScriptID(mBlueBtn.label_, ePopupScript.kSend);
			mMintBtn.go_.SetActive(false);
			mBlueBtn.go_.SetActive(true);
		}
	}

	void OnClick() {
	}

	void OnBtnMsg() {
		// While DoOpen reports true the press is ignored, with no sound and no Accept call.
		if (WaitResponsePopup.DoOpen()) {
			return;
		}
		SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
		NewMessageCenter.Self.Accept(mReceptionMessage);
	}
}
