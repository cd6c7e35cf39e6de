/*
 * Spawns a pooled star effect under a parent and flies it from a start point to a target over
 * mEndTime seconds along a curve with four control points, easing the progress and shrinking it
 * from full to half scale. Create fills the path and calls Init, so it relies on Awake having
 * already cached mTransform and mAnimator. When the time runs out, Update plays a sound, disables
 * itself and returns the object to the spawner.
 */
using UnityEngine;

namespace Puzzle.Popup.GamePopup
{
    public class StarPoint : MonoBehaviour
    {
        Transform mTransform;
        NewAnimator mAnimator;

        float mTime;
        /// <summary>
        /// Path for the curve: the start, two control points offset from the start and the target,
        /// and the target itself.
        /// </summary>
        Vector3[] mPath = new Vector3[4];
        /// <summary>
        /// Flight duration in seconds, and the end point of the easing in Update.
        /// </summary>
        float mEndTime = 2f;

        public static void Create(GameObject parent, Vector3 pos, Vector3 targetPos)
        {
            GameObject go = Spawner.Spawn("UI/prefab_parts/efx_starpoint", parent);
            StarPoint particle = go.GetComponent<StarPoint>();

            if (particle == null)
            {
                particle = go.AddComponent<StarPoint>();
            }

            Transform[] children = go.GetComponentsInChildren<Transform>();

            // GetComponentsInChildren includes the root, so the spawned object and every
            // descendant are moved onto the layer named PopupLayer.
            for(int ii = 0; ii < children.Length; ++ii)
            {
                children[ii].gameObject.layer = LayerMask.NameToLayer("PopupLayer");
            }
            
            particle.mTransform.position = pos;

            particle.mPath[0] = pos;

            // The inner control points bend the curve; only the fourth point is exactly targetPos.
            particle.mPath[1] = new Vector3(pos.x + 0.234375f, pos.y + 0.15625f);
            particle.mPath[2] = new Vector3(targetPos.x + 0.078125f, targetPos.y);
            particle.mPath[3] = new Vector3(targetPos.x, targetPos.y);

            particle.Init();
        }

        void Awake()
        {
            mTransform = transform;
            mAnimator = NewAnimator.Get(gameObject);
        }

        public void Init()
        {
            mAnimator.Play("stage_starpoint_appear", false);

            mTime = 0f;

            // A pooled instance was disabled when its last flight ended, so this turns Update back
            // on.
            this.enabled = true;

            // Flattens local z so the star sits in its parent's plane.
            Vector3 temp = mTransform.localPosition;
            temp.z = 0.0f;
            mTransform.localPosition = temp;
        }

        void Update()
        {
            mTime += Time.deltaTime;

            // Raw progress is mTime / mEndTime, for example 1s of 2s gives 0.5 before easing; t
            // then drives both the scale and the curve position.
            float t = Mathfx.Hermite(0f, 1f, mTime / mEndTime);

            // t 보간비율에 따른 사이즈 조정
            float size = Mathfx.Hermite(1f, 0.5f, t);
            mTransform.localScale = new Vector3(size, size, 1);

            // 베지어 곡선
            mTransform.position = Mathfx.CalculateBezier(t, mPath[0], mPath[1], mPath[2], mPath[3]);

            // Setting the world position can change local z, so it is flattened again every frame.
            Vector3 temp = mTransform.localPosition;
            temp.z = 0.0f;
            mTransform.localPosition = temp;

            if (mTime >= mEndTime)
            {
                SoundManager.Inst.Play(eSndEfm.kChargeSkillGauge);
                // Disabling before Despawn stops further Updates on the pooled object until Init
                // re-enables it.
                this.enabled = false;

                Spawner.Despawn(gameObject);
            }
        }
    }
}
