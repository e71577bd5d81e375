/*
 * Base class for popups that advances a state machine each frame through LOAD, LOAD_WAIT, OPEN,
 * IDLE and CLOSE. Update calls Load once, polls IsFinishLoad and then plays "Open". FinishOpen
 * switches to IDLE, where Run is called every frame. Close plays "Close" and waits for
 * DestroySelf. Subclasses override these hooks. The Open helpers ask the scene root to load the
 * prefab named after this object.
 */
using UnityEngine;

public class PopupController : GMonoBehaviour {

	private SceneRoot srInstance;
	[HideInInspector]
	public SceneRoot scene{
		get {
			if (srInstance == null) {
				// Cached on first use from the current sceneRoot of the SceneManager-tagged
				// object, and kept afterwards.
				srInstance = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>().sceneRoot;		
			}	
			return srInstance;
		}
	}

	protected enum ePopupState{
		LOAD,
		LOAD_WAIT,
		OPEN,
		IDLE,
		CLOSE,
	}
	[SerializeField]	protected ePopupState	popupState;

	private Animator anmInstance;
	private Animator animator{
		get {
			if( anmInstance == null){
				anmInstance = GetComponent<Animator>();
			}
			return anmInstance;
		}
	}


	/// <summary>
	/// Values stored by the SetParam overloads for subclasses to read.
	/// </summary>
	protected  int paramInt1;
	protected  int paramInt2;
	protected  bool paramBool1;
	protected  bool paramBool2;

	[SerializeField]
	private bool isBlinderPanel ;
	protected void Update (){
		switch( popupState ){
		case ePopupState.LOAD:
			Load();
            popupState = ePopupState.LOAD_WAIT;
			break;
		case ePopupState.LOAD_WAIT:
			// LOAD_WAIT moves to OPEN only once IsFinishLoad returns true. The base version
			// returns true at once.
			if( IsFinishLoad() == true ){
				StartOpenAnimation();
			}
			break;
		// OPEN lasts until FinishOpen is called. Update does not advance it.
		case ePopupState.OPEN:
			
			break;
		case ePopupState.IDLE:
			Run();
			break;
		case ePopupState.CLOSE:
			break;
		}
	}
	protected virtual void Load (){}
	protected virtual bool IsFinishLoad(){ return true;}

	public virtual void  Refresh (){}

	public void Open(){
		scene.OpenPopup(name);
	}
	public GameObject OpenAndGetInstance() {
		 return scene.OpenPopup(name);
	}
	public void OpenByChild() {
		scene.OpenPopup(name, isChild:true);
	}
	public GameObject OpenByChildAndGetInstance() {
		return scene.OpenPopup(name,true);
	}
	public GameObject OpenByBlinderInstance(){
		// DestroySelf checks this flag and skips SceneRoot.ClosePopup, because BlinderOpenPopup
		// never pushes onto the popup stack.
		isBlinderPanel = true;
		return scene.BlinderOpenPopup (name,50);
	}

	public virtual void Close(){
		animator.Play("Close");
		popupState = ePopupState.CLOSE;
	}

	public virtual void FinishOpen(){
		popupState = ePopupState.IDLE;
	}
	
	public virtual void DestroySelf(){
		if (!isBlinderPanel) {
			scene.ClosePopup();
		}
		Destroy (gameObject);
	}

	public virtual void StartOpenAnimation(){
		popupState = ePopupState.OPEN;
		animator.Play("Open");
	}

	protected virtual void Run(){ }

	public bool IsIdle(){
		return popupState == ePopupState.IDLE;
	}

	public void SetParam(int param){
		paramInt1 = param;
	}
	public void SetParam(int param1,int param2){
		paramInt1 = param1;
		paramInt2 = param2;
	}
	public void SetParam(bool param){
		paramBool1 = param;
	}
	public void SetParam(bool param1,bool param2){
		paramBool1 = param1;
		paramBool2 = param2;
	}

}
