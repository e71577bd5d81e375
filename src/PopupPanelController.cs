/*
 * A simpler popup panel that plays "Open" on Start and "Close" on request, and opens or removes
 * panels through the active scene root. activeScene is resolved on every access. It prefers the
 * tutorial scene root, so popups go to the tutorial layer while one is open.
 */
using UnityEngine;

public class PopupPanelController : MonoBehaviour {

	private Animator anmInstance;
	[HideInInspector]
	public SceneRoot activeScene{
        get {
            SceneRoot root = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>().tsceneRoot;
            if( !root )
            {
                // There is no tutorial scene, so the normal scene root is used.
                root = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>().sceneRoot;
            }
            return root;
		}
	}

	private Animator animator{
		get {
			if( anmInstance == null){
				anmInstance = GetComponent<Animator>();
			}
			return anmInstance;
		}
	}

     public void Awake() {
    }
	public void Start (){
		animator.Play("Open");
	}

	public void FinishOpen(){
	}
	public void Open(){
		activeScene.OpenPopup(name);
	}
	public void OpenByChild(){
		transform.localScale = new Vector3 (0f, 0f, 1f);
		activeScene.OpenPopup(name,isChild:true);
	}
	public void OpenByChild(GameObject go){
		transform.localScale = new Vector3 (0f, 0f, 1f);
		activeScene.OpenPopup(go,isChild:true);
	}
	public void Close(){
		animator.Play("Close");
	}
	public void DestroySelf(){
		// The stack entry is popped before destroying, so the root's depth counting stays in step.
		activeScene.ClosePopup();
		Destroy(gameObject);
	}
	[HideInInspector]
	public GameObject OpenAndGetInstance() {
		return activeScene.OpenPopup (name);
	}
	[HideInInspector]
	public GameObject OpenByChildAndGetInstance() {
		return activeScene.OpenPopup (name,isChild:true);
	}

}
