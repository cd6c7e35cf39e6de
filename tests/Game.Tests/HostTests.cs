using System;
using Puzzle;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
	// What the device and the host give the game: the app to the background and back, the map's scrolling by touch.
	public class HostTests
	{
		// J8: a finger drawn down the map (at no object) scrolls it up.
		[Fact]
		public void MapScrollsByADrag()
		{
			using (GameRun run = OnWorldMap())
			{
				Transform cam = run.Find("UI_Root/world_cam").transform;
				float y = cam.localPosition.y;
				run.Do("drag 360,900 360,300", "wait 1");
				Assert.True(cam.localPosition.y > y + 100f);
			}
		}
	}
}
