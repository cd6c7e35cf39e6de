/*
 * Keeps the game's background music in step with other audio on Android through a static Java
 * helper class reached via AndroidJavaClass. Start registers the native callback listener, which
 * first creates a persistent "AndroidMusicHandler" GameObject carrying this component. Start also
 * launches a loop that asks the Java side for the audio focus state every two seconds, turning the
 * game's BGM off while other music is reported and on otherwise. OnChangedState applies the same
 * switch when given a state string, and OnApplicationPause forwards pause and resume to a second
 * Java class as 0 or 1.
 */
using System;
using UnityEngine;
using System.Collections;

using DG.Tweening;

using System.Collections.Generic;

public class AndroidBackgroundMusic : MonoBehaviour {
    public delegate void MusicPlayStateChanged(string state);
    public static System.Action<string> OnMusicPlayStateChanged;
    /// <summary>
    /// Static, so every instance shares one receiver object, and its Unity null check prevents
    /// creating a second one.
    /// </summary>
    static GameObject androidMessageReceiver = null;

    private static AndroidJavaClass _androidAudioListener;
    private static AndroidJavaClass AndroidAudioListener
    {
        get
        {
            // Created on first use and cached for all later calls.
            return _androidAudioListener ?? (_androidAudioListener = new AndroidJavaClass("com.eldaza.puzzleheroes.AudioFocusChangeListenerService"));
        }
    }

    /// <summary>
    /// -1 matches neither 0 nor 1, so the first OnApplicationPause call always reaches the Java
    /// side.
    /// </summary>
    private int mPauseState = -1;

    static bool IsAndroidMusicPlaying()
    {
        int playing = AndroidAudioListener.CallStatic<int>("GetAudioFocusState");
        Debug.Log(playing);
        // Any focus state other than 1 counts as other music playing: 1 gives false, while 0 or 2
        // give true.
        return playing != 1;
    }

    static void RegisterUnityAndroidCallbackListener()
    {
        if (androidMessageReceiver)
            return;

        // The component added here runs its own Start, but this field is already set by then, so
        // its register call returns at the check above and the native registration happens once.
        androidMessageReceiver = new GameObject("AndroidMusicHandler");
        androidMessageReceiver.AddComponent<AndroidBackgroundMusic>();

        AndroidAudioListener.CallStatic("RegisterUnityAndroidCallbackListener");
    }

    static void UnregisterUnityAndroidCallbackListener()
    {
        if (androidMessageReceiver)
            Destroy(androidMessageReceiver);

        AndroidAudioListener.CallStatic<int>("UnregisterUnityAndroidCallbackListener");
    }

    public static void DisableFMOD()
    {
        AndroidAudioListener.CallStatic("stopFMOD");
    }

    public static void EnableFMOD()
    {
        AndroidAudioListener.CallStatic("startFMOD");
    }

    public static bool IsMusicActive
    {
        get
        {
            // Off Android this is always false, so the polling loop keeps BGM enabled there.
            if (Application.platform == RuntimePlatform.Android)
            {
                return IsAndroidMusicPlaying();
            }
            else
            {
                return false;
            }
        }
    }

    public void OnChangedState(string state)
    {
        Debug.Log("OnChangedState state: " + state);
        // Only the exact string "1" enables BGM; any other value, null included, falls to the
        // default case and disables it.
        switch (state)
        {
            case "1":
                {

                    Puzzle.SoundManager.Inst.EnableBgmFromBGM(true);
                    break;
                }

            default:
                {

                    Puzzle.SoundManager.Inst.EnableBgmFromBGM(false);
                    break;
                }
        }
    }

    public static void UnregisterAndroidCallbackListener()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UnregisterUnityAndroidCallbackListener();
        }
    }

	void Start () 
    {
        DontDestroyOnLoad(gameObject);
        OnApplicationFocus(true);
        RegisterUnityAndroidCallbackListener();

        StartCoroutine(Check());
	}

    public void OnApplicationQuit()
    {
        UnregisterUnityAndroidCallbackListener();
    }

    IEnumerator Check()
    {
        while(true)
        {
            // The wait comes before each check, so the first check happens two seconds after
            // Start; the loop runs until the GameObject is destroyed or deactivated.
            yield return new WaitForSeconds(2.0f);

            if (IsMusicActive)
            {
                Puzzle.SoundManager.Inst.EnableBgmFromBGM(false);
            }
            else
            {
                Puzzle.SoundManager.Inst.EnableBgmFromBGM(true);
            }
        }
    }

    /// <summary>
    /// e.g. 어플 안에서 특정 액티비티, 타 어플로 나갔을때
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        // Paused maps to 0 and resumed to 1; a repeat of the current state is dropped by the check
        // below.
        int state = 1;

        if (pauseState)
        {
            state = 0;
        }

        if ( mPauseState == state) return;

        mPauseState = state;

        if (_PHMainActivity == null)
        {
            // Looked up once and kept in the static field declared below.
            _PHMainActivity = new AndroidJavaClass("com.eldaza.puzzleheroes.PHMainActivity");
        }

        _PHMainActivity.CallStatic("Pause", mPauseState);
    }

    static AndroidJavaClass _PHMainActivity = null;

    private void OnApplicationFocus(bool focusStatus)
    {
    }


}
