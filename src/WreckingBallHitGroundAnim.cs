/*
 * Calls DeactivateWreckingBall on the animated object when this animator state exits.
 */
using UnityEngine;

public class WreckingBallHitGroundAnim : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<WreckingBall>().DeactivateWreckingBall();
    }
}
