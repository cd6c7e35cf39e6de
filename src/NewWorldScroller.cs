/*
 * Scrolls the world map camera by touch and routes taps to world objects. LateUpdate tracks one
 * finger at a time: a touch that lands on a WorldBG or WorldEtc collider becomes a tap sent
 * through that object's UIButtonMessage on release, and any other touch drags the camera through
 * SmoothScroll. Every frame, whether or not a finger is down, the camera position is clamped by
 * Move to a horizontal range derived from screen size and a vertical range from 515 up to the
 * summed episode background heights. NewWorldManager and WorldBGRenderer reach this through the
 * static Self.
 */
using UnityEngine;
using Puzzle;

public class NewWorldScroller : MonoBehaviour
{
	private NewWorldScroller mSelf;

	private Vector3 mDeltaPos = Vector3.zero;

	private Camera mWorldCamera;
	private Camera mEventCamera;
	private Transform mWorldCameraTransform;
	private GameObject mUIRoot;
	int mTouch = -1;

	bool mIsPress = false;
	bool mIsMoved = false;
	float mPressTime = 0f;
	Vector3 mOldMousePos = Vector3.zero;
	float mTotalStageOffset = 0.0f;
	float mLimitX = 0.0f;

	SmoothScroll mSmoothScroll = new SmoothScroll();

	int mHitLayerMask = -1;

	static public NewWorldScroller Self;

	void Awake()
	{
		Self = this;

		// The world camera sends no UI events; hit tests go through the child event_cam instead.
		mWorldCamera = GameObject.Find( "UI_Root/world_cam" ).camera;
		mWorldCameraTransform = mWorldCamera.transform;
		mWorldCamera.eventMask = 0;

		mEventCamera = transform.FindChild( "event_cam" ).camera;

		// Starts at y 515, the lowest position Move allows.
		mWorldCameraTransform.localPosition = new Vector3( 0.0f, 515.0f, 0.0f );

		mHitLayerMask = 1 << LayerMask.NameToLayer( "WorldBG" );
		mHitLayerMask |= ( 1 << LayerMask.NameToLayer( "WorldEtc" ) ); 

		mUIRoot = Puzzle.UI.UiManager.Inst.gameObject;

		mSmoothScroll.Init( Puzzle.UI.UiManager.Inst.ui_camera_ );
	}

	public void Enable()
	{
		enabled = true;
	}

	public void Disable()
	{
		enabled = false;
	}

	public void Move( Vector3 newPos )
	{
		// Screens whose width divides by 768 and height by 1024, such as 768 by 1024 or 1536 by
		// 2048, get a fixed x range of 64.
		if (Screen.width % 768 == 0 && Screen.height % 1024 == 0 )
		{
			mLimitX = 64.0f;
		}
		else
		{
			// For 720 by 1280 this gives (640 * 1 * 1 - 330) * 0.5 = 155, so x is kept within -155
			// to 155.
			mLimitX = ( ( 640.0f * ( 720.0f / Screen.width * ( ( float )Screen.height / 1280.0f ) ) ) - 330.0f ) * 0.5f;
		}

		if ( newPos.x < -mLimitX )
		{
			newPos.x = -mLimitX;
		}

		if ( newPos.x > mLimitX )
		{
			newPos.x = mLimitX;
		}

		if ( newPos.y < 515.0f )
		{
			newPos.y = 515.0f;
		}

		// Applied after the 515 floor, so while the total height is still 0, y is clamped to 0.
		if ( newPos.y > mTotalStageOffset )
		{
			newPos.y = mTotalStageOffset;
		}

		mWorldCameraTransform.localPosition = newPos;
	}

	private void MouseDown( Vector3 pos )
	{
		mIsPress = true;
		
		Ray ray = mEventCamera.ScreenPointToRay( pos );

		RaycastHit hitInfo;
		// A hit within 10 units on a background or world object turns the touch into a tap, so it
		// does not start a drag.
		if ( Physics.Raycast( ray, out hitInfo, 10.0f, mHitLayerMask ) )
		{
			mIsPress = false;
		}

		if ( mIsPress )
		{
			mSmoothScroll.OnMouseDown( pos );
		}
	}

	private void MouseUp( Vector3 pos )
    {
		Ray ray = mEventCamera.ScreenPointToRay(pos);

		RaycastHit hitInfo;
		if ( Physics.Raycast( ray, out hitInfo, 10.0f, mHitLayerMask ) )
		{
            UIButtonMessage btn_message = hitInfo.collider.gameObject.GetComponent<UIButtonMessage>();

            // Sends the named function to the button's target, passing the button's object.
            if ( btn_message.target != null && btn_message.functionName != string.Empty )
            {
                btn_message.target.SendMessage( btn_message.functionName, btn_message.gameObject, SendMessageOptions.DontRequireReceiver );
            }
		}
	}

