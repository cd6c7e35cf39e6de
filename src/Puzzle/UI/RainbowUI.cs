/*
 * Shows the player's rainbow count from NewUserData.Rainbow in two stacked labels and handles the
 * buy button. Create instantiates the prefab and adds this component, and Awake wires the button
 * and the labels. AnimateRainbowValue counts up one step every 0.2 s. While that runs,
 * UpdateUserResources does nothing, so outside refreshes do not overwrite the animation. A click
 * opens the recharge popup and disables the button until one of the enable methods runs.
 */
using System.Collections;
using UnityEngine;
using Puzzle;
using Puzzle.Global;

namespace Puzzle.UI
{
	class RainbowUI : MonoBehaviour
	{
		private NGUI_Extend.NguiButton btn_rainbow_;
		private UILabel label_rainbow_cool_time_;
		private bool show_ani_rainbow_val_ = false;

		private UILabel[] mRainbowCounts;
		private bool is_animate_counting_ = false;
	
		/// <summary>
		/// Looks up the "icon" child on every access and returns its world position.
		/// </summary>
		public Vector3 RainbowPos { get {return Common.GO.GetChild(gameObject, "icon").transform.position; }}

		public static RainbowUI Create()
		{
			GameObject go = Common.Res.LoadInstantiate("UI/prefab_UI/top_rainbow");
			// AddComponent runs Awake immediately when the instantiated object is active, so the
			// button and labels are set when Create returns.
			RainbowUI rainbowUi = go.AddComponent<RainbowUI>();
			return rainbowUi;
		}
	
		void Awake()
		{
			this.btn_rainbow_ = new NGUI_Extend.NguiButton(Common.GO.GetChild(this.gameObject, "Button"), this.gameObject, "OnBtnMsgRainbowAdd");
			
            GameObject goLabelTime = this.gameObject.transform.FindChild("Label_time").gameObject;			
			this.label_rainbow_cool_time_ = goLabelTime.GetComponent<UILabel>();
			this.label_rainbow_cool_time_.text = RainbowCoolTimeManager.GetCoolTimeForTextFormat();

			mRainbowCounts = new UILabel[2];
			mRainbowCounts[0] = Common.GO.GetChild(this.gameObject, "Label").GetComponent<UILabel>();
			// The "under" label is nested below "Label", and both always receive the same text.
			mRainbowCounts[1] = Common.GO.GetChild(mRainbowCounts[0].gameObject, "under").GetComponent<UILabel>();
		}
		
		public void UpdateCoolTime( string cool_time )
		{
			UpdateUserResources();
			
			if( label_rainbow_cool_time_ != null )
			{
				label_rainbow_cool_time_.text = cool_time;
			}
		}

		public void AnimateRainbowValue( int addVal ) {
			// A coroutine cannot be started on an inactive object, so a hidden counter shows the
			// final value directly.
			if (gameObject.activeSelf) {
				// Counting starts from the stored value, e.g. Rainbow 5 and addVal 3 show 6, 7, 8
				// at 0.2 s intervals.
				StartCoroutine(AnimateCounting(NewUserData.Rainbow, addVal));
            }
			else {
				UpdateUserResources();
            }
		}

		public void UpdateUserResources()
		{
			if (is_animate_counting_)
			{
				return;
			}

			// A negative stored count is clamped to 0 in the data itself, not only in the text.
			if (NewUserData.Rainbow < 0)
			{
				NewUserData.Rainbow = 0;
			}

			string strRainbow = Common.Utils.GetThreeDigitCommaStringFormat(NewUserData.Rainbow);
			mRainbowCounts[0].text = strRainbow;
			mRainbowCounts[1].text = strRainbow;
		}

		private IEnumerator AnimateCounting(int o, int add)
		{
			this.is_animate_counting_ = true;
			while( add > 0 ) {
				int val = ++o;
				string str_val = Common.Utils.GetThreeDigitCommaStringFormat(val);
				mRainbowCounts[0].text = str_val;
				mRainbowCounts[1].text = str_val;
				add--;
				yield return new WaitForSeconds( 0.2f );
			}
			this.is_animate_counting_ = false;
			
			// After the flag is cleared, the final text comes from NewUserData.Rainbow, which
			// replaces the counted value if the two differ.
			UpdateUserResources();
		}
	
		private void OnBtnMsgRainbowAdd()
		{
			// Clicks are ignored while the tutorial blocks input, while the profile is moving, or
			// while any of the listed popups is open.
			if (NewTutorialManager.Self.IsBlock)
				return;
			
			if( NewWorldManager.Self.MyProfile.IsMyProfileMoving
				|| UiManager.Inst.popup_.IsOpen( Popup.ePopup.kBuyingCrystal )
				|| UiManager.Inst.popup_.IsOpen( Popup.ePopup.kRechargeRainbow ) 
				|| UiManager.Inst.popup_.IsOpen( Popup.ePopup.kBuyingCompletedForCrystal ) 
				|| UiManager.Inst.popup_.IsOpen( Popup.ePopup.kBuyingCompletedForRainbow )
				|| UiManager.Inst.popup_.IsOpen( Popup.ePopup.kInternetBadConnection )
				|| Popup.GamePopup.WaitResponsePopup.IsOpen() 
			  )
				return ;
	
			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
	
			// Already active popups are shifted left before the recharge popup opens.
			if (UiManager.Inst.popup_.IsActivatePopup())
			{
				Popup.PopupManager.Instance.ShiftAll(MatchThree.eDir.kLeft);
			}

			// The button stays disabled until SetBuyBtnEnable or BuyBtnEnable(true) is called, for
			// example through DeleySetBuyBtnEnable.
			BuyBtnEnable(false);

			var products = Model.GameData.TableData.GetProducts(eProductType.kRainbow);
	
			Popup.GamePopup.RechargeRainbowPopup.Open(products);
		}
	
		public void DeleySetBuyBtnEnable()
		{
			// Invoke finds the method by its name string, so renaming SetBuyBtnEnable silently
			// stops the delayed call.
			Invoke("SetBuyBtnEnable", 0.5f);
		}
	
		public void SetBuyBtnEnable()
		{
			if( btn_rainbow_ != null )
			{
				btn_rainbow_.SetEnabled( true );
			}
		}
	
		public void BuyBtnEnable( bool enable )
		{
			if( btn_rainbow_ != null )
			{
				btn_rainbow_.SetEnabled( enable );
			}
		}
	}
}
