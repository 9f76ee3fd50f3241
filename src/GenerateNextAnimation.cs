/*
 * Drives a character's animator from its state machine. On entering a state it reads the integer
 * parameter Action and either picks a random ActionLevel for dancing, cheering, sitting or AI
 * states, or runs a combat step. Combat refreshes AIConfigure.NearestEnemy, then collapses,
 * retreats, attacks or acts randomly, and each update subtracts damage and moves the character
 * toward hit or death through CharacterSetter. Animator parameters and the NearestEnemy field are
 * the state shared between enter, update and exit. Attacking characters are snapped to the
 * CityTerrain ground with GS.GoDown, and exit finishes a death or returns a hit to idling.
 */
using UnityEngine;
using System;
using DefItems;

public class GenerateNextAnimation : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        int action = animator.GetInteger("Action");

        if (action == (int)cs.Dancing)
        {
            // Random float from 1 to MaxDance, rounded; with MaxDance 3, a draw of 2.4 sets
            // ActionLevel 2.
            animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1, animator.GetFloat("MaxDance"))));
        }
        else if (action == (int)cs.Cheering)
        {
            animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1, animator.GetFloat("MaxCheer"))));
        }
        else if (action == (int)cs.Attacking)
        {
            if (animator.GetInteger("CurrentLife") > 0)
            {
                animator.gameObject.GetComponent<AIConfigure>().NearestEnemy = CharacterSetter.GetAINearestEnemy(animator, 200, (int)cs.Dead);

                if (animator.GetInteger("ActionStatus") == (int)cs.Collapse) { CharacterSetter.MakeCollapse(animator, animator.GetInteger("ActionStatus")); }
                else
                {
                    // Retreats when the enemy is within 200 units, or within CollideMaxValue while
                    // life has dropped to MinAttackLife or below.
                    if (GetNearestEnemy(animator) != null && (Vector3.Distance(animator.transform.position, GetNearestEnemy(animator).transform.position) < 200 || (Vector3.Distance(animator.transform.position, GetNearestEnemy(animator).transform.position) < animator.GetFloat("CollideMaxValue") && animator.GetInteger("CurrentLife") <= animator.GetInteger("MinAttackLife"))))
                    { CharacterSetter.Retreat(animator, GetNearestEnemy(animator), (int)cs.Walking); }
                    else
                    {
                        if (GetNearestEnemy(animator) != null && Vector3.Distance(animator.transform.position, GetNearestEnemy(animator).transform.position) < animator.GetFloat("CollideMaxValue"))
                        {
                            // An attack starts only when the pick from nearbyArray, which holds
                            // mostly Idling entries, is Idling and life is high enough, so close
                            // contact does not lead to an attack every time.
                            if (nearbyArray[UnityEngine.Random.Range(0, nearbyArray.Length - 1)] == (int)cs.Idling && animator.GetInteger("CurrentLife") >= animator.GetInteger("MinAttackLife"))
                            { CharacterSetter.MakeAttack(animator, GetNearestEnemy(animator), (int)cs.Idling, (int)cs.Attacking, true); }
                        }
                        else { CharacterSetter.DoRandomActions(animator); }
                    }
                }
                GS.GoDown(animator.gameObject);
            }
        }
        else if (action == (int)cs.Sitting)
        {
            animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1, animator.GetFloat("MaxSitting"))));
        }
        else if (action == (int)cs.AI)
        {
            animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1, animator.GetFloat("MaxAI"))));
        }
        else { animator.SetFloat("ActionLevel", 0); }
    }

    private int[] nearbyArray = new int[] { (int)cs.Idling, (int)cs.Idling, (int)cs.Attacking, (int)cs.Idling, (int)cs.Idling, (int)cs.Attacking, (int)cs.Idling };
    private GameObject GetNearestEnemy(Animator anim) { return anim.gameObject.GetComponent<AIConfigure>().NearestEnemy; }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        try
        {
            if (animator.GetInteger("Action") == (int)cs.Attacking && animator.GetInteger("CurrentLife") > 0)
            {
                animator.gameObject.GetComponent<AIConfigure>().NearestEnemy = CharacterSetter.GetAINearestEnemy(animator, 200, (int)cs.Dead);

                if (animator.GetInteger("ActionStatus") == (int)cs.Collapse) { CharacterSetter.MakeCollapse(animator, animator.GetInteger("ActionStatus")); }
                else if (animator.GetBool("HitByMain") || GetNearestEnemy(animator) != null)
                {
                    // && binds tighter than ||, so damage applies when HitByMain is set, or when
                    // ActionStatus is Attacking and the enemy is within CollideMaxValue.
                    if (animator.GetBool("HitByMain") || animator.GetInteger("ActionStatus") == (int)cs.Attacking && Vector3.Distance(animator.transform.position, GetNearestEnemy(animator).transform.position) < animator.GetFloat("CollideMaxValue"))
                    {
                        // Life drops by CurrentHit: 30 with a hit of 10 leaves 20 and plays a hit,
                        // while 10 with a hit of 10 reaches 0 and calls MakeDead.
                        animator.SetInteger("CurrentLife", animator.GetInteger("CurrentLife") - animator.GetInteger("CurrentHit"));
                        if (animator.GetInteger("CurrentLife") <= 0) { CharacterSetter.MakeDead(animator, (int)cs.Dead); }
                        else { CharacterSetter.GetHit(animator, (int)cs.Hit); }
                    }
                    else
                    {
                        if (Vector3.Distance(animator.transform.position, GetNearestEnemy(animator).transform.position) < animator.GetFloat("CollideMaxValue"))
                        {
                            // Faces the enemy at the character's own height before possibly
                            // attacking.
                            animator.transform.LookAt(GS.ForwardObject(animator.gameObject, GetNearestEnemy(animator), 0));
                            if (nearbyArray[UnityEngine.Random.Range(0, nearbyArray.Length - 1)] == (int)cs.Idling && animator.GetInteger("CurrentLife") >= animator.GetInteger("MinAttackLife"))
                            { CharacterSetter.MakeAttack(animator, GetNearestEnemy(animator), (int)cs.Idling, (int)cs.Attacking, true); }
                        }
                    }
                }
            }
            else if (animator.GetInteger("Action") == (int)cs.Attacking)
            {
                // A character still in the attack action with no life left, or already marked
                // Dead, is finished off here on every frame.
                if (animator.GetInteger("ActionStatus") == (int)cs.Dead || animator.GetInteger("CurrentLife") <= 0)
                { CharacterSetter.MakeDead(animator, (int)cs.Dead); }
            }
        }
        catch (Exception e) { }

        if (animator.GetInteger("ActionStatus") != (int)cs.Dead && animator.GetInteger("Action") == (int)cs.Attacking)
        { GS.GoDown(animator.gameObject); }
    }    

    private bool AnimatorIsPlaying(Animator animator) { return animator.GetCurrentAnimatorStateInfo(0).length > animator.GetCurrentAnimatorStateInfo(0).normalizedTime; }
    
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // On leaving a state as Dead, the body is dropped to the ground, held at that height by
        // freezing Y, and its CharacterController is turned off so it no longer moves.
        if(animator.GetInteger("ActionStatus") == (int)cs.Dead)
        {
            GS.GoDown(animator.gameObject);
            animator.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            if (animator.gameObject.GetComponent<CharacterController>() != null)
            { animator.gameObject.GetComponent<CharacterController>().enabled = false; }
        }
        else if(animator.GetInteger("ActionStatus") == (int)cs.Hit) { animator.SetInteger("ActionStatus", (int)cs.Idling); }
    }
}
