/*
 * The root of a loaded scene. It boots other scenes and keeps a stack of popup panels under a
 * popup camera. Each popup gets a UIPanel depth starting at popDepthOffset (20, or 75 in tutorial
 * mode) that rises by 2 per open. The camera is loaded when the first popup opens and destroyed
 * when the stack empties. A non-child open first pops the top entry, so it replaces that popup,
 * while a child open stacks above it. Blinder popups bypass the stack entirely.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SceneRoot : GMonoBehaviour {

	private const int _tutorialDepth = 75;

	private SceneManager smInstance;
	public SceneManager sceneManager{
		get {
			if( smInstance == null ){
				smInstance = SceneManager.Search();
			}
			return smInstance;
		}
	}

	public Stack<GameObject> popupStack;

	private int _popDepthOffset = 20;

	public int popDepthOffset{
		get{
			return _popDepthOffset;
		}
		set{
			// Setting the offset also resets popDepth to it. Tutorial mode, for example, sets both
			// to 75.
			popDepth = _popDepthOffset = value;
		}
	}
	public int		popDepth{
		get;
		private set;
	}

	private string panelNameFormat = "Panel({0}){1}";

	public static GameObject popCamera = null;
	private GameObject _popCamera = null;

	private bool _isTutorialMode;
	public bool	isTutorialMode{
		get{
			return _isTutorialMode;
		}
		set{
			_isTutorialMode = value;
			if( value ){
				popDepthOffset = _tutorialDepth;
			}
		}
	}

	public void Start(){
		// popDepth equal to the offset means no popup is open. The stack is created here, so
		// OpenPopup needs Start to have run.
		popDepth = popDepthOffset;
		popupStack = new Stack<GameObject>();
	}

	public GameObject LoadCamera(string cameraName){
		GameObject go = GL3UIUtility.LoadPrefab("Camera/" + cameraName, transform);
		go.transform.localScale = Vector3.one;
		return go;
	}

	public GameObject OpenPopup(string popupName,bool isChild = false ){
		if (!isChild) {
			// Without isChild the top entry is popped first. If that empties the stack, the camera
			// and the panels under it are destroyed. For example, with one popup open (popDepth
			// 22), the pop brings popDepth back to 20, a new camera is loaded and the new panel
			// gets depth 20.
			ClosePopup();
		}
		// popDepth at or below the offset means no popup is open, so a new camera is loaded. The
		// tutorial camera is used in tutorial mode.
		if ( popDepth <= popDepthOffset ) {
			if( !isTutorialMode ){
				popCamera = _popCamera = LoadCamera("Camera(20)Pop");
			}else{
				popCamera = _popCamera = LoadCamera("Camera(75)TPop");
			}
		}

		GameObject go = GL3UIUtility.LoadPrefab("Panels/" + popupName, _popCamera.transform, string.Format(panelNameFormat,popDepth,popupName));
		go.transform.localScale = Vector3.one;
		UIPanel panel = go.GetComponent<UIPanel>();
		panel.depth = popDepth;

		popupStack.Push(go);

		// Depth steps by two per popup. With offset 20, the first panel gets 20, a child above it
		// gets 22, and popDepth then reads 24.
		popDepth++;
		popDepth++;

		_popCamera.transform.localPosition = new Vector3( 0f, 0f, 10f);
		return go;
	}

	public GameObject OpenPopup(GameObject panelObject,bool isChild = false){

		if (!isChild) {
			ClosePopup ();
		}
		if ( popDepth <= popDepthOffset ) {
			if( !isTutorialMode ){
				popCamera = _popCamera = LoadCamera("Camera(20)Pop");
			}else{
				popCamera = _popCamera = LoadCamera("Camera(75)TPop");
			}
		}


		// The given object keeps its local position. It is renamed with its depth and reparented
		// under the popup camera.
		panelObject.name = string.Format(panelNameFormat,popDepth,panelObject.name);
		Vector3 localPosition = panelObject.transform.localPosition;

		panelObject.transform.parent = _popCamera.transform;
		panelObject.transform.localPosition = localPosition;
		panelObject.transform.localScale = Vector3.one;

		UIPanel panel = panelObject.GetComponent<UIPanel>();
		panel.depth = popDepth;
		
		popupStack.Push(panelObject);
		
		popDepth++;
		popDepth++;
		
		_popCamera.transform.localPosition = new Vector3( 0f, 0f, 10f);
		return panelObject;
	}

	public void ClosePopup(){
		// With no popup open this returns without touching the stack.
		if ( popDepth <= popDepthOffset ) {
			return;
		}
		popupStack.Pop();
		popDepth--;
		popDepth--;
		// Destroying the camera also destroys every panel parented under it.
		if( popupStack.Count == 0 ){
			Destroy(_popCamera);
		}
	}
	
	public bool IsOpenPopup(){
		return popDepth > popDepthOffset;
	}
	public void ClosePopupAll(){
		// Each pass pops one entry and lowers popDepth by 2 until it reaches the offset.
		while( popDepth > popDepthOffset ){
			ClosePopup();
		}
	}
	
	public void OnSceneChanged(){
	}
	public void OnSceneClose(){
	}

    public void OnTSceneDestoroy(){
    }
	public void AnnounceLoaded(){
		sceneManager.ChangeScene_Open ();
	}
	
	public void Boot(){
		// Booting the scene that is already current does nothing. Otherwise input is blocked and
		// the animated change starts.
		if( this.name == globalObject.currentSceneName){
			return;
		}
		globalObject.blinderPanel.inputStealer.SetActive (true);
		sceneManager.ChangeSceneWithAnimation (this.name);
	}
	public void ReBoot(){
		globalObject.blinderPanel.inputStealer.SetActive (true);
		// Reloads the current scene by name through the same animated path.
		sceneManager.ChangeSceneWithAnimation (globalObject.currentSceneName);
	}
	public void TBoot(){
		sceneManager.OpenTScene (this.name);
	}
	
	public void TClose(){
		Debug.Log ("TSceneTemplate" + gameObject.name );
		// Only a root in tutorial mode closes the tutorial scene.
		if (!isTutorialMode) {
			return;
		}
		sceneManager.CloseTScene ();
	}

	public GameObject BlinderOpenPopup(string popupName , int depth = 50){
		// Loads under the object named "Camera(90)Blinder" at a fixed depth (default 50), outside
		// popupStack and popDepth, so ClosePopup never counts this panel.
		GameObject go = GameObject.Find("Camera(90)Blinder");
		GameObject instObject = GL3UIUtility.LoadPrefab("Panels/" + popupName, go.transform, string.Format(panelNameFormat,depth,popupName));
		// The BLINDER layer (17) must be the layer the blinder camera renders.
		instObject.layer = (int)Common.eUserLayer.BLINDER ;
		instObject.transform.localScale = Vector3.one;
		UIPanel panel = instObject.GetComponent<UIPanel>();
		panel.depth = depth;
		return instObject;
	}
}
