/*
 * Static helpers that load a Resources prefab under a parent, destroy objects, and check the
 * device's OS and network reachability.
 */
using UnityEngine;

class GL3UIUtility{
	public enum OsType{
		Android,
		Iphone,
		Windows,
	}

	public static GameObject LoadPrefab(string path,Transform parent = null,string name = null){
		GameObject go = null;
		Object obj = Resources.Load (path);
		
		go = (GameObject)Object.Instantiate(obj);
		if (name != null) {
			go.name = name;
		}
		// Local position and scale are saved before reparenting and restored afterwards, so the
		// prefab keeps its authored local offsets under the new parent.
		Vector3 pos = go.transform.localPosition;
		Vector3 scale = go.transform.localScale;
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		return go;
	}
	public static void Destroy ( GameObject delObject ){
		Object.Destroy( delObject );
	}
	public static bool IsOperatinSystem( OsType type){
		bool check = false;
		string searchStr = string.Empty;
		switch ( type) {
		case OsType.Android:	searchStr = "android"	; break;
		case OsType.Iphone:		searchStr = "iphone"	; break;
		case OsType.Windows:	searchStr = "windows"	; break;
		}

		if (searchStr != string.Empty) {
			// A case-insensitive substring match against SystemInfo.operatingSystem. The check
			// stays false if the type matches no case.
			check = SystemInfo.operatingSystem.ToLower ().Contains (searchStr);
		}
		return check;
	}
	public static bool IsNetworkReachable(){
		bool flag = false;
		// Any reachability other than NotReachable, whether carrier or local network, counts as
		// reachable.
		if( Application.internetReachability != NetworkReachability.NotReachable){
			flag = true;
		}
		return flag;
	}


}
