using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ランチボックスのアンドゥ (the undo button under the manager): keeps the editor's steps and
/// undoes the last one on a tap.
/// </summary>
public class LunchBoxUndo : MonoBehaviour
{
	private List<LunchBoxCommand> mCommands = new List<LunchBoxCommand>();

	public void PushCommand( LunchBoxCommand command )
	{
		mCommands.Add( command );
	}

	/// <summary>
	/// Drops the last step without undoing it.
	/// </summary>
	public void Pop()
	{
		if( mCommands.Count > 0 ) {
			mCommands.RemoveAt( mCommands.Count - 1 );
		}
	}

	public void AllCommandClear()
	{
		mCommands.Clear();
	}

	public void ReplaceInstanceId( int oldId, int newId )
	{
		foreach( LunchBoxCommand command in mCommands ) {
			command.ReplaceInstanceId( oldId, newId );
		}
	}

	/// <summary>
	/// Undoes steps from the last one until one that changed the box (selections alone are
	/// passed over).
	/// </summary>
	public void Undo()
	{
		LunchBoxManager manager = LunchBoxManager.GetInstance();
		while( mCommands.Count > 0 ) {
			LunchBoxCommand command = mCommands[ mCommands.Count - 1 ];
			mCommands.RemoveAt( mCommands.Count - 1 );
			if( command.Undo( manager, this ) ) {
				break;
			}
		}
	}

	private void OnClick()
	{
		// 動かしている最中はアンドゥしない.
		if( LunchBoxManager.GetInstance().isMoving ) return;
		Undo();
	}
}
