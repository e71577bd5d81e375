using UnityEngine;

/// <summary>
/// Tells the player that a newer version of the app is required. The boot stays waiting behind it.
/// </summary>
public class PopupGameVersionUpdateNotice : PopupController
{
	public void Init()
	{
		transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>().text = StaticDataLoader.GetSystemTextByKey("popup_game_version_update_text");
	}
}
