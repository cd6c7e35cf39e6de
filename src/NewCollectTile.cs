/// <summary>
/// Runs a collect-tiles goal. Set builds one gate icon per tile type with its required count.
/// Attack launches a bullet from a hero toward the matching gate, and Update flies the bullets and
/// credits the gate through Decrease when they land. When every gate reaches zero, the stage is
/// cleared and the gate mob opens. IsAttack is true while any bullet is in flight, and Release
/// destroys the gates and returns bullets through the Spawner.
/// </summary>
public class NewCollectTile
{
	/// <summary>
	/// One goal entry: the tile type, the remaining and starting counts, and the icon whose slider
	/// shows progress.
	/// </summary>
	public class TileGate
	{
		public MatchThree.eTileType type;

		public AHInt count;

		public AHInt maxCount;

		public NewAnimator animator;

		public UILabel countLabel;

		public UISlider iconSlider;
	}

	/// <summary>
	/// A projectile in flight. time runs from 0 to 1 as the interpolation factor between from and
	/// to, and count is credited to target on arrival.
	/// </summary>
	public class Bullet
	{
		public NewAnimator animator;

		public UnityEngine.Vector3 from;

		public UnityEngine.Vector3 to;

		public float time;

		public MatchThree.eTileType target;

		public int count;
	}

	public static NewCollectTile Self;

	private UIWidget mCloud;

	private NewAnimator mAnimator;

	private UnityEngine.GameObject mCloudUIRoot;

	private UILabel mCloudLabel;

	private bool mIsHit;

	private System.Collections.Generic.List<TileGate> mGoalTiles = new System.Collections.Generic.List<TileGate>();

	private System.Collections.Generic.List<Bullet> mBullets = new System.Collections.Generic.List<Bullet>();

	private AHInt mCount = 0;

	private AHInt mTotalCount = 0;

	public bool IsAttack => mBullets.Count > 0;

	public NewCollectTile()
	{
		Self = this;
	}

	/// <summary>
	/// Maps the six normal tile types to their goal icon prefab, and any other type yields an empty
	/// path.
	/// </summary>
	private string GetIconPath(MatchThree.eTileType type)
	{
		return type switch
		{
			MatchThree.eTileType.kNormal_1 => "UI/prefab_UI/goal_tile_red", 
			MatchThree.eTileType.kNormal_2 => "UI/prefab_UI/goal_tile_orange", 
			MatchThree.eTileType.kNormal_3 => "UI/prefab_UI/goal_tile_yellow", 
			MatchThree.eTileType.kNormal_4 => "UI/prefab_UI/goal_tile_green", 
			MatchThree.eTileType.kNormal_5 => "UI/prefab_UI/goal_tile_blue", 
			MatchThree.eTileType.kNormal_6 => "UI/prefab_UI/goal_tile_purple", 
			_ => string.Empty, 
		};
	}

	public void Set(System.Collections.Generic.Dictionary<int, int> goalTiles)
	{
		mGoalTiles.Clear();
		mAnimator = NewAnimator.Get(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Puzzle_Mob/prefab/mob_tilegate")) as UnityEngine.GameObject);
		mAnimator.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
		mAnimator.transform.localScale = UnityEngine.Vector3.one;
		mAnimator.transform.localPosition = new UnityEngine.Vector3(0f, 232f, 0f);
		mAnimator.Play("tilegate_intro", false);
		// Centres the icons on x = 0 at 90-unit spacing. Three goals start at -90 and sit at -90,
		// 0 and 90.
		float x = -((goalTiles.Count - 1) * 90) / 2f;
		foreach (int key in goalTiles.Keys)
		{
			TileGate tileGate = new TileGate();
			tileGate.type = (MatchThree.eTileType)key;
			tileGate.maxCount = tileGate.count = goalTiles[key];
			tileGate.animator = NewAnimator.Get(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(GetIconPath(tileGate.type))) as UnityEngine.GameObject);
			tileGate.animator.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
			tileGate.animator.transform.localScale = UnityEngine.Vector3.one;
			tileGate.animator.transform.localPosition = new UnityEngine.Vector3(x, 383f, 0f);
			tileGate.animator.gameObject.SetActive(false);
			tileGate.countLabel = tileGate.animator.transform.FindChild("count").GetComponent<UILabel>();
			tileGate.iconSlider = tileGate.animator.GetComponent<UISlider>();
			tileGate.iconSlider.value = 0f;
			tileGate.countLabel.text = tileGate.count.ToString();
			mGoalTiles.Add(tileGate);
			x += 90f;
		}
		// Icons are created hidden and are revealed together after 4 seconds by the coroutine the
		// manager hosts.
		NewMatch3Manager.Self.StartCoroutine(ShowGoalUI());
	}

