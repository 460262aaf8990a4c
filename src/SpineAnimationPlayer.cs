/*
 * When an Animator state is entered, starts animationName looping on the given Spine track at
 * speed, blending in from the previous animation over one second.
 */
using Spine.Unity;
using UnityEngine;

public class SpineAnimationPlayer : StateMachineBehaviour
{
	public string animationName;

	public float speed;

	public int track;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		SkeletonAnimation skeletonAnimation = animator.GetComponent<SkeletonAnimation>();
		Spine.TrackEntry trackEntry = skeletonAnimation.state.SetAnimation(track, animationName, loop: true);
		trackEntry.timeScale = speed;
		trackEntry.mixDuration = 1f;
	}
}
