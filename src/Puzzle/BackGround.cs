/*
 * Static helpers that put an episode background on a UI object. They reuse or add a UITexture,
 * load the texture named after the episode from Resources and anchor all four sides to a target
 * transform. SetBackGround switches a grayscale shader back to Unlit/Transparent. AddGrayGround
 * applies the grayscale shader at 0.6 alpha with a fixed crop.
 */
using UnityEngine;


namespace Puzzle
{
	class BackGround
	{
		/// <summary>
		/// Unlit/Transparent is looked up once and reused on later calls.
		/// </summary>
		private static Shader transparent_shader = null;

		/// <summary>
		/// 배경화면 적용 (범용적으로 쓸것.)
		/// </summary>
		public static void SetBackGround(GameObject go, short episode_num, int depth, Rect rect)
		{
			SetBackGround(go, go, episode_num, depth, rect);
		}

		public static void SetBackGround(GameObject go, GameObject target, short episode_num, int depth, Rect rect)
		{
			UITexture bgtexture = Common.GO.GetComponent<UITexture>(go) as UITexture;

			if(bgtexture == null)
			{
				bgtexture = Common.GO.AddComponent<UITexture>(go) as UITexture;
			}
			bgtexture.depth = depth;
			// Episodes below 1 fall back to episode 1.
			short episode = (episode_num < 1) ? (short)1 : episode_num;

			bgtexture.mainTexture = (Resources.Load(BackGround.GetBgFileName(episode)) as Texture2D);

			// A texture grayed earlier by AddGrayGround is restored to the normal shader when
			// reused here.
			if (bgtexture.shader != null && bgtexture.shader.name.Contains("GrayscaleLolTransparent"))
			{
				if (transparent_shader == null)
				{
					transparent_shader = Shader.Find("Unlit/Transparent");
				}
				bgtexture.shader = transparent_shader;
			}

			bgtexture.uvRect = rect;
			bgtexture.pivot = UIWidget.Pivot.Center;

			bgtexture.leftAnchor.target = target.transform;
			bgtexture.rightAnchor.target = target.transform;
			bgtexture.bottomAnchor.target = target.transform;
			bgtexture.topAnchor.target = target.transform;
		}

		public static void AddGrayGround(GameObject go, GameObject target, short episode_num, int depth)
		{
			UITexture bgtexture = Common.GO.GetComponent<UITexture>(go) as UITexture;

			if(bgtexture == null)
			{
				bgtexture = Common.GO.AddComponent<UITexture>(go) as UITexture;
			}
			bgtexture.depth = depth;

			short episode = (episode_num < 1) ? (short)1 : episode_num;

			bgtexture.mainTexture = (Resources.Load(BackGround.GetBgFileName(episode)) as Texture2D);

			bgtexture.shader = Shader.Find("GrayscaleLolTransparent");

			UIWidget widget = bgtexture.GetComponent<UIWidget>();
			widget.alpha = 0.6f;

			// Fixed crop: starts 13% up the texture and shows 88% of its width and 65% of its
			// height.
			bgtexture.uvRect = new Rect(0.0f, 0.13f, 0.88f, 0.65f);
			bgtexture.pivot = UIWidget.Pivot.Center;

			bgtexture.leftAnchor.target = target.transform;
			bgtexture.rightAnchor.target = target.transform;
			bgtexture.bottomAnchor.target = target.transform;
			bgtexture.topAnchor.target = target.transform;
		}

		private static string GetBgFileName(short ep_num)
		{
			// Pads to two digits, e.g. episode 3 gives Bg/ep03_stagebg_01; Max repeats the clamp
			// to at least 1.
			return string.Format("Bg/ep{0:00}_stagebg_01", Mathf.Max(1, ep_num));
		}
	}
}
