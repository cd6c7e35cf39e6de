/*
 * Maps a deployment environment (LIVE, DEV, TEST, QA) to the API server address, the Facebook
 * canvas app URL and app ID, and the log server host that the rest of the game uses. A lazily
 * created singleton stores the current environment, which SetServerType changes. Its instance
 * getters pass that stored value to static lookups, and other code can also call those lookups
 * with an explicit environment. Each static lookup is a switch whose unmatched values fall back to
 * the TEST entry.
 */
using UnityEngine;
using com.eldaza.ph.gen;

public class GameSettings
{
	private const string kAssetName = "GameSettings";
	private const string kAssetPath = "Resources/gameSettings";
	private const string kAssetExtension = ".asset";

	// APIサーバのURL
	private const string kServerUrlLive = "http://game-live.example/";
	private const string kServerUrlDev = "http://game-dev.example/";
	private const string kServerUrlTest = "http://game-guest.example/";
	private const string kServerUrlQA = "http://game-test.example/";
	private const string kServerUriParts = "ph-spring/api/endpoint";
	
	// FACEBOOK基盤のURL
	private const string kFbAppUrlLive = "https://apps.facebook.com/example_app";
	private const string kFbAppUrlDev = "https://apps.facebook.com/example_app_dev";
	private const string kFbAppUrlTest = "https://apps.facebook.com/example_app_guest";
	private const string kFbAppUrlQA = "https://apps.facebook.com/example_app_test";

	private const string kFbAppIdLive = "YOUR_FB_APP_ID_LIVE";
	private const string kFbAppIdDev = "YOUR_FB_APP_ID_DEV";
	private const string kFbAppIdTest = "YOUR_FB_APP_ID_TEST";
	private const string kFbAppIdQA = "YOUR_FB_APP_ID_QA";

    private const string kLogServerHostLive = "live-client";
    private const string kLogServerHostDev = "dev-client";
    private const string kLogServerHostTest = "qa-client";

    private const string kLogServerUrl = "http://203.0.113.10/logger.php";

	private static GameSettings inst_;

	/// <summary>
	/// Environment the instance getters use until SetServerType changes it. It starts as TEST, so
	/// anything read before configuration resolves to the TEST entries.
	/// </summary>
	private EnvironmentType server_type_ = EnvironmentType.TEST;

	/// <summary>
	/// Created on first access with no locking. Every later call returns the same object, so the
	/// environment set through it is shared across the whole program.
	/// </summary>
	public static GameSettings Inst {
		get {
			if (inst_ == null) {
				inst_ = new GameSettings();
			}
			return inst_;
		}
	}

	public EnvironmentType ServerType {
		get {
			return server_type_;
		}
	}

	public void SetServerType(EnvironmentType server_type)
	{
		server_type_ = server_type;
	}

	public string GetServerUri()
	{
		return GetServerUri(server_type_);
	}

	public string GetFacebookAppUrl()
	{
		return GetFacebookAppUrl(server_type_);
	}

	public string GetFacebookAppId()
	{
		return GetFacebookAppId(server_type_);
	}

	public static string GetServerUri(EnvironmentType server_type)
	{
		// Appends the endpoint path to the environment's base URL. The base constants end in a
		// slash, so no separator is added here, and a base without one would run the two parts
		// together.
		return GetServerUrl(server_type) + kServerUriParts;
	}

	public string GetServerUrl()
	{
		return GetServerUrl(server_type_);
	}

    public string GetLogServerHost()
    {
        // QA has no case here, so QA and any unlisted value fall through to the test log host
        // after the switch.
        switch (server_type_)
        {
            case EnvironmentType.LIVE:
                return kLogServerHostLive;
            case EnvironmentType.DEV:
                return kLogServerHostDev;
            case EnvironmentType.TEST:
                return kLogServerHostTest;
        }
        return kLogServerHostTest;
    }

    public string GetLogServerUrl()
    {
        // Every environment gets the same logging URL; only the host name from GetLogServerHost
        // varies.
        return kLogServerUrl;
    }

    public static string GetServerUrl(EnvironmentType server_type)
    {
		switch( server_type )
		{
			case EnvironmentType.LIVE:
				return kServerUrlLive;
			case EnvironmentType.DEV:
				return kServerUrlDev;
			case EnvironmentType.TEST:
				return kServerUrlTest;
			case EnvironmentType.QA:
				return kServerUrlQA;
		}
		return kServerUrlTest;
    }

	public static string GetFacebookAppUrl(EnvironmentType server_type)
	{
		switch( server_type )
		{
			case EnvironmentType.LIVE:
				return kFbAppUrlLive;
			case EnvironmentType.DEV:
				return kFbAppUrlDev;
			case EnvironmentType.TEST:
				return kFbAppUrlTest;
			case EnvironmentType.QA:
				return kFbAppUrlQA;
		}
		return kFbAppUrlTest;
	}

	public static string GetFacebookAppId(EnvironmentType server_type)
	{
		switch( server_type )
		{
			case EnvironmentType.LIVE:
				return kFbAppIdLive;
			case EnvironmentType.DEV:
				return kFbAppIdDev;
			case EnvironmentType.TEST:
				return kFbAppIdTest;
			case EnvironmentType.QA:
				return kFbAppIdQA;
		}
		return kFbAppIdTest;
	}
}
