/*
 * Spawns a tile-coloured effect and flies it along a cubic Bezier curve from a tile to a target.
 * It then plays a disappear animation, despawns the effect and invokes the given callback. Create
 * sets up the path, sprite, hero type and duration, and Update advances the flight each frame. A
 * static list tracks points in flight so IsUsingPoints can report whether any, or any of one hero
 * type, are still moving.
 */
using Puzzle;
using UnityEngine;
using System;
using System.Collections.Generic;
using Global = Puzzle.Global;

public class NewSkillPoint : MonoBehaviour
{
    /// <summary>
    /// Holds each point from Create until its disappear animation ends.
    /// </summary>
    private static List<NewSkillPoint> mUsingPoints = new List<NewSkillPoint>();

    public static void ClearUsingPoints()
    {
        mUsingPoints.Clear();
    }

    public static bool IsUsingPoints()
    {
        // Walks backwards so RemoveAt skips no entry; destroyed Unity objects compare equal to
        // null and are pruned.
        for (int i = mUsingPoints.Count - 1; i >= 0; --i)
        {
            if (mUsingPoints[i] == null)
                mUsingPoints.RemoveAt(i);
        }
        return mUsingPoints.Count > 0;
    }

    public static bool IsUsingPoints(Global.eHeroType type)
    {
        for (int i = 0; i < mUsingPoints.Count; ++i)
        {
            if (mUsingPoints[i].mHeroType == type)
                return true;
        }
        return false;
    }

    public static string GetTileSpriteName(MatchThree.eTileType type)
    {
        switch (type)
        {
            case MatchThree.eTileType.kNormal_1:
                return "tile_normal_red";
            case MatchThree.eTileType.kNormal_2:
                return "tile_normal_orange";
            case MatchThree.eTileType.kNormal_3:
                return "tile_normal_yellow";
            case MatchThree.eTileType.kNormal_4:
                return "tile_normal_green";
            case MatchThree.eTileType.kNormal_5:
                return "tile_normal_blue";
            case MatchThree.eTileType.kNormal_6:
                return "tile_normal_purple";
            // Any non-normal tile type falls back to the red sprite name.
            default:
                return "tile_normal_red";
        }
    }

    public static void Create(MatchThree.eTileType tileType, Vector3 pos, Vector3 targetPos, Action callback, bool cursed = false)
    {
        GameObject obj = Spawner.Spawn("Puzzle_Mob/prefab/efx_tilepoint", Match3Hierarchy.Self.EfxRoot);

        string spriteName = GetTileSpriteName(tileType);
        if (cursed)
            spriteName += "_cursed";

        NewSkillPoint cp = obj.GetComponent<NewSkillPoint>();
        if (cp == null)
            cp = obj.AddComponent<NewSkillPoint>();

        // Looked up from the "core" child once and kept on the component, so a reused object skips
        // the lookup.
        if (cp.mSpriteRenderer == null)
            cp.mSpriteRenderer = obj.transform.FindChild("core").GetComponent<SpriteRenderer>();

        cp.mSpriteRenderer.sprite = NewMatch3Stage.Self.GetTileSprite(spriteName);

        Vector3 sc = cp.mTransform.lossyScale;
        pos.z = -7 * sc.z;

        // dxSide bends both control points toward the target's side.
        int dxSide = 1;
        if (targetPos.x < pos.x)
            dxSide = -1;

        cp.mTransform.position = pos;
        cp.mPath[0] = pos;
        // Control points scaled by lossyScale: 150 sideways and 250 down from the start, then 50
        // past the target and 200 below it. With unit scale, start (0,0) and target (-100,300),
        // dxSide is -1 and the path is (0,0), (-150,-250), (-150,100), (-100,300).
        cp.mPath[1] = new Vector3(pos.x + 150 * sc.x * dxSide, pos.y - 250 * sc.y, pos.z);
        cp.mPath[2] = new Vector3(targetPos.x + 50 * sc.x * dxSide, targetPos.y - 200 * sc.y, pos.z);
        cp.mPath[3] = new Vector3(targetPos.x, targetPos.y, pos.z);
        cp.mCallback = callback;
        cp.mHeroType = NewMatch3Global.GetHeroType(tileType);

        // Zeroing x makes the duration depend only on the y and z gap; mPath already holds the
        // real positions.
        pos.x = targetPos.x = 0f;
        cp.Init();

        // 1.5 seconds per unit of that gap, never under one second.
        cp.mEndTime = Mathf.Max(1f, Vector3.Distance(pos, targetPos) * 1.5f);

        mUsingPoints.Add(cp);
    }

    private UnityEngine.Transform mTransform;
    private NewAnimator mAnimator;
    private Vector3[] mPath = new Vector3[4];
    private Action mCallback;
    private Global.eHeroType mHeroType;
    private float mTime;
    private float mEndTime = 1f;
    private SpriteRenderer mSpriteRenderer;

    void Awake()
    {
        mTransform = transform;
        mAnimator = NewAnimator.Get(gameObject);
    }

    public void Init()
    {
        mAnimator.Play("efx_tilepoint_appear", false);

        mTime = 0f;
        // Re-enables Update, which disables itself when a flight finishes.
        enabled = true;
    }

    void Update()
    {
        mTime += Time.deltaTime;

        float t = Mathfx.Hermite(0f, 1f, mTime / mEndTime);
        // Scale shrinks from 1.2 to 0.5 along the eased progress.
        float s = Mathfx.Hermite(1.2f, 0.5f, t);
        mTransform.localScale = new Vector3(s, s, 1f);

        mTransform.position = Mathfx.CalculateBezier(t, mPath[0], mPath[1], mPath[2], mPath[3]);

        if (mTime >= mEndTime)
        {
            // Disabling stops Update so this finish branch runs only once.
            enabled = false;
            mAnimator.Play("efx_tilepoint_disappear", false);
            mAnimator.SetEndCallback(() =>
            {
                // Removed before the callback runs, so IsUsingPoints no longer counts this point
                // inside it.
                mUsingPoints.Remove(this);
                Spawner.Despawn(gameObject);
                mCallback();
            });
        }
    }
}
