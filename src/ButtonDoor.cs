/*
 * Plays the DoorOpen animation on this object's Animator when clicked; the Animator is fetched
 * once and cached.
 */
using UnityEngine;

public class ButtonDoor : MonoBehaviour {

	Animator mAnimator;
	Animator animator
	{
		get {
			if( mAnimator == null ) mAnimator = GetComponent<Animator>();
			return mAnimator;
		}
	}

	/// <summary>
	/// クリック時の処理、
	/// </summary>
	public void OnClick()
	{
		animator.Play("DoorOpen");
	}
}
