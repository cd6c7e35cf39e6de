/*
 * A pooled row of the road map's infinite list that displays one EquipIconInfo: the required star
 * count, the hero's face sprite and background color, the class level icons and the skill info.
 * OnInit looks up the child widgets, and OnChange refills them whenever the list assigns new data
 * to this item.
 */
using UnityEngine;
using Puzzle;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.UI;
using MatchThree.Heroes;
using NGUI_Extend;
using Puzzle.Language;
using Common;
using Puzzle.Popup.GamePopup;

public class RoadMapSlot : NewInfiniteListItem {

	UILabel star_count_;
	UISprite mFaceSprite;
	UISprite mBGSprite;
	Transform[] mLevels;

    public override bool VerifyVisibility()
    {
		return Panel.IsVisible(star_count_);
	}

    /// <summary>
    /// Visibility is judged by the star count label inside the panel. Only a change toggles the
    /// collider, and when the row becomes hidden the populator is told that item mItemNumber went
    /// out of view.
    /// </summary>
    protected override void CheckVisibilty()
    {
		bool newVisibility = Panel.IsVisible(star_count_);

		if (newVisibility != mIsVisible)
		{
			mIsVisible = newVisibility;
			mCollider.enabled = mIsVisible;
			
			if( mIsVisible == false )
			{
				StartCoroutine( ListPopulator.ItemIsInvisible( mItemNumber ) );
			}
		}
	}

	protected override void OnInit()
	{
		UIDragScrollView drag_scroll = gameObject.GetComponent<UIDragScrollView>();
		if (null == drag_scroll)
		{
			drag_scroll = gameObject.AddComponent<UIDragScrollView>();
		}

		star_count_ = Common.GO.GetChild(gameObject, "stars", "amount").GetComponent<UILabel>();
		mFaceSprite = gameObject.transform.FindChild("thumb/character").gameObject.GetComponent<UISprite>();
		mLevels = gameObject.transform.FindChild("thumb/level").GetComponentsInChildren<Transform>();
		mBGSprite = gameObject.transform.FindChild("thumb/bg").GetComponentInChildren<UISprite>();
	}

	protected override void OnChange(object originalData)
	{
		// Data of any other type leaves the row's previous contents unchanged.
		EquipIconInfo info = originalData as EquipIconInfo;

		if (info != null)
		{
			UiManager.TextString(star_count_.gameObject, info.star_count_.ToString());
			mFaceSprite.spriteName = "cha_" + HeroColor.GetHeroColor(info.hero_) + "_0";
			mBGSprite.color = HeroColor.GetBGColor(info.hero_);
			HeroesPopup.SetLevelIcon(mLevels, info.class_);

			StatBar.DrawSkillInfo(gameObject, info.hero_, info.class_);
		}
	}

	void OnClick()
	{
		Debug.Log(">>>>OnClick()\n");
	}
}
