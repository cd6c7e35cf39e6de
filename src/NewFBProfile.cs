using System;
using UnityEngine;

/// <summary>
/// A Facebook user as the Graph API reported it: id, name and profile picture address. The
/// picture is fetched through TextureDownloader, which keeps it for later calls.
/// </summary>
public class NewFBProfile
{
	string mID = string.Empty;
	string mName = string.Empty;
	string mPictureUrl = string.Empty;

	public string ID
	{
		get { return mID; }
		set { mID = value; }
	}

	public string Name
	{
		get { return mName; }
		set { mName = value; }
	}

	public string PictureUrl
	{
		get { return mPictureUrl; }
		set { mPictureUrl = value; }
	}

	/// <summary>
	/// Calls back with the picture, at once when it is already downloaded, otherwise when the
	/// download ends; a failed download or a profile without a picture address never calls back.
	/// overLapping queues the callback even while the same address is already being fetched.
	/// </summary>
	public void GetPicture(Action<Texture2D> callback, bool overLapping = false)
	{
		if (string.IsNullOrEmpty(mPictureUrl))
		{
			return;
		}
		TextureDownloader.Get(mPictureUrl, callback, overLapping);
	}
}
