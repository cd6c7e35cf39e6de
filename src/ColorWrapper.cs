/*
 * Each frame, even in edit mode, copies the public color onto the required sibling UIWidget.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class ColorWrapper : MonoBehaviour {

	private UIWidget mWidget = null;
	public Color color = Color.white;
	
	void Awake(){
		mWidget = this.GetComponent<UIWidget>();
	}
	
	void Update () {
		mWidget.color = color;
	}
}
