/*
 * Posts a message and image to Facebook, Twitter or LINE through SocialConnector and logs
 * analytics events keyed by the screen the share came from. Init stores the per-service texts, the
 * image path and the place. When isBornusShare is true, a posted share moves the state machine to
 * GET_GOLD_REQ. Update then sends one PresentServer request, and the static callback, which
 * reaches this object through mInstance, shows the reward popup and returns to IDLE.
 */
using UnityEngine;

public class GDSns : GMonoBehaviour {


    /// <summary>
    /// Selects the analytics names; COOKING is the fallback used when no other case matches.
    /// </summary>
    public enum ePlace
    {
        COOKING = 0,
        LUNCHBOX,
        GACHA,
        HOME
    }
    /// <summary>
    /// Lets the static request callback reach this object's state; it is assigned in Start.
    /// </summary>
    private static GDSns mInstance;

    /// <summary>
    /// IDLE accepts shares, GET_GOLD_REQ makes the next Update send the reward request, and
    /// REQ_WAIT blocks shares until the callback resets to IDLE.
    /// </summary>
    enum eState
    {
        IDLE,
        GET_GOLD_REQ,
        REQ_WAIT,
    }
    eState m_eState;

    /// <summary>
    /// フルパス
    /// </summary>
    string m_imagePath = string.Empty;
    /// <summary>
    /// Share reads the slot given by casting the service type to int, so the order filled by Init
    /// must line up with that enum's values.
    /// </summary>
    string[] m_comment;

    public bool isBornusShare;           // シェアした時にボーナスがある場合true。
    ePlace mEplace;
	// Use this for initialization
	void Start () {
        mInstance = this;
	}
	
	// Update is called once per frame
	void Update () {
        switch (m_eState)
        {
            case eState.IDLE:
                break;
            case eState.GET_GOLD_REQ:
                Update_State_GetGoldEggReq();
                break;
            case eState.REQ_WAIT:
                break;
            default:
                UnityEngine.Debug.LogError("そんなステートは無い.");
                break;
        }
	}
    
    /// <summary>
    /// Uses one text for all three services. It leaves mEplace unchanged and resets the state to
    /// IDLE.
    /// </summary>
    public void Init(string _postComment, string _imagePath)
    {
        m_imagePath = _imagePath;

        m_eState = eState.IDLE;
        m_comment = new string[3];

        m_comment[0] = _postComment;
        m_comment[1] = _postComment;
        m_comment[2] = _postComment;
    }

    public void Init(string twitterMsg, string facebookMsg, string lineMsg, string _imagePath, ePlace _ePlace)
    {
        mEplace = _ePlace;
        m_imagePath = _imagePath;

        m_eState = eState.IDLE;
        m_comment = new string[3];

        m_comment[0] = twitterMsg;
        m_comment[1] = facebookMsg;
        m_comment[2] = lineMsg;
    }

    /// <summary>
    /// Analytics are sent before Share, even when Share then ignores the post because a request is
    /// in progress. For GACHA this sends key "Gacha", event "GachaShare-FB" and id "139"; COOKING
    /// keeps the initial values.
    /// </summary>
    public void ShareFacebook()
    {
        string eventKey = GetPlaseKey(mEplace);
        TapJoyHelper.TrackEvent(eventKey, "Share", "Sns_FaceBook", string.Empty);
  
        string sendEvent = "CookingEggShare-FB";
        string sendId = "131";
        switch (mEplace)
        {
            case ePlace.LUNCHBOX:
                sendEvent = "LunchBoxShare-FB";
                sendId = "121";
                break;

            case ePlace.GACHA:
                sendEvent = "GachaShare-FB";
                sendId = "139";
                break;

            case ePlace.HOME:
                sendEvent = "HomeShare-FB";
                sendId = "159";
                break;
        }
         GlSwatHelper.SendEventLog(sendEvent, sendId, "0");
        Share(SocialConnector.ServiceType.Facebook);
    }

