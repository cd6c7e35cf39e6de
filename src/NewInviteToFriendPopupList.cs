/*
 * Vertical friend list for the invite popup, built from nine recycled rows. Each row's real data
 * index comes from its y position, and InitializeItem shows the matching entry of mDatas or hides
 * the row when there is none.
 */
using Puzzle.Popup.GamePopup;
using Puzzle.Social;
using UnityEngine;

public class NewInviteToFriendPopupList : InviteFriendsPopupList
{

    protected override void Awake()
    {
        // Nine row objects are made from the prefab; each starts inactive and gets a NewInviteSlot
        // added.
        mItems = new NewInviteSlot[9];
        for (int i = 0; i < mItems.Length; i++)
        {
            var go = Instantiate(Resources.Load("UI/prefab_parts/column_friend_s")) as GameObject;
            go.transform.parent = transform;
            go.SetActive(false);
            go.name = i.ToString();
            mItems[i] = go.AddComponent<NewInviteSlot>();
        }

        itemSize = 80;
        colum = 1;
        cullContent = false;
        onInitializeItem = InitializeItem;
    }

    protected override void ResetChildPositions()
    {
        for (int i = 0, time = mItems.Length; i < time; i++)
        {
            var t = mItems[i].transform;

            // Rows stack downward 80 units apart, so row 3 sits at y -240.
            t.localPosition = new Vector3(0f, -i * itemSize, 0f);

            UpdateItem(t, i);
        }
    }

    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            var realIndex = GetRealIndex(item.localPosition);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }

    protected override int GetRealIndex(Vector3 pos)
    {
        // Reverses the layout: y -240 with itemSize 80 gives index 3. Positions above the top give
        // negative indexes, which InitializeItem hides.
        var realIndex = Mathf.RoundToInt(-pos.y / itemSize);
        return realIndex;
    }

    
    private void InitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        var f = go.GetComponent<NewInviteSlot>();
        f.mRealIndex = realIndex;

        if (realIndex < 0)
        {
            go.SetActive(false);
            return;
        }

        if (mDatas != null && mDatas.Count > realIndex)
        {
            go.SetActive(true);
            f.Set(mDatas[realIndex]);
        }
        else
        {
            go.SetActive(false);
        }
    }
}
