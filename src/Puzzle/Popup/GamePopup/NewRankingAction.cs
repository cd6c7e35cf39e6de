/*
 * Builds the friend ranking popup. RankFriend wraps one entry, either a game friend or the player,
 * with its last stage, its assigned rank and whether a rainbow was already sent. With no game
 * friends, NewRanking.Start shows an invite button. Otherwise it blocks the close button behind a
 * wait popup, checks the connection and loads the rainbow send history. It then builds one entry
 * per friend plus one for the player, sorts and ranks them, and hands the list to NewRankingList.
 */
using System.Collections;
using System.Collections.Generic;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Social;
using UnityEngine;
using Puzzle.UI;

namespace Puzzle.Popup.GamePopup {

	class RankFriend {
		public RankFriend(int ranking, NewFriends.Friend friend, bool sentRainbow) {
			mRanking = ranking;
			mFriend = friend;
			mSentRainbow = sentRainbow;
			mIsMe = false;
			// The stage is copied once here, and the sort and ranks use this copy.
			mLastStageNum = friend.WorldStageNo;
		}
		/// <summary>
		/// Both branches leave Friend null. The player's entry takes its stage from NewUserData and
		/// starts with SentRainbow true; otherwise the entry gets stage 0 and no rainbow sent.
		/// </summary>
		public RankFriend(int ranking, bool IsMe) {
			if (IsMe) {
				mRanking = ranking;
				mFriend = null;
				mSentRainbow = true;
				mIsMe = true;
				mLastStageNum = NewUserData.GetLastWorldStageIndex ();
			} else {
				mRanking = ranking;
				mFriend = null;
				mSentRainbow = false;
				mIsMe = false;
				mLastStageNum = 0;
			}
		}
		public NewFriends.Friend Friend {
			get { return mFriend; }
		}
		public int Rank {
			get { return mRanking; }
			set { mRanking = value; }
		}
		public bool SentRainbow {
			get { return mSentRainbow; }
			set { mSentRainbow = value; }
		}
		public bool IsMe {
			get { return mIsMe;}
		}
		public int LastStageNum {
			get { return mLastStageNum;}
		}
		
		private int mRanking;
		private bool mSentRainbow;
		private bool mIsMe;
		private int mLastStageNum;
		private NewFriends.Friend mFriend;
	}

	internal class NewRanking : PopupObject {
		public ArrayList mFriends = new ArrayList ();
		private NguiButton mCloseBT;
		private NewRankingList mScroller;
		private ArrayList mDatas;

		public static void Open() {
			var popup = UiManager.Inst.popup_.Open(ePopup.kRanking, eSndEfm.kNone);
			var component = popup.gameObject.GetComponent<NewRanking>();
			SoundManager.Inst.Play (eSndEfm.kOpenPopup);
		}
		
