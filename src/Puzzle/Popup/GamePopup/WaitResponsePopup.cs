/*
 * Keeps one static instance on the scene object named "popup_loading" and shows or hides that
 * object as a waiting indicator. Open creates the instance on its first call; the instance's Start
 * then deactivates the object.
 */
using DG.Tweening;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Popup;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup {
  class WaitResponsePopup : MonoBehaviour {

    private static WaitResponsePopup Self = null;

    public static bool IsOpen() {
      if (Self == null) {
        return false;
      }

      // IsOpen checks activeSelf, so it returns true even if a parent object is inactive.
      return Self.gameObject.activeSelf;
    }

    public static void Create() {
      if (Self == null) {
        GameObject go = GameObject.Find("popup_loading");
        Self = go.AddComponent<WaitResponsePopup>();
      }
    }

    // ============================== //
    // OPEN POPUP
    // ============================== //
    public static void Open(float waitTime = 0) {
      if (Self == null) {
        Create();
      } else {
        Self.gameObject.SetActive(true);
      }
    }

    public static void Close() {
      if (Self == null)
        return;

      Self.gameObject.SetActive(false);
    }

    public static bool DoOpen() {
      if (Self == null) 
        return false;
       

      // DoOpen uses activeInHierarchy, so an inactive parent makes it return false.
      return Self.gameObject.activeInHierarchy;
    }

    void Start() {
      Self.gameObject.SetActive(false);
    }
  }
}
