/*
 * Applies the chosen color to the renderer's _Color property once at Start.
 */
using UnityEngine;

public class UpdateColor : MonoBehaviour
{
    public Renderer mesh;
    public Color color;

    void Start ()
    {
        if (mesh)
        {
			MaterialPropertyBlock materialProp = new MaterialPropertyBlock();

            // Fetching the current block first keeps the overrides already on it.
            mesh.GetPropertyBlock(materialProp);
            materialProp.SetColor("_Color", color);
            mesh.SetPropertyBlock(materialProp);
        }
    }
}
