/*
 * Drives one stage button on the world map. Awake sizes the collider, attaches a NewAnimator to
 * the btn, star, boss and crystal children, and caches the three digit sprites. SetClearState
 * plays the base, crystal and star clips for the stage's state; opening clips get end callbacks
 * that set the animator's LastAnimationName to the matching idle clip. SetStarCount and
 * PlayStarAnimation show one to three stars, statically or animated. SetStageIndex builds the
 * stage number from digit sprites and centres it, and SetBtnMessage routes clicks to the episode
 * object.
 */
using UnityEngine;

public class NewStageIcon : MonoBehaviour
{
    public GameObject mGO;
    public GameObject[] mStars = new GameObject[3];
    /// <summary>
    /// Digit sprites from the children "0", "00" and "000", holding the ones, tens and hundreds
    /// digits in that order.
    /// </summary>
    public SpriteRenderer[] mLabels;
	/// <summary>
	/// Shared parent of the digit sprites; SetStageIndex shifts it to centre the number.
	/// </summary>
	public Transform mLabelParentTransform;
	public Transform[] mLabelTransforms;
    public GameObject mBossIcon;
    public GameObject[] mClearBgs;

	public NewAnimator mBaseAnimator;
	public NewAnimator mStarAnimator;
    public NewAnimator mBossAnimator;
    public NewAnimator mCrystalAnimator;

	public UIButtonMessage mButtonMessage;

    void Awake()
    {
        mGO = gameObject;

        // The collider must be a BoxCollider, or the cast yields null and the size assignment
        // throws. It is resized to 88 by 78 and set 1 unit in front.
        BoxCollider collider = mGO.collider as BoxCollider;
        collider.size = new Vector3(88f, 78f, 1f);
        collider.center = new Vector3(0f, 0f, -1f);

		// The children btn, ico_star, ico_boss and ico_crystal must exist; each gets a new
		// NewAnimator here.
		mBaseAnimator = mGO.transform.FindChild("btn").gameObject.AddComponent<NewAnimator>();
		mStarAnimator = mGO.transform.FindChild("ico_star").gameObject.AddComponent<NewAnimator>();
		mBossAnimator = mGO.transform.FindChild("ico_boss").gameObject.AddComponent<NewAnimator>();
        mCrystalAnimator = mGO.transform.FindChild("ico_crystal").gameObject.AddComponent<NewAnimator>();

	    mLabels = new SpriteRenderer[3];

	    mLabels[0] = mBaseAnimator.transform.FindChild("stage_no/temp/0").GetComponent<SpriteRenderer>();
	    mLabels[1] = mBaseAnimator.transform.FindChild("stage_no/temp/00").GetComponent<SpriteRenderer>();
		mLabels[2] = mBaseAnimator.transform.FindChild("stage_no/temp/000").GetComponent<SpriteRenderer>();

	    mLabelTransforms = new Transform[3];
	    mLabelTransforms[0] = mLabels[0].transform;
	    mLabelTransforms[1] = mLabels[1].transform;
	    mLabelTransforms[2] = mLabels[2].transform;

		mLabelParentTransform = mLabels[0].transform.parent;

		mButtonMessage = mGO.GetComponent<UIButtonMessage>();
    }

	/// <summary>
	/// Passes the forced flag to all four animators.
	/// </summary>
	public void Enable(bool forced=false)
	{
		mBaseAnimator.Enable( forced );
		mStarAnimator.Enable( forced );
        mBossAnimator.Enable(forced);
        mCrystalAnimator.Enable(forced);
	}

	public void Disable()
	{
		mBaseAnimator.Disable();
		mStarAnimator.Disable();
        mBossAnimator.Disable();
        mCrystalAnimator.Disable();
	}

    public void SetBossIcon()
    {
        mBossIcon.SetActive(true);
    }

    public void SetCrystal(bool enabled)
    {
        mCrystalAnimator.gameObject.SetActive(enabled);
    }

