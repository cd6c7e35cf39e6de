/*
 * Each frame, even in edit mode, copies f onto the sibling UISprite's fillAmount.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
public class FillWrapper : MonoBehaviour {

	private UISprite mSprite = null;
	public float f = 0.0f;
	
	void Awake(){
		mSprite = this.GetComponent<UISprite>();
	}
	
	void Update () {
		mSprite.fillAmount = f;
	}
}
