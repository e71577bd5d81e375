/*
 * Plays the ButtonHighlight animation on the child named Anim at most once until Reflesh clears
 * the flag. IsAnimating reports only whether that child is active.
 */
using UnityEngine;

public class ButtonHighlight : MonoBehaviour
{
	private GameObject mAnimObj;
	private GameObject animObj
	{
		get {
			if( mAnimObj == null ) {
				mAnimObj = transform.FindChild("Anim").gameObject;
			}
			return mAnimObj;
		}
	}


	private void Init()
	{
		animObj.SetActive(true);
	}
	
	public void On()
	{
		if( !isPlayed ) {
			Animator anim = animObj.GetComponent<Animator>();
			// Does not restart the clip if it is already the current state on layer 0.
			if( !anim.GetCurrentAnimatorStateInfo(0).IsName("ButtonHighlight") ) {
				anim.Play("ButtonHighlight");
			}
			isPlayed = true;
		}
	}


	bool isPlayed = false;
	public void Reflesh()
	{
		isPlayed = false;
	}

	public bool IsAnimating()
	{
		return animObj.activeSelf;
	}


	void Update()
	{
	}
}
