/*
 * Draws a score gauge with a percentage balloon; Create sets rate and depth, Start builds the
 * view, and Release destroys the cloned resource.
 */
using Puzzle;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
    class PlayOnScore : MonoBehaviour, IPlayOnColumn
    {
        private GameObject res_;
        private float rate_;
        private int depth_;
        
        public static PlayOnScore Create(float rate, int depth)
        {
            GameObject go = Common.GO.Create("play_on_score");
            var ret = go.AddComponent<PlayOnScore>();
            ret.rate_ = rate;
            ret.depth_ = depth;
            return ret;
        }

        void Start()
        {
            // Built in Start rather than Create, so the rate and depth set by Create are already
            // in place.
            res_ = ResourcePool.Clone(Global.eResId.kAchieveConditionScore);
            Common.GO.SetFamilyAndNormalize(gameObject, res_);
            NGUI_Extend.NguiExtendUtils.ChangeUIDepth(res_, depth_);

            var obj_gauge = Common.GO.GetChild(res_, "gauge");
            UiManager.DrawGaugeAddShadow(obj_gauge, rate_, true);
            // Shows the rate as a truncated percentage: 0.756 gives "75".
            UiManager.TextString(Common.GO.GetChild(res_, new string[]{"balloon","Label1"}), ((int)(rate_*100)).ToString());
            
            PopupObject.SetSortingLayer(res_, "+4");
        }

        public void Release()
        {
            DestroyImmediate(res_);
        }
    }
}
