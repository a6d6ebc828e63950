/*
 * Drops a rock when a player or bot enters its trigger, then rearms through animation callbacks.
 * Entering sets active, disables the trigger, starts the drop animation and marks the owning
 * LevelTrap dangerous. RockCrusherHitGroundAnim calls DeactivateRockCrusher when the drop state
 * ends, and RockCrusherPullUpAnim calls RockCrusherReady when the pull-up state ends, turning the
 * trigger back on. ResetRockCrusher has to run before any trigger, since it looks up the Animator
 * and collider on its first call.
 */
using UnityEngine.AI;
using UnityEngine;

public class RockCrusher : MonoBehaviour
{
    public AudioClip rockCrusherHitCharacterSound;
    public LevelTrap levelTrapComp;
    public AudioSource rockCrusherRelease;
    public AudioSource rockCrusherHitGround;
    public ParticleSystem psComp;
    public NavMeshObstacle navMeshObstacleComp;
    Animator animComp;
    BoxCollider colliderComp;
    bool active = false;
    bool initRockCrusher = true;


    void OnTriggerEnter(Collider other)
    {
        if (!active)
        {
            if (other.GetComponent<PlayerController>() || other.GetComponent<BotController>())
                ActivateRockCrusher();
        }
    }

    void ActivateRockCrusher()
    {
        active = true;
        colliderComp.enabled = false;
        navMeshObstacleComp.enabled = false;

        animComp.SetTrigger("Activate");
        rockCrusherRelease.Play();
        levelTrapComp.dangerous = true;
    }

    public void DeactivateRockCrusher()
    {
        levelTrapComp.dangerous = false;
        rockCrusherHitGround.Play();
        psComp.Play();
        navMeshObstacleComp.enabled = true;
        // The obstacle stays on for 1.8 s after impact, so agents path around the fallen rock.
        Invoke("DisableNavMeshObstacle", 1.8f);
        CameraController.instance.ActivateScreenShake(0.1f, 0.4f);
    }

    public void RockCrusherReady()
    {
        active = false;
        colliderComp.enabled = true;
        navMeshObstacleComp.enabled = false;
    }

    void DisableNavMeshObstacle()
    {
        CancelInvoke("DisableNavMeshObstacle");
        navMeshObstacleComp.enabled = false;
    }

    void InitRockCrusher()
    {
        if (initRockCrusher)
        {
            initRockCrusher = false;
            animComp = GetComponent<Animator>();
            colliderComp = GetComponent<BoxCollider>();
        }
    }

    public void ResetRockCrusher()
    {
        // LevelTrap calls this from its Start, which fills the cached components.
        InitRockCrusher();

        CancelInvoke();
        active = false;
        rockCrusherRelease.Stop();
        rockCrusherHitGround.Stop();
        colliderComp.enabled = true;
        animComp.SetTrigger("Reset");
        navMeshObstacleComp.enabled = false;

        rockCrusherRelease.Stop();
        rockCrusherHitGround.Stop();
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
