/*
 * One cell of the match-three board. It holds at most one linked tile and a list of add-on
 * components such as ice, rocks, dark growths, accelerators and portals, and answers board queries
 * from those add-ons. Create picks the component type and calls SetData, which clones the map
 * data, builds the add-ons and ends with Init. Ready must run after every slot exists, because it
 * registers this slot on its portal exit slot, looked up through the stage. During play the stage
 * calls Drop to move or spawn tiles, and Hit and HitArmadillo reach add-ons before the tile;
 * add-ons flagged IsRemove are pruned in Update, TurnEnd and DropEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Puzzle.Model;

public class NewSlot : MonoBehaviour
{
	private BoxCollider2D mCollider;
	private NewTile mLinkedTile;
	/// <summary>
	/// Order matters: GetAttr and the blocking checks in Hit act on the first matching add-on in
	/// this list.
	/// </summary>
	protected List<NewSlotAddOn> mSlotAddOns = new List<NewSlotAddOn>();
	private Vector2 mPosition;

	private int mSpawnCount;
	/// <summary>
	/// Holds the result of Clone() on the data given to SetData, not the passed object itself.
	/// </summary>
	public InfoSlot SlotData;

	private PopTileRating mPopTileRating;

	/// <summary>
	/// Set in SetData only for slots with a kPortalIn add-on; Drop and Ready use it to look up the
	/// exit slot.
	/// </summary>
	private int mOutPortalSlotIndex;
	/// <summary>
	/// Filled by the Ready of each entry-portal slot that points here; nothing in this class clears
	/// it.
	/// </summary>
	private List<int> mInPortalSlotIndices = new List<int>();
	private int mIndex;
	/// <summary>
	/// True while the Sieg animation coroutines run; Init and the end of CloseSiegPopupImpl set it
	/// back to false.
	/// </summary>
	private bool mIsWait;
	/// <summary>
	/// Reset to false by SetData and TurnStart, and set to true by TurnEnd.
	/// </summary>
	private bool mUsedTurn;
	private bool mIsExistRescueTileType;

	/// <summary>
	/// Only cleared here, in Init; other code reads and assigns it.
	/// </summary>
	private List<MatchThree.eTileType> mLastTileTypes = new List<MatchThree.eTileType>();

	public List<MatchThree.eTileType> LastTileTypes { get { return mLastTileTypes; } set { mLastTileTypes = value; } }

	public int OutPortalSlotIndex { get { return mOutPortalSlotIndex; } }
	public bool IsWait { get { return mIsWait; } set { mIsWait = value; } }
	public bool IsUsedTurn { get { return mUsedTurn; } }
	public int Index { get { return mIndex; } }

	public Puzzle.Model.PopTileRating PopTileRating { get { return mPopTileRating; } }
	public List<int> InPortalSlotIndices { get { return mInPortalSlotIndices; } }
	public bool IsExistRescueTileType { get { return mIsExistRescueTileType; } }

	public bool IsEmpty
	{
		get
		{
			if (mLinkedTile == null) return true;
			return false;
		}
	}

	public bool IsEnable
	{
		get
		{
			if (SlotData.type_ == eSlotType.kClose) return false;
			return true;
		}
	}

	/// <summary>
	/// A tile may fall in only when the slot is not a structure, carries no blocking add-on, is not
	/// closed and is empty. Blocking add-ons count here even when already flagged IsRemove, unlike
	/// in IsObject.
	/// </summary>
	public bool IsDropable
	{
		get
		{
			if (IsStructure(SlotData.type_)) return false;
			else
			{
				for (int i = 0; i < mSlotAddOns.Count; ++i)
				{
					eSlotAttr attr = mSlotAddOns[i].mAttr;
					if (attr == eSlotAttr.kDarkBreedable ||
						attr == eSlotAttr.kDarkMovable ||
						attr == eSlotAttr.kDarkMovableStunned ||
						attr == eSlotAttr.kRock1 ||
						attr == eSlotAttr.kRock2 ||
						attr == eSlotAttr.kRock3 ||
						attr == eSlotAttr.kRock4 ||
						attr == eSlotAttr.kRock5 ||
						attr == eSlotAttr.kIceSmall ||
						attr == eSlotAttr.kIceBig ||
						attr == eSlotAttr.kArmadillo)
						return false;
				}
			}
			return (IsEmpty && IsEnable);
		}
	}
	/// <summary>
	/// Reports true while an ice add-on is present.
	/// </summary>
	public bool IsFixed
	{
		get
		{
			for (int i = 0; i < mSlotAddOns.Count; ++i)
			{
				eSlotAttr attr = mSlotAddOns[i].mAttr;
				if (attr == eSlotAttr.kIceSmall ||
					attr == eSlotAttr.kIceBig)
					return true;
			}

			return false;
		}
	}

	public bool IsIce
	{
		get
		{
			for (int i = 0; i < mSlotAddOns.Count; ++i)
			{
				eSlotAttr attr = mSlotAddOns[i].mAttr;
				if (attr == eSlotAttr.kIceSmall ||
					attr == eSlotAttr.kIceBig)
					return true;
			}

			return false;
		}
	}

	/// <summary>
	/// TileType is the value cached by the LinkedTile setter, so this check reflects the last tile
	/// assigned through that setter.
	/// </summary>
	public bool IsMatchable
	{
		get
		{
			if (mLinkedTile == null ||
				SlotData.type_ == eSlotType.kClose ||
				TileType == MatchThree.eTileType.kRescue ||
				TileType == MatchThree.eTileType.kSieg ||
				TileType == MatchThree.eTileType.kFallenLeaves ||
				TileType == MatchThree.eTileType.kMagicalPowder ||
				TileType == MatchThree.eTileType.kDarkJumping)
				return false;

			return true;
		}
	}

	/// <summary>
	/// Plain tiles and fossils can move, as can the four special tile types listed below; anything
	/// else, or no tile, cannot.
	/// </summary>
	public bool IsMovableTile
	{
		get
		{
			if (mLinkedTile == null)
				return false;

			if (mLinkedTile.IsTile || mLinkedTile.IsFossil)
				return true;

			MatchThree.eTileType type = mLinkedTile.Type;
			if (type == MatchThree.eTileType.kRescue
				|| type == MatchThree.eTileType.kSieg
				|| type == MatchThree.eTileType.kFallenLeaves
				|| type == MatchThree.eTileType.kMagicalPowder)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Skips add-ons already flagged IsRemove, so an add-on destroyed this turn stops blocking
	/// before Update prunes it.
	/// </summary>
	public bool IsObject
	{
		get
		{
			if (IsStructure(SlotData.type_)) return true;

			for (int i = 0; i < mSlotAddOns.Count; ++i)
			{
				if (mSlotAddOns[i].IsRemove)
					continue;

				eSlotAttr attr = mSlotAddOns[i].mAttr;
				if (attr == eSlotAttr.kDarkBreedable ||
					attr == eSlotAttr.kDarkMovable ||
					attr == eSlotAttr.kDarkMovableStunned ||
					attr == eSlotAttr.kRock1 ||
					attr == eSlotAttr.kRock2 ||
					attr == eSlotAttr.kRock3 ||
					attr == eSlotAttr.kRock4 ||
					attr == eSlotAttr.kRock5 ||
					attr == eSlotAttr.kIceSmall ||
					attr == eSlotAttr.kIceBig ||
					attr == eSlotAttr.kArmadillo)
					return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Same test as IsDropable except that ice does not block, so an empty, enabled, iced slot
	/// reports true.
	/// </summary>
	public bool HasTile
	{
		get
		{
			if (IsStructure(SlotData.type_)) return false;
			else
			{
				for (int i = 0; i < mSlotAddOns.Count; ++i)
				{
					eSlotAttr attr = mSlotAddOns[i].mAttr;
					if (attr == eSlotAttr.kDarkBreedable ||
						attr == eSlotAttr.kDarkMovable ||
						attr == eSlotAttr.kDarkMovableStunned ||
						attr == eSlotAttr.kRock1 ||
						attr == eSlotAttr.kRock2 ||
						attr == eSlotAttr.kRock3 ||
						attr == eSlotAttr.kRock4 ||
						attr == eSlotAttr.kRock5 ||
						attr == eSlotAttr.kArmadillo)
						return false;
				}
			}
			return (IsEmpty && IsEnable);
		}
	}

	/// <summary>
	/// A dark jumping tile counts, as do rocks, the armadillo and the breedable or stunned dark
	/// add-ons; a movable dark add-on does not.
	/// </summary>
	public bool IsBrick
	{
		get
		{
			if (mLinkedTile != null && mLinkedTile.Type == MatchThree.eTileType.kDarkJumping) return true;
			
			for (int i = 0; i < mSlotAddOns.Count; ++i)
			{
				eSlotAttr attr = mSlotAddOns[i].mAttr;
				if ((attr == eSlotAttr.kRock1 ||
					 attr == eSlotAttr.kRock2 ||
					 attr == eSlotAttr.kRock3 ||
					 attr == eSlotAttr.kRock4 ||
					 attr == eSlotAttr.kRock5 ||
					 attr == eSlotAttr.kArmadillo) ||
					(attr == eSlotAttr.kDarkBreedable ||
					 attr == eSlotAttr.kDarkMovableStunned))
					return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Only rocks and the armadillo match here.
	/// </summary>
	public bool IsTowerThrough
	{
		get
		{
			for (int i = 0; i < mSlotAddOns.Count; ++i)
			{
				eSlotAttr attr = mSlotAddOns[i].mAttr;
				if (attr == eSlotAttr.kRock1 ||
					attr == eSlotAttr.kRock2 ||
					attr == eSlotAttr.kRock3 ||
					attr == eSlotAttr.kRock4 ||
					attr == eSlotAttr.kRock5 ||
					attr == eSlotAttr.kArmadillo)
					return true;
			}

			return false;
		}
	}

	public int AddOnCount { get { return mSlotAddOns.Count; } }

	public eSlotType TileSlotType { get { return SlotData.type_; } }

	public NewTile LinkedTile
	{
		get
		{
			return mLinkedTile;
		}

		// The setter keeps TileType in step with the tile: kNone when there is no tile or mEnable
		// is false. mEnable starts true and this class never changes it.
		set
		{
			mLinkedTile = value;
			if (mLinkedTile == null || !mEnable) TileType = MatchThree.eTileType.kNone;
			else TileType = mLinkedTile.Type;
		}
	}

	public int SpawnCount { get { return mSpawnCount; } set { mSpawnCount = value; } }

	/// <summary>
	/// Cracked floors, rescue points and structures get a component named after their enum value
	/// minus its first character, e.g. kRescuePoint gives "RescuePoint"; every other type uses
	/// "NewSlot". AddComponent(string) resolves the component by that class name. An entry point
	/// whose data allows animals also gets a prisoner-entry prefab as a child at local origin and
	/// unit scale.
	/// </summary>
	public static NewSlot Create(GameObject go, int index, InfoSlot slotData, PopTileRating popTileRating)
	{
		string name = slotData.type_.ToString().Remove(0, 1);
		if (slotData.type_ != eSlotType.kCrackedFloor && slotData.type_ != eSlotType.kRescuePoint && !IsStructure(slotData.type_))
		{
			name = "NewSlot";

            if (slotData.type_ == eSlotType.kEntryPoint && slotData.is_animalable_)
            {
                GameObject prisonerEntry = GameObject.Instantiate(Resources.Load("Puzzle_Mob/prefab/slot_prisonerentry")) as GameObject;
                prisonerEntry.transform.parent = go.transform;
                prisonerEntry.transform.localPosition = Vector3.zero;
                prisonerEntry.transform.localScale = Vector3.one;
            }
		}

		NewSlot newSlot = go.AddComponent(name) as NewSlot;
		newSlot.SetData(index, slotData, popTileRating);
		return newSlot;
	}

	/// <summary>
	/// The five types listed are treated as structures, which make a slot count as an object and
	/// never accept a dropped tile.
	/// </summary>
	static bool IsStructure(eSlotType type)
	{
		if (type == eSlotType.kTowerIce
			|| type == eSlotType.kTowerRainbow
			|| type == eSlotType.kRainbowMushroom
			|| type == eSlotType.kIceOrb
			|| type == eSlotType.kFireOrb)
			return true;

		return false;
	}

	/// <summary>
	/// Unity runs Awake as soon as the component is added to an active object, so the collider and
	/// layer are in place before Create calls SetData.
	/// </summary>
	void Awake ()
	{
		gameObject.layer = 28;

		mCollider = gameObject.AddComponent<BoxCollider2D>();
		mCollider.size = new Vector2(80, 80);
	}

	/// <summary>
	/// Resets per-stage state; SetData calls it last.
	/// </summary>
	public virtual void Init()
	{
		mIsWait = false;
		mLastTileTypes.Clear();
	}

	/// <summary>
	/// Needs all slots to exist, since it reaches the exit slot by index through the stage. Each
	/// add-on's IsFirstHit is cleared after its own Ready call.
	/// </summary>
	public virtual void Ready()
	{
		if (IsAttr(eSlotAttr.kPortalIn))
		{
			NewSlot portalSlot = NewMatch3Stage.Self.GetSlot(mOutPortalSlotIndex);
			portalSlot.mInPortalSlotIndices.Add(mIndex);
		}

		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			mSlotAddOns[i].Ready(this);
			mSlotAddOns[i].IsFirstHit = false;
		}
	}

	/// <summary>
	/// Walks backwards so RemoveAt does not shift unvisited entries and skip one.
	/// </summary>
	void Update ()
	{
		for (int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			if (mSlotAddOns[i].IsRemove) mSlotAddOns.RemoveAt(i);
		}
	}

	/// <summary>
	/// Closed slots hide their child objects and get no add-ons, so the portal branch below cannot
	/// apply to them. Map attributes are built with isMapData true, which routes to
	/// CreateFromMapData.
	/// </summary>
	public void SetData(int index, InfoSlot slotData, PopTileRating popTileRating)
	{
		mIndex = index;
		mPopTileRating = popTileRating;
		mUsedTurn = false;
		mIsExistRescueTileType = slotData.is_animalable_;

		SlotData = slotData.Clone() as InfoSlot;

		if (SlotData.type_ == eSlotType.kClose)
		{
			for (int i = 0; i < transform.childCount; ++i)
				transform.GetChild(i).gameObject.SetActive(false);
		}
		else
		{
			for (int i = 0; i < SlotData.attrs_.Count; ++i)
				AddAttr(SlotData.attrs_[i], true);
		}

		if(IsAttr(eSlotAttr.kPortalIn))
		{
			// Every entry is enumerated and each overwrites the index, so the last key enumerated
			// becomes the exit slot.
			Dictionary<int, int>.Enumerator it = slotData.portal_link_in_to_out_.GetEnumerator();

			while(it.MoveNext())
			{
				mOutPortalSlotIndex = it.Current.Key;
			}
		}

		Init();
	}

	public void SetPosition(int x, int y)
	{
		mPosition.x = x;
		mPosition.y = y;
	}

	public Vector2 GetPosition()
	{
		return mPosition;
	}

	/// <summary>
	/// Returns true when a tile was sent somewhere or spawned. dirX holds column offsets tried in
	/// order against the row y-1: with {0, -1, 1} the slot straight below is tried first, then the
	/// two diagonals, which also need CheckDiagonal.
	/// </summary>
	public bool Drop(int[] dirX)
	{
		bool result = false;

		if (!IsEnable) return false;

		if (!IsEmpty)
		{
			if (IsObject)
				return false;

			// Portal exit: the tile slides 84 units down from this slot and is unlinked, while a
			// clone linked to the exit slot starts 84 units above the exit and moves in.
			if (IsAttr(eSlotAttr.kPortalIn))
			{
				NewSlot portalSlot = NewMatch3Stage.Self.GetSlot(mOutPortalSlotIndex);
				if (portalSlot != null && portalSlot.IsDropable)
				{
					NewTile tile = LinkedTile;
					// A tile already dropping gets no new move, but the slot still reports that it
					// is handled.
					if (tile.State != NewMatch3Global.TILE_STATE.DROP)
					{
						Vector3 pos = this.transform.localPosition;
						pos.y -= 84;

						tile.IsInPortal = true;
						tile.LinkedSlot = null;
						tile.TargetPosition = pos;
						tile.Move();

						NewTile tile2 = NewMatch3Stage.Self.CloneTile(tile);
						tile2.LinkedSlot = portalSlot;
						Vector3 pos2 = portalSlot.transform.localPosition;
						pos2.y += 84;
						tile2.transform.localPosition = pos2;
						tile2.Move();
					}

					result = true;
				}
			}
			else if (SlotData.type_ == eSlotType.kRescuePoint)
			{
				// On a rescue point only rescue tiles leave: the tile is marked rescued, unlinked
				// and sent 84 units down.
				NewTile tile = LinkedTile;
				if (tile.IsRescue)
				{
					if (tile.State != NewMatch3Global.TILE_STATE.DROP)
					{
						tile.IsRescued = true;
						Vector3 pos = this.transform.localPosition;
						pos.y -= 84;
						tile.IsRescued = true;
						tile.LinkedSlot = null;
						tile.TargetPosition = pos;
						tile.Move();
					}
					result = true;
				}
			}

			// Plain gravity applies only when neither the portal nor the rescue exit took the
			// tile.
			if (!result)
			{
				int x = (int)mPosition.x;
				int Y = (int)mPosition.y - 1;

				for (int i = 0; i < dirX.Length; ++i)
				{
					NewSlot slot = NewMatch3Stage.Self.GetSlot(x + dirX[i], Y);
					if (slot != null && slot.IsDropable)
					{
						// Diagonal offsets are skipped unless the stage allows a diagonal move
						// into that slot.
						if (dirX[i] != 0 && !NewMatch3Stage.Self.CheckDiagonal(slot)) continue;

						NewTile tile = LinkedTile;
						if (tile.State != NewMatch3Global.TILE_STATE.DROP)
						{
							tile.LinkedSlot = slot;
							tile.Move();
						}

						result = true;
						break;
					}
				}
			}
		}

		// An empty, unblocked entry point refills: SpawnTile is expected to link a new tile, which
		// is read back here and moved into this slot.
		if (IsEmpty && !IsObject && SlotData.type_ == Puzzle.Model.eSlotType.kEntryPoint)
		{
			NewMatch3Stage.Self.SpawnTile(this);

			NewTile tile = LinkedTile;
			tile.LinkedSlot = this;
			tile.Move();

			result = true;
		}

		return result;
	}

	/// <summary>
	/// Gives every add-on, including ones flagged IsRemove, a chance to react to the tile that
	/// landed here.
	/// </summary>
	public virtual void OnDropEnd()
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
			mSlotAddOns[i].TouchTile(this);
	}

	/// <summary>
	/// Matches add-ons even when they are flagged IsRemove.
	/// </summary>
	public bool IsAttr(eSlotAttr attr)
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (mSlotAddOns[i].mAttr == attr) return true;
		}

		return false;
	}

	/// <summary>
	/// A null result from the factory is returned but not stored.
	/// </summary>
	public NewSlotAddOn AddAttr(eSlotAttr attr, bool isMapData = false)
	{
		NewSlotAddOn addon = isMapData ? NewSlotAddOn.CreateFromMapData(gameObject, attr) : NewSlotAddOn.Create(gameObject, attr);

		if (addon != null)
			mSlotAddOns.Add(addon);

		return addon;
	}

	public void AddAttr(NewSlotAddOn attr)
	{
		if (attr != null)
			mSlotAddOns.Add(attr);
	}

	public NewSlotAddOn GetAttr(eSlotAttr attr)
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (mSlotAddOns[i].mAttr == attr)
				return mSlotAddOns[i];
		}

		return null;
	}

	/// <summary>
	/// Closed and iced slots ignore scratches; otherwise the tile is scratched first, then each
	/// live add-on.
	/// </summary>
	public virtual void Scratch()
	{
		if (SlotData.type_ == eSlotType.kClose)
			return;

		if (IsIce)
			return;

		if (mLinkedTile != null)
			mLinkedTile.Scratch();

		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (!mSlotAddOns[i].IsRemove)
				mSlotAddOns[i].Scratch(this);
		}
	}

	/// <summary>
	/// Only the four accelerator kinds receive the hit; flagged add-ons are skipped.
	/// </summary>
	public virtual void HitAmp()
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (!mSlotAddOns[i].IsRemove)
			{
				if (mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_4_H
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_4_V
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_5
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_L_T)
				{
					mSlotAddOns[i].Hit(this);
				}
			}
		}
	}

	public bool IsAmpAttr()
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (!mSlotAddOns[i].IsRemove)
			{
				if (mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_4_H
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_4_V
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_5
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_L_T)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Like IsAmpAttr, but an accelerator still marked IsFirstHit does not count.
	/// </summary>
	public bool IsNotFirstAmpAttr()
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (!mSlotAddOns[i].IsFirstHit && !mSlotAddOns[i].IsRemove)
			{
				if (mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_4_H
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_4_V
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_I_5
				|| mSlotAddOns[i].mAttr == eSlotAttr.kAccelerator_L_T)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Elevator add-ons keep their own scale.
	/// </summary>
	public virtual void SetAddOnScale(Vector3 scale)
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			if (mSlotAddOns[i].mAttr != eSlotAttr.kElevator)
				mSlotAddOns[i].transform.localScale = scale;
		}
	}

	/// <summary>
	/// Add-ons are hit first, then the tile by kind: a dark jumping tile lowers the defence count
	/// by 1, a plain tile loses its add-ons and is hit, and fossils and plain tiles both scratch
	/// the neighbouring slots. RemoveAll(true) then clears the slot, setting off accelerators.
	/// </summary>
	public virtual void HitArmadillo()
	{
		for (int i = 0; i < mSlotAddOns.Count; ++i)
			mSlotAddOns[i].HitArmadillo(this);

		if (mLinkedTile != null)
		{
			if (mLinkedTile.Type == MatchThree.eTileType.kDarkJumping)
			{
				NewDefence.Self.Decrease(1);
			}
			else if (mLinkedTile.IsTile || mLinkedTile.IsFossil)
			{
				if (mLinkedTile.IsTile)
				{
					mLinkedTile.ClearAddOns();
					mLinkedTile.Hit();
				}

				List<NewSlot> slot = NewMatch3Stage.Self.GetNearSlots(this);

				for (int i = 0; i < slot.Count; ++i)
					slot[i].Scratch();
			}
			else if (mLinkedTile.Type == MatchThree.eTileType.kMagicalPowder)
			{
				mLinkedTile.PopMagicalPowder(true);
			}
			else if (mLinkedTile.Type == MatchThree.eTileType.kSieg)
			{
				mLinkedTile.PopSieg();
			}
		}

		RemoveAll(true);
	}

	/// <summary>
	/// Ice and rocks absorb the whole hit in the listed order: with both kIceSmall and kRock2
	/// present, only the small ice reacts. An add-on still marked IsFirstHit spends the hit on
	/// clearing that flag instead.
	/// </summary>
	public virtual void Hit()
	{
		if (SlotData.type_ == eSlotType.kClose)
			return;

		eSlotAttr[] addons = new eSlotAttr[] {
			eSlotAttr.kIceBig,
			eSlotAttr.kIceSmall,
			eSlotAttr.kRock1,
			eSlotAttr.kRock2,
			eSlotAttr.kRock3,
			eSlotAttr.kRock4,
			eSlotAttr.kRock5,
		};

		for (int i = 0; i < addons.Length; ++i)
		{
			NewSlotAddOn addon = GetAttr(addons[i]);
			if (addon != null)
			{
				if (addon.IsFirstHit)
				{
					addon.IsFirstHit = false;
				}
				else addon.Hit(this);

				return;
			}
		}

		// A roped tile bypasses the remaining add-ons and is hit directly.
		bool isTieTile = false;
		if (mLinkedTile != null)
			isTieTile = mLinkedTile.IsAttr(MatchThree.eTileAttr.kRope);

		bool canExecHit = true;
		if (!isTieTile)
		{
			for (int i = 0; i < mSlotAddOns.Count; ++i)
			{
				if (mSlotAddOns[i].IsFirstHit)
				{
					mSlotAddOns[i].IsFirstHit = false;
					continue;
				}

				// Any live add-on whose Hit returns false keeps the tile from being hit.
				if (!mSlotAddOns[i].IsRemove && !mSlotAddOns[i].Hit(this)) canExecHit = false;
			}
		}

		if (canExecHit && mLinkedTile != null)
			mLinkedTile.Hit();
	}

	/// <summary>
	/// Clears IsFirstHit on every add-on before its TurnStart runs.
	/// </summary>
	public virtual void TurnStart()
	{
		mUsedTurn = false;
		for (int i = 0; i < mSlotAddOns.Count; ++i)
		{
			mSlotAddOns[i].IsFirstHit = false;
			mSlotAddOns[i].TurnStart(this);
		}
	}

	/// <summary>
	/// Iterates backwards so add-ons that flag themselves removed during TurnEnd can be dropped in
	/// the same pass.
	/// </summary>
	public virtual void TurnEnd()
	{
		mUsedTurn = true;
		for (int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			mSlotAddOns[i].IsFirstHit = false;
			mSlotAddOns[i].TurnEnd(this);

			if (mSlotAddOns[i].IsRemove) mSlotAddOns.RemoveAt(i);
		}
	}

	/// <summary>
	/// Add-ons finish first, then the tile.
	/// </summary>
	public virtual void DropEnd()
	{
		for (int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			mSlotAddOns[i].DropEnd(this);
			if (mSlotAddOns[i].IsRemove) mSlotAddOns.RemoveAt(i);
		}

		if (mLinkedTile != null)
			mLinkedTile.DropEnd();
	}

	/// <summary>
	/// Removes by reference, only the first match from the end, and does not call Release.
	/// </summary>
	public void Remove(NewSlotAddOn addOn)
	{
		for (int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			if (addOn == mSlotAddOns[i])
			{
				mSlotAddOns.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Releases and removes the four accelerator kinds, leaving the tile and other add-ons.
	/// </summary>
	public void RemoveAmp()
	{
		for(int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			eSlotAttr type = mSlotAddOns[i].mAttr;

			if (type == eSlotAttr.kAccelerator_I_4_H
					|| type == eSlotAttr.kAccelerator_I_4_V
					|| type == eSlotAttr.kAccelerator_I_5
					|| type == eSlotAttr.kAccelerator_L_T
				)
			{
				mSlotAddOns[i].Release();
				mSlotAddOns.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Keeps accelerators and the portal, elevator and change add-ons, releases all others, then
	/// destroys the tile after resetting its state. The field is cleared directly, so TileType is
	/// not updated.
	/// </summary>
	public void RemoveAllNotAmp()
	{
		for (int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			eSlotAttr type = mSlotAddOns[i].mAttr;

			if (type == eSlotAttr.kAccelerator_I_4_H
				|| type == eSlotAttr.kAccelerator_I_4_V
				|| type == eSlotAttr.kAccelerator_I_5
				|| type == eSlotAttr.kAccelerator_L_T)
			{
				continue;
			}

			if (type == eSlotAttr.kPortalOut
				|| type == eSlotAttr.kPortalIn
				|| type == eSlotAttr.kElevator
				|| type == eSlotAttr.kChange)
			{
				continue;
			}

			mSlotAddOns[i].Release();
			mSlotAddOns.RemoveAt(i);
		}

		if (mLinkedTile != null)
		{
			mLinkedTile.State = NewMatch3Global.TILE_STATE.NONE;
			NewMatch3Stage.Self.DestroyTile(mLinkedTile);
			mLinkedTile = null;
		}
	}

	/// <summary>
	/// With do_amp_boom, accelerators are hit instead of released and stay in the list; otherwise
	/// they are released like the rest. Portal, elevator and change add-ons always stay.
	/// </summary>
	public void RemoveAll(bool do_amp_boom = false)
	{
		for (int i = mSlotAddOns.Count - 1; i >= 0; --i)
		{
			eSlotAttr type = mSlotAddOns[i].mAttr;

			if (do_amp_boom == true)
			{
				if (type == eSlotAttr.kAccelerator_I_4_H
					|| type == eSlotAttr.kAccelerator_I_4_V
					|| type == eSlotAttr.kAccelerator_I_5
					|| type == eSlotAttr.kAccelerator_L_T
				)
				{
					mSlotAddOns[i].Hit(this);
					continue;
				}
			}

			if (type == eSlotAttr.kPortalOut
				|| type == eSlotAttr.kPortalIn
				|| type == eSlotAttr.kElevator
				|| type == eSlotAttr.kChange
			)
			{
				continue;
			}

			mSlotAddOns[i].Release();
			mSlotAddOns.RemoveAt(i);
		}

		if (mLinkedTile != null)
		{
			mLinkedTile.State = NewMatch3Global.TILE_STATE.NONE;
			NewMatch3Stage.Self.DestroyTile(mLinkedTile);
			mLinkedTile = null;
		}
	}

	/// <summary>
	/// Clears the slot and tile, then places one dark add-on: breedable for kCircuit, otherwise
	/// movable and already marked as having used its turn.
	/// </summary>
	public void MakeDark(Puzzle.Global.eDarkAttackType type)
	{
	    RemoveAll();

		if (type == Puzzle.Global.eDarkAttackType.kCircuit)
		{
			AddAttr(eSlotAttr.kDarkBreedable);
		}
		else
		{
			DarkMovable addOn = AddAttr(eSlotAttr.kDarkMovable) as DarkMovable;
			addOn.mIsUsedTurn = true;
		}
	}

	/// <summary>
	/// Exists only between ShowSiegPopupImpl spawning it and CloseSiegPopupImpl despawning it.
	/// </summary>
	private NewAnimator mSiegObj;
	private bool mEnable = true;

	public void ShowSiegPopup()
	{
		StartCoroutine(ShowSiegPopupImpl());
	}

	/// <summary>
	/// t grows at twice the frame time, so the figure moves from the slot to the origin and scales
	/// from 0.3 to 0.9 in about half a second. It then plays its animation and sound, waits 1.2
	/// seconds and starts the closing coroutine.
	/// </summary>
	IEnumerator ShowSiegPopupImpl()
	{
		IsWait = true;

		mSiegObj = NewAnimator.Get(Spawner.Spawn("Puzzle_Mob/prefab/cha_sieg", Match3Hierarchy.Self.PuzzleUIRoot));
		mSiegObj.transform.localScale = Vector3.one * 0.3f;
		mSiegObj.transform.localPosition = transform.localPosition;

		Vector3 v1 = transform.localPosition;
		Vector3 v2 = Vector3.zero;

		float t = 0;
		while (true)
		{
			t += Time.deltaTime * 2;

			mSiegObj.transform.localPosition = Vector3.Lerp(v1, v2, t);
			mSiegObj.transform.localScale = Vector3.one * Mathfx.Hermite(0.3f, 0.9f, t);

			if (t > 1) break;

			yield return null;
		}

		mSiegObj.Play("sieg_parcelout", false);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kSiegRescue);

		yield return new WaitForSeconds(1.2f);

		CloseSiegPopup();
	}

	/// <summary>
	/// At three times the frame time, the figure slides in about a third of a second to x =
	/// -Screen.width and 100 units below the spell object, then is despawned.
	/// </summary>
	IEnumerator CloseSiegPopupImpl()
	{
		Vector3 v1 = mSiegObj.transform.localPosition;
		Vector3 v2 = v1;
		v2.x = -Screen.width;
		v2.y = NewMatch3UI.Self.SiegSpell.transform.localPosition.y - 100;

		float t = 0;
		while (true)
		{
			t += Time.deltaTime * 3;

			mSiegObj.transform.localPosition = Vector3.Lerp(v1, v2, t);

			if (t > 1) break;

			yield return null;
		}

		Spawner.Despawn(mSiegObj.gameObject);
		mSiegObj = null;

		// Shows the first three SiegPack entries, then the spell object with its appear animation.
		for (int i = 0; i < 3; ++i)
			NewMatch3UI.Self.SiegPack[i].SetActive(true);

		NewMatch3UI.Self.SiegSpell.gameObject.SetActive(true);
		NewMatch3UI.Self.SiegSpell.Play("efx_siegspell_appear", false);

		// 시기 5스테이지 끝에 시그 튜토리얼을 위한 시그등장 튜토리얼 예외처리 예전엔 스테이지 끝에 별이 위로 와서 시그등장튜토리얼이 잘 작동했는데 
		// 이젠 reveal으로 오기 때문에 예외처리함
		if (NewMatch3Manager.Self.StageIndex == 29)
		{
			
		}
		else
		{
			// Outside the special stage, the heroes gain 5 points and the Sieg state is set.
			NewHeroes.Self.AddPoint(5, false);
			NewHeroes.Self.SetSieg();
		}

		IsWait = false;
	}

	private void CloseSiegPopup()
	{
		StartCoroutine(CloseSiegPopupImpl());
	}

	/// <summary>
	/// Cached tile type, written by the LinkedTile setter and read by IsMatchable.
	/// </summary>
	public MatchThree.eTileType TileType;
}
