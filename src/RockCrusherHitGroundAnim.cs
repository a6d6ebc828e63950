/*
 * Tells the rock crusher it has landed when the drop animation state ends.
 */
using UnityEngine;

public class RockCrusherHitGroundAnim : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<RockCrusher>().DeactivateRockCrusher();
    }
}
