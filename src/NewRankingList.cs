/*
 * Scrolling ranking list that keeps ten pooled NewRankingSlot rows and rebinds them to an
 * ArrayList as the wrap content scrolls. Awake builds the pool and registers InitializeItem, and
 * SetData sets the index range from the data count and resets positions. InitializeItem then shows
 * a row only when its real index is non-negative and inside the data.
 */
using System.Collections;
using UnityEngine;

public class NewRankingList : UIWrapContent {
	public NewRankingSlot[] mItems;

	protected ArrayList mDatas;

	protected virtual void Awake() {
		mItems = new NewRankingSlot[10];
		for(int i = 0; i < mItems.Length; i++) {
			GameObject e = Instantiate(Resources.Load("UI/prefab_parts/column_ranking_friend")) as GameObject;
			e.transform.parent = transform;
			e.SetActive(false);
			e.name = i.ToString();
			mItems[i] = e.AddComponent<NewRankingSlot>();
		}
		itemSize = 110;
		colum = 1;
		cullContent = false;
		onInitializeItem = new OnInitializeItem(InitializeItem);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(ArrayList datas) {
		mDatas = datas;
		minIndex = 0;
		maxIndex = mDatas.Count - 1;
		ResetChildPositions();
		if (mScroll != null) {
			mScroll.ResetPosition ();
		}
		WrapContent ();
	}

	private void InitializeItem(GameObject go, int wrapIndex, int realIndex) {
		NewRankingSlot i = go.GetComponent<NewRankingSlot>();
		i.mRealIndex = realIndex;
		if(realIndex < 0) {
			go.SetActive(false);
		} else if(mDatas != null && mDatas.Count > realIndex) {
			go.SetActive(true);
			i.Set(mDatas[realIndex]);			
		} else {
			go.SetActive(false);
		}
	}
}
