/*
 * Base for option popups: after it destroys itself, it sets the Options screen's OptionManager
 * back to IDLE when that object exists.
 */
using UnityEngine;

public class PopupOption : PopupController
{
	void Start()
	{
	}

	public override void DestroySelf()
	{
		base.DestroySelf();

		if( GameObject.Find( "Options" ) != null )
		{
			GameObject.Find( "Options" ).GetComponent<OptionManager>().SetState( OptionManager.eState.IDLE );
		}
	}
}
