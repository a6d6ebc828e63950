/*
 * When an attack state exits, finds the controller on the animated object and tells it to clear
 * its attack state and put the melee weapon away. Controllers are tried in a fixed order, and only
 * the first one found is called.
 */
using UnityEngine;

public class CharacterAttackAnim : StateMachineBehaviour
{

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerController>())
        {
            animator.GetComponent<PlayerController>().ResetAttackState();
            animator.GetComponent<PlayerController>().PutMeleeWeaponAway();
        }
        else if (animator.GetComponent<BotController>())
        {
            animator.GetComponent<BotController>().ResetAttackState();
            animator.GetComponent<BotController>().PutMeleeWeaponAway();
        }
        else if (animator.GetComponent<EnemyController>())
        {
            animator.GetComponent<EnemyController>().ResetAttackState();
            animator.GetComponent<EnemyController>().PutMeleeWeaponAway();
        }
        else if (animator.GetComponent<NetworkPlayerController>())
        {
            // A network player is reset only once the state has played past 35% of its normalized
            // time; an earlier exit leaves its attack state and weapon as they were.
            if (stateInfo.normalizedTime > 0.35f)
            {
                animator.GetComponent<NetworkPlayerController>().ResetAttackState();
                animator.GetComponent<NetworkPlayerController>().PutMeleeWeaponAway();
            }
        }
        else
        {
            Debug.LogError("This code should not be reached");
        }
    }



}
