/*
 * Switches the door window's child sprites to match the current time zone, refreshing on Start, on
 * each later enable and on resume from pause.
 */
using UnityEngine;

public class DoorWindow : MonoBehaviour
{

	bool isInitialized;
	
	//=============================================================
	/**
	*   Unity callback
	*/
	void OnEnable() {
		// Enables that come before Start are skipped, so the first refresh comes from Start.
		if( !isInitialized ) return;
		SetWindowSpriteTimezone();
	}

	void Start()
	{
		isInitialized = true;
		SetWindowSpriteTimezone();
	}

	void OnApplicationPause(bool is_pause)
	{
		if(is_pause) return;

		SetWindowSpriteTimezone();
	}
	
	/**
	 * ドアウィンドウの時間帯変更.
	 */
	void SetWindowSpriteTimezone(){
		// Every child is hidden first so only the one for the current zone is visible; an
		// unexpected zone leaves them all hidden.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}

		GDUtillity.eTimeZone eTimeZone = GDUtillity.GetTimeZone();

		switch (eTimeZone) {
		case GDUtillity.eTimeZone.MORNING:
			transform.FindChild ("WindowMorning").gameObject.SetActive(true);
			break;
		case GDUtillity.eTimeZone.NIGHT:
			transform.FindChild ("WindowNight").gameObject.SetActive(true);
			break;
		case GDUtillity.eTimeZone.DAYTIME:
			transform.FindChild ("WindowDaytime").gameObject.SetActive(true);
			break;
		default:
			Debug.LogError("ありえない日時.");
			break;
		}


	}
}
