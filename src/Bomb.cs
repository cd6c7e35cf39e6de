/*
 * Shows a countdown on a tile as one or two digit sprites, starting from the tile data's
 * BombCountdownCount. TurnStart lowers the count by one, and TurnEnd asks the stage to explode
 * bombs once it is 0 or less. Hit only plays the disappear animation the first time. SwapNormal
 * and SwapDown raise or lower every sprite's sorting order together.
 */
using UnityEngine;

public class Bomb : NewTileAddOn
{
	private bool mIsHit;
	private int mCount;
	private SpriteRenderer mCount0Label;
	private SpriteRenderer mCount00Label;

	private SpriteRenderer mImg;
	private SpriteRenderer[] mSparkImgs;


	/// <summary>
	/// Digit sprites indexed 0 to 9; they must be assigned before any bomb calls SetCount.
	/// </summary>
	public static Sprite[] CountSprite;

	public Bomb()
	{
	}

	public override void Copy(NewTileAddOn addOn)
	{
		base.Copy(addOn);

		Bomb _bomb = addOn as Bomb;
		// Takes the count from another Bomb; addOn is cast with as, so it must be a Bomb.
		mCount = _bomb.mCount;

		mAnimator.Play("tile_bomb_idle", false);
		SetCount();
	}

	public override void Init(NewTile tile)
	{
		base.Init(tile);
		
		mIsHit = false;

		mAnimator.Play("tile_bomb_idle", false);

		mCount0Label = transform.FindChild("count/count0").GetComponent<SpriteRenderer>();
		mCount00Label = transform.FindChild("count/count00").GetComponent<SpriteRenderer>();

		mCount = tile.Data.BombCountdownCount;
		SetCount();

		// mImg and the spark sprites are used only by the swap methods.
		mImg = transform.FindChild("img").GetComponent<SpriteRenderer>();
		mSparkImgs = transform.FindChild("efx/spark").GetComponentsInChildren<SpriteRenderer>();
	}

	public void AddBombCount(int count)
	{
		mCount += count;
		SetCount();
	}

	/// <summary>
	/// Example: 12 shows 2 in the ones sprite moved 9 units right and 1 in the tens sprite. 7
	/// clears the tens sprite and centres the ones sprite. The tens digit indexes CountSprite
	/// directly, so counts from 0 to 99 fit.
	/// </summary>
	private void SetCount()
	{
		if (mCount >= 10)
		{
			mCount0Label.sprite = CountSprite[mCount % 10];
			mCount00Label.sprite = CountSprite[mCount / 10];
			mCount0Label.transform.localPosition = new Vector3(9, 0, 0);
		}
		else
		{
			mCount0Label.sprite = CountSprite[mCount % 10];
			mCount00Label.sprite = null;
			mCount0Label.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	public override bool Hit(NewTile tile)
	{
		if (mIsHit == true)
			return true;

		mIsHit = true;
		mAnimator.Play("tile_bomb_disappear", false);

		return true;
	}

	public void ExplodeBomb()
	{
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kExplosionBomb);
		mAnimator.Play("tile_bomb_boom", false);
	}

	public override void TurnStart(NewTile tile)
	{
		base.TurnStart(tile);

		--mCount;
		SetCount();
	}

	public override void TurnEnd(NewTile tile)
	{
		base.TurnEnd(tile);

		// Checked after TurnStart's decrement, so a bomb that reaches 0 explodes at the end of
		// that same turn.
		if (mCount <= 0)
			NewMatch3Stage.Self.SetExplodeBomb();
	}

	public override void Release()
	{
		base.Release();
	}

	public override void SwapNormal()
	{
		mImg.sortingOrder = 9;
		for (int i = 0; i < mSparkImgs.Length; ++i)
			mSparkImgs[i].sortingOrder = 10;

		mCount0Label.sortingOrder = 10;
		mCount00Label.sortingOrder = 10;
	}

	public override void SwapDown()
	{
		mImg.sortingOrder = 0;
		for (int i = 0; i < mSparkImgs.Length; ++i)
			mSparkImgs[i].sortingOrder = 1;

		mCount0Label.sortingOrder = 1;
		mCount00Label.sortingOrder = 1;
	}
}
