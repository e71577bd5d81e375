/*
 * Clicks on the background clear the manager's food selection.
 */
using UnityEngine;

/// <summary>
/// ランチボックスBG
/// </summary>
public class LunchBoxBG : MonoBehaviour {

	void OnClick()
	{
		LunchBoxManager.GetInstance().SetSelectingFood( null );
	}
}
