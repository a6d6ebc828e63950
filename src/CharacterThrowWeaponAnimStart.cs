using UnityEngine;

/// <summary>
/// Triggers the throw on entering the state. Only local players and bots are handled.
/// </summary>
public class CharacterThrowWeaponAnimStart : StateMachineBehaviour {
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerController>())
        {
            animator.GetComponent<PlayerController>().ThrowWeapon();
        }
        else if (animator.GetComponent<BotController>())
        {
            animator.GetComponent<BotController>().ThrowWeapon();
        }
        else
        {
            // Enemies and networked players land here too.
            Debug.LogError("This code should not be reached");
        }
    }
}
