/*
 * Deletes its own GameObject when Start runs; no other behavior is defined here.
 */
using UnityEngine;

public class NewCustomCursor : MonoBehaviour {
	
    int mCursorWidth = 32;
    int mCursorHeight = 32;
	Texture2D mCursorImage;
	Texture2D mPointerCursor;
	Texture2D mClickCursor;
	Texture2D mClickedCursor;
	GameObject Seleccion;

	void Start()
	{
		Destroy(gameObject);
	}
}
