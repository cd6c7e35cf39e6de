// The board's part of scene "game" (root Match3Hierarchy): the children its scripts look up by name and read
// as they are, without making them. Art is blank.
using UnityEngine;

namespace Player
{
	public static class SceneBoard
	{
		static readonly string[] Colours = { "red", "orange", "yellow", "green", "blue", "purple" };

		public static void Build(GameObject board)
		{
			Transform root = board.transform;
			// The board is laid out in pixels (80 a tile) and scaled, as the UI root is, to the cameras' height of 2
			// world units for the 1280 pixels of the screen; the game maps touches back through this scale.
			root.localScale = Vector3.one * (2f / Screen.height);
			foreach (string colour in Colours)
			{
				// Each gauge has children found by a search of the existing ones: "shield", the "point" label and
				// the "increse" gauge sprite.
				Transform gauge = root.FindChild("UI/obj_skillgauge/gauge_" + colour);
				gauge.FindChild("shield");
				gauge.FindChild("point").GetComponent<UILabel>();
				gauge.FindChild("increse").GetComponent<UISprite>();
			}
		}
	}
}
