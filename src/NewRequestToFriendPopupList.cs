/*
 * Recycles 18 friend slots in a two-column wrap list for the request popup. Awake instantiates the
 * slot prefab for each slot, sets an 81-unit row height and installs InitializeItem. SetData
 * stores the list, sets the index range, resets the scroll and slot positions, and re-wraps. Each
 * slot turns its local position back into a data index to decide what it shows.
 */
using System.Collections;
using UnityEngine;
using NGUI_Extend;

public class NewRequestToFriendPopupList : UIWrapContent
{
    void Awake()
    {
        for (int i = 0; i < mItems.Length; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/prefab_parts/column_friend_s"));
            go.transform.parent = this.transform;
            go.SetActive(false);
            go.name = i.ToString();
            mItems[i] = go.AddComponent<NewRequestSlot>();            
        }

        itemSize = 81;
        cullContent = false;
        colum = 2;
        onInitializeItem = InitializeItem;
    }

    // Update is called once per frame
    void Update()
    {

    }

    ArrayList mDatas;

    /// <summary>
    /// Nine rows of two columns.
    /// </summary>
    NewRequestSlot[] mItems = new NewRequestSlot[9 * 2];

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
            // Even slots go left, odd slots right; slot 5 lands at x 305, y -162.
            t.localPosition = new Vector3(305 * (i % 2), -(i / 2) * itemSize, 0f); 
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
        // The row from y, times two, plus one for the right column; (305, -162) gives row 2, so
        // index 4 + 1 = 5.
        int p = Mathf.RoundToInt(-pos.y / itemSize) * 2;
        if (pos.x > 100) p++;
        return p;
    }

    void InitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        NewRequestSlot Slot = go.GetComponent<NewRequestSlot>();

        Slot.mRealIndex = realIndex;
        if (realIndex < 0)
        {
            go.SetActive(false);
            return;
        }

        // Slots beyond the data are hidden; an empty list sets maxIndex to -1 and hides all of
        // them.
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
