/*
 * Holds the match-three screen's scene graph and hands out its parts. Awake publishes the instance
 * through the static Self and caches, by path, the named child roots, two background renderers,
 * seven hero objects and six skill gauges, so callers reach them through Self instead of
 * searching. Start then deactivates the object until Show is called. Clear empties the monster,
 * effect, slot and tile roots and hides heroes and gauges, but keeps the roots and cached
 * references.
 */
using UnityEngine;

public class Match3Hierarchy : MonoBehaviour 
{	
	/// <summary>
	/// Assigned in Awake; each new instance overwrites it, so it refers to the last one woken.
	/// </summary>
	public static Match3Hierarchy Self;

	private GameObject mRoot;
	private GameObject mMobRoot;
	private GameObject mEfxRoot;
	private GameObject mHeroesRoot;
	private GameObject mPuzzleRoot;
	private GameObject mPuzzleSlotsRoot;
	private GameObject mPuzzleTilesRoot;
	private GameObject mPuzzleUIRoot;

	private GameObject[] mSkillGauge;
	private GameObject[] mHeroes;

	private SpriteRenderer[] mBackgrounds;

	public GameObject PuzzleUIRoot
	{
		get { return mPuzzleUIRoot; }
	}

	public GameObject EfxRoot
	{
		get { return mEfxRoot; }
	}

	public GameObject MonsterRoot
	{
		get { return mMobRoot; }
	}

	public GameObject PuzzleSlotsRoot
	{
		get { return mPuzzleSlotsRoot; }
	}

	public GameObject PuzzleTilesRoot
	{
		get { return mPuzzleTilesRoot; }
	}

	void Awake()
	{
		// Set before any lookup, so Self is usable even though Start hides the object; a missing
		// child path makes FindChild return null and the following .gameObject access throw,
		// ending Awake early.
		Self = this;
		mRoot = this.gameObject;
		mMobRoot = transform.FindChild("mob").gameObject;
		mEfxRoot = transform.FindChild("efx").gameObject;
		mHeroesRoot = transform.FindChild("Heroes").gameObject;
		mPuzzleRoot = transform.FindChild("puzzle").gameObject;
		mPuzzleSlotsRoot = mPuzzleRoot.transform.FindChild("slots").gameObject;
		mPuzzleTilesRoot = mPuzzleRoot.transform.FindChild("tiles").gameObject;
		mPuzzleUIRoot = transform.FindChild("UI").gameObject;

		// Index 0 is the top background and 1 the bottom; SetBackground relies on this order.
		mBackgrounds = new SpriteRenderer[2];
		mBackgrounds[0] = transform.FindChild("bg/obj_stagebg/top").GetComponent<SpriteRenderer>();
		mBackgrounds[1] = transform.FindChild("bg/obj_stagebg/bottom").GetComponent<SpriteRenderer>();

		// Array order is red, orange, yellow, green, blue, purple, matching HeroColor and the
		// kNormal_1..6 tile order, then the sieg.
		mHeroes = new GameObject[7];
		mHeroes[0] = mHeroesRoot.transform.FindChild("cha_red").gameObject;
		mHeroes[1] = mHeroesRoot.transform.FindChild("cha_orange").gameObject;
		mHeroes[2] = mHeroesRoot.transform.FindChild("cha_yellow").gameObject;
		mHeroes[3] = mHeroesRoot.transform.FindChild("cha_green").gameObject;
		mHeroes[4] = mHeroesRoot.transform.FindChild("cha_blue").gameObject;
		mHeroes[5] = mHeroesRoot.transform.FindChild("cha_purple").gameObject;
		mHeroes[6] = mHeroesRoot.transform.FindChild("cha_sieg").gameObject;

		// Six gauges in the same color order as the first six heroes, with no entry for the sieg.
		mSkillGauge = new GameObject[6];
		mSkillGauge[0] = mPuzzleUIRoot.transform.FindChild("obj_skillgauge/gauge_red").gameObject;
		mSkillGauge[1] = mPuzzleUIRoot.transform.FindChild("obj_skillgauge/gauge_orange").gameObject;
		mSkillGauge[2] = mPuzzleUIRoot.transform.FindChild("obj_skillgauge/gauge_yellow").gameObject;
		mSkillGauge[3] = mPuzzleUIRoot.transform.FindChild("obj_skillgauge/gauge_green").gameObject;
		mSkillGauge[4] = mPuzzleUIRoot.transform.FindChild("obj_skillgauge/gauge_blue").gameObject;
		mSkillGauge[5] = mPuzzleUIRoot.transform.FindChild("obj_skillgauge/gauge_purple").gameObject;

		for (int i = 0; i < mSkillGauge.Length; ++i)
		{			
			mSkillGauge[i].SetActive(false);
		}

		for (int i = 0; i < mHeroes.Length; ++i)
		{
			// Passing true includes renderers on inactive children, so every sprite under each of
			// the seven heroes gets the sorting layer.
			SpriteRenderer[] spriteRenders = mHeroes[i].GetComponentsInChildren<SpriteRenderer>(true);

			for (int j = 0; j < spriteRenders.Length; ++j)
				spriteRenders[j].sortingLayerName = "-1";
		}
	}
	
