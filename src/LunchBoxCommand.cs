using System.Collections.Generic;

/// <summary>
/// アンドゥ用コマンド: one editor step, kept by LunchBoxUndo and undone in reverse order. Pieces
/// are found again by their instance id; the grab state given is cloned, because the manager
/// passes the same instance every time.
/// </summary>
public abstract class LunchBoxCommand
{
	/// <summary>
	/// Undoes the step; false when it changed nothing in the box (a selection only).
	/// </summary>
	public abstract bool Undo( LunchBoxManager manager, LunchBoxUndo undo );

	/// <summary>
	/// A piece put back by an undo gets a new instance id; the older commands follow it.
	/// </summary>
	public virtual void ReplaceInstanceId( int oldId, int newId )
	{
	}

	protected static FoodObject FindFoodObject( LunchBoxManager manager, int instanceId )
	{
		foreach( FoodObject food in manager.foodObjects ) {
			if( food.mInstanceId == instanceId ) {
				return food;
			}
		}
		return null;
	}

	/// <summary>
	/// 給餌を置いた.
	/// </summary>
	public class CreateFoodObject : LunchBoxCommand
	{
		private int mInstanceId;

		public CreateFoodObject( FoodObject food )
		{
			mInstanceId = food.mInstanceId;
		}

		public override bool Undo( LunchBoxManager manager, LunchBoxUndo undo )
		{
			FoodObject food = FindFoodObject( manager, mInstanceId );
			if( food == null ) {
				return false;
			}
			manager.SetSelectingFood( null );
			manager.DeleteFoodObject( food );
			return true;
		}

		public override void ReplaceInstanceId( int oldId, int newId )
		{
			if( mInstanceId == oldId ) mInstanceId = newId;
		}
	}

	/// <summary>
	/// 給餌を選んだ.
	/// </summary>
	public class SelectFoodObject : LunchBoxCommand
	{
		public override bool Undo( LunchBoxManager manager, LunchBoxUndo undo )
		{
			manager.SetSelectingFood( null );
			return false;
		}
	}

	/// <summary>
	/// 給餌を捨てた: undo puts it back as it was when it was grabbed.
	/// </summary>
	public class DeleteFoodObject : LunchBoxCommand
	{
		private int mInstanceId;
		private LunchBoxSaveData.FoodDataRecord mState;

		public DeleteFoodObject( FoodObject food, LunchBoxSaveData.FoodDataRecord catchState )
		{
			mInstanceId = food.mInstanceId;
			mState = catchState.Clone();
		}

		public override bool Undo( LunchBoxManager manager, LunchBoxUndo undo )
		{
			manager.SetSelectingFood( null );
			FoodObject food = manager.AddFoodObject( mState.Clone() );
			if( food == null ) {
				return false;
			}
			// Putting the piece back pushed a create command; it is not a step of its own.
			undo.Pop();
			manager.SortFoodObjectsByGetDepth();
			manager.CheckIsOutAllFoodObject();
			undo.ReplaceInstanceId( mInstanceId, food.mInstanceId );
			return true;
		}

		public override void ReplaceInstanceId( int oldId, int newId )
		{
			if( mInstanceId == oldId ) mInstanceId = newId;
		}
	}

	/// <summary>
	/// 給餌を動かした (moved, scaled or rotated): undo restores the grab state.
	/// </summary>
	public class MoveFoodObject : LunchBoxCommand
	{
		private int mInstanceId;
		private LunchBoxSaveData.FoodDataRecord mState;

		public MoveFoodObject( FoodObject food, LunchBoxSaveData.FoodDataRecord catchState )
		{
			mInstanceId = food.mInstanceId;
			mState = catchState.Clone();
		}

		public override bool Undo( LunchBoxManager manager, LunchBoxUndo undo )
		{
			FoodObject food = FindFoodObject( manager, mInstanceId );
			if( food == null ) {
				return false;
			}
			manager.SetSelectingFood( null );
			food.SetPosition( mState.position );
			food.SetRotation( mState.rotation );
			food.SetScale( mState.scale );
			manager.CheckIsOutAllFoodObject();
			return true;
		}

		public override void ReplaceInstanceId( int oldId, int newId )
		{
			if( mInstanceId == oldId ) mInstanceId = newId;
		}
	}

	/// <summary>
	/// 弁当箱を替えた.
	/// </summary>
	public class ChangeLunchBox : LunchBoxCommand
	{
		private int mPrevBoxId;

		public ChangeLunchBox( int prevBoxId )
		{
			mPrevBoxId = prevBoxId;
		}

		public override bool Undo( LunchBoxManager manager, LunchBoxUndo undo )
		{
			manager.SetSelectingFood( null );
			manager.SetSelectingBox( mPrevBoxId );
			manager.CheckIsOutAllFoodObject();
			return true;
		}
	}
}
