/*
 * Controls a tappable sauce item that appears with an animation and pays GP when collected. Appear
 * plays the appear animation and fixes the GP multiplier for the fever or normal case. A tap,
 * forwarded by SoySauceCollider, plays the get animation. Update waits for each animation to
 * finish; after the get animation it hides the object and pays soy_souce_gp times the multiplier.
 */
using UnityEngine;

/// <summary>
/// たれやつ
/// </summary>
public class SoySauce : GMonoBehaviour
{
	public enum eState
	{
		INVALID,
		APPEAR,
        APPEARING,
		IDLE,
		GET,
        GETTING,
    }

	private eState state;

    private Animator mAnim;
    private Animator anim
    {
        get
        {
            if(mAnim == null)
            {
                mAnim = transform.FindChild("Anim").gameObject.GetComponent<Animator>();
            }
            return mAnim;
        }
    }

    /// <summary>
    /// Set by Appear and used only when GP is paid at the end of the get animation.
    /// </summary>
    private int mEventRate = 1;

    public void Appear(bool is_ferver)
    {
        anim.Play("Porori");
        state = eState.APPEAR;

        // デフォルトのGP倍率
        mEventRate = 1;
        // フィーバータイム時
        if (is_ferver)
        {
            // フィーバータイム専用の倍率からGP倍率を取得
            mEventRate = StaticDataLoader.GetConstantById(9);

            // フィーバータイムでのしょうゆGP倍率取得
            EventServer.EventInfo feverSoySauceGpEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.FEVER_TIME_SOY_SAUCE_GP);
            if (feverSoySauceGpEvent != null && feverSoySauceGpEvent.mUnionInt > 0)
            {
                mEventRate = feverSoySauceGpEvent.mUnionInt;
            }
        }
        else
        {
            // イベント中のしょうゆGP倍率取得
            EventServer.EventInfo soySauceGpEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.SOY_SAUCE_GP);
            // Outside fever, the rate stays 1 unless a SOY_SAUCE_GP event is active with a
            // positive value.
            if (soySauceGpEvent != null && soySauceGpEvent.mUnionInt > 0)
            {
                mEventRate = soySauceGpEvent.mUnionInt;
            }
        }
    }

	// Update is called once per frame
	void Update () {

		switch(state)
		{
			case eState.APPEAR:
			// APPEAR and GET each last one frame before the matching -ING state, which gives the
			// animator a frame to enter the newly played state before its normalizedTime is
			// checked.
			state = eState.APPEARING;
			break;
            
            case eState.APPEARING:
            {
                AnimatorStateInfo animState = anim.GetCurrentAnimatorStateInfo(0);
                if(animState.normalizedTime >= 1.0f)
                {
                    state = eState.IDLE;
                }
            }
            break;

            case eState.GET:
			state = eState.GETTING;
			break;

            case eState.GETTING:
            {
                AnimatorStateInfo animState = anim.GetCurrentAnimatorStateInfo(0);
                if(animState.normalizedTime >= 1.0f)
                {
                    // After the get animation ends, the item becomes INVALID and inactive, then
                    // pays once: a soy_souce_gp of 10 and rate 3 gives 30 GP.
                    state = eState.INVALID;
                    gameObject.SetActive(false);

                    s_get_GP.Record gpRecord = StaticDataLoader.GetGp();
                    globalObject.user.AddGP(gpRecord.soy_souce_gp * mEventRate, true);
                    TapJoyHelper.TrackEvent("GP", "Add", "SoySouce", string.Empty, "GP_VALUE", gpRecord.soy_souce_gp * mEventRate);
                }
            }
            break;
		}
	}

    /// <summary>
    /// しょうゆタップ
    /// </summary>
    public void OnClickSoySauce()
    {
        anim.Play("SoySauceGet");
        // Restarts the get sequence from whatever state the item is in.
        state = eState.GET;
    }
}
