/*
 * Animator state hook: entering its state calls PlayerController.Inst.CorouBowAttack.
 */
using UnityEngine;

public class ArrowEnd : StateMachineBehaviour {
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		PlayerController.Inst.CorouBowAttack (); 
	}
}
