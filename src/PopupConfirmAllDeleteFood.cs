using UnityEngine;

/// <summary>
/// 全部消しますか: asks before every piece is taken out of the box. Exactly one of the two
/// delegates runs, whichever way the popup is closed.
/// </summary>
public class PopupConfirmAllDeleteFood : PopupController
{
	private EventDelegate mYes;
	private EventDelegate mNo;

	public void Init( EventDelegate yes, EventDelegate no )
	{
		mYes = yes;
		mNo = no;
		BackButtonDispatcher.Add( OnBack, false );
	}

	public void OnClickYes()
	{
		if( popupState != ePopupState.IDLE ) return;
		BackButtonDispatcher.Pop();
		Answer( mYes );
	}

	public void OnClickNo()
	{
		if( popupState != ePopupState.IDLE ) return;
		BackButtonDispatcher.Pop();
		Answer( mNo );
	}

	private void OnBack()
	{
		Answer( mNo );
	}

	private void Answer( EventDelegate answer )
	{
		mYes = mNo = null;
		Close();
		if( answer != null ) {
			answer.Execute();
		}
	}
}
