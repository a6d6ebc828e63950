using UnityEngine;

public class RagdollController : MonoBehaviour
{
    // PUBLIC VARIABLES
    public bool isHeadlessRagdoll;
    public Renderer mesh;
    public GameObject metarig;
    public GameObject[] bodyParts;

    // INITIALIZE RAGDOLL
    public void ActivateRagdoll(Color newRagdollColor, GameObject[] newBodyParts, Vector3 newBodyPartVelocity)
    {
        // SET COLOR
        MaterialPropertyBlock tempMaterialBlock = new MaterialPropertyBlock();
        mesh.GetPropertyBlock(tempMaterialBlock);
        tempMaterialBlock.SetColor("_CColor", newRagdollColor);
        mesh.SetPropertyBlock(tempMaterialBlock);

        // SETUP RAGDOLL
        ActivateRagdollPhysics();
        // bodyParts and newBodyParts are matched by index, so both must hold the same bones in the
        // same order and newBodyParts must be at least as long as bodyParts.
        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].transform.position = newBodyParts[i].transform.position;
            bodyParts[i].transform.rotation = newBodyParts[i].transform.rotation;

            // VELOCITY
            if (i == 0 || i == 5)
            {
                bodyParts[i].GetComponent<Rigidbody>().velocity = newBodyPartVelocity;
            }
            else
            {
                bodyParts[i].GetComponent<Rigidbody>().velocity = newBodyPartVelocity / 2;
            }

            // HEAD
            if (i == 10 && isHeadlessRagdoll)
            {
                GameObject tempHead = ObjectPooler.instance.GetRagdollHead();
                tempHead.SetActive(true);
                tempHead.GetComponent<RagdollHeadController>().ActivateRagdollHead(newRagdollColor, newBodyParts[i].transform.position, newBodyParts[i].transform.rotation, newBodyPartVelocity / 4 + new Vector3(0, 7, 0));
            }
        }
        // After 2 seconds the bones are frozen and the metarig is hidden, so the body stops
        // costing physics time.
        Invoke("DeactivateRagdollPhysics", 2);

        // INVIS RAGDOLL, IF SETTING IS ENABLED
        if (GameData.disappearingRagdolls)
        {
            Invoke("DisappearBody", 8);
        }
    }

    // DISABLE RAGDOLL PHYSICS
    void DeactivateRagdollPhysics()
    {
        CancelInvoke("DeactivateRagdollPhysics");

        // DISABLE PHYSICS
        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].GetComponent<Collider>().enabled = false;
            bodyParts[i].GetComponent<Rigidbody>().isKinematic = true;
            bodyParts[i].GetComponent<Rigidbody>().useGravity = false;
            bodyParts[i].GetComponent<Rigidbody>().detectCollisions = false;
            bodyParts[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        // DISABLE METARIG
        metarig.gameObject.SetActive(false);
    }

    // TURN OFF RAGDOLL MESH
    void DisappearBody()
    {
        CancelInvoke("DisappearBody");
        mesh.enabled = false;
    }

    // ENABLE RAGDOLL PHYSICS (HEAD HANDLES ITS OWN PHYSICS)
    void ActivateRagdollPhysics()
    {
        // ENABLE METARIG
        metarig.gameObject.SetActive(true);

        // ENABLE PHYSICS
        for (int i = 0; i < bodyParts.Length; i++)
        {
            // For a headless ragdoll bone 10 is skipped because the separate pooled head runs its own physics.
            if (i != 10 || !isHeadlessRagdoll)
            {
                // Every other bone gets physics turned on here, so a previously frozen pooled
                // ragdoll is restored.
                bodyParts[i].GetComponent<Collider>().enabled = true;
                bodyParts[i].GetComponent<Collider>().isTrigger = false;
                bodyParts[i].GetComponent<Rigidbody>().isKinematic = false;
                bodyParts[i].GetComponent<Rigidbody>().useGravity = true;
                bodyParts[i].GetComponent<Rigidbody>().detectCollisions = true;
            }
        }
    }

    // STOP INVOKING WHEN OBJECT DISABLED
    void OnDisable()
    {
        // Pending invokes are cancelled so a pooled ragdoll that is reused cannot freeze or hide
        // itself early on old timers.
        CancelInvoke();
    }

    // STOP INVOKING WHEN OBJECT DESTROYED
    void OnDestroy()
    {
        CancelInvoke();
    }
}
