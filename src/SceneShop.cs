using UnityEngine;

/// <summary>
/// Shop scene bootstrap: waits for global data, then sets up the header and starts the ShopManager
/// below it; back returns home.
/// </summary>
public class SceneShop : GMonoBehaviour
{
	private enum eState
	{
		LOAD = 0,
		FINISHED_LOAD,
		STANDBY,
	}
	private eState state;

	private bool isLoaded;
	public bool IsLoaded
	{
		get { return isLoaded; }
		set
		{
			if( value )
			{
				SendMessage( "AnnounceLoaded" );
				SendMessage( "OnSceneLoaded" );
			}
			isLoaded = value;
		}
	}

	void Start()
	{
		BackButtonDispatcher.Clear();
		BackButtonDispatcher.Add( SceneHome.Boot, false );

		HeaderAccessor.headerObject.SetActive( true );
		HeaderAccessor.footerObject.SetActive( true );
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
	}

	void Update()
	{
		switch( state )
		{
		case eState.LOAD:
			if( globalObject.IsStandby() )
			{
				GetComponentInChildren<ShopManager>().Init();
				state = eState.FINISHED_LOAD;
			}
			break;
		// Load is announced one frame after the manager's Init.
		case eState.FINISHED_LOAD:
			state = eState.STANDBY;
			IsLoaded = true;
			break;
		case eState.STANDBY:
			break;
		}
	}

	void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}

	void OnSceneLoaded()
	{
	}
}
