/*
 * Calls WreckingBallReady on the animated object when this animator state exits, re-arming the
 * trap.
 */
using UnityEngine;

public class WreckingBallPullUpAnim : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<WreckingBall>().WreckingBallReady();
    }
}
