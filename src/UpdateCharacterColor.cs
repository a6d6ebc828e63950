/*
 * Sets the renderer's _CColor shader property to the chosen color once at Start, through a
 * property block.
 */
using UnityEngine;

public class UpdateCharacterColor : MonoBehaviour {

	public Renderer mesh;
	public Color color;

	void Start ()
	{
		if (mesh)
		{
			MaterialPropertyBlock materialProp = new MaterialPropertyBlock();

			mesh.GetPropertyBlock(materialProp);
			materialProp.SetColor("_CColor", color);
			mesh.SetPropertyBlock(materialProp);
		}
	}
}
