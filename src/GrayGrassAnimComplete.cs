using UnityEngine;

public class GrayGrassAnimComplete : StateMachineBehaviour
{
    // resets the gray grass prop once its animation state is left
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<LevelProp>().ResetGrayGrass();
    }
}
