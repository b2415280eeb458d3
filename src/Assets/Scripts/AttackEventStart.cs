/*
 * Animator state hook that calls PlayerController.Inst.ShowAttack as soon as its state is entered.
 */
using UnityEngine;

public class AttackEventStart : StateMachineBehaviour {
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		PlayerController.Inst.ShowAttack (); 
	}
}
