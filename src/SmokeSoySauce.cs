/*
 * Moves a single sauce drop spawned by SerifSmoke from a start transform to a target transform and
 * pays its GP on arrival. Init stores the parent, delay, travel time, ends and GP, and reads the
 * event multiplier. Update steps through WAIT, START and DESTROY using its own timer, and informs
 * the parent when the drop starts and when its end animation is done.
 */
using UnityEngine;

/// <summary>
/// タレの花吹雪の演出用クラス
/// </summary>
public class SmokeSoySauce : GMonoBehaviour
{
    private enum eState
    {
        WAIT, // まだ動かない
        START, // 動かす
        DESTROY, // 消す
    }

    private Transform mStart;
    private Transform mTarget;
    private float mDelayTime;
    private float mCurrentTime;
    private float mTargetTime;
    private eState currState;
    private Transform mSelfTransform;
    private int mAddGP;
    /// <summary>
    /// GP multiplier from the SMOKE_SOY_SAUCE_GP event, fixed when Init runs; it stays 1 when no
    /// event is active or its value isn't positive.
    /// </summary>
    private int mEventGpRate = 1;
    private Animator mAnim;

    private SerifSmoke mParentSmoke;

    private Transform selfTransform
    {
        get
        {
            if (mSelfTransform == null)
            {
                mSelfTransform = transform;
            }
            return mSelfTransform;
        }
    }

    /// <summary>
    /// Read by SerifSmoke.Finish; it is set to 0 once this drop has paid, so Finish doesn't pay it
    /// again.
    /// </summary>
    public int addGP
    {
        get
        {
            return mAddGP;
        }
    }

    private Animator anim
    {
        get
        {
            if (mAnim == null)
            {
                mAnim = gameObject.GetComponent<Animator>();
            }
            return mAnim;
        }
    }

    /// <summary>
    /// 動かす前の初期化
    /// </summary>
    /// <param name="delay">Delay.  動き出すまでにかかる時間 </param>
    /// <param name="second">Second.動いている時間  </param>
    /// <param name="start">Start.  開始位置</param>
    /// <param name="target">Target.終着位置</param>
    public void Init(SerifSmoke parentSmoke, float delay, float second, Transform start, Transform target, int addGP)
    {
        mParentSmoke = parentSmoke;
        gameObject.SetActive(false);
        mStart = start;
        mTarget = target;
        mSelfTransform = transform;
        mCurrentTime = 0.0f;
        mTargetTime = second;
        mDelayTime = delay;
        mAddGP = addGP;
        gameObject.SetActive(true);

        // イベント中のしょうゆGP倍率取得
        mEventGpRate = 1;
        EventServer.EventInfo soySauceGpEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.SMOKE_SOY_SAUCE_GP);
        if (soySauceGpEvent != null && soySauceGpEvent.mUnionInt > 0)
        {
            mEventGpRate = soySauceGpEvent.mUnionInt;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (currState)
        {
            case eState.WAIT:
                // A delay of 0 starts the move on the first frame. Starting lowers the parent's
                // count by one, so the label counts down as each drop leaves.
                if (mCurrentTime >= mDelayTime)
                {
                    currState = eState.START;
                    anim.Play("SmokeSoySauceStart");
                    mParentSmoke.SetNum(mParentSmoke.GetNum() - 1);
                }
                break;
            case eState.START:

                float elapsed = mCurrentTime - mDelayTime;

                // Progress through the flight: with delay 0.3 and a travel time of 0.3, a timer of
                // 0.45 gives t = 0.5, halfway.
                float t = elapsed / mTargetTime;

                // On arrival, t is clamped so the last position is exactly the target. GP × rate
                // is paid once, and addGP is cleared before moving to DESTROY.
                if (t >= 1.0f)
                {
                    t = 1.0f;
                    anim.Play("SmokeSoySauceDestroy");

                    globalObject.user.AddGP(mAddGP * mEventGpRate, true);
                    TapJoyHelper.TrackEvent("GP", "Add", "SmokeSoySouce", string.Empty, "GP_VALUE", mAddGP);
                    mAddGP = 0;

                    currState = eState.DESTROY;                    

                    // SE
                    globalObject.soundManager.PlaySE(SoundManager.eSEName.popup_open_item.ToString(),false,false);
                }

                // The lerp is done in Vector2, so the resulting position has z set to 0.
                mSelfTransform.position = Vector2.Lerp(mStart.position, mTarget.position, t);

                break;
            case eState.DESTROY:

                AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
                // The drop stays in place until the destroy animation finishes; the parent then
                // removes it from its list and destroys it.
                if(stateInfo.normalizedTime >= 1.0f)
                {
                    // あとは消すだけ
                    mParentSmoke.DestroySoySauce(gameObject);
                }
                break;
        }

        // The timer advances after the switch, so the first frame runs with a time of 0.
        mCurrentTime += Time.deltaTime;
    }

    void OnDestroy()
    {
    }
}
