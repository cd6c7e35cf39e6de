/*
 * Runs one match-three board piece as a Unity component: it holds the piece's data and type, keeps
 * a two-way link with the board slot it sits in, animates falls, shuffles and pops, and applies
 * hits, scratches and turn boundaries by type (normal colors, fossils, rescue animals, magic
 * powder, parcel, fallen leaves). Board code calls Init, then SetData to pick sprites, add-ons and
 * sort orders, then links a slot through LinkedSlot or SetPosition. Move starts a coroutine whose
 * end hands control back to the slot and schedules a one-frame-late Bump from Update. The
 * bonus-count badge and the add-on list exclude each other: adding an add-on clears the count, and
 * SetCount clears instead of counting while add-ons exist. Most removal paths end in
 * NewMatch3Stage.Self.DestroyTile, often from an animation end callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MatchThree;
using Puzzle;
using Puzzle.Model;
using UnityEngine;

public class NewTile : MonoBehaviour
{
    /// <summary>
    /// Attribute add-ons such as rope and bomb attached to this tile; a non-empty list makes
    /// HasAttr true and keeps SetCount from showing a bonus.
    /// </summary>
    private List<NewTileAddOn> mTileAddOns;
    private Transform mTransform;
    /// <summary>
    /// Speed multiplier for MoveImpl. It grows during a fall up to 1.5, and after construction only
    /// InitDropState resets it to 1, so consecutive drops keep their gained speed.
    /// </summary>
    private float mAccel;
    private InfoTile mData;
    public eTileType Type;
    public NewMatch3Global.TILE_STATE State;
    private NewSlot mLinkedSlot;
    /// <summary>
    /// Bonus count shown on the badge: 1 means no bonus, 2 to 9 show a badge, and Hit uses it for
    /// score, skill points and goal HP.
    /// </summary>
    private AHInt mBuffCount;
    /// <summary>
    /// Frames left before the deferred Bump. OnMoveEnd sets it to 1 so Update bumps on the next
    /// frame, and MoveImpl zeroes it so a new fall cancels a pending bump.
    /// </summary>
    private int mWaitDropEndedCount;
    protected NewAnimator mAnimator;
    /// <summary>
    /// Count-badge instance spawned on demand by SetCount and despawned by ClearCount or
    /// ClearCountForced; null while no badge is shown.
    /// </summary>
    private GameObject mAddOnCount;
    private SpriteRenderer mAddOnCountLabel;
    private SpriteRenderer mAddOnCountPlus;
    private NewAnimator mAddOnCountAnimator;
    protected SpriteRenderer mTileSprite;
    /// <summary>
    /// Every child renderer, with their original sorting orders in the array below, captured by
    /// SetData only for fossil, rescue, powder, leaves and parcel tiles so SwapNormal can restore
    /// what SwapDown changed.
    /// </summary>
    protected SpriteRenderer[] mSprites;
    protected int[] mSpriteOrders;
    /// <summary>
    /// Board coordinate of the linked slot; Bump uses it to place the drop sound.
    /// </summary>
    public Vector2 mPoint;
    private Vector3 mTargetPosition;
    /// <summary>
    /// Incremented by every Move that starts a fall and reset by Init, InitDropState and TurnStart.
    /// </summary>
    private int mMatchingIndex;
    private bool mIsInPortal;
    private bool mIsRescued;
    private bool mIsSpawned;
    public bool IsDestroy;
    private bool mIsCursed;
    private bool mIsCursedClear;
    private Vector3 mUnionPosition;
    /// <summary>
    /// Per-type hit state: powder rises on hits and falls on quiet turns, parcel counts hits up to
    /// 3. Copy passes it on for those two types.
    /// </summary>
    private int mHitCount;
    /// <summary>
    /// mIsHiting marks any hit or scratch this turn and keeps TurnEnd from decaying powder;
    /// mIsRealHiting is set only for fossils merging through Union and is what IsHiting reports.
    /// </summary>
    private bool mIsHiting;
    private bool mIsRealHiting;
    protected bool mUsedTurn;
    /// <summary>
    /// Per-color sprite tables indexed by (int)Type - 1; column 10 supplies the plus sprite and the
    /// column equal to the bonus supplies the number sprite.
    /// </summary>
    public static Sprite[][] BuffCountSprites;
    public static Sprite[][] PlusCountSprites;

    /// <summary>
    /// Defaults for a new component: acceleration 1, bonus 1 so no badge, target at the origin.
    /// </summary>
    public NewTile()
    {
        this.mTileAddOns = new List<NewTileAddOn>();
        this.mAccel = 1f;
        this.mBuffCount = 1;
        this.mTargetPosition = Vector3.zero;
        return;
    }

    public NewAnimator Animator
    {
        get
        {
            return this.mAnimator;
        }
    }

    /// <summary>
    /// The setter ignores the assigned value: any assignment marks the curse as cleared for Hit,
    /// while mIsCursed itself changes only in SetData and ToNormal.
    /// </summary>
    public bool IsCursed
    {
        get
        {
            return this.mIsCursed;
        }
        set
        {
            this.mIsCursedClear = true;
            return;
        }
    }

    public int BuffCount
    {
        get
        {
            return this.mBuffCount;
        }
    }

    public bool IsInPortal
    {
        get
        {
            return this.mIsInPortal;
        }
        set
        {
            this.mIsInPortal = value;
            return;
        }
    }

    public bool IsRescued
    {
        get
        {
            return this.mIsRescued;
        }
        set
        {
            this.mIsRescued = value;
            return;
        }
    }

    public bool IsSpawned
    {
        get
        {
            return this.mIsSpawned;
        }
        set
        {
            this.mIsSpawned = value;
            return;
        }
    }

    public bool IsUsedTurn
    {
        get
        {
            return this.mUsedTurn;
        }
    }

    /// <summary>
    /// Reports mIsRealHiting, the fossil-merge flag, not mIsHiting.
    /// </summary>
    public bool IsHiting
    {
        get
        {
            return this.mIsRealHiting;
        }
    }

    public InfoTile Data
    {
        get
        {
            return this.mData;
        }
    }

    public int MatchingIndex
    {
        get
        {
            return this.mMatchingIndex;
        }
        set
        {
            this.mMatchingIndex = value;
            return;
        }
    }

    /// <summary>
    /// Write-only target that Union slides a hit fossil toward; if never set, the fossil slides to
    /// the default zero vector.
    /// </summary>
    public Vector3 UnionPosition
    {
        set
        {
            this.mUnionPosition = value;
            return;
        }
    }

    public eRescueAnimalType RescueAnimalType
    {
        get
        {
            return this.mData.RescueAnimalType;
        }
    }

    /// <summary>
    /// Relies on the normal colors forming one contiguous enum range; IsFossil below relies on the
    /// same for fossils.
    /// </summary>
    public bool IsTile
    {
        get
        {
            return (this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6);
        }
    }

    public bool IsFossil
    {
        get
        {
            return (this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6);
        }
    }

    public bool IsRescue
    {
        get
        {
            return this.Type == eTileType.kRescue;
        }
    }

    public Vector2 Point
    {
        get
        {
            return this.mPoint;
        }
    }

    /// <summary>
    /// Keeps the slot's LinkedTile pointing back at this tile. On relinking, the old slot is
    /// cleared only if it still points at this tile, so a slot that already took another tile is
    /// left alone, and Point is refreshed from the new slot. Assigning null clears the current
    /// slot's back-link without that check.
    /// </summary>
    public NewSlot LinkedSlot
    {
        get
        {
            return this.mLinkedSlot;
        }
        set
        {
            if (value != null)
            {
                if ((this.mLinkedSlot != null) && this.mLinkedSlot.LinkedTile == this)
                {
                    this.mLinkedSlot.LinkedTile = null;
                }

                this.mLinkedSlot = value;
                this.mLinkedSlot.LinkedTile = this;
                this.mPoint = this.mLinkedSlot.GetPosition();
            }
            else
            {
                if (this.mLinkedSlot != null)
                {
                    this.mLinkedSlot.LinkedTile = null;
                }

                this.mLinkedSlot = null;
            }
            return;
        }
    }

    public Vector3 TargetPosition
    {
        get
        {
            return this.mTargetPosition;
        }
        set
        {
            this.mTargetPosition = value;
            return;
        }
    }

    /// <summary>
    /// True whenever at least one add-on is attached.
    /// </summary>
    public bool HasAttr
    {
        get
        {
            return this.mTileAddOns.Count > 0;
        }
    }

    /// <summary>
    /// Caches the transform and animator before Init or SetData use them, and drops any end
    /// callback the animator still holds.
    /// </summary>
    private void Awake()
    {
        this.mTransform = base.transform;
        this.mAnimator = NewAnimator.Get(base.gameObject);
        this.mAnimator.SetEndCallback(null);
        return;
    }

    /// <summary>
    /// Resets per-use state. mBuffCount is set to 1 before ClearCount runs, so ClearCount takes its
    /// forced path and removes any badge at once, without the count-disappear animation.
    /// </summary>
    public virtual void Init(bool isMapData = false)
    {
        base.transform.localScale = Vector3.one;
        this.mMatchingIndex = 0;
        this.mBuffCount = 1;
        this.mHitCount = 0;
        this.mUsedTurn = false;
        this.IsDestroy = false;
        this.mIsHiting = false;
        this.mIsRealHiting = false;
        this.State = NewMatch3Global.TILE_STATE.NONE;
        this.ClearCount();
        this.mAnimator.SetEndCallback(null);
        this.Idle();
        return;
    }

    /// <summary>
    /// Clears only fall-related state (state, matching index, portal flag, acceleration); counts,
    /// hits and add-ons are untouched.
    /// </summary>
    public void InitDropState()
    {
        this.State = NewMatch3Global.TILE_STATE.NONE;
        this.mMatchingIndex = 0;
        this.mIsInPortal = false;
        this.mAccel = 1f;
        return;
    }

    /// <summary>
    /// Each frame, releases add-ons flagged for removal, then runs the one-frame countdown set by
    /// OnMoveEnd. The countdown is not advanced while the tile is in DESTROY state, so a tile being
    /// destroyed does not bump.
    /// </summary>
    private void Update()
    {
        int i = 0;
        while (i < this.mTileAddOns.Count)
        {
            if (this.mTileAddOns[i].IsRemove)
            {
                this.mTileAddOns[i].Release();
                this.mTileAddOns.RemoveAt(i);
            }
            ++i;
        }
        if ((this.State != NewMatch3Global.TILE_STATE.DESTROY) && (this.mWaitDropEndedCount > 0))
        {
            --this.mWaitDropEndedCount;
            if (this.mWaitDropEndedCount <= 0)
            {
                this.mWaitDropEndedCount = 0;
                this.Bump();
            }
        }
        return;
    }

    /// <summary>
    /// Starts a fall only when the tile is away from its target: the linked slot's position if
    /// linked, otherwise TargetPosition. Each start sets DROP state and increments MatchingIndex.
    /// </summary>
    public void Move()
    {
        if (this.mLinkedSlot != null)
        {
            if (this.mTransform.localPosition != this.mLinkedSlot.transform.localPosition)
            {
                this.State = NewMatch3Global.TILE_STATE.DROP;
                ++this.mMatchingIndex;
                base.StartCoroutine(this.MoveImpl());
            }
        }
        else if (this.mTransform.localPosition != this.mTargetPosition)
        {
            this.State = NewMatch3Global.TILE_STATE.DROP;
            ++this.mMatchingIndex;
            base.StartCoroutine(this.MoveImpl());
        }
        return;
    }

    /// <summary>
    /// Animates the fall over a nominal 0.12 s scaled by mAccel. Each frame t grows by deltaTime ×
    /// mAccel and mAccel grows by deltaTime up to 1.5; at 60 fps the first frame adds about 0.0167
    /// and later ones slightly more, so the move ends after about seven frames. If start and end
    /// are equal it only waits 0.12 s. Either way it finishes with OnMoveEnd.
    /// </summary>
    private IEnumerator MoveImpl()
    {
        Vector3 newPos;
        float t;
        float d;
        Vector3 oldPos;
        this.mWaitDropEndedCount = 0;
        t = 0f;
        d = 0.12f;
        oldPos = this.mTransform.localPosition;
        if (this.mLinkedSlot == null)
        {
            newPos = this.mTargetPosition;
        }
        else
        {
            newPos = this.mLinkedSlot.transform.localPosition;
        }
        // The drop animation starts before the first movement frame so it plays during the move.
        this.Drop();
        if (newPos == oldPos)
        {
            yield return new WaitForSeconds(d);
        }
        else
        {
            do
            {
                t += (Time.deltaTime*this.mAccel);
                this.mAccel = Mathf.Min(1.5f, this.mAccel + Time.deltaTime);
                float f = t/d;
                this.mTransform.localPosition = Vector3.Lerp(oldPos, newPos, f);
                // The last step snaps exactly onto the destination so a Lerp fraction above 1 or
                // rounding leaves no offset.
                if (t >= d)
                {
                    this.mTransform.localPosition = newPos;
                    oldPos = newPos;
                    t = 0f;
                    break;
                }
                yield return null;
            } while(true);
        }
        this.OnMoveEnd();
        yield break;
    }

    /// <summary>
    /// Ends a fall. A tile leaving through a portal, or a rescued animal, is unlinked and destroyed
    /// instead of landing; rescue also lowers the remaining count for its animal type. Otherwise
    /// the slot is told the drop ended and Update bumps the tile one frame later. The flags are
    /// cleared before destruction so a reused tile starts without them.
    /// </summary>
    public void OnMoveEnd()
    {
        this.State = NewMatch3Global.TILE_STATE.NONE;
        if (!this.mIsInPortal)
        {
            if (!this.mIsRescued)
            {
                if (this.mLinkedSlot != null)
                {
                    this.mLinkedSlot.OnDropEnd();
                }

                this.mWaitDropEndedCount = 1;
            }
            else
            {
                this.mIsRescued = false;
                this.LinkedSlot = null;
                NewRescue.Self.Decrease(this.RescueAnimalType);
                NewMatch3Stage.Self.DestroyTile(this);
            }
        }
        else
        {
            this.mIsInPortal = false;
            this.LinkedSlot = null;
            NewMatch3Stage.Self.DestroyTile(this);
        }

        return;
    }

    /// <summary>
    /// Maps a type to its sprite name; any type not listed, kRescue included, falls to the default.
    /// </summary>
    public static string GetTileSpriteName(eTileType type)
    {
        switch (type)
        {
            case eTileType.kNone:
                return "tile_normal_gray";
            case eTileType.kNormal_1:
                return "tile_normal_red";
            case eTileType.kNormal_2:
                return "tile_normal_orange";
            case eTileType.kNormal_3:
                return "tile_normal_yellow";
            case eTileType.kNormal_4:
                return "tile_normal_green";
            case eTileType.kNormal_5:
                return "tile_normal_blue";
            case eTileType.kNormal_6:
                return "tile_normal_purple";
            case eTileType.kFossil_1:
                return "tile_stone_red";
            case eTileType.kFossil_2:
                return "tile_stone_orange";
            case eTileType.kFossil_3:
                return "tile_stone_yellow";
            case eTileType.kFossil_4:
                return "tile_stone_green";
            case eTileType.kFossil_5:
                return "tile_stone_blue";
            case eTileType.kFossil_6:
                return "tile_stone_purple";
            case eTileType.kSieg:
                return "tile_parcel";
            case eTileType.kMagicalPowder:
                return "tile_magicbomb";
            case eTileType.kFallenLeaves:
                return "tile_leaves";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Rescue tiles pick by animal type (kType_1 gives the squirrel, any other the rabbit) and
    /// never take the cursed suffix; other tiles append "_cursed" when cursed.
    /// </summary>
    public static string GetTileSpriteName(NewTile tile)
    {
        string str2;
        if (tile.Type == eTileType.kRescue)
        {
            return ((tile.RescueAnimalType != eRescueAnimalType.kType_1) ? "tile_rabbit" : "tile_squirrel");
        }
        str2 = GetTileSpriteName(tile.Type);
        if (tile.mIsCursed)
        {
            str2 = str2 + "_cursed";
        }

        return str2;
    }

    /// <summary>
    /// Normal tiles draw on the "img" child. Fossils draw the fossil sprite on "img" and, on the
    /// "efx/core" child, the sprite of the type six below, the same type FossilToTile turns a
    /// fossil into, using the cursed variant by name when cursed. Afterwards mTileSprite refers to
    /// the core renderer. Other types are not touched.
    /// </summary>
    protected virtual void SetTileSprite()
    {
        string str;
        if ((this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6))
        {
            this.mTileSprite = base.transform.FindChild("img").GetComponent<SpriteRenderer>();
            this.mTileSprite.sprite = NewMatch3Stage.Self.GetTileSprite(this);
        }
        else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mTileSprite = base.transform.FindChild("img").GetComponent<SpriteRenderer>();
            this.mTileSprite.sprite = NewMatch3Stage.Self.GetTileSprite(this);
            this.mTileSprite = base.transform.FindChild("efx/core").GetComponent<SpriteRenderer>();
            str = NewMatch3Stage.Self.GetTileSprite((eTileType) ((int) this.Type - 6)).name;
            if (this.mIsCursed)
            {
                str = str + "_cursed";
                this.mTileSprite.sprite = NewMatch3Stage.Self.GetTileSprite(str);
            }
            else
            {
                this.mTileSprite.sprite = NewMatch3Stage.Self.GetTileSprite((eTileType) ((int) this.Type - 6));
            }
        }
        return;
    }

    /// <summary>
    /// Copies state from another tile. The count is set to the source's bonus; only add-ons whose
    /// attribute also appears on the source are kept and take its state, the rest are released, and
    /// add-ons found only on the source are not created. Powder and parcel sources also pass their
    /// hit count, and Idle shows the matching animation.
    /// </summary>
    public virtual void Copy(NewTile src)
    {
        this.SetCount(src.BuffCount, false);
        // Runs backward so RemoveAt does not shift entries still to be visited.
        for (int i = this.mTileAddOns.Count - 1; i >= 0; --i)
        {
            bool found = false;
            for (int j = 0; j < src.mTileAddOns.Count; ++j)
            {
                if (this.mTileAddOns[i].mAttr == src.mTileAddOns[j].mAttr)
                {
                    found = true;
                    this.mTileAddOns[i].Copy(src.mTileAddOns[j]);
                    break;
                }
            }
            if (!found)
            {
                this.mTileAddOns[i].Release();
                this.mTileAddOns.RemoveAt(i);
            }
        }
        switch (src.Type)
        {
            case eTileType.kMagicalPowder:
            case eTileType.kSieg:
                this.mHitCount = src.mHitCount;
                this.Idle();
                break;
        }
        return;
    }

    /// <summary>
    /// NewTileAddOn.Create may return null, and then nothing changes; a created add-on first clears
    /// the bonus, keeping count and add-ons exclusive.
    /// </summary>
    public void AddAttr(eTileAttr attr)
    {
        NewTileAddOn on;
        on = NewTileAddOn.Create(this, attr);
        if (on != null)
        {
            this.ClearCount();
            this.mTileAddOns.Add(on);
        }
        return;
    }

    /// <summary>
    /// Removes only the first add-on with the given attribute; nothing happens if none matches.
    /// </summary>
    public void RemoveAttr(eTileAttr attr)
    {
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            if (this.mTileAddOns[i].mAttr == attr)
            {
                this.mTileAddOns.RemoveAt(i);
                break;
            }
        }
        return;
    }

    public bool IsAttr(eTileAttr attr)
    {
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            if (this.mTileAddOns[i].mAttr == attr)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays the shadow-spell effect and keeps it on the tile's position for 4 seconds so it
    /// follows a moving tile, then redraws the sprite from the current cursed flag and plays the
    /// normal appear or stone bump animation.
    /// </summary>
    private IEnumerator ChangeCursedSpriteImpl()
    {
        GameObject obj2;
        NewAnimator animator;
        float t;
        obj2 = Spawner.Spawn("Puzzle_Mob/prefab/efx_shadowspell", Match3Hierarchy.Self.EfxRoot);
        obj2.transform.position = base.transform.position;
        obj2.transform.localScale = Vector3.one;
        animator = NewAnimator.Get(obj2);
        animator.Play("efx_shadowspell", false);
        animator.SetEndCallback(new Action(() => { }));
        t = 0f;
        while (t < 4f)
        {
            t += Time.deltaTime;
            obj2.transform.position = base.transform.position;
            yield return null;
        }
        this.SetTileSprite();
        if ((this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6))
        {
            this.mAnimator.Play("tile_normal_appear", false);
        }
        else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mAnimator.Play("tile_stone_bump", false);
        }
        this.mAnimator.SetEndCallback(null);
        yield break;
    }

    /// <summary>
    /// Starts the reveal only for cursed tiles; calls on other tiles do nothing.
    /// </summary>
    public void ChangeCursedSprite()
    {
        if (this.mIsCursed)
        {
            base.StartCoroutine(this.ChangeCursedSpriteImpl());
        }
        return;
    }

    /// <summary>
    /// Binds the data and builds the look. In the MAKE and MISSION stage states a cursed tile is
    /// drawn with its uncursed sprite by clearing the flag for SetTileSprite only; it is restored
    /// right after, so game logic still sees the curse and ChangeCursedSprite can redraw it later.
    /// Normal tiles get a rope add-on from IsBand and a bomb add-on when the countdown is positive
    /// and the tile is not cursed. Sort orders are captured for the types SwapNormal restores, and
    /// Idle runs last.
    /// </summary>
    public void SetData(InfoTile data)
    {
        this.mData = data;
        // InfoTile.GetType returns an eTileType here, so it is the data's own method, not
        // object.GetType.
        this.Type = this.mData.GetType();
        this.mIsCursed = NewMatch3Stage.Self.IsCurseTiles(this.mData.GetType());
        this.mIsCursedClear = false;
        if (this.mIsCursed && (NewMatch3Stage.Self.Match3State == NewMatch3Global.MATCH3_STATE.MAKE || NewMatch3Stage.Self.Match3State == NewMatch3Global.MATCH3_STATE.MISSION))
        {
            this.mIsCursed = false;
            this.SetTileSprite();
            this.mIsCursed = true;
        }
        else
        {
            this.SetTileSprite();
        }
        if ((this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6))
        {
            if (this.mData.IsBand)
            {
                this.AddAttr(eTileAttr.kRope);
            }
            if (this.mData.BombCountdownCount > 0 && !this.mIsCursed)
            {
                this.AddAttr(eTileAttr.kBomb);
            }
        }
        if (((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
            || this.Type == eTileType.kRescue
            || this.mData.GetType() == eTileType.kMagicalPowder
            || this.mData.GetType() == eTileType.kFallenLeaves
            || this.mData.GetType() == eTileType.kSieg)
        {
            // Inactive children are included so renderers hidden now are still restored by
            // SwapNormal.
            this.mSprites = base.GetComponentsInChildren<SpriteRenderer>(true);
            this.mSpriteOrders = new int[this.mSprites.Length];
            for (int i = 0; i < this.mSprites.Length; ++i)
            {
                this.mSpriteOrders[i] = this.mSprites[i].sortingOrder;
            }
        }
        this.Idle();
        return;
    }

    /// <summary>
    /// Links without clearing the back-link of any previous slot, unlike the LinkedSlot setter, and
    /// places the tile exactly on the slot with the given grid point.
    /// </summary>
    public void SetPosition(int x, int y, NewSlot linkedSlot)
    {
        this.mLinkedSlot = linkedSlot;
        this.mLinkedSlot.LinkedTile = this;
        this.mPoint = new Vector2((float) x, (float) y);
        this.mTransform.localPosition = linkedSlot.transform.localPosition;
        return;
    }

    /// <summary>
    /// Same link without moving the transform; the caller positions the tile.
    /// </summary>
    public void SetPosition(Vector2 pos, NewSlot linkedSlot)
    {
        this.mLinkedSlot = linkedSlot;
        this.mLinkedSlot.LinkedTile = this;
        this.mPoint = pos;
        return;
    }

    public void SetPosition(Vector3 pos)
    {
        this.mTransform.localPosition = pos;
        return;
    }

    /// <summary>
    /// Snaps onto the linked slot with local z forced to -0.5; does nothing when unlinked.
    /// </summary>
    public void SetSlotPosition()
    {
        Vector3 vector;
        if (this.mLinkedSlot != null)
        {
            vector = this.mLinkedSlot.transform.localPosition;
            vector.z = -0.5f;
            this.mTransform.localPosition = vector;
        }
        return;
    }

    /// <summary>
    /// Replaces a fossil with a tile of the type six below it in the same slot, if the slot is
    /// enabled. The slot is read before unlinking because the setter drops the reference. The
    /// fossil is destroyed either way.
    /// </summary>
    public void FossilToTile()
    {
        NewSlot slot;
        NewTile tile;
        slot = this.LinkedSlot;
        this.LinkedSlot = null;
        if (slot.IsEnable)
        {
            tile = NewMatch3Stage.Self.CreateTile(new InfoTile((eTileType) ((int) this.Type - 6)));
            tile.LinkedSlot = slot;
            tile.transform.localPosition = slot.transform.localPosition;
        }
        NewMatch3Stage.Self.DestroyTile(this);
        return;
    }

    /// <summary>
    /// The same test SetData uses when capturing sort orders, so SwapNormal and SwapDown touch
    /// mSprites only for tiles where it was filled. Fossil and rescue are checked on Type, the
    /// other three on the data's type.
    /// </summary>
    private bool UsesSpriteOrders(eTileType dataType)
    {
        return ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
            || this.Type == eTileType.kRescue
            || dataType == eTileType.kMagicalPowder
            || dataType == eTileType.kFallenLeaves
            || dataType == eTileType.kSieg;
    }

    /// <summary>
    /// Restores normal layering: captured orders for the special types, otherwise order 2 for the
    /// tile sprite, 8 for the count label and each add-on's own restore.
    /// </summary>
    public virtual void SwapNormal()
    {
        if (this.UsesSpriteOrders(this.mData.GetType()))
        {
            for (int i = 0; i < this.mSprites.Length; ++i)
            {
                this.mSprites[i].sortingOrder = this.mSpriteOrders[i];
            }
        }
        else
        {
            if (this.mAddOnCountLabel != null)
            {
                this.mAddOnCountLabel.sortingOrder = 8;
            }
            this.mTileSprite.sortingOrder = 2;
            for (int i = 0; i < this.mTileAddOns.Count; ++i)
            {
                this.mTileAddOns[i].SwapNormal();
            }
        }
        return;
    }

    /// <summary>
    /// Pushes the tile down: every captured renderer to order 1, otherwise tile sprite 0 and count
    /// label 1, with each add-on lowering itself.
    /// </summary>
    public virtual void SwapDown()
    {
        if (this.UsesSpriteOrders(this.mData.GetType()))
        {
            for (int i = 0; i < this.mSprites.Length; ++i)
            {
                this.mSprites[i].sortingOrder = 1;
            }
        }
        else
        {
            if (this.mAddOnCountLabel != null)
            {
                this.mAddOnCountLabel.sortingOrder = 1;
            }
            this.mTileSprite.sortingOrder = 0;
            for (int i = 0; i < this.mTileAddOns.Count; ++i)
            {
                this.mTileAddOns[i].SwapDown();
            }
        }
        return;
    }

    /// <summary>
    /// Adds to the current bonus; destroyed or cursed tiles are ignored. Example: Scratch on a tile
    /// at 1 calls SetCount(2) and shows a 2 badge; at 9 the sum 10 is clamped back to 9.
    /// </summary>
    public void AddCount(int count, bool bySkill = false)
    {
        if (this.IsDestroy)
        {
            return;
        }
        if (this.IsCursed)
        {
            return;
        }
        this.SetCount((int) (count + this.mBuffCount), bySkill);
        return;
    }

    /// <summary>
    /// Stores and shows the bonus. Only normal tiles whose color has a hero in use take a count, an
    /// attached add-on clears the count instead, and a slot flagged IsObject blocks any change.
    /// Values under 2 are stored but remove the badge at once; values over 9 become 9. The badge is
    /// spawned once and reused while it exists.
    /// </summary>
    public void SetCount(int count, bool bySkill = false)
    {
        if ((this.Type < eTileType.kNormal_1) || (this.Type > eTileType.kNormal_6))
        {
            return;
        }
        if (!NewHeroes.Self.IsUseHero(this.Type))
        {
            return;
        }
        if (this.mTileAddOns.Count > 0)
        {
            this.ClearCount();
            return;
        }
        if (this.mLinkedSlot != null && this.mLinkedSlot.IsObject)
        {
            return;
        }
        this.mBuffCount = count;
        if (this.mBuffCount < 2)
        {
            this.ClearCountForced();
            return;
        }
        if (this.mBuffCount > 9)
        {
            this.mBuffCount = 9;
        }
        if (this.mAddOnCount == null)
        {
            this.mAddOnCount = Spawner.Spawn("Puzzle_Mob/prefab/tile_addon_count", base.gameObject);
            this.mAddOnCountLabel = this.mAddOnCount.transform.FindChild("count").GetComponent<SpriteRenderer>();
            this.mAddOnCountPlus = this.mAddOnCount.transform.FindChild("plus").GetComponent<SpriteRenderer>();
            this.mAddOnCountAnimator = NewAnimator.Get(this.mAddOnCount);
            this.mAddOnCountAnimator.SetEndCallback(null);
            this.mAddOnCountLabel.enabled = false;
        }
        SoundManager.Inst.Play(eSndEfm.kPlusTileBonus);
        this.mAnimator.Play("tile_normal_countup", false);
        // For a skill, the number sprite is set through Invoke after 0.5 s while the skill count
        // animation plays; otherwise it is set at once before the count-up animation.
        if (bySkill)
        {
            this.mAddOnCountAnimator.Play("tile_count_byskill", false);
            this.mAddOnCountPlus.sprite = BuffCountSprites[(int) this.Type - 1][10];
            base.Invoke("ChangeCount", 0.5f);
        }
        else
        {
            this.mAddOnCountPlus.sprite = BuffCountSprites[(int) this.Type - 1][10];
            this.ChangeCount();
            this.mAddOnCountAnimator.Play("tile_count_countup", false);
        }
        return;
    }

    /// <summary>
    /// Called directly or by name through Invoke; returns if the badge was cleared during the
    /// delay. The number sprite comes from row (int)Type - 1 and column mBuffCount.
    /// </summary>
    private void ChangeCount()
    {
        if (this.mAddOnCountLabel == null)
        {
            return;
        }
        this.mAddOnCountLabel.enabled = true;
        this.mAddOnCountLabel.sprite = BuffCountSprites[(int) this.Type - 1][(int) this.mBuffCount];
        this.mAddOnCountLabel.sortingOrder = 8;
        return;
    }

    /// <summary>
    /// Despawns the badge at once with no animation and drops its references; does nothing when no
    /// badge exists.
    /// </summary>
    public void ClearCountForced()
    {
        if (this.mAddOnCount != null)
        {
            this.mAddOnCountAnimator.SetEndCallback(null);
            Spawner.Despawn(this.mAddOnCount);
            this.mAddOnCount = null;
            this.mAddOnCountAnimator = null;
            this.mAddOnCountLabel = null;
        }
        return;
    }

    /// <summary>
    /// Resets the bonus to 1. If it already was 1, any badge is removed at once. Otherwise the tile
    /// (unless in DESTROY state) and the badge play count-disappear animations and the badge
    /// despawns in its end callback; it is captured in a local because the fields are nulled right
    /// away, letting SetCount spawn a fresh badge meanwhile.
    /// </summary>
    public void ClearCount()
    {
        if (this.mBuffCount == 1)
        {
            this.ClearCountForced();
            return;
        }
        this.mBuffCount = 1;
        if (this.mAddOnCount == null)
        {
            return;
        }
        if (this.State != NewMatch3Global.TILE_STATE.DESTROY)
        {
            this.mAnimator.Play("tile_normal_countdis", false);
        }
        GameObject addOnCount = this.mAddOnCount;
        this.mAddOnCountAnimator.Play("tile_count_countdis", false);
        this.mAddOnCountAnimator.SetEndCallback(new Action(() => Spawner.Despawn(addOnCount)));
        this.mAddOnCount = null;
        this.mAddOnCountAnimator = null;
        this.mAddOnCountLabel = null;
        return;
    }

    /// <summary>
    /// A light hit: leaves pop, powder and parcel take a hit, and any other tile lets each add-on
    /// react and then gains one bonus count through AddCount.
    /// </summary>
    public virtual void Scratch()
    {
        this.mIsHiting = true;
        if (this.Type == eTileType.kFallenLeaves)
        {
            this.PopFallenLeaves();
        }
        else if (this.Type == eTileType.kMagicalPowder)
        {
            this.HitMagicalPowder();
        }
        else if (this.Type == eTileType.kSieg)
        {
            this.HitSieg();
        }
        else
        {
            if (this.mTileAddOns.Count > 0)
            {
                for (int i = 0; i < this.mTileAddOns.Count; ++i)
                {
                    this.mTileAddOns[i].Scratch(this);
                }
            }
            this.AddCount(1, false);
        }
        return;
    }

    /// <summary>
    /// Resolves a full hit by type. Rescue tiles ignore it; powder and parcel only advance their
    /// hit count. Each add-on may absorb the hit by returning false, leaving the tile in place.
    /// Otherwise the tile is unlinked and either leaves pop or the tile is scored (unless cursed)
    /// and removed along one of the branches below; the bonus is cleared at the end.
    /// </summary>
    public virtual void Hit()
    {
        if (this.Type == eTileType.kRescue)
        {
            return;
        }
        this.mIsHiting = true;
        if (this.Type == eTileType.kMagicalPowder)
        {
            this.HitMagicalPowder();
            return;
        }
        if (this.Type == eTileType.kSieg)
        {
            this.HitSieg();
            return;
        }
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            if (!this.mTileAddOns[i].Hit(this))
            {
                return;
            }
        }
        this.LinkedSlot = null;
        if (this.Type == eTileType.kFallenLeaves)
        {
            this.PopFallenLeaves();
            return;
        }
        if (!this.mIsCursed)
        {
            NewScoreManager.CollectTile(this.mData.GetType(), 1, this.mBuffCount, this.IsAttr(eTileAttr.kBomb));
        }
        // Copied before ClearCount resets mBuffCount, because the callbacks that read it run
        // later, when the flying point arrives.
        int buffCount = this.mBuffCount;
        if (this.mIsCursed && (this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6))
        {
            if (!this.mIsCursedClear)
            {
                // A cursed, uncleared normal tile feeds the goal instead of a hero: HP grows by
                // five per bonus, so a bonus of 3 gives 15.
                NewSkillPoint.Create(this.Type, this.mTransform.position, NewGoalScore.Self.GoalRealPosition, new Action(() => NewGoalScore.Self.AddHP(buffCount * 5)), true);
                if (NewMatch3Stage.Self.IsMagicBomb)
                {
                    NewMatch3Stage.Self.CreateSpecialpop(base.transform.localPosition);
                }
                this.State = NewMatch3Global.TILE_STATE.NONE;
                NewMatch3Stage.Self.DestroyTile(this);
            }
            else
            {
                NewMatch3Stage.Self.CreateSpecialpop(base.transform.localPosition);
                NewMatch3Stage.Self.DestroyTile(this);
            }
        }
        else
        {
            if (NewMatch3Stage.Self.IsMagicBomb)
            {
                NewMatch3Stage.Self.CreateSpecialpop(base.transform.localPosition);
            }
            NewHero hero = NewHeroes.Self.GetHero(this.Type);
            // Hero path: only uncursed normal tiles whose color has a hero, and not while the
            // rainbow magic is shown. Battle, boss-battle and tree goals also play the hero's
            // attack animation.
            if (!this.mIsCursed && hero != null && (this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6) && !NewMatch3Stage.Self.IsShowRainbowMagic)
            {
                eStageGoalType type = NewMatch3Stage.Self.GoalType;
                if (type == eStageGoalType.kBattle || type == eStageGoalType.kBossBattle || type == eStageGoalType.kTree)
                {
                    hero.AttackAni();
                }
                NewMatch3Global.SetSkillIndex(hero, buffCount);
                // Skill points equal to the bonus are added when the flying point reaches the
                // hero's gauge.
                NewSkillPoint.Create(this.Type, this.mTransform.position, hero.SkillGauge.Position, new Action(() => hero.AddSkillPoint(buffCount, false, true)), false);
                NewMatch3Stage.Self.CreatePop(base.transform.localPosition);
                this.State = NewMatch3Global.TILE_STATE.NONE;
                NewMatch3Stage.Self.DestroyTile(this);
            }
            else
            {
                // Fallback: normal tiles pop with the default effect and are destroyed now;
                // fossils stay in DESTROY state, raise the IsHiting flag and slide to the union
                // position before Union destroys them.
                this.State = NewMatch3Global.TILE_STATE.DESTROY;
                this.Pop();
                if ((this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6))
                {
                    NewMatch3Stage.Self.CreateDefaultpop(base.transform.localPosition);
                    this.mAnimator.SetEndCallback(null);
                    this.State = NewMatch3Global.TILE_STATE.NONE;
                    NewMatch3Stage.Self.DestroyTile(this);
                }
                else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
                {
                    this.mIsRealHiting = true;
                    base.StartCoroutine(this.Union());
                }
            }
        }
        this.ClearCount();
        return;
    }

    /// <summary>
    /// Removes a cursed fossil by skill: unlinks, plays the sound and special pop, and destroys it
    /// with no score or hero point.
    /// </summary>
    public void SkillCursedFossil()
    {
        this.LinkedSlot = null;
        SoundManager.Inst.Play(eSndEfm.kMatchingTile_5);
        NewMatch3Stage.Self.CreateSpecialpop(base.transform.localPosition);
        NewMatch3Stage.Self.DestroyTile(this);
        return;
    }

    /// <summary>
    /// After 0.25 s slides the fossil from where it stands to the union position; t grows at five
    /// times deltaTime, so the slide lasts 0.2 s, shaped by Mathfx.Lerp. The tile is destroyed when
    /// the slide ends.
    /// </summary>
    private IEnumerator Union()
    {
        float t;
        Vector3 from;
        Vector3 to;
        float f;
        yield return new WaitForSeconds(0.25f);
        from = base.transform.localPosition;
        to = this.mUnionPosition;
        t = 0f;
        while (true)
        {
            t += Time.deltaTime*5f;
            f = Mathfx.Lerp(0f, 1f, t);
            base.transform.localPosition = Vector3.Lerp(from, to, f);
            if (t >= 1f)
            {
                break;
            }
            yield return null;
        }
        this.State = NewMatch3Global.TILE_STATE.NONE;
        NewMatch3Stage.Self.DestroyTile(this);
        yield break;
    }

    /// <summary>
    /// Each hit raises the count; Idle shows plus at 1 and boom-wait from 2, and DropEnd explodes
    /// the powder from 2.
    /// </summary>
    private void HitMagicalPowder()
    {
        ++this.mHitCount;
        this.Idle();
        return;
    }

    /// <summary>
    /// Lifts the curse together with its cleared mark and redraws the sprite.
    /// </summary>
    public void ToNormal()
    {
        this.mIsCursed = false;
        this.mIsCursedClear = false;
        this.SetTileSprite();
        return;
    }

    /// <summary>
    /// The third hit pops the parcel, and the count is then set to 4 so the greater-than-3 guard in
    /// PopSieg stops a second pop. Earlier hits show idle3, idle2, idle1 for counts 0, 1, 2.
    /// </summary>
    private void HitSieg()
    {
        ++this.mHitCount;
        if (this.mHitCount >= 3)
        {
            this.PopSieg();
            this.mHitCount = 4;
        }
        else
        {
            this.Idle();
        }
        return;
    }

    /// <summary>
    /// Start-of-turn reset of matching index, used-turn and destroy flags, then each add-on's own
    /// turn start.
    /// </summary>
    public virtual void TurnStart()
    {
        this.mMatchingIndex = 0;
        this.mUsedTurn = false;
        this.IsDestroy = false;
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            this.mTileAddOns[i].TurnStart(this);
        }
        return;
    }

    /// <summary>
    /// Powder with two or more hits explodes when its drop ends.
    /// </summary>
    public virtual void DropEnd()
    {
        if (this.Type == eTileType.kMagicalPowder && this.mHitCount >= 2)
        {
            this.PopMagicalPowder(false);
        }
        return;
    }

    /// <summary>
    /// End-of-turn upkeep. Powder neither hit nor spawned this turn loses one count and, at -2,
    /// disappears without exploding: 0 goes to -1 after one quiet turn and pops after the second.
    /// Other tiles pass the turn end to their add-ons. Per-turn flags are cleared last so they
    /// still count for this turn's checks.
    /// </summary>
    public virtual void TurnEnd()
    {
        this.mUsedTurn = true;
        if (this.Type == eTileType.kMagicalPowder)
        {
            if (!this.mIsHiting && !this.mIsSpawned)
            {
                --this.mHitCount;
                if (this.mHitCount <= -2)
                {
                    this.PopMagicalPowder(false);
                }
                else
                {
                    this.Idle();
                }
            }
        }
        else
        {
            for (int i = 0; i < this.mTileAddOns.Count; ++i)
            {
                this.mTileAddOns[i].TurnEnd(this);
            }
        }
        this.mIsHiting = false;
        this.mIsRealHiting = false;
        this.mIsSpawned = false;
        this.IsDestroy = false;
        return;
    }

    /// <summary>
    /// Changes the color in the data, the view and the slot. An existing bonus is kept and its
    /// badge redrawn if the new color has a hero in use, otherwise cleared.
    /// </summary>
    public void ChangeType(eTileType tile_type)
    {
        this.mData.SetType(tile_type);
        this.Type = tile_type;
        if (this.mLinkedSlot != null)
        {
            this.mLinkedSlot.TileType = this.Type;
        }
        this.SetTileSprite();
        if (this.mBuffCount > 1)
        {
            if (!NewHeroes.Self.IsUseHero(this.Type))
            {
                this.ClearCount();
            }
            else
            {
                this.SetCount(this.mBuffCount, false);
            }
        }
        return;
    }

    /// <summary>
    /// Releases and removes every add-on.
    /// </summary>
    public void ClearAddOns()
    {
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            this.mTileAddOns[i].Release();
        }
        this.mTileAddOns.Clear();
        return;
    }

    /// <summary>
    /// Passes the change to every bomb add-on; tiles without one are unaffected.
    /// </summary>
    public void AddBombCount(int count)
    {
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            if (this.mTileAddOns[i].mAttr == eTileAttr.kBomb)
            {
                ((Bomb) this.mTileAddOns[i]).AddBombCount(count);
            }
        }
        return;
    }

    public bool IsBomb()
    {
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            if (this.mTileAddOns[i].mAttr == eTileAttr.kBomb)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Detonates each bomb add-on on this tile.
    /// </summary>
    public void ExplodeBomb()
    {
        for (int i = 0; i < this.mTileAddOns.Count; ++i)
        {
            if (this.mTileAddOns[i].mAttr == eTileAttr.kBomb)
            {
                ((Bomb) this.mTileAddOns[i]).ExplodeBomb();
            }
        }
        return;
    }

    /// <summary>
    /// Only normal and fossil tiles have a selection animation.
    /// </summary>
    public void Select()
    {
        if ((this.Type >= eTileType.kNormal_1) && (this.Type <= eTileType.kNormal_6))
        {
            this.mAnimator.Play("tile_normal_select", false);
        }
        else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mAnimator.Play("tile_stone_select", false);
        }
        return;
    }

    /// <summary>
    /// Rescue tiles show no hint; every type other than fossils uses the normal hint animation.
    /// </summary>
    public void Hint()
    {
        if (this.Type == eTileType.kRescue)
        {
            return;
        }
        if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mAnimator.Play("tile_stone_hint", false);
        }
        else
        {
            this.mAnimator.Play("tile_normal_hint", false);
        }
        return;
    }

    /// <summary>
    /// Picks the resting animation from the type and, for powder and parcel, the hit count: powder
    /// shows minus below 0, normal at 0, plus at 1 and boom-wait from 2; parcel shows idle3, idle2
    /// and idle1 for 0, 1 and 2 hits. The end callback is cleared so a pending Bump or Idle chain
    /// does not fire.
    /// </summary>
    public virtual void Idle()
    {
        if (this.Type == eTileType.kRescue)
        {
            if (this.mData.RescueAnimalType == eRescueAnimalType.kType_1)
            {
                this.mAnimator.Play("tile_squirrel_idle", false);
            }
            else
            {
                this.mAnimator.Play("tile_rabbit_idle", false);
            }
        }
        else if (this.Type == eTileType.kFallenLeaves)
        {
            this.mAnimator.Play("tile_leaves_idle", false);
        }
        else if (this.Type == eTileType.kMagicalPowder)
        {
            if (this.mHitCount < 0)
            {
                this.mAnimator.Play("tile_magicbomb_minus_idle", false);
            }
            else if (this.mHitCount > 1)
            {
                this.mAnimator.Play("tile_magicbomb_boomwait", false);
            }
            else if (this.mHitCount > 0)
            {
                this.mAnimator.Play("tile_magicbomb_plus_idle", false);
            }
            else if (this.mHitCount == 0)
            {
                this.mAnimator.Play("tile_magicbomb_norm_idle", false);
            }
        }
        else if (this.Type == eTileType.kSieg)
        {
            if (this.mHitCount == 0)
            {
                this.mAnimator.Play("tile_parcel_idle3", false);
            }
            else if (this.mHitCount == 1)
            {
                this.mAnimator.Play("tile_parcel_idle2", false);
            }
            else if (this.mHitCount == 2)
            {
                this.mAnimator.Play("tile_parcel_idle1", false);
            }
        }
        else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mAnimator.Play("tile_stone_idle", false);
        }
        else
        {
            this.mAnimator.Play("tile_normal_idle", false);
        }
        this.mAnimator.SetEndCallback(null);
        return;
    }

    /// <summary>
    /// Starts the falling animation for the type. The parcel chains a Bump when its drop animation
    /// ends, besides the one OnMoveEnd schedules.
    /// </summary>
    public virtual void Drop()
    {
        if (this.Type == eTileType.kRescue)
        {
            if (this.mData.RescueAnimalType == eRescueAnimalType.kType_1)
            {
                this.mAnimator.Play("tile_squirrel_drop", false);
            }
            else
            {
                this.mAnimator.Play("tile_rabbit_drop", false);
            }
        }
        else if (this.Type == eTileType.kFallenLeaves)
        {
            this.mAnimator.Play("tile_leaves_drop", false);
        }
        else if (this.Type == eTileType.kMagicalPowder)
        {
            this.mAnimator.Play("tile_magicbomb_drop", false);
        }
        else if (this.Type == eTileType.kSieg)
        {
            this.mAnimator.Play("tile_parcel_drop", false);
            this.mAnimator.SetEndCallback(new Action(() => this.Bump()));
        }
        else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mAnimator.Play("tile_stone_drop", false);
        }
        else
        {
            this.mAnimator.Play("tile_normal_drop", false);
        }
        return;
    }

    /// <summary>
    /// Plays the landing sound at the tile's grid point and the landing animation; powder and
    /// parcel go back to Idle when it ends so their hit state shows again.
    /// </summary>
    public virtual void Bump()
    {
        SoundManager.Inst.PlayDropTile(this.mPoint);
        if (this.Type == eTileType.kRescue)
        {
            if (this.mData.RescueAnimalType == eRescueAnimalType.kType_1)
            {
                this.mAnimator.Play("tile_squirrel_bump", false);
            }
            else
            {
                this.mAnimator.Play("tile_rabbit_bump", false);
            }
        }
        else if (this.Type == eTileType.kFallenLeaves)
        {
            this.mAnimator.Play("tile_leaves_bump", false);
        }
        else if (this.Type == eTileType.kMagicalPowder)
        {
            SoundManager.Inst.Play(eSndEfm.kCreateAmp5);
            this.mAnimator.Play("tile_magicbomb_bump", false);
            this.mAnimator.SetEndCallback(new Action(() => this.Idle()));
        }
        else if (this.Type == eTileType.kSieg)
        {
            this.mAnimator.Play("tile_parcel_bump", false);
            this.mAnimator.SetEndCallback(new Action(() => this.Idle()));
        }
        else if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            this.mAnimator.Play("tile_stone_bump", false);
        }
        else
        {
            this.mAnimator.Play("tile_normal_bump", false);
        }
        return;
    }

    /// <summary>
    /// Tint for the fossil pop effect, one per fossil color; cursed fossils share a single tint and
    /// other types get white.
    /// </summary>
    private Color GetFossilColor(eTileType type)
    {
        if (this.mIsCursed)
        {
            return new Color(0.627451f, 0.5882353f, 0.5882353f);
        }
        switch (type)
        {
            case eTileType.kFossil_1:
                return new Color(1f, 0.3137255f, 0.39215687f);
            case eTileType.kFossil_2:
                return new Color(1f, 0.43137255f, 0f);
            case eTileType.kFossil_3:
                return new Color(1f, 0.8627451f, 0f);
            case eTileType.kFossil_4:
                return new Color(0.43137255f, 1f, 0f);
            case eTileType.kFossil_5:
                return new Color(0f, 0.50980395f, 1f);
            case eTileType.kFossil_6:
                return new Color(0.6666667f, 0.3529412f, 1f);
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// Scales the tile, its badge and its add-ons together; t grows at four times deltaTime, so the
    /// change takes 0.25 s, eased in quadratically.
    /// </summary>
    private IEnumerator ShuffleImpl(Vector3 from, Vector3 to)
    {
        float t;
        Vector3 s;
        int i;
        t = 0f;
        while (true)
        {
            t += Time.deltaTime*4f;
            s = Vector3.Lerp(from, to, Mathfx.EaseInQuad(0f, 1f, t, 1f));
            base.transform.localScale = s;
            if (this.mAddOnCount != null)
            {
                this.mAddOnCount.transform.localScale = s;
            }
            for (i = 0; i < this.mTileAddOns.Count; ++i)
            {
                this.mTileAddOns[i].transform.localScale = s;
            }
            if (t >= 1f)
            {
                break;
            }
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Grows from zero to full size.
    /// </summary>
    public void ShuffleIn()
    {
        base.StartCoroutine(this.ShuffleImpl(Vector3.zero, Vector3.one));
        return;
    }

    /// <summary>
    /// Shrinks to zero; the tile stays where it is and stays linked.
    /// </summary>
    public void ShuffleOut()
    {
        base.StartCoroutine(this.ShuffleImpl(Vector3.one, Vector3.zero));
        return;
    }

    /// <summary>
    /// Only fossils get an effect here: it spawns under the tiles root, is tinted per color and
    /// despawns when its animation ends. Other types return with no effect.
    /// </summary>
    public void Pop()
    {
        if (this.Type == eTileType.kRescue)
        {
            return;
        }
        if (this.Type == eTileType.kFallenLeaves)
        {
            return;
        }
        if (this.Type == eTileType.kMagicalPowder || this.Type == eTileType.kSieg)
        {
            return;
        }
        if ((this.Type >= eTileType.kFossil_1) && (this.Type <= eTileType.kFossil_6))
        {
            GameObject obj2;
            SpriteRenderer[] rendererArray;
            NewAnimator animator;
            obj2 = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_stone", Match3Hierarchy.Self.PuzzleTilesRoot);
            rendererArray = obj2.GetComponentsInChildren<SpriteRenderer>();
            obj2.transform.position = base.transform.position;
            for (int i = 0; i < rendererArray.Length; ++i)
            {
                rendererArray[i].color = this.GetFossilColor(this.Type);
            }
            animator = NewAnimator.Get(obj2);
            animator.Play("efx_pop_stone", false);
            animator.SetEndCallback(new Action(() => Spawner.Despawn(obj2)));
            this.mAnimator.Play("tile_stone_pop", false);
        }
        return;
    }

    /// <summary>
    /// Unlinks the leaves at once so the slot is free, marks DESTROY and destroys the tile when its
    /// pop animation ends.
    /// </summary>
    public void PopFallenLeaves()
    {
        GameObject obj2;
        NewAnimator animator;
        this.LinkedSlot = null;
        this.State = NewMatch3Global.TILE_STATE.DESTROY;
        obj2 = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_leaves", Match3Hierarchy.Self.EfxRoot);
        obj2.transform.localPosition = base.transform.localPosition;
        animator = NewAnimator.Get(obj2);
        animator.Play("efx_pop_leaves", false);
        animator.SetEndCallback(new Action(() => Spawner.Despawn(obj2)));
        this.mAnimator.Play("tile_leaves_pop", false);
        this.mAnimator.SetEndCallback(new Action(() =>
        {
            this.State = NewMatch3Global.TILE_STATE.NONE;
            NewMatch3Stage.Self.DestroyTile(this);
        }));
        return;
    }

    /// <summary>
    /// Removes powder only once; IsDestroy blocks repeat calls until TurnStart or TurnEnd clears
    /// it. With two or more hits, or when forced, it sets off the stage's magic bomb on its slot
    /// before unlinking and plays the boom. Otherwise it fades out while its slot is held with
    /// IsWait, unlinking only when the animation ends. Either way the hit count returns to 0 before
    /// destruction.
    /// </summary>
    public void PopMagicalPowder(bool force = false)
    {
        NewSlot slot;
        if (this.IsDestroy)
        {
            return;
        }
        this.IsDestroy = true;
        // Kept in a local so the disappear callback can release the slot's wait flag later.
        slot = this.LinkedSlot;
        this.State = NewMatch3Global.TILE_STATE.DESTROY;
        if (this.mHitCount >= 2 || force)
        {
            NewMatch3Stage.Self.MagicBomb(this.LinkedSlot);
            this.LinkedSlot = null;
            GameObject obj2;
            NewAnimator animator;
            obj2 = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_magicbomb", Match3Hierarchy.Self.EfxRoot);
            obj2.transform.localPosition = base.transform.localPosition;
            obj2.transform.localScale = Vector3.one;
            animator = NewAnimator.Get(obj2);
            animator.Play("efx_pop_magicbomb", false);
            animator.SetEndCallback(new Action(() => Spawner.Despawn(obj2)));
            this.mAnimator.Play("tile_magicbomb_boom", false);
            this.mAnimator.SetEndCallback(new Action(() =>
            {
                this.State = NewMatch3Global.TILE_STATE.NONE;
                this.mHitCount = 0;
                NewMatch3Stage.Self.DestroyTile(this);
            }));
        }
        else
        {
            GameObject obj3;
            NewAnimator animator2;
            obj3 = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_magicbomb2", Match3Hierarchy.Self.EfxRoot);
            obj3.transform.localPosition = base.transform.localPosition;
            obj3.transform.localScale = Vector3.one;
            animator2 = NewAnimator.Get(obj3);
            animator2.Play("efx_pop_magicbomb2", false);
            animator2.SetEndCallback(new Action(() => Spawner.Despawn(obj3)));
            slot.IsWait = true;
            this.mAnimator.Play("tile_magicbomb_disappear", false);
            this.mAnimator.SetEndCallback(new Action(() =>
            {
                slot.IsWait = false;
                this.LinkedSlot = null;
                this.State = NewMatch3Global.TILE_STATE.NONE;
                this.mHitCount = 0;
                NewMatch3Stage.Self.DestroyTile(this);
            }));
        }
        return;
    }

    /// <summary>
    /// Skipped while the rainbow magic is shown or once the count is past 3. The slot popup is
    /// shown right away through LinkedSlot, which must still be set here; the unlink waits for the
    /// disappear animation to end.
    /// </summary>
    public void PopSieg()
    {
        if (NewMatch3Stage.Self.IsShowRainbowMagic)
        {
            return;
        }
        if (this.mHitCount > 3)
        {
            return;
        }
        this.State = NewMatch3Global.TILE_STATE.DESTROY;
        this.mAnimator.Play("tile_parcel_disappear", false);
        this.mAnimator.SetEndCallback(new Action(() =>
        {
            this.LinkedSlot = null;
            this.State = NewMatch3Global.TILE_STATE.NONE;
            NewMatch3Stage.Self.DestroyTile(this);
        }));
        this.LinkedSlot.ShowSiegPopup();
        return;
    }
}
