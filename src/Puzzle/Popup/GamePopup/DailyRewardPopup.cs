/*
 * Shows the daily login reward. Open checks the reward id and the popup stack, reads the crystal
 * amount from the reward table and reports day achievements. Start then builds the day counter and
 * a moving crystal for that amount. Pressing collect sends the reward request and flies the
 * crystal. When that animation ends, the popup closes, opens pending gift requests, and then opens
 * at most one follow-up popup chosen from table-driven lists of days.
 */
using UnityEngine;
using System.Collections.Generic;
using NGUI_Extend;
using Puzzle;
using Puzzle.Global;
using static Puzzle.Model.GameData;
using Puzzle.Language;
using Puzzle.Social;
using Puzzle.UI;
using Common;

namespace Puzzle.Popup.GamePopup
{
	public class DailyRewardPopup : PopupObjectWithPrefabData
	{
		private List<GameObject> eff_group_ = new List<GameObject>();
		private NguiButton btn_collect_;
		private GameObject day_count_go_;
		private MovingCrystal move_crystal_;
		private Common.Bezier move_bezier_;
		private bool is_move_crystal_;

		public static void Open(int play_day, int reward_id)
		{
			// With reward id 0 the method returns before opening any popup or reporting any
			// achievement.
			if(reward_id == 0)
				return;

			if (PopupManager.Instance.IsActivatePopup())
			{
				Debug.Log ("can not open stage info popup. already another popup active");
				return;
			}

			PopupObject	popup		= UiManager.Inst.popup_.Open (ePopup.kDailyReward);
			DailyRewardPopup info	= popup.gameObject.GetComponent<DailyRewardPopup>();

			info.Init (play_day, reward_id);

			// sns report value
			if(play_day >= 10) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_10", 100); }
			if(play_day >= 20) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_20", 100); }
			if(play_day >= 30) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_30", 100); }
			if(play_day >= 40) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_40", 100); }
			if(play_day >= 50) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_50", 100); }
			if(play_day >= 60) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_60", 100); }
			if(play_day >= 70) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_70", 100); }
			if(play_day >= 80) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_80", 100); }
			if(play_day >= 90) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_90", 100); }
			if(play_day >= 100) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_100", 100); }
			if(play_day >= 365) { SocialPlatforms.ReportProgress ("YOUR_ACHIEVEMENT_ID_DAILY_365", 100); }
		}
		
		private int play_day_ 		= 1;
		private int reward_id_ 		= 0;
		private int reward_amount_	= 0;
		
		public void Init(int play_day, int reward)
		{
			play_day_		= play_day;
			reward_id_ 		= reward;
			
			ModelReward_Data.Data reward_data = TableData.GetReward(reward_id_);
			// Only the crystal field of the reward row is kept; it sizes the moving crystal
			// created in Start.
			reward_amount_ = reward_data.crystal_;

			is_move_crystal_	= false;
		}
		
		private void Start()
		{	
			res_ = LoadInstantiateAndSettingDepthWithTitle (ePopupScript.kDailyBonusTiltle);

			btn_collect_		= new NguiButton(res_.GetChild(PrefabInfo.GetValue("btn_collect")), ePopupScript.kDailyBonusAccept, gameObject, "OnBtnMsgCollect");
			day_count_go_		= res_.GetChild(PrefabInfo.GetValue("label_day_count"));
			
			ScriptManager.Inst.WriteTextWithScriptID (res_.GetChild(PrefabInfo.GetValue("label_contents")), ePopupScript.kDailyBonusContents);

			UiManager.TextString(day_count_go_, play_day_.ToString());

			SetBgEff();

			InitPosAndLayer(0.0f);

			move_crystal_	= MovingCrystal.Create(res_, new Vector3(145.0f, -130.0f, 0.0f), reward_amount_);
			In(0.0f);
		}
		
		private void Update()
		{
			
		}	
		
		private void SetBgEff()
		{
			
		}
		
		private void OnBtnMsgCollect()
		{
			// Disabled first so a second tap cannot send the request again while the crystal is
			// flying.
			btn_collect_.SetEnabled(false);

			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			
			NewNetManager.Self.RequestDailyBonusReward( );

			is_move_crystal_ = true;
			
			// The popup closes only from this completion callback, so it stays up until the
			// crystal animation finishes.
			move_crystal_.Get(()=> { 
				is_move_crystal_ = false;
				CollectCystal();
			} );	
		}
		
		private void CollectCystal()
		{
			PopupManager.Close(this);

			// open requestGift Popup
			if (AppRequestManager.GetMyAppRequestCount () > 0) {
				AppRequestManager.RequestMyAppRequest (true, false);
			}

			// open next popup
			ePopup next_popup = GetNextPopUp ();
			if (next_popup != ePopup.kNone) {
				UiManager.Inst.popup_.Open (next_popup);
			}
		}
		
		private ePopup GetNextPopUp()
		{
			// 1회 이상 할 것
			if(play_day_ > 1) {
				// 좋아요 팝업
				if(DoOpenPopup(ePopup.kLikeUS, play_day_) && !NewUserData.IsRewardFBLike) {
					return ePopup.kLikeUS;
				}
				// 평점 팝업
				if(DoOpenPopup(ePopup.kRating, play_day_) && !NewUserData.IsRewardReview) {
					return ePopup.kRating;
				}
			}
			return ePopup.kNone;
		}

		private static bool DoOpenPopup(ePopup popupType, int playDay)
		{
			// Like popups look up condition row 1201010 and every other type 1202010, which is
			// 1200010 plus 1000 or 2000.
			int type = 2000;
			if(popupType == ePopup.kLikeUS) {
				type = 1000;
			}

			ModelPopupCondition_Data.Data popupData = null;
			int index;
			for(index=0; index<NewDataManager.PopupConditionData.datas.Count; index++) {
				var data = NewDataManager.PopupConditionData.datas[index];
				if(data.id_ == 1200010 + type) {
					popupData = data;
					break;
				}
			}
			
			List<int> count_list = new List<int>();
			if(popupData != null) {
				// count_ holds play days separated by backticks; for "2`5`9" and playDay 5 the
				// list is [2,5,9] and the result is true. A missing row leaves the list empty,
				// giving false, and a non-numeric entry makes int.Parse throw.
				string[] count_split = popupData.count_.Split('`');
				for(index=0; index<count_split.Length; index++) {
					count_list.Add(int.Parse(count_split[index]));
				}
			}
			return count_list.Contains(playDay);
		}
		
		public override void Release ()
		{
			base.Release ();

			// Destroys each effect object held in eff_group_ after the base release.
			foreach(GameObject eff in eff_group_) {
				Destroy (eff);
			}
		}
	}
}
