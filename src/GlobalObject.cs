/*
 * Keeps one persistent object that finds and caches the game's data holders and UI panels, and
 * runs the startup sequence as a state machine stepped once per frame in LateUpdate. The sequence
 * sets up networking and save/load, waits a few frames, and fetches or creates the user on the
 * server. It then checks for a pending account transfer, syncs save data with the server, loads
 * event lists, redeems any stored purchase receipt, checks the app version and downloads asset
 * bundles. It finishes with Init and parks in STANDBY. Every failure opens a popup whose retry
 * callback only moves `state` back to the step to repeat. Reload and AppRestart rerun the
 * sequence, and OnApplicationPause refreshes user data on resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartBeat;

public class GlobalObject : MonoBehaviour
{
    public const int LEVEL_MAX = 2;
   
    /// <summary>
    /// Caches for the lazy properties below: each stays null until its property is first read, then
    /// keeps the component found under this object's children.
    /// </summary>
    Atlases mAtlases;
    User mUser;
    UserItems mUserItems;

    UserDictionary mUserDictionary;
	
    /// <summary>
    /// Can be assigned in the inspector; when it is left null, the userAchievement property creates
    /// an instance with new instead of searching the hierarchy.
    /// </summary>
    [SerializeField]
    UserAchievement mUserAchievement;
    UserNewIcon mUserNewIcon;
    UserAnnounce mUserAnnounce;
    UserGacha mUserGacha;
    /// <summary>
    /// Only assigned by SaveLoad.SetUp in the IDLE state, so saveLoad returns null until the first
    /// LateUpdate has run.
    /// </summary>
    SaveLoad mSaveLoad;
    SoundManager mSoundManager;
    LocalNotificationHelper mLocalNotification;
    ItemUsedRoot mItemUsedRoot;
    BlinderPanel mBlinderPanel;
    ABDownloadManager mAssetBundleManager;
    ConnectionPanel mConnectionPanel;

    [SerializeField]
    string androidClientApiKey;
    [SerializeField]
    string androidGL3ApiKey;
    [SerializeField]
    string androidClientSpotId;
    [SerializeField]
    string androidGL3SpotId;
    [SerializeField]
    string iOSClientApiKey;
    [SerializeField]
    string iOSGL3ApiKey;
    [SerializeField]
    string iOSClientSpotId;
    [SerializeField]
    string iOSGL3SpotId;
    
    public bool isLoadedInstAd = false;
    string apiKey;
    string spotId;

    /// <summary>
    /// Starting at IDLE means the first LateUpdate begins the startup sequence with no outside
    /// call.
    /// </summary>
    eState state = eState.IDLE;
    /// <summary>
    /// Replaced with a fresh NONE instance at each SERVER_GET_MOVING_INFO step, and overwritten
    /// only when the server reports a transfer.
    /// </summary>
    public MovingData mMovingData = new MovingData();

	public string beforeSceneName;
    public string currentSceneName;

    public int rareEggId;

    /// <summary>
    /// Set true only after INIT has run; Reload and AppRestart clear it, and OnApplicationPause
    /// ignores pauses until it is true again.
    /// </summary>
    public bool isInitialized = false;
    public bool isHomeInfoPoped = false;

    // シーンを切り替えながらの際利用フラグ
    public bool mReloadFlag = false;

    /// <summary>
    /// Request handles returned by CWww.Request; the wait states poll them with CWww.IsFinished and
    /// read the body with CWww.GetText.
    /// </summary>
    uint mMovingInfoWwwGid = 0;
    uint mRestoreFinishWwwGid = 0;
    private int wait_frame_count = 0;

    /// <summary>
    /// Holds the retry popup opened after a failed resume refresh. While it refers to a live object
    /// (Unity reports destroyed objects as null), OnApplicationPause returns early so a second
    /// refresh does not start.
    /// </summary>
    static GameObject PopupFailedConnect;

    /// <summary>
    /// Like the other child-lookup properties, this searches by child name only once. If the child
    /// is missing, FindChild yields null and GetComponent throws a NullReferenceException.
    /// </summary>
    public Atlases atlases
    {
        get
        {
            if(mAtlases == null)
            {
                mAtlases = transform.FindChild("Atlases").GetComponent<Atlases>();
            }
            return mAtlases;
        }
    }

    public User user
    {
        get
        {
            if(mUser == null)
            {
                mUser = transform.FindChild("User").GetComponent<User>();
            }
            return mUser;
        }
        
    }

    public UserItems userItems
    {
        get
        {
            if(mUserItems == null)
            {
                mUserItems = transform.FindChild("UserItems").GetComponent<UserItems>();
            }

            return mUserItems;
        }
    }


    public UserDictionary userDictionary
    {
        get
        {
            if (mUserDictionary == null)
            {
                mUserDictionary = transform.FindChild("UserDictionary").GetComponent<UserDictionary>();
            }
            return mUserDictionary;
        }
    }

    public UserAchievement userAchievement
    {
        get
        {
            if (mUserAchievement == null)
            {
                mUserAchievement = new UserAchievement();
            }
            return mUserAchievement;
        }
    }

    public UserNewIcon userNewIcon
    {
        get
        {
            if (mUserNewIcon == null)
            {
                mUserNewIcon = transform.FindChild("UserNewIcon").GetComponent<UserNewIcon>();
            }
            return mUserNewIcon;
        }
    }

    List<CookWareKitchenData> mCookWares = null;
    /// <summary>
    /// Keeps the list reference taken on first read. If userItems later assigns a new list to
    /// cookWareDatas, this property still returns the first one.
    /// </summary>
    public List<CookWareKitchenData> cookwares
    {
        get
        {
            if (mCookWares == null)
            {
                mCookWares = userItems.cookWareDatas;
            }
            return mCookWares;
        }
    }

    public UserAnnounce userAnnounce
    {
        get
        {
            if (mUserAnnounce == null)
            {
                mUserAnnounce = transform.FindChild("UserAnnounce").GetComponent<UserAnnounce>();
            }
            return mUserAnnounce;
        }
    }

    public UserGacha userGacha
    {
        get
        {
            if (mUserGacha == null)
            {
                mUserGacha = transform.FindChild("UserGacha").GetComponent<UserGacha>();
            }
            return mUserGacha;
        }
    }

    /// <summary>
    /// Plain accessor with no lookup; its value comes from the IDLE state of LateUpdate.
    /// </summary>
    public SaveLoad saveLoad
    {
        get
        {
            return mSaveLoad;
        }
    }

    public SoundManager soundManager
    {
        get
        {
            if (mSoundManager == null)
            {
                // Searches the whole loaded scene by object name rather than this object's
                // children.
                mSoundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
            }
            return mSoundManager;
        }
    }

    public LocalNotificationHelper localNotification
    {
        get
        {
            if (mLocalNotification == null)
            {
                // Taken from this same GameObject, not a child.
                mLocalNotification = GetComponent<LocalNotificationHelper>();
            }
            return mLocalNotification;
        }
    }

    public ItemUsedRoot itemUsedRoot
    {
        get
        {
            if (mItemUsedRoot == null)
            {
                // Leading-slash paths are resolved from the scene root. GameObject.Find only
                // returns active objects, so this header panel must be active on first access.
                GameObject pnl = GameObject.Find("/GameManager/UIRoot/Camera(30)Header/2DOpacity/Panel(30)Header");
                mItemUsedRoot = pnl.transform.FindChild("Header/HeaderUI/ItemUsedRoot").GetComponent<ItemUsedRoot>();
            }
            return mItemUsedRoot;
        }
    }

    public BlinderPanel blinderPanel
    {
        get
        {
            if (mBlinderPanel == null)
            {
                // Same absolute-path lookup as itemUsedRoot; the blinder panel must exist and be
                // active when first read, or GetComponent throws.
                mBlinderPanel = GameObject.Find("/GameManager/UIRoot/Camera(90)Blinder/Panel(90)Blinder").GetComponent<BlinderPanel>();
            }
            return mBlinderPanel;
        }
    }

    public ABDownloadManager assetBundleManager
    {
        get
        {
            if (mAssetBundleManager == null)
            {
                // The asset-bundle panel's GameObject is also handed to ABLoader.SetUp in Start,
                // so this lookup runs during Start.
                mAssetBundleManager = GameObject.Find("/GameManager/UIRoot/Camera(90)Blinder/Panel(88)AssetBundle").GetComponent<ABDownloadManager>();
            }
            return mAssetBundleManager;
        }
    }

    public ConnectionPanel connectionPanel
    {
        get
        {
            if (mConnectionPanel == null)
            {
                // Found under the same blinder camera as the two properties above.
                mConnectionPanel = GameObject.Find("/GameManager/UIRoot/Camera(90)Blinder/Panel(85)Connection").GetComponent<ConnectionPanel>();
            }
            return mConnectionPanel;
        }
    }


    private void Start()
    {
        // Runs once, before the first LateUpdate, so the services set up here are ready when the
        // startup state machine begins.
        Input.multiTouchEnabled = false;
        
        isHomeInfoPoped = false;

        // Forces the localization language to Japanese regardless of device settings.
        I2.Loc.LocalizationManager.CurrentLanguageCode = "ja";
        // This object and its children survive scene loads, which AppRestart and the RESTART state
        // rely on to resume after the StartScene reload.
        DontDestroyOnLoad(gameObject);

        soundManager.Init();

        // ABDataのパスをアタッチしているGameObject名で指定
        ABLoader.SetUp(assetBundleManager.gameObject, Constants.AbDataPath, null, 10);
		
        StaticDataLoader.SetUp();
        TapJoyHelper.Init();
		
        // Reparenting the ad helper under this object makes it a child of a DontDestroyOnLoad
        // root, so it survives scene changes too.
        NendAdHelper.Setup().transform.parent = transform;
		
        UnibillHelper.SetUp(gameObject);

        string platform_name = "Android";
        
        // Records one start-up event per launch, always tagged with the fixed "Android" platform
        // string set just above.
        TapJoyHelper.TrackEvent("StartUp", "StartUpCount", platform_name, string.Empty);
    }

	private void LateUpdate()
	{
        // Each case does one step per frame. Request states send once and switch to a wait state,
        // and the wait state polls every frame until the request finishes.
        switch(state)
        {
            // Holds here after AppRestart until an object named StartScene exists, then drops to
            // IDLE, which restarts the whole sequence in the new scene.
            case eState.RESTART:
                // スタートシーンに戻ったら、再起動を完了させる
                if(GameObject.Find("StartScene"))
                {
                    state = eState.IDLE;
                }
                break;

            case eState.IDLE:
                // Runs on every pass through IDLE, including after Reload and AppRestart, so
                // networking and save/load are set up again each time.
                CWww.SetUp(gameObject, Constants.APP_VERSION.ToString());
                mSaveLoad = SaveLoad.SetUp(gameObject);
                SetState(eState.WAIT_FRAME);
                wait_frame_count = 10;
                break;

            // UIユニット準備待ち.
            case eState.WAIT_FRAME:
                // Starting at 10, the check succeeds on the frame the count is 0. That gives 11
                // WAIT_FRAME frames: 10, 9, ..., 0. The count ends at -1 and is reset at the next
                // IDLE.
                if (wait_frame_count <= 0)
                {
                    // ユーザーデータチェックへ.
                    SetState(eState.LOAD_USER_DATA);
                }
                wait_frame_count--;
                break;

                // ユーザーデータチェック.
            case eState.LOAD_USER_DATA:
                
                // ConnectionPanel.PlayRequest is called at the start of each server step, but on
                // success paths PlayFinish is only reached at WAIT_ASSET_BUNDLE_LIST or on an
                // error branch.
                ConnectionPanel.PlayRequest();
                // An empty guid from the account file means there is no account yet, so the server
                // creates one. Otherwise the existing user is fetched. Both paths deliver their
                // result to user.SetServerUserData.
                user.guid = user.GetGuidByAccountFile();

                if (string.IsNullOrEmpty(user.guid))
                {
                    UserServer.ReqServerCreateUser(new ServerResult.OnFinished(user.SetServerUserData));
                }
                else
                {
                    UserServer.ReqServerGetUser(user.guid, new ServerResult.OnFinished(user.SetServerUserData));
                }
		
                SetState(eState.GET_USER_DATA_WAIT);
                break;

            // ユーザーデータ待ち.
            case eState.GET_USER_DATA_WAIT:
                // On failure, a maintenance notice takes precedence over the retry popup.
                // GetUserReqRetry sends the machine back to LOAD_USER_DATA, which re-reads the
                // account file.
                if (UserServer.IsFinishRequest())
                {
                    if (UserServer.IsSuccess())
                    {
                        SetState(eState.SERVER_GET_MOVING_INFO);
                    }
                    else
                    {
                        ConnectionPanel.PlayFinish();
                        if (UserServer.IsMaintaince())
                        {
                            GameObject obj_temp = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
                            obj_temp.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(UserServer.GetErrorMessage());
                        }
                        else
                        {
                            BackButtonDispatcher.bTempoTemporarilyEffective = true;
                            GameObject obj = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
                            obj.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(GetUserReqRetry);
                        }

                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;

            // 引越しシリアルコードの確認.
            case eState.SERVER_GET_MOVING_INFO:
            {
                // Reset before the request so a retry or a later Reload cannot keep an earlier
                // RESTORE state.
                mMovingData = new MovingData();

                ConnectionPanel.PlayRequest();

                string url = Constants.SERVER_NAME + "user/get_moving_info";

                CWww.Param[] post = {
                                        new CWww.Param("uid", user.guid),
                                     };

                // Posts only the user's guid; the response is read in the next state.
                mMovingInfoWwwGid = CWww.Request(url, post, null);

                SetState(eState.SERVER_GET_MOVING_INFO_WAIT);
                }
               break;

                // 引越しシリアルコードの確認待ち.
            case eState.SERVER_GET_MOVING_INFO_WAIT:
                if (CWww.IsFinished(mMovingInfoWwwGid))
                {
                    string json = CWww.GetText(mMovingInfoWwwGid);

                    if (ServerResult.IsSuccess(json))
                    {
                        ServerResMovingInfo serverRes = MiniJsonWrapper.ToObject<ServerResMovingInfo>(json);

                        if (serverRes != null)
                        {
                            // A zero is_moving leaves the fresh NONE data. Any other value is cast
                            // straight to eMovingState, so 2 becomes RESTORE and 1 becomes MOVING.
                            if (serverRes.is_moving != 0)
                            {
                                mMovingData = new MovingData(serverRes.is_moving, serverRes.moving_password);
                            }

                            // A null parse result is treated like a failed response and retried
                            // through getServerMovingInfo.
                            SetState(eState.SERVER_LOAD_DATA);
                        }
                        else
                        {
                            ConnectionPanel.PlayFinish();

                            setConnectionError(new PopupFailedConnectGameNotice.RetryMethod(getServerMovingInfo), ServerResult.CheckMaintaince(json));
                            SetState(eState.SERVER_ERROR);
                        }
                    }
                    else
                    {
                        ConnectionPanel.PlayFinish();

                        setConnectionError(new PopupFailedConnectGameNotice.RetryMethod(getServerMovingInfo), ServerResult.CheckMaintaince(json));
                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;
               
            // Server セーブデータ読み込み.
            case eState.SERVER_LOAD_DATA:
                
                ConnectionPanel.PlayRequest();
                // Three paths: during a transfer restore, local data is discarded and the server
                // copy is loaded. If local data exists and loads, it is pushed to the server.
                // Otherwise the server copy is loaded.
                if (mMovingData.mMovingState == eMovingState.RESTORE)
                {
                    // 復帰時.
                    saveLoad.RemoveLocal();
                    saveLoad.ReqServerLoad();
                    SetState(eState.SERVER_LOAD_DATA_WAIT);
                }
                else if (saveLoad.IsLocal() && saveLoad.LoadLocal())
                {
                    saveLoad.ReqServerSave(false, true, false);
                    SetState(eState.SERVER_SAVE_DATA_WAIT);
                }
                else
                {
                    saveLoad.ReqServerLoad();
                    SetState(eState.SERVER_LOAD_DATA_WAIT);
                }
                break;

            // Server セーブデータ読み込み.
            case eState.SERVER_LOAD_DATA_WAIT:
                if (saveLoad.IsFinishedServerLoad())
                {
                    if (saveLoad.IsSuccessServerLoad)
                    {
                        if (mMovingData.mMovingState == eMovingState.RESTORE)
                        {
                            // 復帰時.
                            saveLoad.SaveLocal();

                            SetState(eState.SERVER_DATA_RESTORE);
                        }
                        else
                        {
                            SetState(eState.SERVER_GET_EVENT_INFO);
                        }

                        // 初期データセットはINIT時にゲームから直接参照する形に.
                    }
                    else
                    {
                        ConnectionPanel.PlayFinish();

                        // A save-data clash is shown with a plain OK popup instead of the retry
                        // popup. The input stealer is switched off first so the popup can be
                        // tapped.
                        if(saveLoad.IsClashServerLoad)
                        {
                            blinderPanel.inputStealer.SetActive(false);
                            BackButtonDispatcher.bTempoTemporarilyEffective = true;

                            // System text takes priority; the constant strings are used when the
                            // key returns null or empty.
                            string title = StaticDataLoader.GetSystemTextByKey("popup_save_data_clash_title");
                            if(string.IsNullOrEmpty(title))
                            {
                                title = Constants.SAVE_DATA_CLASH_ERROR_TITLE;
                            }

                            string desc = StaticDataLoader.GetSystemTextByKey("popup_save_data_clash_text_format");
                            if(string.IsNullOrEmpty(desc))
                            {
                                desc = Constants.SAVE_DATA_CLASH_ERROR_DESC;
                            }

                            // The description format receives the user code as argument 0 and the
                            // fixed 10001 as argument 1. Pressing OK calls getServerLoadData,
                            // which re-enters SERVER_LOAD_DATA and repeats the three-way choice.
                            PopupCommon.Open(  PopupCommon.eType.OK,
                                                title,
                                                string.Format(desc, user.userCode, 10001),
                                                getServerLoadData,
                                                null);

                            SetState(eState.SERVER_ERROR);
                        }
                        else
                        {
                            setConnectionError(new PopupFailedConnectGameNotice.RetryMethod(getServerLoadData), saveLoad.IsMaintenanceServerLoad);
                            SetState(eState.SERVER_ERROR);
                        }
                    }
                }
                break;

            // Server セーブ待ち.
            case eState.SERVER_SAVE_DATA_WAIT:
                if (saveLoad.IsFinishedServerSave())
                {
                    if (saveLoad.IsSuccessServerSave)
                    {
                        SetState(eState.SERVER_GET_EVENT_INFO);
                    }
                    else
                    {
                        ConnectionPanel.PlayFinish();

                        // The retry method getServerSaveData returns to SERVER_LOAD_DATA rather
                        // than resending the save directly.
                        setConnectionError(new PopupFailedConnectGameNotice.RetryMethod(getServerSaveData), saveLoad.IsMaintenanceServerSave);
                            SetState(eState.SERVER_ERROR);
                    }
                }
                break;
                
            // 引越し完了リクエスト.
            case eState.SERVER_DATA_RESTORE:
			{
                ConnectionPanel.PlayRequest();

                string url = Constants.SERVER_NAME + "user/finish_restore";

                CWww.Param[] post = {
                                        new CWww.Param("uid", user.guid),
                                    };

                // Posts the guid to finish_restore; the wait state checks the JSON result.
                mRestoreFinishWwwGid = CWww.Request(url, post, null);

                SetState(eState.SERVER_DATA_RESTORE_WAIT);

                }
				break;

            // 引越し完了待ち.
            case eState.SERVER_DATA_RESTORE_WAIT:
                if (CWww.IsFinished(mRestoreFinishWwwGid))
                {
                    string json = CWww.GetText(mRestoreFinishWwwGid);
                    
                    if (ServerResult.IsSuccess(json))
                    {
                        // Marks the transfer done locally only after the server has confirmed the
                        // restore.
                        mMovingData.mMovingState = eMovingState.NONE;

					    SetState(eState.SERVER_GET_EVENT_INFO);
                    }
                    else
                    {
                        ConnectionPanel.PlayFinish();

                        setConnectionError(new PopupFailedConnectGameNotice.RetryMethod(getServerRestoreFinish), ServerResult.CheckMaintaince(json));
                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;
 
            // IVENTロード.
            case eState.SERVER_GET_EVENT_INFO:
                ConnectionPanel.PlayRequest();

                // Sends the event-list request; the next state polls EventServer for completion.
                EventServer.RequestGetLists();

                SetState(eState.SERVER_GET_EVENT_INFO_WAIT);
                break;

            case eState.SERVER_GET_EVENT_INFO_WAIT:
                if (EventServer.IsFinishedGetLists())
                {
                    if (EventServer.IsSuccess)
                    {
                        SetState(eState.SERVER_GOTO_NEXT);
                    }
                    else
                    {
                        ConnectionPanel.PlayFinish();

                        setConnectionError(new PopupFailedConnectGameNotice.RetryMethod(getServerEventInfo), EventServer.IsMaintenance);
                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;

            case eState.SERVER_GOTO_NEXT:
                // A receipt file left on the device means a purchase still needs server
                // confirmation, so it is redeemed before the version check.
                if (UserPurchase.IsReceiptFile())
                {
                    SetState(eState.REQ_PURCHASE_RECEIPT);
                }
                else
                {
                    SetState(eState.CHECK_GAME_VERSION);
                }
                break;
            
            // デバイス端末購入情報からの補填要リクエスト.
            case eState.REQ_PURCHASE_RECEIPT:
                ConnectionPanel.PlayRequest();

                // Loads the stored receipt into UserPurchase.mPurchaseInfo, then sends its item id
                // and receipt text with the user's guid.
                UserPurchase.ReadReceiptFile();
                PurchaseServer.RequestPurchase(user.guid, UserPurchase.mPurchaseInfo.mPurchasableItemId, UserPurchase.mPurchaseInfo.mPurchasableReceipt, false);
                SetState(eState.WAIT_PURCHASE_RECEIPT);
                break;

            // デバイス端末購入情報からの補填要リクエスト.
            case eState.WAIT_PURCHASE_RECEIPT:
                if(PurchaseServer.IsFinishPurchaseResServer())
                {
                    if (PurchaseServer.IsSuccess())
                    {
                        // The receipt file is deleted only on success, so a failed or interrupted
                        // redemption is sent again on the next startup or retry.
                        UserPurchase.DeleteReceiptFile();
                        user.AddGoldGP(0, true);
                        SetState(eState.CHECK_GAME_VERSION);
                    }
                    else 
                    {
                        ConnectionPanel.PlayFinish();
                        if (PurchaseServer.IsMaintaince())
                        {
                            GameObject obj_temp = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
                            obj_temp.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(PurchaseServer.GetErrorMessage());
                        }
                        else
                        {
                        BackButtonDispatcher.bTempoTemporarilyEffective = true;
                        GameObject obj = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
                        // PurchaseRetry returns to REQ_PURCHASE_RECEIPT, which reads the receipt
                        // file again before resending.
                        obj.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(PurchaseRetry);
                        }

                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;

            // ゲームバージョンチェック.
            case eState.CHECK_GAME_VERSION:
                // Only a server version strictly greater than APP_VERSION stops startup.
                // UPDATE_GAME_VERSION has no exit, so the game waits on the update popup; an equal
                // or lower server version continues.
                if (UserServer.GetGameVersion() > Constants.APP_VERSION)
                {
                    ConnectionPanel.PlayFinish();
                    GameObject obj = Resources.Load<PopupController>("Panels/PopupGameVersionUpdateNotice").OpenByChildAndGetInstance();
                    obj.GetComponent<PopupGameVersionUpdateNotice>().Init();
                    SetState(eState.UPDATE_GAME_VERSION);
                }
                else
                {
                    SetState(eState.REQ_ASSET_BUNDLE_LIST);
                }
                break;

            // アセットバンドルバージョンリスト取得サーバーリクエスト.
            case eState.REQ_ASSET_BUNDLE_LIST:
                ConnectionPanel.PlayRequest();

                AssetBundleServer.ReqServer(user.guid);

                SetState(eState.WAIT_ASSET_BUNDLE_LIST);
                break;
            // アセットバンドルバージョンリスト取得サーバー待ち.
            case eState.WAIT_ASSET_BUNDLE_LIST:
                if (AssetBundleServer.IsFinishResServer())
                {
                    // Closes the connection panel whenever the list request finishes, success or
                    // failure, ending the run of PlayRequest calls from the earlier steps.
                    ConnectionPanel.PlayFinish();

                    if (AssetBundleServer.IsSuccess())
                    {
                        SetState(eState.REQ_ASETT_BUNDLE_DATA);
                    }
                    else
                    {
                        if (AssetBundleServer.IsMaintaince())
                        {
                            GameObject obj_temp = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
                            obj_temp.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(AssetBundleServer.GetErrorMessage());
                        }
                        else
                        {
                            BackButtonDispatcher.bTempoTemporarilyEffective = true;
                            GameObject obj = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
                            obj.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(GetAssetBundleListReqRetry);
                        }
                        
                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;

            // アセットバンドルデータのダウンロードリクエスト.
            case eState.REQ_ASETT_BUNDLE_DATA:
                // Downloads using the list fetched in the previous state. A retry from
                // GetAssetBundleDataReqRetry reuses the same list without requesting it again.
                assetBundleManager.StartDownload(AssetBundleServer.GetAssetBundleListData());
                SetState(eState.WAIT_ASETT_BUNDLE_DATA);
                break;

            // アセットバンドルデータのダウンロード待ち.
            case eState.WAIT_ASETT_BUNDLE_DATA:
                if (assetBundleManager.IsFinishDownload())
                {
                    if (assetBundleManager.IsSuccessDownload())
                    {
                        SetState(eState.INIT);
                    }
                    else
                    {
                        BackButtonDispatcher.bTempoTemporarilyEffective = true;
                        GameObject obj = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
                        obj.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(GetAssetBundleDataReqRetry);
                        
                        SetState(eState.SERVER_ERROR);
                    }
                }
                break;

            // 初期化.
            case eState.INIT:
                // User data is applied before Init so that Init's server requests and sound
                // volumes see the loaded user. SelectOffLineMode also lands here, skipping every
                // server step.
                user.SetUserData();
                
                Init();
                SetState(eState.STANDBY);
                isInitialized = true;
                break;

            // ゲーム開始待ち.
            case eState.STANDBY:
                // STANDBY, SERVER_ERROR and UPDATE_GAME_VERSION do nothing. They are left only
                // through a retry callback, Reload, AppRestart or SelectOffLineMode.
                break;

            // サーバー上の問題で、おしごと中断して待ち.
            case eState.SERVER_ERROR:
                break;

            // ゲームバージョン更新が必要な状態.
            case eState.UPDATE_GAME_VERSION:
                break;

            default:
                // States without a case of their own log this error on every frame they stay set.
                Debug.LogError("GlobalObject:ありえないステート");
                break;
        }
	}

    void setConnectionError(PopupFailedConnectGameNotice.RetryMethod method, bool is_maintaince = false)
    {
        // The maintenance notice has no retry, so the machine stays in SERVER_ERROR. The other
        // popup installs the given method as its retry.
        if (is_maintaince)
        {
            GameObject obj_temp = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
            obj_temp.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(UserServer.GetErrorMessage());
        }
        else
        {
            BackButtonDispatcher.bTempoTemporarilyEffective = true;
            GameObject obj = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
            obj.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(method);
        }
    }

    // getユーザーデータ再リクエスト.
    public void GetUserReqRetry()
    {
        SetState(eState.LOAD_USER_DATA);
    }
    
	/// <summary>
	/// Retry callbacks like this one only move the state back. The request itself is resent by the
	/// next LateUpdate.
	/// </summary>
	public void getServerMovingInfo()
	{
        SetState(eState.SERVER_GET_MOVING_INFO);
	}

    void getServerLoadData()
    {
        SetState(eState.SERVER_LOAD_DATA);
    }

    void getServerSaveData()
    {
        // Returns to SERVER_LOAD_DATA, so the choice between restore, local push and server load
        // is made again.
        SetState(eState.SERVER_LOAD_DATA);
    }

    public void getServerRestoreFinish()
	{
        SetState(eState.SERVER_DATA_RESTORE);
	}

    public void getServerEventInfo()
    {
        SetState(eState.SERVER_GET_EVENT_INFO);
    }

    // getアセットバンドルリスト再リクエスト.
    public void GetAssetBundleListReqRetry()
    {
        SetState(eState.REQ_ASSET_BUNDLE_LIST);
    }

    // getアセットバンドルデータ再リクエスト.
    public void GetAssetBundleDataReqRetry()
    {
        SetState(eState.REQ_ASETT_BUNDLE_DATA);
    }

    public void PurchaseRetry()
    {
        SetState(eState.REQ_PURCHASE_RECEIPT);
    }

    void clearIsLoaded()
    {
        // ゲームで利用しているマスターデータをすべてReloadしてもらう
        // マスターデータが追加されたらここに追記する
        userDictionary.ClearIsLoaded();
        // Init calls Load on the dictionary, new-icon and item holders and Init on announcements,
        // so these four are the holders cleared here.
        userNewIcon.ClearIsLoaded();
        userItems.ClearIsLoaded();
        userAnnounce.ClearIsLoaded();
    }

    /// <summary>
    /// 再起動を行わず、ゲーム進行に必要なマスターデータのみ再読み込みする
    /// </summary>
    public void Reload()
    {
        // Setting IDLE directly reruns the whole server sequence on the next LateUpdate without
        // changing scene. mReloadFlag makes the following Init skip the ad helper setup.
        state = eState.IDLE;
        clearIsLoaded();
        isInitialized = false;

        mReloadFlag = true;
    }

    /// <summary>
    /// シーンを入り直す必要あり、ゲーム進行に必要なマスターデータのみ再読み込みする
    /// </summary>
    public void AppRestart()
    {
        // The scene change is requested first. RESTART then holds the machine until the new
        // StartScene object appears, so no server step runs against the old scene.
        SceneManager.Search().ChangeSceneWithAnimation("StartScene");
        state = eState.RESTART;
        clearIsLoaded();
        isInitialized = false;

        mReloadFlag = true;
    }

    // オフラインモードで遊ぶ.
    public void SelectOffLineMode()
    {
        // Jumps straight to INIT, so Init runs with whatever user and local data is already held,
        // without any server sync.
        SetState(eState.INIT);
    }

    // ゲーム開始待ち状態かどうか判定.
	public bool IsStandby()
	{
		return (state == eState.STANDBY);
	}

	void Init()
	{
        // Read first because the SmartBeat decision at the end depends on it; it can be null, for
        // example after SelectOffLineMode.
        var serverData = UserServer.GetUserData();
        userDictionary.Load();
        userNewIcon.Load();
        userItems.Load();
        userAnnounce.Init();
		userAchievement.Init();
        itemUsedRoot.Init();

        // お知らせ情報・プレゼント情報・広告情報を取得
        InformationServer.Request(user.guid, null);
        // The information, present and ad requests are sent without waiting. Only the banner ad
        // request has a completion callback.
        PresentServer.PresentDataRequest(user.guid, null);
        AdServer.PureBannerAdRequest(user.guid, new ServerResult.OnFinished(BannerManager.InitPureAdBanner));

        // Frame rate and volumes are reapplied on every Init, so a Reload picks up changed
        // constants and user settings.
        Application.targetFrameRate = StaticDataLoader.GetConstantById(4);
        soundManager.SetVolumes(user.bgmVolume, user.seVolume, user.voiceVolume);
		
        soundManager.PlayBGM("bgm");

        // Only the first Init sees false. Reload and AppRestart set the flag, and nothing in this
        // class sets it back, so the ad helper is initialized once per launch.
        if (mReloadFlag == false)
        {
            NendAdHelper.Instance.Init();
        }

        BannerManager.Init(user.guid);

        if ((serverData != null) && (serverData.mEnableSmartBeat))
        {
            // Checked before adding, so repeated Init calls after Reload do not stack duplicate
            // SmartBeatBehaviour components.
            var smartBeatBehaviour = gameObject.GetComponent<SmartBeatBehaviour>();
            if (smartBeatBehaviour == null)
            {
                gameObject.AddComponent<SmartBeatBehaviour>();
            }
        }
    }

	void SetState(eState newState)
	{
        state = newState;
	}
	
	public void DeleteSaveFile(bool is_delete_account = true)
	{
        // True calls user.DeleteSaveFile and false calls user.DeleteSaveData. Every other holder
        // and the lunch box data are deleted either way.
        if (is_delete_account)
        {
            user.DeleteSaveFile();
        }
        else
        {
            user.DeleteSaveData();
        }
        
        userDictionary.DeleteSaveFile();
        userNewIcon.DeleteSaveFile();
        userItems.DeleteSaveFile();
        userAnnounce.DeleteSaveFile();
		userAchievement.DeleteSaveFile();
        
		userGacha.DeleteSaveFile();
		LunchBoxSaveData.Delete();
	}

    //----------------------------.
    // ロード関連.
    //----------------------------.
    public IEnumerator LoadNend()
    {
        yield return new WaitForSeconds(0f);
    }

    //----------------------------.
    // self onpause
    //----------------------------.
    private void OnApplicationPause(bool is_pause)
    {
        // Ignores pause events before the user has a guid, before Init has finished, or while a
        // failed-refresh popup is open.
        if (string.IsNullOrEmpty(user.guid) == true || isInitialized == false || PopupFailedConnect != null)
        {
            return;
        }

        VungleHelper.OnApplicationPause(is_pause);
        MaioHelper.OnApplicationPause(is_pause);
        AdColonyHelper.OnApplicationPause(is_pause);

        // Only resuming (is_pause false) can trigger a server refresh; pausing just forwards the
        // event to the ad helpers.
        if (is_pause == false)
        {
            int time = GDUtillity.CheckTimeDifference(UserServer.GetNowDataTime());
            // Both bounds are strict. With RE_LOAD_TIME_SECOND = N, a difference strictly between
            // -N and N skips the refresh, and exactly N or -N triggers it.
            if (time < Constants.RE_LOAD_TIME_SECOND && time > -Constants.RE_LOAD_TIME_SECOND)
            {
                return;
            }

            ConnectionPanel.PlayRequest();

            // The refresh bypasses the state machine; FinishGetUserData handles the result
            // directly.
            UserServer.ReqServerGetUser(user.guid, new ServerResult.OnFinished(FinishGetUserData));
        }
    }

    void FinishGetUserData()
    {
        ConnectionPanel.PlayFinish();

        // Success needs no action beyond closing the connection panel above.
        if (UserServer.IsSuccess())
        {
        }
        else
        {
            if (UserServer.IsMaintaince())
            {
                GameObject obj_temp = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByBlinderInstance();
                obj_temp.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(UserServer.GetErrorMessage());
            }
            else
            {
                // Kept in the static field so OnApplicationPause stays quiet while this popup is
                // alive.
                PopupFailedConnect = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByBlinderInstance();
                PopupFailedConnect.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(RetryGetUserData);
                BackButtonDispatcher.bTempoTemporarilyEffective = true;
            }
        }
    }

    void RetryGetUserData()
    {
        ConnectionPanel.PlayRequest();
        // Resends the same request with the same callback, so repeated failures reopen the popup
        // each time.
        UserServer.ReqServerGetUser(user.guid, new ServerResult.OnFinished(FinishGetUserData));
    }

    public void ReloadAd()
    {
    }
	
	IEnumerator LoadNendDelay()
	{
		yield return new WaitForSeconds(0f);
	}


    //----------------------
    // NisetamaAD
    //----------------------
    public NisetamaAd nisetamaAd;

    // The fake-egg ad that shows the nend icon ad; it is hidden again when that ad goes.
    public void ShowNendAdIcon(NisetamaAd ad)
    {
        // Remembers which ad requested the icon so that only that ad can hide it again.
        nisetamaAd = ad;
        NendAdHelper.Instance.ShowIconAd();
    }
    public void HideNendAdIcon(NisetamaAd ad)
    {
        // A hide from an ad other than the current owner is ignored, so an older ad going away
        // cannot hide the icon a newer ad showed.
        if (nisetamaAd != ad)
        {
            return;
        }
        nisetamaAd = null;
        NendAdHelper.Instance.HideIconAd();
    }

    //----------------------
    public enum eState
    {
        RESTART,    // 再起動中.
        IDLE,   		// アイドリング.
		WAIT_FRAME,		// UIユニットの準備待ち.
        CHECK_USER_GUID,    // ユーザーGUIDチェック.
        LOAD_USER_DATA,     // ユーザーデータチェック.
        GET_USER_DATA_WAIT, // ユーザーデータ待ち.

        SERVER_GET_MOVING_INFO, // 引越しシリアルコード確認.
        SERVER_GET_MOVING_INFO_WAIT, // 引越しシリアルコード確認待ち.

        SERVER_LOAD_DATA,    // Server セーブデータ読み込み.
        SERVER_LOAD_DATA_WAIT, // Server セーブデータ読み込み終了待ち.
        SERVER_SAVE_DATA_WAIT,    // Server セーブデータ保存終了待ち.
		
        SERVER_DATA_RESTORE,    // 引越し完了処理リクエスト.
        SERVER_DATA_RESTORE_WAIT,    // 引越し完了処理リクエスト終了待ち.
		
        SERVER_GET_EVENT_INFO, // getイベント情報.
        SERVER_GET_EVENT_INFO_WAIT, // getイベント情報終了待ち.
        SERVER_GOTO_NEXT,        // 次の処理へ.
        REQ_PURCHASE_RECEIPT, // デバイス端末購入情報からの補填要リクエスト.
        WAIT_PURCHASE_RECEIPT, // デバイス端末購入情報からの補填要リクエスト待ち.
        CHECK_GAME_VERSION,    // アプリバージョンチェック.
        UPDATE_GAME_VERSION,     // ゲームアップデート必要.
        REQ_ASSET_BUNDLE_LIST,    // アセットバンドルバージョンリスト取得サーバーリクエスト.
        WAIT_ASSET_BUNDLE_LIST,    // アセットバンドルバージョンリスト取得サーバー待ち.
        REQ_ASETT_BUNDLE_DATA,    // アセットバンドルデータのダウンロードリクエスト.
        WAIT_ASETT_BUNDLE_DATA,    // アセットバンドルデータのダウンロード待ち.
        INIT,   // 初期化.
        STANDBY, // ゲーム開始状態.
        SERVER_ERROR, // サーバー上の問題で、おしごと中断して待ちます.
    }

    //----------------------------.
    public GlobalObject()
    {
    }

    /// <summary>
    /// Values are cast from the server's is_moving integer, so the order must stay NONE = 0, MOVING
    /// = 1, RESTORE = 2.
    /// </summary>
    public enum eMovingState
    {
        NONE,       // 引っ越し処理未使用.
        MOVING,     // 引っ越し処理中.
        RESTORE,    // 復帰処理中.
    }

    /// <summary>
    /// Filled by MiniJsonWrapper.ToObject from the get_moving_info response; only is_moving and
    /// moving_password are read afterwards.
    /// </summary>
    private class ServerResMovingInfo
    {
        public int is_moving;       // 0:未使用 or 1:MOVING or 2:RESTORE.
        public string result = "FAILED";
        public string moving_password = string.Empty;

        public ServerResMovingInfo () {}
    }

    public class MovingData
    {
        public eMovingState mMovingState = eMovingState.NONE;
        public string mPassword = string.Empty;

        public MovingData () {}
        public MovingData (int moving_state, string password)
        {
            // The cast does not check range, so a value such as 5 yields an eMovingState with no
            // named member, and none of the RESTORE branches fire.
            mMovingState = (eMovingState)moving_state;

            // A null password is turned into an empty string, so mPassword is never null.
            if (password == null)
            {
                password = string.Empty;
            }

            mPassword = password;
        }
    }
}
