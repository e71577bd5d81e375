/*
 * A singleton that swaps scene prefabs under the UI root and manages a tutorial scene overlay.
 * ChangeSceneWithAnimation blocks input, records the scene names and plays the blinder close. The
 * blinder then calls ChangeScene. That call tears down every SceneRoot child, frees atlases,
 * static data, unused assets and asset bundles, and loads "Scenes/<name>". ChangeScene_Open later
 * plays the opening. Tutorial scenes load from "TScenes/" into tsceneRoot alongside the normal
 * scene.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SceneManager : GMonoBehaviour {
	private static SceneManager s_sceneManager = null;
    /// <summary>
    /// Bundle names to keep open during teardown. It is static, so it survives scene changes until
    /// ABExcludeClear empties it.
    /// </summary>
    private static List< string > mABExcludeLists = new List< string >();

	[SerializeField][HideInInspector]	public	GameObject	sceneRootObject;
	[SerializeField][HideInInspector]	public	SceneRoot	sceneRoot;

	[HideInInspector]	public	GameObject	tsceneRootObject;
	[HideInInspector]	public	SceneRoot	tsceneRoot;


	private BlinderPanel bpInstance;
	public BlinderPanel blinderPanel {
		get {
			if (bpInstance == null) {
				bpInstance = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
			}
			return bpInstance;
		}
	}

	private string nextSceneName;

	/// <summary>
	/// SceneManagerの検索。
	/// </summary>
	/// <returns>The search.</returns>
	public static SceneManager Search(){
		if (s_sceneManager == null) {
			GameObject obj = GameObject.FindGameObjectWithTag("SceneManager");
			// The instance stays cached in a static field. OnDestroy clears it so that the next
			// Search finds the new instance.
			s_sceneManager = obj.GetComponent<SceneManager> ();
		}
		return s_sceneManager;
	}
	
	/// <summary>
	/// 破棄。
	/// </summary>
	private void OnDestroy() {
		s_sceneManager = null;
	}

	void Start(){
		// The scene root serialized on this object supplies the starting scene name.
		nextSceneName = Search().sceneRoot.name;
		globalObject.currentSceneName = nextSceneName;
	}
	void Update() {
	}

	public void ChangeSceneWithAnimation(string sceneName) {
		globalObject.blinderPanel.inputStealer.SetActive(true);
		BannerManager.Instance.HideNisetamaPresentBanner ();
		BannerManager.Instance.HideAppEndBanner();
		// For example, moving from scene A to scene B stores A as the before name, and B as both
		// the current and the next name.
		globalObject.beforeSceneName = nextSceneName;
		globalObject.currentSceneName = sceneName;
		nextSceneName = sceneName;
		blinderPanel.PlayClose ();
    
	}

	public void ChangeScene(string sceneName = null){
		// A null argument reuses the nextSceneName set by ChangeSceneWithAnimation, which is the
		// case when called from BlinderPanel.OnCloseEnd.
		if (sceneName != null) {
			nextSceneName = sceneName;
		}
		HeaderAccessor.header.SetUIActive (true);

		// Teardown runs first, so the old root is gone before the new prefab is loaded under the
		// same UIRoot.
		TerminateScene ();

		sceneRootObject = GL3UIUtility.LoadPrefab("Scenes/" + nextSceneName, GetComponentInChildren<UIRoot>().transform, nextSceneName);
		sceneRootObject.transform.localScale = Vector3.one;
		sceneRoot = sceneRootObject.GetComponent<SceneRoot> ();
	}

	public void ChangeScene_Open() {
		blinderPanel.PlayOpen ();
	}

	private void TerminateScene(){
		sceneRootObject = null;
		sceneRoot = null;

		SceneRoot[] sceneRoots = GetComponentsInChildren<SceneRoot> ();
		if (sceneRoots != null) {
			foreach( SceneRoot sr in sceneRoots ){
				// SceneRoot defines OnSceneClose, so this message, which requires a receiver,
				// finds one before the object is destroyed.
				sr.gameObject.SendMessage ("OnSceneClose");
				GL3UIUtility.Destroy(sr.gameObject);
			}
		}

		// 使用していたアトラスを解放する
		globalObject.atlases.Release ();
        // staticデータ解放
        StaticDataLoader.StaticDataUnload();
        

		// Unused assets are unloaded and the garbage collector runs after atlases and static data
		// are released, so that memory can be reclaimed in the same pass.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		// With exclusions, every bundle but those named in the list is closed.
		if (mABExcludeLists.Count != 0){
			ABLoader.Close (mABExcludeLists , is_exclude : true);
		}
		else{
			ABLoader.Close (null);			
		}

        // Saving is skipped until the global object reports that it is initialized.
        if( globalObject.isInitialized )
            globalObject.user.Save(true);
	}


	#region チュートリアルシーン関連

	public void OpenTScene(string sceneName){
		// Any open tutorial scene is closed first, so at most one exists at a time.
		CloseTScene ();

		tsceneRootObject = GL3UIUtility.LoadPrefab ("TScenes/" + sceneName, GetComponentInChildren<UIRoot> ().transform, sceneName);
		tsceneRootObject.transform.localScale = Vector3.one;
		tsceneRoot = tsceneRootObject.GetComponent<SceneRoot> ();
		// Setting tutorial mode also sets the root's popup depth offset and popDepth to 75.
		tsceneRoot.isTutorialMode = true;
	}

	public void CloseTScene(){
		if (tsceneRootObject) {
            // SceneRoot defines OnTSceneDestoroy, so this message finds a receiver.
            tsceneRootObject.SendMessage("OnTSceneDestoroy");
			GL3UIUtility.Destroy (tsceneRootObject.gameObject);
		}
		tsceneRoot = null;
		tsceneRootObject = null;
	}

	public bool IsTutorialMode(){
		if (tsceneRoot == null) {
			return false;
		}
		return tsceneRoot.isTutorialMode;
	}

	#endregion

    static public void ABExcludeClear()
    {
        SceneManager.mABExcludeLists.Clear();
    }

    static public void ABExcludeAdd(string name)
    {
        // A name already in the list is ignored.
        if (SceneManager.mABExcludeLists.Contains(name))
            return;
        SceneManager.mABExcludeLists.Add(name);
    }

}
