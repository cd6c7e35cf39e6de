using UnityEngine;
using System.Collections.Generic;
using System;
using Puzzle;
using Puzzle.Model;
using Puzzle.Global;

public class NewSkillBear : NewSkill {
	
	
	private NewSlot mSelectedSlot;				// 지금 선택중인 타일
	
	protected override void Init() {
		base.Init();

		mTime = 0.0f;
		
		mSelectedSlot = null;
		
		mAnimator.Play("skill_red_appear");
		
		SoundManager.Inst.Play(eSndEfm.kHeroRed);
		
		// The area frame and pointer are built only after the appear animation ends; kAppearArea
		// then starts the cursor's grow-in.
		mAnimator.SetEndCallback(() => {
			SoundManager.Inst.Play(eSndEfm.kSkillRed);

			mAnimator.Play("skill_red_select");
			
			mState = eState.kAppearArea;
			
			MakeSkillAreaFrame(mCursor, GetSkillArea(mLevel), new Color[] { new Color(1.0f, 0.0f, 0.0f), new Color(1.0f, 0.4117647f, 1.0f), new Color(1.0f, 1.0f, 1.0f)}, this, mDimmHoles);
			
			// The cursor starts at zero scale because UpdateCursor grows it to full size.
			mCursor.transform.localScale = new Vector3(0.0f, 0.0f);
			
			GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/obj_skillpointer", mCursor);
			
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		});
	}
	protected override void End() {
		base.End();
	}
	
	private void Update() {
	
		UpdateCursor();
	
		// 스킬 사용 위치를 고르는 상태일 때
		if(mState != eState.kSelect) return;
		
		// 마우스(터치) 입력 상태에 따라서 처리
		if(Input.GetMouseButton(0)) {
			// 사용 위치 확인
			mSelectedSlot = NewMatch3Stage.Self.GetSlot(Input.mousePosition);
			if(mSelectedSlot != null) {
				mCursor.transform.position = mSelectedSlot.transform.position;
				Vector3 pos = mCursor.transform.localPosition;
				// The cursor takes the slot's world position, and local z is then reset to 0 so it
				// stays in front of the dimm layer.
				pos.z = 0.0f;
				mCursor.transform.localPosition = pos;
			}
		}
		
		// 키에서 손을 떼면
		if(Input.GetMouseButtonUp(0) && mSelectedSlot != null) {	// 키를 누르고 있지 않고
				// 튜토리얼인 경우, 튜토리얼 진행에 부여한 슬록만 드래그 가능해야 한다.
				if (!NewTutorialManager.Self.IsMovingEndSlot (mSelectedSlot.Index)) {return;}
		
				// 영역 내에 타겟 타일이 하나도 없으면 발동하지 않는다.
				if(!IsHitTiles()) {
					return;
				}
				
				// 사용했다는 기록을 튜토리얼에 넘김
				NewTutorialManager.Self.UsedSkill(1);
			
			
			// The dimm layer is cleared before the boom animation, but the holes are unparented so
			// they remain when the cursor is destroyed in End.
			ClearDimm();
			
			mState = eState.kSelected;
			
			for(int i=0; i<mDimmHoles.Count; ++i) {
				mDimmHoles[i].transform.parent = null;
			}
			transform.FindChild("boom").localPosition = mCursor.transform.localPosition;
			// The caller is notified before the boom animation, so End will not call it again.
			Callback();
			
			// 공격 연결
			mAnimator.Play("skill_red_boom");
			SoundManager.Inst.Play(eSndEfm.kUseSkillRed);
			
			mAnimator.SetEndCallback(() => {
				
				List<NewMatch3Stage.StackInfo> stack = new List<NewMatch3Stage.StackInfo>();
				
				Vector2 selectedPos = mSelectedSlot.GetPosition();
				for(int y=0; y<mArea.Length; ++y) {
					for(int x=0; x<mArea[0].Length; ++x) {
						if(mArea[y][x] == false) {
							continue;
						}
						
						// 현재 인덱스
						// target.x, target.y는 스킬을 사용한 슬롯
						NewSlot slot = NewMatch3Stage.Self.GetSlot((int)selectedPos.x + x - mArea[0].Length / 2, (int)selectedPos.y + y - mArea.Length / 2);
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
				}
				// Real tiles are collected and matched in one CheckMatch3 call after the loop;
				// fossils and other event tiles are handled one by one.
				NewMatch3Stage.Self.WaitCheckDrop = false;
				NewMatch3Stage.Self.CheckMatch3(stack, false);
				End();
			});
		}
	}
	private bool IsHitTiles() {
		Vector2 target = mSelectedSlot.GetPosition();
		for(int y=0; y<mArea.Length; ++y) {
			for(int x=0; x<mArea[0].Length; ++x) {
				if(mArea[y][x] == false) {
					continue;
				}
				// 현재 인덱스
				// target.x, target.y는 스킬을 사용한 슬롯
				NewSlot slot = NewMatch3Stage.Self.GetSlot((int)target.x + x - mArea[0].Length / 2, (int)target.y + y - mArea.Length / 2);
				if(slot != null && slot.IsEnable) {
					return true;
				}
			}
		}
		return false;
	}
	// 스킬을 사용할 수 있는 타겟을 알려주는 함수
	protected override bool[][] GetSkillArea(int lv) {
		return HeroLevelDataManager.GetHeroSkillTarget(eHeroType.kRed, lv);
	}
}
