/*
 * On click, runs the newest back-stack entry, unless an input-blocking panel is active or the left
 * mouse button is held.
 */
using UnityEngine;

public class BackButton : GMonoBehaviour
{
	void OnClick()
	{
		//取引通信中・接続中は押せないようにする
		if( globalObject.blinderPanel.inputStealer.activeSelf || globalObject.connectionPanel.inputStealer.activeSelf ){ return; }
		if( Input.GetMouseButton( 0 ) ){  return; }

		BackButtonDispatcher.PopAndExecute();
	}
}
