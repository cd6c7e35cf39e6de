/*
 * Keeps the rainbow count recharging. StartCoolTime starts one coroutine that runs once a second;
 * it turns the time elapsed since NewUserData.RainbowCoolTime into whole recharges, capped at the
 * table maximum, and saves the user data. It then pushes either a countdown or "max" to the HUD.
 * GetCoolTimeForTextFormat returns the last text the coroutine produced.
 */
using System.Collections;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle
{
  public class RainbowCoolTimeManager : MonoBehaviour
  {
    private const string kGameObjectName = "RainbowCoolTime";
    /// <summary>
    /// Cool time value that MakeCoolTimeTextFormat shows as "max".
    /// </summary>
    private const int kMaxChargeCoolTime = -1;
    private static RainbowCoolTimeManager inst_ = null;
    private bool is_start_ = false;
		private int cut_load_asset_state_ = 0;

		//초기화시 보여질 문구로 게임에서는 보여지면 안될텐데..
		//만약 보여진다면 로직을 확인해야할 필요가 있음.
		private string cool_time_for_text_format_ = "not yet init";

    public static RainbowCoolTimeManager Inst
    {
      get
      {
        if( inst_ == null )
        {
          GameObject go = GameObject.Find( kGameObjectName );

          if( go == null )
            go = new GameObject( kGameObjectName );
          
          inst_ = go.GetComponent<RainbowCoolTimeManager>();
          if( inst_ == null )
            inst_ = go.AddComponent<RainbowCoolTimeManager>();
        }
        return inst_;
      }
    }

    public static void StartCoolTime()
    {
      if( Inst == null )
      {
        Debug.Log( "not created rainbow cool time manager!" );
        return;
      }

      // is_start_ is set inside the coroutine before its first yield, which runs within
      // StartCoroutine itself, so a second call does not start another loop.
      if( Inst.is_start_ == false )
        Inst.StartCoroutine( Inst.UpdateForOneSecond() );
    }

    private IEnumerator UpdateForOneSecond()
    {
			is_start_ = true;

			int coolTime = Model.GameData.TableData.GetDefaultSetting( Global.eDefaultSetting.kCoolTimeForRainbow );
			if( UiManager.Inst.hud_ != null )
				UiManager.Inst.hud_.UpdateUserResources();

			while( true )
			{
				int max_rainbow = Model.GameData.TableData.GetDefaultSetting( Global.eDefaultSetting.kMaxCountForRainbow );
				if( NewUserData.Rainbow >= max_rainbow )
				{
					cool_time_for_text_format_ = "max";
				}
				else
				{
					var time = NewUserData.RainbowCoolTime;
					// Example with a 300 second cool time: 700 elapsed seconds become 701, so 2
					// rainbows are added and 101 seconds remain. RainbowCoolTime moves to now
					// minus 101 seconds, and 199 seconds show as "03:19". The added count is
					// capped by max_rainbow, but the leftover seconds are kept.
					int lastCooltime = ( int )( System.DateTime.Now - time ).TotalSeconds;
					lastCooltime += 1;
					if( lastCooltime > coolTime )
					{
						var count = lastCooltime / coolTime;
						lastCooltime -= count * coolTime;

						var lastTime = System.DateTime.Now.AddSeconds( -lastCooltime );
						NewUserData.RainbowCoolTime = lastTime;

						NewUserData.Rainbow = Mathf.Min( max_rainbow, NewUserData.Rainbow + count );
						NewUserData.RainbowCoolTime = lastTime;

						NewUserData.Self.Save();
					}

					// 쿨타임이 만땅이라면
					if( NewUserData.Rainbow >= max_rainbow )
					{
						cool_time_for_text_format_ = "max";
					}
					else
					{
						cool_time_for_text_format_ = MakeCoolTimeTextFormat( coolTime - lastCooltime );
					}
				}

				if( UiManager.Inst.hud_ != null )
				{
					UiManager.Inst.hud_.UpdateRainbowUi( cool_time_for_text_format_ );
				}

				yield return new WaitForSeconds( 1f );
			}
    }

    private string MakeCoolTimeTextFormat( int cool_time )
    {
      string text = string.Empty;

      // -100 or less shows "00:00", -1 shows "max", other negatives clamp to zero, and anything
      // else shows minutes and seconds: 199 gives "03:19". Minutes are not limited to two digits.
      if( cool_time <= -100 )
      {
        text = "00:00";
      }
			else if( cool_time == kMaxChargeCoolTime )
      {
        text = "max";
      }
      else
      {
        if( cool_time < 0 )
          cool_time = 0;

        text = string.Format( "{0:D2}:{1:D2}", cool_time / 60, cool_time % 60 );
      }

      return text;
    }

    public static string GetCoolTimeForTextFormat()
    {
      return Inst.cool_time_for_text_format_;
    }
  }
}
