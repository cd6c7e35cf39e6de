/// <summary>
/// Tracks a cloud-removal goal. Set spawns the cloud mob and a goal counter UI. Decrease lowers the
/// remaining count, swaps the cloud's group animation by tenths of the starting total, and clears
/// the stage at zero. Update lets the number on screen lag behind the real count, stepping it down
/// once every 0.2 seconds. TurnEnd raises a one-time alert when few black-cloud slots remain. The
/// instance registers itself in the static Self when constructed, and NewMatch3Manager runs its
/// coroutines.
/// </summary>
public class NewCloud
{
	public static NewCloud Self;

	private AHInt mCount = 0;

	private AHInt mTotalCount = 0;

	private UnityEngine.GameObject mCloud;

	private NewAnimator mAnimator;

	private NewAnimator mGroupAnimator;

	private UnityEngine.GameObject mCloudUIRoot;

	private NewAnimator mCloudUIAnimator;

	private UILabel mCloudLabel;

	private int mLastCount;

	private bool mIsHit;

	private bool mIsAlert;

	private float mTime;

	public int Count => mCount;

	public int TotalCount => mTotalCount;

	public NewCloud()
	{
		Self = this;
	}

	public void Set(int count)
	{
		mIsAlert = false;
		// mLastCount is the number shown on the label, and it trails mCount during Update's
		// countdown.
		mTotalCount = mCount = mLastCount = count;
		mCloud = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Puzzle_Mob/prefab/mob_clouds")) as UnityEngine.GameObject);
		mAnimator = NewAnimator.Get(mCloud);
		mAnimator.Play("clouds_intro", false);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginCloudTown);
		mGroupAnimator = NewAnimator.Get(mCloud.transform.FindChild("clouds/group").gameObject);
		mGroupAnimator.Play("clouds_parts_intro", false);
		mCloud.transform.parent = Match3Hierarchy.Self.MonsterRoot.transform;
		mCloud.transform.localPosition = new UnityEngine.Vector3(0f, 187f, -2f);
		mCloud.transform.localScale = UnityEngine.Vector3.one;
		mCloudUIRoot = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI/prefab_UI/goal_cloud")) as UnityEngine.GameObject);
		mCloudUIRoot.transform.parent = Match3Hierarchy.Self.PuzzleUIRoot.transform;
		mCloudUIRoot.transform.localPosition = new UnityEngine.Vector3(0f, 400f);
		mCloudUIRoot.transform.localScale = UnityEngine.Vector2.one;
		mCloudUIAnimator = NewAnimator.Get(mCloudUIRoot);
		mCloudLabel = mCloudUIRoot.transform.FindChild("count").GetComponent<UILabel>();
		SetCount();
		mCloudUIRoot.SetActive(false);
		// The class has no coroutine support of its own, so the manager hosts the delayed reveal,
		// and the goal UI stays hidden for the first 5 seconds.
		NewMatch3Manager.Self.StartCoroutine(ShowGoalUI());
		mIsHit = false;
	}

	private System.Collections.IEnumerator ShowGoalUI()
	{
		yield return new UnityEngine.WaitForSeconds(5f);
		mCloudUIRoot.SetActive(true);
	}

	public void SetCount()
	{
		mCloudLabel.text = mLastCount.ToString();
	}

	public void Release()
	{
		if (mCloud != null)
		{
			UnityEngine.Object.Destroy(mCloud);
			mCloud = null;
		}
		if (mCloudUIRoot != null)
		{
			UnityEngine.Object.Destroy(mCloudUIRoot);
			mCloudUIRoot = null;
		}
		mLastCount = mCount = 0;
	}

	public void Decrease(int count)
	{
		if (NewMatch3Stage.Self.StageData.goal_type_ != Puzzle.Model.eStageGoalType.kRemoveCloud)
		{
			return;
		}
		mCount -= count;
		SetCount();
		// Picks one of ten damage stages from the remaining fraction. For example, 15 of 20 left
		// gives 0.75, which falls in the over-0.7 band and plays idle8. A ratio of exactly zero
		// plays no stage animation.
		float ratio = (float)mCount / mTotalCount;
		if (ratio > 0.9f)
		{
			mGroupAnimator.Play("clouds_parts_idle10", false);
		}
		else if (ratio > 0.8f)
		{
			mGroupAnimator.Play("clouds_parts_idle9", false);
		}
		else if (ratio > 0.7f)
		{
			mGroupAnimator.Play("clouds_parts_idle8", false);
		}
		else if (ratio > 0.6f)
		{
			mGroupAnimator.Play("clouds_parts_idle7", false);
		}
		else if (ratio > 0.5f)
		{
			mGroupAnimator.Play("clouds_parts_idle6", false);
		}
		else if (ratio > 0.4f)
		{
			mGroupAnimator.Play("clouds_parts_idle5", false);
		}
		else if (ratio > 0.3f)
		{
			mGroupAnimator.Play("clouds_parts_idle4", false);
		}
		else if (ratio > 0.2f)
		{
			mGroupAnimator.Play("clouds_parts_idle3", false);
		}
		else if (ratio > 0.1f)
		{
			mGroupAnimator.Play("clouds_parts_idle2", false);
		}
		else if (ratio > 0f)
		{
			mGroupAnimator.Play("clouds_parts_idle1", false);
		}
		if (mCount == 0)
		{
			mGroupAnimator.gameObject.SetActive(false);
			Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kRemoveCloud);
			NewMatch3Stage.Self.ClearStage();
		}
		// mIsHit stops the hit animation from restarting while it is still playing, and the end
		// callback re-arms it.
		if (!mIsHit)
		{
			mIsHit = true;
			mAnimator.Play("clouds_hit", false);
			mAnimator.SetEndCallback(delegate
			{
				mIsHit = false;
			});
		}
	}

	public void Update()
	{
		// Counts the label down one step per 0.2 seconds until it meets mCount. Going from 10 to 7
		// takes three steps, about 0.6 seconds.
		if (mCount >= mLastCount)
		{
			return;
		}
		mTime += UnityEngine.Time.deltaTime;
		if (!(mTime > 0.2f))
		{
			return;
		}
		mLastCount--;
		mCloudUIAnimator.Play("goal_cloud_count", false);
		if (mCount > mLastCount)
		{
			mLastCount = mCount;
		}
		SetCount();
		mTime = 0f;
	}

	public void TurnEnd()
	{
		if (NewMatch3Stage.Self.GoalType == Puzzle.Model.eStageGoalType.kRemoveCloud && !mIsAlert)
		{
			System.Collections.Generic.List<NewSlot> slots = NewMatch3Stage.Self.GetSlots(Puzzle.Model.eSlotAttr.kCloudBlack);
			// Once five or fewer black-cloud slots remain, each remaining one is told to alert and
			// the goal UI plays its alert. mIsAlert keeps this to once per Set.
			if (slots.Count <= 5)
			{
				for (int i = 0; i < slots.Count; i++)
				{
					CloudBlack cloudBlack = (CloudBlack)slots[i].GetAttr(Puzzle.Model.eSlotAttr.kCloudBlack);
					if (cloudBlack != null)
					{
						cloudBlack.Alert();
					}
				}
				mCloudUIAnimator.Play("goal_cloud_alert", false);
				mIsAlert = true;
			}
		}
	}
}
