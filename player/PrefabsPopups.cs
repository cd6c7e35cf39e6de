// The social, settings and heroes popups' prefabs, rebuilt in code: the components and child states their editor prefab has.
using UnityEngine;

namespace Player
{
	static partial class Prefabs
	{
		static void RegisterPopups()
		{
			// The message list scrolls in a clipped panel, four 114-pixel rows seen, the list's top row at the clip's top.
			EngineHost.Prefabs["ui/prefab_ui/popup_message"] = go =>
			{
				Transform view = go.transform.FindChild("scroll_view");
				UIPanel panel = view.gameObject.AddComponent<UIPanel>();
				panel.clipping = UIPanel.Clipping.SoftClip;
				panel.baseClipRegion = new Vector4(0f, 0f, 600f, 456f);
				view.gameObject.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
				view.FindChild("Table").localPosition = new Vector3(0f, 171f, 0f);
			};
			// The friend picker opens on its first tab (all friends): each tab shows its active or its inactive look.
			EngineHost.Prefabs["ui/prefab_ui/popup_selectfriend"] = go =>
			{
				go.transform.FindChild("btn_tab1/inacitve").gameObject.SetActive(false);
				go.transform.FindChild("btn_tab2/acitve").gameObject.SetActive(false);
			};
			// The settings rows that switch on and off are toggles from the start, before their button messages.
			EngineHost.Prefabs["ui/prefab_ui/popup_setting"] = go =>
			{
				foreach (string row in new[] { "column_setting_noti", "btn_music", "btn_sfx" })
					go.transform.FindChild(row).gameObject.AddComponent<UIToggle>();
			};
			// The heroes popup opens with its profile closed; the stat box and the tab group have the colliders that keep
			// the stat detail open under a tap on them.
			EngineHost.Prefabs["ui/prefab_ui/popup_heroes_new"] = go =>
			{
				go.transform.FindChild("profile").gameObject.SetActive(false);
				foreach (string part in new[] { "statbox", "btn_tab_group" })
					go.transform.FindChild(part).gameObject.AddComponent<BoxCollider>();
			};
		}
	}
}
