/*
 * Runs a sleeping creature on a slot that wakes after four hits and can then be moved once by the
 * player. Hit and Scratch both go through Damage, which counts down mDamage and sets mIsAwaken at
 * zero. On the next DropEnd, if the stage is neither cleared nor failed, Process starts as a
 * coroutine. It dims the board and outlines the allowed slots, then waits for the player to
 * release the mouse over one of them. It flies there, reattaches to that slot and notifies it
 * through HitArmadillo. A static flag shared by every instance stops a second awake armadillo from
 * starting while one is moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//아르마딜로
class Armadillo : NewSlotAddOn
{
	/// <summary>
	/// Hits left before waking. It starts at 4 and drops by one in Damage, which sets mIsAwaken
	/// when it reaches 0. Process sets it back to 4 after landing.
	/// </summary>
	private int mDamage;	// 몇 타 남았는지
	private bool mIsAwaken;	// 깨어났는지
	private bool mIsUsedTurn;
	/// <summary>
	/// Shared by all instances. It is set when one armadillo starts Process and cleared when that
	/// one lands, so a second DropEnd meanwhile does nothing.
	/// </summary>
	private static bool mHasAwakenArmadillo = false;

	public override void Init()
	{
		base.Init();

		mDamage = 4;
		mIsAwaken = false;
		mIsUsedTurn = false;
		// Each Init clears the shared flag for every instance, not only this one.
		mHasAwakenArmadillo = false;
		
		mAnimator.Play("slot_sleepy_idle5", false);
	}

	public override void DropEnd(NewSlot slot)
	{
		if ((NewMatch3Stage.Self.IsClearStage == true)
			|| (NewMatch3Stage.Self.IsFailedStage == true))
			return;

		// Needs this armadillo to be awake and no other armadillo to be moving.
		if (mIsAwaken == true && mHasAwakenArmadillo == false)
		{
			mHasAwakenArmadillo = true;
			StartCoroutine(Process(slot));
		}
	}

	/// <summary>
	/// A slot is a legal landing spot only if it exists and is enabled. It must not be a tower, orb
	/// or rainbow mushroom slot, must not hold a rescue tile and must not carry the kArmadillo
	/// attribute.
	/// </summary>
	private bool IsEnableSlot(NewSlot slot) 
	{
		if (slot != null && slot.IsEnable == true
			&& slot.TileSlotType != Puzzle.Model.eSlotType.kTowerIce	// 탑 슬롯에는 올라가지 않는다.
			&& slot.TileSlotType != Puzzle.Model.eSlotType.kTowerRainbow
			&& slot.TileSlotType != Puzzle.Model.eSlotType.kFireOrb	// 컬러 오브 슬롯에 못 올라감
			&& slot.TileSlotType != Puzzle.Model.eSlotType.kIceOrb	// 컬러 오브 슬롯에 못 올라감
			&& slot.TileSlotType != Puzzle.Model.eSlotType.kRainbowMushroom			// 에피소드 2 버섯 슬롯
			&& slot.TileType != MatchThree.eTileType.kRescue			// 타일이 구조동물이다.
			&& slot.IsAttr(Puzzle.Model.eSlotAttr.kArmadillo) == false	// 아르마딜로 올 수 없는 곳
			)
		{
			return true;
		}

		return false;
	}

	private IEnumerator Process(NewSlot slot)
	{
		// Holds the source slot for the whole move; it is released only on the last line of the
		// coroutine.
		slot.IsWait = true;
		mIsUsedTurn = true;

		// 아르마딜로가 있는 슬롯만 false {선택 할 수 있는지 없는지 판단(보라색 라인 표시)}
		int w_count = NewMatch3Stage.Self.StageData.w_count_;
		int h_count = NewMatch3Stage.Self.StageData.h_count_;
		// Grid indexed [y][x], where true marks a slot that gets the highlight frame. The
		// armadillo's own slot is forced to true so the frame includes where it starts.
		bool[][] area = new bool[h_count][];

		for (int y = 0; y < h_count; ++y)
		{
			area[y] = new bool[w_count];

			for (int x = 0; x < w_count; ++x)
			{
				NewSlot _slot = NewMatch3Stage.Self.GetSlot(x, y);
				if (slot == _slot) // 아르마딜로가 이동하던 슬롯.
					area[y][x] = true;
				else
					area[y][x] = IsEnableSlot(_slot);
			}
		}

		// 액션 시작~
		GameObject dimm = Spawner.Spawn("Puzzle_Mob/prefab/obj_dimm", Match3Hierarchy.Self.EfxRoot);
		dimm.transform.localPosition = new Vector3(0, (-640.0f), 0);
		dimm.transform.localScale = new Vector3(1000, 1400, 1);

		GameObject frameRoot = new GameObject();
		frameRoot.transform.parent = Match3Hierarchy.Self.EfxRoot.transform;
		frameRoot.transform.localScale = Vector3.one;
		// Centres the frame on the board, e.g. 9 columns gives 9 / 2 * 80 = 320 by integer
		// division, minus the slot offset.
		frameRoot.transform.localPosition = new Vector3((NewMatch3Stage.Self.StageData.w_count_ / 2 * 80) - NewMatch3Stage.SlotXOffset, (NewMatch3Stage.Self.StageData.h_count_ / 2 * 80) - NewMatch3Stage.SlotYOffset);

		List<GameObject> dimmHoles = new List<GameObject>();
		NewSkill.MakeSkillAreaFrame(frameRoot, area, new Color[] { new Color(1f, 1f, 1f), new Color(1f, 1f, 1f), new Color(1f, 1f, 1f) }, null, dimmHoles, false);

		// 설명 문구.
		GameObject sleepyGuide = Spawner.Spawn("Puzzle_Mob/prefab/obj_sleepyguide", Match3Hierarchy.Self.PuzzleUIRoot);
		sleepyGuide.transform.localPosition = new Vector3(0, 320, 0);
		Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(sleepyGuide.transform.FindChild("Label1").gameObject, 400072);

		mAnimator.SetEndCallback(null);
		mAnimator.Play("slot_sleepy_moveable", false);

		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kGetupArmadillo);

		SpriteRenderer spriteRenderer = mAnimator.transform.FindChild("body/5").GetComponent<SpriteRenderer>();
		spriteRenderer.sortingLayerName = "+5";
		spriteRenderer.sortingOrder = 10;

		NewSlot toSlot;
		while (true)
		{
			// Polls every frame for a left-button release. A tap on a null or disallowed slot is
			// ignored and the loop keeps waiting, with no timeout.
			if (Input.GetMouseButtonUp(0) == true)
			{
				NewSlot selectedSlot = NewMatch3Stage.Self.GetSlot(Input.mousePosition);

				if (IsEnableSlot(selectedSlot) == true)
				{
					toSlot = selectedSlot;
					break;
				}
			}

			yield return null;
		}

		mAnimator.Play("slot_sleepy_moving", false);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kArmadiloFly);

		Vector3 from = gameObject.transform.position;						// 아르마딜로 현재 위치
		Vector3 to = toSlot.transform.position;	// 터치 위치.
		// Flight time is 0.2 s per slot width of distance, e.g. 3 slots gives 0.6 s. The check
		// below raises that to 1 s, so every flight lasts at least one second.
		float time = Vector3.Distance(to, from) / (80 * transform.lossyScale.x) * 0.2f;		// 이동 시간.
		float tt = 0;
		float z = -7f * transform.lossyScale.z;

		if (time < 1)
			time = 1;

		while (true)
		{
			tt += Time.deltaTime;
			float per = tt / time;
			transform.position = new Vector3(Mathfx.Hermite(from.x, to.x, per), Mathfx.Hermite(from.y, to.y, per), z);
			// Scale rises from 1 to 2 at the halfway point and falls back toward 1, which makes
			// the hop look like a jump.
			if (per < 0.5f)
				transform.localScale = Vector3.one + (Vector3.one * (per * 2.0f));
			else
				transform.localScale = Vector3.one + (Vector3.one * ((1.0f - per) * 2.0f));

			if (1f <= per)
				break;
			yield return null;
		}

		mDamage = 4;

		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kArmadiloLanding);
		mAnimator.Play("slot_sleepy_bump", false);
		mAnimator.SetEndCallback(delegate()
		{
			mAnimator.Play("slot_sleepy_idle5", false);
		});

		// Detaches from the source slot before reparenting under the target slot.
		slot.Remove(this);
		Spawner.Despawn(dimm);
		for (int i = 0; i < dimmHoles.Count; ++i)
		{
			Spawner.Despawn(dimmHoles[i]);
		}

		Transform t = frameRoot.transform;

		// Despawns each frame piece, then destroys the root created above.
		for (var i = 0; i < t.childCount; ++i) 
		{
			Spawner.Despawn(t.GetChild(i).gameObject);
		}
		GameObject.Destroy(frameRoot);

		transform.parent = toSlot.gameObject.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		// The landing slot is notified before the armadillo is added to it.
		toSlot.HitArmadillo();
		toSlot.AddAttr(this);
		
		mIsAwaken = false;
		mHasAwakenArmadillo = false;
		// Waits one frame before restoring sorting and releasing the source slot.
		yield return null;

		spriteRenderer.sortingLayerName = "+2";
		spriteRenderer.sortingOrder = 6;

		slot.IsWait = false;
		Spawner.Despawn(sleepyGuide);
	}

	
	/// <summary>
	/// Maps hits left to an idle pose: 4 plays idle5, 3 plays idle4, down to idle1 for 0 or less.
	/// </summary>
	private void SetAni()
	{
		if (mDamage == 4)
			mAnimator.Play("slot_sleepy_idle5", false);
		else if (mDamage == 3)
			mAnimator.Play("slot_sleepy_idle4", false);
		else if (mDamage == 2)
			mAnimator.Play("slot_sleepy_idle3", false);
		else if (mDamage == 1)
			mAnimator.Play("slot_sleepy_idle2", false);
		else
			mAnimator.Play("slot_sleepy_idle1", false);
	}

	/// <summary>
	/// Example: from 1, the count drops to 0, plays the hit animation, then idle1, and wakes. Later
	/// hits push the count below 0 and return with no animation.
	/// </summary>
	private void Damage()
	{
		--mDamage;

		if (mDamage < 0)
			return;

		if (mDamage >= 0)
		{
			mAnimator.Play("slot_sleepy_hit", false);
			mAnimator.SetEndCallback(delegate()
			{
				SetAni();
			});

			if (mDamage <= 0)
				mIsAwaken = true;
		}
	}

	/// <summary>
	/// Returns true in every case, after one step of damage.
	/// </summary>
	public override bool Hit(NewSlot slot)
	{
		Damage();

		return true;
	}

	public override void Scratch(NewSlot slot)
	{
		Damage();
	}

	public override void Release()
	{
		base.Release();
	}

	public override void TurnEnd(NewSlot slot)
	{
		base.TurnEnd(slot);

		mIsUsedTurn = false;
	}
}
