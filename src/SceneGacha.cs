/*
 * Entry component for the gacha scene. Start clears the back-button stack and sets up the header.
 * Update waits until the global object reports standby, runs SceneInit once, marks the scene
 * loaded on the next frame, and then idles. SceneInit makes the back key return home and starts
 * the GachaManager found among the children.
 */
using UnityEngine;

public class SceneGacha : GMonoBehaviour {
    private eState state;

	private bool isLoaded;
	public bool IsLoaded {
		get { return isLoaded; }
		// Setting true sends AnnounceLoaded and OnSceneLoaded to this object's components before
		// the flag is stored. SendMessage logs an error when no component receives a message.
		set { 
			if (value) {
				this.SendMessage("AnnounceLoaded");
				this.SendMessage("OnSceneLoaded");
			}

			isLoaded = value;
		}
	}
	
	private bool isChanged;
	public bool IsChanged {
		get { return this.isChanged; }
	}

	public static void Boot() { // シーンを起動
		SceneManager.Search().ChangeSceneWithAnimation("Gacha");
	}
	
    void Start() {
        BackButtonDispatcher.Clear();

        HeaderAccessor.headerObject.SetActive(true);
        HeaderAccessor.footerObject.SetActive(false);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

        HeaderAccessor.panelObject.GetComponent<Header>().Init();
    }
	
    /// <summary>
    /// state starts at LOAD, the field's zero default, so loading begins without any setup.
    /// </summary>
    void Update(){
        switch (state) {
            case eState.LOAD:
                if (globalObject.IsStandby()) {
                SceneInit();
                state = eState.FINISHED_LOAD;
                }
                break;
            case eState.FINISHED_LOAD:
                state = eState.STANDBY;
                IsLoaded = true;
                break;
            case eState.STANDBY:
                break;
            default:
                Debug.LogError("ありえないステート");
                break;
        }
    }

	/// <summary>
	/// Unblocks input and records the change, which IsChanged exposes.
	/// </summary>
	void OnSceneChanged() {
		globalObject.blinderPanel.inputStealer.SetActive(false);
		isChanged = true;
	}
	
	void OnSceneLoaded() { // シーン読み込み完了したよ
	}
	
    void SceneInit() {
        // Cleared again so that returning home is the only back-key action when the manager
        // starts.
        BackButtonDispatcher.Clear();

        BackButtonDispatcher.Add(SceneHome.Boot);

        HeaderAccessor.SetActiveAll(true);
		globalObject.user.header.Init();
		
		GachaManager manager = GetComponentInChildren<GachaManager>();
		manager.Init();
    }

    //-----------------------------------------
    private enum eState {
        LOAD = 0,
        FINISHED_LOAD,
        STANDBY,
    }
}