	/// <summary>
	/// Plays the clips for one state. After the switch, every state except Deactive returns z to 0
	/// and enables the animators. Close changes no clip but is still re-enabled.
	/// </summary>
	public void SetClearState( NewEpisode.NewStage.ClearState state )
	{
        Vector3 pos = transform.position;

		switch( state )
		{
			case NewEpisode.NewStage.ClearState.Close:
				break;

            case NewEpisode.NewStage.ClearState.NormalOpen:
                mBaseAnimator.Play("stage_btn_normal_open");
                mBaseAnimator.SetEndCallback(() =>
                {
                    mBaseAnimator.LastAnimationName = "stage_btn_normal_idle";
                });

                mCrystalAnimator.Play("stage_ico_crystal_appear");
                mCrystalAnimator.SetEndCallback(() =>
                {
                    mCrystalAnimator.LastAnimationName = "stage_ico_crystal_idle";
                });

                mStarAnimator.gameObject.SetActive(false);
                break;

			case NewEpisode.NewStage.ClearState.Normal:
                mBaseAnimator.Play("stage_btn_normal_idle");
                mCrystalAnimator.Play("stage_ico_crystal_idle");
                mStarAnimator.gameObject.SetActive(false);
				break;

			case NewEpisode.NewStage.ClearState.ClearOpen:
                mBaseAnimator.Play( "stage_btn_clear_open" );
				mBaseAnimator.SetEndCallback( () =>
				{
                    mBaseAnimator.LastAnimationName = "stage_btn_clear_idle";
				} );

                // The crystal's end callback is cleared instead of naming an idle clip.
                mCrystalAnimator.Play("stage_ico_crystal_disappear");
                mCrystalAnimator.SetEndCallback(null);

                mStarAnimator.gameObject.SetActive(true);
				break;

			case NewEpisode.NewStage.ClearState.Clear:
				mBaseAnimator.Play( "stage_btn_clear_idle" );
                // A cleared stage hides the crystal instead of playing a clip on it.
                mCrystalAnimator.gameObject.SetActive(false);
                break;

			// Leaves the crystal and star objects as they were.
			case NewEpisode.NewStage.ClearState.UnClearOpen:
                mBaseAnimator.Play("stage_btn_unclear_open");
				mBaseAnimator.SetEndCallback( () =>
				{
                    mBaseAnimator.LastAnimationName = "stage_btn_unclear_idle";
                });
				break;

			case NewEpisode.NewStage.ClearState.UnClear:
                mBaseAnimator.Play("stage_btn_unclear_idle");
                mCrystalAnimator.Play("stage_ico_crystal_idle");
                break;

			case NewEpisode.NewStage.ClearState.Deactive:
				// Pushes the icon to z -100000, and the animators are disabled below. The next
				// call with any other state moves it back to 0.
				pos.z = -100000f;
				transform.position = pos;

				break;
		}

		if( state != NewEpisode.NewStage.ClearState.Deactive )
		{
			if( pos.z != 0f )
			{
				pos.z = 0f;
				transform.position = pos;
			}

			Enable();
		}
        else
        {
            Disable();
        }
	}

	/// <summary>
	/// Shows one to three stars at their idle clip and disables the star animator when the clip
	/// ends. Any other positive count shows the object without choosing a clip.
	/// </summary>
	public void SetStarCount( int count )
	{
		if( count == 0 )
		{
			mStarAnimator.gameObject.SetActive( false );
		}
		else
		{
			mStarAnimator.gameObject.SetActive( true );
			if( count == 1 )
			{
				mStarAnimator.Play( "stage_ico_star1_idle" );
			}
			else if( count == 2 )
			{
				mStarAnimator.Play( "stage_ico_star2_idle" );
			}
			else if( count == 3 )
			{
				mStarAnimator.Play( "stage_ico_star3_idle" );
			}

            mStarAnimator.SetEndCallback(() =>
            {
                mStarAnimator.Disable();
            });
        }
    }

   /// <summary>
   /// Integer overload: hides the crystal for counts below 1 and shows it otherwise.
   /// </summary>
   public void SetCrystal(int count)
    {
        if(count < 1)
        {
            mCrystalAnimator.gameObject.SetActive(false);
        }
        else
        {
            mCrystalAnimator.gameObject.SetActive(true);
        }
    }

