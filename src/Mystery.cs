/// <summary>
/// Tile add-on that recolours its host tile. Init plays an appear animation and picks a random next
/// type, which is shown as a tint on the frame/color child sprite. Each TurnEnd holds the linked
/// slot with IsWait and plays the change animation. When that animation ends, the tile becomes the
/// pending type, a new type is rolled, and the slot is released one frame later. A hit only marks
/// the add-on for removal.
/// </summary>
internal class Mystery : NewTileAddOn
{
	private bool mIsHit;

	private MatchThree.eTileType mNextTiletype;

	private UnityEngine.SpriteRenderer mColorSprite;

	public override void Copy(NewTileAddOn addOn)
	{
		base.Copy(addOn);
		// Copies the pending type from this instance onto the passed add-on. The cast result is
		// used directly, so the argument is expected to be a Mystery.
		Mystery mystery = addOn as Mystery;
		mystery.mNextTiletype = mNextTiletype;
	}

	public override void Init(NewTile tile)
	{
		base.Init(tile);
		mIsHit = false;
		mAnimator.Play("tile_colorchanger_appear", false);
		mColorSprite = transform.FindChild("frame/color").GetComponent<UnityEngine.SpriteRenderer>();
		// The int overload of Range excludes its upper bound, so the cast value is 1 to 6.
		SetNextColor((MatchThree.eTileType)UnityEngine.Random.Range(1, 7));
	}

	public override bool Hit(NewTile tile)
	{
		IsRemove = true;
		return true;
	}

	public override void TurnEnd(NewTile tile)
	{
		base.TurnEnd(tile);
		if (tile.LinkedSlot != null)
		{
			tile.LinkedSlot.IsWait = true;
		}
		mAnimator.Play("tile_colorchanger_change", false);
		mAnimator.SetEndCallback(delegate
		{
			ChangeTileType(tile);
			StartCoroutine(ReleaseSlotWait(tile));
		});
	}

	private System.Collections.IEnumerator ReleaseSlotWait(NewTile tile)
	{
		// Keeps the slot waiting through the frame in which the tile type changed.
		yield return null;
		if (tile.LinkedSlot != null)
		{
			tile.LinkedSlot.IsWait = false;
		}
	}

	public override void Release()
	{
		base.Release();
	}

	private void ChangeTileType(NewTile tile)
	{
		tile.ChangeType(mNextTiletype);
		SetNextColor((MatchThree.eTileType)UnityEngine.Random.Range(1, 7));
	}

	private void SetNextColor(MatchThree.eTileType tile_type)
	{
		mNextTiletype = tile_type;
		switch (tile_type)
		{
		case MatchThree.eTileType.kNormal_1:
			mColorSprite.color = new UnityEngine.Color(1f, 70f / 255f, 65f / 255f);
			break;
		case MatchThree.eTileType.kNormal_2:
			mColorSprite.color = new UnityEngine.Color(1f, 115f / 255f, 0f);
			break;
		case MatchThree.eTileType.kNormal_3:
			mColorSprite.color = new UnityEngine.Color(1f, 185f / 255f, 0f);
			break;
		case MatchThree.eTileType.kNormal_4:
			mColorSprite.color = new UnityEngine.Color(115f / 255f, 205f / 255f, 0f);
			break;
		case MatchThree.eTileType.kNormal_5:
			mColorSprite.color = new UnityEngine.Color(40f / 255f, 170f / 255f, 1f);
			break;
		case MatchThree.eTileType.kNormal_6:
			mColorSprite.color = new UnityEngine.Color(210f / 255f, 90f / 255f, 1f);
			break;
		}
	}
}
