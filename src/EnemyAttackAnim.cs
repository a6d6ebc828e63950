using UnityEngine;

public class EnemyAttackAnim : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Objects not tagged "Enemy" are ignored; a tagged object is expected to carry an
        // EnemyController.
        if (animator.CompareTag("Enemy"))
        {
            // Set up the next action                   
            animator.GetComponent<EnemyController>().EvilRockAttackFinished();
        }
    }
}
