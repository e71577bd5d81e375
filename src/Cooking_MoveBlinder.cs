using UnityEngine;

/// <summary>
/// AnimationがExitになったときにMonoBehaviourのメソッドを直接でコールバックをさせないため、呼び出し間接性のあるEventDelegate
/// の経由して動かせるようにするためのクラスです。
/// 料理のしたごしらえの矢印を動かしたときに、横に動く処理をします。
/// </summary>
public class Cooking_MoveBlinder : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 変数
	//--------------------------------------------------------------------------

	Animator	mAnimator;

	/// <summary>
	/// 委譲させる変数群
	/// </summary>
	EventDelegate	mChangeDelegate;
	EventDelegate	mEndDelegate;



	//--------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------

	public Animator animator
	{
		get
		{
			if(mAnimator == null)
			{
				mAnimator	=	GetComponent<Animator>();
			}
			return	mAnimator;
		}
	}

	/// <summary>
	/// 委譲で左に移動する処理をします。
	/// </summary>
	/// <param name="changeDeletgate">Change deletgate.</param>
	/// <param name="endDelegate">End delegate.</param>
	public void MoveLeft(EventDelegate changeDeletgate, EventDelegate endDelegate)
	{
		// アイドル中でなければ、処理をしない
		if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle"))
		{
			return;
		}

		// 委譲の登録
		mChangeDelegate	=	changeDeletgate;
		mEndDelegate	=	endDelegate;

		// 動き開始
		animator.Play( "Cooking_MoveLeft" );
	}
	
	/// <summary>
	/// 委譲で右に移動する処理をします。
	/// </summary>
	/// <param name="changeDeletgate">Change deletgate.</param>
	/// <param name="endDelegate">End delegate.</param>
	public void MoveRight(EventDelegate changeDeletgate, EventDelegate endDelegate)
	{
		// アイドル中でなければ、処理をしない
		if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle"))
		{
			return;
		}

		// 委譲の登録
		mChangeDelegate	=	changeDeletgate;
		mEndDelegate	=	endDelegate;
		
		// 動き開始
		animator.Play( "Cooking_MoveRight" );
	}



	//--------------------------------------------------------------------------
	// Animation進行タイミングトラップ関数
	//--------------------------------------------------------------------------

	/// <summary>
	/// 切り替えタイミングで呼び出されるメソッド
	/// </summary>
	public void Change()
	{
		// Called by animation events; it throws if an event fires before any move has stored its
		// delegates.
		mChangeDelegate.Execute();
	}

	/// <summary>
	/// アニメション終了時に呼び出されるメソッド
	/// </summary>
	public void End()
	{
		mEndDelegate.Execute();
	}

	/// <summary>
	/// Animator状態がIdleであるかの判定をします。
	/// </summary>
	/// <returns><c>true</c> if this instance is idle; otherwise, <c>false</c>.</returns>
	public bool IsIdle()
	{
		// Checks layer 0 only; a state change in the same frame may not show here until the
		// Animator updates.
		var	ret	=	animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle");
		return	ret;
	}
}
