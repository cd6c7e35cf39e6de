/*
 * Fetches a remote build number, downloads the asset bundles listed in an AssetBundleVersion list
 * and serves their assets by key, falling back to Resources when a key is missing. Download picks
 * the server root and runs DownloadCheck, which stores the build number in a static field that
 * CheckVersion reads later and then hands control to the title screen. DownloadStart, started from
 * the download confirmation, fills mAssetBundleRefs, reports progress and ends in OnFinish, which
 * passes control to StageDownloader. A failed bundle turns the dialog into a retry prompt whose
 * button runs RetryDownload, which clears all bundles and starts over. SetDownloadUI must run
 * before any of these, because they read the labels, slider and panels it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;
using System.IO;
using Ionic.Zlib;

using System;

using com.eldaza.ph.gen;

public class AssetBundleManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake; the static Load&lt;T&gt; reads assets through it, so it needs a live instance.
    /// </summary>
    public static AssetBundleManager Self = null;

    /// <summary>
    /// Ordinary bundles are keyed by their path, and stage, table and world bundles by a tag plus
    /// the asset name; Add throws on a repeated key.
    /// </summary>
    private Dictionary<string, AssetBundleRef> mAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
    
    AssetBundleVersion mAssetBundleVersion;
    
    public static string kStageNameTag = "_STAGE_";
    public static string kWorldNameTag = "_WORLD_";
    public static string kTableNameTag = "_TABLE_";

    string mRootUrl;

    /// <summary>
    /// Compared part by part with mNewBuildNumber in CheckVersion.
    /// </summary>
    public static string mBuildNumber = "1.2.5.38";
    /// <summary>
    /// Stays empty until a version text is read, and CheckVersion treats empty as up to date.
    /// </summary>
    public static string mNewBuildNumber = string.Empty;

    string mVersionText = string.Empty;

    GameObject mConfirmDownloadPrefabPath;
    GameObject mDownloadPrefabPath;

	public AssetBundle GetAssetBundle(string url, int version)
	{
		// The key is the url with the version appended, e.g. "ui/title" and 3 give "ui/title3";
		// the method returns null when no entry has that key.
		string key = url + version.ToString();
		
        AssetBundleRef abRef;
		if (mAssetBundleRefs.TryGetValue(key, out abRef))
		{
			return abRef.assetBundle;
		}
        
        return null;
	}

    void Awake()
    {
        if (mBuildNumber.Contains("VERSION"))
            mBuildNumber = "9.9.9.999";

        Self = this;
    }

    byte[] UnZip(MemoryStream stream)
    {
        MemoryStream ms = new MemoryStream();

        // The input is rewound first, so a stream that was just written can be passed without
        // seeking; output is gathered in 1024-byte reads until Read returns 0.
        stream.Seek(0, SeekOrigin.Begin);

        using (GZipStream GZIPstream = new GZipStream(stream, CompressionMode.Decompress))
        {
            byte[] data = new byte[1024];
            int size = 0;
            while ((size = GZIPstream.Read(data, 0, data.Length)) > 0)
            {
                ms.Write(data, 0, size);
            }
        }
        return ms.ToArray();
    }

    public void Download()
    {
        // This default root is replaced in DownloadCheck for the DEV, TEST, LIVE and QA server
        // types.
        mRootUrl = GameSettings.GetServerUri(GameSettings.Inst.ServerType);
        
        StartCoroutine(DownloadCheck());
    }

    public string GetPlatformName()
    {
        return "ANDROID";
    }
    
    public static string GetAssetbundleInfoPath()
    {
        return "assetbundleinfo/ANDROID/version";
    }

    public IEnumerator DownloadCheck()
    {
        UniversalAnalytics.LogScreenView("버전 체크 시작");

        // Waits for Unity's cache system to be ready before any request is made.
        while (!Caching.ready)
        {
            yield return null;
        }

        string versionUrl = string.Empty;

        switch (GameSettings.Inst.ServerType)
        {
            case EnvironmentType.DEV:
                {
                    mRootUrl = "http://dev.gamehost.example/assets/ANDROID/";
                    versionUrl = "http://dev.gamehost.example/assets/ANDROID/version.info";
                }
                break;

            case EnvironmentType.TEST:
                {
                    mRootUrl = "http://cdn.gamehost.example/e1/ph/assets/test/ANDROID/";
                    versionUrl = "http://cdn.gamehost.example/ph/assets/test/ANDROID/version.info";
                }
                break;

            case EnvironmentType.LIVE:
                {
                    mRootUrl = "http://cdn.gamehost.example/e1/ph/assets/live/ANDROID/";
                    versionUrl = "http://cdn.gamehost.example/ph/assets/live/ANDROID/version.info";
                }
                break;
            case EnvironmentType.QA:
                {
                    mRootUrl = "http://qa.gamehost.example/assets/ANDROID/";
                    versionUrl = "http://qa.gamehost.example/assets/ANDROID/version.info";
                }
                break;
        }

        // The empty root is only logged, and the check carries on with it.
        if (mRootUrl == string.Empty)
        {
            Debug.LogError("Server url is null!!!");
        }

        bool isDownloadCheck = true;
        // Without a network, the version check is skipped and OnFinish runs at once, leaving
        // mNewBuildNumber unchanged.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isDownloadCheck = false;
            OnFinish();
        }

        if (isDownloadCheck)
        {

            string verUrl = "http://dev.gamehost.example/VERSION_ANDROID.TXT";
            if (GameSettings.Inst.ServerType == EnvironmentType.TEST)
            {
                verUrl = "http://guest.gamehost.example/VERSION_ANDROID.TXT";
            }
            else if (GameSettings.Inst.ServerType == EnvironmentType.LIVE)
            {
                verUrl = "http://lb.gamehost.example/VERSION_ANDROID.TXT";
            }
            else if (GameSettings.Inst.ServerType == EnvironmentType.QA)
            {
                verUrl = "http://qa.gamehost.example/VERSION_ANDROID.TXT";
            }

            // A counter kept in PlayerPrefs is appended as a query string and incremented on each
            // run, so each launch requests a different URL: one run sends ?4 and the next ?5.
            int v = PlayerPrefs.GetInt("AAAAVersionText", 0);
            PlayerPrefs.SetInt("AAAAVersionText", v + 1);
            PlayerPrefs.Save();

            WWW w = new WWW(verUrl + "?" + v);

            // Time.deltaTime is summed every frame to give a 30-second timeout, after which the
            // wait stops even if the request is still running.
            float time = 0.0f;
            while (!w.isDone && string.IsNullOrEmpty(w.error))
            {
                time += Time.deltaTime;
                if (time > 30.0f)
                    break;

                yield return null;
            }

            // On timeout or error, the title screen is finished without a new build number, so
            // CheckVersion later returns true unless an earlier run set one.
            if (time > 30.0f || w.error != null || !w.isDone)
            {
                NewTitle.Self.OnDownloadFinish();
                yield break;
            }

            string[] buildNumbers = mBuildNumber.Split('.');
            // If the text holds an underscore, only the second piece is kept, e.g. "x_1.3.0" gives
            // "1.3.0"; text without one is used whole.
            string[] newV = w.text.Split('_');
            if (newV.Length > 1)
            {
                mNewBuildNumber = newV[1];
            }
            else
            {
                mNewBuildNumber = newV[0];
            }

            Debug.Log("New Version -> " + mNewBuildNumber);

            w.Dispose();

            UniversalAnalytics.LogScreenView("버전 체크 끝");

            yield return new WaitForSeconds(1);

			// The title screen is finished only after the server time request reports back.
			NewNetManager.Self.LoadServerDateTime((serverTime) => 
			{
				NewTitle.Self.OnDownloadFinish();
			});
        }

    }

    public static bool CheckVersion(bool force, Action callback)
    {
        if (mNewBuildNumber == string.Empty)
            return true;

        string[] buildNumbers = mBuildNumber.Split('.');
        string[] newNumbers = mNewBuildNumber.Split('.');
        // A server number with fewer than three parts is treated as up to date.
        if (newNumbers.Length < 3)
            return true;

        for (int i = 0; i < 3; ++i)
        {
            int utgBuild  = int.Parse(buildNumbers[i]);
            int srvBuild = int.Parse(newNumbers[i]);

            if (utgBuild > srvBuild)
                break;

            if (utgBuild < srvBuild)
            {
                NewMatch3Global.ShowUpgradePopup(force, callback);
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Needs mAssetBundleVersion set, and loads its entries one at a time in list order; on the
    /// first failed download it shows the error UI and stops, keeping the entries already added.
    /// </summary>
    public IEnumerator DownloadStart()
    {
        OnProgress(0);
        
		float labelDeltaTime = 0.0f;
		int c = 0;

        int count = 0;
		foreach (AssetBundleVersion.Info versionInfo in mAssetBundleVersion.versions)
		{
            // Adds one frame's delta per bundle; each time the total passes 0.8, the number of
            // dots after the label text cycles 1, 2, 3, 0.
            labelDeltaTime += Time.deltaTime;
            if (labelDeltaTime > 0.8f)
            {
                labelDeltaTime = 0.0f;
                c ++;
                c%=4;

                mDownloadCheckLabel.text = "\n\n\nVersion Check";
                for (int i=0; i<c; ++i)
                    mDownloadCheckLabel.text += ".";
            }

            // Cache version 0 is passed for every bundle, whatever the entry's own version.
            using (WWW w = WWW.LoadFromCacheOrDownload(mRootUrl + versionInfo.url, 0))
            {
                yield return w;
                Debug.Log(mRootUrl + versionInfo.url);
                if (w.error != null)
                {
                    Debug.Log(mRootUrl + versionInfo.url);
                    Debug.Log(w.error);
                    ShowErrorMessage("DownloadStart", mRootUrl + versionInfo.url, w.error);
                    w.Dispose();
                    yield break;
                }

                // List urls use "@@" in place of "/", so "stage@@a$3" becomes "stage/a$3".
                string path = versionInfo.url.Replace("@@", "/");
                if (path.Contains(kStageNameTag) || path.Contains(kTableNameTag) || path.Contains(kWorldNameTag))
                {
                    // Every asset in a tagged bundle gets its own entry, all sharing one
                    // AssetBundle; the stage tag is tested before table and world, so a path
                    // holding several tags files its assets under the first match.
                    var allAsset = w.assetBundle.LoadAll();
                    for (int i = 0; i < allAsset.Length; ++i)
                    {
                        var abRef = new AssetBundleRef(path, versionInfo.version);
                        abRef.assetBundle = w.assetBundle;
                        abRef.obj = allAsset[i];

                        if (abRef.obj == null)
                        {
                            Debug.Log(path);
                        }

                        if (path.Contains(kStageNameTag))
                        {
                            mAssetBundleRefs.Add(kStageNameTag + abRef.obj.name, abRef);
                        }
                        else if (path.Contains(kTableNameTag))
                        {
                            mAssetBundleRefs.Add(kTableNameTag + abRef.obj.name, abRef);
                        }
                        else if (path.Contains(kWorldNameTag))
                        {
                            mAssetBundleRefs.Add(kWorldNameTag + abRef.obj.name, abRef);
                        }
                    }
                }
                else
                {
                    // Other bundles get a single entry keyed by their path, holding the bundle's
                    // main asset.
                    var abRef = new AssetBundleRef(path, versionInfo.version);
                    abRef.assetBundle = w.assetBundle;
                    abRef.obj = w.assetBundle.mainAsset;

                    if (abRef.obj == null)
                    {
                        Debug.Log(path);
                    }

                    mAssetBundleRefs.Add(path, abRef);
                }

                w.Dispose();
            }

            // Progress is finished bundles over list size, e.g. 3 of 12 gives 0.25 and shows
            // "25%".
            OnProgress((++count) / (float)mAssetBundleVersion.versions.Count);
        }

        while (!Caching.ready)
        {
            yield return null;
        }

        OnFinish();
    }

	bool mIsDownloadRetry;
    #region Message
	UILabel mDownloadCheckLabel;
    void ShowConfirmdownloadPopup()
    {
		// On a retry, the confirmation step is skipped and downloading starts straight away.
		if (mIsDownloadRetry)
		{
			ShowConfirmdownloadOk();
			return;
		}

        UniversalAnalytics.LogScreenView("리소스 다운로드 안내 페이지");

		mDownloadCheckLabel.text = "download resources.";
		mDownloadBtns[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Reached by name from the confirm button wired up in SetDownloadUI.
    /// </summary>
    void ShowConfirmdownloadOk()
    {
        UniversalAnalytics.LogScreenView("리소스 다운로딩 페이지");

        mConfirmDownloadPrefabPath.SetActive(false);
        mDownloadPrefabPath.SetActive(true);


        StartCoroutine(DownloadStart());
    }

    /// <summary>
    /// Only resets the progress display; the panels stay as they are.
    /// </summary>
    void ShowConfirmdownloadCancel()
    {
        mProgressLabel.text = "0%";
        mProgressSlider.value = 0;
    }
    #endregion

    #region TimerOut
    void ShowErrorMessage(string type, string url, string error_code)
    {
        mDownloadPrefabPath.SetActive(false);
        SetDownloadErrorUI(type, url, error_code);
    }
    #endregion

    #region Progress & Finish
    UILabel mProgressLabel;
    UISlider mProgressSlider;
    public Action<float> onProgress;
    void OnProgress(float progress)
    {
        // The cast truncates, so 0.999 shows 99% and only 1.0 shows 100%.
        int percentage = (int)(progress * 100);
        mProgressLabel.text = percentage + "%";
        mProgressSlider.value = progress;

        if (onProgress != null)
        {
            onProgress(progress);
        }
    }
    void OnFinish()
    {
        mConfirmDownloadPrefabPath.SetActive(false);
        mDownloadPrefabPath.SetActive(false);

        // An empty list is put in place when none was set, so a following DownloadStart iterates
        // nothing.
        if(mAssetBundleVersion == null)
        {
            mAssetBundleVersion = new AssetBundleVersion();
        }
        // Clearing the flag makes the next ShowConfirmdownloadPopup ask for confirmation again.
        mIsDownloadRetry = false;

        StageDownloader.Self.StartDownload();
    }
    #endregion

    #region Load & Unload
    /// <summary>
    /// A missing asset is taken from the bundle's main asset on the first request; the bundle's
    /// data is then unloaded while the loaded asset is kept, so later calls return the cached
    /// object. An unknown key gives null.
    /// </summary>
    public UnityEngine.Object Get(string path)
    {
        AssetBundleRef abRef;
        if (mAssetBundleRefs.TryGetValue(path, out abRef))
        {
            if (abRef.obj == null)
            {
                abRef.obj = abRef.assetBundle.mainAsset;
                if (abRef.obj == null)
                {
                    Debug.Log("Retry -> " + path);
                    abRef.obj = abRef.assetBundle.mainAsset;
                }

                abRef.assetBundle.Unload(false);
            }

            return abRef.obj;
        }

        return null;
    }

	/// <summary>
	/// Paths containing "stage/", "table/" or "world/" map to the tag plus the file name without
	/// extension, e.g. "data/stage/s012.json" becomes "_STAGE_s012". Any other path leaves the key
	/// empty, which finds no entry unless one was stored under it, and so falls through to
	/// Resources.Load. A found object of a different type makes the cast throw.
	/// </summary>
	public static T Load<T>(string path) where T : UnityEngine.Object
	{		
        string type = string.Empty;
        if (path.Contains("stage/"))
        {
            type = kStageNameTag + System.IO.Path.GetFileNameWithoutExtension(path);
        }
        else if (path.Contains("table/"))
        {
            type = kTableNameTag + System.IO.Path.GetFileNameWithoutExtension(path);
        }
        else if (path.Contains("world/"))
        {
            type = kWorldNameTag + System.IO.Path.GetFileNameWithoutExtension(path);
        }

        var obj = Self.Get(type);
        if (obj != null)
        {
            return (T)obj;
        }

        return Resources.Load<T>(path);
	}
    #endregion

    #region Retry
	UIButton[] mDownloadBtns;
    public void SetDownloadUI(GameObject confirmDownloadPrefabPath, GameObject downloadPrefabPath)
    {
        mConfirmDownloadPrefabPath = confirmDownloadPrefabPath;
        mDownloadPrefabPath = downloadPrefabPath;

        Common.GO.SetLayer(confirmDownloadPrefabPath, LayerMask.NameToLayer("Default"));
        Common.GO.SetLayer(downloadPrefabPath, LayerMask.NameToLayer("Default"));

		UIButtonMessage msg;

		// Each button sends its message by method name to this GameObject, which is how
		// ShowConfirmdownloadOk and ShowConfirmdownloadCancel are reached.
		msg = confirmDownloadPrefabPath.transform.FindChild("btn_mint").GetComponent<UIButtonMessage>();
    	msg.target = gameObject;
    	msg.functionName = "ShowConfirmdownloadOk";
        
		msg = confirmDownloadPrefabPath.transform.FindChild("btn_quit").GetComponent<UIButtonMessage>();
		msg.target = gameObject;
		msg.functionName = "ShowConfirmdownloadCancel";
        
		mDownloadCheckLabel = confirmDownloadPrefabPath.transform.FindChild ("Label").GetComponent<UILabel>();

		mDownloadBtns = new UIButton[2];
		mDownloadBtns[0] = confirmDownloadPrefabPath.transform.FindChild("btn_mint").GetComponent<UIButton>();
		mDownloadBtns[1] = confirmDownloadPrefabPath.transform.FindChild("btn_quit").GetComponent<UIButton>();

		// Both buttons start hidden; ShowConfirmdownloadPopup and SetDownloadErrorUI show only the
		// first.
		mDownloadBtns[0].gameObject.SetActive(false);
		mDownloadBtns[1].gameObject.SetActive(false);

		mDownloadCheckLabel.text = "\n\n\nVersion Check";

        confirmDownloadPrefabPath.SetActive(false);

        mProgressLabel = downloadPrefabPath.transform.FindChild("percentage").GetComponent<UILabel>();
        mProgressSlider = downloadPrefabPath.transform.FindChild("progress_bg").GetComponent<UISlider>();

        downloadPrefabPath.SetActive(false);
    }

    public void SetDownloadErrorUI(string type, string url, string error_code)
    {
		// Re-targets the first button to RetryDownload, and the label shows the failed step, url
		// and error code.
		mDownloadBtns[0].GetComponent<UIButtonMessage>().functionName = "RetryDownload";
		mDownloadBtns[0].gameObject.SetActive(true);

		mDownloadCheckLabel.text = type + " Network connection failed. (" + url + ") code: " + error_code;
	
		UILabel[] labels = mDownloadBtns[0].GetComponentsInChildren<UILabel>();
		for (int i=0; i<labels.Length; ++i)
			labels[i].text = "retry";
    }

    /// <summary>
    /// Unload(true) also destroys the assets loaded from each bundle; null or destroyed bundles are
    /// skipped before the dictionary is emptied.
    /// </summary>
    public void ClearAssetBundle()
    {
        foreach (KeyValuePair<string, AssetBundleRef> item in mAssetBundleRefs)
        {
            if (item.Value.assetBundle)
                item.Value.assetBundle.Unload(true);
        }
        mAssetBundleRefs.Clear();
    }

    void RetryDownload()
    {
		// The flag makes the retry skip the confirmation step, and clearing lets DownloadStart add
		// the same keys again without Add throwing.
		mIsDownloadRetry = true;	
        ClearAssetBundle();

        mConfirmDownloadPrefabPath.SetActive(false);
        Download();
	}
	#endregion

    #region interface for single json file
    /// <summary>
    /// Returns a new instance of the stored prefab rather than the prefab itself, then unloads the
    /// bundle's data while keeping loaded assets; an unknown path gives null.
    /// </summary>
    public GameObject Load(string path)
    {
        AssetBundleRef abRef;
        if (mAssetBundleRefs.TryGetValue(path, out abRef))
        {
            if (abRef.obj == null)
                abRef.obj = abRef.assetBundle.mainAsset;
            GameObject go = abRef.obj as GameObject;
            go = Instantiate( go ) as GameObject;
            if (abRef.assetBundle)
                abRef.assetBundle.Unload(false);
            return go;
        }
        
        return null;
    }
    #endregion

    #region unload
    public void Unload(string url, int version, bool allObjects)
	{
        // Uses the same url-plus-version key as GetAssetBundle, and removes the entry after
        // unloading it.
        string key = url + version.ToString();

        AssetBundleRef abRef;
        if (mAssetBundleRefs.TryGetValue(key, out abRef))
		{
            abRef.assetBundle.Unload(allObjects);
            abRef.assetBundle = null;
            mAssetBundleRefs.Remove(key);
		}
    }
    #endregion

    #region private members
    /// <summary>
    /// Pairs a loaded bundle with one asset from it; version and url record the values it was
    /// created with.
    /// </summary>
    class AssetBundleRef
    {
        public AssetBundle assetBundle;
        public int version;
        public string url;
        public UnityEngine.Object obj;

        public AssetBundleRef(string strUrlIn, int intVersionIn) 
        {
            url = strUrlIn;
            version = intVersionIn;
        }
    };
    #endregion
}
