/*
 * When the roll animation state is left, clears the roll state on the animator's
 * NetworkPlayerController, if there is one.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkCharacterRollAnimComplete : StateMachineBehaviour {

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        if (animator.GetComponent<NetworkPlayerController>()) {
            animator.GetComponent<NetworkPlayerController>().ResetRollState();
        }

    }

}
