/*
 * Drives the message-center button and its unread-count badge. Create attaches the component and
 * stores the badge and button objects, so it must run before Start builds the button from bt_go_.
 * UpdateMessageCenter redraws the badge whenever the count changes. A click passes through
 * tutorial, server-inspection, login and open-popup checks before the message-center popup opens,
 * and the button stays disabled until that popup's callback re-enables it.
 */
using UnityEngine;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;
using Puzzle.Social;

namespace Puzzle.UI
{
public class MsgCenter : MonoBehaviour
{
    NguiButton btn_;
    GameObject bt_go_;
    GameObject count_go_;
    GameObject count_label_;
    int msg_count_;
    /// <summary>
    /// msg_count_ stays 0 until UpdateMessageCenter is called, so the first badge drawn from Start
    /// is hidden.
    /// </summary>
    public static MsgCenter Create(GameObject go, GameObject msg_go, GameObject msg_label, GameObject bt_go)
    {
        MsgCenter obj = go.AddComponent<MsgCenter>();
        obj.count_go_ = msg_go;
        obj.count_label_ = msg_label;
        obj.bt_go_ = bt_go;

        return obj;
    }

    void Start()
    {
        btn_ = new NguiButton(bt_go_, gameObject, "OnBtnMsgMsgCenter");
        SetVisible(true);
    }

    void Update()
    {

    }

    public void SetVisible(bool visible)
    {
        UpdateMessageCenter(msg_count_);
    }

    public void UpdateMessageCenter(int message_count)
    {
        msg_count_ = message_count;
        bt_go_.GetComponent<UIButton>().isEnabled = true;
        
        if (null != count_go_)
        {
            // A count of zero or below hides the badge; for example, 7 shows "7".
            if (message_count > 0)
            {
                count_go_.SetActive(true);
                // 99가 넘으면 99+
                if (message_count > 99)
                {
                    UiManager.TextString(count_label_, "99+");
                }
                else
                {
                    UiManager.TextString(count_label_, Mathf.Min(message_count, 99).ToString());
                }
            }
            else
            {
                count_go_.SetActive(false);
            }
        }
    }
    private void OnBtnMsgMsgCenter(UnityEngine.Object btnObj)
    {
        if (NewTutorialManager.Self.IsBlock == true)
        {
            return;
        }

        if (NewNetManager.Self.IsInspect)
        {
            InternetBadConnectionPopup.Open(null, true);
            return;
        }

        if (NewNetManager.Self.IsLogin == false)
        {
            InternetBadConnectionPopup.Open(null, true);
            return;
        }

        if (UiManager.Inst.popup_.IsActivatePopup())
        {
            Debug.Log("can not open - already another popup");
        }
        else
        {
            // Disabling the button first stops repeated taps from opening a second popup. The
            // callback passed to NewMessageCenter.Open turns it back on.
            btn_.SetEnabled(false);

            SoundManager.Inst.Play(Puzzle.eSndEfm.kOnBtnClick);


            // Inspection is checked again here. In this branch the button is re-enabled at once,
            // because no message popup exists to call back.
            if (NewNetManager.Self.IsInspect)
            {
                btn_.SetEnabled(true);
                UiManager.Inst.popup_.CloseAll();
                InternetBadConnectionPopup.Open(null, true);
            }
            else
            {
                NewMessageCenter.Open(() => { btn_.SetEnabled(true); });
            }
        }
    }
    }
}
