/*
 * Handles the four arrow buttons of the cooking screen. Left and right move the home state between
 * the utensil states that start at COOKING_MANAITA and skip utensils with no unlocked recipes; top
 * and bottom step the recipe page held by HomeStateCooking. A horizontal move is gated by
 * IsScrollable, raises the input stealer, and hands two callbacks to Cooking_MoveBlinder: the
 * first reserves the next home state at the animation's change point, and the second releases
 * input when the animation ends. A page move runs a coroutine that raises the input stealer,
 * re-runs HomeStateCooking.Init and waits for its effect animation before releasing input. Update
 * shows or hides the arrow sprite every frame using the same bounds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 料理のしたごしらえ画面内の矢印についています。
/// </summary>
public class CookingArrow : GMonoBehaviour
{
	/// <summary>
	/// 現在の矢印の方向です。
	/// </summary>
	[SerializeField]
	private CookingArrow.LR_Arrow	arrow;

	/// <summary>
	/// 矢印の方向の列挙型
	/// </summary>
	public enum LR_Arrow
	{
		LEFT_ARROW,
		RIGHT_ARROW,
		TOP_ARROW,
		BOTTOM_ARROW,
	}

	//--------------------------------------------------------------------------
	// 変数
	//--------------------------------------------------------------------------

	/// <summary>
	/// ホームの状態を管理するためのインスタンスです。
	/// </summary>
	[SerializeField]
	HomeStateCooking	homeStateCooking;

	/// <summary>
	/// ホーム画面の状態を管理するインスタンスです。
	/// コード量を減らすため
	/// </summary>
	[SerializeField]
	HomeStateManagement	homeStateManagerment;		// コード量削減のため
	
	/// <summary>
	/// 遷移時の動きの監視インスタンスです。
	/// コード量を減らすため
	/// </summary>
	[SerializeField]
	Cooking_MoveBlinder	mCookingMoveBlinder;		// コード量削減のため

	/// <summary>
	/// スプライトを管理して
	/// </summary>
	UISprite	mArrowSprite;							// 矢印スプライトの管理用



	//--------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------

	/// <summary>
	/// 矢印のスプライトを取得します。
	/// </summary>
	UISprite arrowSprite
	{
		get
		{
			if(mArrowSprite == null)
			{
				mArrowSprite	=	Common.ComponentFindChild<UISprite> (gameObject, "ButtonSprite");
			}
			return	mArrowSprite;
		}
	}



	//--------------------------------------------------------------------------
	// 関数
	//--------------------------------------------------------------------------

	public void OnClick_Arrow()
	{
		// The button and CookingScrollPanel's swipe handling both call this, so swipes pass
		// through the same checks as taps.
		switch(arrow)
		{	
		case LR_Arrow.LEFT_ARROW:
			OnClick_ArrowLeft();
			break;
		case LR_Arrow.RIGHT_ARROW:
			OnClick_ArrowRight();
			break;
		case LR_Arrow.TOP_ARROW:
			OnClick_ArrowTop();
			break;
		case LR_Arrow.BOTTOM_ARROW:
			OnClick_ArrowBottom();
			break;
		}
	}

	/// <summary>
	/// 矢印が押されたときの、右の矢印です。
	/// </summary>
	void OnClick_ArrowRight()
	{
		// 矢印が可動していなければ、矢印を処理しない
		if(!IsScrollable())
		{
			return;
		}

		// 現在の状態を取得
		int	state		=	(int)homeStateManagerment.GetCurrentState();
		// Utensil states are treated as consecutive enum values starting at COOKING_MANAITA. With
		// 4 utensils, the last state is COOKING_MANAITA + 3.
		int	lastState	=	(GDUtillity.GetCookWareNum() - 1) + (int)eHOME_STATE.COOKING_MANAITA;					//	Homeにある状態の最後の状態(調理器具の数-1+COOKING_MANAITA)

		// 最後の状態になっていると処理しない
		if(lastState <= state)
		{
			return;
		}

		// 解放されているレシピがない調理器具は飛ばして移動します。
		int	activeState	=	(state - (int)eHOME_STATE.COOKING_MANAITA);										// アクティブになっている調理器具の添え字
		// Example: at index 0, where utensils 1 and 2 have no recipes and utensil 3 has some, the
		// loop counts 1 and 2 and then breaks at 3, so the move is 3 steps. If no later utensil
		// has recipes, the count can run past the end, which the clamp below handles.
		int	moveCookwareNum	=	1;												// 移動する調理器具の数
		for(int idx	=	activeState+1; idx < globalObject.userItems.cookWareDatas.Count; ++idx)
		{
			if( globalObject.userItems.cookWareDatas[idx].unlock_recipe_ids.Count > 0 )
			{
				break;
			}
			moveCookwareNum++;
		}

		// Setting the arrow flag and the input stealer before the animation starts makes
		// IsScrollable reject further presses. Only the end callback releases the input stealer.
		homeStateCooking.SetCookingArrow( true );
		globalObject.blinderPanel.inputStealer.SetActive( true );

		// 動きを行います。　時間差があるので、処理を行うタイミングをここで設定致します。
		mCookingMoveBlinder.MoveRight(new EventDelegate(delegate()
		{
			// The closure captures the state and count taken at the click, and the next state is
			// reserved only when the animation reaches its change point.
			var	nextState	=	(eHOME_STATE)(state + moveCookwareNum);
			// The target is clamped to COOKING_MICROWAVE when the skip count runs past the last
			// utensil.
			if( eHOME_STATE.COOKING_MICROWAVE <= nextState)
			{
				nextState	=	eHOME_STATE.COOKING_MICROWAVE;
			}
			homeStateManagerment.ReserveNextState(nextState);
		}),
		new EventDelegate(delegate () {
			globalObject.blinderPanel.inputStealer.SetActive( false );
		}) );
	}

	/// <summary>
	/// 矢印が押されたときの、左の矢印です。
	/// </summary>
	void OnClick_ArrowLeft()
	{
		// 矢印が可動していなければ、矢印を処理しない
		if(!IsScrollable())
		{
			return;
		}

		var state	=	(int)homeStateManagerment.GetCurrentState();
		// Manaitaが最後の状態になると処理しない
		if(state <= (int)eHOME_STATE.COOKING_MANAITA)
		{
			return;
		}

		// 解放されているレシピがない調理器具は飛ばして移動します。
		int	activeState	=	(state - (int)eHOME_STATE.COOKING_MANAITA);						// アクティブになっている調理器具の添え字
		int	moveCookwareNum	=	1;												// 移動する調理器具の数
		// This mirrors the right-hand search, walking down toward index 0 and counting utensils
		// that have no unlocked recipes.
		for(int idx	=	activeState-1; 0 <= idx; --idx)
		{
			if( globalObject.userItems.cookWareDatas[idx].unlock_recipe_ids.Count > 0 )
			{
				break;
			}
			moveCookwareNum++;
		}
		
		homeStateCooking.SetCookingArrow( true );
		globalObject.blinderPanel.inputStealer.SetActive( true );
		
		// 動きを行います。　時間差があるので、処理を行うタイミングをここで設定致します。
		mCookingMoveBlinder.MoveLeft(new EventDelegate(delegate()
		                                               {
			var	nextState	=	(eHOME_STATE)(state - moveCookwareNum);
			// The target is clamped to COOKING_MANAITA when every earlier utensil lacks recipes.
			if( nextState <= eHOME_STATE.COOKING_MANAITA )
			{
				nextState	=	eHOME_STATE.COOKING_MANAITA;
			}
			homeStateManagerment.ReserveNextState(nextState);
		}),
		new EventDelegate(delegate () {
			globalObject.blinderPanel.inputStealer.SetActive( false );
		}) );
	}

	/// <summary>
	/// 矢印が可動できるかどうかの判定メソッドです。
	/// </summary>
	/// <returns><c>true</c> if this instance is scrollable; otherwise, <c>false</c>.</returns>
	bool IsScrollable()
	{
		// ポップアップが展開されていたら処理しない
		if(SceneManager.Search().sceneRoot.IsOpenPopup())
		{
			return	false;
		}

		// インプットストーラーが入力を取っていたら、処理しない
		if(globalObject.blinderPanel.inputStealer.activeSelf)
		{
			return	false;
		}

		// ステートを取得して、調理場に遷移している時以外は処理しない
		eHOME_STATE	state	=	homeStateManagerment.GetCurrentState();
		// Both bounds are inclusive, so only the states from COOKING_MANAITA to COOKING_MICROWAVE
		// pass.
		bool		res		=	(eHOME_STATE.COOKING_MANAITA <= state) && !(eHOME_STATE.COOKING_MICROWAVE < state);
		if(!res)
		{
			return	false;
		}

		// 横方向の移動中であれば、処理しない。
		if(!mCookingMoveBlinder.IsIdle())
		{
			return	false;
		}

		// 調理のステートを取得して、以下のステートの時のみ処理する
		HomeStateCooking.eCOOKING_STATE	subState	=	homeStateCooking.GetCurrentState();
		// Transitional sub-states, such as the curtain and roulette states, are excluded, so
		// arrows do nothing while those run.
		bool	isSubStateIdle	=	(subState == HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA)			||	// 調理中
									(subState == HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA)		||	// 調理終了
									(subState == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA)			||	// 調理器具選択画面
									(subState == HomeStateCooking.eCOOKING_STATE.INSTANTIATE_GUDETAMA)		||	// たまご生成
									(subState == HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA);		// テーブル選択画面

		return	isSubStateIdle;
	}

	/// <summary>
	/// The method called when Top arrow selected
	/// </summary>
	private void OnClick_ArrowTop()
	{
		// The page check comes first, so IsScrollable is consulted only when the neighbouring page
		// has recipes.
		if ( !IsPageNext() || !IsScrollable() )
			return;

		StartCoroutine( CoChangeTop() );
	}

	IEnumerator CoChangeTop()
	{
		// Lock touch
		globalObject.blinderPanel.inputStealer.SetActive( true );

		// The page is changed and the keep flag raised before Init re-runs. Input is unlocked only
		// once IsFinishEffectAnimation reports true.
		homeStateCooking.SetPageActiveRecipe( homeStateCooking.GetPageActiveRecipe() + 1 );
		homeStateCooking.IsReqKeepRecipePage = true;
		homeStateCooking.Init();

		// Wait for animation
		while ( !homeStateCooking.IsFinishEffectAnimation )
			yield return null;

		// Unlock touch
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}

	/// <summary>
	/// The method called when Bottom arrow selected. 
	/// </summary>
	private void OnClick_ArrowBottom()
	{
		if ( !IsPagePrev() || !IsScrollable() )
			return;

		StartCoroutine( CoChangeBottom() );
	}

	IEnumerator CoChangeBottom()
	{
		// Lock touch
		globalObject.blinderPanel.inputStealer.SetActive( true );

		// This is the same sequence as CoChangeTop, but it moves one page back.
		homeStateCooking.SetPageActiveRecipe( homeStateCooking.GetPageActiveRecipe() - 1 );
		homeStateCooking.IsReqKeepRecipePage = true;
		homeStateCooking.Init();

		// Wait for animation
		while ( !homeStateCooking.IsFinishEffectAnimation )
			yield return null;

		// Unlock touch
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}

	/// <summary>
	/// Define if previous page shold be available
	/// </summary>
	/// <returns>If page available</returns>
	private bool IsPagePrev()
	{
		// A previous page counts as available only when GetCountActiveRecipePage returns more than
		// 0 for it, and only while the recipe selection parent is active.
		var isPrev = (0 < homeStateCooking.GetCountActiveRecipePage( homeStateCooking.GetPageActiveRecipe() - 1 ));

		return homeStateCooking.selectRecipeParent.activeSelf && isPrev;
	}

	/// <summary>
	/// Define if next page shold be available
	/// </summary>
	/// <returns>If page available</returns>
	private bool IsPageNext()
	{
		var isNext = (0 < homeStateCooking.GetCountActiveRecipePage( homeStateCooking.GetPageActiveRecipe() + 1 ));

		return homeStateCooking.selectRecipeParent.activeSelf && isNext;
	}
	/// <summary>
	/// 可視性の委譲処理を更新処理の更新で行います。
	/// ホーム画面内でのみ表示を行います。
	/// </summary>
	void Update()
	{
		switch(arrow)
		{
		case LR_Arrow.LEFT_ARROW:
			UpdateLeft();
			break;
		case LR_Arrow.RIGHT_ARROW:
			UpdateRight();
			break;
		case LR_Arrow.TOP_ARROW:
			UpdateTop();
			break;
		case LR_Arrow.BOTTOM_ARROW:
			UpdateBottom();
			break;
		}
	}

	/// <summary>
	/// The sprite is hidden at the last utensil index. For example, with 4 utensils it is hidden at
	/// index 3 and shown at indexes 0 to 2.
	/// </summary>
	void UpdateRight()
	{
		// 現在の状態を取得
		var	state	=	((int)homeStateManagerment.GetCurrentState() - (int)eHOME_STATE.COOKING_MANAITA);

		// 状態数と調理器具の最大数を引いて求める。
		arrowSprite.enabled	=	!(state >= (GDUtillity.GetCookWareNum() - 1));
	}

	/// <summary>
	/// The left arrow is hidden at COOKING_MANAITA and at any earlier home state.
	/// </summary>
	void UpdateLeft()
	{
		// 状態から調理状態をひいて求める。
		eHOME_STATE	state	=	homeStateManagerment.GetCurrentState();
		
		// 調理器具の添え字に直して、表示するか,しないかを設定します。
		arrowSprite.enabled	=	!(state <= eHOME_STATE.COOKING_MANAITA);
	}

	/// <summary>
	/// The top arrow is visible exactly when a page press would pass the page check.
	/// </summary>
	void UpdateTop()
	{
		// Additional checks already included in IsPageNext
		arrowSprite.enabled = IsPageNext ();
	}

	void UpdateBottom()
	{
		// Additional checks already included in IsPagePrev
		arrowSprite.enabled = IsPagePrev ();
	}
}
