using UnityEngine;

/// <summary>
/// Arms a forward trigger sized to the nearest obstacle; after firing it re-arms only outside
/// singleplayer.
/// </summary>
public class ArrowTrapStatue : MonoBehaviour
{
    public Renderer eyes;
    public Material[] eyesMaterials;
    public LayerMask triggerDetectionLayerMask;

    LevelTrap levelTrapComp;
    BoxCollider colliderComp;
    AudioSource audioComp;

    bool init;

    void ReactivateStatue()
    {
        CancelInvoke("ReactivateStatue");

        eyes.material = eyesMaterials[0];
        colliderComp.enabled = true;
        // Clearing LevelTrap.active lets the trap fire again.
        levelTrapComp.active = false;
    }







    /// <summary>
    /// Runs once, so later calls to ResetStatue keep the trigger size worked out the first time.
    /// </summary>
    void InitStatue()
    {
        if (!init)
        {
            init = true;

            levelTrapComp = GetComponent<LevelTrap>();
            colliderComp = GetComponent<BoxCollider>();
            audioComp = GetComponent<AudioSource>();

            CalculateTriggerSize();
        }
    }





    /// <summary>
    /// Raycast and create a colider that goes as far as the midpoint between the trap and first object it hits infront - If there is no object infront, max at 15 units.
    /// </summary>
    void CalculateTriggerSize()
    {
        // The cast starts at the muzzle offset (0, 0.5, 0.75), so the trigger is shifted by the
        // same 0.75 in z.
        RaycastHit[] hitObjects;
        if (GameData.gameMode == GameData.GameMode.singleplayer)
        {
            // Single player
            hitObjects = Physics.BoxCastAll(transform.position + transform.TransformDirection(new Vector3(0f, 0.5f, 0.75f)), new Vector3(0.25f, 0.25f, 0.25f), transform.forward, transform.rotation, 15f, triggerDetectionLayerMask);
        }
        else
        {
            // Multiplayer only, lets say longest spawn position to longest spawn position is like 98 units so set correct.
            hitObjects = Physics.BoxCastAll(transform.position + transform.TransformDirection(new Vector3(0f, 0.5f, 0.75f)), new Vector3(0.25f, 0.25f, 0.25f), transform.forward, transform.rotation, 100f, triggerDetectionLayerMask);
        }

        if (hitObjects.Length > 0)
        {
            // Starts at the cast length, so any hit that counts can only lower it; if every hit is
            // the statue itself, the trigger gets the same size as when nothing is hit.
            float distance = (GameData.gameMode == GameData.GameMode.singleplayer) ? 15f : 100f;

            for (int i = 0; i < hitObjects.Length; i++)
            {
                // Before checking which object was hit, make sure we are not hitting ourselves.
                if (hitObjects[i].transform.gameObject != this.gameObject)
                {
                    // Hit some object at this distance, check if less than current distance
                    if (hitObjects[i].distance < distance)
                    {
                        distance = hitObjects[i].distance;
                    }
                }
            }
            
            // Set center and size to values corresponding to the distance above
            Vector3 boxCenter = colliderComp.center;
            // A hit at 10 units gives center z = 5.75 and size z = 10, covering 0.75 to 10.75.
            boxCenter.z = (distance / 2f) + 0.75f;  // Set the center of the collider at the mid point plus that extra 0.75f offset in z
            colliderComp.center = boxCenter;

            Vector3 boxSize = colliderComp.size;
            boxSize.z = distance;   // Make the collider the same distance as the distance away the wall is
            colliderComp.size = boxSize;
        }
        else
        {
            // Nothing hit, use default max collider size
            if(GameData.gameMode == GameData.GameMode.singleplayer)
            {
                // Single player
                Vector3 boxCenter = colliderComp.center;
                boxCenter.z = (15f / 2f) + 0.75f;  // Set the center of the collider at the mid point plus that extra 0.75f offset in z. For maxdistance of 15f, this means calculate (15 / 2) (AKA 7.5) and then + 0.75, which is 8.25f
                colliderComp.center = boxCenter;

                Vector3 boxSize = colliderComp.size;
                boxSize.z = 15f;    // Make the collider the same distance as the maxdistance anyway, which is 15 units
                colliderComp.size = boxSize;
            }
            else
            {
                // Multiplayer only, lets say longest spawn position to longest spawn position is like 98 units so set correct.
                Vector3 boxCenter = colliderComp.center;
                boxCenter.z = (100f / 2f) + 0.75f;  // Set the center of the collider at the mid point plus that extra 0.75f offset in z. For maxdistance of 100f, this means calculate (100 / 2) (AKA 50) and then + 0.75, which is 50.75f
                colliderComp.center = boxCenter;

                Vector3 boxSize = colliderComp.size;
                boxSize.z = 100f;    // Make the collider the same distance as the maxdistance anyway, which is 100 units
                colliderComp.size = boxSize;
            }
        }
    }








    // Used externally to reset the arrow trap
    public void ResetStatue()
    {
        // Calls InitStatue because a reset may come before anything else has set up the
        // components.
        CancelInvoke();

        InitStatue();

        colliderComp.enabled = true;
        eyes.material = eyesMaterials[0];
    }







    // Used externally to activate the arrow trap
    public void ActivateStatue()
    {
        // Deactivate the trigger
        colliderComp.enabled = false;

        // Shoot an arrow bullet
        eyes.material = eyesMaterials[1];
        GameObject newBullet = ObjectPooler.instance.GetArrowBullet();
        newBullet.SetActive(true);
        // Passes itself as the shooter and spawns at the same muzzle offset the trigger cast uses.
        newBullet.GetComponent<BulletController>().ActivateBullet(this.gameObject, transform.position + transform.TransformDirection(new Vector3(0f, 0.5f, 0.75f)), transform.rotation);
        audioComp.Stop();
        audioComp.Play();

        // Reactivate in multiplayer or two player since there is more objects the bullet could hit
        if (GameData.gameMode != GameData.GameMode.singleplayer)
            Invoke("ReactivateStatue", 3f);
    }






    private void OnDisable()
    {
        CancelInvoke();
    }
    private void OnDestroy()
    {
        CancelInvoke();
    }
}
