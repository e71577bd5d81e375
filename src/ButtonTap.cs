/*
 * Plays press, tap and idle animations on this object's Animator for press, click and drag-out
 * events.
 */
using UnityEngine;

public class ButtonTap : GMonoBehaviour
{
	Animator mAnimator;
	Animator animator
	{
		get {
			if( mAnimator == null ) mAnimator = GetComponent<Animator>();
			return mAnimator;
		}
	}

	public void OnClick()
	{
		// 連射を防ぐために、コライダーを無効にしておく
		collider.enabled = false;

		animator.Play("ButtonTap");
	}

	/// <summary>
	/// Only the press-down edge plays an animation; release is ignored.
	/// </summary>
	void OnPress(bool isPress)
	{
		if(isPress) {
			animator.Play("ButtonPress");
		}
	}

	void OnDragOut()
	{
		animator.Play("ButtonIdle");
	}
}
