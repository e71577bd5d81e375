using UnityEngine;

public class ButtonDictionaryPhoto : GMonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnClick()
	{
		// Logs an error on every click instead of acting.
		Debug.LogError( "この関数は現在使用されていません！！！！！" );
	}
}
