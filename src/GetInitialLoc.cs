/*
 * Saves a character's starting position and rotation into animator float parameters the first time
 * a state with this behaviour is entered. It counts entries in the Stage parameter, and on the
 * exit where Stage equals 4 it puts the character back at the saved pose and restarts the count.
 */
using UnityEngine;

public class GetInitialLoc : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetBool("IsInit"))
        {
            animator.SetBool("IsInit", false);
            animator.SetFloat("PX", animator.transform.position.x);
            animator.SetFloat("PY", animator.transform.position.y);
            animator.SetFloat("PZ", animator.transform.position.z);

            animator.SetFloat("RW", animator.transform.rotation.w);
            animator.SetFloat("RX", animator.transform.rotation.x);
            animator.SetFloat("RY", animator.transform.rotation.y);
            animator.SetFloat("RZ", animator.transform.rotation.z);
        }

        animator.SetInteger("Stage", animator.GetInteger("Stage") + 1);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(animator.GetInteger("Stage") == 4)
        {
            animator.transform.position = new Vector3(animator.GetFloat("PX"), animator.GetFloat("PY"), animator.GetFloat("PZ"));
            // Quaternion takes x, y, z, w in that order, so RW is passed last.
            animator.transform.rotation = new Quaternion(animator.GetFloat("RX"), animator.GetFloat("RY"), animator.GetFloat("RZ"), animator.GetFloat("RW"));
            animator.SetInteger("Stage", 0);
        }
    }
}
