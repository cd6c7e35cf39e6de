using System;
using UnityEngine;

/// <summary>
/// The game's animation driver, one per animated object. Play starts a clip by name and
/// remembers it as LastAnimationName; the end callback set with SetEndCallback runs once, on the
/// first frame after the playing clip has ended (or after it is set, if the clip has already
/// ended), and is then cleared. Play keeps a pending callback, so callers clear it with
/// SetEndCallback(null) when a replay must not fire it.
/// The art carries no clip data, so every clip lasts kClipLength seconds of game time. A looping
/// clip starts over at its end and never calls back. A disabled driver does not advance.
/// </summary>
public class NewAnimator : MonoBehaviour
{
	public const float kClipLength = 0.3f;

	string mLastAnimationName = string.Empty;
	string mPlayingName = null;
	bool mIsLoop = false;
	float mTime = 0f;
	Action mEndCallback = null;

	public string LastAnimationName
	{
		get { return mLastAnimationName; }
		set { mLastAnimationName = value; }
	}

	/// <summary>
	/// Returns the driver on go, adding one when it has none.
	/// </summary>
	public static NewAnimator Get(GameObject go)
	{
		NewAnimator animator = go.GetComponent<NewAnimator>();
		if (animator == null)
		{
			animator = go.AddComponent<NewAnimator>();
		}
		return animator;
	}

	public void Play(string name)
	{
		Play(name, false);
	}

	/// <summary>
	/// Starts name from its first frame, replacing the clip that was playing.
	/// </summary>
	public void Play(string name, bool isLoop)
	{
		mLastAnimationName = name;
		mPlayingName = name;
		mIsLoop = isLoop;
		mTime = 0f;
	}

	/// <summary>
	/// Replaces the pending end callback; null removes it.
	/// </summary>
	public void SetEndCallback(Action callback)
	{
		mEndCallback = callback;
	}

	/// <summary>
	/// Re-enables the driver and replays LastAnimationName from its start, as an engine animator
	/// does when it is switched back on. An enabled driver is left as it is unless forced.
	/// </summary>
	public void Enable(bool forced = false)
	{
		if (enabled && !forced)
		{
			return;
		}
		enabled = true;
		if (!string.IsNullOrEmpty(mLastAnimationName))
		{
			Play(mLastAnimationName, mIsLoop);
		}
	}

	/// <summary>
	/// Stops the clip where it is; a pending end callback waits until the driver is enabled again.
	/// </summary>
	public void Disable()
	{
		enabled = false;
	}

	void Update()
	{
		if (mPlayingName == null)
		{
			return;
		}

		if (mTime < kClipLength)
		{
			mTime += Time.deltaTime;
			if (mTime < kClipLength)
			{
				return;
			}
		}

		if (mIsLoop)
		{
			mTime -= kClipLength;
			return;
		}

		// The clip has ended and stays on its last frame; a callback set after this still runs on
		// the next frame. The callback is taken off first, so a callback that plays the next clip
		// and sets a new callback keeps both.
		Action callback = mEndCallback;
		mEndCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
