/*
 * Slot type whose Init instantiates the escape prefab as a child at zero offset and unit scale.
 * Set is virtual, so a subclass can replace that visual.
 */
using UnityEngine;

class RescuePoint : NewSlot
{
    public override void Init()
    {
        base.Init();
        Set();
    }

    public virtual void Set()
    {
        GameObject obj = Resources.Load("Puzzle_Mob/prefab/slot_escape") as GameObject;
        GameObject newObj = MonoBehaviour.Instantiate(obj) as GameObject;
        newObj.transform.parent = this.gameObject.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;
    }
}
