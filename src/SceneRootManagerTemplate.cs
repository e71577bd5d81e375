/*
 * Polls each frame until the global object reports standby, then sets IsLoaded. Setting it sends
 * AnnounceLoaded, which starts the scene opening, and OnSceneLoaded, which initializes the header.
 * OnSceneChanged unblocks blinder input once the opening finishes.
 */
using UnityEngine;

public class SceneRootManagerTemplate : GMonoBehaviour {
	private bool isLoaded;
	public bool IsLoaded{
		get{
			return isLoaded;
		}
		set{
			// Both messages go to the components on this GameObject, and they are sent on every
			// assignment of true.
			if( value == true ){
				SendMessage( "AnnounceLoaded");
				SendMessage( "OnSceneLoaded");
			}
			isLoaded = value;
		}
	}
	private void Start (){
        Debug.Log("Start Called");
        BackButtonDispatcher.Clear();
	}
	private void Update (){
		if( this.IsLoaded == true ){
			return;
		}
		if( globalObject.IsStandby() )
		{
			IsLoaded = true;
		}
	}

	private void OnSceneChanged(){
        //ブラインダーパネルのインスペクタをここで切っておかないと
        //なんかタップエフェクト使うと壊れる
        globalObject.blinderPanel.inputStealer.SetActive(false);
        Debug.Log("OnSceneChanged");
	}
	private void OnSceneLoaded(){
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
		Debug.Log ("OnSceneLoaded");
	}
}
