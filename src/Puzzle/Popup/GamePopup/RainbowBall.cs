/*
 * Wraps a cloned rainbow effect whose two child objects, "idle" and "game_quit", are shown one at
 * a time to switch between an idle and a decrease animation. Create moves both children to the
 * caller's layer, passes 100 to each through AddRendererQueue, and starts in the idle state.
 * Release destroys the effect immediately rather than at frame end.
 */
using UnityEngine;
using Puzzle.Global;

namespace Puzzle.Popup.GamePopup
{
    internal class RainbowBall : MonoBehaviour
    {
        private GameObject idle_;
        private GameObject decrease_;

        public static RainbowBall Create(int layer)
        {
            GameObject go = ResourcePool.Clone(eFxResIdForUIEff.kDisappearRainbow);
            var self = go.AddComponent<RainbowBall>();

            self.idle_ = Common.GO.GetChild(go, "idle");
            self.decrease_ = Common.GO.GetChild(go, "game_quit");

            // Only the two children are moved to the given layer; the cloned root keeps its own
            // layer.
            Common.GO.SetLayer(self.idle_, layer);
            Common.GO.SetLayer(self.decrease_, layer);

            Common.GO.AddRendererQueue(self.idle_.gameObject, 100);
            Common.GO.AddRendererQueue(self.decrease_.gameObject, 100);

            self.Idle();

            return self;
        }

        private void Start()
        {
        }

        /// <summary>
        /// Idle and Decrease each leave exactly one of the two children active.
        /// </summary>
        public void Idle()
        {
            this.idle_.SetActive(true);
            this.decrease_.SetActive(false);
        }

        public void Decrease()
        {
            this.decrease_.SetActive(true);
            this.idle_.SetActive(false);
        }

        public void Release()
        {
            // DestroyImmediate removes the object in this call, so nothing may use this component
            // afterwards.
            DestroyImmediate(this.gameObject);
            DestroyImmediate(this);
        }
    }
}
