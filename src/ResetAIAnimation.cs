using UnityEngine;

//  This script resets the action status of zombies and humans when a state is entered

public class ResetAIAnimation : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only zombies at Collapse and humans at Hit are reset to Idling. Other tags and values
        // stay as they are.
        if ((animator.gameObject.tag == "Zombies" && animator.GetInteger("ActionStatus") == (int)DefItems.cs.Collapse) || 
            (animator.gameObject.tag == "Human" && animator.GetInteger("ActionStatus") == (int)DefItems.cs.Hit))
        {
            animator.SetInteger("ActionStatus", (int)DefItems.cs.Idling);
        }
    }
}
