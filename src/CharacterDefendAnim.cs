/*
 * When a defend state exits, finds the controller on the animated object and tells it to clear its
 * defend state and put the melee weapon away. Controllers are tried in a fixed order, and only the
 * first one found is called.
 */
using UnityEngine;

public class CharacterDefendAnim : StateMachineBehaviour
{

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerController>())
        {
            animator.GetComponent<PlayerController>().ResetDefendState();
            animator.GetComponent<PlayerController>().PutMeleeWeaponAway();
        }
        else if (animator.GetComponent<BotController>())
        {
            animator.GetComponent<BotController>().ResetDefendState();
            animator.GetComponent<BotController>().PutMeleeWeaponAway();
        }
        else if (animator.GetComponent<EnemyController>())
        {
            animator.GetComponent<EnemyController>().ResetDefendState();
            animator.GetComponent<EnemyController>().PutMeleeWeaponAway();
        }
        else if (animator.GetComponent<NetworkPlayerController>())
        {
            // The network player is reset only after 35% of the state's normalized time; an
            // earlier exit leaves its defend state and weapon untouched.
            if (stateInfo.normalizedTime > 0.35f)
            {
                animator.GetComponent<NetworkPlayerController>().ResetDefendState();
                animator.GetComponent<NetworkPlayerController>().PutMeleeWeaponAway();
            }
        }
        else
        {
            // Reached when the object has none of the four controllers, so nothing is reset.
            Debug.LogError("This code should not be reached");
        }
    }
}