	void LateUpdate()
	{
		if ( GameManager.Scene != GameManager.eScene.kWorldMap )
		{
			return;
		}

		// Sums the background heights once, after the map's episodes exist. If any episode is
		// missing, the total resets to 0 and is tried again next frame.
		if ( mTotalStageOffset == 0.0f && NewWorldManager.Self != null )
		{
			float scale = 0.0f;
			for ( int i = 0; i < NewWorldManager.Self.EpisodeCount; i++ )
			{
				NewEpisode ep = NewWorldManager.Self.GetEpisode( i + 1 );
				if ( ep == null )
				{
					mTotalStageOffset = 0.0f;
					break;
				}

				mTotalStageOffset += ep.BgHeight;
				scale = ep.transform.lossyScale.x;
			}

			if ( mTotalStageOffset > 0.0f )
			{
				mTotalStageOffset *= 1.4f;
			}
		}

		// While a popup is open or another UI object is hovered, touch state resets and the frame
		// returns before inertia or clamping run.
		if ( Puzzle.Popup.PopupManager.Instance.IsActivatePopup() ||
			 ( UICamera.hoveredObject != null && UICamera.hoveredObject != mUIRoot ) )
		{
			mTouch = -1;
			mIsPress = false;
			mPressTime = 0.0f;
			mIsMoved = false;

			return;
		}

		if ( Input.touchCount > 0 )
		{
			for ( int i = 0; i < Input.touches.Length; ++i )
			{
                var _touch = Input.touches[i];
                bool handled = false;
                switch ( _touch.phase )
				{
					case TouchPhase.Began:
                        // 두손가락 터치 방지
						if ( mTouch == -1 )
						{
                            MouseDown((Vector3)_touch.position);
                            mTouch = _touch.fingerId;
                            handled = true;
                        }
                        break;
					case TouchPhase.Moved:
					{
						if ( mTouch == _touch.fingerId )
						{
							// A touch that began as a tap calls MouseDown again each frame, so it
							// can turn into a drag once the ray no longer hits a world object.
							if ( mIsPress )
							{
								mSmoothScroll.OnMouseDrag( mWorldCameraTransform, _touch.position );
							}
							else
							{
								MouseDown(_touch.position);
							}
							handled = true;
						}
						break;
					}
					case TouchPhase.Stationary:
					{
						if ( mTouch == _touch.fingerId )
                        {
							if ( mIsPress )
							{
								mSmoothScroll.OnMouseDrag( mWorldCameraTransform, _touch.position );
							}
							else
							{
								MouseDown(_touch.position);
							}
							handled = true;
						}
						break;
					}
					case TouchPhase.Ended:
					{
						if ( mTouch == _touch.fingerId )
						{
							// Release fires a tap only if no drag started; a drag instead hands
							// its velocity to SmoothScroll.
							if ( !mIsPress )
							{
								MouseUp(_touch.position);
							}

							if ( mIsPress )
							{
								mSmoothScroll.OnMouseUp( mWorldCameraTransform, _touch.position );
							}

							mTouch = -1;
							mIsPress = false;
							handled = true;
						}
						break;
					}
				}

				// At most one touch is handled per frame, in the order Input.touches lists them.
				if ( handled )
				{
					break;
				}
			}
		}

		mSmoothScroll.Update( mWorldCameraTransform );

		// Clamping runs after inertia every frame, so a fling cannot leave the camera beyond the
		// map edges.
		Move( mWorldCameraTransform.localPosition );
	}

	public bool IsBtnRainbowSend()
	{
		Ray ray = mEventCamera.ScreenPointToRay( Input.mousePosition );

		RaycastHit hitInfo;
		if ( Physics.Raycast( ray, out hitInfo, 10.0f, mHitLayerMask ) )
		{
			// True only when the world object under the mouse is the rainbow send button.
			return ( hitInfo.collider.gameObject == NewWorldManager.Self.BtnRainbowSend );
		}

		return false;
	}

	void OnApplicationFocus( bool hasFocus )
	{
		// Losing or regaining focus drops any touch in progress so a stale finger cannot keep
		// dragging.
		mIsPress = false;
		mIsMoved = false;
		mTouch = -1;
	}
}
