/*
 * When the push block's animation state ends, the trap's active flag is cleared so it can push
 * again.
 */
using UnityEngine;

public class PushBlockActiveAnim : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<LevelTrap>().active = false;
    }
}
