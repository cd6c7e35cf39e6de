/*
 * Base component for a hero's board skill: it sets up the skill, dims the board, shows where the
 * skill will land and cleans up when the skill ends. Static helpers map a hero type to effect and
 * model prefab paths, guide text and the skill class name. Create spawns the effect, adds the
 * matching subclass component, sets its callback, level and hero, and then calls Init. Subclasses
 * set the state to kAppearArea, UpdateCursor grows the cursor and moves to kSelect, and input
 * handling sets kSelected. End runs the callback once, removes the dimm, the holes and the cursor,
 * despawns the effect and reports the skill as used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Puzzle;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Global;

public class NewSkill : MonoBehaviour {
	// 상태
	protected enum eState {
		/// <summary>
		/// States advance in declaration order: Init sets kAppear, subclasses set kAppearArea,
		/// UpdateCursor sets kSelect and a confirmed selection sets kSelected.
		/// </summary>
		kAppear,			// 등장 연출
		kAppearArea,		// 영역 생성
		kSelect,			// 사용 위치 선택 중
		kSelected,			// 선택 확정
	}
	
	// 캐릭터가 스킬을 사용했다는 연출을 표시하는 시간
	protected float mEndTime = 0.3f;
	
	/// <summary>
	/// Taken from the skill's own object in Init; subclasses chain phases through its end callback.
	/// </summary>
	protected NewAnimator mAnimator;		// 현재 스킬 연출 중인 애니메이터
	
	protected int mLevel;					// 스킬 레벨
	/// <summary>
	/// Reset to 0 in Init and advanced only during kAppearArea, so it times the cursor grow-in.
	/// </summary>
	protected float mTime;					// 경과 시간
	
	protected eState mState;				// 스킬 사용 상태
	

	private eHeroType mHeroType;			// 스킬 사용 영웅
	private Action mCallback;				// 스킬 사용 후 호출할 함수
	
	private GameObject mDimm;				// 현재 필드를 어둡게 만들위한 스프라이트
	
	protected GameObject mCursor;				// 현재 선택 중인 위치
	
	// 스킬 목표 지점을 표현하기 위한 딤프레임 오브젝트
	protected List<GameObject> mDimmHoles = new List<GameObject>();
	/// <summary>
	/// Indexed [y][x], row 0 being the bottom; filled by MakeSkillAreaFrame or directly by
	/// subclasses.
	/// </summary>
	protected bool[][] mArea;					// 스킬의 영역
	
	
	// 스킬 사용 영웅
	protected eHeroType HeroType 		{ get { return mHeroType; } }

	/* 공용 정적 함수 */

	// 스킬을 발동하는 캐릭터의 이펙트 경로 반환 함수
	public static string GetSkillModelName(eHeroType heroType) {
		if(heroType == eHeroType.kRed) {
			// 캐릭터 1
			return "Puzzle_Mob/prefab/obj_skill_red";
		} 
		else if(heroType == eHeroType.kOrange) {
			// 캐릭터 2
			return "Puzzle_Mob/prefab/obj_skill_orange";
		}
		else if(heroType == eHeroType.kYellow) {
			// 캐릭터 3
			return "Puzzle_Mob/prefab/obj_skill_yellow";
		}
		else if(heroType == eHeroType.kGreen) {
			// 캐릭터 4
			return "Puzzle_Mob/prefab/obj_skill_green";
		}
		else if(heroType == eHeroType.kBlue) {
			// 캐릭터 5
			return "Puzzle_Mob/prefab/obj_skill_blue";
		}
		else if(heroType == eHeroType.kViolet) {
			// 캐릭터 6
			return "Puzzle_Mob/prefab/obj_skill_purple";
		}
		// 스킬 없음
		return string.Empty;
	}
	
	/// <summary>
	/// Yellow and violet get no script ID, so their label keeps whatever the prefab holds; other
	/// types are ignored.
	/// </summary>
	public static void SetSkillScript(GameObject go, eHeroType heroType) {
		if(heroType == eHeroType.kRed) {
			ScriptManager.Inst.WriteTextWithScriptID(
			go.transform.FindChild("guide/Label").gameObject
				, 300094);
		}
		else if(heroType == eHeroType.kOrange) {
			ScriptManager.Inst.WriteTextWithScriptID(
			go.transform.FindChild("guide/Label").gameObject
				, 300095);
		}
		else if(heroType == eHeroType.kYellow) {
		}
		else if(heroType == eHeroType.kGreen) {
			ScriptManager.Inst.WriteTextWithScriptID(
			go.transform.FindChild("guide/Label").gameObject
				, 300098);
		}
		else if(heroType == eHeroType.kBlue) {
			ScriptManager.Inst.WriteTextWithScriptID(
			go.transform.FindChild("guide/Label").gameObject
				, 300099);
		}
		else if(heroType == eHeroType.kViolet) {
		}
	}
	
	// 스킬을 발동하는 캐릭터의 모델(1종류) 경로 반환 함수
	public static string GetHeroModelName(eHeroType heroType) {
		if(heroType == eHeroType.kRed) {
			// 캐릭터 1
			return "Puzzle_Mob/prefab/cha_red";
		}
		else if(heroType == eHeroType.kOrange) {
			// 캐릭터 2
			return "Puzzle_Mob/prefab/cha_orange";
		}
		else if(heroType == eHeroType.kYellow) {
			// 캐릭터 3
			return "Puzzle_Mob/prefab/cha_yellow";
		}
		else if(heroType == eHeroType.kGreen) {
			// 캐릭터 4
			return "Puzzle_Mob/prefab/cha_green";
		}
		else if(heroType == eHeroType.kBlue) {
			// 캐릭터 5
			return "Puzzle_Mob/prefab/cha_blue";
		}
		else if(heroType == eHeroType.kViolet) {
			// 캐릭터 6
			return "Puzzle_Mob/prefab/cha_purple";
		}
		// 스킬 없음
		return string.Empty;
	}

	// 스킬 클래스 이름 반환 함수
	public static string GetSkillClassName(eHeroType heroType) {
		if(heroType == eHeroType.kRed) {
			return "NewSkillBear";
		}
		else if(heroType == eHeroType.kOrange) {
			return "NewSkillFox";
		}
		else if(heroType == eHeroType.kYellow) {
			return "NewSkillLion";
		}
		else if(heroType == eHeroType.kGreen) {
			return "NewSkillFrog";
		}
		else if(heroType == eHeroType.kBlue) {
			return "NewSkillOwl";
		}
		else if(heroType == eHeroType.kViolet) {
			return "NewSkillHippo";
		}
		// 스킬 없음
		return "NewSkill";
	}
	// 스킬 생성 함수
	public static NewSkill Create(eHeroType heroType, int level, string tag, Action callback) {
		NewTutorialManager.Self.UseSkill((int)heroType);
		GameObject go = Spawner.Spawn(GetSkillModelName(heroType), Match3Hierarchy.Self.EfxRoot);
		
		SetSkillScript(go, heroType);
		
		

				go.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
				go.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
				go.transform.localScale = Vector3.one;

				Transform t = go.transform.FindChild("cha");
				// A model is spawned only when "cha" is empty; GetChild(0) below needs at least
				// one child to be there.
				if(t.childCount == 0) {
					GameObject hero = Spawner.Spawn(GetHeroModelName(heroType), Match3Hierarchy.Self.EfxRoot);
					hero.transform.parent = go.transform.FindChild("cha");
					hero.transform.localPosition = Vector3.one;
					hero.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				}
				int eclass = EquipmentStats.GetEquipClassForStarCount(heroType, NewUserData.GetStarCountForHeroLv());
				NewHero.SetAppearance(t.GetChild(0).gameObject, heroType, eclass );	
		
		
		// Includes inactive children, so every sprite in the effect moves to layer "+5" with its
		// order raised by 3.
		SpriteRenderer[] sprites = go.transform.GetComponentsInChildren<SpriteRenderer>(true);
		for(int i=0; i<sprites.Length; ++i) {
			sprites[i].sortingLayerName = "+5";
			sprites[i].sortingOrder = sprites[i].sortingOrder + 3;
		}
		
		
		// The component is found by class name and added when the prefab lacks it; an unknown hero
		// type gives the base "NewSkill".
		NewSkill s = go.GetComponent(GetSkillClassName(heroType)) as NewSkill;
		if(s == null) {
			s = go.AddComponent(GetSkillClassName(heroType)) as NewSkill;
		}
		
		// These fields must be set before Init, because subclass Init callbacks read mLevel and
		// End reports mHeroType.
		s.mCallback = callback;
		s.mLevel = level;
		s.mHeroType = heroType;
		
		s.Init();
		
		s.StartCoroutine(s.Setani(go, tag));
				
		return s;
	}
	IEnumerator Setani(GameObject go, string tag) {
		// The lookup below runs one frame after Create has returned.
		yield return null;
		// With tag "red" this finds "cha/cha_red(Clone)" and plays "red_skillappear".
		NewAnimator animator = NewAnimator.Get(go.transform.FindChild("cha/cha_"+tag+"(Clone)").gameObject);
		animator.Play(tag+"_skillappear");
	}

	protected void UpdateCursor() {
		// 선택되었다는 연출
		if(mState == eState.kAppearArea) {
			mTime += Time.deltaTime;
			// The ratio reaches 1 when mTime reaches mEndTime (0.3 s); it can pass 1 on the last
			// frame, so the scale is set to exactly one below.
			float t = Mathfx.Hermite(0.0f, 1.0f, (mTime / mEndTime));
			float scale = Mathf.Lerp(0, 1.0f, t);
			
			mCursor.transform.localScale = new Vector3(scale, scale, 1.0f);
			
			if(mTime >= mEndTime) {
				mCursor.transform.localScale = Vector3.one;
				mState = eState.kSelect;
			}
		}
	}
	
	// 스킬 사용전 초기화
	protected virtual void Init() {
		mState = eState.kAppear;

		mTime = 0.0f;

		mDimm = null;
		
		// mDimm is cleared first, so each Init spawns a new overlay that ClearDimm later despawns.
		SetDimm();

		// 스킬 연출용 애니메이터
		mAnimator = NewAnimator.Get(gameObject);
		// Drops any callback already on the animator, so only the one that the subclass Init
		// registers runs.
		mAnimator.SetEndCallback(null);
		mCursor = new GameObject("cursor");
		mCursor.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
		mCursor.transform.localScale = Vector3.one;
		// Board centre: with w_count_ 9, integer division gives 4, so x is 320 minus SlotXOffset.
		mCursor.transform.localPosition 
			= new Vector3( NewMatch3Stage.Self.StageData.w_count_ / 2 * 80 - NewMatch3Stage.SlotXOffset
				, NewMatch3Stage.Self.StageData.h_count_/2 * 80 - NewMatch3Stage.SlotYOffset);
	}

	// 스킬을 끝냈을 때
	protected virtual void Callback() {
		// Clearing mCallback makes the later End skip it, so the callback runs once even when both
		// are called.
		if(mCallback != null) {
			mCallback();
			mCallback = null;
		}
	}
	
	// 스킬이 종료될 때 호출되는 처리 함수
	protected virtual void End() {
		if(mCallback != null) {
			mCallback();
			mCallback = null;
		}

		ClearDimm();

		// 영역 표시하는 커서 이펙트 제거
		if(mCursor != null) {
			Transform root = mCursor.transform;
			// Pooled children are despawned before the cursor itself is destroyed.
			for(int i=0; i<root.childCount; ++i) {
				Spawner.Despawn(root.GetChild(i).gameObject);
			}
			DestroyImmediate(mCursor);
		}
		
		// 스킬 이펙트 제거
		Spawner.Despawn(gameObject);

		NewHeroes.Self.UsedSkill(mHeroType);
	}
	
	protected void SetDimm() {
		mDimm = Spawner.Spawn("Puzzle_Mob/prefab/obj_dimm", Match3Hierarchy.Self.EfxRoot);
		mDimm.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		// Stretched to cover the whole field, with alpha 0.63 so the board shows through the dimm.
		mDimm.transform.localScale = new Vector3(1000.0f, 1400.0f, 1.0f);
		
		mDimm.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.63f);
	}
	protected void ClearDimm() {
		if(mDimm != null) {
			Spawner.Despawn(mDimm);
		}
		// Holes are despawned even after subclasses unparent them; clearing the list keeps the
		// next ClearDimm from despawning them twice.
		for(int i=0; i<mDimmHoles.Count; ++i) {
			Spawner.Despawn(mDimmHoles[i]);
		}
		mDimmHoles.Clear();
	}


	// 스킬 대상 타일들을 알려주는 함수
	protected virtual bool[][] GetSkillArea(int lv = 1) {
		// The default area is every slot that is not closed; lv is not used here.
		int w = NewMatch3Stage.Self.StageData.w_count_;
		int h = NewMatch3Stage.Self.StageData.h_count_;
		
		bool[][] area = new bool[h][];
		
		for(int i=0; i<h; ++i) {
			bool[] v = new bool[w];
			for(int j=0; j<w; ++j) {
				// slot_map_ is row-major: with w 9, row 2 and column 3 is index 21.
				InfoSlot info = NewMatch3Stage.Self.StageData.slot_map_[i * w + j];
				v[j] = !(info.GetType() == eSlotType.kClose);
			}
			area[i] = v;
		}
		return area;
	}

	// 가능한 스킬 횟수 반환 함수
	protected virtual int GetCount(int level) {
		// The base skill grants no uses; subclasses override this.
		return 0;
	}

	// 스킬 영역의 틀을 만들기 위한 스프라이트를 생성하는 함수
	public static void MakeSkillAreaFrame(GameObject parent, bool[][] skill_area
		, Color[] color_list, NewSkill skill, List<GameObject> dimmHoles, bool isTutorial = false) {
		
		// A null area draws nothing; a non-null area must have at least one row, because width is
		// read from row 0.
		if(skill_area == null) {
			return;
		}
		
		if(skill != null) {
			skill.mArea = skill_area;
		}
		
		int w = skill_area[0].Length;
		int h = skill_area.Length;
		for(int y=0; y<h; ++y) {
			for(int x=0; x<w; ++x) {
				if(skill_area[y][x] == false) {
					continue;
				}

				bool isTop = false;
				bool isBottom = false;
				bool isLeft = false;
				bool isRight = false;
				
				// Each flag is set when the neighbour is off the grid or false, so only cells on
				// the outline get a frame.
				if(y == 0) {
					isBottom = true;
				} else {
					if(skill_area[y-1][x] == false) {
						isBottom = true;
					}
				}
				
				if(y == h-1) {
					isTop = true;
				} else {
					if(skill_area[y+1][x] == false) {
						isTop = true;
					}
				}
				
				if(x == 0) {
					isLeft = true;
				} else {
					if(skill_area[y][x-1] == false) {
						isLeft = true;
					}
				}
				
				if(x == w-1) {
					isRight = true;
				} else {
					if(skill_area[y][x+1] == false) {
						isRight = true;
					}
				}
				
				string key = "Puzzle_Mob/prefab/obj_skillarea";
				if(isTutorial)
					key
						= "Tutorial/prefab/tut_target";
				// Suffixes are added in the order left, right, top, bottom; a lone cell gives
				// "obj_skillarea_left_right_top_bottom" and an interior cell gives no frame.
				if(isLeft || isRight || isTop || isBottom) {
					if(isLeft) key += "_left";
					if(isRight) key += "_right";
					if(isTop) key += "_top";
					if(isBottom) key += "_bottom";
					
					GameObject go = Spawner.Spawn(key, parent);

					// The area is centred on the parent: with w 5, x 0 gives 80 × (0 − 2) = −160;
					// z −6 puts frames ahead of the holes at −1.
					go.transform.localPosition = new Vector3(80 * (x - w / 2), 80 * (y - h / 2), -6.0f);
					go.transform.localScale = Vector3.one;
					go.name = "skillFrame";
					
					// Descendants named "1", "2" and "3" take color_list[0] to [2], so the list
					// needs three entries.
					Transform[] right_frames = go.GetComponentsInChildren<Transform>();
					for(int i=0; i<right_frames.Length; ++i) {
						switch(right_frames[i].gameObject.name) {
						case "1" : right_frames[i].GetComponent<SpriteRenderer>().color = color_list[0]; break;
						case "2" : right_frames[i].GetComponent<SpriteRenderer>().color = color_list[1]; break;
						case "3" : right_frames[i].GetComponent<SpriteRenderer>().color = color_list[2]; break;
						}
					}
				}
				
				// Always true at this point, because false cells were skipped above; each area
				// cell gets one hole, which ClearDimm removes through dimmHoles.
				if(skill_area[y][x]) {
					// target에 타일이 있으면
					GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/obj_dimmhole", parent);
					
					go.transform.localPosition = new Vector3(80 * (x - w / 2), 80 * (y - h / 2), -1.0f);
					go.transform.localScale = new Vector3(2.0f, 2.0f);
					
					// 선택 해제하면 스킬 영역 표시에 이용됐던 오브젝트를 삭제하기 위해서 저장해 둠
					dimmHoles.Add(go);
				}
			}
		}
	}
}
