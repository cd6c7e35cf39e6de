// Stand-in for the Universal Analytics plug-in (Google Analytics for Unity): accepts each hit and logs one line.
using UnityEngine;

public static class UniversalAnalytics
{
	static string tracking_id_ = string.Empty;

	/// <summary>
	/// Initialize only keeps the id and logs it, and the Log methods only print a line; unlike the
	/// plug-in, nothing here sends a hit to Google Analytics.
	/// </summary>
	public static void Initialize(string trackingId)
	{
		tracking_id_ = trackingId;
		Debug.Log("UniversalAnalytics.Initialize " + trackingId);
	}

	public static void LogScreenView(string screenName)
	{
		Debug.Log("UniversalAnalytics.LogScreenView " + screenName);
	}

	public static void LogEvent(string category, string action)
	{
		Debug.Log(string.Format("UniversalAnalytics.LogEvent {0} / {1}", category, action));
	}

	public static void LogEvent(string category, string action, string label)
	{
		Debug.Log(string.Format("UniversalAnalytics.LogEvent {0} / {1} / {2}", category, action, label));
	}

	public static void LogEvent(string category, string action, long value)
	{
		Debug.Log(string.Format("UniversalAnalytics.LogEvent {0} / {1} = {2}", category, action, value));
	}

	public static void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log(string.Format("UniversalAnalytics.LogEvent {0} / {1} / {2} = {3}", category, action, label, value));
	}

	public static void LogCommerce(string item, string price)
	{
		Debug.Log(string.Format("UniversalAnalytics.LogCommerce {0} at {1}", item, price));
	}
}
