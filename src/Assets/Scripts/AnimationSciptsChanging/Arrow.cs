/*
 * Animator state hook: entering its state calls PlayerController.Inst.BowAttack.
 */
using UnityEngine;

public class Arrow : StateMachineBehaviour {
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		PlayerController.Inst.BowAttack (); 
	}
}
