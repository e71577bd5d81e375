/*
 * Shows an ad icon through the global object when the ad display constant is on, and asks the
 * object named Global to hide it again when this component is destroyed.
 */
using UnityEngine;

public class NisetamaAd : GMonoBehaviour {

	public void ShowAd(){
		
		if(Constants.DISPLAY_ADWARE){
			globalObject.ShowNendAdIcon(this);
		}
	}

	void OnDestroy () {
		GameObject obj = GameObject.Find("Global");
		// When no object named Global exists there is nothing to hide the icon from, so the call
		// is skipped.
		if(obj == null ){
			return;
		}
		obj.GetComponent<GlobalObject>().HideNendAdIcon(this);
	}

}
