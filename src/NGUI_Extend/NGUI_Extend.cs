/*
 * Helpers and small wrappers for NGUI objects: static methods set label text and shift, set or
 * count the depths of the widgets and panels under a GameObject, and cover a sprite with a
 * texture. NguiGroupButton reroutes a button's UIButtonMessage to a GroupButtonObject that carries
 * an id, target and function name. NguiSwitchImage and UISpriteGroup each show one child out of a
 * set, selected by name or index. Failing inputs are logged with Debug.Log and then skipped rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NGUI_Extend
{
	public class NguiExtendUtils 
	{
		static public void SetUILableText(GameObject go, string text)
		{
			// A null go is ignored without a log, while a go without a UILabel is logged and left
			// unchanged.
			if(go != null)
			{
				UILabel label = go.GetComponent<UILabel> ();
				if(label == null) {
					Debug.Log("is not UILabel GameObject");
					return;
				}
				label.text = text;
			}
		}

		static public void SetUIDepth(GameObject go, int depth)
		{
			UIWidget[] widget_infos = Common.GO.GetComponentsWithIncludingChild<UIWidget> (go) as UIWidget[];
			foreach(UIWidget widget in widget_infos) {
				widget.depth = depth;
			}
		}

		/// <summary>
		/// Unlike IncreaseUIDepth, which moves only widgets, this adds the same offset to panels as
		/// well, so their relative order is kept.
		/// </summary>
		static public void ChangeUIDepth(GameObject go, int depth)
		{
			UIWidget[] widget_infos = Common.GO.GetComponentsWithIncludingChild<UIWidget> (go) as UIWidget[];
			foreach(UIWidget widget in widget_infos) {
				int _d = widget.depth;
				widget.depth = _d + depth;
			}

			UIPanel[] panel_infos = Common.GO.GetComponentsWithIncludingChild<UIPanel> (go) as UIPanel[];
			foreach(UIPanel panel in panel_infos) {
				int _d = panel.depth;
				panel.depth = _d + depth;
			}
		}
		
		/// <summary>
		/// Counts how many widgets and panels sit at each depth value. For example, widgets at 2, 2
		/// and 5 and one panel at 5 give {2: 2, 5: 2}.
		/// </summary>
		static public Dictionary<int, int> GetDepthInfo(GameObject go)
		{
			Dictionary<int, int> depth_and_count = new Dictionary<int, int> ();

			UIWidget[] widget_infos = Common.GO.GetComponentsWithIncludingChild<UIWidget> (go) as UIWidget[];
			foreach(UIWidget widget in widget_infos) {
				if(depth_and_count.ContainsKey(widget.depth)) {
					depth_and_count[widget.depth] += 1;
				}
				else {
					depth_and_count.Add(widget.depth, 1);
				}
			}
			
			UIPanel[] panel_infos = Common.GO.GetComponentsWithIncludingChild<UIPanel> (go) as UIPanel[];
			foreach(UIPanel panel in panel_infos) {
				if(depth_and_count.ContainsKey(panel.depth)) {
					depth_and_count[panel.depth] += 1;
				}
				else {
					depth_and_count.Add(panel.depth, 1);
				}
			}

			return depth_and_count;
		}

		static public void IncreaseUIDepth(GameObject go, int increase)
		{
			UIWidget[] widget_infos = Common.GO.GetComponentsWithIncludingChild<UIWidget> (go) as UIWidget[];
			foreach(UIWidget widget in widget_infos) {
				int _d = widget.depth;
				widget.depth = _d + increase;
			}
		}

		static public void DecreaseUIDepth(GameObject go, int decrease)
		{
			// The decrease is negated and passed on, so a decrease of 3 adds -3 to each widget
			// depth.
			IncreaseUIDepth (go, decrease * -1);
		}

		static public void RelocateUISpriteToTexture2D(
			UISprite org_spr,
			Texture2D tex)
		{
			if(org_spr == null) {
				Debug.Log("UISprite org_spr is null");
				return;
			}
			
			if(tex == null) {
				Debug.Log("Textrue2D tex is null");
				return;
			}

			// The new object gets a UITexture the same size as the sprite, one depth higher so
			// that it draws above it.
			GameObject ui_sprite_go = new GameObject("new_spr");
			Common.GO.SetFamilyAndNormalize(org_spr.gameObject, ui_sprite_go);
			UITexture ui_texture = ui_sprite_go.AddComponent<UITexture>();
			ui_texture.mainTexture = tex;
			ui_texture.width = org_spr.width;
			ui_texture.height = org_spr.height;
			ui_texture.depth = org_spr.depth+1;
	    }
	}

	public class NguiGroupButton
	{
		private const string kLabelGameObjectName	= "Label";
		public GameObject go_ = null;
		private UIButtonMessage btn_msg_ = null;
		private GameObject label_ = null;

		public NguiGroupButton(GameObject go, 
		                       Puzzle.Language.ePopupScript script_id,
		                       GameObject target, string call_func, object id)
		{
			Create(go, target, call_func, id);
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_, (int)script_id);
		}

		public NguiGroupButton(GameObject go,
		                       Puzzle.Language.eNotiScript script_id,
		                       GameObject target, string call_func, object id)
		{
			Create(go, target, call_func, id);
			Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(label_, (int)script_id);
		}

		public NguiGroupButton(GameObject go, GameObject target, string call_func, object id)
		{
			Create(go, target, call_func, id);
		}

		private void Create(GameObject go, GameObject target, string call_func, object id)
		{
			if(go != null) {
				go_ = go;

				// The GroupButtonObject stores the id, target and function name that the button's
				// messages are meant to reach.
				GroupButtonObject group_btn = go_.AddComponent<GroupButtonObject>();
				group_btn.id_ = id;
				group_btn.target_ = target;
				group_btn.call_func_ = call_func;

				// This looks up a child named "Label". Its result is what the script-id
				// constructors write their localized text into.
				label_ = Common.GO.GetChildNotLog(go_, kLabelGameObjectName);

				btn_msg_ = go.GetComponent<UIButtonMessage>();
				if(btn_msg_ != null) {
					// Points the UIButtonMessage at the button's own object and its
					// "OnBtnMessenger" call, instead of at the caller's target.
					btn_msg_.target = go_;
					btn_msg_.functionName = "OnBtnMessenger";
				}
				else {
					Debug.Log("btn_msg_ is null");
				}
			}
			else {
				Debug.Log("go is null");
			}
		}
	}

	public class NguiSwitchImage
	{
		private GameObject go_ = null;
		private Dictionary<string, GameObject> images_ = new Dictionary<string, GameObject>();

		public NguiSwitchImage(GameObject go, string name)
		{
			if(go != null) {
				go_ = go;
				
				// Each direct child is keyed by its name. Dictionary.Add throws if two children
				// share a name.
				GameObject[] child_gos = Common.GO.GetChildsByOneStep(go);
				foreach(GameObject child_go in child_gos) {
					images_.Add(child_go.name, child_go);
				}

				SetImage(name);
			}
			else {
				Debug.Log("NguiSwitchImage go is null");
			}
		}
		
		public void SetImage(string name)
		{
			// An unknown name is only logged, and whatever was shown before stays shown.
			if(images_.ContainsKey(name)) {
				DisableImageAll();
				images_[name].active = true;
			}
			else {
				Debug.Log("not contains key  : " + name);
			}
		}

		public void DisableImageAll()
		{
			foreach(KeyValuePair<string, GameObject> pair in images_) {
				pair.Value.active  = false;
			}
		}
	}

	class UISpriteGroup : MonoBehaviour
	{
		public UISprite select_ = null;
		public List<UISprite> gameObject_group_ = null;
		/// <summary>
		/// The list is built in the constructor so that Awake can fill it.
		/// </summary>
		public UISpriteGroup() 
		{
			gameObject_group_ = new List<UISprite>();
		}
		
		// Use this for initialization
		void Awake () {
			// Collects the UISprite of each direct child other than this object, then shows only
			// the first one.
			GameObject[] objs = Common.GO.GetChildsByOneStep(this.gameObject);
			foreach(GameObject obj in objs)
			{
				if(this.gameObject != obj.gameObject) {
					UISprite spr = obj.GetComponent<UISprite>();
					gameObject_group_.Add(spr);
				}
			}

			SetActiveOnly(0);			
		}
		
		void Start () {
		}

	    public void SetActiveOnly(int idx)
	    {
	        if(idx >= gameObject_group_.Count)
	        {
	            Debug.Log("You Have Wrong idx: "
	                      + idx
	                      + "(group count : "
	                      + gameObject_group_.Count
	                      + ")\n");
	            return;
	        }
	        
	        for(int i = 0; i < gameObject_group_.Count; ++i)
	        {
	            // Only the entry at idx is enabled. For idx 1 of three sprites this gives false,
	            // true, false.
	            gameObject_group_[i].enabled = (i == idx);
	        }

			select_ = gameObject_group_[idx];
	    }

	    public void SetActiveOnly(string name)
	    {
			// select_ stays null when no sprite has this name. If several sprites share the name,
			// all of them are enabled and the last becomes select_.
			select_ = null;
	        foreach(UISprite yuiSprite in gameObject_group_)
	        {
	            yuiSprite.enabled = (yuiSprite.name == name);
				if(yuiSprite.name == name) {
					select_ = yuiSprite;
				}
	        }
	    }
	}
}