	private System.Collections.IEnumerator ShowGoalUI()
	{
		yield return new UnityEngine.WaitForSeconds(4f);
		for (int i = 0; i < mGoalTiles.Count; i++)
		{
			mGoalTiles[i].animator.gameObject.SetActive(true);
			mGoalTiles[i].animator.Play("tilegate_parts_goal_appear", false);
		}
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginCollectGoal);
	}

	public void Release()
	{
		if (mAnimator != null)
		{
			UnityEngine.Object.Destroy(mAnimator.gameObject);
			mAnimator = null;
		}
		for (int i = 0; i < mGoalTiles.Count; i++)
		{
			TileGate tileGate = mGoalTiles[i];
			UnityEngine.Object.Destroy(tileGate.animator.gameObject);
		}
		for (int j = 0; j < mBullets.Count; j++)
		{
			Spawner.Despawn(mBullets[j].animator.gameObject);
		}
		mGoalTiles.Clear();
		mBullets.Clear();
	}

	public void Update()
	{
		// Iterates backwards so that RemoveAt does not skip the next bullet.
		for (int i = mBullets.Count - 1; i >= 0; i--)
		{
			Bullet bullet = mBullets[i];
			// Doubling deltaTime makes each flight last about half a second.
			bullet.time += UnityEngine.Time.deltaTime * 2f;
			bullet.animator.transform.localPosition = UnityEngine.Vector3.Lerp(bullet.from, bullet.to, bullet.time);
			if (!(bullet.time >= 1f))
			{
				continue;
			}
			// The goal is credited when the bullet lands, not when it is fired, so GetTileCount
			// still reports the old value during the flight.
			Decrease(bullet.target, bullet.count);
			mBullets.RemoveAt(i);
			bullet.animator.Play("efx_heroesbullet_disappear", false);
			bullet.animator.SetEndCallback(delegate
			{
				Spawner.Despawn(bullet.animator.gameObject);
			});
		}
	}

	public void Attack(MatchThree.eTileType type, Puzzle.Global.eHeroType heroType, UnityEngine.Vector3 from, int count)
	{
		// Only the first gate of the given type is considered. If that gate is already complete,
		// no bullet is spawned and the loop stops.
		for (int i = 0; i < mGoalTiles.Count; i++)
		{
			TileGate tileGate = mGoalTiles[i];
			if (tileGate.type != type)
			{
				continue;
			}
			if (tileGate.count > 0)
			{
				UnityEngine.GameObject bulletObject = Spawner.Spawn(NewMatch3Global.GetBulletPath(heroType), Match3Hierarchy.Self.EfxRoot);
				bulletObject.transform.localPosition = from;
				Bullet bullet = new Bullet();
				bullet.animator = NewAnimator.Get(bulletObject);
				bullet.from = from;
				bullet.to = tileGate.animator.transform.localPosition;
				// Both endpoints get z = -2, so the bullet moves at a fixed depth whatever the
				// depths of the source and the icon.
				bullet.from.z = -2f;
				bullet.to.z = -2f;
				bullet.time = 0f;
				bullet.target = type;
				bullet.count = count;
				bullet.animator.Play("efx_heroesbullet_appear", false);
				mBullets.Add(bullet);
			}
			break;
		}
	}

	public int GetTileCount(MatchThree.eTileType type)
	{
		for (int i = 0; i < mGoalTiles.Count; i++)
		{
			TileGate tileGate = mGoalTiles[i];
			if (tileGate.type == type)
			{
				return tileGate.count;
			}
		}
		// Types that are not goals report zero, the same as a completed goal.
		return 0;
	}

	private void Decrease(MatchThree.eTileType type, int count)
	{
		for (int i = 0; i < mGoalTiles.Count; i++)
		{
			TileGate tileGate = mGoalTiles[i];
			if (tileGate.type != type)
			{
				continue;
			}
			// A gate already at zero returns before the completion check, so extra bullets aimed
			// at it cannot clear the stage a second time.
			if (tileGate.count > 0)
			{
				tileGate.count -= count;
				if (tileGate.count <= 0)
				{
					tileGate.count = 0;
					tileGate.iconSlider.value = 1f;
					tileGate.animator.Play("tilegate_parts_goal_done", false);
				}
				else
				{
					// The slider shows the collected fraction. With maxCount 10 and 4 left, it is
					// 1 - 0.4 = 0.6.
					tileGate.iconSlider.value = 1f - (float)tileGate.count / tileGate.maxCount;
					tileGate.animator.Play("tilegate_parts_goal_get", false);
					Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kRechargeEquipPower);
				}
				tileGate.countLabel.text = tileGate.count.ToString();
			}
			else
			{
				return;
			}
			break;
		}
		// Runs after any credited hit. It also runs when the type has no gate, because the loop
		// then ends without returning.
		bool allCollected = true;
		for (int j = 0; j < mGoalTiles.Count; j++)
		{
			TileGate tileGate2 = mGoalTiles[j];
			if (tileGate2.count > 0)
			{
				allCollected = false;
			}
		}
		if (allCollected)
		{
			NewMatch3Global.ClearAniTime = 2f;
			NewMatch3Stage.Self.ClearStage();
			mAnimator.Play("tilegate_open", false);
		}
	}
}
