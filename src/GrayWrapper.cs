/*
 * Gives this object's and its children's renderers one shared copy of a gray-mask material with a
 * gradient alpha texture, then sets that material's _AlphaOffset every frame from alphaOffset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class GrayWrapper : MonoBehaviour {
	public float alphaOffset = 0.0f;

	private Material mMaterial = null;

	void Awake(){
		Renderer[] rs = this.GetComponentsInChildren<Renderer>();
		if (rs.Length > 0) {
			mMaterial = new Material(Resources.Load("_worldMap/skin/worldmapGrayMask2", typeof(Material)) as Material);
			mMaterial.SetTexture("_AlphaTex", Resources.Load("Animations/Textures/gradient_bar", typeof(Texture2D)) as Texture2D);
			for (int i = 0; i < rs.Length; i++) {
				rs[i].sharedMaterial = mMaterial;
			}
		}
	}

	void Update () {
		if (mMaterial != null) {
			// The value is inverted: alphaOffset 0 sends 1, alphaOffset 0.25 sends 0.75.
			mMaterial.SetFloat ("_AlphaOffset", 1.0f - alphaOffset);
		}
	}
}
