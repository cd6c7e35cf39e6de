/*
 * Turns pointer drags into camera movement with inertia. Screen points are projected onto a plane
 * facing forward through the camera's position as it was at Init, so Init must run before any
 * other call. Dragging moves the transform against the pointer, release converts the gesture into
 * a per-frame velocity, and Update then keeps moving the transform with decaying speed until it
 * falls below a threshold.
 */
using System;
using UnityEngine;
using Puzzle;

public class SmoothScroll
{
	private Plane mPlaneHit;
	private Vector3 mStartPos;
	private Vector3 mLastPos;
	private Vector3 mDelta;
	private float mStartTime;
	
	/// <summary>
	/// Each inertia frame keeps 88.2% of the previous step, e.g. a step of 10 becomes 8.82.
	/// </summary>
	public float mResistanceFactor = 0.882f;
	public float mStopThreashold = 0.5f;
	private bool mIsTranslating = false;

	private Camera mCamera;

	public void OnMouseDown( Vector3 position )
	{
		mIsTranslating = false;
		mStartPos = GetPoint( position );
		mLastPos = mStartPos;
		mStartTime = Time.time;
	}

	public void OnMouseDrag( Transform transform, Vector3 position )
	{
		Vector3 add = GetPoint( position );
		Vector3 movement = add  - mLastPos;

		// A pause in the drag moves the start point forward, so the fling speed is measured from
		// the last pause.
		if (movement.magnitude > 0.001f)
		{
			Vector3 oldPos = transform.position;
			Vector3 newPos = transform.position - movement;

			// Moves 80% of the way to the target, which smooths the motion.
			newPos.x = Mathf.Lerp( oldPos.x, newPos.x, 0.8f);
			newPos.y = Mathf.Lerp(oldPos.y, newPos.y, 0.8f);

			transform.position = newPos;
			mLastPos = add;
		}
		else
		{
			mStartPos = add;
			mLastPos = add;
		}
		
		mIsTranslating = false;
	}

	private Vector3 GetPoint( Vector3 position )
	{
		Ray ray = mCamera.ScreenPointToRay( position );

		float dist = 0f;
		if ( mPlaneHit.Raycast( ray, out dist ) )
		{
			return ray.GetPoint( dist );
		}

		// A ray that misses the plane maps to the origin.
		return Vector3.zero;
	}

	public void OnMouseUp( Transform transform, Vector3 position )
	{
		mDelta = GetPoint( position );

		// Total drag distance over elapsed time, times the frame time, gives a per-frame step;
		// e.g. 200 units in 0.5 s at 0.02 s per frame gives 8.
		mDelta = ( mDelta - mStartPos ) / ( Time.time - mStartTime ) * Time.deltaTime;
		mIsTranslating = true;
	}

	public void Init( Camera camera )
	{
		mCamera = camera;
		mPlaneHit = new Plane( Vector3.forward, mCamera.transform.position );
	}

	public void Update( Transform transform )
	{
		if ( mIsTranslating )
		{
			mDelta = mDelta * mResistanceFactor;

			// The step that falls below the threshold is still applied this frame before inertia
			// stops.
			if ( mDelta.magnitude <= 0.0001f )
			{
				mIsTranslating = false;
			}

			Vector3 newPos = transform.position - mDelta;
 
			// A non-number coordinate, e.g. from a zero elapsed time, is replaced with 0 instead
			// of being written to the transform.
			if ( Single.IsNaN ( newPos.x) )
   			{
				newPos.x = 0.0f;
			}

			if ( Single.IsNaN ( newPos.y) )
   			{
				newPos.y = 0.0f;
			}

			newPos.z = 0.0f;
			
			Vector3 oldPos = transform.position;
			
			newPos.x = Mathf.Lerp( oldPos.x, newPos.x, 0.8f );
			newPos.y = Mathf.Lerp( oldPos.y, newPos.y, 0.8f );
			
			transform.position = newPos;
		}
	}
}
