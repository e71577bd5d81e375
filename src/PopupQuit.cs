using UnityEngine;

/// <summary>
/// Asks whether to quit the app, opened by the back key on the home screen (HomeStateIdle).
/// Yes quits; No and the back key close the popup.
/// </summary>
public class PopupQuit : PopupController
{
	public void Init()
	{
		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Close), false);
	}

	public void OnClickYes()
	{
		Application.Quit();
	}

	public void OnClickNo()
	{
		BackButtonDispatcher.PopAndExecute();
	}
}
