using UnityEngine;

/// <summary>
/// Attached to the floor spikes' active animation state; needs LevelTrap and AudioSource on the
/// Animator's object.
/// </summary>
public class FloorSpikesActiveAnim : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<LevelTrap>().dangerous = true;   // Arm the trap

        animator.GetComponent<AudioSource>().Stop();
        animator.GetComponent<AudioSource>().Play();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Leaving the state both frees the trap and disarms it.
        animator.GetComponent<LevelTrap>().active = false;  // Mark the trap as no longer active
        animator.GetComponent<LevelTrap>().dangerous = false;   // make the trap safe to interact with again.
    }
}
