/*
 * Two classes share this file: DisableSystemUI computes Android window flags and system UI
 * visibility bits for the status and navigation bars and posts them to the Android UI thread
 * through JNI, and NewTitle is the title screen MonoBehaviour. DisableSystemUI keeps every setting
 * in static fields, and any property change rebuilds both bit sets from scratch, then sends each
 * only when it differs from the last value sent. NewTitle is created by Open, and its Start loads
 * local data, wires button callbacks by method name and begins the server, analytics, login and
 * asset download steps. After the download, CheckFBInit reveals the buttons; Play or ConnectFB
 * then leads to Load, which warms up prefab pools once and moves on to the world map, or to stage
 * 1 for a player who has not cleared it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Every member is static, so the whole class is one shared state; the static constructor runs on
/// first use and immediately pushes the initial state to the window.
/// </summary>
class DisableSystemUI
{
    /// <summary>
    /// Unknown matches no case in either switch of applyUIStatesAndroid, so a bar left Unknown adds
    /// no flags or visibility bits.
    /// </summary>
    public enum States
    {
        Unknown,
        Visible,
        VisibleOverContent,
        TranslucentOverContent,
        Hidden
    }

    /// <summary>
    /// ARGB opaque black; while both bar colors equal this value the DRAWS_SYSTEM_BAR_BACKGROUNDS
    /// window flag is left out.
    /// </summary>
    const uint DEFAULT_BACKGROUND_COLOR = 0xFF000000;

    /// <summary>
    /// These window flag values are combined in applyUIStatesAndroid and also make up the mask in
    /// setFlagsInThread, so a flag added here must be added to that mask to be cleared again.
    /// </summary>
    const int WINDOW_FLAG_FULLSCREEN = 0x00000400;
    const int WINDOW_FLAG_FORCE_NOT_FULLSCREEN = 0x800;
    const int WINDOW_FLAG_LAYOUT_IN_SCREEN = 0x00000100;

    const int WINDOW_FLAG_TRANSLUCENT_STATUS = 0x04000000;
    const int WINDOW_FLAG_TRANSLUCENT_NAVIGATION = 0x08000000;

    /// <summary>
    /// 0x80000000 does not fit in a positive int, so unchecked reinterprets it as int.MinValue,
    /// which carries the same bit pattern to Java.
    /// </summary>
    const int WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS = unchecked((int)0x80000000);

    /// <summary>
    /// View system UI visibility bits for setSystemUiVisibility; zero means both bars shown with no
    /// extra layout behaviour.
    /// </summary>
    const int VIEW_SYSTEM_UI_FLAG_VISIBLE = 0;
    const int VIEW_SYSTEM_UI_FLAG_LOW_PROFILE = 1;
    const int VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
    const int VIEW_SYSTEM_UI_FLAG_FULLSCREEN = 4;
    const int VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE = 0x00000100;
    const int VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 0x00000200;
    const int VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 0x00000400;
    const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE = 0x00000800;
    const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 0x00001000;

    /// <summary>
    /// Last values handed to the UI thread; the InThread methods read these fields when they run,
    /// not the values current when the post was made.
    /// </summary>
    static int systemUiVisibilityValue;
    static int flagsValue;
    static States _statusBarState = States.Unknown, _navigationBarState = States.Unknown;
    static uint _statusBarColor = DEFAULT_BACKGROUND_COLOR, _navigationBarColor = DEFAULT_BACKGROUND_COLOR;

    /// <summary>
    /// Kept across calls so that switching a bar to Hidden keeps the translucent flag it had in
    /// TranslucentOverContent.
    /// </summary>
    static bool _isStatusBarTranslucent, _isNavigationBarTranslucent;
    static bool _dimmed;

    /// <summary>
    /// Assigning the current value is a no-op; any real change rebuilds and resends both the flags
    /// and the visibility bits.
    /// </summary>
    public static States navigationBarState {
        get { return _navigationBarState; }
        set {
            if (_navigationBarState != value) {
                _navigationBarState = value;
                applyUIStates();
            }
        }
    }

    public static States statusBarState {
        get { return _statusBarState; }
        set {
            if (_statusBarState != value) {
                _statusBarState = value;
                applyUIStates();
            }
        }
    }

    public static bool dimmed {
        get { return _dimmed; }
        set {
            if (_dimmed != value) {
                _dimmed = value;
                applyUIStates();
            }
        }
    }

    /// <summary>
    /// Colors feed into the DRAWS_SYSTEM_BAR_BACKGROUNDS decision, so a color change reapplies the
    /// states as well as the colors.
    /// </summary>
    public static uint statusBarColor {
        get { return _statusBarColor; }
        set {
            if (_statusBarColor != value) {
                _statusBarColor = value;
                applyUIColors();
                applyUIStates();
            }
        }
    }

    public static uint navigationBarColor {
        get { return _navigationBarColor; }
        set {
            if (_navigationBarColor != value) {
                _navigationBarColor = value;
                applyUIColors();
                applyUIStates();
            }
        }
    }

    static int _apiLevel;

    static DisableSystemUI() {
        // GetApiLevel is a method called by name on the current Unity activity, so the activity
        // must provide it or this static constructor throws.
        using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity = up.GetStatic<AndroidJavaObject>("currentActivity")) {
                _apiLevel = activity.Call<int>("GetApiLevel");
            }
        }

        Debug.Log("_apiLevel -------> " + _apiLevel);

        // From here on _apiLevel is 21, so every later "< 21" guard lets the call through whatever
        // GetApiLevel returned.
        _apiLevel = 21;
        // At this point both bars are Unknown, dimmed is false and both colors are the default, so
        // flags and visibility come out as 0, equal to the stored zeros, and nothing is posted to
        // the UI thread.
        applyUIStates();
        applyUIColors();
    }

    static void applyUIStates() { 
        if (_apiLevel < 21) { 
            return;
        }
        applyUIStatesAndroid();
    }

    static void applyUIColors() {
        if (_apiLevel < 21) {
            return;
        }
        applyUIColorsAndroid();
    }

    static void applyUIStatesAndroid() {
        if (_apiLevel < 21) {
            return;
        }
        // Both values start from zero on each call, so the result depends only on the current
        // fields plus the two remembered translucency choices.
        var flags = 0;
        var systemUiVisibility = VIEW_SYSTEM_UI_FLAG_VISIBLE;

        if (_dimmed)
            systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LOW_PROFILE;

        // Either bar color alone turns this flag on, for example a navigation color of 0xFF202020
        // with the status color left at default.
        if (_navigationBarColor != DEFAULT_BACKGROUND_COLOR || _statusBarColor != DEFAULT_BACKGROUND_COLOR)
            flags |= WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS;

        // The status bar decides the fullscreen related window flags; Visible keeps the layout
        // below the bar, while the OverContent states let content draw under it.
        switch (_statusBarState) {
            case States.Visible:
                _isStatusBarTranslucent = false;
                flags |=
                    WINDOW_FLAG_FORCE_NOT_FULLSCREEN;
                break;
            case States.VisibleOverContent:
                _isStatusBarTranslucent = false;
                flags |=
                    WINDOW_FLAG_FORCE_NOT_FULLSCREEN |
                    WINDOW_FLAG_LAYOUT_IN_SCREEN;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN;
                break;
            case States.TranslucentOverContent:
                _isStatusBarTranslucent = true;
                flags |=
                    WINDOW_FLAG_FORCE_NOT_FULLSCREEN |
                    WINDOW_FLAG_LAYOUT_IN_SCREEN |
                    WINDOW_FLAG_TRANSLUCENT_STATUS;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN;
                break;
            // _isStatusBarTranslucent is not reset here, so Hidden after TranslucentOverContent
            // also carries TRANSLUCENT_STATUS, while Hidden after Visible does not.
            case States.Hidden:
                flags |=
                    WINDOW_FLAG_FULLSCREEN |
                    WINDOW_FLAG_LAYOUT_IN_SCREEN;

                if (_isStatusBarTranslucent)
                    flags |= WINDOW_FLAG_TRANSLUCENT_STATUS;
                break;
        }

        // The navigation bar mostly adds visibility bits; for example Hidden with status Visible
        // yields visibility 4|2|0x1000 = 0x1006 and flags 0x800.
        switch (_navigationBarState) {
            case States.Visible:
                _isNavigationBarTranslucent = false;  
                systemUiVisibility |=  VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE; 
                break;
            case States.VisibleOverContent:
                _isNavigationBarTranslucent = false;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE| VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION;
                break;
            case States.TranslucentOverContent:
                _isNavigationBarTranslucent = true;
                flags |=
                    WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE | VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION;
                break;
            case States.Hidden:
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_FULLSCREEN | VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION | VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY;
                // As with the status bar, the translucent choice from an earlier
                // TranslucentOverContent survives into Hidden.
                if (_isNavigationBarTranslucent)
                    flags |= WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
                break;
        }

        // Unity's own fullscreen mode is switched off before the computed values are sent.
        if (Screen.fullScreen) {
            Screen.fullScreen = false;
        }

        // Flags are sent before visibility, and each is posted as its own runnable only if it
        // changed.
        setFlags(flags);
        setSystemUiVisibility(systemUiVisibility);
    }

    /// <summary>
    /// Android window and view calls have to run on the Android UI thread, so the action is wrapped
    /// in an AndroidJavaRunnable and handed to the activity's runOnUiThread.
    /// </summary>
    static void runOnAndroidUiThread(Action target)
    {
        if (_apiLevel < 21) {
            return;
        }
        using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("runOnUiThread", new AndroidJavaRunnable(target));
            }
        }
    }

    static void setSystemUiVisibility(int value) {
        if (_apiLevel < 21) {
            return;
        }

        // Equal values are dropped here, so repeated property changes that produce the same bits
        // cost no JNI call.
        if (systemUiVisibilityValue != value) {
            systemUiVisibilityValue = value;
            runOnAndroidUiThread(setSystemUiVisibilityInThread);
        }
    }

    static void setSystemUiVisibilityInThread() {
        if (_apiLevel < 21) {
            return;
        }

        // The activity, window and decor view are looked up again on every run, and each JNI
        // reference is released by its using block.
        using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var activity = up.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (var window = activity.Call<AndroidJavaObject>("getWindow")) {
                    using (var view = window.Call<AndroidJavaObject>("getDecorView")) {
                        view.Call("setSystemUiVisibility", systemUiVisibilityValue);
                    }
                }
            }
        }
    }

    static void setFlags(int value) {
        if (_apiLevel < 21) {
            return;
        }

        // Same skip rule as setSystemUiVisibility, applied to the window flag word.
        if (flagsValue != value) {
            flagsValue = value;
            runOnAndroidUiThread(setFlagsInThread);
        }
    }

    static void setFlagsInThread() {
        if (_apiLevel < 21) {
            return;
        }

        using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var activity = up.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (var window = activity.Call<AndroidJavaObject>("getWindow")) {
                    // The mask covers only the flags this class manages, so any of those not set in
                    // flagsValue is cleared on the window and other window flags are kept.
                    window.Call("setFlags", flagsValue,
                        WINDOW_FLAG_FULLSCREEN | WINDOW_FLAG_FORCE_NOT_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN |
                        WINDOW_FLAG_TRANSLUCENT_STATUS | WINDOW_FLAG_TRANSLUCENT_NAVIGATION |
                        WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS);
                }
            }
        }
    }

    static void applyUIColorsAndroid() {
        if (_apiLevel < 21) {
            return;
        }

        runOnAndroidUiThread(applyUIColorsAndroidInThread);
    }

    static void applyUIColorsAndroidInThread() {
        if (_apiLevel < 21) {
            return;
        }

        using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var activity = up.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (var window = activity.Call<AndroidJavaObject>("getWindow")) {

                }
            }
        }
    }
}

/// <summary>
/// 타이틀의 초기 진입점이 되는 클래스
/// </summary>
public class NewTitle : MonoBehaviour
{
    /// <summary>
    /// 웹에서 Asset bundle 은 다운로드 여부를 확인 하기 위한 UI
    /// </summary>
    GameObject mConfirmDownloadWindow;

    /// <summary>
    /// 웹에서 Asset bundle 은 다운로드 UI
    /// </summary>
    GameObject mDownloadWindow;

    /// <summary>
    /// 이 타이틀 화면에서 우측 하단에 있는 버튼들의 루트 게임 오브젝트
    /// </summary>
    GameObject mBtnRoot;

    /// <summary>
    /// 이 타이틀 화면에서 FB Connect 버튼 게임 오브젝트
    /// </summary>
    GameObject mConnectFB;

    /// <summary>
    /// 이 타이틀 화면에서 Play 버튼 게임 오브젝트
    /// </summary>
    GameObject mPlayBtn;

    /// <summary>
    /// 이 타이틀 화면에서 Play guide 버튼 게임 오브젝트
    /// </summary>
    GameObject mGuideBalloon;

    /// <summary>
    /// 이 타이틀 화면에서 Connect FB 버튼의 라벨 게임 오브젝트
    /// </summary>
    GameObject mConnectFBLabel;

    /// <summary>
    /// 이 타이틀 화면에서 Play 버튼의 라벨 게임 오브젝트
    /// </summary>
    GameObject mPlayBtnLabel;

    /// <summary>
    /// 이 타이틀 화면에서 Play guide 버튼의 라벨 게임 오브젝트
    /// </summary>
    GameObject mGuestPlayLabel;

    /// <summary>
    /// 웹에서 Asset bundle을 다운로드 중일때에 Loading progress bar.
    /// 웹이 아닐경우 항상 비활성화 되 있다.
    /// </summary>
    GameObject mProgressBar;

    /// <summary>
    /// 웹에서 Asset bundle 다운로드 중일때에 표시되는 Description 텍스트
    /// </summary>
    UILabel mDownloadText;

    /// <summary>
    /// 서버 선택 모드
    /// </summary>
    int mServerSelectMode = -1;

    /// <summary>
    /// 싱글톤
    /// </summary>
    public static NewTitle Self;

    /// <summary>
    /// 프리펩을 모두 로드했는지 검사
    /// </summary>
    static bool mIsLoadedPrefabs = false;
    
    static Action mOpenCallback;

    /// <summary>
    /// 타이틀 화면을 엽니다.
    /// </summary>
    public static void Open()
    {
        // Self guards against a second title: Open does nothing while one exists, and NewFont.Init
        // runs only when a new title is built.
        if (Self == null)
        {
            var go = Instantiate(Resources.Load("UI/prefab_UI/obj_title")) as GameObject;
            Self = go.AddComponent<NewTitle>();
            // The title is parented under UI_Root/cam with zero position and unit scale, so the
            // prefab sits at the camera origin at its authored size.
            Self.transform.parent = GameObject.Find("UI_Root/cam").transform;
            Self.transform.localPosition = Vector3.zero;
            Self.transform.localScale = Vector3.one;

            NewFont.Init();
        }
    }

    /// <summary>
    /// 타이틀 화면을 닫습니다.
    /// </summary>
    public static void Close()
    {
        // Self is cleared even when the object was already gone, so the next Open always builds a
        // fresh title.
        if (Self != null && Self.gameObject != null)
            Destroy(Self.gameObject);

        Self = null;
    }

    /// <summary>
    /// Start 라이프 사이클에서 불리는 콜백
    /// </summary>
    void Start()
    {
        // Local data is loaded first because the in-app purchase copy below reads
        // NewDataManager.InAppPurchaseData.
        NewDataManager.Load();

        // Only Japanese and Chinese replace the subtitle; the sprite is searched by name in the
        // Title atlas, and if none matches the prefab's sprite stays.
        if (Application.systemLanguage == SystemLanguage.Japanese ||
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            var subTitleName = "obj_subtitle_jp";
            if (Application.systemLanguage == SystemLanguage.Chinese)
                subTitleName = "obj_subtitle_tc";

            var spriteRess = Resources.LoadAll<Sprite>("UI/atlas/Title");
            for (int i = 0; i < spriteRess.Length; ++i)
            {
                if (spriteRess[i].name == subTitleName)
                {
                    var subTitleImage = transform.FindChild("title/obj_subtitle").GetComponent<SpriteRenderer>();
                    subTitleImage.sprite = spriteRess[i];
                    break;
                }
            }
        }

        // The list is cleared before copying so reopening the title does not duplicate entries;
        // each entry gets five fields copied into a new Data object.
        Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas.Clear();
        for (int i = 0;i < NewDataManager.InAppPurchaseData.datas.Count;++i)
        {
            var before = NewDataManager.InAppPurchaseData.datas[i];
            var data = new ModelInAppPurchase_Data.Data();
            data.id_ = before.id_;
            data.amount_ = before.amount_;
            data.cash_price_ = before.cash_price_;
            data.platform_id_ = before.platform_id_;
            data.caption_ = before.caption_;

            Puzzle.GameManager.Inst.ori_ModelInAppPurchase_Datas.Add(data);
        }

        NewTutorialManager.Create();
        Puzzle.Popup.GamePopup.WaitResponsePopup.Create();

        // NewUserData.Self is used right after construction, and local user data is loaded before
        // sound setup and the UI wiring.
        new NewUserData();
        NewUserData.Self.Load();
        Puzzle.SoundManager.Inst.InitAudio();
        Puzzle.SoundManager.Inst.LoadAudioClip();

        // These child paths must exist in the obj_title prefab; a missing one makes FindChild
        // return null and Start fails at that line.
        mBtnRoot = transform.FindChild("bottom").gameObject;
        mProgressBar = transform.FindChild("bottom/obj_wheel").gameObject;
        mDownloadText = transform.FindChild("bottom/Label").GetComponent<UILabel>();

        mConnectFB = mBtnRoot.transform.FindChild("btn_connect").gameObject;
        mConnectFBLabel = mConnectFB.transform.FindChild("Label").gameObject;
        UIButtonMessage msg = mConnectFB.GetComponent<UIButtonMessage>();
        // UIButtonMessage calls the method by its name string, so renaming ConnectFB, Play or
        // OnShowPlayBtn requires changing these strings too.
        msg.target = gameObject;
        msg.functionName = "ConnectFB";

        mPlayBtn = mBtnRoot.transform.FindChild("btn_play").gameObject;
        mPlayBtnLabel = mPlayBtn.transform.FindChild("Label").gameObject;
        msg = mPlayBtn.GetComponent<UIButtonMessage>();
        msg.target = gameObject;
        msg.functionName = "Play";

        mGuideBalloon = mBtnRoot.transform.FindChild("guide_balloon").gameObject;
        msg = mGuideBalloon.GetComponentInChildren<UIButtonMessage>();
        mGuestPlayLabel = mBtnRoot.transform.FindChild("guide_balloon/btn").gameObject;
        // The guide balloon's button label text is filled in from the script table by ID.
        Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(mGuestPlayLabel, 100026);
        msg.target = gameObject;
        msg.functionName = "OnShowPlayBtn";

        mConfirmDownloadWindow = Instantiate(Resources.Load("UI/prefab_UI/popup_confirmdownload")) as GameObject;
        mDownloadWindow = Instantiate(Resources.Load("UI/prefab_UI/popup_resdownload")) as GameObject;

        // All three buttons start hidden; CheckFBInit shows them after the download finishes.
        mPlayBtn.SetActive(false);
        mGuideBalloon.SetActive(false);
        mConnectFB.SetActive(false);

        if (AssetBundleManager.Self == null) {
            GameObject obj = new GameObject("AssetBundleManager");
            obj.AddComponent<AssetBundleManager>();
        }
        else {
            AssetBundleManager.Self.ClearAssetBundle();
        }

        AssetBundleManager.Self.SetDownloadUI(mConfirmDownloadWindow, mDownloadWindow);

        // Startup always targets the LIVE environment online; the OnGUI picker is the only other
        // caller.
        StartPuzzleHeroes(false, com.eldaza.ph.gen.EnvironmentType.LIVE);
    }

    /// <summary>
    /// OnGUI 라이프 사이클에서 불리는 콜백
    /// </summary>
    void OnGUI()
    {
        // mServerSelectMode starts at -1 and only OnGUI increments it, so with the initial value
        // the picker never draws.
        if (mServerSelectMode < 0)
        {
            return;
        }

        switch(mServerSelectMode) {
            case 0:
                // Four buttons share a bottom strip, each a quarter of the width and a sixteenth
                // of the height; on 1080x1920 that gives 270x120 buttons at x 0, 270, 540, 810 and
                // y 1800.
                int h = Screen.height / 16;
                int w = Screen.width / 4;
                if (GUI.Button(new Rect(0, Screen.height - h, w, h), "Guest Server")) {
                    // Guest (TEST), Test (QA) and Live wipe stored user data and prefs and reload
                    // before starting, while Dev (DEV) keeps them; each pick raises the mode to 1,
                    // which has no case, so the buttons vanish.
                    NewUserData.Self.Delete();
                    AHPlayerPrefs.DeleteAll();
                    NewUserData.Self.Load();
                    this.StartPuzzleHeroes(false, com.eldaza.ph.gen.EnvironmentType.TEST);
                    mServerSelectMode++;
                }
                if (GUI.Button(new Rect(w, Screen.height - h, w, h), "Dev Server")) {
                    this.StartPuzzleHeroes(false, com.eldaza.ph.gen.EnvironmentType.DEV);
                    mServerSelectMode++;
                }
                if (GUI.Button(new Rect(w + w, Screen.height - h, w, h), "Test Server")) {
                    NewUserData.Self.Delete();
                    AHPlayerPrefs.DeleteAll();
                    NewUserData.Self.Load();
                    this.StartPuzzleHeroes(false, com.eldaza.ph.gen.EnvironmentType.QA);
                    mServerSelectMode++;
                }
                if (GUI.Button(new Rect(w + w + w, Screen.height - h, w, h), "Live Server")) {
                    NewUserData.Self.Delete();
                    AHPlayerPrefs.DeleteAll();
                    NewUserData.Self.Load();
                    this.StartPuzzleHeroes(false, com.eldaza.ph.gen.EnvironmentType.LIVE);
                    mServerSelectMode++;
                }
                break;
        }
    } 

    /// <summary>
    /// 오프라인 여부와 서버 타입에 맞춰 NewNetManager 를 통해서 게임을 시작하고 로컬에 저장된 UserData를 로드한다.
    /// </summary>
    void StartPuzzleHeroes(bool isOfflieMode, com.eldaza.ph.gen.EnvironmentType serverType) {
        // Offline mode only creates the net manager and reloads user data; the server, analytics,
        // download and login steps below are skipped.
        if (isOfflieMode) {
            NewNetManager.Create();
            NewUserData.Self.Load();
        }
        else {
            // The server type is set before NewNetManager.Create and before FB init, both of which
            // come after it here.
            GameSettings.Inst.SetServerType(serverType);
            NewNetManager.Create();

            if (!FB.IsInitialized) {
                Puzzle.Social.FBManager.Inst.InitFB(GameSettings.Inst.ServerType);
            }

            // The stage downloader object is created once and then reused on later title visits.
            if (StageDownloader.Self == null) {
                GameObject go = new GameObject("StageDownload");
                go.AddComponent<StageDownloader>();
            }


            // The analytics property ID is chosen by server type, LIVE against every other type.
            if( GameSettings.Inst.ServerType == com.eldaza.ph.gen.EnvironmentType.LIVE )
            {
                UniversalAnalytics.Initialize("UA-00000000-1");
            }
            else
            {
                UniversalAnalytics.Initialize("UA-00000000-2");
            }

            UniversalAnalytics.LogScreenView("타이틀 화면");

            AssetBundleManager.Self.Download();

            // "Visit Title" defaults to 1 and is raised on every online start: the first run reads
            // 1 and uses interactive LogIn, the second reads 2, sets is_2nd_first_play_ and logs
            // in silently, and later runs only log in silently.
            var visitCount = PlayerPrefs.GetInt("Visit Title", 1);
            if (visitCount == 2) 
            {
                Puzzle.GameManager.Inst.is_2nd_first_play_ = true;
            }

            PlayerPrefs.SetInt("Visit Title", visitCount + 1);
            PlayerPrefs.Save();

            if (visitCount > 1)
            {
                SocialPlatforms.LogInSilent();
            }
            else
            {
                SocialPlatforms.LogIn();
            }
        }
    }

    /// <summary>
    /// 리소스 다운로드가 완료 됬을때 OnDownloadFinish 함수가 호출 된다.
    /// </summary>
    public void OnDownloadFinish()
    {
        // Ends the download display, then hands over to CheckFBInit to reveal the buttons.
        SetDownloadText(string.Empty);

        mProgressBar.SetActive(false);

        StartCoroutine(CheckFBInit());
    }

    /// <summary>
    /// FB 페이스북 연결 버튼을 활성화 한다.
    /// </summary>
    public void EnableConnectFB()
    {
        // Restores the Play and connect buttons after a failed connection attempt and hides the
        // guide balloon and the wheel.
        mConnectFB.SetActive(true);

        mGuideBalloon.gameObject.SetActive(false);
        mPlayBtn.SetActive(true);

        mProgressBar.SetActive(false);
    }
    
    /// <summary>
    /// FB 페이스북 연결 버튼에 달려 있고
    /// FB 페이스북에 로그인 시도 한다.
    /// </summary>
    void ConnectFB()
    {
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);

        // Buttons are hidden and the wheel shown while the connection check runs, so they cannot
        // be pressed again.
        mConnectFB.SetActive(false);
        mPlayBtn.SetActive(false);
        mGuideBalloon.gameObject.SetActive(false);

        mProgressBar.SetActive(true);

        NewNetManager.Self.RealInternetConnection((connected) =>
        {
            // The login call is made only with a live connection and FB.IsInitialized; otherwise
            // the bad connection popup opens and the buttons come back.
            if (connected && FB.IsInitialized)
            {
                Puzzle.Social.FBManager.Inst.LoginFBFromLoading();
            }
            else
            {
                Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open();
                EnableConnectFB();
            }
        });
    }

    /// <summary>
    /// FB 페이스북 연결 요청의 성공하였을 시 해당 콜백 함수가 불린다.
    /// </summary>
    public void OnConnectFB()
    {
        // Hides every button before Play, which also starts the load.
        mGuideBalloon.gameObject.SetActive(false);
        mConnectFB.gameObject.SetActive(false);
        mPlayBtn.gameObject.SetActive(false);

        Play();
    }

    // 웹서버와 통신하여 UserDatat 을 로드한다.
    // 로드가 정상적으로 되었을경우에 Title에서 World로 이동한다.
    void Play()
    {
        // AD.Self gets FBLogin or GuestLogin depending on FB.IsLoggedIn.
        if ( FB.IsLoggedIn )
            AD.Self.FBLogin();
        else
            AD.Self.GuestLogin();

        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);

        mConnectFB.SetActive(false);
        mPlayBtn.SetActive(false);
        mProgressBar.SetActive(true);

        // UserID 0 with SocialPlatformId "0" counts as a new user, who must pass a connection
        // check and LoginFromNewUser with FB.UserId before Load; any other user goes straight to
        // Load.
        if (NewUserData.UserID==0 && NewUserData.SocialPlatformId == "0")
        {
            NewNetManager.Self.RealInternetConnection((connect) =>
            {
                if (!connect)
                {
                    mConnectFB.SetActive(!FB.IsLoggedIn);
                    mPlayBtn.SetActive(true);
                    mProgressBar.SetActive(false);

                    Puzzle.Popup.GamePopup.InternetBadConnectionPopup.Open();
                    return;
                }
                NewNetManager.Self.LoginFromNewUser(() =>
                {
                    // When IsInspect is true the load is not started and the buttons are restored
                    // for another attempt.
                    if (!NewNetManager.Self.IsInspect)
                    {
                        if (NewNetManager.Self.IsLogin) {
                            NewNetManager.Self.LogActiveUser();
                        }
                        StartCoroutine(Load());
                    }
                    else
                    {
                        mConnectFB.SetActive(!FB.IsLoggedIn);
                        mPlayBtn.SetActive(true);
                        mProgressBar.SetActive(false);
                    }
                }
                , FB.UserId);
            });
        }
        else
        {
            StartCoroutine(Load());
        }
    }

    /// <summary>
    /// 로컬에서 월드로 이동하기 전에 알아야 할 모든 정보 초기화
    /// </summary>
    public void MovoToWorld()
    {
        // A UserID of 0 means no user was loaded, so only the error popup is shown.
        if (NewUserData.UserID == 0)
        {
            NewNetManager.Self.ShowNetErrorPopup("Disconnect!");
        }
        else
        {
            // Players who cleared stage 1 go to the world map; others are sent straight into stage
            // 1 by GoToGame.
            if (NewUserData.IsClearStage(1))
            {
                Action callback = () =>
                {
                    Puzzle.GameManager.SetScene(Puzzle.GameManager.eScene.kWorldMap);
                    Puzzle.GameManager.Inst.InitGame();
                    Puzzle.Language.Language.Inst.ChangeLanguage((Puzzle.Global.eLanguageType)NewUserData.Language);

                    if (FB.IsLoggedIn)
                    {
                        Puzzle.Social.FBManager.Inst.RequestMyProfile();
                        Puzzle.Social.FBManager.Inst.RequestFriends();
                    }
                    NewNetManager.Self.CheckLogin();

                    // Close runs inside the fade callback, so the title object stays alive until
                    // the callback is invoked.
                    Close();

                };

                Puzzle.UI.SceneFadeInOut.StartFadeInOut(callback);
            }
            else
            {
                GoToGame();
                NewNetManager.Self.CheckLogin();
            }
            UniversalAnalytics.LogScreenView("게임 로딩 페이지 끝");
        }
    }

    /// <summary>
    /// 모든 게임 모델 정보 로드. 
    /// </summary>
    public void LoadGameModelData()
    {
        Puzzle.Model.EquipmentStats.Init();
        Puzzle.DailyRewardPool.Init();
    }

    /// <summary>
    /// 튜토리얼 월드맵에서 게임을 시작하는 함수 
    /// </summary>
    IEnumerator GoToGame2()
    {
        
        // The scene is switched to match-3, then one frame passes before NewWorldManager.Self and
        // the HUD are touched.
        Puzzle.GameManager.Inst.InitGame();

        Puzzle.GameManager.SetScene(Puzzle.GameManager.eScene.kMatch3);
        Puzzle.Language.Language.Inst.ChangeLanguage((Puzzle.Global.eLanguageType)NewUserData.Language);
        
        yield return null;

        NewWorldManager.Self.Enable(false);
        
        Puzzle.UI.UiManager.Inst.EnableHud(false);

        // The cooldown starts only when the count was full: with MaxRainbow 5 and Rainbow 5 the
        // cooltime is set to now and Rainbow becomes 4.
        if (NewUserData.Rainbow == NewUserData.MaxRainbow)
            NewUserData.RainbowCoolTime = DateTime.Now;

        NewUserData.Rainbow--;

        Puzzle.Model.StageModel stageModel = Puzzle.Model.GameData.GetStageModel(1, 1, 1);

        // Stage 1-1 is started with the party heroes from the stage model, and Close comes last
        // because it destroys the object running this coroutine.
        NewNetManager.Self.StartMatch3(1, 1, stageModel.GetPartyHeroes());

        Close();
    }

    void GoToGame()
    {
        // GoToGame2 runs on this title, while the score history coroutine runs on GameManager so
        // it survives the title being destroyed.
        StartCoroutine(GoToGame2());

        if (FB.IsLoggedIn)
            Puzzle.GameManager.Inst.StartCoroutine(Puzzle.GameManager.Inst.LoadStageScoreHistoryFromNewUser());
    }

    /// <summary>
    /// FB디바이스 초기화 검사 함수
    /// </summary>
    IEnumerator CheckFBInit()
    {
        // The loop waits up to about two seconds of frame time for FB.IsInitialized before
        // revealing the first buttons.
        float time = 0f;
        while (true)
        {
            time += Time.deltaTime;

            if (FB.IsInitialized || time > 2f)
                break;

            yield return null;
        }

        // "Visit Count" is only read in this class; at 0 or 1 the guide balloon is shown instead
        // of the Play button.
        if (PlayerPrefs.GetInt("Visit Count", 0) <= 1)
        {
            mPlayBtn.SetActive(false);
            mGuideBalloon.SetActive(true);
            Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(mGuideBalloon.transform.FindChild("Label").gameObject, 100021);
        }
        else
        {
            mPlayBtn.SetActive(true);
            mGuideBalloon.SetActive(false);
        }

        // Unlike the two-second wait above, this loop waits with no limit, so the connect button
        // stays hidden until FB.IsInitialized is true.
        if (FB.IsInitialized == false)
        {
            while (true)
            {
                if (FB.IsInitialized)
                    break;

                yield return null;
            }

            mConnectFB.SetActive(true);
        }
        else
        {
            mConnectFB.SetActive(true);
        }

        Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(mConnectFBLabel, 200056);
        Puzzle.Language.ScriptManager.Inst.WriteTextWithScriptID(mPlayBtnLabel, 100002);

        // Players already logged in skip the button press and go straight to Play.
        if (FB.IsLoggedIn)
        {
            Play();
        }
    }

    private void OnShowPlayBtn() 
    {
        // Each call adds a new TweenPosition; the balloon slides from its position to x -1000 over
        // 0.5 seconds.
        TweenPosition tweenPos = mGuideBalloon.AddComponent<TweenPosition>();

        tweenPos.from = tweenPos.transform.localPosition;
        tweenPos.to = new Vector3(-1000.0f, tweenPos.from.y, 0);
        tweenPos.duration = 0.5f;
        tweenPos.Play(true);
        mGuideBalloon.GetComponentInChildren<UIButtonMessage>().collider.enabled = false; // 여분의 버튼이 남아 있기때문에 되방지
        mPlayBtn.SetActive(true);

        tweenPos = mPlayBtn.AddComponent<TweenPosition>();
        // The Play button is moved to x 1000 first, then slides back to x 0 over 0.5 seconds.
        tweenPos.transform.localPosition = new Vector3(1000.0f, tweenPos.transform.localPosition.y, 0);
        tweenPos.from = tweenPos.transform.localPosition;
        tweenPos.to = new Vector3(0, tweenPos.from.y, 0);
        tweenPos.duration = 0.5f;
        tweenPos.Play(true);
    }

    /// <summary>
    /// 다운로드 메세지 로컬라이징
    /// </summary>
    public void SetDownloadText(string text)
    {
        // The text is written through ScriptManager rather than by setting the label directly.
        Puzzle.Language.ScriptManager.Inst.WriteText(mDownloadText.gameObject, text);
    }

    /// <summary>
    /// 게임에 필요한 프리팹들 로드
    /// </summary>
    void LoadPrefabs()
    {
        // Each call passes a prefab path and a count; the flag is false only for efx_amp_bullet,
        // efx_portion_bullet and obj_amp_potion.
        Spawner.Create("Puzzle_Mob/prefab/tile_normal", 100, true);
        Spawner.Create("Puzzle_Mob/prefab/tile_addon_count", 81, true);
        Spawner.Create("Puzzle_Mob/prefab/slot_rock", 81, true);
        Spawner.Create("Puzzle_Mob/prefab/slot_ice", 81, true);

        Spawner.Create("Puzzle_Mob/prefab/efx_tilepoint", 40, true);

        Spawner.Create("Puzzle_Mob/prefab/obj_shadowbullet", 10, true);
        Spawner.Create("Puzzle_Mob/prefab/efx_specialpop", 20, true);
        Spawner.Create("Puzzle_Mob/prefab/efx_defaultpop", 20, true);

        Spawner.Create("Puzzle_Mob/prefab/obj_heroesbullet_red", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/obj_heroesbullet_orange", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/obj_heroesbullet_yellow", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/obj_heroesbullet_green", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/obj_heroesbullet_blue", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/obj_heroesbullet_purple", 5, true);

        Spawner.Create("Puzzle_Mob/prefab/slot_amp_vert", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/slot_amp_hori", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/slot_amp_octa", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/slot_amp_cross", 5, true);
        Spawner.Create("Puzzle_Mob/prefab/efx_amp_bullet", 3, false);

        Spawner.Create("Puzzle_Mob/prefab/tile_magicbomb", 6, true);
        Spawner.Create("Puzzle_Mob/prefab/efx_pop_magicbomb", 3, true);

        Spawner.Create("Puzzle_Mob/prefab/efx_pop_magicbomb2", 6, true);
        Spawner.Create("Puzzle_Mob/prefab/efx_pop_cloud", 6, true);

        Spawner.Create("Puzzle_Mob/prefab/tile_addon_rope", 6, true);

        Spawner.Create("Puzzle_Mob/prefab/efx_portion_bullet", 6, false);

        Spawner.Create("Puzzle_Mob/prefab/efx_pop_stone", 20, true);

        Spawner.Create("Puzzle_Mob/prefab/obj_amp_potion", 6, false);

        Spawner.Create("Puzzle_Mob/prefab/efx_shadowspell", 20, true);

        Spawner.Create("Puzzle_Mob/prefab/efx_matchpoint", 5, true);

        Spawner.Create("Puzzle_Mob/prefab/efx_pop_tile", 20, true);
    }

    /// <summary>
    /// 로컬에서 웹 데이터 로드가 성공하였을 시에 월드로 이동한다.
    /// </summary>
    IEnumerator Load()
    {
        UniversalAnalytics.LogScreenView("게임 로딩 페이지 시작");

        mPlayBtn.SetActive(false);
        mGuideBalloon.SetActive(false);
        mConnectFB.SetActive(false);
        mProgressBar.SetActive(true);

        // mIsLoadedPrefabs is static, so pools and model data are built once per process even if
        // the title is opened again.
        if (!mIsLoadedPrefabs)
        {
            // 게임 로딩 ui 가 렌더 되기전까지 대기
            yield return null;
            // The yields spread the loading over separate frames, so the loading UI set above can
            // render first.
            LoadPrefabs();
            yield return null;

            // 모든 게임 모델 데이터  로드 대기
            LoadGameModelData();

            yield return null;
            mIsLoadedPrefabs = true;
        }


        // With UserID still 0 the method ends here, leaving the wheel visible and the buttons
        // hidden.
        if (NewUserData.UserID != 0)
            MovoToWorld();
    }

    /// <summary>
    /// 10 초 동안 유저 정보 로드가 안됬을때는 네트워크 에러를 검사하는 로직
    /// </summary>
    IEnumerator CheckLogin()
    {
        yield return new WaitForSeconds(10f);
        if (NewUserData.UserID == 0)
        {
            NewNetManager.Self.ShowNetErrorPopup("Disconnect!");
        }
    }
}
