/*
 * Each frame, even in edit mode, copies the public alpha onto the required sibling UIWidget.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class AlphaWrapper : MonoBehaviour {

	private UIWidget mWidget = null;
	public float alpha = 1.0f;
	
	void Awake(){
		mWidget = this.GetComponent<UIWidget>();
	}
	
	void Update () {
		mWidget.alpha = alpha;
	}
	
}
