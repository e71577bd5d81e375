/*
 * On click, plays the named state on the target's Animator; a missing target or Animator does
 * nothing.
 */
using UnityEngine;

public class AnimationBooter : MonoBehaviour
{
	public GameObject target;
	public string animationName = string.Empty;

	void OnClick()
	{
		if ( target == null ){ return; }

		Animator anim = target.GetComponent<Animator>();
		if ( anim == null ){ return; }

		anim.Play( animationName );
	}
}
