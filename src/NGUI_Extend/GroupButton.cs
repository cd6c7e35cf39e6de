/*
 * GroupButtonObject forwards a press to a named method on target_, passing id_.
 * NGUIRadioButtonGroup keeps at most one of its listed objects active and records it in select_;
 * Awake fills the list, then activates index 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NGUI_Extend
{
	public class GroupButtonObject : MonoBehaviour
	{
		public const string kBtnMessenger = "OnBtnMessenger";
		//
		public object			id_;			// 識別用ID（hash table index or Array index or collection index)
		public GameObject		target_;		// Call_Func
		public string			call_func_;		// 呼び出し先メソッド
		void OnBtnMessenger(){
			Debug.Log(base.name + " id : " + id_ + " target :" + (target_ != null ? target_.name : "null") + " call func : " + call_func_);
			if (target_ == null) {
				Debug.Log ("target_ is null, id : " + id_);
				return;
			}
			if (string.IsNullOrEmpty(call_func_)) {
				Debug.Log ("call_func_ is null, id : " + id_);
				return;
			}
			// id_ travels as the message argument, so one receiver method can tell which button
			// fired.
			target_.SendMessage(call_func_, id_);
		}
	}

	public class NGUIRadioButtonGroup : MonoBehaviour {
		public GameObject select_;//選択されているボタン
		public List<GameObject> gameObject_group_ = new List<GameObject>();	// 小分類
		void Awake() {
			// 自分自身の子ボタンを設定
			GameObject[] children = Common.GO.GetChildsByOneStep(this.gameObject);
			
			foreach (var child in children) {
				// 自分以外はリストへ
				if (gameObject != child.gameObject) {
					gameObject_group_.Add(child.gameObject);
				}
			}
			// 念のため、１つしか起動しない
			SetActiveOnly (0);
			
			
		}

		void Start () {
			
		}

		public void SetActiveOnly(int idx){
			// A too-large index only logs and leaves activation and select_ unchanged; an empty
			// group hits this from Awake.
			if (idx >= gameObject_group_.Count) {
				Debug.Log("You Have Wrong idx: " + idx + "(group count : " + gameObject_group_.Count + ")\n");
				return;
			}
			for (int i = 0; i < gameObject_group_.Count; ++i) {
				gameObject_group_[i].SetActive(i == idx);	
			}
			select_ = gameObject_group_[idx];
		}

		public void SetActiveOnly(GameObject obj){
			foreach (var now in gameObject_group_) {
				now.SetActive(now == obj);
			}
			// select_ is set even when obj is not in the list, in which case every member is
			// deactivated.
			select_ = obj;
		}
		public void SetActiveOnly(string name){
			// Cleared first so it stays null when no member has that name; with duplicate names
			// all matches activate and the last becomes select_.
			select_ = null;
			foreach (var now in gameObject_group_) {
				now.SetActive(now.name == name);
				if (now.name == name) {
					select_ = now;
				}
			}
		}
	}
	
}
