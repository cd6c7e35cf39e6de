// The HUD's part of scene "game" (UI_Root/hud_ex): the children its scripts find by a search of the existing ones.
// Art is blank.
using UnityEngine;

namespace Player
{
	public static class SceneHud
	{
		public static void Build(GameObject hud)
		{
			foreach (string path in new[] { "RainbowCrystal", "btn_hero", "btn_setting", "label_msg_count", "sprite_msg_count",
				"go_invite/button", "go_invite/0_balloon", "go_invite/profile_frame/profile_pic", "msg_center", "btn_msg_center",
				"label_invite_me", "LT/left_gamecenter/button", "LT/left_playstore/button/icon1/icon0",
				"LT/left_playstore/submenu/btn_leader", "LT/left_playstore/submenu/btn_achiev", "LT/left_playstore/submenu/btn_hide",
				"LT/left_playstore/logout", "LT/left_ranking/button", "LB", "RT/top_heroes_new/button" })
			{
				hud.transform.FindChild(path);
			}
		}
	}
}
