using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Falls by its own constant speed until local y reaches 0, then blocks the nav mesh.
/// </summary>
public class CeilingSpike : MonoBehaviour
{
    // Inspector refs
    public LevelTrap levelTrapComp;
    public NavMeshObstacle obstacleComp;
    public AudioSource audioComp;

    // Data (For this script's own simple gravity logic)
    bool active;
    /// <summary>
    /// Used as a fixed velocity, not an acceleration: 20 units per second downward.
    /// </summary>
    Vector3 gravity;

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Fall until the spikes reach the ground
            if (transform.localPosition.y > 0f)
            {
                // Move in relation to a gravity vector
                transform.Translate(gravity * Time.deltaTime);
            }
            else
            {
                // Hit the ground
                HitGround();
            }
        }
    }

    /// <summary>
    /// Does not move the spike back up; local position is left as it is.
    /// </summary>
    public void ResetCeilingSpike()
    {
        // Reset the spikes, deactivate the obstacle and this script
        active = false;
        obstacleComp.enabled = false;
        levelTrapComp.active = false;
        levelTrapComp.dangerous = false;
        enabled = false;
    }

    /// <summary>
    /// This component must be enabled by the caller, since reset and landing disable it and Update
    /// drives the fall.
    /// </summary>
    public void ActivateCeilingSpike()
    {
        // Use a fixed gravity pull for the fall.
        gravity = new Vector3(0f, -20f, 0f);

        // The spikes are using gravity, so deactivate the obstacle so the player can pass them
        active = true;
        obstacleComp.enabled = false;
        levelTrapComp.active = true;
        levelTrapComp.dangerous = true;
    }


    void HitGround()
    {
        // Fix the position, particle, sound play, levelTrap active.
        transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
        levelTrapComp.psComp.Emit(50);
        audioComp.Play();

        // The spikes hit the ground so activate obstacle to aid AI and deactivate this script
        active = false;
        obstacleComp.enabled = true;
        levelTrapComp.active = false;
        levelTrapComp.dangerous = false;
        enabled = false;
    }
}
