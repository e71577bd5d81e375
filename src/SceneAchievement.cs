/*
 * Drives the achievement scene's lifecycle. Start sets up the back button and the header bar.
 * Update waits for the global object to report standby, initialises the achievement manager, and
 * one frame later marks the scene loaded before idling. Boot is the static entry that switches to
 * this scene.
 */
using UnityEngine;

public class SceneAchievement : GMonoBehaviour {

    private const string PATH_ACHIEVEMENT_MANAGER = "Camera(00)Main/2DOpacity/Panel(00)back/AchievementManager";

    //-------------------------------------------------------
    // メンバ変数
    //-------------------------------------------------------
    // シーンのライフサイクル用のステート
    private enum eState
    {
        LOAD,
        FINISHED_LOAD,
        STANDBY,
    }
	private eState state = eState.LOAD;

    private AchievementManager _achievementManager;
    private AchievementManager achievementManager {
        get {
            if(_achievementManager == null)
            {
                // The manager is found once by its child path and then cached, and the lookup
                // first happens in Update.
                _achievementManager = transform.FindChild(PATH_ACHIEVEMENT_MANAGER).GetComponent<AchievementManager>();
            }
            return _achievementManager;
        }
    }

    //-------------------------------------------------------
    // プロパティ isLoaded
    // global_objectの判定用
    //-------------------------------------------------------
    private bool isLoaded = false;
    public bool IsLoaded
    {
        get { return this.isLoaded; }

        set
        {
            if( value == true ){
                SendMessage( "AnnounceLoaded" );
                SendMessage( "OnSceneLoaded" );
            }
            this.isLoaded = value;
        }
    }

    //------------------------------------------------------
    // Unityイベント関数
    //------------------------------------------------------
    void Start()
    {
        BackButtonDispatcher.Clear();
        // Back navigation returns to the home scene.
        BackButtonDispatcher.Add(SceneHome.Boot, false);
        HeaderAccessor.headerObject.SetActive(true);
        HeaderAccessor.footerObject.SetActive(true);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
        HeaderAccessor.panelObject.GetComponent<Header>().Init();
    }

	void Update()
	{
		switch( state )
		{
		case eState.LOAD:
			// The state stays in LOAD, polling every frame, until the global object reports
			// standby.
			if( globalObject.IsStandby() ) 
			{
				achievementManager.Init();
				state = eState.FINISHED_LOAD;
			}
			break;

		case eState.FINISHED_LOAD:
			// Setting IsLoaded sends AnnounceLoaded and OnSceneLoaded, and moving to STANDBY
			// afterwards makes this happen only once.
			this.IsLoaded = true;
			state = eState.STANDBY;
			break;

		case eState.STANDBY:
			break;

		default:
			UnityEngine.Debug.LogError( "ありえないステート");
			break;
		}
	}
    private void OnSceneChanged()
    {
        globalObject.blinderPanel.inputStealer.SetActive( false );
    }

    private void OnSceneLoaded()
    {
    }

	public static void Boot() {
		// Changes to the scene named "Achievement" through the found SceneManager, with a
		// transition animation.
		SceneManager.Search().ChangeSceneWithAnimation("Achievement");
	}

}