		// Use this for initialization
		void Start () {
			res_ = LoadInstantiateAndSettingDepthWithTitle(200201);
			
			mCloseBT = new NguiButton(res_.transform.FindChild("btn_quit").gameObject, gameObject, "OnBtnMsgClose");
			ScriptManager.Inst.WriteTextWithScriptID (res_.transform.FindChild ("btn_tab1/acitve/Label").gameObject, 400032);
			ScriptManager.Inst.WriteTextWithScriptID (res_.transform.FindChild ("btn_tab1/inacitve/Label").gameObject, 400032);
			ScriptManager.Inst.WriteTextWithScriptID (res_.transform.FindChild ("btn_tab2/acitve/Label").gameObject, 400073);
			ScriptManager.Inst.WriteTextWithScriptID (res_.transform.FindChild ("btn_tab2/inacitve/Label").gameObject, 400073);
			
			res_.transform.FindChild("2_frame").transform.localPosition = new Vector3(0, 55, 0);
			res_.transform.FindChild("2_frame").GetComponent<UISprite>().height = 940;
			res_.transform.FindChild("btn_tab1").gameObject.SetActive(false);
			res_.transform.FindChild("btn_tab2").gameObject.SetActive(false);
			
			mScroller = res_.transform.FindChild("4_content_stroke/3_content_bg/Scroll View/Table").gameObject.GetComponent<NewRankingList>();


			
			GameObject connectBtn = res_.transform.FindChild("unconnected/btn_connect").gameObject;
			GameObject connectLabel = res_.transform.FindChild("unconnected/Label").gameObject;
			
			// 게임 친구가 없으면
			if (NewFriends.GameFriends.Count == 0) {
				ScriptManager.Inst.WriteTextWithScriptID(connectLabel, 200202);
				// With no game friends, the unconnected button is reused as an invite button bound
				// to OnBtnMsgInvite.
				new NguiButton(connectBtn, 200074, gameObject, "OnBtnMsgInvite");
			}
			else {
				connectBtn.SetActive(false);
				connectLabel.SetActive(false);

				// 통신하는동안 기다려준다.
				WaitResponsePopup.Open(0.0f);
				// 랭킹 닫기버튼도 비활성화
				mCloseBT.SetEnabled(false);
				// 인터넷 상태 체크
				NewNetManager.Self.InternetConnection( (bool connect) => {
					if(connect) {
						// 레인보우 전송 기록 가져오기
						System.Action<object> onResult = delegate(object param) {
							mCloseBT.SetEnabled(true);
							WaitResponsePopup.Close();
							// 리스트 획득
							List<string> sentFriends = new List<string>();
							// A null history counts as no rainbows sent. A friend is marked as
							// sent only when its FbId appears in the list.
							if(null == param) {
								sentFriends = new List<string>();
							}
							else {
								sentFriends = (List<string>) param;
							}
							
							List<RankFriend> array = new List<RankFriend>();
							foreach (var friend in NewFriends.GameFriends) {
								array.Add(new RankFriend(0, friend.Value, sentFriends.Contains(friend.Value.FbId)));
							}
							array.Add(new RankFriend(0, true));
							
							// 정렬
							array.Sort(RankingComparer);
							// 등수 설정
							int currentRanking = 1;
							int compareStageNum = 0;
							int sameCount = 1;
							mFriends.Clear();
							for(int i = 0; i < array.Count; i++) {
								if(i != 0 && compareStageNum != array[i].LastStageNum) {
									currentRanking += sameCount;
									sameCount = 1;
								} else if(i != 0 && compareStageNum == array[i].LastStageNum) {
									sameCount++;
								}
								array[i].Rank = currentRanking;
								mFriends.Add(array[i]);
								compareStageNum = array[i].LastStageNum;
							}
							mScroller.SetData(mFriends);
						};
						NewNetManager.Self.LoadSocialRequestHistoryForGiftRainbow(onResult);
						AppRequestManager.GetRequests ();
					} else {
						// With no connection the popup closes itself, the close button and wait
						// popup are released, and the bad-connection popup opens instead.
						PopupManager.Close(this);
						mCloseBT.SetEnabled(true);
						WaitResponsePopup.Close();
						InternetBadConnectionPopup.Open(null, true);
					}
				});
			}

			InitPosAndLayer(0);
			In(0);

			
		}
		/// <summary>
		/// Orders by last stage, highest first, and null entries go last. On a tie the player's
		/// entry sorts before the friend's; for example player 30 against friend 30 returns -1,
		/// though the ranking loop still gives both the same rank.
		/// </summary>
		int RankingComparer(RankFriend a, RankFriend b) {
			if ( a == null && b == null )
				return 0;
			if ( a == null ) 
				return 1;
			if ( b == null )
				return -1;
			if ( a == b )
				return 0;
			int comparer =  b.LastStageNum.CompareTo(a.LastStageNum);
			// 0이고 
			if ((a.IsMe) && (comparer == 0)) 
				return -1;
			if ((b.IsMe) && (comparer == 0)) 
				return 1;
			return comparer;
		}
		void OnBtnMsgInvite() {
			// The press is ignored while a wait-response popup is open. Otherwise the ranking
			// closes before the invitable friends popup opens with an empty id list and 0.
			if (WaitResponsePopup.DoOpen())
				return;
			PopupManager.Close(this);
			InviteFriendsManager.OpenInvitableFriendsPopup (new List<int>(), 0);
		}
		void OnBtnMsgClose() {
			PopupManager.Close(this);
		}
	}
}
