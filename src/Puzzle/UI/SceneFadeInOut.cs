/*
 * Drives a full-screen scene transition with a state machine run from Update. OutBlack fades a
 * black overlay in; OutIn shows the fade texture and loading object while the overlay fades out.
 * Stay waits, then runs the callback once; InBlack fades the overlay back in and hides the loading
 * items. In fades the overlay out and turns the camera off, ending in None. StartFadeInOut starts
 * the sequence through the static Self, so an instance must have run Awake first.
 */
using System;
using Common;
using Puzzle.Global;
using Puzzle.Language;
using UnityEngine;

namespace Puzzle.UI {
  public class SceneFadeInOut : MonoBehaviour {

    private float mTime;

    public UITexture mBlackTexture;

    public UITexture mFadeTexture;

    public UITexture mLoaingTexture;

    public UILabel mLoaingLabel;

    public GameObject mLoaingObj;

    public State mState = State.None;

    private Action mCallback;

    public float mFadeSpeed = 10;

    private Camera mCamera;

    private int mSelectedTip = -1;

    public static SceneFadeInOut Self;

    public enum State
    {
      OutBlack,
      OutIn,
      In,
      InBlack,
      Stay,
      None
    }
    void Awake() {
      SceneFadeInOut.Self = this;
      this.mState = State.None;
      this.mFadeTexture.width = 2048;
      this.mFadeTexture.height = 2048;
      this.mBlackTexture.width = 2048;
      this.mBlackTexture.height = 2048;
      // Uses the camera on the parent object and keeps it inactive until a fade starts.
      this.mCamera = base.transform.parent.camera;
      mCamera.gameObject.SetActive(false);
      mFadeTexture.gameObject.SetActive(false);
      mLoaingObj.SetActive(false);
    }

    void Start() {
      this.mFadeTexture.ResizeCollider();
    }

    void Update() {
      // mTime advances four units per real second, so Stay's 0.5 threshold is reached after about
      // 0.125 s.
      this.mTime += Time.deltaTime * 4.0f;
      switch (this.mState) {

        case State.In:
          this.FadeIn();
          return;

        case State.InBlack:
          this.FadeInBlack();
          return;

        case State.OutBlack:
          this.FadeOutBlack();
          return;

        case State.OutIn:
          this.FadeOutInBlack();
          return;

        case State.Stay:
          if ((double)this.mTime > 0.5) {
            if (this.mCallback != null) {
              // An exception thrown by the callback is logged instead of propagated, so the fade
              // still moves on to InBlack. The callback is cleared so it runs only once.
              try {
                this.mCallback();
              }
              catch (Exception exception) {
                ExceptionHandler.Self.HandleLog(exception.Message, exception.StackTrace, LogType.Error);
              }
              mCallback = null;
            }
            this.mTime = 0.0f;
            this.mState = State.InBlack;
          }
          break;
      }
    }

    /// <summary>
    /// Calling this during a fade restarts from OutBlack at the current overlay alpha and replaces
    /// any pending callback.
    /// </summary>
    public static void StartFadeInOut(System.Action callback = null) {
      SceneFadeInOut.Self.mState = SceneFadeInOut.State.OutBlack;
      ScriptManager.Inst.WriteTextWithScriptID(SceneFadeInOut.Self.mLoaingLabel.gameObject, 100025);
      SceneFadeInOut.Self.mTime = 0.0f;
      SceneFadeInOut.Self.mCallback = callback;

      SceneFadeInOut.Self.mCamera.gameObject.SetActive(true);
      SceneFadeInOut.Self.gameObject.layer = LayerMask.NameToLayer("SceneFadeInOut");
    }

    private void FadeInBlack() {
      Color tempColor = this.mBlackTexture.color;
      // Mathf.Lerp clamps t to 1. Once mTime reaches 2 (about 0.5 s), alpha becomes exactly 1 and
      // the check below passes.
      tempColor.a = Mathf.Lerp(tempColor.a, 1f, (this.mTime / 2));
      this.mBlackTexture.color = tempColor;
      if (tempColor.a >= 1.0f)        {
        this.mState = State.In;
        this.mTime = 0f;
        this.mFadeTexture.gameObject.SetActive(false);
        this.mLoaingObj.SetActive(false);
      }
    }

    private void FadeIn()  {
      Color tempColor = this.mBlackTexture.color;
      tempColor.a = Mathf.Lerp(tempColor.a, 0f, (this.mTime / 2));
      this.mBlackTexture.color = tempColor;
      if (tempColor.a <= 0f)  {
        this.mState = State.None;
        this.mTime = 0f;
        this.mCamera.gameObject.SetActive(false);
      }
      ScriptManager.Inst.WriteTextWithScriptID(SceneFadeInOut.Self.mLoaingLabel.gameObject, 100025);
    }

    /// <summary>
    /// Fades the out black.
    /// </summary>
    public void FadeOutBlack()
    {
      Color tempColor = this.mBlackTexture.color;
      // Here t is mTime itself, so this step finishes by mTime 1, about 0.25 s, twice as fast as
      // the InBlack step.
      tempColor.a = Mathf.Lerp(tempColor.a, 1f, this.mTime);
      this.mBlackTexture.color = tempColor;
      if (tempColor.a >= 1f)
      {
        this.mState = State.OutIn;
        this.mTime = 0f;
        this.mFadeTexture.gameObject.SetActive(true);
        this.mLoaingObj.SetActive(true);
      }
      ScriptManager.Inst.WriteTextWithScriptID(SceneFadeInOut.Self.mLoaingLabel.gameObject, 100025);
    }

    public void FadeOutInBlack()
    {
      Color tempColor = this.mBlackTexture.color;
      // Alpha reaches exactly 0 once mTime hits 1, so OutIn lasts about 0.25 s before the Stay
      // state begins.
      tempColor.a = Mathf.Lerp(tempColor.a, 0f, this.mTime);
      this.mBlackTexture.color = tempColor;
      if (tempColor.a <= 0f)
      {
        this.mTime = 0f;
        this.mState = State.Stay;
      }
      ScriptManager.Inst.WriteTextWithScriptID(SceneFadeInOut.Self.mLoaingLabel.gameObject, 100025);
    }
  } // class SceneFadeInOut
}
