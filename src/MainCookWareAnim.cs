using UnityEngine;

/// <summary>
/// The animated cookware in the kitchen (ChopBoardAnim, FrypanAnim, PotAnim, MicrowaveAnim). Each
/// call plays the Animator state "{tool}_{step}" of the tool named in Init.
/// </summary>
public class MainCookWareAnim : GMonoBehaviour
{
	private string mToolName;

	private Animator mAnimator;

	private Animator animator
	{
		get
		{
			if (mAnimator == null)
			{
				mAnimator = GetComponent<Animator>();
			}
			return mAnimator;
		}
	}

	public void Init(string toolName)
	{
		mToolName = toolName;
	}

	public void PlayAnimIdle()
	{
		Play("Idle");
	}

	/// <summary>
	/// The start animation is played after the delay; the cooking loop follows it in the
	/// controller.
	/// </summary>
	public void PlayAnimStartCooking(float delay)
	{
		CancelInvoke("PlayStartCooking");
		if (delay <= 0f)
		{
			PlayStartCooking();
			return;
		}
		Invoke("PlayStartCooking", delay);
	}

	private void PlayStartCooking()
	{
		Play("StartCooking");
	}

	public void PlayAnimCooking()
	{
		Play("Cooking");
	}

	public void PlayAnimCookingFinish()
	{
		Play("CookingFinish");
	}

	public void PlayAnimCooked()
	{
		Play("Cooked");
	}

	public void AnimatorStop()
	{
		CancelInvoke("PlayStartCooking");
		if (animator != null)
		{
			animator.enabled = false;
		}
	}

	private void Play(string step)
	{
		if (animator == null)
		{
			return;
		}
		animator.enabled = true;
		animator.Play(mToolName + "_" + step);
	}
}
