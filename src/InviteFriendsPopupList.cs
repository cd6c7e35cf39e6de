/*
 * Shows friend data in a recycled two-column list of 18 slot objects, which Awake builds from the
 * column_friend_s prefab. SetData stores the list and lays out the slots. Each slot's grid
 * position is turned back into a data index, and InitializeItem fills the slot, or hides it when
 * that index has no data. SetData depends on Awake having filled mItems.
 */
using UnityEngine;
using System.Collections;
using Puzzle;

public class InviteFriendsPopupList : UIWrapContent
{
	public NewInviteSlot [] mItems;
	protected ArrayList mDatas;
	
	protected virtual void Awake()
	{
		// NEW COLUMNつけるの忘れないように
		mItems = new NewInviteSlot[18];
		for (int i = 0; i < mItems.Length; i++)
		{
			var child = Instantiate(Resources.Load("UI/prefab_parts/column_friend_s")) as GameObject;
			child.transform.parent = this.transform;
			child.SetActive(false);
			child.name = i.ToString();
			mItems[i] = child.AddComponent<NewInviteSlot>();
		}
		
		itemSize = 81;
		colum = 2;
		cullContent = false;
		onInitializeItem = InitializeItem;
	}

	void Update()
	{
	}
	
	public void SetData(ArrayList datas)
	{
		mDatas = datas;
		
		minIndex = 0;
		maxIndex = mDatas.Count - 1;
		
		ResetChildPositions();
		
		if (mScroll != null)
			mScroll.ResetPosition();
		WrapContent();
	}
	protected override void ResetChildPositions()
	{
		for (int i = 0, imax = mItems.Length; i < imax; i++)
		{
			Transform t = mItems[i].transform;
			// Slot i goes to column i%2 (x 0 or 304) and row i/2. For i = 5 with itemSize 81, that
			// gives x 304 and y -162.
			t.localPosition = new Vector3( 304*(i%2), - i/2 * itemSize, 0f);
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
	
	protected override int GetRealIndex( Vector3 pos )
	{
		// This reverses the layout above. y -162 gives row 2 and index 4, and x 304 > 100 adds one
		// for the right column, giving 5.
		int realIndex = Mathf.RoundToInt(-pos.y / itemSize) * 2;
		if (pos.x > 100)
			++realIndex;
		return realIndex;
	}
	
	void InitializeItem(GameObject go, int wrapIndex, int realIndex)
	{
		NewInviteSlot item = go.GetComponent<NewInviteSlot>();
		item.mRealIndex = realIndex;
		
		if (realIndex < 0)
		{
			go.SetActive(false);
			return;
		}

		if (mDatas!= null && mDatas.Count > realIndex)
		{
			go.SetActive(true);
			item.Set(mDatas[realIndex]);
		}
		else
			go.SetActive(false);
	}
}
