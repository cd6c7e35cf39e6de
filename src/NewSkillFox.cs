using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
using Puzzle.Model;
using Puzzle.Global;

public class NewSkillFox : NewSkill {
	private NewSlot mSelectedSlot;				// 지금 선택중인 타일
	// 이펙트 종료 체크를 위한 플래그
	private bool mIsEnded = false;
	
	/// <summary>
	/// mYOffset is never read in the code shown.
	/// </summary>
	private float mYOffset = (-599.40f);
	
	protected override void Init() {
		base.Init();
		mSelectedSlot = null;
		mAnimator.Play("skill_orange_appear");
		
		SoundManager.Inst.Play(eSndEfm.kHeroOrange);
		
		mAnimator.SetEndCallback(() => {
			SoundManager.Inst.Play(eSndEfm.kSkillOrgane);
			
			mAnimator.Play("skill_orange_select");
			
			mState = eState.kAppearArea;
			
			// The Fox area is not drawn with MakeSkillAreaFrame; its holes are attached to the
			// pointer so they move with it.
			mArea = GetSkillArea(mLevel);
			
			mCursor.transform.localScale = new Vector3(0.0f, 0.0f);
			SetCursorPosition(mCursor.transform.localPosition.x);
			GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/obj_skillpointer_orange", mCursor);
			
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0.0f, -320.0f, -3.0f);
			
			// 세로로 전체를 덮는 빔 이펙트의 길이 계산을 위해서 저장
			int w = mArea[0].Length;
			int h = mArea.Length;
			int max_y = 0;
			
			for(int y=0; y<h; ++y) {
				for(int x=0; x<w; ++x) {
					if(mArea[y][x] == false) {
						continue;
					}
					
					if(mArea[y][x]) {
						GameObject hole = Spawner.Spawn("Puzzle_Mob/prefab/obj_dimmhole", Match3Hierarchy.Self.EfxRoot);
						hole.transform.parent = go.transform;
						// Holes are stacked upward from the pointer: y 0 sits at 40, y 2 at 200.
						hole.transform.localPosition = new Vector3(0.0f, 40 + (80 * y), 1.0f);
						hole.transform.localScale = new Vector3(2.0f, 2.0f);
						mDimmHoles.Add(hole);
						
						if(max_y < y) {
							max_y = y;
						}
					}
				}
			}
			// The beam stretches to max_y + 1 rows, so with max_y 4 it covers 5 rows.
			go.transform.FindChild("beam_in").localScale = new Vector3(1.0f, (float)(max_y+1), 1.0f);
			
			NewAnimator animator = NewAnimator.Get(go);
			
			animator.Play("skill_orange_pointer_appear");
			
			// 세로줄 타입
			if(max_y == 4) {
				animator.SetEndCallback(() => {
					animator.Play("skill_orange_pointer_idle1");
				});

				go.transform.FindChild("plain").localScale = new Vector3(2.0f, 4.0f, 1.0f);
			}
			// 십자가 타입
			else if(max_y == 6) {
				animator.SetEndCallback(() => {
					animator.Play("skill_orange_pointer_idle2");
					
				});

				go.transform.FindChild("plain").localScale = new Vector3(2.0f, 2.0f, 1.0f);
			}
			// 맨 아래
			else {
				animator.SetEndCallback(() => {
					animator.Play("skill_orange_pointer_idle3");
				});

				go.transform.FindChild("plain").localScale = new Vector3(2.0f, 0.0f, 1.0f);
			}			
		});
		
