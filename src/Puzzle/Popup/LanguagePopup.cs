/*
 * Shows the language list used by the settings popup. Start keeps only visible rows from the
 * language table, sorts them by order_, loads the prefab, sizes the frame and adds a full-screen
 * collider that closes the list. The first Update builds one slot per language, applies the stored
 * user language and hides the list; the owner then calls Open and Close to toggle it. Picking a
 * language applies it, stores it in NewUserData and, when it differs from the language recorded at
 * Open, closes every popup, opens a new settings popup and destroys this one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Popup.GamePopup;
using Puzzle.UI;
using NGUI_Extend;
namespace Puzzle.Popup
{
    namespace GamePopup
    {
        class LanguagePopup : PopupObjectWithPrefabData
        {
            /// <summary>
            /// Guards Update, so the slots are built only once, on the first frame after Start.
            /// </summary>
            private bool is_init_ = false;
            private UISprite mFrame;
            private List<NguiGroupButton> language_btn_group_ = new List<NguiGroupButton>();
            /// <summary>
            /// Maps each language to its slot; OnBtnMsgSelect uses it both to check a pick and to
            /// move the selected icon.
            /// </summary>
            private Dictionary<eLanguageType, GameObject> language_go_group_ = new Dictionary<eLanguageType,GameObject>();
            private eLanguageType select_language_;
            public eLanguageType SelectLanguage
            {
                get { return select_language_; }
            }

            /// <summary>
            /// The language in effect when the list was last opened or built; Close compares
            /// against it to decide whether the UI must be rebuilt.
            /// </summary>
            private eLanguageType ori_select_language_;

            private List<ModelLanguage_Data.Data> mLanguageList = new List<ModelLanguage_Data.Data>();
            private bool is_font_download_ = false;
            

            void Start()
            {
                is_font_download_ = false;

                List<ModelLanguage_Data.Data> datas = NewDataManager.LanguageData.datas;
                foreach (ModelLanguage_Data.Data data in datas)
                {
                    if(data.is_visible_ == 1)
                        mLanguageList.Add(data);
                }
                mLanguageList.Sort(CompareLanguage);

                res_ = Common.Res.LoadInstantiateAndNormalize(PopupManager.Obj, GetPopupPrefabPath(type_), out Common.Res.result_);
                NguiExtendUtils.ChangeUIDepth(res_, depth_);

				// A 2048x2048 collider on the root catches taps that miss a slot and sends Close
				// to this object, so tapping off the list dismisses it.
				BoxCollider col = res_.AddComponent<BoxCollider>();
				col.size = new Vector3 (2048.0f, 2048.0f, 1.0f);
              
				UIButtonMessage button = res_.AddComponent<UIButtonMessage>();
				button.target = gameObject;
				button.functionName = "Close";
                mFrame = Common.GO.GetChild(res_, PrefabInfo.GetValue("frame")).GetComponent<UISprite>();

                // Below eight rows the frame fits the list as 10 + 100*count - 1, so 5 rows give
                // 509; from eight rows on, the height is capped at 759.
                if (mLanguageList.Count < 8)
                {
                    mFrame.height = 10 + ((100 * mLanguageList.Count) - 1);
                }
                else
                {
                    mFrame.height = 759;
                }


                InitPosAndLayer(250f);
                is_init_ = false;
            }

            private void Update()
            {
                if (is_init_)
                    return;

                int position_adjust = 0;
                GameObject scroll = Common.GO.GetChild(res_, PrefabInfo.GetValue("scroll_view"));
                int userLanguage = (int)NewUserData.Language;
                // The stored value is clamped to at most 18 before the cast; SetLanguage also
                // applies that language and writes it back to NewUserData.
                SetLanguage((eLanguageType)Math.Min(userLanguage,18));
                foreach (ModelLanguage_Data.Data data in mLanguageList)
                {
                    if(data.is_visible_ == 0)
                        continue;
                    // Slots step down 100 units from y 100, giving 100, 0, -100 and so on in
                    // sorted order.
                    GameObject go = CreateSlotAndSetPosition(scroll, data, new Vector3(0.0f, (100 -100 * position_adjust++)));
                    go.name = "slot_" + data.value_;
                    // Each group button passes its eLanguageType to OnBtnMsgSelect.
                    language_btn_group_.Add(new NguiGroupButton(go, gameObject, "OnBtnMsgSelect", GetLanguageType(data.value_)));
                    eLanguageType language = (GetLanguageType(data.value_));
                    // Two visible rows with the same value_ would make Dictionary.Add throw.
                    language_go_group_.Add(language, go);
                    UISprite sprite = Common.GO.GetChild(go, "ico_selected").GetComponent<UISprite>();
                    // The row id minus the fixed offset is matched against the selected language's
                    // int value to light the check icon.
                    sprite.enabled = data.id_-1100000 == (int)select_language_;
                }
                is_init_ = true;

                // Recording the original before Close means Close sees no change and only hides
                // the list, instead of rebuilding the settings popup.
                ori_select_language_ = select_language_;
                Close();
            }

            /// <summary>
            /// Enum.Parse here is case-sensitive and throws if value_ names no eLanguageType
            /// member.
            /// </summary>
            eLanguageType GetLanguageType(string value)
            {
                return (eLanguageType)Enum.Parse(typeof(eLanguageType), value);
            }

            /// <summary>
            /// Sorts ascending by order_; equal orders return 0, and List.Sort does not keep their
            /// table order.
            /// </summary>
            int CompareLanguage(ModelLanguage_Data.Data a, ModelLanguage_Data.Data b)
            {
                if (a.order_ < b.order_)
                    return -1;
                else if (a.order_ > b.order_)
                    return 1;
                else
                    return 0;
            }

            public override void Out()
            {
                Release();
            }

            /// <summary>
            /// Clones a slot from the pool and moves it to PopupLayer. It shows the sprite named
            /// lang_ plus the row's value_, parents the slot under the scroll view and sets depth
            /// id_*10+10, so an id_ of 3 gives 40.
            /// </summary>
            private GameObject CreateSlotAndSetPosition(GameObject parent, ModelLanguage_Data.Data lanuage, Vector3 pos)
            {
                GameObject go = ResourcePool.Clone(eResId.kSelectLanguageSlot);
                Common.GO.SetLayer(go, LayerMask.NameToLayer("PopupLayer"));
                
                UISprite sprite = go.transform.FindChild("language").GetComponent<UISprite>();
                sprite.spriteName = "lang_" + lanuage.value_;
                sprite.MakePixelPerfect();
                Common.GO.SetFamilyAndNormalize(parent, go);
                go.transform.localPosition = pos;
                NguiExtendUtils.ChangeUIDepth(go, id_ * 10 + 10);
                return go;
            }

            public void Open()
            {
                // Records the language at open time so Close can tell whether a pick changed it.
                ori_select_language_ = select_language_;
                TweenPosition tp = res_.GetComponent<TweenPosition>();
                // A TweenPosition on the root is disabled so it cannot override the position set
                // below.
                if (tp != null)
                    tp.enabled = false;
                
                res_.SetActive(true);

				if (mLanguageList.Count < 8)
				{
					// With fewer than eight rows, y = 265 - (count-2)*50, so 2 rows give 265 and 5
					// rows give 115; with eight or more, y is fixed at -10.
					res_.transform.localPosition = new Vector3 (30.0f, 265.0f - ((mLanguageList.Count - 2) * 50), 0);
				}
				else
				{
					res_.transform.localPosition = new Vector3 (30.0f, -10.0f, 0);
				}
            }

            /// <summary>
            /// Hides the list and refreshes HUD text on every call. When the language differs from
            /// the one recorded at Open, it closes every popup and opens a new settings popup so
            /// labels are rebuilt in the new language, then destroys itself.
            /// </summary>
            public void Close()
            {
                res_.SetActive(false);
                UiManager.Inst.hud_.UpdateUIByChangeLanguage();
                if (is_font_download_)
                {
                    PopupManager.Instance.CloseAll();
                    return;
                }
                if (ori_select_language_ != select_language_)
                {
                    PopupManager.Instance.CloseAll();
                    if(!is_font_download_)
                        UiManager.Inst.popup_.Open(ePopup.kGameSetting);
                        
                    DestroyPopup();
                    
                }
            }

            /// <summary>
            /// Destroys the prefab instance and nulls res_, then destroys this GameObject.
            /// </summary>
            public void DestroyPopup()
            {
                if (res_ != null)
                {
                    GameObject.Destroy(res_);
                    res_ = null; 
                }

                if (gameObject != null)
                {
                    GameObject.Destroy(gameObject);
                }
                
            }

            public bool IsOpen()
            {
               
                return res_.activeSelf;
            }

            private void OnBtnMsgSelect(eLanguageType language)
            {
                Debug.Log("Setting language: " + language + "\n");
                // 예외처리 해준다.
                // 안드로이드 뒤로가기 버튼 문제로
                if (language_go_group_.ContainsKey(language))
                {
                    select_language_ = language;
                }
                else
                {
                    // A language with no slot falls back to en.
                    select_language_ = eLanguageType.en;
                }

              

                foreach (KeyValuePair<eLanguageType, GameObject> pair in language_go_group_)
                {
                    UISprite sprite = Common.GO.GetChild(pair.Value, "ico_selected").GetComponent<UISprite>();
                    // Icons are compared by slot GameObject, so only the chosen slot stays lit.
                    sprite.enabled = (pair.Value == language_go_group_[select_language_]);
                }


                Language.Language.Inst.ChangeLanguage(select_language_);

                NewUserData.Language = (int)select_language_;

                // Close sees the changed language and rebuilds the settings popup.
                Close();
            }

            // 안드로이드 뒤로가기 버튼관련
            private void SetLanguage(eLanguageType language)
            {
                // Applies a language without touching icons or closing; Update calls it before any
                // slot exists.
                select_language_ = language;

                Language.Language.Inst.ChangeLanguage(select_language_);

                NewUserData.Language = (int)select_language_;
            }
            

        }
    }

}
