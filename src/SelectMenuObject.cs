using UnityEngine;

/// <summary>
/// Base of the recipe and egg buttons of the kitchen: a pop-in that waits for its delay, then moves
/// from the list's centre to its slot while growing from nothing to its scale.
/// </summary>
public class SelectMenuObject : GMonoBehaviour
{
	private Vector3 mTargetPos;

	private Vector3 mTargetScale;

	private float mDuration;

	private float mTime;

	private bool mIsPopFinish = true;

	public void SetTarget(Vector3 pos, Vector2 scale, float duration, float delay)
	{
		mTargetPos = pos;
		mTargetScale = new Vector3(scale.x, scale.y, 1f);
		mDuration = duration;
		mTime = -delay;
		mIsPopFinish = false;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.zero;
	}

	public bool IsPopAnimationFinish()
	{
		return mIsPopFinish;
	}

	protected virtual void Update()
	{
		if (mIsPopFinish)
		{
			return;
		}
		mTime += Time.deltaTime;
		if (mTime < 0f)
		{
			return;
		}
		float rate = mDuration <= 0f ? 1f : Mathf.Clamp(mTime / mDuration, 0f, 1f);
		transform.localPosition = Vector3.Lerp(Vector3.zero, mTargetPos, rate);
		transform.localScale = Vector3.Lerp(Vector3.zero, mTargetScale, rate);
		mIsPopFinish = rate >= 1f;
	}
}
