/*
 * Applies combat results from animator states. On entering Attacking it either lowers the player's
 * life or marks the character dead, chooses a hit or death animation variant and plays a sound. On
 * leaving a state, living characters return to Idling, and otherwise an interstitial ad is loaded
 * and the profile saved.
 */
using UnityEngine;
using System.Linq;
using DefItems;

public class ResetParamAnimation : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Idling clears a Collapse action. Attacking applies a hit or a death. Dead picks a death
        // animation.
        switch (animator.GetInteger("ActionStatus"))
        {
            case (int)cs.Idling:
                if (animator.GetInteger("Action") == (int)cs.Collapse) { animator.SetInteger("Action", (int)cs.Idling); }
                break;
            // CurrentLife is checked first, so a character with no life left dies instead of
            // taking a hit.
            case (int)cs.Attacking:
                //  Hitten by Zombie
                if (animator.GetInteger("CurrentLife") <= 0)
                {
                    animator.SetInteger("ActionStatus", (int)cs.Dead);
                    // Picks a death variant from 1 to MaxDeath; with MaxDeath 3 the rounded value
                    // is 1, 2 or 3.
                    animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1f,
                        animator.GetFloat("MaxDeath"))));
                    CharacterSetter.PlayerLife = 0;
                    // The death sound plays at the nearest enemy, or at the player character when
                    // there is none.
                    DefItems.GS.PlayAISound(animator.gameObject.GetComponent<HumanConfigure>().DeadSounds.ToList(),
                        CharacterSetter.CurrentNearEnemy ?? LstGO.PlayerCharacter, false);
                }
                else
                {
                    // The integer Random.Range(1, 2) excludes its maximum and always returns 1, so
                    // life drops by exactly CurrentHit.
                    CharacterSetter.PlayerLife -= animator.GetInteger("CurrentHit") * 
                        UnityEngine.Random.Range(1, 2);
                    // Picks a hit variant from 1 to MaxHit, rounded as for deaths.
                    animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1f, 
                        animator.GetFloat("MaxHit"))));
                    DefItems.GS.PlayAISound(animator.gameObject.GetComponent<HumanConfigure>().HitSounds.ToList(),
                        animator.gameObject, false);
                }
                break;
            // Entering Dead directly picks a new death variant without changing life or sounds.
            case (int)cs.Dead:
                animator.SetFloat("ActionLevel", Mathf.RoundToInt(UnityEngine.Random.Range(1f, 
                    animator.GetFloat("MaxDeath"))));
                break;
        }
    }

    /// <summary>
    /// CurrentLife is read again on exit, so the Dead state entered above leads to the ad and the
    /// profile save.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Living characters go back to Idling. Otherwise an interstitial is loaded and the
        // profile saved.
        if (animator.GetInteger("CurrentLife") > 0) { 
            animator.SetInteger("ActionStatus", (int)cs.Idling);
        }
        else
        {
            LstGO.CardboardMain.GetComponent<VRModeEnabled>().AdsDisplayer.LoadInterstitial();
            CharacterSetter.SaveProfile();
        }
    }
}
