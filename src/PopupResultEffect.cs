using UnityEngine;

/// <summary>
/// Result effect of the roulette (big success, surprise, failure). It is finished once its
/// animation has played through, or once it is closed.
/// </summary>
public class PopupResultEffect : PopupController
{
	private bool mIsFinish;

	private Animator mAnimator;

	public void Init()
	{
		mIsFinish = false;
		mAnimator = GetComponent<Animator>();
	}

	public bool isFinish()
	{
		if (mIsFinish)
		{
			return true;
		}
		if (popupState == ePopupState.IDLE && mAnimator != null && mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
		{
			mIsFinish = true;
		}
		return mIsFinish;
	}

	public override void Close()
	{
		mIsFinish = true;
		base.Close();
	}
}
