/*
 * Base component for add-ons attached to a tile. Create maps the attribute to a prefab path and
 * spawns that prefab under the parent tile. It then reuses or adds the matching subclass
 * component, stores the attribute, and calls Init. Subclasses override virtual hooks that do
 * nothing by default. The exceptions are Hit, which returns true, and Release, which despawns the
 * GameObject.
 */
using UnityEngine;

public class NewTileAddOn : MonoBehaviour
{
    //---------------------------------------------------------------------
    // Members.
    //---------------------------------------------------------------------
    protected NewAnimator mAnimator;

    private bool mIsRemove = false;
    public MatchThree.eTileAttr mAttr = MatchThree.eTileAttr.kNone;

    //---------------------------------------------------------------------
    // Properties.
    //---------------------------------------------------------------------
    public MatchThree.eTileAttr Attr { get { return mAttr; } }
    /// <summary>
    /// Init resets IsRemove and Copy carries it over from another add-on. Subclasses set it when
    /// the add-on is being taken off.
    /// </summary>
    public bool IsRemove { set { mIsRemove = value; } get { return mIsRemove; } }

    //---------------------------------------------------------------------
    // Create.
    //---------------------------------------------------------------------
    static string GetModelName(MatchThree.eTileAttr attr)
    {
        // An attribute without a prefab maps to an empty string, which makes Create return null
        // before anything is spawned.
        switch(attr)
        {
            case MatchThree.eTileAttr.kBomb:            return "Puzzle_Mob/prefab/tile_addon_bomb";
            case MatchThree.eTileAttr.kRope:            return "Puzzle_Mob/prefab/tile_addon_rope";
            case MatchThree.eTileAttr.kMystery: return "Puzzle_Mob/prefab/tile_addon_colorchanger";
        }
        return string.Empty;
    }

    public static NewTileAddOn AddNewSlotAddOn<T>(GameObject go) where T : NewTileAddOn
    {
        // An existing T on the object is returned as is, so the object never gets a second
        // component of that type.
        NewTileAddOn addon = (NewTileAddOn)go.GetComponent<T>();
        if( addon == null)
        {
            return (NewTileAddOn)go.AddComponent<T>();
        }
        else
        {
            return addon;
        }
    }

    public static NewTileAddOn Create(NewTile parent, MatchThree.eTileAttr attr)
    {
        string name = GetModelName(attr);
        if (string.IsNullOrEmpty(name))
            return null;

        // The add-on object becomes a child of the parent tile's GameObject.
        GameObject go = Spawner.Spawn(name, parent.gameObject );
        NewTileAddOn newObj = null;
        switch (attr)
        {
            case MatchThree.eTileAttr.kBomb:            newObj = NewTileAddOn.AddNewSlotAddOn<Bomb>(go);            break;
            case MatchThree.eTileAttr.kRope:            newObj = NewTileAddOn.AddNewSlotAddOn<Rope>(go);            break;
            case MatchThree.eTileAttr.kMystery: newObj = NewTileAddOn.AddNewSlotAddOn<Mystery>(go); break;
        }

        // mAttr is set before Init, so overrides of Init can already read Attr.
        if (newObj != null)
        {
            newObj.mAttr = attr;
            newObj.Init(parent);
        }
        return newObj;
    }

    //---------------------------------------------------------------------
    // 일반.
    //---------------------------------------------------------------------
    void Awake()
    {
        // Subclasses play their animations through mAnimator, which is fetched from this same
        // GameObject.
        mAnimator = NewAnimator.Get(gameObject);
    }

    public virtual void Copy(NewTileAddOn addOn)
    {
        mIsRemove = addOn.mIsRemove;
    }

    public virtual void Init(NewTile tile)
    {
        mIsRemove = false;
    }

    public virtual void Scratch(NewTile tile) { }
    /// <summary>
    /// Rope overrides Hit to return false for the hit that starts its removal.
    /// </summary>
    public virtual bool Hit(NewTile tile) { return true; }
    public virtual void TurnStart(NewTile tile) { }
    public virtual void TurnEnd(NewTile tile) { }
    public virtual void Release() { Spawner.Despawn(this.gameObject); }

    public virtual void SwapNormal() { }
    public virtual void SwapDown() { }
}
