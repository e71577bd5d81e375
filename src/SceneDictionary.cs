using UnityEngine;

/// <summary>
/// Scene dictionary.
/// </summary>
public class SceneDictionary : GMonoBehaviour
{
    private enum eState
    {
        LOAD,
        FINISHED_LOAD,
        STANDBY,
    }
	private const string PATH_DICTIONARY_MANAGER = "Camera(00)Main/2DOpacity/Panel(00)back/DictionaryManager";
	
    private eState state;

	//DictionaryManager.
	private DictionaryManager mDictionaryManager;
	private DictionaryManager dictionaryManager
	{
		get {
			if ( mDictionaryManager == null ) {
				mDictionaryManager = transform.FindChild(PATH_DICTIONARY_MANAGER).GetComponent<DictionaryManager>();
			}
			return mDictionaryManager;
		}
	}

    private bool isLoaded;

    /// <summary>
    /// Gets a value indicating whether this <see cref="SceneDictionary"/> is loaded.
    /// </summary>
    /// <value><c>true</c> if is loaded; otherwise, <c>false</c>.</value>
    public bool IsLoaded {
        get {
            return this.isLoaded;
        }
        set {
            if (value) {
                // Messages are sent only on a true value; setting false just clears the flag.
                SendMessage ("AnnounceLoaded");
                SendMessage ("OnSceneLoaded");
            }
            this.isLoaded = value;
        }
    }

	/// <summary>
	/// Ini this instance.
	/// </summary>
	void Start()
	{
		//BackButtonを初期化した後にホームScene遷移delegateを再登録する.
		BackButtonDispatcher.Clear ();
		BackButtonDispatcher.Add (SceneHome.Boot, false);
		
		HeaderAccessor.headerObject.SetActive (true);
		HeaderAccessor.footerObject.SetActive (true);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive (false);//リロードボタンを消す
		HeaderAccessor.panelObject.GetComponent<Header> ().Init ();
	}

    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {
        switch (this.state)
        {
            case eState.LOAD:
                // Initialisation waits for the global object to be ready; until then the state
                // stays LOAD and retries each frame.
                if (globalObject.IsStandby())
                {
					//インスタンス初期化.
                    globalObject.atlases.Init();
					// Atlases are initialised before the manager, which may draw from them.
					this.dictionaryManager.Init();
                    this.state = eState.FINISHED_LOAD;
                }
                break;
            case eState.FINISHED_LOAD:
                // Set one frame after initialisation, and the setter broadcasts the loaded
                // messages only once because the state then moves to STANDBY.
                this.IsLoaded = true;
                this.state = eState.STANDBY;
                break;
            case eState.STANDBY:
                break;
            default:
                Debug.LogError("ありえないステート");
                break;
        }
    }

    /// <summary>
    /// Raises the scene changed event.
    /// </summary>
    private void OnSceneChanged()
    {
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    /// <summary>
    /// Raises the scene loaded event.
    /// </summary>
    private void OnSceneLoaded()
    {
    }
}
