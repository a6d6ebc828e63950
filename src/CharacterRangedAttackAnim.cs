/*
 * Drives a ranged attack from the animator. Entering the state makes the object's controller
 * shoot, and leaving it puts the ranged weapon away. Both callbacks check controllers in the same
 * order and act only on the first match.
 */
using UnityEngine;

public class CharacterRangedAttackAnim : StateMachineBehaviour {

    /// <summary>
    /// Unlike the exit handler, this fires for a network player on every entry with no
    /// normalized-time check. An object with none of the listed controllers is skipped without a
    /// log.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerController>())
        {
            animator.GetComponent<PlayerController>().RangedWeaponShoot();
        }
        else if (animator.GetComponent<BotController>())
        {
            animator.GetComponent<BotController>().RangedWeaponShoot();
        }
        else if (animator.GetComponent<EnemyController>())
        {
            animator.GetComponent<EnemyController>().RangedWeaponShoot();
        }
        else if (animator.GetComponent<NetworkPlayerController>())
        {
            animator.GetComponent<NetworkPlayerController>().RangedWeaponShoot();
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerController>())
        {
            animator.GetComponent<PlayerController>().PutRangedWeaponAway();
        }
        else if (animator.GetComponent<BotController>())
        {
            animator.GetComponent<BotController>().PutRangedWeaponAway();
        }
        else if (animator.GetComponent<EnemyController>())
        {
            animator.GetComponent<EnemyController>().PutRangedWeaponAway();
        }
        else if (animator.GetComponent<NetworkPlayerController>())
        {
            // The weapon is put away only once the state has played past 35% of its normalized
            // time; an earlier exit leaves the ranged weapon out.
            if (stateInfo.normalizedTime > 0.35f)
            {
                animator.GetComponent<NetworkPlayerController>().PutRangedWeaponAway();
            }
        }
        else
        {
            Debug.LogError("This code should not be reached");
        }
    }
}
