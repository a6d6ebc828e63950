/*
 * Moves a target between spawn points for the targets minigame, working with the LevelObjective
 * that references it. TargetHit and ResetTarget clear LevelControl's target and schedule
 * ActivateTargetAtNewPosition after 0.5 or 1.25 seconds. That method picks a free spot, registers
 * the target with LevelControl and shows it again.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public Transform[] targetPositions;
    public LevelObjective levelObjComp;

    [HideInInspector]
    public Transform lastSpawnPosition;

    public void DeactivateTarget()
    {
        levelObjComp.colliderComp.enabled = false;
        levelObjComp.mesh.SetActive(false);
        GetComponent<Animator>().enabled = false;
    }

    public void ResetTarget()
    {
        // Calling CancelInvoke first means only the most recent schedule fires.
        CancelInvoke();

        Invoke("ActivateTargetAtNewPosition", 1.25f);

        LevelControl.instance.target = null;

        // disappear
        levelObjComp.colliderComp.enabled = false;
        levelObjComp.mesh.SetActive(false);
        
    }

    public void TargetHit()
    {
        CancelInvoke();

        Invoke("ActivateTargetAtNewPosition", 0.5f);

        LevelControl.instance.target = null;
    }

    private void ChooseNewTargetPosition()
    {
        if (lastSpawnPosition == false)
        {
            lastSpawnPosition = targetPositions[0];
        }

        Transform newPosition = null;

        int attempts = 0;
        int positionNumber = 0;

        // Draws up to 100 random spawn points. It rejects the previous point and any point with a
        // collider on LevelControl's aim mask within 4 units, and reuses the previous point if
        // every draw fails. On first use the previous point defaults to the first entry, so that
        // entry is skipped.
        while(newPosition == null && attempts < 100)
        {
            attempts++;
            positionNumber = Random.Range(0, targetPositions.Length);

            if(targetPositions[positionNumber] != lastSpawnPosition)
            {
                if(Physics.OverlapSphere(targetPositions[positionNumber].transform.position, 4f, LevelControl.instance.layerMaskAim).Length == 0)
                {
                    newPosition = targetPositions[positionNumber];
                    lastSpawnPosition = newPosition;
                }
            }
        }

        if(newPosition == null)
        {
            // set new position to be the last position
            newPosition = lastSpawnPosition;
        }

        transform.position = newPosition.position;
    }

    private void ActivateTargetAtNewPosition()
    {
        CancelInvoke();

        ChooseNewTargetPosition();

        LevelControl.instance.target = gameObject;

        levelObjComp.colliderComp.enabled = true;
        levelObjComp.isPickedUp = false;
        
        levelObjComp.mesh.SetActive(true);
        levelObjComp.psComp.Play();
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
