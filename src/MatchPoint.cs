/*
 * Shows a floating "+N" count effect. Fire lays out up to three digit sprites and a plus sign,
 * plays an animation, and despawns the object when the animation ends. Awake must run first,
 * because it caches the child renderers that Fire writes to. All sprites come from
 * NewTile.PlusCountSprites, in the row picked by type.
 */
using UnityEngine;

public class MatchPoint : MonoBehaviour {
    
    NewAnimator mAnimator;
    SpriteRenderer mPlus;
    /// <summary>
    /// Digit renderers by place: index 0 is ones, 1 is tens and 2 is hundreds.
    /// </summary>
    SpriteRenderer[] mCounts = new SpriteRenderer[3];

    void Awake()
    {
        mAnimator = NewAnimator.Get(gameObject);
        mCounts[0] = transform.FindChild("img/temp/0").GetComponent<SpriteRenderer>();
        mCounts[1] = transform.FindChild("img/temp/00").GetComponent<SpriteRenderer>();
        mCounts[2] = transform.FindChild("img/temp/000").GetComponent<SpriteRenderer>();
        mPlus = transform.FindChild("img/temp/plus").GetComponent<SpriteRenderer>();
    }

    public void Fire(int count, int type)
    {
        try
        {
            // Each branch enables only the places it needs and centres the row on x 0, with 25
            // units between glyphs. For example, three digits sit at -8, 17 and 42, with the plus
            // at -33.
            if (count >= 100)
            {
                mCounts[2].enabled = true;
                mCounts[2].transform.localPosition = new Vector3(-8, 0, 0);
                mCounts[1].enabled = true;
                mCounts[1].transform.localPosition = new Vector3(17, 0, 0);
                mCounts[0].transform.localPosition = new Vector3(42, 0, 0);
                mPlus.transform.localPosition = new Vector3(-33, 0, 0);

                // type is 1-based, and entries 0 to 9 of a row are digits, so a count of 123 picks
                // 1, 2 and 3 here.
                mCounts[2].sprite = NewTile.PlusCountSprites[type - 1][count / 100];
                mCounts[1].sprite = NewTile.PlusCountSprites[type - 1][(count % 100) / 10];
                mCounts[0].sprite = NewTile.PlusCountSprites[type - 1][count % 10];
            }
            else if (count >= 10)
            {
                mCounts[2].enabled = false;
                mCounts[1].enabled = true;
                mCounts[1].transform.localPosition = new Vector3(0, 0, 0);
                mCounts[0].transform.localPosition = new Vector3(25, 0, 0);
                mPlus.transform.localPosition = new Vector3(-25, 0, 0);

                mCounts[1].sprite = NewTile.PlusCountSprites[type - 1][count / 10];
                mCounts[0].sprite = NewTile.PlusCountSprites[type - 1][count % 10];
            }
            else
            {
                mCounts[2].enabled = false;
                mCounts[1].enabled = false;
                mCounts[0].transform.localPosition = new Vector3(12.5f, 0, 0);
                mPlus.transform.localPosition = new Vector3(-12.5f, 0, 0);

                mCounts[0].sprite = NewTile.PlusCountSprites[type - 1][count];
            }
            
            // Entry 10 of the row is the plus glyph.
            mPlus.sprite = NewTile.PlusCountSprites[type - 1][10];

            mAnimator.Play("efx_matchpoint", false);
            mAnimator.SetEndCallback(() =>
            {
                Spawner.Despawn(this.gameObject);
            });
        }
        catch (System.Exception e)
        {
            // Failures are logged with the count and type instead of being thrown.
            ExceptionHandler.Self.HandleLog("MatchPoint.Fire() => count : " + count + ", type : " + type, e.StackTrace, LogType.Error);
        }
    }
}
