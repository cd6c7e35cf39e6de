/*
 * Shows a scrollable road map of equipment upgrades, where each row pairs a hero color with an
 * equipment class and the star count that class requires. Open shows the popup and stores the
 * player's star count. Start loads the prefab, writes the header labels and prepares a hidden
 * NewInfiniteList. The first Update then fills the list and starts it near the first row the
 * player has not yet reached.
 */
using UnityEngine;
using Puzzle.UI;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Language;
using System.Collections;
using System.Collections.Generic;

using Puzzle.Model;
using Common;

namespace Puzzle.Popup.GamePopup
{
	/// <summary>
	/// One road map row: a hero, an equipment class, and the star count EquipmentStats reports as
	/// required for that pair.
	/// </summary>
	public class EquipIconInfo
	{
		public int class_;
		public eHeroType hero_;
		public int star_count_;

		public EquipIconInfo(eHeroType hero, int equip_class)
		{
			class_ = equip_class;
			hero_ = hero;
			star_count_ = EquipmentStats.GetRequiredStarCount(hero_, class_);
		}

		/// <summary>
		/// Builds the row for the player's next upgrade. The hero comes from the hero-level star
		/// count, and the class is one above the class that count reaches, capped at the maximum
		/// class.
		/// </summary>
		public EquipIconInfo(int star_count)
		{
            int star_count_for_hero_lv = NewUserData.GetStarCountForHeroLv();
            var hero = EquipmentStats.GetHeroToUpgradbleEquip(star_count_for_hero_lv);
            int my_star_count_class = Mathf.Min(EquipmentStats.GetEquipClassForStarCount(hero, star_count_for_hero_lv) + 1, EquipmentStats.GetMaxEquipClass());
            
            class_ = my_star_count_class;
            hero_ = hero;
			star_count_ = EquipmentStats.GetRequiredStarCount(hero_, class_);
		}
	}

	class RoadMapNew : PopupObjectWithPrefabData
	{
		/// <summary>
		/// Rows in display order, kept so GetStartIdx searches them in the same order the scroller
		/// shows them.
		/// </summary>
		List<EquipIconInfo> equip_list_ = new List<EquipIconInfo>();
		public static void Open(int star_count)
		{
			PopupObject po = UiManager.Inst.popup_.Open(ePopup.kRoadMap);
			RoadMapNew popup = po.gameObject.GetComponent<RoadMapNew>();
			popup.my_star_count_ = star_count;
		}

		NewInfiniteList mScroller = null;
		bool is_init_ = false;
		int my_star_count_ = 0;

		void Start()
		{
			is_init_ = false;

			res_ = LoadInstantiateAndSettingDepthWithTitleNew(eGameScript.kRoadMapTitle);

			new NguiButton(Common.GO.GetChild(res_, PrefabInfo.GetValue("btn_close")), gameObject, "OnBtnMsgClose");

			GameObject scroll_obj = Common.GO.GetChild(res_, PrefabInfo.GetValue("scroll_view"));
			mScroller = scroll_obj.GetComponent<NewInfiniteList>();
			if(null == mScroller)
            {
				mScroller = scroll_obj.AddComponent<NewInfiniteList>();
			}

			mScroller.ItemPrefab = (Resources.Load("UI/prefab_parts/column_roadmap") as GameObject).transform;
			mScroller.mItemName = "RoadMapSlot";
			mScroller.CELLHEIGHT = 116.5f;
			mScroller.PoolSize = 12;
			mScroller.gameObject.SetActive(false);

			ScriptManager.Inst.WriteText(res_.transform.FindChild("4_content_stroke/head/Label_1").gameObject, ScriptManager.Inst.GetTextWithScriptID(400073));
			ScriptManager.Inst.WriteText(res_.transform.FindChild("4_content_stroke/head/Label_2").gameObject, ScriptManager.Inst.GetTextWithScriptID(400074));
			ScriptManager.Inst.WriteText(res_.transform.FindChild("4_content_stroke/head/Label_3").gameObject, ScriptManager.Inst.GetTextWithScriptID(300031));
			ScriptManager.Inst.WriteText(res_.transform.FindChild("4_content_stroke/head/Label_4").gameObject, ScriptManager.Inst.GetTextWithScriptID(300032));
			ScriptManager.Inst.WriteText(res_.transform.FindChild("4_content_stroke/head/Label_5").gameObject, ScriptManager.Inst.GetTextWithScriptID(300033));

			InitPosAndLayer();
			NguiExtendUtils.ChangeUIDepth(res_, depth_);

			In(0.0f);
		}

		/// <summary>
		/// Fills the list once, on the first frame after Start has configured the scroller that
		/// InitTableView needs.
		/// </summary>
		void Update()
		{
			if (false == is_init_)
			{
				UpdateList();
				is_init_ = true;
			}            
		}

		void OnBtnMsgClose()
		{
			SoundManager.Inst.Play(eSndEfm.kClosePopup);
			UiManager.Inst.popup_.ShiftAll(MatchThree.eDir.kRight);
			PopupManager.Close(this);
		}

		public void UpdateList()
		{
			ArrayList item_list = new ArrayList();
			
			// Rows are ordered by class first: every hero color from kRed through kViolet for
			// class 1, then for class 2, and so on up to the maximum class.
			for (int eiter = 1; eiter <= EquipmentStats.GetMaxEquipClass(); ++eiter)
			{
				for (eHeroType hiter = eHeroType.kRed; hiter <= eHeroType.kViolet; ++hiter)
				{
					EquipIconInfo info = new EquipIconInfo(hiter, eiter);
					equip_list_.Add(info);
					item_list.Add(info);
				}
			}

			mScroller.gameObject.SetActive(true);
			mScroller.InitTableView(item_list, GetStartIdx(my_star_count_));
			PopupObject.SetSortingLayer(res_, "+4");
		}

		/// <summary>
		/// Counts the rows before the first one whose required stars reach star_count, then backs
		/// up four rows so that row is not at the very top. For example, 9 rows passed gives 5. The
		/// result is capped at Count minus PoolSize, so with 30 rows and a pool of 12 it never
		/// exceeds 18. If every row needs fewer stars than star_count, it returns 0.
		/// </summary>
		int GetStartIdx(int star_count)
        {            
			int idx = 0;
			int pool_hfsize = 8 / 2;

			foreach (EquipIconInfo item in equip_list_)
			{
				if (star_count > item.star_count_)
				{
					++idx;
				}
				else
				{
					int to_idx = Mathf.Max(0, idx - pool_hfsize);
					to_idx = Mathf.Min(to_idx, equip_list_.Count - mScroller.PoolSize);
					return to_idx;
				}
            }

			return 0;
		}
	}
}
