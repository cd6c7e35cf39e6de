// The board's prefabs and sprite atlases, rebuilt in code: structure, components and sprite names only, art stays blank.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	static partial class Prefabs
	{
		static readonly string[] kColours = { "red", "orange", "yellow", "green", "blue", "purple" };
		static readonly string[] kMonsters1to5 = { "duck", "sheep", "horse", "wolf", "bighorn", "moose", "seahorse", "turtle", "whale", "monkey", "sloth", "croc", "coyote", "scorpion", "eagle" };
		static readonly string[] kMonsters6to10 = { "meerkat", "giraffe", "rhino", "yak", "alpaca", "snowleo", "bull", "chicken", "pig", "bee", "beetle", "mantis", "beaver", "nessie", "snake" };

		static void RegisterBoard()
		{
			// Tiles, stones, specials, counts and digits of the puzzle atlas, by the names the board asks for.
			List<string> puzzle = new List<string>();
			foreach (string c in kColours)
			{
				puzzle.Add("tile_normal_" + c);
				puzzle.Add("tile_normal_" + c + "_cursed");
				puzzle.Add("tile_stone_" + c);
				puzzle.Add("tile_stone_" + c + "_cursed");
				for (int j = 0; j < 10; j++)
				{
					puzzle.Add("buffcount-" + c + "_" + j);
					puzzle.Add("tilepoint-" + c + "_" + j);
				}
				puzzle.Add("buffcount-" + c + "_plus");
				puzzle.Add("tilepoint-" + c + "_plus");
			}
			puzzle.AddRange(new[] { "tile_normal_gray", "tile_normal_gray_cursed", "tile_parcel", "tile_magicbomb", "tile_leaves", "tile_rabbit", "tile_squirrel" });
			for (int i = 0; i < 10; i++) puzzle.Add("default-digit_" + i);
			for (int i = 0; i <= 6; i++) puzzle.Add("tile_rbmagic_" + i);
			for (int i = 1; i <= 5; i++) puzzle.Add("slot_tower_gauge" + i);
			Sheet("puzzle_mob/atlas/puzzle_all", 80, 80, puzzle);
			// The pieces that keep their prefab's picture (NewTile.SetTileSprite sets only the normal and stone ones) show
			// it on an "img" child, as the normal tiles do, by the name NewTile.GetTileSpriteName gives it.
			foreach (string tile in new[] { "tile_parcel", "tile_magicbomb", "tile_leaves", "tile_rabbit", "tile_squirrel" })
			{
				Sprite sprite = System.Array.Find(EngineHost.SpriteSheets["puzzle_mob/atlas/puzzle_all"], s => s.name == tile);
				EngineHost.Prefabs["puzzle_mob/prefab/" + tile] = go => Image(go, sprite);
			}
			// The tutorial's hand: one picture, named as its clips (tut_hand_tap, tut_hand_drag_on).
			Sprite hand = Sprite.Create(new Texture2D(80, 80), new Rect(0, 0, 80, 80), new Vector2(0.5f, 0.5f), 1f);
			hand.name = "tut_hand";
			EngineHost.Prefabs["tutorial/prefab/obj_tut_hand"] = go => Image(go, hand);

			List<string> common = new List<string>();
			foreach (string c in kColours) common.Add("tile_" + c + "_s");
			common.Add("tile_gray_s");
			Sheet("puzzle_mob/atlas/mob_common", 40, 40, common);

			// Each monster has its cursed look "_0" and its normal look "_1".
			Sheet("puzzle_mob/atlas/mob_ep1_5", 200, 200, Looks(kMonsters1to5));
			Sheet("puzzle_mob/atlas/mob_ep6_10", 200, 200, Looks(kMonsters6to10));
		}

		static void Image(GameObject go, Sprite sprite)
		{
			go.transform.FindChild("img").GetComponent<SpriteRenderer>().sprite = sprite;
		}

		static List<string> Looks(string[] names)
		{
			List<string> r = new List<string>();
			foreach (string n in names) { r.Add(n + "_0"); r.Add(n + "_1"); }
			return r;
		}

		static void Sheet(string path, int w, int h, List<string> names)
		{
			Sprite[] sprites = new Sprite[names.Count];
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i] = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1f);
				sprites[i].name = names[i];
			}
			EngineHost.SpriteSheets[path] = sprites;
		}
	}
}
