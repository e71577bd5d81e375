/*
 * Shows an effect with a countdown while globalObject.user.RareSerifRateUpTime lies in the future.
 * Init reads the message prefix from static text data and shows the effect if that time is still
 * ahead. UsedItem shows the effect at once. Update then rewrites the countdown each frame and
 * hides the effect once the time has passed.
 */
using UnityEngine;

public class ItemUsedRoot : GMonoBehaviour
{
    private GameObject mAnimeObj;
    private UILabel mMessageLabel;

    /// <summary>
    /// Serialized, so it can be set in the Inspector, but Init overwrites it.
    /// </summary>
    [SerializeField]
    private bool mIsEnable;

    private string mDefaultText;

    private GameObject animeObj
    {
        get
        {
            if (mAnimeObj == null)
            {
                mAnimeObj = Common.GoFindChild(gameObject, "ItemUsed");
            }
            return mAnimeObj;
        }
    }

    private UILabel messageLabel
    {
        get
        {
            if (mMessageLabel == null)
            {
                mMessageLabel = Common.ComponentFindChild<UILabel>(gameObject, "ItemUsed/TransformObject/Panel(32)ItemMessage/ItemMessage");
            }
            return mMessageLabel;
        }
    }

    public void Init()
    {
        mIsEnable = false;
        animeObj.SetActive(false);

        // スタティックテーブルからデフォルトメッセージを取得
        mDefaultText = StaticDataLoader.GetCommonTextByKey("rare_serif_boost_text");

        // 期間中ならエフェクトを有効化
        if (globalObject.user.RareSerifRateUpTime > UserServer.GetNowDataTime())
        {
            mIsEnable = true;
            animeObj.SetActive(true);
        }
    }

    /// <summary>
    /// Does not check the time. If RareSerifRateUpTime is already past, the next Update hides the
    /// effect again.
    /// </summary>
    public void UsedItem()
    {
        mIsEnable = true;
        animeObj.SetActive(true);
    }
    public void Update()
    {
        // Runs only while enabled. Each pass writes mDefaultText plus the time left, then hides
        // the effect once RareSerifRateUpTime is behind the server time, so the last frame still
        // shows the text. Before Init, mDefaultText is null, which concatenation treats as empty.
        if (!mIsEnable)
        {
            return;
        }

        // 時間を一秒更新
        messageLabel.text = mDefaultText + GDUtillity.GetDistanceTime(UserServer.GetNowDataTime(),
                                                                             globalObject.user.RareSerifRateUpTime);

        // 時間オーバーで消去
        if (globalObject.user.RareSerifRateUpTime < UserServer.GetNowDataTime())
        {
            mIsEnable = false;
            animeObj.SetActive(false);
        }
    }

}
