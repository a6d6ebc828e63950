/*
 * Links this teleporter to a partner and tints its effect renderer according to a number.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Renderer teleporterEffect;

    [HideInInspector] public GameObject otherTeleporter;

    public void Activate(GameObject newTeleporter, int teleporterNumber)
    {
        // Passing this teleporter's own object only recolours it and keeps the previous partner.
        if (newTeleporter != gameObject)
        {
            otherTeleporter = newTeleporter;
        }

        AssignColorToTeleporterEffect(teleporterNumber);
    }

    private void AssignColorToTeleporterEffect(int newColor)
    {
        // The property block overrides the colour on this renderer alone, and reading the current
        // block first keeps values already set on it.
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        teleporterEffect.GetPropertyBlock(materialPropertyBlock);
        // Numbers 1 and 2 get their own tints, and any other number gets the third.
        if (newColor == 1)
        {
            materialPropertyBlock.SetColor("_Color", new Color(0.53333336f, 0.7647059f, 0.8980392f, 0.5f));
        }
        else if (newColor == 2)
        {
            materialPropertyBlock.SetColor("_Color", new Color(0.8666667f, 0.5294118f, 0.53333336f, 0.5f));
        }
        else
        {
            materialPropertyBlock.SetColor("_Color", new Color(0.89411765f, 0.89411765f, 0.9882353f, 0.5f));
        }
        teleporterEffect.SetPropertyBlock(materialPropertyBlock);
    }
}
