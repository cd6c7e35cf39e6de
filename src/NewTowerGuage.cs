/*
 * Animates a dial-style gauge made of four child transforms found by fixed paths. The public
 * Set(angle, time) records the current angle as the start and the given angle as the target.
 * Update then interpolates between them over the given duration and passes each value to the
 * private Set. That method rotates the back piece and swaps the z positions of the layers once the
 * angle passes ±180. Awake caches the transforms, so it has to run before any call to Set.
 */
using UnityEngine;

public class NewTowerGuage : MonoBehaviour 
{
	float mAngle;
	float mToAngle;
	float mFromAngle;
	float mTime;
	float mDeltaTime;
	
	Transform mBgImg0;
	Transform mBgImg1;
	Transform mImg1;
	Transform mImg2;
	
	void Awake()
	{
		mBgImg0	=	transform.FindChild("gauge_anc/gauge/bg/bg2");
		mBgImg1	=	transform.FindChild("gauge_anc/gauge/bg/bg1");
		
		mImg1	=	transform.FindChild("gauge_anc/gauge/fg/fg2");
		mImg2	=	transform.FindChild("gauge_anc/gauge/fg/fg1"); 
		
		mBgImg0.localPosition	=	new Vector3(0, 0, 0);
		mBgImg0.localRotation	=	Quaternion.Euler(0, 0, 180);
			
		mBgImg1.localPosition	=	new Vector3(0, 0, 3);
		mBgImg1.localRotation	=	Quaternion.Euler(0, 0, 0);
	
		mImg1.localPosition 	=	new Vector3(0, 0, 1);
		mImg1.localRotation	=	Quaternion.Euler(0, 0, 180);
			
		mImg2.localPosition	=	new Vector3(0, 0, 2);
		mImg2.localRotation	=	Quaternion.Euler(0, 0, 180);
	}
	
	/// <summary>
	/// The loop stops once mFromAngle equals mToAngle. When rate reaches 1 the start snaps to the
	/// target, Lerp returns the target, and later frames skip. For example, 0 to 90 over 2s gives
	/// 45 at 1s.
	/// </summary>
	void Update()
	{
		if(mToAngle != mFromAngle)
		{
			mDeltaTime	+=	Time.deltaTime;
			
			float rate	=	mDeltaTime/mTime;
			
			if(rate >= 1)
			{
				mFromAngle	=	mToAngle;
			}
			
			Set(Mathf.Lerp(mFromAngle, mToAngle, rate));
		}
	}
	
	void Set(float angle)
	{
		mAngle	=	angle;
		
		// The back piece turns with the angle. An angle of 0 gives -180, and 180 gives 0.
		mBgImg0.localRotation	=	Quaternion.Euler(0, 0, -(180 - mAngle));
				
			
		if(Mathf.Abs(mAngle) <= 180)
		{
			mImg1.localRotation	=	Quaternion.Euler(0, 0, 0);
			
			mBgImg0.localPosition	=	new Vector3(0, 0, 0);
			mImg1.localPosition	=	new Vector3(0, 0, 1);
			mImg2.localPosition	=	new Vector3(0, 0, 2);
			
			
			mImg1.localRotation	=	Quaternion.Euler(0, 0, 180);
			mImg2.localRotation	=	Quaternion.Euler(0, 0, 180);
		}
		else
		{
			// Past ±180 the back piece moves to z 1 and fg2 to z 0, which changes which layer
			// covers the other.
			mImg2.localRotation	=	Quaternion.Euler(0, 0, 0);
			
			mBgImg0.localPosition	=	new Vector3(0, 0, 1);
			mImg1.localPosition	=	new Vector3(0, 0, 0);
			mImg2.localPosition	=	new Vector3(0, 0, 2);
		}
	}
	
	public void Set(float angle, float time)
	{
		mToAngle		=	angle;
		mFromAngle		=	mAngle;
		
		// Update divides by mTime, so a non-positive duration becomes 0.01s and the gauge jumps
		// almost at once.
		if(time <= 0)
		{
			time	=	0.01f;
		}
		
		mTime			=	time;
		
		
		mDeltaTime		=	0;
		
		Set(mFromAngle);
	}
}
