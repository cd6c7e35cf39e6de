/*
 * Turns a slot into a floor that cracks in stages from 4 down to 1, each stage shown by its own
 * idle animation. A Hit lowers the stage only when no tile or fossil covers the slot and the
 * add-on rules allow it. Reaching 1 destroys certain tiles, strips all add-ons and closes the
 * slot. IsWait holds the slot while each stage animation plays.
 */
using System;
using UnityEngine;

//crackstile
public class CrackedFloor : NewSlot
{
	private NewAnimator mAnimator;
	/// <summary>
	/// Also picks the animation: slot_cracked_idle4 down to slot_cracked_idle1.
	/// </summary>
	private int mHitCount = 4;

	public CrackedFloor() { }

	public override void Init()
	{
		mHitCount = 4;

		GameObject efx = (GameObject)GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/slot_cracked"));
		efx.transform.parent = base.gameObject.transform;
		efx.transform.localPosition = Vector3.zero;
		efx.transform.localScale = Vector3.one;

		mAnimator = NewAnimator.Get(efx);
			
		SetImg();

	}

	private void SetImg()
	{
		IsWait = true;
		mAnimator.Play("slot_cracked_idle" + mHitCount, false);
		mAnimator.SetEndCallback(delegate() {
			IsWait = false;
		});
	}

	/// <summary>
	/// Returns false when any add-on has one of the four accelerator attributes, otherwise true.
	/// </summary>
	private bool IsHit()
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i) 
		{ 
			if(mSlotAddOns[i].mAttr == Puzzle.Model.eSlotAttr.kAccelerator_I_4_H
				|| mSlotAddOns[i].mAttr == Puzzle.Model.eSlotAttr.kAccelerator_I_4_V
				|| mSlotAddOns[i].mAttr == Puzzle.Model.eSlotAttr.kAccelerator_I_5
				|| mSlotAddOns[i].mAttr == Puzzle.Model.eSlotAttr.kAccelerator_L_T)
			{
				return false;
			}
		}

		return true;
	}

	public override void Hit()
	{
		// Stage 1 means the slot is already closed, so later hits do nothing.
		if (mHitCount <= 1)
			return;

		base.Hit();	// (히트 카운트가 0이되는 타일이 올라오면 이미 체크한 타일은 Drop되어 파괴돼있음)
	
		NewTile tile = LinkedTile;
		if (tile != null)
		{
			// A regular tile or a fossil on the slot absorbs the hit.
			if (tile.IsTile == true
				|| tile.IsFossil == true)
				return;
		}

		if (mSlotAddOns.Count > 0)
		{
			// With two or more add-ons the floor never cracks. With exactly one, IsHit returns
			// true unless that add-on is an accelerator, so only an accelerator lets the crack go
			// on.
			if (mSlotAddOns.Count > 1) 
			{
				return;
			}
			if (IsHit() == true)
			{
				return;
			}
		}

		--mHitCount;
		// Example: stage 2 drops to 1, which closes the slot.
		if (mHitCount <= 1)
		{
			mHitCount = 1;
			Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearRock);

			if (tile != null)
			{
				// Unlinks the tile first. A rescue tile counts as rescued, a dark jumping tile
				// lowers the defence counter and magical powder is destroyed if not already. Other
				// tiles are only unlinked.
				LinkedTile = null;
				if (tile.IsRescue)
				{
					NewRescue.Self.Increase(tile.RescueAnimalType);
					NewMatch3Stage.Self.DestroyTile(tile);
				}
				else if (tile.Type == MatchThree.eTileType.kDarkJumping)
				{
					NewDefence.Self.Decrease(1);
					NewMatch3Stage.Self.DestroyTile(tile);
				}	
				else if (tile.Type == MatchThree.eTileType.kMagicalPowder && tile.IsDestroy == false)
				{
					tile.LinkedSlot = null;
					NewMatch3Stage.Self.DestroyTile(tile);
				}
			}
			RemoveAll();
			SlotData.type_ = Puzzle.Model.eSlotType.kClose;
		}

		SetImg();


		GameObject go = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_cracked", Match3Hierarchy.Self.PuzzleTilesRoot);
		go.transform.localPosition = gameObject.transform.localPosition;

		NewAnimator NewAnimator = NewAnimator.Get(go);
		NewAnimator.Play("efx_pop_cracked", false);
		NewAnimator.SetEndCallback(delegate() {
			Spawner.Despawn(go);
		});
	}
}
