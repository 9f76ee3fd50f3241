using UnityEngine;

//  This script resets the action status of zombies and humans when a state is entered

public class ResetAIAnimation : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only zombies at status 3 and humans at status 5 are reset to 0. Other tags and values
        // stay as they are.
        if ((animator.gameObject.tag == "Zombies" && animator.GetInteger("ActionStatus") == 3) || 
            (animator.gameObject.tag == "Human" && animator.GetInteger("ActionStatus") == 5))
        {
            animator.SetInteger("ActionStatus", 0);
        }
    }
}
