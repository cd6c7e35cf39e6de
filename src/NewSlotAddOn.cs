/*
 * Builds and manages add-ons that sit on a puzzle slot, each picked by its eSlotAttr. GetModelName
 * maps an attribute to a prefab path, CreateFromMapData spawns that prefab under a parent and
 * attaches the matching NewSlotAddOn subclass, and Create does the same after playing a creation
 * sound for the accelerator kinds. Subclasses override the empty per-slot hooks, and Release hands
 * the object back to Spawner.
 */
using UnityEngine;
using Puzzle;
using Puzzle.Model;

public class NewSlotAddOn : MonoBehaviour
{

	/// <summary>
	/// Filled in Awake from the add-on's own GameObject, so subclasses can use it without looking
	/// it up again.
	/// </summary>
	protected NewAnimator mAnimator;
	
	/// <summary>
	/// Cleared to false by Init on every creation.
	/// </summary>
	public bool IsRemove;
    public bool IsFirstHit;

    /// <summary>
    /// Set by CreateFromMapData before Init runs, so subclasses that share one type, such as
    /// CloudBlack for both cloud kinds, can still tell the variants apart.
    /// </summary>
    public eSlotAttr mAttr;

	/// <summary>
	/// Several attributes share one prefab: both clouds, all five rocks, both ice sizes and both
	/// dark movable kinds. Any attribute not listed gives an empty string, which both factories
	/// treat as having no add-on.
	/// </summary>
	private static string GetModelName(eSlotAttr attr)
	{
		switch ( attr )
		{
			case eSlotAttr.kAccelerator_I_4_H : return "Puzzle_Mob/prefab/slot_amp_hori";
			case eSlotAttr.kAccelerator_I_4_V : return "Puzzle_Mob/prefab/slot_amp_vert";
			case eSlotAttr.kAccelerator_I_5 : return "Puzzle_Mob/prefab/slot_amp_octa";
			case eSlotAttr.kAccelerator_L_T : return "Puzzle_Mob/prefab/slot_amp_cross";
			case eSlotAttr.kCloudGray : return "Puzzle_Mob/prefab/slot_cloud";
			case eSlotAttr.kCloudBlack : return "Puzzle_Mob/prefab/slot_cloud";
			case eSlotAttr.kRock1 : return "Puzzle_Mob/prefab/slot_rock";
			case eSlotAttr.kRock2 : return "Puzzle_Mob/prefab/slot_rock";
			case eSlotAttr.kRock3 : return "Puzzle_Mob/prefab/slot_rock";
			case eSlotAttr.kRock4 : return "Puzzle_Mob/prefab/slot_rock";
			case eSlotAttr.kRock5 : return "Puzzle_Mob/prefab/slot_rock";
            case eSlotAttr.kIceSmall: return "Puzzle_Mob/prefab/slot_ice";
            case eSlotAttr.kIceBig: return "Puzzle_Mob/prefab/slot_ice";
            case eSlotAttr.kDarkBreedable: return "Puzzle_Mob/prefab/slot_shadow1";
            case eSlotAttr.kDarkMovable: return "Puzzle_Mob/prefab/slot_shadow2";
            case eSlotAttr.kDarkMovableStunned: return "Puzzle_Mob/prefab/slot_shadow2";
            // 고슴도치
            case eSlotAttr.kArmadillo: return "Puzzle_Mob/prefab/slot_sleepy";
            // 개구쟁이 포탈
            case eSlotAttr.kPortalIn: return "Puzzle_Mob/prefab/slot_portal_in";
            case eSlotAttr.kPortalOut: return "Puzzle_Mob/prefab/slot_portal_out";
            // 엘레베이터
            case eSlotAttr.kElevator: return "Puzzle_Mob/prefab/slot_elevator";
            // 아이템 체인저
            case eSlotAttr.kChange: return "Puzzle_Mob/prefab/slot_colorchanger";
		}
		return string.Empty;
	}

	/// <summary>
	/// Same as CreateFromMapData except for the sound; for example kAccelerator_I_4_V plays
	/// kCreateAmp4, while kRock1 plays nothing and goes straight to spawning.
	/// </summary>
	public static NewSlotAddOn Create( GameObject parent, eSlotAttr attr )
	{
        string name = GetModelName(attr);
        // Returning here means no sound plays for an attribute that has no prefab.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        if (attr == eSlotAttr.kAccelerator_I_4_H || attr == eSlotAttr.kAccelerator_I_4_V)
        {
            SoundManager.Inst.Play( eSndEfm.kCreateAmp4 );
        }
        else if (attr == eSlotAttr.kAccelerator_L_T)
        {
            SoundManager.Inst.Play( eSndEfm.kCreateAmpLT );
        }
        else if (attr == eSlotAttr.kAccelerator_I_5)
        {
            SoundManager.Inst.Play( eSndEfm.kCreateAmp5 );
        }
        return CreateFromMapData(parent, attr);
	}

