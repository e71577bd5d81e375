/*
 * Animates a two-part circular gauge for an egg over one second. Init gets success and surprise
 * rates for the egg's rarity from Roulette.CreateRouletteBase and resets the fill to zero. Each
 * Update then grows the total fill linearly with time, filling the success sprite first and then
 * the surprise sprite, which is rotated to start where success ends.
 */
using UnityEngine;

public class RoulettePreview : MonoBehaviour
{
	private UISprite mSpriteSuccess = null;
	private UISprite mSpriteSurprise = null;
	
	/// <summary>
	/// The child "SpriteSuccess" is looked up on first use and cached.
	/// </summary>
	private UISprite spriteSuccess
	{
		get
		{
			if(mSpriteSuccess == null)
				mSpriteSuccess = transform.Find("SpriteSuccess").gameObject.GetComponent<UISprite>();
			return mSpriteSuccess;
		}
	}
	
	private UISprite spriteSurprise
	{
		get
		{
			if(mSpriteSurprise == null)
				mSpriteSurprise = transform.Find("SpriteSurprise").gameObject.GetComponent<UISprite>();
			return mSpriteSurprise;
		}
	}
	
	private float mTargetSuccess = 0f;
	private float mTargetSurprise = 0f;
	private float mCurrentSuccess = 0f;
	private float mCurrentSurprise = 0f;
	private float mTargetTime = 0f;
	private float mCurrentTime = 0f;
	
	public void Init(int eggId)
	{
		float rateSuccess = 0f;
		float rateSurprise = 0f;
		float nowAmount = 0f;
		// The nowAmount output is not used; only the two rates become targets.
		Roulette.CreateRouletteBase(StaticDataLoader.GetEggDataById(eggId).rarity, out rateSuccess, out rateSurprise, out nowAmount);
		mTargetSuccess = rateSuccess;
		mTargetSurprise = rateSurprise;
		mCurrentSuccess = 0f;
		mCurrentSurprise = 0f;
		// The animation always lasts one second of Time.deltaTime.
		mTargetTime = 1f;
		mCurrentTime = 0f;
		SetRouletteAmount(mCurrentSuccess, mCurrentSurprise);
	}
	
	/// <summary>
	/// An amount of zero or less hides the sprite. The surprise sprite is turned by success × 360
	/// degrees around Z, so success 0.25 places it at 90 degrees.
	/// </summary>
	private void SetRouletteAmount(float success,float surprise)
	{
		if(success > 0f)
		{
			spriteSuccess.gameObject.SetActive(true);
			spriteSuccess.fillAmount = success;
		}
		else
		{
			spriteSuccess.gameObject.SetActive(false);
		}
		
		if(surprise > 0f)
		{
			spriteSurprise.gameObject.SetActive(true);
			spriteSurprise.fillAmount = surprise;
			
			Quaternion q = spriteSurprise.transform.localRotation;
			q.eulerAngles = new Vector3(0f, 0f, success * 360f);
			spriteSurprise.transform.localRotation = q;
		}
		else
		{
			spriteSurprise.gameObject.SetActive(false);
		}
	}
	
	private void Update()
	{
		// Uses <= so the frame where time reaches the target draws the final amounts. After that,
		// every frame redraws those same values.
		if(mCurrentTime <= mTargetTime)
		{
			float rate = mCurrentTime / mTargetTime;
			float total = mTargetSuccess + mTargetSurprise;
			float nowAmount = total * rate;
			// Success fills before surprise. With targets 0.3 and 0.2 at rate 0.5, nowAmount is
			// 0.25, giving success 0.25 and surprise 0. At rate 0.8 it is 0.4, giving success 0.3
			// and surprise 0.1.
			if(mTargetSuccess <= nowAmount)
			{
				mCurrentSuccess = mTargetSuccess;
				mCurrentSurprise = nowAmount - mCurrentSuccess;
			}
			else
			{
				mCurrentSuccess = nowAmount;
				mCurrentSurprise = 0f;
			}
			SetRouletteAmount(mCurrentSuccess, mCurrentSurprise);
		}
		if(mCurrentTime < mTargetTime)
		{
			mCurrentTime += Time.deltaTime;
			// Clamping makes the last step land exactly on the target rather than past it.
			if(mCurrentTime > mTargetTime)
			{
				mCurrentTime = mTargetTime;
			}
		}
	}
}
