/*
 * Runs scripted stage tutorials and the dialogs that follow a stage clear. StartMatch3 picks the
 * tutorial data named after the stage and calls UpdateSequence, which walks its step list. The
 * walk dims the board, opens holes, and shows hands, dialogs and side balloons until it reaches a
 * step that must wait for the player. Game callbacks such as TurnStart, EndTurn, UseSkill,
 * UsedSkill, Moved, MonsterAttack, WakeUp, ChangeTarget, UseItem and the continue button clear the
 * matching wait flag and call UpdateSequence again. Input code asks IsMovingStartSlot,
 * IsMovingEndSlot and IsMatching which swaps are allowed. On the world map, StartStageEvent shows
 * a dialog after certain stages are cleared and records it in player prefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using MatchThree;
using Common;
using Puzzle;
using Puzzle.UI;
using Puzzle.Language;

public class NewTutorialManager : MonoBehaviour {
	/// <summary>
	/// Tutorial set loaded from NewTutorial.Load; StartMatch3 clears it and reloads it before each
	/// stage.
	/// </summary>
	NewTutorial m_tutorial;
	
	/// <summary>
	/// Data entry whose name equals the current stage name. While it is null, UpdateSequence
	/// returns at once and no tutorial runs.
	/// </summary>
	NewTutorial.Data m_selectedData;
	/// <summary>
	/// Step that is waiting for a player action (Move, SkillMove or MonsterAttack). While it is
	/// set, UpdateSequence does not advance. IsMovingEndSlot, IsFoxSkillSlot, MonsterAttack and
	/// UsedSkill clear it.
	/// </summary>
	NewTutorial.Sequence m_selectedSequence;
	/// <summary>
	/// Index of the next step to run; UpdateSequence resumes its loop from here. TurnStart, EndTurn
	/// and CloseTab compare it with fixed per-stage indices.
	/// </summary>
	int m_curSequence = 0;

	GameObject m_dim;
	/// <summary>
	/// Circle holes cut into the dim. ClearFocus despawns them and empties the list.
	/// </summary>
	List<GameObject> m_dimHoles = new List<GameObject>();
	/// <summary>
	/// Slot indices queued by Tile focus steps; SetFocus turns them into a frame and then clears
	/// the list.
	/// </summary>
	List<int> m_dimSlots = new List<int>();
	GameObject m_sieg;
	GameObject m_sidePopup;
	GameObject m_skillTarget;
	GameObject m_dimmFrameRoot;
	UILabel m_siegScript;
	NewAnimator m_sidePopupAnimator;

	GameObject m_stagePopup;
	GameObject m_stageHand;
	GameObject m_bG;

	/// <summary>
	/// Each of the flags below, while true, makes UpdateSequence return early until the callback
	/// named for it clears the flag.
	/// </summary>
	bool m_isWaitSkill = false;
	bool m_isMoving = false;
	bool m_isBlock = false;
	bool m_isCustom = false;
	bool m_isWaitMonsterAttack = false;
	bool m_isWakeUp = false;
	bool m_isWaitTime = false;

	/// <summary>
	/// Custom value of the step that set m_isCustom. IsCustom, IsMatching, UsedSkill, ChangeTarget
	/// and the slot gates read it together with m_isCustom.
	/// </summary>
	int m_customNo = 0;

	bool m_isStageEvent = false;
	bool m_isWaitNext = false;

	/// <summary>
	/// Set by StartMatch3 when tutorial data exists. Show15StagePopup and Show3StagePopup reset it,
	/// so each of those popups appears at most once per stage start.
	/// </summary>
	bool m_isTutorial = false;
	/// <summary>
	/// Gate for CloseTab: while it is false, a continue click does nothing. The timed coroutines
	/// set it back to true before they close.
	/// </summary>
	bool m_isBGClose = true;
	bool m_is16Stage = false;
	bool m_isShow14SidePopup = false;

	/// <summary>
	/// Hero index from the last WaitSkill or SkillMove step. UseSkill releases the wait only for
	/// this hero, and it picks the obj_tut_target_ prefab suffix.
	/// </summary>
	int m_targetHero = 1;

	public static NewTutorialManager Self;

	/// <summary>
	/// Custom step numbers (the tutorial data's custom field) of the first potion tutorial: 1 while
	/// the item popup is being opened (items stay usable under the dim), 3 while a potion is used.
	/// </summary>
	public enum FlickCustomType
	{
		kFirstItemOpen = 1,
		kFirstItemUse = 3,
	}

	public bool IsStageEvent {
		get { return m_isStageEvent; }
	}

	/// <summary>
	/// True while the full-screen tutorial background is active; false before it has ever been
	/// created.
	/// </summary>
	public bool IsBlock {
		get {
			if (m_bG == null) {
				return false;
			} else {
				return m_bG.activeSelf;
			}
		}
	}

	public bool IsWaitSkill {
		get {
			return m_isWaitSkill;
		}
	}

	/// <summary>
	/// True when the background blocks input or when a step is waiting on a player action.
	/// </summary>
	public bool IsTutorialHintBlock {
		get {
			if (IsBlock) {
				return true;
			}
			if (m_selectedData != null && m_selectedSequence != null) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Stage name from StartMatch3; UpdateSequence uses it in the prefs key it writes when the list
	/// is finished.
	/// </summary>
	string m_stageName;

	/// <summary>
	/// Stage passed to the last StartStageEvent that got past the retry check. CloseTab ends the
	/// profile move only for values 1 through 24.
	/// </summary>
	int m_clearStageIndex = 0;

	Transform m_herosePopup;
	UIPanel[] m_herosePopupPanels;
	NewAnimator m_25StageHand;
	/// <summary>
	/// One-shot skip: when it is false, the next SetFocus sets it back to true and returns without
	/// dimming.
	/// </summary>
	bool m_isShowDimm = true;

	/// <summary>
	/// Builds the persistent host object only when no instance is registered; Awake does the setup.
	/// </summary>
	public static void Create() {
		if (Self == null) {
			var createObj = new GameObject ("NewTutorialManager");
			Self = createObj.AddComponent<NewTutorialManager> ();
		}
	}

	/// <summary>
	/// The object survives scene loads, and the newest Awake takes over Self.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad (gameObject);
		Self = this;
		m_tutorial = NewTutorial.Load ();
	}

	/// <summary>
	/// Creates the background blocker under UI_Root/PopupManager on first use and reuses it
	/// afterwards.
	/// </summary>
	void BgActive() {
		if (m_bG == null) {
			m_bG = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_bg")) as GameObject;
			m_bG.transform.parent = GameObject.Find ("UI_Root/PopupManager").transform;
			m_bG.transform.localPosition = Vector3.zero;
			m_bG.transform.localScale = Vector3.one;
		}
		m_bG.SetActive (true);
	}

	void BgClose() {
		if (m_bG != null) {
			m_bG.SetActive (false);
		}
	}

	/// <summary>
	/// Consumes m_isTutorial, so the balloon shows once per stage start; ShowSidePopup adds its own
	/// delays.
	/// </summary>
	public void Show15StagePopup() {
		if (!m_isTutorial) {
			return;
		}
		m_isTutorial = false;

		StartCoroutine (ShowSidePopup ("obj_tut_balloon_7-1", 800078));
	}

	/// <summary>
	/// Leaves m_isTutorial set. m_is16Stage makes the next CloseTab in the match scene clear the
	/// focus once the dialog is closed.
	/// </summary>
	public void Show17StagePopup() {
		if (!m_isTutorial) {
			return;
		}

		SetFocus ();
		m_is16Stage = true;

		m_sieg = Instantiate(Resources.Load("Tutorial/prefab/" + "obj_tut_dialog_19")) as GameObject;
		m_sieg.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
		m_sieg.GetComponent<UIPanel> ().depth = 200;
		m_siegScript = m_sieg.transform.FindChild("balloon/script").GetComponent<UILabel>();
		m_sieg.transform.localScale = Vector3.one;
		m_sieg.transform.localPosition = Vector3.zero;
		ScriptManager.Inst.WriteTextWithScriptID (m_siegScript.gameObject, 800079);
		m_sieg.SetActive (true);
		AddContinueBtn (m_sieg);

		BgActive ();
		m_isBGClose = true;
	}

	/// <summary>
	/// Stores the popup even when no tutorial runs. It then raises the dim into PopupLayer on
	/// sorting layer +4, puts both stat lines at +3 under it and the quit button at +5 above it,
	/// and points an arrow 52 units below the quit button. m_stage3index = 3 marks this tutorial as
	/// active.
	/// </summary>
	public void Show3StagePopup(Transform herosePopup) {
		m_herosePopup = herosePopup;
		if (!m_isTutorial) {
			return;
		}
		m_isTutorial = false;

		SetFocus ();
		if (m_dim == null) {
			SetFocus ();
		}
		m_dim.layer = LayerMask.NameToLayer("PopupLayer");
		m_dim.GetComponent<SpriteRenderer>().sortingLayerName = "+4";

		m_herosePopupPanels = new UIPanel[3];
		m_herosePopupPanels [0] = m_herosePopup.FindChild ("statbox/line1").GetComponent<UIPanel>();
		m_herosePopupPanels [1] = m_herosePopup.FindChild ("statbox/line2").GetComponent<UIPanel>();
		m_herosePopupPanels [2] = m_herosePopup.FindChild ("btn_quit").GetComponent<UIPanel>();

		m_stageHand = Instantiate (Resources.Load ("UI/prefab_parts/obj_arrow2")) as GameObject;
		m_stageHand.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
		m_stageHand.transform.localScale = new Vector3 (1f, 1f, 1f);
		m_stageHand.transform.localRotation = Quaternion.Euler (0f, 0f, 180f);
		m_stageHand.transform.position = m_herosePopupPanels[0].transform.position;
		m_stageHand.transform.localPosition += new Vector3 (0f, -74f, 0f);
		Common.GO.SetLayer (m_stageHand, LayerMask.NameToLayer("PopupLayer"));

		m_stageHand.transform.position = m_herosePopupPanels[2].transform.position;
		m_stageHand.transform.localPosition += new Vector3 (0f, -52f, 0f);
		m_stage3index = 3;
		m_herosePopupPanels [0].sortingLayerName = "+3";
		m_herosePopupPanels [1].sortingLayerName = "+3";
		m_herosePopupPanels [2].sortingLayerName = "+5";
	}

	/// <summary>
	/// Ends the stage 3 popup tutorial: it lowers the quit button and dim layers again and removes
	/// the arrow. Index 4 makes IsStage3Tutorial false, so later calls return early.
	/// </summary>
	public void Show3StagePopup4() {
		if (!IsStage3Tutorial()) {
			return;
		}
		if (m_herosePopupPanels != null) {
			m_herosePopupPanels [2].sortingLayerName = "+3";
		}
		if (m_dim != null) {
			m_dim.layer = LayerMask.NameToLayer("Default");
			m_dim.GetComponent<SpriteRenderer>().sortingLayerName = "+5";
		}
		if (m_stageHand != null) {
			Destroy(m_stageHand);
		}
		m_stageHand = null;

		m_stage3index = 4;
		ClearFocus();
	}

	/// <summary>
	/// Starts at 1, StartMatch3 sets it to 0, Show3StagePopup sets it to 3 and Show3StagePopup4
	/// sets it to 4.
	/// </summary>
	int m_stage3index = 1;

	public int GetStage3index() {
		return m_stage3index;
	}

	/// <summary>
	/// Active only for values 1 to 3: 0 gives false, 3 gives true, 4 gives false.
	/// </summary>
	public bool IsStage3Tutorial() {
		return m_stage3index > 0 && m_stage3index < 4;
	}

	/// <summary>
	/// Items are usable when there is no dim, during custom step 1 (kFirstItemOpen), or when the
	/// dim exists but is hidden.
	/// </summary>
	public bool IsItemEnabled() {
		if (m_dim == null) {
			return true;
		}
		if (IsCustom(1)) {
			return true;
		}
		return !m_dim.activeSelf;
	}

	/// <summary>
	/// The button calls the method by its name string, so renaming CloseTab would silently break
	/// every continue button.
	/// </summary>
	void AddContinueBtn(GameObject popup) {
		GameObject contBtn = popup.transform.FindChild ("obj_tut_continue/btn").gameObject;
		var msg = contBtn.GetComponent<UIButtonMessage> ();

		ScriptManager.Inst.WriteTextWithScriptID (popup.transform.FindChild ("obj_tut_continue/script/continue_1").gameObject, 400036);
		msg.target = this.gameObject;
		msg.functionName = "CloseTab";
	}

	/// <summary>
	/// Returns true when a clear dialog is shown. It first removes any arrow or popup left from
	/// before. On a retry, or while a daily or new-account reward popup is pending, it only marks
	/// the event as seen and returns false.
	/// </summary>
	public bool StartStageEvent(int clearStage, bool isGate, bool isRetry) {
		if (m_stageHand != null) {
			Destroy(m_stageHand);
			m_stageHand = null;
		}
		if (m_stagePopup != null) {
			Destroy (m_stagePopup);
			m_stagePopup = null;
		}

		if (isRetry || GameManager.Inst.ShowDailyRewardPopup || GameManager.Inst.ShowNewAccountRewardPopup) {
			AHPlayerPrefs.SetInt("Clear Stage Event " + clearStage, 1);
			AHPlayerPrefs.Save();
			return false;
		}

		m_clearStageIndex = clearStage;
		m_isStageEvent = false;

		bool isEvent = false;
		int scrollTextId = 0;
		string resourceString = string.Empty;
		// The fixed stage checks come before isGate, so a gate on one of these stages shows the
		// stage dialog. Only stage 25 looks at isGate.
		if (clearStage == 1) {
			resourceString = "obj_tut_dialog_3";
			scrollTextId = 800031;
			isEvent = true;

			NewWorldManager.Self.ShowEpisodeTitle (1);
			WorldBGRenderer.Self.Tutorial();
		} else if (clearStage == 3) {
			resourceString = "obj_tut_dialog_7";
			scrollTextId = 800036;
			isEvent = true;
		} else if (clearStage == 7) {
			resourceString = "obj_tut_dialog_12";
			scrollTextId = 800043;
			isEvent = true;
		} else if (clearStage == 10) {
			resourceString = "obj_tut_dialog_15";
			scrollTextId = 800046;
			isEvent = true;
		} else if (clearStage == 13) {
			resourceString = "obj_tut_dialog_16";
			scrollTextId = 800047;
			isEvent = true;
		} else if (clearStage == 16) {
			resourceString = "obj_tut_dialog_18";
			scrollTextId = 800049;
			isEvent = true;
		} else if (clearStage == 24) {
			resourceString = "obj_tut_dialog_21";
			scrollTextId = 800051;
			isEvent = true;
		} else if (clearStage == 54) {
			resourceString = "obj_tut_dialog_30";
			scrollTextId = 800057;
			isEvent = true;
		} else if (clearStage == 25 && !isGate) {
			isEvent = true;
		} else if (isGate) {
			NewWorldManager.Self.ShowEpisodeTitle (NewUserData.GetLastEpisodeIndex());

			switch (NewUserData.GetLastEpisodeIndex ()) {
				case 2: resourceString = "obj_tut_dialog_24"; scrollTextId = 800054; break;
				case 3: resourceString = "obj_tut_dialog_28"; scrollTextId = 800056; break;
				case 4: resourceString = "obj_tut_dialog_33"; scrollTextId = 800058; break;
				case 5: resourceString = "obj_tut_dialog_35"; scrollTextId = 800059; break;
				case 6: resourceString = "obj_tut_dialog_39"; scrollTextId = 800060; break;
				case 7: resourceString = "obj_tut_dialog_41"; scrollTextId = 800061; break;
				case 8: resourceString = "obj_tut_dialog_45"; scrollTextId = 800062; break;
				case 9: resourceString = "obj_tut_dialog_47"; scrollTextId = 800063; break;
				case 10: resourceString = "obj_tut_dialog_50"; scrollTextId = 800064; break;
			}
			isEvent = true;
		}

		// m_isBGClose stays false so a click cannot close the dialog before CloseStagePopup has
		// run.
		if (isEvent) {
			BgActive ();
			m_isBGClose = false;
			m_isStageEvent = true;

			if (clearStage == 25 && !isGate) {
				StartCoroutine(Wait25StagePopup());
			} else {
				m_stagePopup = Instantiate (Resources.Load ("Tutorial/prefab/" + resourceString)) as GameObject;
				m_stagePopup.transform.parent = UiManager.Inst.popup_.transform;
				m_stagePopup.GetComponent<UIPanel> ().depth = 200;
				m_stagePopup.transform.localPosition = Vector3.zero;
				m_stagePopup.transform.localScale = Vector3.one * 0.8f;
				AddContinueBtn (m_stagePopup);

				ScriptManager.Inst.WriteTextWithScriptID (m_stagePopup.transform.FindChild ("balloon/script").gameObject, scrollTextId);

				StartCoroutine (CloseStagePopup ());
			}

			// The "Clear Stage Event N" key is written for every event shown, including the
			// delayed stage 25 one.
			AHPlayerPrefs.SetInt("Clear Stage Event " + clearStage, 1);
			AHPlayerPrefs.Save();
		}
		clearStage = 0;
		return isEvent;
	}

	/// <summary>
	/// Runs the callback once after the delay, unless StopAllCoroutines or destruction ends it
	/// first.
	/// </summary>
	IEnumerator WaitCallback(Action callback, float delay) {
		yield return new WaitForSeconds(delay);
		callback.Invoke ();
	}

	IEnumerator Wait25StagePopup() {
		yield return new WaitForSeconds (3f);

		m_stagePopup = Instantiate (Resources.Load ("Tutorial/prefab/" + "obj_tut_dialog_23")) as GameObject;
		m_stagePopup.transform.parent = UiManager.Inst.popup_.transform;
		m_stagePopup.GetComponent<UIPanel> ().depth = 200;
		m_stagePopup.transform.localPosition = Vector3.zero;
		m_stagePopup.transform.localScale = Vector3.one * 0.8f;
		AddContinueBtn (m_stagePopup);

		ScriptManager.Inst.WriteTextWithScriptID (m_stagePopup.transform.FindChild ("balloon/script").gameObject, 800053);

		StartCoroutine (CloseStagePopup ());
	}

	void EnableContinue(Transform t, bool enable) {
		if (t != null) {
			t.gameObject.SetActive (enable);
		}
	}

	/// <summary>
	/// Hides the continue button, waits until more than 4 seconds of frame time have passed, then
	/// allows closing and closes the dialog itself. Stage dialogs therefore dismiss themselves.
	/// </summary>
	IEnumerator CloseStagePopup() {
		m_isBGClose = false;

		if (m_stagePopup != null) {
			EnableContinue (m_stagePopup.transform.FindChild ("obj_tut_continue"), false);

			var t = 0f;

			while (true) {
				t += Time.deltaTime;
				yield return null;
				if (t > 4f) {
					break;
				}
			}

			m_isBGClose = true;
			CloseTab ();
		}
	}

	/// <summary>
	/// Hides the continue button for a short lock: 1.5 seconds outside the match scene, and just
	/// one frame in the match scene, where closeTime is 0. It then shows the button again. It does
	/// not close the dialog; the player's click does, through CloseTab.
	/// </summary>
	IEnumerator CloseSige() {
		BgActive ();
		m_isBGClose = false;
		if (m_sieg != null) {
			EnableContinue (m_sieg.transform.FindChild ("obj_tut_continue"), false);

			var closeTime = 1.5f;
			if (GameManager.Scene == GameManager.eScene.kMatch3) {
				closeTime = 0f;
			}
			var t = 0f;
			while (true) {
				t += Time.deltaTime;
				yield return null;
				if (t > closeTime) {
					break;
				}
			}

			EnableContinue (m_sieg.transform.FindChild ("obj_tut_continue"), true);
			m_isBGClose = true;
		}
	}

	/// <summary>
	/// Expects m_sieg to exist. It hides the dialog and resumes the step list.
	/// </summary>
	public void SiegNext() {
		m_sieg.SetActive(false);
		UpdateSequence ();
	}

	/// <summary>
	/// Interprets the step list. Steps that need no player action (Focus, Guide, SidePopup, Clear,
	/// cloud insertion, and Sieg dialogs that keep their continue button hidden) run and the loop
	/// goes on in the same call. Waiting steps move m_curSequence past themselves and break.
	/// Example: with [Focus Hero, Focus Tile, Move], one call spawns a hole, queues a slot and
	/// starts the hand; m_curSequence becomes 3, and SetFocus then dims around the hole and the
	/// tile frame.
	/// </summary>
	public void UpdateSequence() {
		if (m_selectedSequence != null) {
			return;
		}
		if (m_isWaitSkill) {
			return;
		}
		if (m_isCustom) {
			return;
		}
		if (m_isWaitMonsterAttack) {
			return;
		}
		if (m_isWakeUp) {
			return;
		}
		if (m_selectedData == null) {
			return;
		}
		GameObject dimLock;
		for (int i = m_curSequence; i < m_selectedData.sequences.Count; i++) {
			m_curSequence = i;

			// On stage 14 the list stops before step 17 until EndTurn sets m_isShow14SidePopup.
			if (NewMatch3Manager.Self.StageIndex == 14 && m_curSequence > 16 && !m_isShow14SidePopup) {
				return;
			}

			if (m_selectedData.sequences[i].type == NewTutorial.SequenceType.Focus) {
				dimLock = null;
				// Every focus type except Tile gets a pooled circle hole; a Tile step instead
				// queues its slot for the frame that SetFocus draws.
				if (m_selectedData.sequences [i].focusType != NewTutorial.FocusType.Tile) {
					dimLock = Spawner.Spawn ("Puzzle_Mob/prefab/obj_dimmcircle", Match3Hierarchy.Self.EfxRoot);
					m_dimHoles.Add (dimLock);
				}
				// targetIndex is read as a hero type. The hole sits 95 units above that hero, at
				// scale 4.5 × 0.3333 ≈ 1.5.
				if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.Hero) {
					Vector3 size = new Vector3 (4.5f, 4.5f, 1f);
					GameObject hero = null;
					switch ((Puzzle.Global.eHeroType)m_selectedData.sequences [i].targetIndex) {
						case Puzzle.Global.eHeroType.kRed: hero = Match3Hierarchy.Self.GetHero ("red"); break;
						case Puzzle.Global.eHeroType.kOrange: hero = Match3Hierarchy.Self.GetHero ("orange"); break;
						case Puzzle.Global.eHeroType.kYellow: hero = Match3Hierarchy.Self.GetHero ("yellow"); break;
						case Puzzle.Global.eHeroType.kGreen: hero = Match3Hierarchy.Self.GetHero ("green"); break;
						case Puzzle.Global.eHeroType.kBlue: hero = Match3Hierarchy.Self.GetHero ("blue"); break;
						case Puzzle.Global.eHeroType.kViolet: hero = Match3Hierarchy.Self.GetHero ("purple"); break;
					}
					if (hero != null) {
						dimLock.transform.localPosition = hero.transform.localPosition + new Vector3 (0f, 95f, 0f);
						dimLock.transform.localScale = size * 0.3333f;
					}

				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.RedHeroGuage) {
					Vector3 size = new Vector3 (2f, 2f, 1f);
					GameObject hero = Match3Hierarchy.Self.ShowHero ("red");
					if (hero != null) {
						dimLock.transform.localPosition = hero.transform.localPosition + new Vector3 (-15f, 40f, 0f);
						dimLock.transform.localScale = size * 0.3333f;
					}
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.OrangeHeroGuage) {
					Vector3 size = new Vector3 (2f, 2f, 1f);
					GameObject hero = Match3Hierarchy.Self.ShowHero ("orange");
					if (hero != null) {
						dimLock.transform.localPosition = hero.transform.localPosition + new Vector3 (-5f, 40f, 0f);
						dimLock.transform.localScale = size * 0.3333f;
					}
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.Tile) {
					// A missing slot skips the step, so nothing is queued for it.
					NewSlot slot = NewMatch3Stage.Self.GetSlot (m_selectedData.sequences [i].targetIndex);
					if (slot == null) {
						continue;
					}
					m_dimSlots.Add (m_selectedData.sequences [i].targetIndex);
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.Cloud) {
					dimLock.transform.localPosition = new Vector3 (0f, 405f, 2f);
					dimLock.transform.localScale = new Vector3 (4f, 4f, 1f) * 0.3333f;
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.CollectTile) {
					if (NewMatch3Manager.Self.StageIndex == 1) {
						dimLock.transform.localPosition = new Vector3 (0f, 360f, 2f);
					} else if (NewMatch3Manager.Self.StageIndex == 5) {
						dimLock.transform.localPosition = new Vector3 (0f, 354f, 2f);
					} else {
						dimLock.transform.localPosition = new Vector3 (0f, 380f, 2f);
					}
					dimLock.transform.localScale = new Vector3 (6f, 6f, 1f) * 0.3333f;
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.Shape) {
					dimLock.transform.localPosition = new Vector3 (-7f, 440f, 2f);
					dimLock.transform.localScale = new Vector3 (5f, 5f, 1f) * 0.3333f;
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.All) {
					dimLock.transform.localPosition = new Vector3 (0f, 420f, 2f);
					dimLock.transform.localScale = new Vector3 (0f, 0f, 1f);
					m_isBlock = true;
				} else if (m_selectedData.sequences [i].focusType == NewTutorial.FocusType.ItemBtn) {
					dimLock.transform.position = NewMatch3UI.Self.transform.FindChild ("btn_item").position;
					dimLock.transform.localScale = new Vector3 (3f, 3f, 1f) * 0.3333f;

					MakeHand ();
					m_25StageHand.transform.position = dimLock.transform.position;
					m_25StageHand.transform.localPosition += new Vector3 (-8f, -30f, -3f);
					m_25StageHand.transform.localScale = new Vector3 (-1f, 1f, 1f);

					m_isBlock = true;
				}

				// Holes get z -2, the same depth SetFocus gives them.
				if (dimLock != null) {
					Vector3 tPos = dimLock.transform.localPosition;
					tPos.z = -2f;
					dimLock.transform.localPosition = tPos;
				}

			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.Move) {
				m_selectedSequence = m_selectedData.sequences [i];
				m_curSequence++;
				m_isMoving = true;
				StartCoroutine (MoveHand (m_selectedSequence.targetIndex, m_selectedSequence.targetIndex2));
				break;
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.Guide) {
				StartCoroutine (GuideHand (m_selectedData.sequences [i].targetIndex));
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.Sieg) {
				if (m_sieg != null) {
					Destroy (m_sieg);
				}
				if (!m_selectedData.sequences [i].name.Contains ("obj_tut_dialog_")) {
					m_selectedData.sequences [i].name = m_selectedData.sequences [i].name.Replace ("obj_tut_dialog", "obj_tut_dialog_");
				}
				m_sieg = Instantiate (Resources.Load ("Tutorial/prefab/" + m_selectedData.sequences [i].name)) as GameObject;
				m_sieg.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
				m_sieg.GetComponent<UIPanel> ().depth = 200;
				m_siegScript = m_sieg.transform.FindChild ("balloon/script").GetComponent<UILabel> ();
				m_sieg.transform.localScale = Vector3.one;
				m_sieg.transform.localPosition = new Vector3 (m_selectedData.sequences [i].targetPositionX, m_selectedData.sequences [i].targetPositionY, 0f);
				AddContinueBtn (m_sieg);

				// A targetIndex of 0 keeps the prefab's own text; any other value is used as a
				// script ID.
				if (m_selectedData.sequences [i].targetIndex != 0) {
					ScriptManager.Inst.WriteTextWithScriptID (m_siegScript.gameObject, m_selectedData.sequences [i].targetIndex);
				}
				m_sieg.SetActive (true);

				// The dialogs named here hide their continue button and let the loop go on, and
				// dialog 22 also blocks CloseTab. Any other dialog ends the walk until the player
				// clicks continue, which calls CloseTab and then UpdateSequence.
				if (m_selectedData.sequences [i].name == "obj_tut_dialog_22") {
					m_isBGClose = false;
					EnableContinue (m_sieg.transform.FindChild ("obj_tut_continue"), false);

				} else if (m_selectedData.sequences [i].name == "obj_tut_dialog_1-1" || m_selectedData.sequences [i].name == "obj_tut_dialog_2" ||
					        m_selectedData.sequences [i].name == "obj_tut_dialog_3-2" || m_selectedData.sequences [i].name == "obj_tut_dialog_4" ||
					        m_selectedData.sequences [i].name == "obj_tut_dialog_9" || m_selectedData.sequences [i].name == "obj_tut_dialog_10" ||
					        m_selectedData.sequences [i].name == "obj_tut_dialog_14" ||m_selectedData.sequences [i].name == "obj_tut_dialog_17") {
					EnableContinue (m_sieg.transform.FindChild ("obj_tut_continue"), false);

				} else {
					m_curSequence++;
					StartCoroutine (CloseSige ());
					break;
				}
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.WaitSkill || m_selectedData.sequences [i].type == NewTutorial.SequenceType.SkillMove) {
				int ii = i;

				m_targetHero = m_selectedData.sequences [ii].targetIndex;
	
				if (m_selectedData.sequences [ii].type == NewTutorial.SequenceType.WaitSkill) {
					m_isWaitSkill = true;
					if (NewMatch3Manager.Self.StageIndex == 3 || NewMatch3Manager.Self.StageIndex == 4 || NewMatch3Manager.Self.StageIndex == 10) {
						m_isShowDimm = false;
					}
					m_curSequence++;

					break;
				}
						
				m_selectedSequence = m_selectedData.sequences [ii];
				m_curSequence++;

				var endIndex = m_selectedSequence.movingEndIndex;
				m_isMoving = true;
				// After 2 seconds, and only if nothing has stopped the move by then, a target
				// marker appears on the end slot and a drag hand runs from the start slot to the
				// end slot.
				StartCoroutine (WaitCallback(new Action(()=> {
					if (m_isMoving) {
						var endSlot = NewMatch3Stage.Self.GetSlot (endIndex);
						m_skillTarget = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_target_" + m_targetHero)) as GameObject;
						m_skillTarget.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
						m_skillTarget.transform.localScale = Vector3.one;
						Vector3 ePos = endSlot.transform.localPosition;
						ePos.z = -3f;
						m_skillTarget.transform.localPosition = ePos;

						StartCoroutine (MoveHand (m_selectedData.sequences [ii].movingStartIndex, m_selectedData.sequences [ii].movingEndIndex, true));
					}
				}), 2f));
				break;
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.SidePopup) {
				StartCoroutine (ShowSidePopup (m_selectedData.sequences [i].name, m_selectedData.sequences [i].targetIndex));

			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.WaitTime) {
				m_curSequence++;
				StartCoroutine (WaitTime (m_selectedData.sequences [i].custom));
				break;
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.Clear) {
				m_isMoving = false;
				m_isWaitTime = false;

				ClearFocus ();
				HideSidePopup ();
				
				if (m_sieg != null) {
					m_sieg.SetActive (false);
				}
			
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.MonsterAttack) {
				m_selectedSequence = m_selectedData.sequences [i];
				m_curSequence++;
				m_isWaitMonsterAttack = true;
				break;
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.WakeUp) {
				m_curSequence++;
				m_isWakeUp = true;
				break;
			} else if (m_selectedData.sequences [i].type == NewTutorial.SequenceType.Custom) {
				// Inserts one Tile focus step after the current one for each black cloud slot.
				// Each insert lands at the same position, so the clouds run in reverse order:
				// clouds A and B at step 5 give [5, B, A, ...]. The loop then runs them as its
				// next steps.
				if (m_selectedData.sequences [i].custom == 300001) {
					var clouds = NewMatch3Stage.Self.GetSlots (Puzzle.Model.eSlotAttr.kCloudBlack);
					Debug.Log (clouds.Count);
					Debug.Log (m_curSequence);

					for (int j = 0; j < clouds.Count; j++) {
						NewTutorial.Sequence seq = new NewTutorial.Sequence ();
						seq.type = NewTutorial.SequenceType.Focus;
						seq.targetIndex = clouds [j].Index;
						seq.focusType = NewTutorial.FocusType.Tile;

						m_selectedData.sequences.Insert (m_curSequence + 1, seq);
					}

				} else if (m_selectedData.sequences [i].custom == 700001) {
					m_curSequence++;
					m_isCustom = true;

					BgActive ();
					NewMatch3UI.Self.OnBtnMsgBtnGroup ();

					StartCoroutine (ShowHowToPopup ());
					break;

				} else {
					// Any other custom step starts only if none is running. Value 2 places a hand
					// 150 units above the second monster, and ChangeTarget releases it. The loop
					// breaks either way.
					if (!m_isCustom) {
						m_curSequence++;
						m_isCustom = true;
						m_customNo = m_selectedData.sequences [i].custom;
						if (m_customNo == 2) {
							GameObject hand = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_hand")) as GameObject;
							hand.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
							hand.transform.localScale = new Vector3 (1f, 1f, 1f);
							hand.transform.position = NewMonsters.Self.Monsters [1].transform.position;
							hand.transform.localPosition += new Vector3 (0f, 150f, 0f);
							m_stageHand = hand;
						}
					}
					break;
				}
			}
		}

		// Dims only when at least one hole or tile was collected during this walk.
		if (m_dimHoles.Count > 0 || m_dimSlots.Count > 0) {
			SetFocus ();
		}

		// True both when the loop ran to the end, leaving the index on the last step, and when a
		// waiting last step moved the index past the end.
		if (m_curSequence + 1 >= m_selectedData.sequences.Count) {
			AHPlayerPrefs.SetInt("Stage Tutorial " + m_stageName, 1);
			AHPlayerPrefs.Save();
		}
	}

	/// <summary>
	/// For the first second the hole sits far off screen; it then moves onto the button at (79,
	/// 506) with a hand. Every mouse release after that casts through all colliders, and the step
	/// ends only when btn_howto is among more than one hit.
	/// </summary>
	IEnumerator ShowHowToPopup() {
		var dimLock = Spawner.Spawn ("Puzzle_Mob/prefab/obj_dimmcircle", Match3Hierarchy.Self.EfxRoot);
		dimLock.transform.localPosition = new Vector3 (79f, -100506f, -2f);
		dimLock.transform.localScale = new Vector3 (2f, 2f, 1f) * 0.3333f;
		m_dimHoles.Add(dimLock);

		yield return new WaitForSeconds(1f);

		dimLock.transform.localPosition = new Vector3 (79f, 506f, -2f);

		MakeHand ();
		m_25StageHand.transform.localPosition = new Vector3 (79f, 496f, -2f) ;

		while (true) {
			yield return null;
			if (Input.GetMouseButtonUp (0)) {
				Ray ray = UiManager.Inst.ui_camera_.ScreenPointToRay (Input.mousePosition);
				RaycastHit[] hits = Physics.RaycastAll (ray);

				if (hits.Length > 1) {
					for (int i = 0; i < hits.Length; i++) {
						if (hits [i].collider.gameObject.name == "btn_howto") {
							ClearFocus ();
							m_isCustom = false;
							NewMatch3UI.Self.OnBtnMsgHowTo ();
							yield break;
						} 
					}
				}
			}
		}
	}

	/// <summary>
	/// Target of every continue button, and ignored while m_isBGClose is false. On the world map it
	/// destroys the stage dialog and, for stages 1 to 24, finishes the profile move unless it is
	/// already moving. In the match scene it closes the dialog and resumes the list.
	/// </summary>
	void CloseTab() {
		if (!m_isBGClose) {
			return;
		}

		BgClose ();
		if (GameManager.Scene == GameManager.eScene.kWorldMap) {
			if (m_stagePopup != null) {
				Destroy (m_stagePopup);
				m_stagePopup = null;

				if (m_clearStageIndex > 0 && m_clearStageIndex < 25) {
					if (!NewWorldManager.Self.MyProfile.IsMyProfileMoving) {
						NewWorldManager.Self.MyProfile.MoveEndImpl ();
					}
				}
			}

		} else {
			if (NewMatch3Manager.Self.StageIndex == 29 && m_curSequence > 16) {
				NewHeroes.Self.AddPoint (5, true);
				NewHeroes.Self.SetSieg ();
			}

			if (m_sieg != null) {
				Destroy (m_sieg);
				m_sieg = null;
			}

			UpdateSequence ();

			if (m_is16Stage) {
				m_is16Stage = false;
				ClearFocus();
			}
		}
	}

	/// <summary>
	/// Resets the tutorial state and stops every coroutine, including hand, timer and popup loops.
	/// </summary>
	public void EndMatch3 () {
		ClearFocus ();

		m_isWaitSkill = false;
		m_isMoving = false;

		m_selectedSequence = null;
		m_selectedData = null;
		StopAllCoroutines ();
		HideSidePopup ();

		if (m_dim != null) {
			Destroy (m_dim);
			m_dim = null;
		}
		if (m_sieg != null) {
			Destroy (m_sieg);
			m_sieg = null;
		}
		if (m_stageHand != null) {
			Destroy (m_stageHand);
			m_stageHand = null;
		}
	}

	public void ClearStage() {		
		HideSidePopup ();
	}

	/// <summary>
	/// Drops the animator first, so Matching stops counting misses, then plays the spell effect's
	/// disappear animation and hides the effect when it ends.
	/// </summary>
	void HideSidePopup() {
		m_sidePopupAnimator = null;

		if (m_sidePopup) {		
			NewMatch3UI.Self.SiegSpell.Play ("efx_siegspell_disappear");
			NewMatch3UI.Self.SiegSpell.SetEndCallback (() => {
				NewMatch3UI.Self.SiegSpell.gameObject.SetActive(false);
			});
			
			Destroy (m_sidePopup);
			m_sidePopup = null;
		}
	}

	/// <summary>
	/// A skill from the target hero ends WaitSkill. Stage 14 keeps its balloon. During custom step
	/// 0, hero 3 does not resume the list here; UsedSkill does that when the skill finishes.
	/// </summary>
	public void UseSkill(int heroType) {
		if (heroType == m_targetHero) {
			m_isWaitSkill = false;
		}
		if (NewMatch3Manager.Self.StageIndex != 14) {
			HideSidePopup ();
		}
		if (m_skillTarget) {
			Destroy (m_skillTarget);
			m_skillTarget = null;
		}
		if (!(m_isCustom && m_customNo == 0 && heroType == 3)) {
			UpdateSequence ();
		}
	}

	/// <summary>
	/// During custom step 0, hero 3 finishing while orange still waits sets m_isWaitNext, and the
	/// next finished skill releases the step. Once the step is released, the list goes on if the
	/// collect count for kNormal_2 is above zero; otherwise the index jumps to the end and the
	/// remaining steps are skipped.
	/// </summary>
	public void UsedSkill(int heroType) {
		if (m_isCustom && m_customNo == 0) {
			if (m_isWaitNext) {
				m_isCustom = false;
				if (NewCollectTile.Self.GetTileCount (MatchThree.eTileType.kNormal_2) > 0) {
					UpdateSequence ();
				} else {
					m_curSequence = m_selectedData.sequences.Count;
				}
			} else if (heroType == 3) {
				if (NewHeroes.Self.IsWaitSkillHero (Puzzle.Global.eHeroType.kOrange)) {
					m_isWaitNext = true;
				} else {
					m_isCustom = false;
					if (NewCollectTile.Self.GetTileCount (MatchThree.eTileType.kNormal_2) > 0) {
						UpdateSequence ();
					} else {
						m_curSequence = m_selectedData.sequences.Count;
					}
				}
			}
		} else {
			// Outside that step, hero 4 also clears a pending step, the drag hand stops and the
			// list resumes.
			if (heroType == 4) {
				m_selectedSequence = null;
			}
			m_isMoving = false;
			if (m_skillTarget) {
				Destroy (m_skillTarget);
				m_skillTarget = null;
			}
			UpdateSequence ();
		}
	}

	/// <summary>
	/// WaitTime resumes the list after about 0.03 seconds, and it refuses swaps in the meantime
	/// through m_isWaitTime.
	/// </summary>
	public void Moved() {
		m_isMoving = false;
		ClearFocus ();
		StartCoroutine (WaitTime (0.03f));
	}

	/// <summary>
	/// Resets all per-stage state and picks the first data entry whose name equals stageName.
	/// m_stage3index = 0 keeps the stage 3 popup tutorial inactive until Show3StagePopup runs.
	/// </summary>
	public void StartMatch3(string stageName) {
		m_tutorial.Datas.Clear();
		m_tutorial = NewTutorial.Load ();

		if (m_stageHand != null) {
			Destroy(m_stageHand);
			m_stageHand = null;
		}
		if (m_skillTarget != null) {
			Destroy (m_skillTarget);
			m_skillTarget = null;
		}

		m_isWaitSkill = false;
		m_isMoving = false;
		m_curSequence = 0;
		m_isCustom = false;
		m_isWaitMonsterAttack = false;
		m_isWakeUp = false;
		m_isBlock = false;
		m_isWaitTime = false;
		m_isWaitNext = false;
		m_isBGClose = true;
		m_is16Stage = false;
		m_isShowDimm = true;
		m_isShow14SidePopup = false;
		m_stage3index = 0;

		m_selectedSequence = null;
		m_selectedData = null;

		if (m_sidePopup != null) {
			Destroy (m_sidePopup);
			m_sidePopup = null;
		}
		m_sidePopupAnimator = null;
		m_stageName = stageName;

		for (int i = 0; i < m_tutorial.Datas.Count; i++) {
			if (m_tutorial.Datas [i].name == stageName) {
				m_selectedData = m_tutorial.Datas[i];
				break;
			}
		}
		m_isTutorial = (m_selectedData != null);

		UpdateSequence ();
	}

	/// <summary>
	/// After 1 second, grows the red gauge's scale from 1 to 1.3 over 0.3 seconds, holds for 0.3
	/// seconds, then shrinks it back to 1.
	/// </summary>
	IEnumerator ScaleGuage() {
		yield return new WaitForSeconds (1f);
		var hero = Match3Hierarchy.Self.ShowSkillGauge ("red");
		if (hero != null) {
			var time = 0f; 

			Transform t = hero.transform;

			while (true) {
				time += Time.deltaTime;
				if (time > 0.3f) {
					time = 0.3f;
				}
				hero.transform.localScale = Vector3.one + Vector3.one * time;
				if (time >= 0.3f) {
					break;
				}
				yield return null;
			}

			yield return new WaitForSeconds (0.3f);

			time = 0.3f;

			while (true) {
				time -= Time.deltaTime;
				if (time < 0f) {
					time = 0f;
				}
				hero.transform.localScale = Vector3.one + Vector3.one * time;
				if (time <= 0f) {
					break;
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// Stops the hand and the dim, then resumes the list only at fixed checkpoints for each stage.
	/// Stage 1 resumes while the index is 24 or lower. At index 26 it pulses the gauge and returns,
	/// leaving the dialog visible. Otherwise any open dialog is hidden.
	/// </summary>
	public void TurnStart() {
		m_isMoving = false;
		ClearFocus ();

		if (NewMatch3Manager.Self.StageIndex == 1) {
			if (m_curSequence <= 24) {
				UpdateSequence();
			}
			if (m_curSequence == 26) {
				StartCoroutine (ScaleGuage ());
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 2) {
			if (m_curSequence == 11 || m_curSequence == 22) {
				UpdateSequence();
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 3) {
			if (m_curSequence == 19) {
				UpdateSequence();
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 4) {
			if (m_curSequence == (7) || m_curSequence == (18)) {
				UpdateSequence();
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 5) {
			if (m_curSequence == (10) || m_curSequence == (21)) {
				UpdateSequence();
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 10) {
			if (m_curSequence == 53 || m_curSequence == 40) {
				UpdateSequence ();		
			}
		}

		if (m_sieg != null) {
			m_sieg.SetActive(false);
		}
	}

	/// <summary>
	/// Stage 1 holds the list until the index passes 26, and stage 2 holds at 15. Stage 14 latches
	/// the flag on the first shape match, which lets UpdateSequence go past step 16.
	/// </summary>
	public void EndTurn() {
		if (NewMatch3Manager.Self.StageIndex == 1) {
			if (m_curSequence <= 26) {
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 2) {
			if (m_curSequence == 15) {
				return;
			}
		} else if (NewMatch3Manager.Self.StageIndex == 14) {
			if (!m_isShow14SidePopup && NewShapeMatch.Self.Count == 1) {
				m_isShow14SidePopup = true;
			}
		}
		UpdateSequence ();
	}

	/// <summary>
	/// Skips dimming once after a WaitSkill step on stages 3, 4 and 10. Otherwise it marks queued
	/// slots in a [row][column] grid, draws their frame, and creates the shared dim if there is
	/// none.
	/// </summary>
	void SetFocus() {
		if (!m_isShowDimm) {
			m_isShowDimm = true;
			return;
		}

		if (m_dimSlots.Count > 0) {
			int xSlotCount = NewMatch3Stage.Self.StageData.w_count_;
			int ySlotCount = NewMatch3Stage.Self.StageData.h_count_;
			bool[][] isDim = new bool[ySlotCount][];
			for (int i = 0; i < ySlotCount; i++) {
				isDim [i] = new bool[xSlotCount];
				for (int j = 0; j < xSlotCount; j++) {
					isDim [i] [j] = false;

					var slot = NewMatch3Stage.Self.GetSlot (j, i);
					int tileIndex = slot.Index;

					for (int k = 0; k < m_dimSlots.Count; k++) {
						if (tileIndex == m_dimSlots [k]) {
							isDim [i] [j] = true;
							break;
						}
					}
				}
			}

			m_dimmFrameRoot = new GameObject ("DimmFrameRoot");
			m_dimmFrameRoot.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
			// Integer division centres the frame: with 7 columns, 7 / 2 * 80 = 240 before the slot
			// offset is subtracted.
			m_dimmFrameRoot.transform.localPosition = new Vector3 (xSlotCount / 2 * 80 - NewMatch3Stage.SlotXOffset, ySlotCount / 2 * 80 - NewMatch3Stage.SlotYOffset);
			m_dimmFrameRoot.transform.localScale = Vector3.one;

			NewSkill.MakeSkillAreaFrame (m_dimmFrameRoot, isDim, new Color[] { new Color (1f, 1f, 1f), new Color (1f, 1f, 1f), new Color (1f, 1f, 1f) }, null, m_dimHoles, true);

			for (int i = 0; i < m_dimHoles.Count; i++) {
				Vector3 tPos = m_dimHoles [i].transform.localPosition;
				tPos.z = -2f;
				m_dimHoles [i].transform.localPosition = tPos;
			}

			m_dimSlots.Clear ();
		}				

		// Created once per focus: a 1024 × 1440 sprite with 0.78 alpha.
		if (m_dim == null) {
			m_dim = Spawner.Spawn("Puzzle_Mob/prefab/obj_dimm", Match3Hierarchy.Self.EfxRoot);
			m_dim.transform.localScale = new Vector3 (1024f, 1440f);
			m_dim.transform.localPosition = new Vector3 (0f, 0f, -1f);
			m_dim.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.78f);
		}
	}

	/// <summary>
	/// Pooled objects (dim, holes) go back through Spawner, and instantiated ones are destroyed. It
	/// also reopens CloseTab and lifts the swap block.
	/// </summary>
	void ClearFocus() {
		BgClose ();
		m_isBGClose = true;
		m_isBlock = false;

		if (m_25StageHand != null) {
			Destroy (m_25StageHand.gameObject);
			m_25StageHand = null;
		}
		if (m_dim != null) {
			Spawner.Despawn(m_dim);
			m_dim = null;
		}

		for (int i = 0; i < m_dimHoles.Count; i++) {
			Spawner.Despawn(m_dimHoles[i]);
		}

		if (m_dimmFrameRoot != null) {
			Destroy (m_dimmFrameRoot);
			m_dimmFrameRoot = null;
		}
		m_dimHoles.Clear();
		m_dimSlots.Clear ();
	}

	/// <summary>
	/// Hero index a MonsterAttack step waits on, or -1 when no such step is pending.
	/// </summary>
	public int GetTargetHero() {
		if (m_selectedSequence != null && m_selectedSequence.type == NewTutorial.SequenceType.MonsterAttack) {
			return m_selectedSequence.targetIndex;
		} else {
			return -1;
		}
	}

	public bool IsCustom(FlickCustomType type) {
		return IsCustom((int)type);
	}

	public bool IsCustom(int no) {
		if (m_isCustom && m_customNo == no) {
			return true;
		} else {
			return false;
		}
	}

	public void WakeUp() {
		m_isWakeUp = false;
		UpdateSequence ();
	}
	/// <summary>
	/// Acts only while a MonsterAttack step is waiting.
	/// </summary>
	public void MonsterAttack() {
		if (m_isWaitMonsterAttack) {
			m_isWaitMonsterAttack = false;
			m_selectedSequence = null;
			UpdateSequence ();
		}
	}

	/// <summary>
	/// Custom step 2 ends when the player targets the second monster.
	/// </summary>
	public void ChangeTarget(NewMonster monster) {
		if (m_isCustom == true && m_customNo == 2 && NewMonsters.Self.Monsters [1] == monster) {
			m_isCustom = false;
			if (m_stageHand != null) {
				Destroy (m_stageHand);
				m_stageHand = null;
			}
			UpdateSequence ();
		}
	}

	/// <summary>
	/// Needs the hole and hand made by an ItemBtn step. It moves the hole to (-180, 5), hides the
	/// hand and starts the crystal animation.
	/// </summary>
	public void OpenItem(Vector3 pos) {
		m_dimHoles [0].transform.localPosition = new Vector3 (-180f, 5f, -2f);
		m_dimHoles [0].transform.localScale = new Vector3 (4f, 4f, 1f) * 0.3333f;
		m_25StageHand.gameObject.SetActive (false);

		StartCoroutine (MoveCrystal());
	}

	/// <summary>
	/// After 1 second, moves the dialog image toward the crystal display over 1 second, reading the
	/// target's position each frame. The image shrinks to max(0.5, 1 - time): 0.7 at 0.3 seconds,
	/// and 0.5 from 0.5 seconds on. It then closes the dialog, animates the crystal value and
	/// brings the hand back at (-180, -35).
	/// </summary>
	IEnumerator MoveCrystal() {
		BgActive ();
		yield return new WaitForSeconds (1f);
		var t = m_sieg.transform.FindChild("img");

		var crystalText = UiManager.Inst.hud_.CrystalUI.transform;
		Vector3 from = t.position;

		float time = 0f;
		while (true) {
			time += Time.deltaTime;
			Vector3 to = crystalText.position;
			t.position = Vector3.Lerp(from, to, time);

			float s = Mathf.Max(0.5f, 1f - time);
			t.localScale = new Vector3(s, s, 1f);

			if (time >= 1f) {
				break;
			}

			yield return null;
		}

		m_isBGClose = true;
		CloseTab ();

		UiManager.Inst.hud_.AnimateCrystalValue (NewUserData.Crystal, 6);

		m_25StageHand.gameObject.SetActive (true);
		m_25StageHand.transform.localPosition = new Vector3 (-180f, -35f, -3f);
	}

	/// <summary>
	/// Ends the current custom step and resumes the list.
	/// </summary>
	public void UseItem() {		
		m_isCustom = false;

		UpdateSequence ();
	}

	/// <summary>
	/// Counts the given seconds down, or stops early when m_isWaitTime is cleared (Clear step). It
	/// resumes the list either way.
	/// </summary>
	IEnumerator WaitTime(float time) {
		m_isWaitTime = true;

		while (m_isWaitTime) {
			time -= Time.deltaTime;
			if (time <= 0f) {
				break;
			}
			yield return null;
		}

		m_isWaitTime = false;
		UpdateSequence ();
	}

	/// <summary>
	/// Waits 0.3 seconds, plays the spell effect's appear animation and waits 0.3 seconds more. The
	/// balloon appears only if the match scene is still running and the stage is neither failed nor
	/// cleared. The listed balloons get an animator so Matching can play an alert on them.
	/// </summary>
	IEnumerator ShowSidePopup(string name, int scriptId) {
		yield return new WaitForSeconds (0.3f);

		NewMatch3UI.Self.SiegSpell.gameObject.SetActive(true);
		NewMatch3UI.Self.SiegSpell.Play ("efx_siegspell_appear");
		NewMatch3UI.Self.SiegSpell.SetEndCallback (() => {});

		yield return new WaitForSeconds (0.3f);
		if (GameManager.Scene == GameManager.eScene.kMatch3 && !NewMatch3Stage.Self.IsFailedStage && !NewMatch3Stage.Self.IsClearStage) {
			m_sidePopup = Instantiate (Resources.Load ("Tutorial/prefab/" + name)) as GameObject;
			m_sidePopup.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
			m_sidePopup.transform.localScale = Vector3.one;
			m_sidePopup.transform.localPosition = NewMatch3UI.Self.SiegSpell.transform.localPosition + new Vector3 (80f, 30f, 0f);

			if (name == "obj_tut_balloon_1" || name == "obj_tut_balloon_3" || name == "obj_tut_balloon_5" || name == "obj_tut_balloon_6" ||
				name == "obj_tut_balloon_7" || name == "obj_tut_balloon_8" || name == "obj_tut_balloon_9") {
				m_sidePopupAnimator = NewAnimator.Get (m_sidePopup);
			}

			ScriptManager.Inst.WriteTextWithScriptID (m_sidePopup.transform.FindChild ("script").gameObject, scriptId);
		}
	}

	/// <summary>
	/// Replaces m_25StageHand with a new tapping hand; callers position it.
	/// </summary>
	void MakeHand() {
		GameObject hand = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_hand")) as GameObject;
		hand.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
		hand.transform.localScale = new Vector3 (1f, 1f, 1f);
		m_25StageHand = NewAnimator.Get (hand);
		m_25StageHand.Play ("tut_hand_tap");
	}

	/// <summary>
	/// Places a tap hand 12 units below the slot and removes it on the first frame the mouse is
	/// held.
	/// </summary>
	IEnumerator GuideHand(int targetIndex) {
		var targetSlot = NewMatch3Stage.Self.GetSlot(targetIndex);
		Vector3 from = targetSlot.transform.localPosition;
		from.y -= 12f;
		from.z = -3f;

		GameObject hand = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_hand")) as GameObject;
		hand.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
		hand.transform.localScale = new Vector3 (1f, 1f, 1f);
		hand.transform.localPosition = from;
		NewAnimator animator = NewAnimator.Get (hand);
		animator.Play ("tut_hand_tap");

		while (true) {
			yield return null;
			if (Input.GetMouseButton(0)) {
				break;
			}
		}

		Destroy (hand);
	}
				
	/// <summary>
	/// Waits a frame, then sweeps the hand from the start slot to the end slot as time goes from 0
	/// to 1. It then plays the release animation until offTime passes 0.3 and starts the sweep
	/// again. The hand is hidden while the mouse is held. In skill moves before stage 5, a red
	/// (before stage 4) or orange guide follows the hand. The loop runs until m_isMoving is false.
	/// </summary>
	IEnumerator MoveHand(int targetIndex, int targetIndex2, bool isSkillMove = false) {
		yield return null;

		var fromSlot = NewMatch3Stage.Self.GetSlot(targetIndex);
		var toSlot = NewMatch3Stage.Self.GetSlot(targetIndex2);

		Vector3 from = fromSlot.transform.localPosition;
		Vector3 to = toSlot.transform.localPosition;
		to.z = -3f;
		from.z = -3f;

		GameObject hand = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_hand")) as GameObject;
		hand.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
		hand.transform.localScale = new Vector3 (1f, 1f, 1f);
		Transform t = hand.transform;

		GameObject guideHand = null;
		Transform guideHandT = null;
		if (isSkillMove && NewMatch3Manager.Self.StageIndex < 5) {
			if (NewMatch3Manager.Self.StageIndex < 4) {
				guideHand = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_tguide_red")) as GameObject; 
			} else {
				guideHand = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_tguide_orange")) as GameObject; 
			}
			guideHand.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
			guideHand.transform.localScale = new Vector3 (1f, 1f, 1f);
			guideHandT = guideHand.transform;
		}

		yield return null;

		NewAnimator animator = NewAnimator.Get (hand);
		animator.Play ("tut_hand_drag_on");

		float time = 0f;
		float offTime = 0f;
		while (m_isMoving) {
			if (time > 1f) {
				offTime += Time.deltaTime;
				animator.Play ("tut_hand_drag_off");
				if (offTime > 0.3f) {
					animator.Play ("tut_hand_drag_on");
					time = 0f;
				}
			} else {
				time += Time.deltaTime;
				Vector3 pos = Vector3.Lerp (from, to, time);
				t.localPosition = pos;
				if (guideHandT != null) {
					guideHandT.localPosition = pos;
				}

				if (Input.GetMouseButton (0)) {
					if (hand.activeSelf) {
						hand.SetActive (false);
					}
					if (guideHand != null && guideHand.activeSelf) {
						guideHand.SetActive (false);
					}

				} else {
					if (!hand.activeSelf) {
						hand.SetActive (true);
					}
					if (guideHand != null && !guideHand.activeSelf) {
						guideHand.SetActive (true);
					}
				}
			}
			yield return null;
		}

		if (guideHand != null) {
			Destroy (guideHand);
		}

		Destroy (hand);
	}

	/// <summary>
	/// Shows the skill dialog for 1.5 seconds and refuses swaps while it is up.
	/// </summary>
	IEnumerator CloseStage7Sige() {
		m_isBlock = true;

		GameObject go = Instantiate (Resources.Load ("Tutorial/prefab/obj_tut_dialog_skillyellow")) as GameObject;
		go.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3 (0f, 100f, 0f);

		ScriptManager.Inst.WriteTextWithScriptID (go.transform.FindChild ("obj_tut_continue/script/continue_1").gameObject, 400036);
		ScriptManager.Inst.WriteTextWithScriptID (go.transform.FindChild ("balloon/script").gameObject, 800044);

		yield return new WaitForSeconds (1.5f);

		m_isBlock = false;
		Destroy (go);
	}

	/// <summary>
	/// Misses in a row, counted by Matching; it resets on a hit or after an alert.
	/// </summary>
	int m_missMatchingCount = 0;

	/// <summary>
	/// Counts only while an animated balloon is shown. On stages 1, 3, 4, 7, 10, 13 and 16, a swap
	/// where neither slot holds that stage's tile type is a miss, and any other swap resets the
	/// count. Two misses in a row play the alert: miss, miss → alert, count 0.
	/// </summary>
	public void Matching(int index1, int index2) {
		if (m_sidePopupAnimator != null) {
			int stageIndex = NewMatch3Manager.Self.StageIndex;
			var s1 = NewMatch3Stage.Self.GetSlot (index1);
			var s2 = NewMatch3Stage.Self.GetSlot (index2);

			if ((stageIndex == 1 || stageIndex == 3) && s1.TileType != MatchThree.eTileType.kNormal_1 && s2.TileType != MatchThree.eTileType.kNormal_1) {
				m_missMatchingCount++;

			} else if (stageIndex == 4 && s1.TileType != MatchThree.eTileType.kNormal_2 && s2.TileType != MatchThree.eTileType.kNormal_2) {
				m_missMatchingCount++;

			} else if (stageIndex == 7 && s1.TileType != MatchThree.eTileType.kNormal_3 && s2.TileType != MatchThree.eTileType.kNormal_3) {
				m_missMatchingCount++;

			} else if (stageIndex == 10 && s1.TileType != MatchThree.eTileType.kNormal_4 && s2.TileType != MatchThree.eTileType.kNormal_4) {
				m_missMatchingCount++;

			} else if (stageIndex == 13 && s1.TileType != MatchThree.eTileType.kNormal_5 && s2.TileType != MatchThree.eTileType.kNormal_5) {
				m_missMatchingCount++;

			} else if (stageIndex == 16 && s1.TileType != MatchThree.eTileType.kNormal_6 && s2.TileType != MatchThree.eTileType.kNormal_6) {
				m_missMatchingCount++;

			} else {
				m_missMatchingCount = 0;
			}

			if (m_missMatchingCount >= 2) {
				m_missMatchingCount = 0;
				m_sidePopupAnimator.Play ("tut_balloon_alert");
			}
		}
	}

	/// <summary>
	/// During custom step 0, a swap touching slot 57, 58, 59 or 67 is allowed only once the buff
	/// counts of slots 57 to 59 add up to 9 or more. For example, 3 + 3 + 2 = 8 is refused and
	/// shows the skill dialog.
	/// </summary>
	public bool IsMatching(int index1, int index2) {
		if (m_isCustom && m_customNo == 0) {
			if (index1 == 67 || index1 == 57 || index1 == 58 || index1 == 59 || index2 == 67 || index2 == 57 || index2 == 58 || index2 == 59) {
				NewSlot s57 = NewMatch3Stage.Self.GetSlot (57);
				NewSlot s58 = NewMatch3Stage.Self.GetSlot (58);
				NewSlot s59 = NewMatch3Stage.Self.GetSlot (59);

				var count = s57.LinkedTile.BuffCount + s58.LinkedTile.BuffCount + s59.LinkedTile.BuffCount;
				if (count >= 9) {
					return true;
				} else {
					StartCoroutine (CloseStage7Sige ());
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Accepts any slot whose column, rows 0 to 8, contains the step's end slot, and consumes the
	/// step on a match.
	/// </summary>
	bool IsFoxSkillSlot(int index) {
		NewSlot slot = NewMatch3Stage.Self.GetSlot (index);
		if (slot == null) {
			return false;
		}
		Vector2 pos = slot.GetPosition();
		for (int i = 0; i < 9; i++) {
			NewSlot skillSlot = NewMatch3Stage.Self.GetSlot ((int)pos.x, i);
			if (skillSlot != null && m_selectedSequence.movingEndIndex == skillSlot.Index) {
				m_selectedSequence = null;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Refused while blocked, waiting on a timer or during custom step 2. During a Move step, only
	/// its two slots may start a swap.
	/// </summary>
	public bool IsMovingStartSlot(int index) {
		if (m_isBlock || m_isWaitTime || IsBlock) {
			return false;
		}
		if (m_isCustom && m_customNo == 2) {
			return false;
		}

		if (m_selectedSequence != null) {
			if (m_selectedSequence.type == NewTutorial.SequenceType.Move) {
				if (m_selectedSequence.targetIndex == index || m_selectedSequence.targetIndex2 == index) {
					return true;
				} else {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A Move step accepts either of its two slots and is consumed on success. A SkillMove on
	/// stages 4, 5 and 10 with target hero 2 accepts any slot in the end slot's column. Any other
	/// SkillMove accepts only its exact end slot.
	/// </summary>
	public bool IsMovingEndSlot(int index) {
		if (m_isBlock || m_isWaitTime || IsBlock) {
			return false;
		}
		if (m_isCustom && m_customNo == 2) {
			return false;
		}

		if (m_selectedSequence != null) {
			if (m_selectedSequence.type == NewTutorial.SequenceType.Move) {
				if (m_selectedSequence.targetIndex == index || m_selectedSequence.targetIndex2 == index) {
					m_selectedSequence = null;
					return true;
				} else {
					return false;
				}
			} else if (m_selectedSequence.type == NewTutorial.SequenceType.SkillMove) {
				if (NewMatch3Manager.Self.StageIndex == 4 || NewMatch3Manager.Self.StageIndex == 5 || NewMatch3Manager.Self.StageIndex == 10) {
					if (m_selectedSequence.targetIndex == 2) {
						bool ret = IsFoxSkillSlot (index);
						return ret;
					}
				}

				if (m_selectedSequence.movingEndIndex == index) {
					m_selectedSequence = null;
					return true;
				} else {
					return false;
				}
			}
		}
		return true;
	}
}
