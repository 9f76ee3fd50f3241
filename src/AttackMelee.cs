/*
 * Animator state behaviour for the player's melee attack, acting on
 * DefItems.CharacterSetter.CurrentNearEnemy. Entering the state turns toward that enemy and
 * applies one hit to its Animator; updates keep facing it; leaving clears the shared melee flag.
 */
using UnityEngine;
using System.Linq;
public class AttackMelee : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(DefItems.CharacterSetter.CurrentNearEnemy != null)
		{
			animator.gameObject.transform.LookAt(DefItems.CharacterSetter.CurrentNearEnemy.transform.position);
			// Damage lands once per entry into the state; for example, CurrentLife 30 with
			// CurrentMeleeDamage 10 leaves 20.
			DefItems.CharacterSetter.CurrentNearEnemy.GetComponent<Animator>().SetInteger("CurrentLife",DefItems.CharacterSetter.CurrentNearEnemy.GetComponent<Animator>().GetInteger("CurrentLife") - DefItems.CharacterSetter.CurrentMeleeDamage);
			DefItems.CharacterSetter.CurrentNearEnemy.GetComponent<Animator>().SetInteger("ActionStatus",(int)DefItems.cs.Attacking);
			DefItems.CharacterSetter.CurrentNearEnemy.GetComponent<Animator>().SetInteger("CurrentHit",DefItems.CharacterSetter.CurrentMeleeDamage);
			DefItems.CharacterSetter.CurrentNearEnemy.GetComponent<Animator>().SetBool("HitByMain",true);
			// Needs a HumanConfigure on the attacker, which supplies its attack sounds.
			DefItems.GS.PlayAISound(animator.gameObject.GetComponent<HumanConfigure>().AttackSounds.ToList(),DefItems.CharacterSetter.CurrentNearEnemy);
		}
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(DefItems.CharacterSetter.CurrentNearEnemy != null )
			animator.gameObject.transform.LookAt( new Vector3(DefItems.CharacterSetter.CurrentNearEnemy.transform.position.x,animator.gameObject.transform.position.y,DefItems.CharacterSetter.CurrentNearEnemy.transform.position.z));	
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		DefItems.GS.IsMainCharacterMelee = false;
	}
}
