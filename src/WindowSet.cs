/*
 * Plays the window animation for the current time zone from GDUtillity: morning, daytime or night.
 * The zone is checked again at Start, when the object is re-enabled after Start, and when the app
 * resumes from pause.
 */
using UnityEngine;

/// <summary>
/// 窓アニメーション
/// </summary>
public class WindowSet : MonoBehaviour {

    private Animator mWindowAnimator;   //アニメの設定

    /// <summary>
    /// Serialized, so the zone from the last check shows in the inspector; SetTimeZone overwrites
    /// it on every call.
    /// </summary>
    [SerializeField]
    private GDUtillity.eTimeZone currentTimeZone;   //時間帯 ( 朝 / 昼 / 夜 ) 

    private bool isInitialized = false; // Startでの初期化 

    /// <summary>
    /// 窓アニメ再生
    /// </summary>
    private Animator windowAnimator
    {
        get
        {
            if (mWindowAnimator == null)
            {
                mWindowAnimator = GetComponent<Animator>();
            }
            return mWindowAnimator;
        }
    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, so this guard avoids a second
        // SetTimeZone call next to the one in Start; later re-enables refresh the zone.
        if (isInitialized == false) return;		// Start()で一度SetTimeZone()してからはOnEnable時に呼ばないようにする
        SetTimeZone();
    }

    /// <summary>
    /// ホームに戻ってきた時の処理 (ポーズからも)
    /// </summary>
    /// <param name="is_pause">If set to <c>true</c> is_pause.</param>
    private void OnApplicationPause(bool is_pause)
    {
        // Runs only on resume (is_pause false), so the window matches any time-zone change while
        // the app was in the background.
        if (is_pause == false) { SetTimeZone(); }
    }

	// Use this for initialization
	void Start () {

        SetTimeZone();
        isInitialized = true;
    }
	
    void SetTimeZone()
    {
        currentTimeZone = GDUtillity.GetTimeZone();

        // Any zone other than the three listed logs an error and leaves the animator unchanged.
        switch (currentTimeZone)
        {
            case GDUtillity.eTimeZone.MORNING:
                windowAnimator.Play("WindowMorning1");
                break;
            case GDUtillity.eTimeZone.DAYTIME:
                windowAnimator.Play("Daytime1");
                break;
            case GDUtillity.eTimeZone.NIGHT:
                windowAnimator.Play("Night1");
                break;
            default:
                Debug.LogError("WindowSet:ありえないタイムゾーン"); break;

        }
    }


    public void FinishChange()
    {
    }
}
