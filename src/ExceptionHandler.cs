/*
 * Captures every Unity log message into an in-memory list and forwards errors and exceptions to
 * the server play-history log through NewNetManager. The component is the application log callback
 * only while it is enabled, and the static Self holds the most recently awakened instance. The
 * first HandleLog overload records and filters each message, then hands errors to the second
 * overload, which adds the build number and sends them. Update counts rapid taps to turn on the
 * mIsShow flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Puzzle.Global;
using Puzzle.Model;


public class ExceptionHandler : MonoBehaviour
{
	// 버전.
	public static readonly Version mVersion = new Version(1, 0);

	const int mMargin	= 20;

	// Error codes sent with HandleLog, next to the network ones (-30000, -30001).
	public enum eERROR
	{
		kWWWCustomError	= -30002,
	}

	struct ConsoleMessage
	{
		public readonly string	message;
		public readonly string	stackTrace;
		public readonly LogType	type;

		public ConsoleMessage(string message, string stackTrace, LogType type)
		{
			this.message	= message;
			this.stackTrace	= stackTrace;
			this.type		= type;
		}
	}

	List<ConsoleMessage>	mEntries = new List<ConsoleMessage>();
	/// <summary>
	/// Inset by mMargin on every side: on a 1080x1920 screen the rect is (20, 20, 1040, 1880).
	/// </summary>
	Rect					mWindowRect = new Rect(mMargin, mMargin, Screen.width - (mMargin * 2), Screen.height - (mMargin * 2));
	Vector2					mScrollPos;

	GUIContent	mClearLabel		= new GUIContent("Clear", "Clear the contents of the console.");
	GUIContent	mCollapseLabel	= new GUIContent("Collapse", "Hide repeated messages.");
	GUIContent	mHideLabel		= new GUIContent("Hide", string.Empty);

	bool mIsShow = false;
	bool mIsCollapse = false;

	int mClickCount = 0;
	float mClickTime = 0f;

	public static ExceptionHandler Self;

	void Awake()
	{
		Self = this;
	}

	void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
	}

	void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}

	void Update()
	{
		if (mIsShow == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Each tap refills a 0.2 second window. The eleventh tap, with every gap under 0.2
				// seconds, sets mIsShow, and a longer pause resets the count.
				mClickTime = 0.2f;
				mClickCount++;

				if (mClickCount > 10)
				{
					mIsShow = true;
				}
			}

			mClickTime -= Time.deltaTime;
			if (mClickTime < 0f)
			{
				mClickCount = 0;
			}
		}
	}
    
	public void HandleLog(string message, string stackTrace, LogType type)
	{
		ConsoleMessage entry = new ConsoleMessage(message, stackTrace, type);

		// Stored before the filter below, so the two skipped engine messages still appear in
		// mEntries.
		mEntries.Add(entry);

        if (type == LogType.Exception || type == LogType.Error)
        {
            if (message.Contains("PlayerLoop called recursively!"))
            {
                return;
            }

            if (message.Contains("An invalid object handle was used"))
            {
                return;
            }

            stackTrace = "[ANDROID] -> " + stackTrace;
            this.HandleLog(message, stackTrace, -10001, "Game Error");
        }
    }

    public void HandleLog(string message, string stackTrace, int errorCode, string method)
    {
        NewNetManager.Self.LogPlayHistory(string.Empty
            , string.Format("[{0}] => {1}\n{2}", AssetBundleManager.mBuildNumber, message, stackTrace), errorCode, method, false);
    }
}
