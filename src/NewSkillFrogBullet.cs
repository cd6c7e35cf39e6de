/*
 * A projectile effect that flies from a start point to one target tile and then acts on it. Create
 * spawns it, sets its four-point path and registers it in a static list. Init parks it off-screen,
 * and Starting waits the delay and plays the appear clip. Moving then flies it along a cubic
 * Bézier curve for 0.5 s. After the boom clip it turns a fossil into a tile or pops the tile
 * through CheckMatch3, then unregisters and despawns itself. IsEnd reports when no bullets remain,
 * and StartMatch3 empties the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewSkillFrogBullet : MonoBehaviour
{
    NewAnimator mAnimator;
	NewTile mTargetTile;
	Vector3[] mPath = new Vector3[4];
	float mDeley = 0f;
		
	/// <summary>
	/// Bullets still in flight, shared by all instances. Entries are added in Create and removed
	/// only in the boom callback.
	/// </summary>
	static List<NewSkillFrogBullet> mUseBullets = new List<NewSkillFrogBullet>();

    Transform mTransform;

	public static void StartMatch3()
	{
		mUseBullets.Clear();
	}
	public static bool IsEnd()
	{
		return mUseBullets.Count == 0;
	}
	/// <summary>
	/// The control points sit 15/64 right and 10/64 up from the start, and 5/64 right of the
	/// target, so the path bends before landing exactly on the tile.
	/// </summary>
	public static void Create(Vector3 from, NewTile targetTile, float deley)
    {
        var obj = Spawner.Spawn("Puzzle_Mob/prefab/obj_skill_parts_green_select", Match3Hierarchy.Self.EfxRoot);
        var bullet = obj.GetComponent<NewSkillFrogBullet>();
        if(bullet == null)
        {
            bullet = obj.AddComponent<NewSkillFrogBullet>();
        }

        // Both the head and tail sprites are drawn at sorting order 10.
        var spRender = obj.transform.FindChild("head").GetComponent<SpriteRenderer>();
        spRender.sortingOrder = 10;

        spRender = obj.transform.FindChild("head/tail").GetComponent<SpriteRenderer>();
        spRender.sortingOrder = 10;
        
		Vector3 tilePos = targetTile.transform.position;

		bullet.mPath[0] = from;
		bullet.mPath[1] = new Vector3(from.x + 15f / 64f, from.y + 10f / 64f);
		bullet.mPath[2] = new Vector3(tilePos.x + 5f / 64f, tilePos.y);
		bullet.mPath[3] = new Vector3(tilePos.x, tilePos.y);
		
		bullet.mTargetTile = targetTile;
		bullet.mDeley = deley;
		bullet.Init ();

		mUseBullets.Add (bullet);
	}
	
	void Init()
	{
        mTransform = this.transform;
        mAnimator = NewAnimator.Get(this.gameObject);
        // Parks the object far below view until Starting moves it to mPath[0] after the delay.
        mTransform.localPosition = new Vector3(0, -100000,  0);

		StartCoroutine(Starting());
	}

	IEnumerator Starting()
	{
		yield return new WaitForSeconds(mDeley);
        
		mTransform.position = mPath[0];
        mAnimator.Play("skill_green_parts_select_appear");
        mAnimator.SetEndCallback(delegate()
        {
            mAnimator.Play("skill_green_parts_select_idle");
            StartCoroutine(Moving());
        });
	}

	/// <summary>
	/// t is elapsed time divided by 0.5, so the flight lasts about 0.5 s. The loop ends on the
	/// first frame where t reaches 1, after placing the bullet at that t.
	/// </summary>
	IEnumerator Moving()
	{
        Puzzle.SoundManager.Inst.Play(Puzzle.eSndEfm.kSkillGreen_bullet);
		float time = 0;

		while(true)
		{
			time += Time.deltaTime;
			float t = time / 0.5f;
			mTransform.position = Mathfx.CalculateBezier (t, mPath[0], mPath[1], mPath[2], mPath[3]);

            // After each Bézier step, the local z is forced to 0.
            Vector3 tmpLocalPos = new Vector3(mTransform.localPosition.x, mTransform.localPosition.y, 3f);
            tmpLocalPos.z = 0f;

            mTransform.localPosition = tmpLocalPos;

			if (t >= 1f)
				break;
			
			yield return null;
		}

        mAnimator.Play("skill_green_parts_select_boom");
        mAnimator.SetEndCallback(delegate() 
        {
		    
            // A fossil is converted with FossilToTile. Any other tile is sent as a single-cell
            // StackInfo, holding its grid point and type, to CheckMatch3 after a special pop
            // effect is created.
            if (mTargetTile != null)
            {
                if (mTargetTile.IsFossil)
                    mTargetTile.FossilToTile();
                else
                {
                    List<NewMatch3Stage.StackInfo> stackInfos = new List<NewMatch3Stage.StackInfo>();
                    var pos = mTargetTile.Point;
                    var stackInfo = NewMatch3Stage.StackInfo.Create();
                    stackInfo.x = (int)pos.x;
                    stackInfo.y = (int)pos.y;
                    stackInfo.type = mTargetTile.Type;
                    stackInfos.Add(stackInfo);
                    NewMatch3Stage.Self.CreateSpecialpop(mTargetTile.transform.localPosition);
                    NewMatch3Stage.Self.WaitCheckDrop = false;
                    NewMatch3Stage.Self.CheckMatch3(stackInfos, false, false);
                }
            }

            // Removal happens only after the boom clip ends, so IsEnd stays false until the last
            // bullet has applied its effect.
            mUseBullets.Remove(this);
            Spawner.Despawn(this.gameObject);
        });

    }
}
