/*
 * Two-column wrap list of 18 recycled slots for the game-friend-only gift popup, laid out like the
 * request popup's list but with 304-unit column spacing and its own slot type. Awake instantiates
 * the slot prefab, sets an 81-unit row height and installs InitializeItem. SetData stores the
 * list, resets scroll and positions, and re-wraps. Each slot maps its position back to a data
 * index, and out-of-range slots are hidden.
 */
using System.Collections;
using UnityEngine;
using NGUI_Extend;

public class NewRequestToFriendPopupOnlyGameFriendList : UIWrapContent
{
    void Awake()
    {
        for (int i = 0; i < mItems.Length; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/prefab_parts/column_friend_s"));
            go.transform.parent = this.transform;
            go.SetActive(false);
            go.name = i.ToString();
            mItems[i] = go.AddComponent<NewRequestOnlyGameFriendSlot>();
        }

        itemSize = 81;
        colum = 2;
        cullContent = false;
        onInitializeItem = InitializeItem;
    }

    void Update()
    {

    }

    ArrayList mDatas;

    /// <summary>
    /// Public so the popup's Toggle can reach every slot.
    /// </summary>
    public NewRequestOnlyGameFriendSlot[] mItems = new NewRequestOnlyGameFriendSlot[18];

    public void SetData(ArrayList datas)
    {
        mDatas = datas;

        minIndex = 0;
        maxIndex = mDatas.Count - 1;

        if (mScroll != null)
        {
            mScroll.ResetPosition();
        }

        ResetChildPositions();
        WrapContent();
    }

    protected override void ResetChildPositions()
    {
        for (int i = 0, imax = mItems.Length; i < imax; ++i)
        {
            Transform t = mItems[i].transform;
            // Slot 3 lands at x 304, y -81, in the right column of the second row.
            t.localPosition = new Vector3(304 * (i % 2), -(i / 2) * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            int realIndex = GetRealIndex(item.localPosition);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }

    protected override int GetRealIndex(Vector3 pos)
    {
        // (304, -81) gives row 1, so index 2 + 1 = 3.
        int p = Mathf.RoundToInt(-pos.y / itemSize) * 2;
        if (pos.x > 100) p++;
        return p;
    }

    void InitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        NewRequestOnlyGameFriendSlot Slot = go.GetComponent<NewRequestOnlyGameFriendSlot>();

        Slot.mRealIndex = realIndex;
        if (realIndex < 0)
        {
            go.SetActive(false);
            return;
        }

        // Slots beyond the data, or all slots when the list is empty, are hidden.
        if (mDatas != null && mDatas.Count > realIndex)
        {
            go.SetActive(true);
            Slot.Set(mDatas[realIndex]);
        }
        else
        {
            go.SetActive(false);
        }

    }
}