	/// <summary>
	/// Reuses a T already on the object rather than adding a second one.
	/// </summary>
	public static NewSlotAddOn AddNewSlotAddOn< T >( GameObject go ) where T : NewSlotAddOn
	{
		NewSlotAddOn component = go.GetComponent<T>() as NewSlotAddOn;
		if ( component == null )
		{
			return go.AddComponent<T>() as NewSlotAddOn;
		}
		return component;
	}

	/// <summary>
	/// Creation path used without sounds: spawn, attach, then initialise.
	/// </summary>
	public static NewSlotAddOn CreateFromMapData( GameObject parent, eSlotAttr attr )
	{
		string name = GetModelName(attr);
		if ( string.IsNullOrEmpty(name) )
		{
			return null;
		}
		// The spawned object is parented under parent.
		GameObject gameObject = Spawner.Spawn(name, parent);
		NewSlotAddOn component = null;
		// Types may be shared, e.g. kIceSmall and kIceBig both get IceBig, and kCloudGray gets
		// CloudBlack.
		switch ( attr )
		{
			case eSlotAttr.kAccelerator_I_4_H : component = AddNewSlotAddOn<Accelerator_I_4_H>(gameObject); break;
			case eSlotAttr.kAccelerator_I_4_V : component = AddNewSlotAddOn<Accelerator_I_4_V>(gameObject); break;
			case eSlotAttr.kAccelerator_I_5 : component = AddNewSlotAddOn<Accelerator_I_5>(gameObject); break;
			case eSlotAttr.kAccelerator_L_T : component = AddNewSlotAddOn<Accelerator_L_T>(gameObject); break;
			case eSlotAttr.kCloudGray : component = AddNewSlotAddOn<CloudBlack>(gameObject); break;
			case eSlotAttr.kCloudBlack : component = AddNewSlotAddOn<CloudBlack>(gameObject); break;
			case eSlotAttr.kRock1 : component = AddNewSlotAddOn<Rock>(gameObject); break;
			case eSlotAttr.kRock2 : component = AddNewSlotAddOn<Rock>(gameObject); break;
			case eSlotAttr.kRock3 : component = AddNewSlotAddOn<Rock>(gameObject); break;
			case eSlotAttr.kRock4 : component = AddNewSlotAddOn<Rock>(gameObject); break;
			case eSlotAttr.kRock5 : component = AddNewSlotAddOn<Rock>(gameObject); break;
            case eSlotAttr.kIceSmall: component = AddNewSlotAddOn<IceBig>(gameObject); break;
            case eSlotAttr.kIceBig: component = AddNewSlotAddOn<IceBig>(gameObject); break;
            case eSlotAttr.kDarkBreedable: component = AddNewSlotAddOn<DarkBreedable>(gameObject); break;
            case eSlotAttr.kDarkMovable: component = AddNewSlotAddOn<DarkMovable>(gameObject); break;
            case eSlotAttr.kDarkMovableStunned: component = AddNewSlotAddOn<DarkMovable>(gameObject); break;
            // 고슴도치
            case eSlotAttr.kArmadillo : component = AddNewSlotAddOn<Armadillo>(gameObject); break;
            // 개구쟁이 포탈
            case eSlotAttr.kPortalIn : component = AddNewSlotAddOn<PortalIn>(gameObject); break;
            case eSlotAttr.kPortalOut : component = AddNewSlotAddOn<PortalOut>(gameObject); break;
            // 엘레베이터
            case eSlotAttr.kElevator : component = AddNewSlotAddOn<Elevator>(gameObject); break;
            // 아이템 체인저
            case eSlotAttr.kChange: component = AddNewSlotAddOn<Change>(gameObject); break;
        }
		// Stays null only if the switch has no case for an attribute that GetModelName does map;
		// the spawned object is then returned without a component.
		if ( component != null )
		{
            component.mAttr = attr;
            // Resets the scale to one after spawning under the parent.
            component.transform.localScale = Vector3.one;
			// Called last, so an override of Init sees mAttr and the reset scale.
			component.Init();
		}
		return component;
	}

	protected virtual void Awake()
	{
		mAnimator = NewAnimator.Get(gameObject);
	}

	public virtual void Init()
	{
		IsRemove = false;
        // Every new add-on starts in its first-hit state.
        IsFirstHit = true;
	}

	public virtual void Ready( NewSlot slot )
	{
	}

	public virtual void Scratch( NewSlot slot )
	{
	}

    public virtual void HitArmadillo(NewSlot slot)
    {
    }

    /// <summary>
    /// The base returns true; subclasses can override this to give a different result for a hit.
    /// </summary>
    public virtual bool Hit(NewSlot slot)
	{
		return true;
	}

	public virtual void TurnStart( NewSlot slot )
	{
	}

	public virtual void TurnEnd( NewSlot slot )
	{
	}

	public virtual void DropEnd( NewSlot slot )
	{
	}

    public virtual void TouchTile(NewSlot slot)
    {
    }

    /// <summary>
    /// Gives the object back through Spawner instead of destroying it, matching how
    /// CreateFromMapData obtained it.
    /// </summary>
    public virtual void Release()
	{
		Spawner.Despawn(gameObject);
	}
}
