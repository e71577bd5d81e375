/*
 * Runs the speech-bubble "smoke" that grows with the user's gauge count and bursts into sauce
 * drops when tapped. GameEggTable calls Init; before the tap, each Update sets the shown number
 * from GetTimeAdventSmokeCount. A tap either starts fever time and pays GP at once, or spawns one
 * SmokeSoySauce per gauge. Each drop lowers mNum when it starts moving, pays GP when it arrives
 * and is removed through DestroySoySauce. When mNum reaches 0 and the list is empty, the destroy
 * animation finishes and GameEggTable is asked to remove this smoke. Finish pays any drops still
 * in flight.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// せりふ吹き出しからでるタレ
/// </summary>
public class SerifSmoke : GMonoBehaviour
{
    public enum eState
    {
        IDLE,       // 非アクティブ状態
        WAITING,    // タレ待機
    }

    public eState m_eState;

    private UIButton mTapButton;
    private UIButton tapButton
    {
        get
        {
            if (mTapButton == null)
            {
                mTapButton = gameObject.GetComponentInChildren<UIButton>();
            }
            return mTapButton;
        }
    }

    private Transform mSoySauceEmitter;
    private Transform soySauceEmitter
    {
        get
        {
            if (mSoySauceEmitter == null)
            {
                mSoySauceEmitter = transform.FindChild("Anim/TransformObject/Main/SoySauceEmitter");
            }
            return mSoySauceEmitter;
        }
    }

    private UILabel mLabelNum;
    private UILabel labelNum
    {
        get
        {
            if (mLabelNum == null)
            {
                mLabelNum = transform.FindChild("Anim/TransformObject/Main/LabelNum").GetComponent<UILabel>();
            }
            return mLabelNum;
        }
    }

    private Transform mScaleObject;
    private Transform scaleObject
    {
        get
        {
            if (mScaleObject == null)
            {
                mScaleObject = transform.FindChild("Anim/TransformObject/Main/Smoke/SoySauce");
            }
            return mScaleObject;
        }
    }

    private GameObject mSoySaucePrefab;
    private GameObject soySaucePrefab
    {
        get
        {
            if (mSoySaucePrefab == null)
            {
                // The loaded prefab is set inactive, so instances start inactive until
                // SmokeSoySauce.Init activates them.
                mSoySaucePrefab = Resources.Load("Scenes/Home/SmokeSoySauce") as GameObject;
                mSoySaucePrefab.SetActive(false);
            }
            return mSoySaucePrefab;
        }
    }

    private GameEggTable mGameEggTable;
    private int mGetGP;

    private Transform mSelfTransform;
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

    private Transform mSoySauceTarget;
    private Transform soySauceTarget
    {
        get
        {
            if (mSoySauceTarget == null)
            {
                mSoySauceTarget = selfTransform.FindChild("SoySauceTargetPos");
            }
            return mSoySauceTarget;
        }
    }

    /// <summary>
    /// Holds every spawned drop that hasn't been destroyed yet; Update and Finish both rely on it
    /// being empty once all drops are done.
    /// </summary>
    private List<GameObject> mSoySauceList;

    private Animator mAnim;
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
    /// mIsTrigger blocks any second tap. bIsDestroy switches Update from following the gauge to the
    /// teardown path.
    /// </summary>
    private bool mIsTrigger;
    private bool bIsDestroy;

    public eState GetState()
    {
        return m_eState;
    }

    private int mCurreStage;
    private int mNum;
    /// <summary>
    /// GP multiplier read from the SMOKE_SOY_SAUCE_GP event at tap time; it stays 1 when no event
    /// is active or its value isn't positive.
    /// </summary>
    private int mEventGpRate = 1;

    /// <summary>
    /// せりふスモーク初期化
    /// </summary>
    /// <param name="gameEggTable"></param>
    public void Init(GameEggTable gameEggTable)
    {
        // -1 can't equal any gauge count, so the SetScale(0) call below always sets mNum and the
        // label.
        mCurreStage = -1;

        mGameEggTable = gameEggTable;
        tapButton.onClick.Add(new EventDelegate(OnClickSerifSmoke));
        SetScale(0);

        mSoySauceList = new List<GameObject>();
    }

    /// <summary>
    /// せりふスモークタップ
    /// </summary>
    public void OnClickSerifSmoke()
    {
        // The tap is ignored while the blinder panel's input stealer is active, and after the
        // first accepted tap.
        if (mIsTrigger || globalObject.blinderPanel.inputStealer.activeSelf) { return; }

        mIsTrigger = true;

        // イベント中のしょうゆGP倍率取得
        mEventGpRate = 1;
        EventServer.EventInfo soySauceGpEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.SMOKE_SOY_SAUCE_GP);
        if (soySauceGpEvent != null && soySauceGpEvent.mUnionInt > 0)
        {
            mEventGpRate = soySauceGpEvent.mUnionInt;
        }

        // 出現タイムリミットゲージの本数を取得
        int num = globalObject.user.GetTimeAdventSmokeCount();
        // ゲージの本数×定数(%)で判定
        int feverTime = StaticDataLoader.GetConstantById((int)Constants.eConstants.FEVER_START_RATE_BY_SMOKE_TAP) * num;
        // Random.Range(0, 100) returns 0 to 99, and the check uses <=. With a constant of 5 and 3
        // gauges, feverTime is 15, so 16 of the 100 rolls start fever; even a feverTime of 0 hits
        // on a roll of 0.
        if (Random.Range(0, 100) <= feverTime)
        {
            // フィーバータイム状態にセットしてドロップで卵を出現させる
            mGameEggTable.StartFeverTime();

            // ゲージの本数でGPを配る
            CalcSoySauceGpTotal(num);
        }
        else
        {
            // Without fever, the GP is paid later by each drop as it reaches the target.
            MakeSoySauce(num);
        }

        // Set after spawning so the next Update starts the teardown instead of resetting the count
        // from the gauge.
        bIsDestroy = true;
        // ゲージリセット
        globalObject.user.SmokeEggTapCount = 0;
        // 最終タップ時刻を記録
        globalObject.user.LastEggTapTime = UserServer.GetNowDataTime();
        globalObject.user.Save();
    }

    public void MakeSoySauce(int num)
    {
        // Drop ii gets a start delay of 0.3 × ii seconds, so the drops leave one after another.
        for (int ii = 0; ii < num; ii++)
        {
            CreateSoySauce(ii);
        }
    }

    void CalcSoySauceGpTotal(int smoke_cnt)
    {
        // たれだしから貰えるGP
        s_get_GP.Record gpRecord = StaticDataLoader.GetGp();

        int get_gp = 0;
        // Fever pays all gauges at once: a soy_souce_gp of 10 with 3 gauges and rate 2 gives 60
        // GP.
        get_gp = gpRecord.soy_souce_gp * smoke_cnt;
        globalObject.user.AddGP(get_gp * mEventGpRate, true);
    }

    void CreateSoySauce(int index)
    {
        GameObject prefabInstance = Instantiate(soySaucePrefab) as GameObject;
        Transform prefabTransform = prefabInstance.transform;
        // Parented to this smoke and placed at the emitter, so the drop moves with and is
        // destroyed along with this object.
        prefabTransform.parent = selfTransform;
        prefabTransform.position = soySauceEmitter.position;
        prefabTransform.localScale = Vector3.one;
        prefabTransform.localRotation = Quaternion.identity;

        // パラメータ調整
        SmokeSoySauce smokeSoySauce = prefabTransform.GetComponent<SmokeSoySauce>();

        s_get_GP.Record gpRecord = StaticDataLoader.GetGp();

        // Every drop travels for 0.3 s from the emitter to SoySauceTargetPos and carries the base
        // soy_souce_gp; the event rate is applied when it pays.
        smokeSoySauce.Init(this, 0.3f * index, 0.3f, soySauceEmitter, soySauceTarget, gpRecord.soy_souce_gp);

        // リストに追加
        mSoySauceList.Add(smokeSoySauce.gameObject);
    }

    void Update()
    {
        if(bIsDestroy)
        {
            // mNum drops to 0 as each drop starts moving. The destroy animation is restarted every
            // frame while waiting, and the smoke is removed only after no drops remain and that
            // animation has reached its end.
            if(mNum <= 0)
            {
                //タレの花吹雪み終了したら消える
                anim.Play("SerifSmokeDestroy");
                //タレの花吹雪み終了したら消えるかつタレが全部叩いたあとのみ消える
                if(mSoySauceList.Count <= 0)
                {
                    if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                    {
                        mGameEggTable.DestroySerifSmoke();
                    }
                }
            }
        }
        else
        {
            // Before the tap, the shown number follows the gauge count; SetScale only does work
            // when the count changes.
            SetScale(globalObject.user.GetTimeAdventSmokeCount());
        }
    }

    /// <summary>
    /// 消える直前に取得していないタレを取得して終了する
    /// </summary>
    public void Finish()
    {
        // Dropping the cached prefab makes a later soySaucePrefab read load it again.
        mSoySaucePrefab = null;

        if (bIsDestroy && mSoySauceList.Count > 0)
        {
            foreach (var c in mSoySauceList)
            {
                // Drops that have already paid have addGP of 0, so only drops still waiting or
                // moving add GP here. The tracked value is the base amount without the rate.
                globalObject.user.AddGP(c.GetComponent<SmokeSoySauce>().addGP * mEventGpRate, false);

                TapJoyHelper.TrackEvent("GP", "Add", "SmokeSoySouce", string.Empty, "GP_VALUE", c.GetComponent<SmokeSoySauce>().addGP);
            }
            globalObject.user.Save();
        }
    }

    /// <summary>
    /// スモークのスケール値設定
    /// </summary>
    /// <param name="stage">Stage.</param>
    public void SetScale(int stage)
    {
        // 以前と同じステージは飛ばす
        if(mCurreStage != stage)
        {
            mCurreStage = stage;
            SetNum(stage);
        }
    }

    public void SetLabelNum()
    {
        labelNum.text = mNum.ToString();
    }

    public void SetNum(int num)
    {
        mNum = num;
        SetLabelNum();
    }

    public int GetNum()
    {
        return mNum;
    }

    public void DestroySoySauce(GameObject soySauce)
    {
        // Removing the drop from the list before destroying it lets Update's empty-list check and
        // Finish see the current set of drops.
        mSoySauceList.Remove(soySauce);
        Destroy(soySauce);
    }
}
