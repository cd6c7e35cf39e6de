/*
 * Downloads textures by URL one at a time and keeps the results in memory. A singleton is created
 * on first use, and its coroutine runs on GameManager. A repeat request for a URL still waiting in
 * the queue adds its callback to the queued entry unless overlapping is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Puzzle;
using UnityEngine;
using Object = UnityEngine.Object;


public class TextureDownloader
{
	
	bool mIsDownloading = false;
	
	Queue<DownloadInfo> mQueue = new Queue<DownloadInfo>();
	
	
	
	Dictionary<string,Texture2D> mTextures = new Dictionary<string, Texture2D>();
	
	List<string> mInQueueNames = new List<string>();
	
	public class DownloadInfo
	{
		public string url;	
		public Action<Texture2D> callback;
	}
	
	static TextureDownloader Self = null;
	
	public static Texture2D GetTexture(string url)
	{
		
		Texture2D t;
		if(Self != null && Self.mTextures.TryGetValue(url, out t))
		{
			return t;
		}
		
		return null;
	}
	/// <summary>
	/// Static and overwritten on every Get call, so it applies only to that call.
	/// </summary>
	static bool mOverLapping = false;
	public static void Get(string url, Action<Texture2D> callback, bool overLapping=false)
	{
		
		if(Self == null)
			Self = new TextureDownloader();
		
		mOverLapping = overLapping;
		
		
		Texture2D t;
		if(Self.mTextures.TryGetValue(url, out t))
		{
			callback.Invoke(t);
		}
		else
		{
			// Queues a new entry when the URL is not waiting or overlapping is set. Otherwise the
			// callback is chained onto the first waiting entry with that URL.
			if(!Self.mInQueueNames.Contains(url) || Self.mInQueueNames.Contains(url) && mOverLapping)
			{
				DownloadInfo info = new DownloadInfo();
				info.url = url;
				info.callback = callback;
				
				Self.mQueue.Enqueue(info);
				Self.mInQueueNames.Add(url);
				
				if(!Self.mIsDownloading)
				{
					GameManager.Inst.StartCoroutine(Self.Download());
				}
			}
			else
			{
				foreach(DownloadInfo queued in Self.mQueue)
				{
					if(queued.url == url)
					{
						queued.callback += callback;
						break;
					}
				}
			}
		}
	}
	
	
	
	IEnumerator Download()
	{
		mIsDownloading = true;
		while(mQueue.Count>0)
		{
			DownloadInfo info = mQueue.Dequeue();
			
			// The name is removed at dequeue. A request made while this URL is still downloading
			// therefore queues a second download.
			Self.mInQueueNames.Remove(info.url);
		
			WWW w = new WWW(info.url);
			yield return w;
			// On an error or a null texture, nothing is cached and the callback is not invoked.
			if(string.IsNullOrEmpty(w.error))
			{
					Texture2D tex = w.texture;
					if(tex != null)
					{
						mTextures[info.url]	= tex;
						
						info.callback.Invoke(tex);
					}
			}
			else
			{
				Debug.Log(string.Format("TextrueDownloader : {0}", w.error));
			}
		}
		mIsDownloading = false;
	}
}
