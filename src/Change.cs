/*
 * Holds a next colour on a slot, shown by tinting a child sprite. At the first TurnEnd of each
 * turn it recolours a plain, uncursed tile on the slot and plays a dip and pop effect. It then
 * picks a new random colour and asks the stage to look for matches. TurnStart re-arms the
 * once-per-turn guard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//color_changer
public class Change : NewSlotAddOn
{
	private MatchThree.eTileType mColor = MatchThree.eTileType.kNormal_1;
	private SpriteRenderer mColorSprite;

	private bool mIsChanged;

	public Change()
	{
	}

	public override void Ready(NewSlot slot)
	{
		base.Ready(slot);
		mAnimator.Play("slot_colorchanger_idle", false);

		mColorSprite = transform.FindChild("color").GetComponent<SpriteRenderer>();
		// Random.Range with int bounds excludes the maximum, so the value is 1 to 6, cast straight
		// to the tile enum.
		mColor = (MatchThree.eTileType)UnityEngine.Random.Range(1, 7);
		SetNextColor(mColor, mColorSprite);
	}

	/// <summary>
	/// Tints by tile type. A type outside kNormal_1 to kNormal_6 leaves the colour unchanged.
	/// </summary>
	private void SetNextColor(MatchThree.eTileType type, SpriteRenderer colorSprite)
	{
		switch (type)
		{
			case MatchThree.eTileType.kNormal_1:
				colorSprite.color = new Color(255.0f / 255.0f, 0f / 255.0f, 20.0f / 255.0f);
				break;
			case MatchThree.eTileType.kNormal_2:
				colorSprite.color = new Color(255.0f / 255.0f, 102.0f / 255.0f, 51.0f / 255.0f);
				break;
			case MatchThree.eTileType.kNormal_3:
				colorSprite.color = new Color(255.0f / 255.0f, 187.0f / 255.0f, 51.0f / 255.0f);
				break;
			case MatchThree.eTileType.kNormal_4:
				colorSprite.color = new Color(85.0f / 255.0f, 255.0f / 255.0f, 51.0f / 255.0f);
				break;
			case MatchThree.eTileType.kNormal_5:
				colorSprite.color = new Color(51.0f / 255.0f, 153.0f / 255.0f, 255.0f / 255.0f);
				break;
			case MatchThree.eTileType.kNormal_6:
				colorSprite.color = new Color(204.0f / 255.0f, 51.0f / 255.0f, 255.0f / 255.0f);
				break;
		}
	}

	private void ChangeTile(NewSlot slot)
	{
		NewTile tile = slot.LinkedTile;

		if (tile != null && tile.IsTile && tile.IsCursed == false)
		{
			// Holds the slot for one frame via SlotReleaseWait, unless something else already
			// holds it.
			if (!slot.IsWait)
			{
				slot.IsWait = true;
				StartCoroutine(SlotReleaseWait(slot));
			}
			tile.ChangeType(mColor);

			mAnimator.Play("slot_colorchanger_dip", false);

			GameObject eff = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_colorchanger", Match3Hierarchy.Self.EfxRoot);
			eff.transform.localPosition = gameObject.transform.localPosition;

			// Re-tints with the colour just applied; the new colour is chosen afterwards in
			// TurnEnd.
			SpriteRenderer colorSprite = transform.FindChild("color").GetComponent<SpriteRenderer>();
			SetNextColor(mColor, colorSprite);
			

			NewAnimator effAnimator = NewAnimator.Get(eff);
			effAnimator.Play("efx_pop_colorchanger", false);
			effAnimator.SetEndCallback(delegate() {
				Spawner.Despawn(eff);
			});
		}
	}

	IEnumerator SlotReleaseWait(NewSlot slot)
	{
		yield return null;
		slot.IsWait = false;
	}

	public override void TurnStart(NewSlot slot)
	{
		base.TurnStart(slot);
		mIsChanged = false;
	}

	public override void TurnEnd(NewSlot slot)
	{
		// TurnEnd does work once per turn; later calls in the same turn return before
		// base.TurnEnd.
		if(mIsChanged == true)
			return;
		mIsChanged = true;

		base.TurnEnd(slot);
		
		ChangeTile(slot);
		mColor = (MatchThree.eTileType)UnityEngine.Random.Range(1, 7);
		SetNextColor(mColor, mColorSprite);

		// Runs after the recolour so the changed tile can form a match.
		NewMatch3Stage.Self.FindMatch();
		
	}
}
