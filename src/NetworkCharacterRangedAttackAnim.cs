/*
 * Ties ranged shots to the animation: entering the state fires the weapon through the animator's
 * NetworkPlayerController, and leaving it puts the weapon away. Objects without that controller
 * are left alone.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkCharacterRangedAttackAnim : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        if (animator.GetComponent<NetworkPlayerController>()) {
            animator.GetComponent<NetworkPlayerController>().RangedWeaponShoot();
        }

    }

    //========================

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        if (animator.GetComponent<NetworkPlayerController>()) {
            animator.GetComponent<NetworkPlayerController>().PutRangedWeaponAway();
        }

    }
}
