/*
 * Holds inspector references to a fire particle system and light, with no methods.
 */
using UnityEngine;

public class FireTrap : MonoBehaviour
{
    public ParticleSystem fireParticles;
    public Light lightComp;
}
