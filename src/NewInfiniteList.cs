/*
 * Scrollable list that shows a large ArrayList through a fixed pool of PoolSize item objects.
 * InitTableView fills the pool from a start index and lays the items out in rows. As items report
 * that they are hidden, ItemIsInvisible moves off-screen items a whole pool height up or down and
 * gives them new data indexes. mDataTracker, mItemsPool and mReserveItems must stay in step;
 * SetReserve and RefreshPool keep them so when items leave or rejoin the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pooled list view that recycles a fixed number of items while scrolling
/// </summary>
public class NewInfiniteList : MonoBehaviour {
    /// <summary>
    /// Prefab for the item in the list
    /// </summary>
    public Transform ItemPrefab;
    /// <summary>
    /// Row height in local units; both the row layout and the recycling jump are multiples of it.
    /// </summary>
    public float CELLHEIGHT = 94;

    /// <summary>
    /// The size of the item pool. 10 to 15 should be enough to fill up most screens
    /// </summary>
    public int PoolSize = 10;

    public string mItemName;


    #region Protected members
    /// <summary>
    /// Item pooling list
    /// </summary>
    protected List<NewInfiniteListItem> mItemsPool = new List<NewInfiniteListItem>();

    /// <summary>
    /// Scroll view
    /// </summary>
    UITable mTable;

    /// <summary>
    /// Extra space to add to the scroll view ojbect as a buffer
    /// </summary>
    int mExtraBuffer = 4;

    /// <summary>
    /// The index we should start with
    /// </summary>
    int mStartIndex;

    /// <summary>
    /// Maps each shown data index to the pool slot (ItemNumber) that displays it.
    /// </summary>
    System.Collections.Hashtable mDataTracker = new System.Collections.Hashtable();
    ArrayList mOriginalData = new ArrayList();
    ArrayList mDataList = new ArrayList();
    UIScrollView mDraggablePanel;
    List<NewInfiniteListItem> mReserveItems = new List<NewInfiniteListItem>();

    /// <summary>
    /// Scroll view's current velocity.y
    /// </summary>
    float mDraggablePanelCurrentMomentumY;

    /// <summary>
    /// Set while ItemIsInvisible is moving items; a second call that arrives then waits one frame
    /// before going on.
    /// </summary>
    bool mIsUpdatingList;
    #endregion

    #region Public properties

    /// <summary>
    /// Get's the pool of items
    /// </summary>
    public List<NewInfiniteListItem> ItemPool { get { return mItemsPool; } }

    /// <summary>
    /// Get's the start index for the first item in the pool
    /// </summary>
    public int StartIndex { get { return mStartIndex; } }

    /// <summary>
    /// Get's the reference to the scroll view
    /// </summary>
    public UIScrollView DraggablePanel { get { return mDraggablePanel; } }
    public float DraggablePanelCurrentMomentumY { get { return mDraggablePanelCurrentMomentumY; } }

    public Vector3 LocalPosition { set { gameObject.transform.localPosition = value; } }

    #endregion

    #region Initialize

    

    /// <summary>
    /// Initialization
    /// </summary>
    void Awake() {
        mDraggablePanel = GetComponent<UIScrollView>();
        mTable = GetComponentInChildren<UITable>();
        mTable.columns = Mathf.Max(1, mTable.columns);
    }

    #endregion

    #region on behavior

    void Update() {
        mDraggablePanelCurrentMomentumY = Mathf.Abs(mDraggablePanel.currentMomentum.y);
    }

    public void SetDepth(int depth) {
        mDraggablePanel.panel.depth = depth;
    }

    public void SetOriginalData(ArrayList inDataList) {
        // Only the first call with data rebuilds the view. Later calls just swap the data that
        // GetData and RefreshTableView read, and leave the shown items as they are.
        if (mOriginalData.Count == 0) {
            InitTableView(inDataList, 0);
        } else {
            mOriginalData = inDataList;
        }
    }
    public void Refresh() {
        // Reassigning ItemDataIndex re-runs its setter, which re-reads the data and either updates
        // the item or reserves it. Going backwards keeps the loop valid when SetReserve removes an
        // entry.
        for (int i = mItemsPool.Count - 1; i >= 0; --i) {
            if (mItemsPool[i].ListPopulator != null) {
                mItemsPool[i].ItemDataIndex = mItemsPool[i].ItemDataIndex;
            }
        }

        mTable.repositionNow = true;
    }

    public void InvalidatePanel() {
        StartCoroutine(InvalidatePanelImp());
    }
    private IEnumerator InvalidatePanelImp() {
        yield return null;
        yield return null;
        mDraggablePanel.panel.Invalidate(true);
    }

    public void RefreshTableView() {
        Debug.Log("RefreshTableView()\n");
        InitTableView(mOriginalData, mStartIndex);
    }

    public void InitTableView(ArrayList inDataList, int inStartIndex) {
        StartCoroutine(InitTableViewImp(inDataList, inStartIndex));
    }

    IEnumerator InitTableViewImp(ArrayList inDataList, int inStartIndex) {
        // Returns every pooled item to reserve, then rebuilds a pool of exactly PoolSize inactive
        // items before any are filled.
        RefreshPool();

        mStartIndex = inStartIndex;
        mDataTracker.Clear();

        mOriginalData = inDataList;
        mDataList = inDataList;

        // Near the end of the data the start index moves back so the pool stays full. For example,
        // 25 items with PoolSize 10 and start 20 gives 10 > 5, so the start becomes 15 and items
        // 15 to 24 are shown.
        if (mDataList.Count > PoolSize && PoolSize > (mDataList.Count - mStartIndex))
            mStartIndex = mDataList.Count - PoolSize;

        int poolIndex = 0;
        // Fills at most PoolSize items, because GetItemFromPool returns null past that and ends
        // the loop.
        for (int i = mStartIndex; i < mDataList.Count; ++i) {
            NewInfiniteListItem item = GetItemFromPool(poolIndex);
            if (item != null) {
                InitListItemWithIndex(item, i, poolIndex);
                ++poolIndex;
            } else {
                break;
            }
        }

        // The view goes back to its start, the rows are placed one frame later, and the drag
        // amount is zeroed one frame after that, so the list opens at its top.
        mDraggablePanel.ResetPosition();

        yield return null;

        RepositionList();

        yield return null;

        mDraggablePanel.SetDragAmount(0, 0, false);
    }

    public void RepositionList() {
        mTable.repositionNow = true;
        for (int i = 0; i < mItemsPool.Count; i++) {
            Transform item = mItemsPool[i].Transform;
            // Rows go downward from half a cell below the top, and integer division groups items
            // into rows. With CELLHEIGHT 94 and one column, item 2 sits at y -235; with two
            // columns, item 3 shares row 1 at y -141.
            item.localPosition = new Vector3(item.localPosition.x, -(CELLHEIGHT / 2 + i / mTable.columns * CELLHEIGHT), item.localPosition.z);
        }

    }

    void InitListItemWithIndex(NewInfiniteListItem item, int dataIndex, int poolIndex) {
        item.ListPopulator = this;
        item.Panel = mDraggablePanel.panel;
        item.name = "item" + dataIndex;
        item.ItemDataIndex = dataIndex;

        // Records which pool slot shows this data index; the tracker was cleared before the fill,
        // so keys do not repeat within one fill.
        mDataTracker.Add(mItemsPool[poolIndex].ItemDataIndex, mItemsPool[poolIndex].ItemNumber);
    }

    void PrepareListItemWithIndex(NewInfiniteListItem item, int newIndex, int oldIndex) {
        if (newIndex < oldIndex) {
            // An item moved to an earlier index jumps up by the full pool height, and one moved to
            // a later index jumps down by it. With PoolSize 10, one column and CELLHEIGHT 94, that
            // is 940 units.
            item.Transform.localPosition = item.Transform.localPosition + new Vector3(0, PoolSize / mTable.columns * CELLHEIGHT, 0);
        } else {
            item.Transform.localPosition = item.Transform.localPosition - new Vector3(0, PoolSize / mTable.columns * CELLHEIGHT, 0);
        }

        item.ItemDataIndex = newIndex;

        mDataTracker.Add(newIndex, (int)mDataTracker[oldIndex]);
        mDataTracker.Remove(oldIndex);
    }

    /// <summary>
    /// Coroutine run when pool item itemNumber (data index d) goes off-screen. If d+1 is still
    /// visible, d has left the top edge, so every hidden item from d-2 back to the first untracked
    /// index is sent PoolSize indexes ahead. If d-1 is visible, hidden items from d+2 onward are
    /// sent back by PoolSize. For example, with PoolSize 10, item 5 hidden and item 6 visible,
    /// hidden items among 3 to 0 become 13 to 10.
    /// </summary>
    public IEnumerator ItemIsInvisible(int itemNumber) {
        if (mIsUpdatingList) {
            yield return null;
        }
        mIsUpdatingList = true;

        // When all the data fits in the pool, every row already has its own item and nothing is
        // recycled.
        if (mDataList.Count > PoolSize) {
            NewInfiniteListItem item = mItemsPool[itemNumber];
            int itemDataIndex = item.ItemDataIndex;

            int indexToCheck = 0;
            NewInfiniteListItem infItem = null;

            if (mDataTracker.ContainsKey(itemDataIndex + 1)) {
                infItem = mItemsPool[(int)mDataTracker[itemDataIndex + 1]].GetComponent<NewInfiniteListItem>();
                if (infItem != null && infItem.VerifyVisibility()) {
                    indexToCheck = itemDataIndex - (mExtraBuffer / 2);
                    if (mDataTracker.ContainsKey(indexToCheck)) {
                        for (int i = indexToCheck; i >= 0; --i) {
                            if (mDataTracker.ContainsKey(i)) {
                                infItem = mItemsPool[(int)mDataTracker[i]].GetComponent<NewInfiniteListItem>();
                                if ((infItem != null && infItem.VerifyVisibility() == false)) {
                                    item = mItemsPool[(int)mDataTracker[i]];

                                    // Recycles only when the target index exists in the data.
                                    if (i + PoolSize < mDataList.Count && i > -1) {
                                        PrepareListItemWithIndex(item, i + PoolSize, i);
                                    }
                                }
                            } else {
                                break;
                            }
                        }
                    }
                }
            }
            if (mDataTracker.ContainsKey(itemDataIndex - 1)) {
                infItem = mItemsPool[(int)mDataTracker[itemDataIndex - 1]].GetComponent<NewInfiniteListItem>();
                if (infItem != null && infItem.VerifyVisibility()) {
                    indexToCheck = itemDataIndex + (mExtraBuffer / 2);
                    if (mDataTracker.ContainsKey(indexToCheck)) {
                        for (int i = indexToCheck; i < mDataList.Count; ++i) {
                            if (mDataTracker.ContainsKey(i)) {
                                infItem = mItemsPool[(int)mDataTracker[i]].GetComponent<NewInfiniteListItem>();
                                if ((infItem != null && infItem.VerifyVisibility() == false)) {
                                    item = mItemsPool[(int)mDataTracker[i]];

                                    if ((i - PoolSize) > -1 && i < mDataList.Count) {
                                        PrepareListItemWithIndex(item, i - PoolSize, i);
                                    }
                                }
                            } else {
                                break;
                            }
                        }
                    }
                }
            }
        }

        mIsUpdatingList = false;
    }

    #endregion

    #region Pool

    NewInfiniteListItem GetItemFromPool(int i) {
        if (i >= 0 && i < PoolSize) {
            mItemsPool[i].gameObject.SetActive(true);
            return mItemsPool[i];
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Gets the data for the item at the index
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public object GetData(int i) {
        // Out-of-range indexes return null, which makes the item's ItemDataIndex setter reserve
        // the item instead of showing it.
        if (i >= 0 && (i < mOriginalData.Count)) {
            return mOriginalData[i];
        }
        return null;
    }

    /// <summary>
    /// Takes an item out of the pool and closes the gap. Removing slot 3 of 10 drops the tracker
    /// entry for slot 3, decrements tracker values above 3, and renumbers the items now at 3 to 8.
    /// The item is then parked inactive in reserve even if it was not in the pool.
    /// </summary>
    public void SetReserve(NewInfiniteListItem item) {
        Debug.Log(item.ItemNumber);
        int number = mItemsPool.IndexOf(item);
        if (number >= 0) {
            mItemsPool.RemoveAt(number);
            object removedKey = null;
            // Keys are copied first because the loop changes tracker values, which a live
            // Hashtable key enumeration does not allow.
            ArrayList keys = new ArrayList(mDataTracker.Keys);
            foreach (object key in keys) {
                int value = (int)mDataTracker[key];
                if (value == number) {
                    removedKey = key;
                } else if (value > number) {
                    mDataTracker[key] = value - 1;
                }
            }
            if (removedKey != null) {
                mDataTracker.Remove(removedKey);
            }
            for (int i = number; i < mItemsPool.Count; ++i) {
                mItemsPool[i].ItemNumber = i;
            }
        }
        mReserveItems.Add(item);
        item.Transform.parent = null;
        item.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves all pooled items to reserve, then builds PoolSize items, taking reserve items first
    /// and instantiating the prefab only when reserve is empty. For example, a pool of 10 rebuilt
    /// with PoolSize 12 reuses 10 items and creates 2. Leftover reserve items are detached and
    /// deactivated.
    /// </summary>
    void RefreshPool() {
        for (int i = 0; i < mItemsPool.Count; ++i) {
            mReserveItems.Add(mItemsPool[i]);
        }
        mItemsPool.Clear();

        for (int i = 0; i < PoolSize; ++i) {
            NewInfiniteListItem item = null;

            if (mReserveItems.Count > 0) {
                item = mReserveItems[0];
                mReserveItems.RemoveAt(0);
            } else {
                GameObject go = (GameObject.Instantiate(ItemPrefab) as Transform).gameObject;
                item = go.AddComponent(mItemName) as NewInfiniteListItem;
            }

            item.gameObject.SetActive(false);
            item.GetComponent<NewInfiniteListItem>().ItemNumber = i;

            item.name = "item" + i;
            item.Transform.parent = mTable.transform;
            item.Transform.localPosition = Vector3.zero;
            item.Transform.localScale = Vector3.one;
            mItemsPool.Add(item);
        }

        for (int i = 0; i < mReserveItems.Count; i++) {
            mReserveItems[i].Transform.parent = null;
            mReserveItems[i].gameObject.SetActive(false);
        }
    }

    public void ResetItems() {
        for (int i = 0; i < mItemsPool.Count; ++i) {
            mItemsPool[i].Reset();
        }
    }
}
