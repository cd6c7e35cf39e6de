// The scene "game" of the engine's editor, rebuilt in code: its root objects with their real components.
// Art is blank: the roots are placeholders, so the children the scripts look up by name are made on lookup.
using Puzzle;
using Puzzle.UI;
using UnityEngine;

namespace Player
{
	public static class GameScene
	{
		public const string Name = "game";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, Build);
			Prefabs.RegisterAll();
			// The title atlas's subtitles that the title shows on a Japanese or a Chinese device (art stays blank).
			Sprite[] subtitles = new Sprite[2];
			for (int i = 0; i < subtitles.Length; i++)
			{
				subtitles[i] = Sprite.Create(new Texture2D(480, 80), new Rect(0, 0, 480, 80), new Vector2(0.5f, 0.5f));
				subtitles[i].name = i == 0 ? "obj_subtitle_jp" : "obj_subtitle_tc";
			}
			EngineHost.SpriteSheets["ui/atlas/title"] = subtitles;
		}

		static GameObject Root(string name)
		{
			GameObject go = EngineHost.MakePlaceholder(name);
			go.SetActive(false);
			return go;
		}

		static Camera AddCamera(GameObject go, int layer, float depth)
		{
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 1f;
			cam.depth = depth;
			cam.cullingMask = -1;
			go.layer = layer;
			return cam;
		}

		// Every root is made inactive first and switched on when all exist, so that each Awake finds the others,
		// as in a scene loaded by the engine.
		static void Build()
		{
			GameObject uiRoot = Root(UiManager.kUIRootName);
			// NGUI's root scales the UI's pixels to the cameras' height of 2 world units, as the board is scaled.
			uiRoot.transform.localScale = Vector3.one * (2f / Screen.height);
			GameObject cam = uiRoot.transform.FindChild("cam").gameObject;
			// NGUI's 2D camera clips from -10 to 10 about the UI's plane (the world map's scrolling meets its rays there).
			Camera uiCam = AddCamera(cam, 5, 1f);
			uiCam.nearClipPlane = -10f;
			uiCam.farClipPlane = 10f;
			cam.AddComponent<UICamera>();
			cam.tag = "MainCamera";
			// The popup root is a real scene object (not a placeholder, which would answer GetComponent<PopupManager>
			// with a new one): PopupManager.Create adds its component and finds the dimmed background itself.
			GameObject popupRoot = new GameObject("PopupManager");
			popupRoot.transform.SetParent(uiRoot.transform, false);
			GameObject popupCam = EngineHost.MakePlaceholder("popup_cam");
			popupCam.transform.SetParent(popupRoot.transform, false);
			// The popups' camera is NGUI's too: its rays start before the popups' plane (a tap there meets their colliders).
			Camera popupUiCam = AddCamera(popupCam, 8, 2f);
			popupUiCam.nearClipPlane = -10f;
			popupUiCam.farClipPlane = 10f;
			popupCam.AddComponent<UICamera>();
			GameObject popupBg = EngineHost.MakePlaceholder("popup_bg");
			popupBg.transform.SetParent(popupRoot.transform, false);
			popupBg.transform.FindChild("bg");
			SceneHud.Build(uiRoot.transform.FindChild("hud_ex").gameObject);
			// The world map's camera carries its scroller, which moves it and takes the map's taps through the event camera
			// riding along (clipping about the map's plane, as the UI camera): the scroller's place is the view's place,
			// which the episodes' in-view test reads.
			GameObject worldCam = uiRoot.transform.FindChild("world_cam").gameObject;
			AddCamera(worldCam, 9, 0f);
			Camera eventCam = worldCam.transform.FindChild("event_cam").gameObject.AddComponent<Camera>();
			eventCam.orthographic = true;
			eventCam.orthographicSize = 1f;
			eventCam.nearClipPlane = -10f;
			eventCam.cullingMask = (1 << LayerMask.NameToLayer("WorldBG")) | (1 << LayerMask.NameToLayer("WorldEtc"));
			worldCam.AddComponent<NewWorldScroller>();
			uiRoot.AddComponent<UiManager>();

			GameObject fadeCam = Root("fade_cam");
			AddCamera(fadeCam, 10, 3f);
			GameObject fade = fadeCam.transform.FindChild("SceneFadeInOut").gameObject;
			SceneFadeInOut fader = fade.AddComponent<SceneFadeInOut>();
			fader.mBlackTexture = fade.transform.FindChild("black").GetComponent<UITexture>();
			fader.mFadeTexture = fade.transform.FindChild("fade").GetComponent<UITexture>();
			fader.mLoaingTexture = fade.transform.FindChild("loading/texture").GetComponent<UITexture>();
			fader.mLoaingLabel = fade.transform.FindChild("loading/Label").GetComponent<UILabel>();
			fader.mLoaingObj = fade.transform.FindChild("loading").gameObject;

			GameObject board = Root("Match3Hierarchy");
			AddCamera(board, 11, 0.5f);
			SceneBoard.Build(board);
			board.AddComponent<Match3Hierarchy>();
			Root("NewMatch3Manager").AddComponent<NewMatch3Manager>();
			GameObject match3UI = Root("NewMatch3UI");
			// The potion and menu buttons sit at the bottom of the screen, off the board, so a touch on them picks no tile.
			match3UI.transform.FindChild("btn_item").localPosition = new Vector3(-0.4f, -0.92f, 0f);
			match3UI.transform.FindChild("btn_group_anchor").localPosition = new Vector3(0.4f, -0.92f, 0f);
			match3UI.AddComponent<NewMatch3UI>();
			Root("popup_loading");
			Root("NewLeaderBoard").AddComponent<NewLeaderBoard>();
			Root("ExceptionHandler").AddComponent<ExceptionHandler>();
			Root("AndroidBackgroundMusic").AddComponent<AndroidBackgroundMusic>();
			Root("GameManager").AddComponent<GameManager>();

			foreach (GameObject go in EngineHost.Roots())
			{
				go.SetActive(true);
			}
			// The stage UI sits hidden until a stage starts (NewMatch3Manager.StartGame shows it).
			match3UI.SetActive(false);
		}
	}
}
