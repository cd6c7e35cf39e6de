/*
 * Handles a ranking button attached to an existing object. The NGUI button is built in Start, and
 * a click opens the ranking, the Facebook connect popup or a connection popup depending on network
 * and Facebook login state. Start disables the button while logged in to Facebook, and SetActive
 * re-enables it, waiting frame by frame until Start has created the button. On the first Update
 * the button's y position is set from the login state.
 */
using System.Collections;
using UnityEngine;
using Puzzle;

namespace Puzzle.UI
{
	public class RankingBT : MonoBehaviour
	{
		private NGUI_Extend.NguiButton mBT;
		private bool mInit;

		public static RankingBT Create( GameObject go )
		{
			RankingBT rt = go.AddComponent<RankingBT>();
			return rt;
		}
		
		private void Start()
		{
			mInit = false;
			mBT = new NGUI_Extend.NguiButton( Common.GO.GetChild(gameObject, "button"), this.gameObject, "OnBtnMsgRanking" );			
			if(FB.IsLoggedIn)
			{
				mBT.SetEnabled(false);
			}
		}
		
		/// <summary>
		/// Must run as a coroutine; if mBT does not exist yet, it waits one frame and starts a
		/// fresh coroutine that checks again.
		/// </summary>
		public IEnumerator SetActive()
		{
			if(mBT != null)
			{
				mBT.SetEnabled(true);
			}
			else
			{
				yield return null;
				StartCoroutine(SetActive());
			}
		}
		
		private void OnBtnMsgRanking()
		{
			if (Puzzle.Popup.PopupManager.Instance.IsActivatePopup())
				return ;

			// During maintenance or without a login, the connection popup opens with no click
			// sound and the handler stops.
			if(NewNetManager.Self.IsInspect || !NewNetManager.Self.IsLogin)
			{
				Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, false);
				return;
			}

			SoundManager.Inst.Play(eSndEfm.kOnBtnClick);
			if(NewNetManager.Self.IsInspect)
			{
				UiManager.Inst.popup_.CloseAll();
				Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open(null, true);
			}
			else if( FB.IsLoggedIn )
			{
				Puzzle.Popup.GamePopup.NewRanking.Open();
			}
			else
			{
				UiManager.Inst.popup_.Open(Popup.ePopup.kConnectFB);
			}
		}
		
		void Update()
		{
			if(mInit == false)
			{
				mInit = true;
				SetPos();
			}
		}
		
		/// <summary>
		/// Only y changes: -230 when not logged in to Facebook, -343 when logged in.
		/// </summary>
		public void SetPos()
		{
			Vector3 pos = this.transform.localPosition;
			if(FB.IsLoggedIn == false)
			{
				pos.y = -230;
			}
			else
			{
				pos.y = -343;
			}
			this.transform.localPosition = pos;
			this.transform.localPosition = pos;
		}
	}
}
