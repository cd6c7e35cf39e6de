/*
 * Spreads shadow across slots using static state shared by every instance. CheckBreedableDark
 * scans a 9x9 grid for the first shadow slot with at least one eligible neighbour. It records that
 * slot and picks one eligible neighbour at random. At TurnEnd the instance on the recorded slot
 * turns the target into shadow, crediting any rescue tile first, and clears the record. A hit on
 * any shadow during the turn sets mRemoveDark, which makes the next check cancel spreading. Hit
 * removes a shadow once, holding its slot until the disappear animation ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//shadow
class DarkBreedable : NewSlotAddOn
{
	/// <summary>
	/// Source and target of the pending spread; set by CheckBreedableDark and consumed by one
	/// instance's TurnEnd.
	/// </summary>
	private static NewSlot mBreedSlot = null;
	private static NewSlot mBreedTargetSlot;
	/// <summary>
	/// Set by any hit and cleared by every TurnStart and at the end of CheckBreedableDark.
	/// </summary>
	private static bool mRemoveDark;

	private bool mIsHit;
	
	public DarkBreedable()
	{
	}

	public override void Init()
	{
		base.Init();

		mIsHit = false;

		mAnimator.Play("slot_shadow1_appear", false);
	}

	public override void Scratch(NewSlot slot)
	{
		Hit(slot);
	}

	public override bool Hit(NewSlot slot)
	{
		// Ignores repeat hits, so Scratch and Hit together still remove the shadow once.
		if (mIsHit == true)
			return true;

		mIsHit = true;
		IsRemove = true;
		slot.IsWait = true;

		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearShadow);

		GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_shadow", Match3Hierarchy.Self.EfxRoot);
		efx.transform.position = slot.transform.position;
		efx.transform.localScale = Vector3.one;

		NewAnimator efxAnimator = NewAnimator.Get(efx);
		efxAnimator.Play("efx_pop_shadow", false);
		efxAnimator.SetEndCallback(delegate() {
			Spawner.Despawn(efx);
		});
		
		mAnimator.Play("slot_shadow1_disappear", false);
		mAnimator.SetEndCallback(delegate () {
			slot.IsWait = false;
			Release();
		});
		mRemoveDark = true;
		return true;
	}

	public override void TurnStart(NewSlot slot)
	{
		base.TurnStart(slot);
		mRemoveDark = false;
	}

	public override void TurnEnd(NewSlot slot)
	{
		// Only the instance on the source slot acts, and it clears both statics so other instances
		// skip this step.
		if (mBreedSlot != null
			&& mBreedTargetSlot != null
			&& mBreedSlot == slot)
		{
			NewTile tile = mBreedTargetSlot.LinkedTile;
			if (tile != null	// 타일이있으면 
				&& tile.Type == MatchThree.eTileType.kRescue)
			{
				NewRescue.Self.Increase(tile.RescueAnimalType);
			}

			// Clears everything on the target before adding the shadow attribute.
			mBreedTargetSlot.RemoveAll();
			mBreedTargetSlot.AddAttr(Puzzle.Model.eSlotAttr.kDarkBreedable);

			Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kDarkBreed);

			mBreedSlot = null;
			mBreedTargetSlot = null;
		}
	}

	public override void Release()
	{
		base.Release();
	}


	public static void CheckBreedableDark()
	{
		if (mRemoveDark == true)
		{
			mBreedSlot = null;
			mBreedTargetSlot = null;
			return;
		}

		List<NewSlot> breedSros = new List<NewSlot>();

		// Scans columns first from (0, 0) over a fixed 9x9 area. The first shadow with free
		// neighbours wins and both loops stop.
		for (int x = 0; x < 9; ++x)
		{
			for (int y = 0; y < 9; ++y)
			{
				NewSlot slot = NewMatch3Stage.Self.GetSlot(x, y);
				if (slot == null)
					continue;

				if (slot.IsAttr(Puzzle.Model.eSlotAttr.kDarkBreedable))
				{
					List<NewSlot> slots = GetIsDarkLocatableSlots(slot);
					if (slots.Count > 0)
					{
						mBreedSlot = slot;
						for (int i = 0; i < slots.Count;++i )
							breedSros.Add(slots[i]);
						break;
					}
				}
			}

			if (breedSros.Count > 0)
				break;
		}

		if (breedSros.Count <= 0)
		{
			mBreedTargetSlot = null;
		}
		else
		{
			// Int Random.Range excludes the upper bound, giving an index from 0 to Count - 1.
			mBreedTargetSlot = breedSros[UnityEngine.Random.Range(0, breedSros.Count)];
		}

		mRemoveDark = false;
	}

	private static List<NewSlot> GetIsDarkLocatableSlots(NewSlot slot)
	{
		// Offset pairs give up, right, down, left, matching the comment below.
		int[] xx = new int[] { 0, 1, 0, -1 };
		int[] yy = new int[] { 1, 0, -1, 0 };

		List<NewSlot> returnSlots = new List<NewSlot>();

		// 상 우 하 좌
		Vector2 p = slot.GetPosition();
		for (int i = 0; i < 4; ++i)
		{
			NewSlot _slot = NewMatch3Stage.Self.GetSlot((int)p.x + xx[i], (int)p.y + yy[i]);
			if (IsDarkLocatable(_slot))
			{
				returnSlots.Add(_slot);
			}
		}
		return returnSlots;
	}


	/// <summary>
	/// Needs an open slot with no object and a tile that has no attribute and is not one of the
	/// four listed types. A slot without a tile is rejected.
	/// </summary>
	public static bool IsDarkLocatable(NewSlot slot)
	{
		if (slot == null || slot.TileSlotType == Puzzle.Model.eSlotType.kClose)
			return false;

		if (slot.IsObject == true) // 오브젝트를 가지고있는 존재
			return false;

		NewTile tile = slot.LinkedTile;
		if (tile != null)
		{
			if (tile.HasAttr)			// 어트리뷰트를 가진 타일이면 안됨.
				return false;
			if (tile.Type == MatchThree.eTileType.kSieg			// 오브젝트
				|| tile.Type == MatchThree.eTileType.kFallenLeaves
				|| tile.Type == MatchThree.eTileType.kMagicalPowder
				|| tile.Type == MatchThree.eTileType.kDarkJumping)
				return false;
		}
		else
			return false;
		
		return true;
	}
}
