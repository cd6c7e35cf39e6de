/*
 * Shows a popup listing up to three stages that have fewer than three stars, plus the player's
 * star count and the target star count. Tapping a listed stage closes this popup and opens the
 * stage entry popup for that stage. The static Open does nothing if another popup is active;
 * otherwise it opens the popup and fills the instance fields. Start, which Unity calls later,
 * reads those fields to build the labels and one button per stage.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MatchThree;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup {
  public class UnderConstructionPopup : PopupObjectWithPrefabData {
    NguiButton                btn_close_;
    List<NguiGroupButton>     btn_less_than_3_star_ = new List<NguiGroupButton>();
    /// <summary>
    /// Maps a world stage number to its star count, copied from the argument to Open and capped at
    /// three entries.
    /// </summary>
    Dictionary<short, int>    less_than_3_star_stage_ = new Dictionary<short, int>();
    int                       my_star_count_;
    int                       target_star_count_;

    // ==================
    // public/protected
    // ==================

    static public void Open( Dictionary<short, int> less_than_3_star_sgates, int my_star_count, int target_star_count ) {
      if( PopupManager.Instance.IsActivatePopup() ) {
        Debug.Log( "can not open UnderConstructionPopup. already another popup active" );
        return;
      }
      PopupObject po = UiManager.Inst.popup_.Open( ePopup.kUnderConstruction );
      UnderConstructionPopup ccp = po.gameObject.GetComponent< UnderConstructionPopup>();
      ccp.my_star_count_ = my_star_count;
      ccp.target_star_count_ = target_star_count;
      Debug.Log( less_than_3_star_sgates.Count );
      foreach ( var r in less_than_3_star_sgates ) {
        ccp.less_than_3_star_stage_.Add( r.Key, r.Value ); 
        // The check comes after Add, so the loop stops once three entries are stored; a five-entry
        // input keeps the first three in enumeration order.
        if ( ccp.less_than_3_star_stage_.Count > 2 ) {
          break;
        }
      }
    }

    void Start() {
      res_ = LoadInstantiateAndSettingDepthWithTitle( ePopupScript.kUnderConstructionTitle );

      btn_close_ = new NguiButton( res_.GetChild( PrefabInfo.GetValue( "btn_close" ) ), this.gameObject, "OnBtnMsgClose" );
      ScriptManager.Inst.WriteTextWithScriptID( res_.GetChild( PrefabInfo.GetValue( "label_contents" ) ), ePopupScript.kUnderConstructionContents );

      UiManager.TextString( res_.GetChild( PrefabInfo.GetValue( "label_my_star" ) ), my_star_count_.ToString() );
      UiManager.TextString( res_.GetChild( PrefabInfo.GetValue( "label_target_star" ) ), target_star_count_.ToString() );

      int layer = LayerMask.NameToLayer( "PopupLayer" );
      int index = 0;
      // Rows are 110 apart and the first sits n*55 above -400, so the list is always centred on
      // -345. With 3 stages the rows are at -235, -345 and -455; with 1 stage the single row is at
      // -345.
      float top = -400.0f + less_than_3_star_stage_.Count * 55.0f;
      foreach ( KeyValuePair<short, int> kv in less_than_3_star_stage_ ) {
        // The post-increment gives the row offsets 0, -110 and -220 in dictionary order.
        GameObject item = CreateAndSetStageButton( kv.Key, kv.Value, top + ( (index ++ )* -110.0f ) );
        // The stage number is stored with the button and passed back to OnBtnMsgSelectStage when
        // it is pressed.
        btn_less_than_3_star_.Add( new NguiGroupButton( item, this.gameObject, "OnBtnMsgSelectStage", kv.Key ) );
        Common.GO.SetLayer( item, layer );
      }
      In( 0.0f );
    }

    /// <summary>
    /// Clones one stage row, gives it a depth of id_*10, and parents it under the "content" child.
    /// It then sets the row's y position, its number label and its stars.
    /// </summary>
    GameObject CreateAndSetStageButton( short stage, int star_count, float y ) {
      Debug.Log( res_.GetChild( PrefabInfo.GetValue( "content" ) ) );
      GameObject result = ResourcePool.Clone( eResId.kUnCompleteStage );
      result.ChangeUIDepth( id_ * 10 );
      res_.GetChild( PrefabInfo.GetValue( "content" ) ).SetFamilyAndNormalize( result );
      result.PositionToY( y );
      UiManager.TextString( result.GetChild( "Label_num" ), stage.ToString() );
      // Star i is visible when i <= star_count. A count of 2 shows star_1 and star_2 and hides
      // star_3; a count of 0 hides all three.
      for ( int i = 1; i < 4; i ++ ) {
        UISprite sp = result.GetChild( new string[]{ "star", "star_" + i } ).GetComponent<UISprite>();
        if ( sp != null )
          sp.enabled = i <= star_count;
      }
      return result;
    }

    void OnBtnMsgClose() {
      SoundManager.Inst.Play( eSndEfm.kClosePopup );
      PopupManager.Close( this );
    }

    /// <summary>
    /// The id is a world stage number, split into an episode number and a stage number before the
    /// stage popup opens.
    /// </summary>
    void OnBtnMsgSelectStage( short id ) {
      Debug.Log( "OnBtnMsgSelectStage:" + id + "\n" );
      PopupManager.Close( this );
      int episode = NewWorldManager.GetEpisodeNoForWorldStageNo( id );
      int stage = NewWorldManager.GetStageNoForWorldStageNo( id );
      NewStageInPopup.Open( episode, stage );
    }
  } // UnderConstructionPopup
}
