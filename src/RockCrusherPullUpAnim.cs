/*
 * Rearms the rock crusher when the pull-up animation state ends, turning its trigger back on.
 */
using UnityEngine;

public class RockCrusherPullUpAnim : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<RockCrusher>().RockCrusherReady();
    }
}
