// The world map's prefabs and the HUD's scene part, rebuilt in code: structure and components only, art stays blank.
using Puzzle.UI;
using UnityEngine;

namespace Player
{
	static partial class Prefabs
	{
		// The episodes with stage data (1 and 2) and the last one, which the game keeps as the one still to come.
		const int kEpisodes = 3;
		const int kStages = 25;
		const int kBgWidth = 720, kBgHeight = 1024;

		static void RegisterWorldMap()
		{
			EngineHost.Prefabs["_worldmap/worldmap"] = WorldMap;
			EngineHost.Prefabs["ui/prefab_ui/top_crystal"] = go => Children(go, "Button", "Label", "icon");
			EngineHost.Prefabs["ui/prefab_ui/top_rainbow"] = go => Children(go, "Button", "Label/under", "Label_time", "icon");
			// The popups of the gate and the stage start: the children their prefab models name.
			foreach (string popup in new[] { "popup_key", "popup_rainbow", "popup_construct", "popup_construct2" })
			{
				string name = popup;
				EngineHost.Prefabs["ui/prefab_ui/" + name] = go => FromModel(go, name);
			}
			EngineHost.Prefabs["ui/prefab_parts/obj_slot_key"] = go => Children(go, "key_thumb/on", "key_thumb/off/ico_activated",
				"key_thumb/off/timer", "profile_frame/profile_pic", "profile_frame/sieg_pic");
			EngineHost.Prefabs["ui/prefab_ui/uncompletestage"] = go => Children(go, "Label_num", "star/star_1", "star/star_2", "star/star_3");
			// The monster figure the stage popups show for their goal: a normal and a cursed picture.
			EngineHost.Prefabs["puzzle_mob/prefab/mob_npc"] = go => Children(go, "img/norm", "img/cursed");

			// The digit sprites of the stage icons, cut from the UI_sub atlas.
			Sprite[] digits = new Sprite[10];
			for (int i = 0; i < digits.Length; i++)
			{
				digits[i] = Sprite.Create(new Texture2D(24, 32), new Rect(0, 0, 24, 32), new Vector2(0.5f, 0.5f));
				digits[i].name = "stage-digit_" + i;
			}
			EngineHost.SpriteSheets["ui/atlas/ui_sub"] = digits;
		}

		static void FromModel(GameObject go, string name)
		{
			foreach (string path in GOTracker.PrefabModel.LoadForFile(name).Data.Values) go.transform.FindChild(path);
		}

		static void Children(GameObject go, params string[] paths)
		{
			foreach (string path in paths) go.transform.FindChild(path);
		}

		// Episode_1..Episode_3 stacked upwards (each its background, stage buttons and, from episode 2, the gate) and the
		// background renderer (the scroller sits on the scene's world camera, GameScene).
		static void WorldMap(GameObject map)
		{
			for (int ep = 1; ep <= kEpisodes; ep++)
			{
				GameObject episode = map.transform.FindChild("Episode_" + ep).gameObject;
				Transform root = episode.transform.FindChild("Root");
				Texture2D bgTexture = new Texture2D(kBgWidth, kBgHeight);
				bgTexture.name = "ep" + ep + "_bg";
				root.FindChild("BG").GetComponent<SpriteRenderer>().sprite =
					Sprite.Create(bgTexture, new Rect(0, 0, kBgWidth, kBgHeight), new Vector2(0.5f, 0f), 1f);
				if (ep > 1)
				{
					Transform gate = root.FindChild("Gate");
					gate.localPosition = new Vector3(0f, 40f, 0f);
					gate.FindChild("obj_gate").GetComponent<UIButtonMessage>();
					gate.FindChild("obj_gate").GetComponent<BoxCollider>().size = new Vector3(200f, 120f, 1f);
					gate.FindChild("obj_arrow/click_arrow");
					for (int i = 1; i <= 4; i++) gate.FindChild("obj_gate_rocks/rock_" + i);
				}
				Transform stages = root.FindChild("Stage");
				for (int i = 1; i <= kStages; i++)
				{
					// A path winding up the episode's own background (stage 25 at 960 of its 1024).
					stages.FindChild("stage_" + i).localPosition = new Vector3((i % 4 < 2 ? -1 : 1) * 120f * (i % 2 + 1), 120f + (i - 1) * 35f, 0f);
				}
				episode.AddComponent<NewEpisode>();
			}

			GameObject bg = map.transform.FindChild("WorldBG").gameObject;
			bg.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/WorldBG"));
			bg.AddComponent<WorldBGRenderer>();
		}
	}
}
