/*
 * Wraps an NGUI button GameObject: every constructor runs Create, which wires a UIButtonMessage to
 * call call_func on target and finds the "Label" child, and most then write localized text into
 * that label through ScriptManager. Afterwards the wrapper can retarget the message, change its
 * function, report whether it is enabled, or enable or disable the UIButton and recolor its label.
 */
using System;
using UnityEngine;

namespace NGUI_Extend
{
	public class NguiButton
	{
		// ボタンホルダから、名前でひっぱってくるより
		// まんま直書きした方が早いので
		// PC / Mobile ビルドのとき お気をつけて
		private const string	kLabelGameObjectName = "Label";
		//
		public GameObject	go_ = null;
		/// <summary>
		/// Reused if already on the GameObject, otherwise added by Create; stays null if Create
		/// received a null go.
		/// </summary>
		UIButtonMessage		btn_msg_ = null;
		public GameObject	label_ = null;

		
		/// <summary>
		/// Fetched in Create only when a UIButtonMessage had to be added; otherwise SetEnabled
		/// looks it up on first use.
		/// </summary>
		private UIButton mUIButton = null;

		public NguiButton ( GameObject go,  GameObject target, string call_func ) 
		{
			Create (go, target, call_func);
		}

		public NguiButton ( GameObject go, string bt_text, GameObject target, string call_func ) 
		{
			Create (go, target, call_func);
			
			// bt_text is written as literal text; the other overloads pass a script ID instead,
			// each enum cast to int.
			Puzzle.Language.ScriptManager.Inst.WriteText(label_,bt_text);
		}
		public NguiButton ( GameObject go,  Puzzle.Language.ePopupScript script_id, GameObject target, string call_func ) 
		{
			Create (go, target, call_func);
			
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_,(int)script_id);
		}
		public NguiButton ( GameObject go,  Puzzle.Language.eGameScript script_id, GameObject target, string call_func ) 
		{
			Create (go, target, call_func);
			
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_, (int)script_id);
		}
		
		public NguiButton ( GameObject go,  Puzzle.Language.eUIScript script_id, GameObject target, string call_func ) 
		{
			Create (go, target, call_func);
			
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_, (int)script_id);
		}
		
		public NguiButton ( GameObject go,  Puzzle.Language.eSocialScript script_id, GameObject target, string call_func ) 
		{
			Create (go, target, call_func);
			
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_, (int)script_id);
		}

		public NguiButton(GameObject go, int script_id,  GameObject target, string call_func)
		{
			Create (go, target, call_func);
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_, script_id);
		}


		private void Create(GameObject go, GameObject target, string call_func)
		{
			if( go == null )
			{
				Debug.Log ("go is null");
				// Leaves go_, btn_msg_ and label_ null, so the text-writing constructors then pass
				// a null label_.
				return;
			}

			go_ = go;
			
			btn_msg_ = go.GetComponent<UIButtonMessage>();
			
			if ( btn_msg_ == null ){
				btn_msg_ = go.AddComponent<UIButtonMessage>();	
				mUIButton = go.GetComponent<UIButton>();
			}
			btn_msg_.target = target;
			btn_msg_.functionName = call_func;
			
			label_ = Common.GO.GetChildNotLog(go_, kLabelGameObjectName);

		}

		public void ChangeTarget(GameObject target)
		{
			btn_msg_.target = target;
		}
		public void ChangeFunc(string name)
		{
			btn_msg_.functionName = name;
		}

		public bool IsEnabled()
		{
			return btn_msg_.enabled;
		}
		
		public void SetEnabled(bool enabled)
		{
			// Any NullReferenceException in the body is swallowed, so SetEnabled returns quietly
			// instead of throwing.
			try{
				if(go_ == null){
					return;
				}
				
				if(mUIButton == null){
					mUIButton = go_.GetComponent<UIButton>();	
				}
				if(mUIButton == null){
					return;	
				}
				
				
				mUIButton.isEnabled = enabled;
				mUIButton.UpdateColor(true);
				
				GameObject dd = Common.GO.GetChild(go_, kLabelGameObjectName);
				if(dd != null){
					UILabel ll = dd.GetComponent<UILabel>();
					if(ll != null){
						// Enabled restores white text; disabled uses the fixed tint given here.
						ll.color = (enabled == true)? new Color(1.0f, 1.0f, 1.0f) : new Color(0.58823529411764705882352941176471f,0.62745098039215686274509803921569f,0.54901960784313725490196078431373f);
					}
				}
			}catch(NullReferenceException){
			}
		}
	}
}
