/*
 * Sets the _Color of this object's particle renderer through a property block, replacing the given
 * color with a fixed one when blood mode is on outside singleplayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodParticleColor : MonoBehaviour
{
    public void UpdateBloodParticleColor(Color colorParticle)
    {
        MaterialPropertyBlock props = new MaterialPropertyBlock();
        // The existing block is read first so other per-renderer properties survive the
        // write-back.
        GetComponent<ParticleSystemRenderer>().GetPropertyBlock(props);
        
        if(GameData.bloodMode && GameData.gameMode != GameData.GameMode.singleplayer)
        {
            props.SetColor("_Color", new Color(183f / 255f, 28f / 255f, 28f / 255f, 1f));
        } else
        {
            props.SetColor("_Color", colorParticle);
        }
        
        GetComponent<ParticleSystemRenderer>().SetPropertyBlock(props);
    }
}
