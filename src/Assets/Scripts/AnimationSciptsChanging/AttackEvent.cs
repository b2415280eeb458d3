/*
 * Animator state hook that calls PlayerController.Inst.ShowAttack when the animator leaves its
 * state.
 */
using UnityEngine;

public class AttackEvent : StateMachineBehaviour {
	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		PlayerController.Inst.ShowAttack (); 
	}
}
