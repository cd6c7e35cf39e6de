/*
 * Covers a slot with a cloud that takes one hit if it was created with the gray attribute and two
 * hits otherwise. After that check its attribute becomes kCloudBlack. Init plays a spell effect
 * and starts a delayed appear sound, with a shared list of recent start times capping these. Hit
 * lowers the hit count and pops an effect; at zero it lowers the NewCloud counter and releases
 * itself when its animation ends. Focus repeats the alert animation until ClearFocus removes the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudBlack : NewSlotAddOn
{
	/// <summary>
	/// Times of appear sounds started recently, shared by all clouds.
	/// </summary>
	private static List<float> soundTime = new List<float>();

	private int mDamage;

	public CloudBlack()
	{
	}

	public override void Init()
	{
		base.Init();

		GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_shadowspell", Match3Hierarchy.Self.EfxRoot);
		efx.transform.position = gameObject.transform.position;
		efx.transform.localScale = Vector3.one;
		NewAnimator efxAnimator = NewAnimator.Get(efx);
		efxAnimator.Play("efx_shadowspell", false);
		efxAnimator.SetEndCallback(delegate() {
			Spawner.Despawn(efx);
		});

		// Reads the creation attribute before the next line overwrites it.
		mDamage = mAttr == Puzzle.Model.eSlotAttr.kCloudGray ? 1 : 2;
		mAnimator.Play(mAttr == Puzzle.Model.eSlotAttr.kCloudGray ? "slot_cloud_1_appear" : "slot_cloud_2_appear", false);
		mAttr = Puzzle.Model.eSlotAttr.kCloudBlack;

		float time = Time.time;
		// Drops entries one second old or more. A sound is queued only while fewer than three
		// remain, so the list never holds more than three.
		for (int i = 0; i < soundTime.Count; ++i)
		{
			if (soundTime[i] <= (time - 1.0f))
			{
				soundTime.RemoveAt(i);
			}
		}
		if (soundTime.Count < 3)
		{
			soundTime.Add(Time.time);
			StartCoroutine(PlaySoundAppear());
		}
	}
	
	IEnumerator PlaySoundAppear()
	{
		yield return new WaitForSeconds(3.5f);
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kBeginCloudMap);
	}

	/// <summary>
	/// Landing an armadillo lowers the cloud counter by one, without changing this cloud's own hit
	/// count.
	/// </summary>
	public override void HitArmadillo(NewSlot slot)
	{
		NewCloud.Self.Decrease(1);
	
		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearCloud);
		
	}

	public void Alert()
	{
		mAnimator.Play(mDamage == 2 ? "slot_cloud_2_alert" : "slot_cloud_1_alert", false);
	}

	public void Focus()
	{
		mAnimator.Play(mDamage == 2 ? "slot_cloud_2_alert" : "slot_cloud_1_alert", false);
		// Re-queues itself when the animation ends, so the alert keeps looping.
		mAnimator.SetEndCallback(delegate()
		{
			Focus();
		});
	}

	public void ClearFocus()
	{
		// Only cuts the loop while an alert animation is the last one played; the current run
		// still finishes.
		if (mAnimator.LastAnimationName == "slot_cloud_2_alert" || mAnimator.LastAnimationName == "slot_cloud_1_alert")
		{
			mAnimator.SetEndCallback(null);
		}
	}


	public override bool Hit(NewSlot slot)
	{
		// Example: a two-hit cloud drops to 1 and plays the two-to-one disappear. The next hit
		// reaches 0 and removes it. A hit after that goes below 0 and returns with no effect.
		--mDamage;

		if (mDamage < 0)
			return true;

		Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kClearCloud);
		GameObject efx = Spawner.Spawn("Puzzle_Mob/prefab/efx_pop_cloud", Match3Hierarchy.Self.EfxRoot);
		efx.transform.position = slot.transform.position;
		efx.transform.localScale = Vector3.one;
		NewAnimator efxAnimator = NewAnimator.Get(efx);
		efxAnimator.Play("efx_pop_cloud", false);
		efxAnimator.SetEndCallback(delegate() {
			Spawner.Despawn(efx);
		});

		if (mDamage == 1)
		{
			mAnimator.Play("slot_cloud_2_disappear", false);
			// Clears any pending callback, such as the Focus loop.
			mAnimator.SetEndCallback(null);
		}
		else
		{
			IsRemove = true;

			NewCloud.Self.Decrease(1);
			mAnimator.Play("slot_cloud_1_disappear", false);
			mAnimator.SetEndCallback(delegate () {
				Release();
			});
		}


		return true;
	}


	public override void Release()
	{
		base.Release();
	}
}
