/*
 * Posts Facebook Open Graph actions for three game events: placing first on a stage, entering a
 * new episode, and a hero level-up. Each public method returns at once when the user is not logged
 * in. Otherwise it picks the app namespace from the server environment and builds a localized
 * title by replacing script tags with format markers. It then fills og: and al: metadata,
 * serializes the object to JSON with MiniJSON, and POSTs it to /me/{namespace}:{action}. The
 * callback ignores the response.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using Puzzle;
using Puzzle.Language;
using com.eldaza.ph.gen;


public class OpenGraphManager
{

    private static FacebookDelegate fbCB_HeroLevelUpShare;
    private static FacebookDelegate fbCB_EpisodeOpenShare;
    private static FacebookDelegate fbCB_StageFirstPlaceShare;

    public OpenGraphManager()
    {
        
    }
    
	/// <summary>
	/// Maps the current server environment to the namespace prefix used in object types and action
	/// paths. Any unlisted environment falls through to string.Empty.
	/// </summary>
	static string GetAppName()
	{
        switch (GameSettings.Inst.ServerType)
        {
            case EnvironmentType.DEV:
                return "puzzlehero_dev";
            case EnvironmentType.TEST:
                return "puzzlehero_test";
            case EnvironmentType.LIVE:
                return "puzzlehero";
            case EnvironmentType.QA:
                return "puzzlehero_qa";
        }

        return string.Empty;
    }

    public static string GetShareLinkUrl()
    {
        return "https://fb.me/YOUR_APP_LINK_ID";
    }

    /// <summary>
    /// Inserts the image file name into a fixed image path that carries a version query string.
    /// </summary>
    static string GetImgUrl(string img)
	{
        return string.Format("https://images.puzzlegame.example/e1/ph/images/og/{0}?v=1", img);
	}
	
	// POST: 스테이지 클리어 후 1등 한 경우 
	public static void Beat(int stage)
	{
		// When not logged in, nothing is built or sent.
		if(!FB.IsLoggedIn)
			return;
		
		string appName = GetAppName();
		
		// Android Package ID
		var AndroidPackage = new Dictionary<string, string>();
		AndroidPackage["al:android:package"]	= "com.eldaza.puzzleheroes";
		
		// Apple IOS App URI
		var IOSUrl = new Dictionary<string, string>();
		IOSUrl["al:ios:url"]					= GetShareLinkUrl();
		
		// Facebook Web URL
		var WebUrl = new Dictionary<string, string>();
        WebUrl["al:web:url"]					= GetShareLinkUrl();


        // 1. 스테이지 올클리어 1등 !!
        string title = string.Format(Puzzle.Language.ScriptManager.Inst.GetTextWithScriptID(500120).Replace("<r>stageNumber</r>", "{0:N0}"), stage) ;
        string description = Puzzle.Language.ScriptManager.Inst.GetTextWithScriptID(500121);

        // Open Graph Object
        var fbObject = new Dictionary<string, string>();
		fbObject["og:app_id"]      = FB.AppId;
        fbObject["og:image"]       = GetImgUrl("og_first_place.png");
        fbObject["og:title"]       =  title;
		// The type suffix first_place matches the key used in fbParams, so the posted object and
		// its parameter line up.
		fbObject["og:type"]        = appName + ":first_place";
        fbObject["og:description"] =  description;

        // Platform Specific Metadata		
        fbObject["al:android"]     = Facebook.MiniJSON.Json.Serialize(AndroidPackage);
        fbObject["al:web"]         = Facebook.MiniJSON.Json.Serialize(IOSUrl);
        fbObject["al:ios"]         = Facebook.MiniJSON.Json.Serialize(WebUrl);


        // Prepare Params Dictionary
        var fbParams = new Dictionary<string, string>();
		// Nested metadata is serialized twice. The inner dictionaries become JSON strings inside
		// fbObject, and fbObject becomes a JSON string under the parameter key.
		fbParams["first_place"]    = Facebook.MiniJSON.Json.Serialize(fbObject);

        Debug.Log(fbParams["first_place"]);
		
		// Invoke POST on User Object
		FB.API(string.Format("/me/{0}:become", appName), HttpMethod.POST, (FBResult r) =>
		{
		}, fbParams);
	}
        
	// POST: 신규 에피소드 진입 
	public static void Enter(int episode)
	{
		if(!FB.IsLoggedIn)
			return;
		
		string appName = GetAppName();

        // 2. 에피소드 신규
        string title = Puzzle.Language.ScriptManager.Inst.GetTextWithScriptID(500100).Replace("<r>episodeName</r>","{0}");
        // Episode names are looked up by offset from 110001: episode 1 reads 110001 and episode 3
        // reads 110003.
        string episodeName = ScriptManager.Inst.GetTextWithScriptID(episode-1 + 110001);
        title = string.Format(title, episodeName);

        // Android Package ID
        var AndroidPackage = new Dictionary<string, string>();
        AndroidPackage["al:android:package"] = "com.eldaza.puzzleheroes";

        // Apple IOS App URI
        var IOSUrl = new Dictionary<string, string>();
        IOSUrl["al:ios:url"]                 = GetShareLinkUrl();

        // Facebook Web URL
        var WebUrl = new Dictionary<string, string>();
        WebUrl["al:web:url"]                 = GetShareLinkUrl();

        // Open Graph Object
        var img = string.Format("og_open_episode_{0:0000}.png", episode);
        var fbObject = new Dictionary<string, string>();
        fbObject["og:app_id"]                = FB.AppId;
        fbObject["og:image"]                 = GetImgUrl(img);
        fbObject["og:title"]                 = title;
        fbObject["og:type"]                  = appName + ":new_episode";
        fbObject["og:description"]           = ScriptManager.Inst.GetTextWithScriptID(500008);

        // Platform Specific Metadata		
        fbObject["al:android"]               = Facebook.MiniJSON.Json.Serialize(AndroidPackage);
        fbObject["al:web"]                   = Facebook.MiniJSON.Json.Serialize(IOSUrl);
        fbObject["al:ios"]                   = Facebook.MiniJSON.Json.Serialize(WebUrl);

        // Prepare Params Dictionary
        var fbParams = new Dictionary<string, string>();
        // The key new_episode matches the :new_episode type set on the object.
        fbParams["new_episode"]              = Facebook.MiniJSON.Json.Serialize(fbObject);

        // Invoke POST on User Object
        FB.API(string.Format("/me/{0}:open", appName), HttpMethod.POST, (FBResult r) =>
        {
        }, fbParams);
        
	}
	
	// POST: 영웅 레벨업
	public static void LevelUp(Puzzle.Global.eHeroType type, int lv)
    {
	
		if(!FB.IsLoggedIn)
			return;
		
		string appName = GetAppName();
		
		// Hero names are looked up from 300009 by type: type 1 reads 300009 and type 2 reads
		// 300010.
		string heroName = ScriptManager.Inst.GetTextWithScriptID(300009 + ((int)type-1));
		
		string achieved = ScriptManager.Inst.GetTextWithScriptID(500110);
		// The two placeholders are filled one at a time. Each Format consumes its {0} before the
		// next Replace inserts a new one, so the template may list the tags in either order.
		achieved = string.Format(achieved.Replace("<r>heroLevel</r>", "{0}"), lv);
		achieved = string.Format(achieved.Replace("<r>heroName</r>", "{0}"), heroName);

		// Both parts are padded to at least two digits: type 3 at level 12 gives
		// og_hero_03_12.png. Level 100 keeps all three digits.
		string img = string.Format("og_hero_{0:00}_{1:00}.png", (int)type, lv);
		
		// Android Package ID
		var AndroidPackage = new Dictionary<string, string>();
		AndroidPackage["al:android:package"]	= "com.eldaza.puzzleheroes";
		
		// Apple IOS App URI
		var IOSUrl = new Dictionary<string, string>();
		IOSUrl["al:ios:url"]					= GetShareLinkUrl();
		
		// Facebook Web URL
		var WebUrl = new Dictionary<string, string>();
        WebUrl["al:web:url"]					= GetShareLinkUrl();
		
		
		// Open Graph Object
		var fbObject = new Dictionary<string, string>();
		fbObject["og:app_id"]      = FB.AppId;
		fbObject["og:image"]       = GetImgUrl(img);
		fbObject["og:title"]       = achieved;
		fbObject["og:type"]        = appName + ":hero";
        fbObject["og:description"] = ScriptManager.Inst.GetTextWithScriptID(500008);

        // Platform Specific Metadata		
        fbObject["al:android"]     = Facebook.MiniJSON.Json.Serialize(AndroidPackage);
        fbObject["al:web"]         = Facebook.MiniJSON.Json.Serialize(IOSUrl);
        fbObject["al:ios"]         = Facebook.MiniJSON.Json.Serialize(WebUrl);


        // Prepare Params Dictionary
        var fbParams = new Dictionary<string, string>();
		// The key hero matches the :hero type on the object.
		fbParams["hero"]    = Facebook.MiniJSON.Json.Serialize(fbObject);
		
		// Invoke POST on User Object
		FB.API(string.Format("/me/{0}:level_up", GetAppName()), HttpMethod.POST, (FBResult r) =>
				{
		}, fbParams);
	}
	
	public static void LimitedCostume()
	{
	}

}