	void Start() 
	{	
		gameObject.SetActive(false);
	}

	void Update() 
	{

	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetBackground(int epIndex)
	{
		// 챕터별 hierarchy 배경 이미지 변경
		mBackgrounds[0].sprite = Resources.Load(string.Format("Bg/ep{0:00}_stagebg_01", Mathf.Max(1, epIndex)), typeof(Sprite)) as Sprite;
		mBackgrounds[1].sprite = Resources.Load(string.Format("Bg/ep{0:00}_stagebg_02", Mathf.Max(1, epIndex)), typeof(Sprite)) as Sprite;		
	}

	public GameObject GetHero(MatchThree.eTileType tileType)
	{	
		// Only kNormal_1 to kNormal_6 map to heroes 0 to 5; every other tile type, fossils
		// included, returns null, and the sieg is reachable only through GetSieg.
		if (tileType == MatchThree.eTileType.kNormal_1)
			return mHeroes[0];
		else if (tileType == MatchThree.eTileType.kNormal_2)
			return mHeroes[1];
		else if (tileType == MatchThree.eTileType.kNormal_3)
			return mHeroes[2];
		else if (tileType == MatchThree.eTileType.kNormal_4)
			return mHeroes[3];
		else if (tileType == MatchThree.eTileType.kNormal_5)
			return mHeroes[4];
		else if (tileType == MatchThree.eTileType.kNormal_6)
			return mHeroes[5];

		return null;
	}

	public GameObject GetHero(string tag)
	{
		// Any tag other than the five listed, including "red", null or a misspelling, falls
		// through to the red hero.
		GameObject ret = mHeroes[0]; // 디폴트 레드
		if (tag == "orange")
			ret = mHeroes[1];
		else if (tag == "yellow")
			ret = mHeroes[2];
		else if (tag == "green")
			ret = mHeroes[3];
		else if (tag == "blue")
			ret = mHeroes[4];
		else if (tag == "purple")
			ret = mHeroes[5];

		return ret;
	}

	public GameObject ShowHero(string tag)
	{
		GameObject ret = mHeroes[0]; // 디폴트 레드
		if (tag == "orange")
			ret = mHeroes[1];
		else if (tag == "yellow")
			ret = mHeroes[2];
		else if (tag == "green")
			ret = mHeroes[3];
		else if (tag == "blue")
			ret = mHeroes[4];
		else if (tag == "purple")
			ret = mHeroes[5];

        // Same tag mapping as GetHero(string), but the chosen hero is also activated; Clear is
        // what deactivates it again.
        ret.SetActive(true);
		return ret;
	}

	public GameObject GetSieg()
	{
		return mHeroes[6];
	}

	public GameObject ShowSkillGauge(string tag)
	{
		GameObject retSkillGauge = mSkillGauge[0];
		if (tag == "orange")
			retSkillGauge = mSkillGauge[1];
		else if (tag == "yellow")
			retSkillGauge = mSkillGauge[2];
		else if (tag == "green")
			retSkillGauge = mSkillGauge[3];
		else if (tag == "blue")
			retSkillGauge = mSkillGauge[4];
		else if (tag == "purple")
			retSkillGauge = mSkillGauge[5];

		retSkillGauge.SetActive(true);
		return retSkillGauge;
	}

	public void Clear()
	{
		// Destroy defers removal to the end of the frame, so childCount stays fixed during the
		// loop and every index up to it is visited.
		for (int i = 0; i < mMobRoot.transform.childCount; ++i)
		{
			Destroy(mMobRoot.transform.GetChild(i).gameObject);
		}

		for (int i = 0; i < mEfxRoot.transform.childCount; ++i)
		{
			Destroy(mEfxRoot.transform.GetChild(i).gameObject);
		}

		for (int i = 0; i < mHeroes.Length; ++i)
		{
			mHeroes[i].SetActive(false);
		}		

		for (int i = 0; i < mSkillGauge.Length; ++i)
		{			
			mSkillGauge[i].SetActive(false);
			// The shield child is hidden separately because deactivating only its parent gauge
			// would leave it active, so it would reappear with the next ShowSkillGauge.
			Common.GO.GetChild (mSkillGauge[i], "shield").SetActive (false);
		}

		for (int i = 0; i < mPuzzleSlotsRoot.transform.childCount; ++i)
		{
			Destroy(mPuzzleSlotsRoot.transform.GetChild(i).gameObject);
		}

		for (int i = 0; i < mPuzzleTilesRoot.transform.childCount; ++i)
		{
			Destroy(mPuzzleTilesRoot.transform.GetChild(i).gameObject);
		}
	}
}
