/*
 * Recycles nine pooled message rows in an NGUI wrap content list. Awake instantiates the rows and
 * hooks InitializeItem as the item callback. SetData swaps the backing list, rebinds each row to
 * its current real index and picks how to reposition the scroll view. InitializeItem shows a row
 * only when its index falls inside the data.
 */
using UnityEngine;
using System.Collections;
using MatchThree;
using Puzzle.Social;
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.Popup.GamePopup;

public class NewMessageCenterList : UIWrapContent {

    ArrayList mDatas;
    NewMessageSlot[] mItems = new NewMessageSlot[9];

    void Awake() {
        for (int i = 0; i < mItems.Length; ++i) {
            GameObject go = Instantiate(Resources.Load("UI/prefab_parts/column_friend")) as GameObject;
            go.transform.parent = transform;
            go.SetActive(false);
            go.name = i.ToString();
            mItems[i] = go.AddComponent<NewMessageSlot>();
        }

        itemSize = 114;
        cullContent = false;

        onInitializeItem = delegate(GameObject go, int wrapIndex, int realIndex) {
            InitializeItem(go, wrapIndex, realIndex);
        };
    }

    void Update()
    {
        
    }

    public void SetData(ArrayList datas)
    {
        mDatas = datas;
        minIndex = 0;
        // An empty list gives maxIndex -1, and every row ends up hidden because no real index is
        // below the count.
        maxIndex = mDatas.Count - 1;
        
        bool resetPosition = false;
        bool disableSpring = false;

        
        for (int i = 0; i < mItems.Length; ++i) {
            // InitializeItem doesn't use wrapIndex, so 0 is passed here.
            InitializeItem(mItems[i].gameObject, 0, mItems[i].mRealIndex);

            if (mItems[i].mRealIndex == minIndex)
                resetPosition = true;
            if (mItems[i].mRealIndex >= maxIndex)
                disableSpring = true;
        }

        if(null != mScroll) {
            // The view scrolls back to the top when a row still shows index 0 or the list has
            // fewer than 8 items (maxIndex below 7). Otherwise, if a row sat at or past the new
            // last index, as after removing an item, the view steps back by one item height.
            if (resetPosition || maxIndex < 7) {
                mScroll.ResetPosition();
                ResetChildPositions();
            }
            else if (disableSpring) {
                mScroll.DisableSpring();
                mScroll.MoveRelative(new Vector3(0, -itemSize, 0));
            }
        }

        WrapContent();
    }

    void InitializeItem(GameObject go, int wrapIndex, int realIndex) {
       
        NewMessageSlot script = go.GetComponent<NewMessageSlot>();
        script.mRealIndex = realIndex;

        if (realIndex < 0) {
            go.SetActive(false);
            return;
        }

        if (mDatas != null && mDatas.Count > realIndex) {
            go.SetActive(true);
            script.Set(mDatas[realIndex]);
        }
        else {
            go.SetActive(false);
        }
    }
}
