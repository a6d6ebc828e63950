/*
 * Switches a mine between a default light object and an active one, and tints a light mesh through
 * a per-renderer property block.
 */
using UnityEngine;

public class MineBullet : MonoBehaviour {

	public GameObject defaultLight;
	public GameObject activeLight;
	public Renderer customColorLightMesh;

	public void ActivateMineBullet () {
		defaultLight.SetActive (false);
		activeLight.SetActive (true);
	}

	public void ResetMineBullet () {
		activeLight.SetActive (false);
		defaultLight.SetActive (true);
	}

	public void SetColorOfMineBullet (Color newColor) {
		// The block keeps any existing overrides and changes only _Color.
		MaterialPropertyBlock lightMat = new MaterialPropertyBlock ();
		customColorLightMesh.GetPropertyBlock (lightMat);
		lightMat.SetColor ("_Color", newColor);
		customColorLightMesh.SetPropertyBlock (lightMat);
	}
}
