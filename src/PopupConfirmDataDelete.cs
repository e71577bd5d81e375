using UnityEngine;

/// <summary>
/// Confirms deleting the save data, then deletes it (GlobalObject.DeleteSaveFile) and restarts the
/// game: one button deletes the account too, the other keeps the account and clears the data only.
/// </summary>
public class PopupConfirmDataDelete : PopupController
{
	public void Init()
	{
		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	public void OnClickDeleteAll()
	{
		Delete( true );
	}

	public void OnClickDeleteKeepAccount()
	{
		Delete( false );
	}

	public void OnClickNo()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	void Delete( bool is_delete_account )
	{
		globalObject.DeleteSaveFile( is_delete_account );
		BackButtonDispatcher.PopAndExecute();
		globalObject.AppRestart();
	}
}
