/*
 * A wrecking ball trap set off by a player or bot entering its trigger. ActivateWreckingBall
 * starts the swing animation, and animator state behaviours then call DeactivateWreckingBall when
 * the ground-hit state ends and WreckingBallReady when the pull-up state ends, which re-arms the
 * trigger. ResetWreckingBall must run before use, since it alone fetches the Animator and
 * BoxCollider.
 */
using UnityEngine;
using UnityEngine.AI;

public class WreckingBall : MonoBehaviour
{
    public AudioClip wreckingBallHitCharacterSound;
    public LevelTrap levelTrapComp;
    public AudioSource wreckingBallRelease;
    public AudioSource wreckingBallHitGround;
    public ParticleSystem psComp;
    public NavMeshObstacle navMeshObstacleComp;

    private Animator animComp;
    private BoxCollider colliderComp;
    private bool active;
    private bool initWreckingBall = true;

    private void OnTriggerEnter(Collider other)
    {
        // The active flag and the disabled collider together keep one swing from being triggered
        // twice.
        if (!active)
        {
            if (other.GetComponent<PlayerController>() || other.GetComponent<BotController>())
            {
                ActivateWreckingBall();
            }
        }
    }

    private void ActivateWreckingBall()
    {
        active = true;
        colliderComp.enabled = false;
        navMeshObstacleComp.enabled = false;
        animComp.SetTrigger("Activate");
        wreckingBallRelease.Play();
        levelTrapComp.dangerous = true;
    }

    public void DeactivateWreckingBall()
    {
        levelTrapComp.dangerous = false;
        wreckingBallHitGround.Play();
        psComp.Play();
        // After impact the ball blocks navmesh agents for 4 s, then DisableNavMeshObstacle lifts
        // the block.
        navMeshObstacleComp.enabled = true;
        Invoke(nameof(DisableNavMeshObstacle), 4f);
        CameraController.instance.ActivateScreenShake(0.1f, 0.4f);
    }

    public void WreckingBallReady()
    {
        active = false;
        colliderComp.enabled = true;
        navMeshObstacleComp.enabled = false;
    }

    private void DisableNavMeshObstacle()
    {
        CancelInvoke(nameof(DisableNavMeshObstacle));
        navMeshObstacleComp.enabled = false;
    }

    private void InitWreckingBall()
    {
        if (initWreckingBall)
        {
            initWreckingBall = false;
            animComp = GetComponent<Animator>();
            colliderComp = GetComponent<BoxCollider>();
        }
    }

    public void ResetWreckingBall()
    {
        InitWreckingBall();
        // Drops a pending obstacle shutdown before restoring the armed state.
        CancelInvoke();
        active = false;
        wreckingBallRelease.Stop();
        wreckingBallHitGround.Stop();
        colliderComp.enabled = true;
        animComp.SetTrigger("Reset");
        navMeshObstacleComp.enabled = false;
        wreckingBallRelease.Stop();
        wreckingBallHitGround.Stop();
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