    //애니메이션
    public void PlayStarAnimation(int count)
    {
        // Like SetStarCount, but plays the appear clip. Its end callback records the matching idle
        // clip as last before disabling the animator. For counts above 3, the recorded name stays
        // empty.
        if (count == 0)
        {
            mStarAnimator.gameObject.SetActive(false);
        }
        else
        {
            mStarAnimator.gameObject.SetActive(true);

            string lastAniName = string.Empty;
            if (count == 1)
            {
                mStarAnimator.Play("stage_ico_star1_appear");
                lastAniName = "stage_ico_star1_idle";
            }
            else if (count == 2)
            {
                mStarAnimator.Play("stage_ico_star2_appear");
                lastAniName = "stage_ico_star2_idle";
            }
            else if (count == 3)
            {
                mStarAnimator.Play("stage_ico_star3_appear");
                lastAniName = "stage_ico_star3_idle";
            }

            mStarAnimator.SetEndCallback(() =>
            {
                mStarAnimator.LastAnimationName = lastAniName;
                mStarAnimator.Disable();
            });
        }
    }

    /// <summary>
    /// The first digit sits at 0, and each following digit goes 18 further right when it is a 1 and
    /// 20 otherwise. The number's width is half of each end sprite, plus the gaps, plus half of any
    /// middle sprite. The parent then moves left by a quarter of that width; a single digit stays
    /// at 0.
    /// </summary>
    public void SetStageIndex( int stageIndex )
    {
        if ( stageIndex > 99 ) {
            int hunt = stageIndex / 100;
            int ten = (stageIndex % 100) / 10;
            int one = (stageIndex % 10);

            mLabels[2].sprite = NewWorldManager.Self.GetStageNumberSprite(hunt);
            mLabels[1].sprite = NewWorldManager.Self.GetStageNumberSprite(ten);
            mLabels[0].sprite = NewWorldManager.Self.GetStageNumberSprite(one);

			// Three digits: width = half the hundreds sprite + gap + half the tens sprite + gap +
			// half the ones sprite.
			float width = mLabels[2].sprite.rect.width * 0.5f;

			mLabelTransforms[ 2 ].localPosition = new Vector3( 0, 0, 0 );

			int addedOffset = 0;
			if ( ten == 1 ) {
				addedOffset = 18;
				mLabelTransforms[ 1 ].localPosition = new Vector3( 18, 0, 0 );
			}
			else {
				addedOffset = 20;
				mLabelTransforms[ 1 ].localPosition = new Vector3( 20, 0, 0 );
			}

			width += addedOffset;
			width += mLabels[ 1 ].sprite.rect.width * 0.5f;

			if ( one == 1 ) {
				mLabelTransforms[ 0 ].localPosition = new Vector3( addedOffset + 18, 0, 0 );
				addedOffset = 18;
			}
			else {
				mLabelTransforms[ 0 ].localPosition = new Vector3( addedOffset + 20, 0, 0 );
				addedOffset = 20;
			}

			width += addedOffset;
			width += mLabels[ 0 ].sprite.rect.width * 0.5f;

			mLabelParentTransform.localPosition = new Vector3( width * -0.25f, 0, 0 );
        }
        else if ( stageIndex > 9 ) {
            int ten = stageIndex / 10;
            int one = (stageIndex % 10);

            mLabels[2].sprite = null;
            mLabels[1].sprite = NewWorldManager.Self.GetStageNumberSprite(ten);
            mLabels[0].sprite = NewWorldManager.Self.GetStageNumberSprite(one);

			mLabelTransforms[ 1 ].localPosition = new Vector3( 0, 0, 0 );

			float width = mLabels[ 1 ].sprite.rect.width * 0.5f;

			if ( one == 1 ) {
				mLabelTransforms[ 0 ].localPosition = new Vector3( 18, 0, 0 );
				width += 18;
			}
			else {
				mLabelTransforms[ 0 ].localPosition = new Vector3( 20, 0, 0 );
				width += 20;
			}

			width += mLabels[ 0 ].sprite.rect.width * 0.5f;

			mLabelParentTransform.localPosition = new Vector3( width * -0.25f, 0, 0 );

        }
        else {
            mLabels[2].sprite = null;
            mLabels[1].sprite = null;
            mLabels[0].sprite = NewWorldManager.Self.GetStageNumberSprite(stageIndex);

			mLabelTransforms[ 0 ].localPosition = new Vector3( 0, 0, 0 );

			mLabelParentTransform.localPosition = new Vector3( 0, 0, 0 );

        }
    }

	/// <summary>
	/// Sends this icon's clicks to OnStageClick on the episode object; does nothing without a
	/// UIButtonMessage.
	/// </summary>
	public void SetBtnMessage( GameObject epGO )
	{
		if( mButtonMessage != null )
		{
			mButtonMessage.target = epGO;
			mButtonMessage.functionName = "OnStageClick";
		}
	}
}
