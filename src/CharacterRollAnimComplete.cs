/*
 * When a roll state exits, tells the player, bot or network player controller to clear its roll
 * state. An enemy controller is not checked, so an object with only that controller goes to the
 * error log.
 */
using UnityEngine;

public class CharacterRollAnimComplete : StateMachineBehaviour
{

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerController>())
        {
            animator.GetComponent<PlayerController>().ResetRollState();
        }
        else if (animator.GetComponent<BotController>())
        {
            animator.GetComponent<BotController>().ResetRollState();
        }
        else if (animator.GetComponent<NetworkPlayerController>())
        {
            // The network player is reset only after 35% of the state has played.
            if (stateInfo.normalizedTime > 0.35f)
            {
                animator.GetComponent<NetworkPlayerController>().ResetRollState();
            }
        }
        else
        {
            Debug.LogError("This code should not be reached");
        }
    }
}
