/*
 * A camera-selection popup whose capture button handler takes no action.
 */
using UnityEngine;

public class PopupSelectCamera : PopupController {
	
	public void OnButtonCapture()
	{
	}
}
