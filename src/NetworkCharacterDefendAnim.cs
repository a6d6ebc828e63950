/*
 * When the defend animation state is left, resets the defend state and puts the melee weapon away
 * on the animator's NetworkPlayerController, if there is one.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkCharacterDefendAnim : StateMachineBehaviour {

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        if (animator.GetComponent<NetworkPlayerController>()) {
            animator.GetComponent<NetworkPlayerController>().ResetDefendState();
            animator.GetComponent<NetworkPlayerController>().PutMeleeWeaponAway();
        }

    }
}