    public void ShareTwitter()
    {
        string eventKey = GetPlaseKey(mEplace);
        TapJoyHelper.TrackEvent(eventKey, "Share", "Sns_Twitter", string.Empty);

        string sendEvent = "CookingEggShare-TW";
        string sendId = "132";
        switch (mEplace)
        {
            case ePlace.LUNCHBOX:
                sendEvent = "LunchBoxShare-TW";
                sendId = "122";
                break;

            case ePlace.GACHA:
                sendEvent = "GachaShare-TW";
                sendId = "140";
                break;

            case ePlace.HOME:
                sendEvent = "HomeShare-TW";
                sendId = "160";
                break;
        }

        GlSwatHelper.SendEventLog(sendEvent, sendId, "0");
        Share(SocialConnector.ServiceType.Twitter);
    }

    public void ShareLINE() 
    {
        string eventKey = GetPlaseKey(mEplace);
        TapJoyHelper.TrackEvent(eventKey, "Share", "Sns_Line", string.Empty);

        string sendEvent = "CookingEggShare-LINE";
        string sendId = "133";
        switch (mEplace)
        {
            case ePlace.LUNCHBOX:
                sendEvent = "LunchBoxShare-LINE";
                sendId = "123";
                break;

            case ePlace.GACHA:
                sendEvent = "GachaShare-LINE";
                sendId = "141";
                break;

            case ePlace.HOME:
                sendEvent = "HomeShare-LINE";
                sendId = "161";
                break;
        }

        GlSwatHelper.SendEventLog(sendEvent, sendId, "0");
        Share(SocialConnector.ServiceType.Line);
    }

    /// <summary>
    /// Any place without its own case, namely COOKING, maps to "CookingGudetama".
    /// </summary>
    private string GetPlaseKey(ePlace place)
    {
        switch (place)
        {
            case ePlace.LUNCHBOX:
                return "LunchBox";
            case ePlace.GACHA:
                return "Gacha";
            case ePlace.HOME:
                return "Home";
            default:
                return "CookingGudetama";
        }
    }

    /// <summary>
    /// Switching to REQ_WAIT right after the request stops the next Update from sending it again.
    /// The share count is incremented and saved here, before the server replies.
    /// </summary>
    void Update_State_GetGoldEggReq()
    {
        PresentServer.Request(globalObject.user.guid, 0, PresentServer.eReqestType.SNS_PRESENT, Update_State_ReqWait);

        // 通信中
        ConnectionPanel.PlayRequest();
        m_eState = eState.REQ_WAIT;

		// シェアワード
		globalObject.user.AddShareCount(1);

		globalObject.user.Save(false, false);
    }
    /// <summary>
    /// Every reply path returns the state to IDLE. lastShareTime is updated and the popup is shown
    /// only when the request succeeded and returned data.
    /// </summary>
    static void Update_State_ReqWait()
    {
        // 通信終了
        ConnectionPanel.PlayFinish();
        
        if (PresentServer.IsSuccess())
        {
            PresentServer.Data data = PresentServer.GetPresentData();               

            if (data == null)
            {
            }
            else
            {
                mInstance.globalObject.user.lastShareTime = UserServer.GetNowDataTime();

                //////// ボーナスメッセージを表示させる
                GameObject obj = Resources.Load<PopupPresent>("Panels/PopupPresent").OpenByChildAndGetInstance();
                obj.GetComponent<PopupPresent>().Init(data.mContent_id,data.mContent_type , data.mDesc,false);
            }
        }
        else
        {
            // サーバー通信に失敗した時
        }

        mInstance.m_eState = eState.IDLE;
    }

    void Share(SocialConnector.ServiceType type)
    {
        // Init must have run first, since it fills m_comment.
        if (m_eState != eState.IDLE)
        {
            // 通信中は受け付けない.
            return;
        }

        // シェア実行
        SocialConnector.PostMessage(type, m_comment[(int)type], string.Empty, m_imagePath);

        // ボーナスが無い時はここで終了.
        if (isBornusShare == false)
        {
            return;
        }

        // ボーナス状態に移行.
        m_eState = eState.GET_GOLD_REQ;
    }
}
