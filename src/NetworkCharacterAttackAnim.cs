/*
 * When the attack animation state is left, resets the attack state and puts the melee weapon away
 * on the animator's NetworkPlayerController, if there is one.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkCharacterAttackAnim : StateMachineBehaviour {

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        if (animator.GetComponent<NetworkPlayerController>()) {
            animator.GetComponent<NetworkPlayerController>().ResetAttackState();
            animator.GetComponent<NetworkPlayerController>().PutMeleeWeaponAway();
        }

    }
}
