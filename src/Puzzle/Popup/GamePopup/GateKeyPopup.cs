/*
 * Shows the keys an episode gate needs and those already collected; while keys are missing it also
 * shows the crystal price and a button to ask friends. Open or Refresh fill the state through
 * Init, which also dims the HUD crystal buttons. UpdateUi then rebuilds the title, buttons and key
 * slots from that state and starts the timers. A countdown ticks once per second and asks the
 * server for the episode keys when it reaches zero. Opening the gate, by keys or by crystals, goes
 * through OpenGate, which a counter limits to once per UI build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGUI_Extend;
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.Social;
using Puzzle.UI;
using static Puzzle.Model.GameData;
using Common;
using MatchThree;
using DG.Tweening;

namespace Puzzle.Popup.GamePopup
{
	public class GateKeyPopup : PopupObjectWithPrefabData
	{
		/// <summary>
		/// key_group_ keeps every slot ever created so Release can reach them, while key_slot_
		/// holds only the current build and is cleared on each UpdateUi.
		/// </summary>
		private List<KeySlot> key_group_ = new List<KeySlot>();
		
		private NguiButton btn_close_;
		private NguiButton btn_open_to_crystal_;
		private NguiButton btn_ask_friends_;
		private NguiButton btn_open_;		
				
		private short ep_no_							= 1;
		private int need_gate_key_for_episode_ 			= 0;
		private int have_gate_key_						= 0;
		private int need_crystal_count_					= 0;
		private List<int> gate_key_						= new List<int>();
		private int time_								= 0;		
		private bool enough_key_						= false;
		private int locked_first_slot_idx_				= 0;		
		private List<KeySlot> key_slot_					= new List<KeySlot>();		
		/// <summary>
		/// Counts gate openings since the last UpdateUi reset it; both open paths act only while it
		/// is 0.
		/// </summary>
		private int cut_open_gate_btn_					= 0;
		
		public static void Open(short ep_no, int need_gate_key_for_episode, int have_gate_key, int need_crystal_count, bool enough_key, List<int> gate_key, int time)
		{
			if (PopupManager.Instance.IsActivatePopup())
			{
				Debug.Log ("can not open stage info popup. already another popup active");
				return;
			}
			
			PopupObject popup   = UiManager.Inst.popup_.Open (ePopup.kGateKey);
			GateKeyPopup	info = popup.gameObject.GetComponent<GateKeyPopup>();

			info.Init(ep_no, need_gate_key_for_episode, have_gate_key, need_crystal_count, enough_key, gate_key, time);
		}
		
		private void Start ()
		{
			res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, PopupObject.GetPopupPrefabPath(type_), out Common.Res.result_);
			
			NGUI_Extend.NguiExtendUtils.ChangeUIDepth (res_, depth_);
			
			NewStageInPopup.mBeforeOtherPopOpen = false;
			
			UpdateUi ();
			
			In (0.0f);		
		}
		
		private void Init(short ep_no, int need_gate_key_for_episode, int have_gate_key, int need_crystal_count, bool enough_key, List<int> gate_key, int time)
		{	
			ep_no_							= ep_no;
			need_gate_key_for_episode_ 		= need_gate_key_for_episode;		//해당 에피소드에 필요한 총 열쇠 개수
			have_gate_key_					= have_gate_key;					//기존 획득 열쇠
			need_crystal_count_				= need_crystal_count;
			enough_key_						= enough_key;
			gate_key_						= gate_key;
			time_							= time;
			
			// need - (need - have) equals have: with 3 needed and 1 held the index is 1, the first
			// empty slot, which is the one that shows the countdown.
			locked_first_slot_idx_			= need_gate_key_for_episode - (need_gate_key_for_episode-have_gate_key);
			
			UiManager.Inst.hud_.SetRinbowCrystalOnDimm();
			UiManager.Inst.hud_.CrystalUI.SetBTEnable(false);
			UiManager.Inst.hud_.RainbowUI.BuyBtnEnable(false);
		}
		
		private void UpdateUi()
		{
			//켜져있는 슬롯 움직이기 멈춤
			if(key_slot_.Count > 0)
			{
				for(int index = 0; index < key_slot_.Count; index++)
				{
					// Releases the previous build's slots before the rebuild adds new ones.
					key_slot_[index].Release();
				}
			}
			
			key_slot_.Clear();

			SetTitle(enough_key_);
			SetButtonAndContents(enough_key_);
			SetFriends();
			
			GameObject sprite_radial	= res_.GetChild(PrefabInfo.GetValue("sprite_radial"));			
			sprite_radial.SetActive(enough_key_);
			
			InitPosAndLayer (0.0f);
			
			cut_open_gate_btn_ = 0;
			
			StartCoroutine(InitTimer());
			
			//시간 제한이 있을 경우, 시간을 카운트한다. OR 광클 방지
			if(time_ != -1)
			{
				StartCoroutine(UpdateCoolTime());
			}
		}
		
		public void Refresh(short ep_no, List<int> gate_key, int time)
		{
			int need_gate_key_for_episode 	= TableData.GetNeedGateKeyForEpisode(ep_no);	//해당 에피소드에 필요한 총 열쇠 개수
			int have_gate_key				= gate_key.Count;									//기존 획득 열쇠
			// The price covers only the missing keys; holding 1 of 3 prices 2 keys.
			int need_crystal_count			= TableData.GetProductCrystalPricePerAmount(eProductType.kGateKey, need_gate_key_for_episode - have_gate_key);			//필요한 크리스탈 개수
			
			// enough_key is recomputed here from the key count rather than taken from a caller.
			Init(ep_no, need_gate_key_for_episode, have_gate_key, need_crystal_count, have_gate_key >= need_gate_key_for_episode, gate_key, time);
			UpdateUi();

			GameManager.Inst.OnGateKeyCountUpdate(ep_no, gate_key);
		}
		
		private IEnumerator InitTimer()
		{
			// Each second every time label is hidden, and only the first locked slot's label is
			// shown again with time_ formatted, so at most one countdown is visible.
			while(true)
			{
				yield return new WaitForSeconds(1.0f);
				
				for(int index2 = 0; index2 < key_slot_.Count; index2++)
				{
					key_slot_[index2].EnableLabelTime(false);
				}

				if(time_ == -1)
					break;
				
				// Skips the label when the locked index is past the list, as when all keys are
				// held: 3 needed and 3 held gives index 3 with only 3 slots.
				if(key_slot_.Count > locked_first_slot_idx_)
				{
					key_slot_[locked_first_slot_idx_].EnableLabelTime(true);
					string text_time = Common.Utils.GetDateTimeTextFormatForHHMMSS(time_);	
					key_slot_[locked_first_slot_idx_].SetLabelTime(text_time);
				}
			}
		}
		
		private IEnumerator UpdateCoolTime()
		{
			yield return new WaitForSeconds(1.0f);
			
			// One second is taken off per tick; the label is only rewritten while the time is
			// still positive.
			--time_;
			
			if(time_ > 0 && key_slot_ != null && key_slot_.Count > locked_first_slot_idx_)
			{
				string text_time = Common.Utils.GetDateTimeTextFormatForHHMMSS(time_);	
				key_slot_[locked_first_slot_idx_].SetLabelTime(text_time);
			}				
			
			// At zero the countdown stops and the episode keys are requested from the server.
			// Otherwise the coroutine starts itself again by name, which is what lets
			// StopCoroutine("UpdateCoolTime") in the close paths end the chain.
			if (time_ <= 0) 
			{
				StopCoroutine("UpdateCoolTime");
				NewNetManager.Self.LoadEpisodeKey(ep_no_, 2);
			}
			else
			{			
				StartCoroutine("UpdateCoolTime");	
			}
		}
		
		private void SetTitle (bool enough_key)
		{
			GameObject title			= res_.GetChild(PrefabInfo.GetValue("title"));
			
			if(enough_key)
			{
				ScriptManager.Inst.WriteTextWithScriptID(title, ePopupScript.kOpenGateTitle);
			}	
			else
			{	
				ScriptManager.Inst.WriteTextWithScriptID(title, ePopupScript.kNeedKeysTitle);
			}
		}
		
		private void SetFriends()
		{	
			int[] key_slot_width 		= {0, 0, 200, 170, 155}; //해당 에피소드에 필요한 열쇠 갯수에 따라 간격
			// Spacing is indexed by the needed key count, so only counts up to 4 have an entry.
			// With 3 needed the width is 170 and the start is -(2*170)/2 = -170, placing slots at
			// -170, 0 and 170; the start is computed in integer arithmetic before it becomes a
			// float.
			int this_key_slot_width		= key_slot_width[need_gate_key_for_episode_];
			float key_slot_width_pos 	= -((need_gate_key_for_episode_ - 1) * this_key_slot_width) / 2; //슬롯이 그려지는 초기 위치
			
			GameObject key_slot_group	= res_.GetChild (PrefabInfo.GetValue("bg_slots"));
			
			for(int index = 0; index < need_gate_key_for_episode_; ++index)
			{			
				int slot_index 			= 0;
				
				if(index < gate_key_.Count)
				{
					slot_index			= gate_key_[index];
				}
				
				KeySlot slot; 			
				// The first have_gate_key_ slots are built as filled; slot_index comes from
				// gate_key_ where it has an entry and is 0 past its end.
				slot 					= KeySlot.Create(((have_gate_key_ >= index+1) ? true : false), id_*10, slot_index);
				key_slot_group.SetFamilyAndNormalize(slot.gameObject) ;
				
				slot.gameObject.transform.localPosition = new Vector3(key_slot_width_pos+(index*this_key_slot_width), 70.0f);
				key_group_.Add (slot);
				key_slot_.Add (slot);
			}
		}
		
		private void SetButtonAndContents(bool enough_key)
		{
			btn_close_					= new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_close")), gameObject, "OnBtnMsgClose");
			GameObject contents			= res_.GetChild (PrefabInfo.GetValue("label_contents"));
			
			GameObject total_need		= res_.GetChild (PrefabInfo.GetValue("total_need"));
			GameObject total_enough		= res_.GetChild (PrefabInfo.GetValue("total_enough"));
			
			total_need.SetActive(!enough_key);
			total_enough.SetActive(enough_key);
			
			if(enough_key)
			{
				btn_open_					= new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_open")), ePopupScript.kGateOpenButton, gameObject, "OnBtnMsgOpenGate");
				ScriptManager.Inst.WriteTextWithScriptID (res_.GetChild (PrefabInfo.GetValue("label_open")), ePopupScript.kOpenNewEpisode);	 
			}
			else
			{
				btn_open_to_crystal_		= new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_buy_crystal")), ePopupScript.kOpenNow, gameObject, "OnBtnMsgOpenToCrystal");
				
				btn_ask_friends_			= new NguiButton (res_.GetChild (PrefabInfo.GetValue("btn_ask_friends")), ePopupScript.kAskKeyFriends, gameObject, "OnBtnMsgAskFriends");
				
				SetBtnTextForPriceCrystalCount(res_.GetChild (PrefabInfo.GetValue("label_crystal_count")), need_crystal_count_);
			
				ScriptManager.Inst.WriteTextWithScriptID (contents, ePopupScript.kNeedKeysContents);	
			}		
		}
		
		private void SetBtnTextForPriceCrystalCount(GameObject btn_buy_item, int price)
		{
			UiManager.TextString (btn_buy_item, price.ToString());
		}
		
		private void OnBtnMsgClose ()
		{
			// Taps are ignored unless this popup is on top, so a popup opened over it stops the
			// close from acting.
			if (UiManager.Inst.popup_.GetLastPopupType () != this.type_) {
				return;
			}
			
			SoundManager.Inst.Play (eSndEfm.kClosePopup);
			
			StopCoroutine("UpdateCoolTime");
			Close();
		}
		
		private void OnBtnMsgOpenToCrystal ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);

			btn_open_to_crystal_.SetEnabled (false);
			
			//크리스탈 개수 체크
			//있으면 열쇠 구매 성공
			//없으면 제작소로
			if(NewUserData.IsHaveCrystal(need_crystal_count_))
			{
				StopCoroutine("UpdateCoolTime");
				Close();				
				OpenGateForCrystal(need_gate_key_for_episode_ - have_gate_key_);
			}
			else
			{
				StopCoroutine("UpdateCoolTime");
				Close();				
				// Without enough crystals the player is sent to the crystal purchase popup, and
				// the HUD crystals are restored when that popup calls back.
				BuyingCrystalPopup.Open(ePopup.kNone, ()=> {
					UiManager.Inst.hud_.PutBackRinbowCrystal();
				});
			}
		}
		
		private void Close()
		{
			PopupManager.Close(this);
			UiManager.Inst.hud_.PutBackRinbowCrystal();
		}
		
		private void OnBtnMsgAskFriends ()
		{
			SoundManager.Inst.Play (eSndEfm.kOnBtnClick);
				
			// While IsInspect is set, every popup is closed and the bad connection popup is shown
			// instead.
			if(NewNetManager.Self.IsInspect == true)
			{
				UiManager.Inst.popup_.CloseAll();		
				InternetBadConnectionPopup.Open(null, true);
			}
			else
			{
				//기존 팝업은 뒤로 가게
				UiManager.Inst.popup_.ShiftAll(eDir.kLeft);
				
				// Without an FB login the connect popup opens instead of the friend picker.
				if(FB.IsLoggedIn == true)
				{
					NewRequestToFriendPopup.Open(eSelectFriendType.kRequestGateKey, null, 0);				
				}
				else
				{
					UiManager.Inst.popup_.Open(ePopup.kConnectFB);
				}
			}		
		}
		
		private void OpenGateForCrystal(int lack_gate_key_amount)
		{
			WaitResponsePopup.Open (0.0f);
			
			NewNetManager.Self.InternetConnection (delegate(bool connect) 
			{				
				if (connect == false) 
				{		
					WaitResponsePopup.Close();			
					InternetBadConnectionPopup.Open(null, true);
				} 
				else 
				{
					// The purchase is sent only if the gate has not been opened yet, and OpenGate
					// runs from the server callback.
					if(cut_open_gate_btn_ == 0)
					{
						//크리스탈로 열쇠 구매
						int productId = TableData.GetProductId(eProductType.kGateKey, lack_gate_key_amount);
						NewNetManager.Self.OpenGateForCrystal(productId, need_crystal_count_, ()=> {
							OpenGate();
						});
					}
				}
					
			});			
		}
		
		private void OnBtnMsgOpenGate()
		{
			if(cut_open_gate_btn_ == 0)
			{
				OpenGate();
			}
		}
		
		private void OpenGate()
		{
			// The gate opened is the one after the last episode index held in user data, not
			// ep_no_.
			NewWorldManager.Self.OpenGate(NewUserData.GetLastEpisodeIndex()+1);
			
			Close();
			
			// Incremented after Close, so later taps or purchase callbacks skip OpenGate.
			cut_open_gate_btn_++;
		}

		public override void Release ()
		{
			base.Release ();

			// Releases every slot from all builds, not just the current list.
			foreach(var key in key_group_) {
				key.Release();
			}
		}
	}
}
