/*
 * Fades the world background through the "_AlphaOffset" float of its shared material. SetOffset
 * keeps the highest position passed to it and writes that point's viewport height on the world
 * camera, clamped to 0 to 1. Tutorial halts scrolling, sweeps the value from 1 down toward the
 * marker over about two seconds, then turns scrolling back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldBGRenderer : MonoBehaviour
{
	private Material mMaterial;
	private Camera mWorldBGCamera;

	static public WorldBGRenderer Self;

	private Vector3 mMaxOffset = Vector3.zero;

	private bool mIsTutorial;

	void Awake()
	{
		Self = this;

		// A shared material, so the value set here reaches every renderer using it.
		mMaterial = renderer.sharedMaterial;
		mWorldBGCamera = GameObject.Find( "UI_Root/world_cam" ).camera;
	}

	public void Enable( bool enable )
	{
		gameObject.SetActive( enable );
	}

	public void SetOffset( Vector3 pos )
	{
		if ( mIsTutorial )
		{
			return;
		}

		// Only a higher y replaces the stored point; Reset sets it back to the origin.
		if ( mMaxOffset.y < pos.y )
		{
			mMaxOffset = pos;
		}

		pos = mWorldBGCamera.WorldToViewportPoint( mMaxOffset );
		
		float vy = Mathf.Clamp01( pos.y );
		
		mMaterial.SetFloat( "_AlphaOffset", vy );
	}

	public void Reset()
	{
		mMaxOffset = Vector3.zero;
	}

	public void Tutorial()
	{
		StartCoroutine( TutorialImpl() );
	}
	
	private IEnumerator TutorialImpl()
	{
		NewWorldScroller.Self.Disable();

		mIsTutorial = true;
		mMaterial.SetFloat( "_AlphaOffset", 1.0f );
		yield return new WaitForSeconds( 1.0f );

		Vector3 pos = NewWorldManager.Self.MyProfile.transform.position;
		// Aims 100 units above the marker, scaled by the marker's world scale.
		pos.y += 100.0f * NewWorldManager.Self.MyProfile.transform.lossyScale.y;
		pos = mWorldBGCamera.WorldToViewportPoint( pos );

		float t = 0.0f;
		while ( true )
		{
			// Half speed, so t reaches 1 after about two seconds.
			t += Time.deltaTime * 0.5f;

			float offset = Mathfx.Hermite( 1.0f, 0.0f, t );
			// The fade never drops below the point above the marker.
			if ( offset < pos.y )
			{
				offset = pos.y;
			}

			mMaterial.SetFloat( "_AlphaOffset", offset );

			if ( t >= 1.0f )
			{
				break;
			}

			yield return null;
		}

		mIsTutorial = false;
		NewWorldScroller.Self.Enable();
	}
}