		mIsEnded = false;
	}
	protected override void End() {
		base.End();
	}
	
	private void SetCursorPosition(float x) {
		Vector3 pos = mCursor.transform.localPosition;
		pos.x = x;
		pos.z = 0;
		// Only x follows the finger; y is fixed at -320, the same offset the pointer uses, so the
		// beam always starts from the board's bottom row.
		pos.y = -320.0f;
		mCursor.transform.localPosition = pos;
	}
	
	private void Update() {
		UpdateCursor();
	
		// 스킬 사용 위치를 고르는 상태일 때만
		if(mState != eState.kSelect) return;
		
		// 마우스(터치) 입력 상태에 따라서 처리
		if(Input.GetMouseButton(0)) {
			// 사용 위치 확인
			mSelectedSlot = NewMatch3Stage.Self.GetSlot(Input.mousePosition);
			if(mSelectedSlot != null) {
				// X좌표만 변경
				SetCursorPosition(mSelectedSlot.transform.localPosition.x);
			}
		}
		
		// 키에서 손을 떼면
		if(Input.GetMouseButtonUp(0) && mSelectedSlot != null) {
				// 튜토리얼인 경우, 튜토리얼 진행에 부여한 슬록만 드래그 가능해야 한다.
				if (!NewTutorialManager.Self.IsMovingEndSlot (mSelectedSlot.Index)) {	return;	}
		
				// 영역 내에 타겟 타일이 하나도 없으면 발동하지 않는다.
				if(!IsHitTiles()) {		return;		}
			
				// 튜토리얼 연출 카운팅
				NewTutorialManager.Self.UsedSkill(2);
			
			ClearDimm();			
			mState = eState.kSelected;
			
			Transform boom = transform.FindChild("boom");

			Vector3 pos = boom.localPosition;
			pos.x = mCursor.transform.localPosition.x;
			boom.localPosition = pos;
			
			for(int i=0; i<mDimmHoles.Count; ++i) {
				mDimmHoles[i].transform.parent = null;
			}
			
			Callback();
			
			mAnimator.Play("skill_orange_boom");
			SoundManager.Inst.Play(eSndEfm.kUseSkillOrange);
			
			// HitTiles runs on the manager, not on this object, and End is called from there once
			// mIsEnded is set.
			NewMatch3Manager.Self.StartCoroutine(HitTiles());

			// 애니메이션 종료를 체크하기 위해서 콜백 전달
			mAnimator.SetEndCallback(() => {
				mIsEnded = true;
			});
		}
	}
	
	// 영역 내에 타겟 타일이 있는지 확인하는 함수
	private bool IsHitTiles() {
		Vector2 target = mSelectedSlot.GetPosition();
		for(int y=0; y<mArea.Length; ++y) {
			for(int x=0; x<mArea[0].Length; ++x) {
				if(mArea[y][x] == false) {
					continue;
				}
				// 현재 인덱스
				// target.x, target.y는 스킬을 사용한 슬롯
				NewSlot slot = NewMatch3Stage.Self.GetSlot((int)target.x + x - mArea[0].Length / 2, y);
				if(slot != null && slot.IsEnable) {
					return true;
				}
			}
		}
		return false;
	}
	
	private IEnumerator HitTiles() {
		List<NewMatch3Stage.StackInfo> stack = new List<NewMatch3Stage.StackInfo>();
		
		Vector2 selectedPos = mSelectedSlot.GetPosition();
		
		// 한 줄마다 0.1초 간격으로 타일 사라짐
		for(int y=0; y<mArea.Length; ++y) {
			for(int x=0; x<mArea[0].Length; ++x) {
				if(mArea[y][x] == false) {
					continue;
				}
				
				// The stack is cleared for each cell, so each real tile gets its own CheckMatch3
				// call right away.
				stack.Clear();
				// 현재 인덱스
				// target.x, target.y는 스킬을 사용한 슬롯
				NewSlot slot = NewMatch3Stage.Self.GetSlot((int)selectedPos.x + x - mArea[0].Length / 2, y);
				if(slot != null && slot.IsEnable) {
					// 이벤트 호출 검출용 타일을 반환 => 항상 Current 
					// Current는 구멍, 뚜껑 등이 덮이고 있는 타일이거나 진짜 타일 중 가장 앞에 있는 것
					NewTile tile = slot.LinkedTile;
					if(tile != null) {
						if(tile.IsFossil) {
							// 진짜 타일이 아닌 경우 : 가까이에서 한번 터트린 경우
							// 2단계로 없애는 타일이라면 1개로 바꿔줌
							tile.FossilToTile();
						}
						else if(tile.IsTile) {
							// 진짜 타일이라면
							Vector2 slot_pos = slot.GetPosition();
							NewMatch3Stage.Self.CreateSpecialpop(slot.transform.localPosition);
							
							NewMatch3Stage.StackInfo info = NewMatch3Stage.StackInfo.Create();
							info.x = (int)slot_pos.x;
							info.y = (int)slot_pos.y;
							info.type = tile.Type;
							stack.Add(info);
							
							NewMatch3Stage.Self.WaitCheckDrop = false;
							NewMatch3Stage.Self.CheckMatch3(stack, false);
						}
						else {
							// cage, net 같은 그 밖의 이벤트 타일 : Current는 이 경우도 처리해줌 => 이벤트 타일 내부 타일이라서
							slot.Hit();
						}
					}
					else {
						// 빈칸 : 이벤트 타일 내부 타일이라서
						slot.Hit();
					}
				}
			}
			// Each area row waits 0.1 seconds, so the beam clears the board from bottom to top.
			yield return new WaitForSeconds(0.1f);
		}
		
		// 이펙트 완료 대기
		while(mIsEnded == false) {
			yield return null;
		}

		End();
	}
	
	protected override bool[][] GetSkillArea(int lv) {
		return HeroLevelDataManager.GetHeroSkillTarget(eHeroType.kOrange, lv);
	}
}
