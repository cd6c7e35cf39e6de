// The host's typed commands: click, drag, key, wait, pause, show, quit. No game logic.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Commands
	{
		public static Action<string> Out = Console.WriteLine;

		// Runs one command line; false when the host should stop.
		public static bool Run(string line)
		{
			string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
			switch (parts[0])
			{
				case "click": Click(Find(new[] { parts[0], line.Trim().Substring(parts[0].Length).Trim() }, 1)); break;
				case "drag": Drag(parts); break;
				case "pause": EngineHost.Pause(parts.Length > 1 && parts[1] == "on"); Frames(2); break;
				case "key": EngineHost.KeyPress((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true)); Frames(2); break;
				case "wait": EngineHost.Run(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
				case "show": Out(Show(parts.Length > 1 ? line.Trim().Substring(parts[0].Length).Trim() : null)); break;
				case "quit": return false;
				default: Out("unknown command: " + parts[0]); break;
			}
			return !EngineHost.QuitRequested;
		}

		static GameObject Find(string[] parts, int i)
		{
			GameObject go = parts.Length > i ? EngineHost.FindPath(parts[i]) : null;
			if (go == null) Out("no object at " + (parts.Length > i ? parts[i] : "(none)"));
			return go;
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++) EngineHost.Step();
		}

		public static void Click(GameObject go)
		{
			if (go == null) return;
			EngineHost.ClickTarget = go;
			EngineHost.MouseMove(EngineHost.ScreenPointOf(go));
			EngineHost.MouseDown();
			Frames(2);
			EngineHost.MouseUp();
			Frames(2);
			EngineHost.ClickTarget = null;
		}

		// drag FROM TO: each a path (aimed at that object) or a screen point "x,y" in pixels (aimed at no object).
		static void Drag(string[] parts)
		{
			Vector3 a, b;
			GameObject from, to;
			if (!Point(parts, 1, out from, out a) || !Point(parts, 2, out to, out b)) return;
			EngineHost.ClickTarget = from;
			EngineHost.MouseMove(a);
			EngineHost.MouseDown();
			Frames(2);
			EngineHost.ClickTarget = to;
			for (int i = 1; i <= 4; i++)
			{
				EngineHost.MouseMove(Vector3.Lerp(a, b, i / 4f));
				Frames(1);
			}
			EngineHost.MouseUp();
			Frames(2);
			EngineHost.ClickTarget = null;
		}

		// The screen point "x,y" (no object), or the object at a path and its screen point; false when neither.
		static bool Point(string[] parts, int i, out GameObject go, out Vector3 point)
		{
			string[] xy = parts.Length > i ? parts[i].Split(',') : new string[0];
			float x, y;
			go = null;
			point = Vector3.zero;
			if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				point = new Vector3(x, y, 0);
				return true;
			}
			go = Find(parts, i);
			if (go != null) point = EngineHost.ScreenPointOf(go);
			return go != null;
		}

		// The active hierarchy under path (all roots when none), with each label's text and sprite's name.
		public static string Show(string path)
		{
			StringBuilder sb = new StringBuilder();
			if (path == null)
			{
				foreach (GameObject go in EngineHost.Roots()) Show(go, "", sb);
			}
			else
			{
				GameObject go = EngineHost.FindPath(path);
				if (go == null) sb.Append("no object at " + path);
				else Show(go, "", sb);
			}
			return sb.ToString().TrimEnd();
		}

		static string RootPosition(GameObject go)
		{
			Transform root = go.transform.root;
			Vector3 p = root.InverseTransformPoint(go.transform.position);
			return Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
		}

		static void Show(GameObject go, string indent, StringBuilder sb)
		{
			if (!go.activeSelf) return;
			sb.Append(indent).Append(go.name);
			UILabel label = go.GetComponents<UILabel>().Length > 0 ? go.GetComponents<UILabel>()[0] : null;
			if (label != null) sb.Append(" [label \"").Append(label.text).Append("\"]");
			UISprite sprite = go.GetComponents<UISprite>().Length > 0 ? go.GetComponents<UISprite>()[0] : null;
			if (sprite != null) sb.Append(" [sprite ").Append(sprite.spriteName).Append("]");
			SpriteRenderer renderer = go.GetComponents<SpriteRenderer>().Length > 0 ? go.GetComponents<SpriteRenderer>()[0] : null;
			if (renderer != null && renderer.sprite != null) sb.Append(" [sprite ").Append(renderer.sprite.name).Append("]");
			// Sprites of the 2D world (board, heroes, monsters) are placed by position: it is given in the units of the
			// object's parent root (pixels on the board).
			if (renderer != null) sb.Append(" @").Append(RootPosition(go));
			// A camera by its place in its parent (the world map's camera scrolls up from 0,515).
			if (go.GetComponents<Camera>().Length > 0)
				sb.Append(" [camera @").Append(Mathf.RoundToInt(go.transform.localPosition.x)).Append(",").Append(Mathf.RoundToInt(go.transform.localPosition.y)).Append("]");
			sb.AppendLine();
			for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ", sb);
		}
	}
}
