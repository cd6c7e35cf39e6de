/*
 * Confirms a store payment by polling the server once a second until the purchase shows up or the
 * time limit passes. A self purchase succeeds when a reloaded crystal count is higher than the
 * count taken at the start, and a gift succeeds when the order history contains the request id.
 * The server callbacks OnAssetStateLoad and OnOrderHistoryCheck report results and allow the next
 * request. Success opens the completion popup and, for a self purchase, credits the crystals
 * locally; failure reports the error and shows a network error. PlayLogger gathers per-stage play
 * statistics and sends them as JSON when the stage result is known.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Puzzle.UI;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;

namespace Puzzle
{
  public class PaymentResult
  {
		public bool is_completed_check_ = false;
		public bool result_ = false;	// true : success, false ; fail
  }

  public class PaymentResultChecker : MonoBehaviour
	{
		private const string kCheckerName = "PaymentChecker";
	  private static PaymentResultChecker inst_ = null;
		/// <summary>
		/// Finds the object named PaymentChecker or creates it, then reuses or adds the component,
		/// so repeated calls share one checker.
		/// </summary>
		public static PaymentResultChecker Inst
		{
			get
			{
				if( inst_ == null )
				{
					GameObject go = GameObject.Find( kCheckerName );
					if( go == null )
						go = new GameObject( kCheckerName );
					inst_ = go.GetComponent<PaymentResultChecker>();

					if( inst_ == null )
						inst_ = go.AddComponent<PaymentResultChecker>();
				}
				return inst_;
			}
		}

		[SerializeField]
		private Global.eIAP		iap_type_ = Global.eIAP.kNone;
    [SerializeField]
    private Global.eIAPBuyingType  buying_type_ = Global.eIAPBuyingType.kSelf;
    [SerializeField]
    private string			request_id_ = string.Empty;
		
		[SerializeField]
		private int				check_count_ = 0;
		[SerializeField]
		private bool				is_completed_check_ = false;
		/// <summary>
		/// is_doing_check_ is true while a polling coroutine runs. is_doing_sended_ is true while a
		/// server request is outstanding and is cleared by the server callbacks.
		/// </summary>
		private bool			is_doing_check_ = false;
		private bool			is_doing_sended_ = false;

		/// <summary>
		/// Crystal count before the purchase; the self check succeeds only when a reloaded count is
		/// strictly greater.
		/// </summary>
		private int				start_crystal_count_ = 0;
		private bool			result_ = false;
    private int cut_ = 0;

    /// <summary>
    /// Number of one-second ticks allowed. The counter is compared with &gt; after it is
    /// incremented, so failure comes on the eleventh tick, about eleven seconds after the start.
    /// </summary>
    private float time_out_ = 10f; //10초

    public bool IsDoingCheck_
    {
      get { return is_doing_check_; }
    }

		public static void StartChecker( Global.eIAP iap_type, Global.eIAPBuyingType buying_type, string request_id, int start_crystal_count )
		{
			Inst.Init( iap_type, buying_type, request_id, start_crystal_count );
		}

		/// <summary>
		/// A second start while a check is running is ignored, and the running check keeps its
		/// type, request id and start count. The coroutine is started by name.
		/// </summary>
		private void Init( Global.eIAP iap_type, Global.eIAPBuyingType buying_type, string request_id, int start_crystal_count )
		{
			// 이미 검사중이면 다시 시작하지 않는다.
			if( is_doing_check_ == true )
        return;

      cut_ = 0;
			iap_type_ = iap_type;
			buying_type_ = buying_type;
			request_id_ = request_id;


			// 초기화
			result_				= false;
			check_count_		= 0;
			is_completed_check_ = false;
			is_doing_check_		= false;
			is_doing_sended_	= false;
			start_crystal_count_ = start_crystal_count;

			if( buying_type_ == Global.eIAPBuyingType.kSelf )
      {
				StartCoroutine( "CheckPaymentSelf"  );
      }
			else
      {
				StartCoroutine( "CheckPaymentGift" );
      }      
		}
		
		/// <summary>
		/// Each pass waits one second, checks the timeout, then sends a new asset and rainbow state
		/// request only if none is outstanding, so at most one is in flight. The loop ends once
		/// PaymentSuccess or PaymentFail clears is_doing_check_.
		/// </summary>
		IEnumerator CheckPaymentSelf()
		{
			is_doing_check_ = true;
      float t = 0;
			while( is_doing_check_ )
			{
				yield return new WaitForSeconds( 1.0f );
        t++;
        if (result_ == false && t > time_out_)
        {
          PaymentFail();
          break;
        }

				if( result_ == false && is_doing_sended_ == false )
				{
					is_doing_sended_ = true;

					NewNetManager.Self.LoadAssetState( null );
					NewNetManager.Self.UpdateRainbowState();
				}
      }
		}

		/// <summary>
		/// Same timing as the self check, but it looks up the order history by request id and
		/// leaves as soon as result_ is true.
		/// </summary>
		IEnumerator CheckPaymentGift()
		{
			is_doing_check_ = true;
      float t = 0;
			while( is_doing_check_ )
			{
				yield return new WaitForSeconds( 1.0f );
				if( result_ )
					break;
        t++;
        if (result_ == false && t > time_out_)
        {
          PaymentFail();
          break;
        }

				if( is_doing_sended_ == false )
				{
					is_doing_sended_ = true;

					NewNetManager.Self.CheckOrderHistoryByRequestId( request_id_ );
				}
			}
		}

		/// <summary>
		/// Each reply allows the next request. For example, with 100 crystals at the start, a reply
		/// of 100 keeps polling and a reply of 120 counts as success; the rainbow value is not
		/// used.
		/// </summary>
		public void OnAssetStateLoad( int rainbow, int crystal )
		{
			is_doing_sended_ = false;
			// 요청전 크리스탈 값보다 갱신될 값이 더 많을 경우
			if( start_crystal_count_ < crystal )
			{
				PaymentSuccess();
			}
		}

		public void OnOrderHistoryCheck( bool is_exist_reqeust_id )
		{
			is_doing_sended_ = false;
			// 같은 리퀘스트 아이디가 있다면
			if( is_exist_reqeust_id == true )
			{
				PaymentSuccess();
			}
		}
		
		/// <summary>
		/// Looks up the table key for the current platform, country, buying type and product, then
		/// finds the purchase data row whose id_ matches. Its amount, store id and price string
		/// fill the completion popup.
		/// </summary>
		private void PaymentSuccess()
		{
			Debug.Log( string.Format( "payment success - {0}", buying_type_ ) );
			is_doing_check_ = false;
			is_completed_check_ = true;
			result_ = true;

			// 가격표 index
			int iap_index = Model.GameData.TableKey.GetIAP( IapSettings.Inst.IapPlatform, IapSettings.Inst.Country, buying_type_, iap_type_ );

			Debug.Log( iap_index );
			Debug.Log( 222222222222 );
			// store 아이디로 뽑아낸 가격, 물품 정보
			ModelInAppPurchase_Data.Data iap_data = null;
			for( int i = 0; i < NewDataManager.InAppPurchaseData.datas.Count ; ++i )
			{
				Debug.Log( "NewDataManager.InAppPurchaseData.datas[i].id_ : " + NewDataManager.InAppPurchaseData.datas[i].id_ );
				if( NewDataManager.InAppPurchaseData.datas[i].id_ == iap_index )
				{
					iap_data = NewDataManager.InAppPurchaseData.datas[i];
					break;
				}
			}
			Debug.Log( iap_data );
			BuyingCompletedForCrystalPopup.Open( iap_data.amount_, iap_data.platform_id_, iap_data.cash_price_ );

			Debug.Log( 1 );
			// Only a self purchase credits crystals locally. In match-three the amount is added
			// and the HUD refreshed; elsewhere the HUD animation reads the old Crystal value
			// before IncreaseCrystal adds the amount.
			if( buying_type_ == Global.eIAPBuyingType.kSelf )
			{
				if( GameManager.Scene == GameManager.eScene.kMatch3 )
				{
					NewUserData.IncreaseCrystal( iap_data.amount_ );
					UiManager.Inst.hud_.UpdateUserResources();
				}
				else
				{
					Debug.Log( 2 );
					UiManager.Inst.hud_.AnimateCrystalValue( NewUserData.Crystal, iap_data.amount_ );
					Debug.Log( 3 );
					NewUserData.IncreaseCrystal( iap_data.amount_ );
					Debug.Log( 4 );
				}
			}
		}

		/// <summary>
		/// Reports the failure, closes the waiting popup and opens the network error popup, then
		/// marks the check as finished without success, which ends the polling loop.
		/// </summary>
		private void PaymentFail()
		{
			string log = string.Format( "payment fail - {0}", buying_type_ );
			Debug.Log( log );

			ExceptionHandler.Self.HandleLog( log, string.Empty, -20001, "PaymentFail" );

			WaitResponsePopup.Close();
			UiManager.Inst.popup_.Open( ePopup.kNetError, "payment fail", true );

      is_doing_check_ = false;
      is_completed_check_ = true;
      result_ = false;
    }
  }
}

/// <summary>
/// Call Init at stage start, UseTurn and BuyTurn during play, then UpdateResult once to fill in the
/// result and send the record.
/// </summary>
public class PlayLogger
{
  private Puzzle.Global.ePlatformType platform_type_;
  private int user_id_;
  private short world_stage_no_;
  private Puzzle.Model.eStageType stage_type_;
  private Puzzle.Model.eStageGoalType goal_type_;
  private List<Puzzle.Global.eHeroType> heroes_ = new List<Puzzle.Global.eHeroType>();
  private int play_time_;
  private bool is_clear_, is_quit_, is_retry_;
  private int limit_turn_, used_turn_, remaining_turn_;
  private int turn_buy_count_;
  private int score_, star_count_, total_star_count_;
  private float start_time_, end_time_;

  public int UserId { get { return user_id_; } }
  public short WorldStageNo { get { return world_stage_no_; } }
  public Puzzle.Model.eStageType StageType { get { return stage_type_; } }
  public Puzzle.Model.eStageGoalType GoalType { get { return goal_type_; } }
  public List<Puzzle.Global.eHeroType> Heroes { get { return heroes_; } }
  public int PlayTime { get { return play_time_; } }
  public int LimitTurn { get { return limit_turn_; } }
  public int UsedTurn { get { return used_turn_; } }
  public int RemainingTurn { get { return remaining_turn_; } }
  public int TurnBuyCount { get { return turn_buy_count_; } }
  public int Score { get { return score_; } }
  public int StarCount { get { return star_count_; } }
  public int TotalStarCount { get { return total_star_count_; } }

  /// <summary>
  /// Resets the counters and records the start as Time.time. The platform type is fixed to kAOS,
  /// the user id comes from NewUserData, and heroes_ holds the caller's list object rather than a
  /// copy.
  /// </summary>
  public void Init(short world_stage_no, Puzzle.Model.eStageType stage_type, Puzzle.Model.eStageGoalType goal_type, List<Puzzle.Global.eHeroType> heroes, int limit_turn)
  {
    platform_type_ = Puzzle.Global.ePlatformType.kAOS;
    start_time_ = Time.time;
    user_id_ = NewUserData.UserID;
    world_stage_no_ = world_stage_no;
    stage_type_ = stage_type;
    goal_type_ = goal_type;
    heroes_ = heroes;
    play_time_ = 0;
    is_clear_ = false;
    is_quit_ = false;
    is_retry_ = false;
    limit_turn_ = limit_turn;
    used_turn_ = 0;
    remaining_turn_ = 0;
    turn_buy_count_ = 0;
    score_ = 0;
    star_count_ = 0;
    total_star_count_ = 0;
    end_time_ = 0.0f;
  }

  public void UseTurn()
  {
    ++ used_turn_;
  }

  public void BuyTurn()
  {
    ++ turn_buy_count_;
  }

  public void UseSkill(Puzzle.Global.eHeroType hero_type)
  {

  }

  public void CollectTile(MatchThree.eTileType tile_type, int tile_count, int bonus_count)
  {
    
  }

  /// <summary>
  /// Play time is the Time.time difference since Init, truncated to whole seconds: a start of 12.4
  /// and an end of 95.9 give 83.
  /// </summary>
  public void UpdateResult(bool clear, int score, int star_count, int remaining_turn, bool is_quit, bool is_retry)
  {
    is_clear_ = clear;
    is_quit_ = is_quit;
    is_retry_ = is_retry;
    score_ = score;
    star_count_ = star_count;
    remaining_turn_ = remaining_turn;
    end_time_ = Time.time;
    play_time_ = (int)( end_time_ - start_time_ );

    NewNetManager.Self.LogPlayHistory( GameSettings.Inst.GetLogServerHost(), ToJsonString(), 5900, "logPlayHistory", true );
  }

  /// <summary>
  /// Every field is written as a string, so numbers keep their text form and booleans appear as
  /// "True" or "False". The country is read from NewUserData at the time of the call.
  /// </summary>
  public string ToJsonString()
  {
    JSONObject obj = new JSONObject( JSONObject.Type.OBJECT );
    obj.AddField( "platform_type_", platform_type_.ToString() );
    obj.AddField( "user_id_", user_id_.ToString() );
    obj.AddField( "world_stage_no_", world_stage_no_.ToString() );
    obj.AddField( "stage_type_", stage_type_.ToString() );
    obj.AddField( "goal_type_", goal_type_.ToString() );
    obj.AddField( "play_time_", play_time_.ToString() );
    obj.AddField( "is_clear_", is_clear_.ToString() );
    obj.AddField( "is_quit_", is_quit_.ToString() );
    obj.AddField( "is_retry_", is_retry_.ToString() );
    obj.AddField( "limit_turn_", limit_turn_.ToString() );
    obj.AddField( "used_turn_", used_turn_.ToString() );
    obj.AddField( "remaining_turn_", remaining_turn_.ToString() );
    obj.AddField( "score_", score_.ToString() );
    obj.AddField( "star_count_", star_count_.ToString() );
    obj.AddField( "total_star_count_", total_star_count_.ToString() );
    obj.AddField( "turn_buy_count_", turn_buy_count_.ToString() );
    obj.AddField( "country_", NewUserData.Country );
    obj.AddField( "start_time_", start_time_.ToString() );
    obj.AddField( "end_time_", end_time_.ToString() );

    return obj.Print( false );
  }
}
