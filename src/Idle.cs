/*
 * On entering the state, clears pending MoveUp and SetComplete triggers and tells the parent
 * ObjectivesPanel it is idle.
 */
using UnityEngine;

public class Idle : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.ResetTrigger("MoveUp");
		animator.ResetTrigger("SetComplete");
		animator.gameObject.GetComponentInParent<ObjectivesPanel>().Idle();
	}
}
