using UnityEngine;

/// <summary>
/// A button of the Options grid: opens its popup and initialises it, while the Options screen is
/// idle and no other popup is open. OptionManager stays in OPEN_POPUP until the popup is destroyed
/// (PopupOption.DestroySelf sets it back to IDLE).
/// </summary>
public class ButtonOption : GMonoBehaviour
{
	[SerializeField] private PopupController targetPopup;

	OptionManager mOptionManager;
	OptionManager optionManager { get { if( mOptionManager == null ) { mOptionManager = GameObject.Find( "Options" ).GetComponent<OptionManager>(); } return mOptionManager; } }

	private void OnClick()
	{
		if( optionManager.State != OptionManager.eState.IDLE ) { return; }
		if( SceneManager.Search().sceneRoot.IsOpenPopup() ) { return; }

		optionManager.SetState( OptionManager.eState.OPEN_POPUP );

		GameObject popup = targetPopup.OpenByChildAndGetInstance();
		// The news and presents popup opens on its news tab; the Options screen has no home announcements to follow.
		PopupOptionInformation information = popup.GetComponent<PopupOptionInformation>();
		if( information != null )
		{
			information.Init( true, true, null );
		}
		else
		{
			popup.SendMessage( "Init" );
		}
	}
}
