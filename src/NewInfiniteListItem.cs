using UnityEngine;

/// <summary>
/// Base item of the pooled list view
/// </summary>
public class NewInfiniteListItem : MonoBehaviour {
    public UIPanel Panel;
    public NewInfiniteList ListPopulator;
    /// <summary>
    /// Cached in Awake, so it is null before Awake runs.
    /// </summary>
    public Transform Transform;

    #region Protected properties
    /// <summary>
    /// Item number in pool
    /// </summary>
    protected int mItemNumber;

    /// <summary>
    /// Cache the index to the data list
    /// </summary>
    protected int mItemDataIndex;

    /// <summary>
    /// For the drag n drop
    /// </summary>
    protected BoxCollider mCollider;

    /// <summary>
    /// Is the item visible on screen?
    /// </summary>
    protected bool mIsVisible = true;
    #endregion

    /// <summary>
    /// Item number in pool
    /// </summary>
    public int ItemNumber {
        get { return mItemNumber; }
        set { mItemNumber = value; }
    }

    /// <summary>
    /// The real data index for list
    /// </summary>
    public int ItemDataIndex {
        get { return mItemDataIndex; }
        // Every assignment, even of the same value, reloads data through OnChange or reserves the
        // item. ListPopulator must be set before this.
        set {
            mItemDataIndex = value;

            object originalData = ListPopulator.GetData(mItemDataIndex);

            if (originalData == null) {
                ListPopulator.SetReserve(this);
            } else {
                OnChange(originalData);
            }
        }
    }

    /// <summary>
    /// Cache all the stuff
    /// </summary>
    void Awake() {
        Transform = transform;
        mCollider = GetComponent<BoxCollider>();

        OnInit();
    }

    void Start() {
        Transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Visibility check was moved from update to late update to ensure all movement has completed before we do our check
    /// </summary>
    void LateUpdate() {
        // Skips the check while the list is at rest, since nothing can have moved.
        if (ListPopulator.DraggablePanelCurrentMomentumY > 0) {
            CheckVisibilty();
        }
    }

    /// <summary>
    /// Checks the item's visibility
    /// </summary>
    /// <returns>Item is on-screen or near off-screen</returns>
    public virtual bool VerifyVisibility() {
        // The base item always counts as visible. Subclasses override this for real checks.
        return true;
    }

    /// <summary>
    /// Checks the item's visibility and sets the mIsVisible flag
    /// </summary>
    protected virtual void CheckVisibilty() {
    }

    /// <summary>
    /// Initialization for derived classes to use instead of Awake and Start
    /// </summary>
    protected virtual void OnInit() {

    }

    /// <summary>
    /// Called when the ItemDataIndex has changed
    /// </summary>
    protected virtual void OnChange(object originalData) {

    }

    /// <summary>
    /// No-op in the base item. Called for every pooled item by ResetItems.
    /// </summary>
    public virtual void Reset() {

    }
}
