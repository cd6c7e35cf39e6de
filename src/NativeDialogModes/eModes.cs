/*
 * Declares two dialog modes with implicit values 0 and 1.
 */
using Facebook.MiniJSON;
using UnityEngine;


namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG,
    }
}
