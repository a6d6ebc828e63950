using UnityEngine;

/// <summary>
/// Launches a detached ragdoll head. It tints the mesh and blood particles with the ragdoll color,
/// places the head, and switches its collider and rigidbody to full physics. It then gives the head
/// the supplied velocity and a fixed spin. DeactivatePhysics reverses these settings and freezes
/// it.
/// </summary>
public class RagdollHeadController : MonoBehaviour
{
    // PUBLIC VARIABLES
    public Renderer mesh;
    public SphereCollider colliderComp;
    public Rigidbody rigidbodyComp;
    public BloodParticleColor particleColor;

    // INITIALIZE RAGDOLL HEAD
    public void ActivateRagdollHead(Color newRagdollColor, Vector3 newPosition, Quaternion newRotation, Vector3 newBodyPartVelocity)
    {
        // SET COLOR
        MaterialPropertyBlock tempMaterialBlock = new MaterialPropertyBlock();
        // The color goes through a MaterialPropertyBlock, which sets _CColor on this renderer
        // only. Reading the current block first keeps its other per-renderer values.
        mesh.GetPropertyBlock(tempMaterialBlock);
        tempMaterialBlock.SetColor("_CColor", newRagdollColor);
        mesh.SetPropertyBlock(tempMaterialBlock);
        particleColor.UpdateBloodParticleColor(newRagdollColor);

        // SET PARAMS
        transform.position = newPosition;
        transform.rotation = newRotation;
        // Every physics flag is set again on each activation, so a pooled head left frozen by
        // DeactivatePhysics becomes live again.
        colliderComp.enabled = true;
        colliderComp.isTrigger = false;
        rigidbodyComp.isKinematic = false;
        rigidbodyComp.useGravity = true;
        rigidbodyComp.detectCollisions = true;
        rigidbodyComp.velocity = newBodyPartVelocity;
        // Spins at 10 radians per second about the world up axis.
        rigidbodyComp.angularVelocity = Vector3.up * 10;
    }

    // DEACTIVATE PHYSICS
    void DeactivatePhysics()
    {
        CancelInvoke("DeactivateRagdollPhysics");
        // Makes the head kinematic, with no gravity, collisions or velocity, mirroring the
        // activation settings.
        colliderComp.enabled = false;
        rigidbodyComp.isKinematic = true;
        rigidbodyComp.useGravity = false;
        rigidbodyComp.detectCollisions = false;
        rigidbodyComp.velocity = Vector3.zero;
    }

    // STOP INVOKING IF OBJECT IS DISABLED
    void OnDisable()
    {
        CancelInvoke();
    }

    // STOP INVOKING IF OBJECT IS DESTROYED
    void OnDestroy()
    {
        CancelInvoke();
    }
}
