/*
 * Marks one cooking utensil on the home screen, applies the sprite for its grade, and shows a
 * countdown, a balloon or a finish icon according to that utensil's cooking state in the user item
 * data. Init must run first, because it sets mCookWareId from the GameObject's name, and
 * activeCookWare uses that id to index globalObject.userItems.cookWareDatas. StateUpdate hides the
 * whole object while the utensil has no unlocked recipes. After Init, NewCookingStart and Update
 * share the mIsCooking flag: Update counts down while it is set and clears it when the server time
 * reaches the finish time, which swaps the countdown for the finish icon.
 */
using UnityEngine;

/// <summary>
/// 調理器具に貼り付けるオブジェクトです。
/// 調理中かなどを確認して、自動的にオブジェクトをアクティブです。
/// </summary>
public class CookItemCheck : GMonoBehaviour
{
	//--------------------------------------------------------------------------
	// 変数
	//--------------------------------------------------------------------------

	/// <summary>
	/// 残り時間を表示するテキストオブジェクトです。
	/// </summary>
	UILabel mTimeLabel;

	/// <summary>
	/// 吹き出しオブジェクトです。
	/// </summary>
	GameObject mBallon;

	/// <summary>
	/// 調理完了アイコンです。
	/// </summary>
	GameObject mFinishIcon;

	/// <summary>
	/// 自身にアタッチされている調理器具のIDです。
	/// </summary>
	[SerializeField]
	int mCookWareId;

	/// <summary>
	/// 調理中かどうかのフラグです。
	/// </summary>
	[SerializeField]
	bool	mIsCooking;



	//--------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------

	/// <summary>
	/// 自身が管理している調理器具を取得します。
	/// </summary>
	public CookWareKitchenData activeCookWare
	{
		get
		{
			var cookWareData = globalObject.userItems.cookWareDatas;
			// Ids start at 1, so id 1 reads element 0. Before Init has set mCookWareId it is 0
			// unless serialized, which would give index -1 and throw.
			return cookWareData[mCookWareId-1];		// 調理器具はID1から始まります。
		}
	}

	/// <summary>
	/// 残り時間を表示するテキストを取得します。
	/// </summary>
	/// <value>残り時間を表示するテキストです。</value>
	public UILabel timeLabel
	{
		get
		{
			if(mTimeLabel == null)
			{
				// The child lookup runs only on first access and is then cached. A missing
				// "CookingTime" child makes FindChild return null, so GetComponent throws.
				mTimeLabel	=	transform.FindChild("CookingTime").GetComponent<UILabel>();
			}
			return	mTimeLabel;
		}
	}

	/// <summary>
	/// 吹き出しのゲームオブジェクトを取得します。
	/// </summary>
	public GameObject getBallonObj
	{
		get
		{
			if(mBallon == null)
			{
				mBallon	=	transform.FindChild("Button/Balloon").gameObject;
			}
			return	mBallon;
		}
	}

	/// <summary>
	/// 調理完了アイコンを取得します。
	/// </summary>
	/// <value>The finish icon.</value>
	public GameObject finishIcon
	{
		get
		{
			if(mFinishIcon == null)
			{
				mFinishIcon	=	transform.FindChild("CreateFinishIcon").gameObject;
			}
			return	mFinishIcon;
		}
	}



	//--------------------------------------------------------------------------
	// 関数
	//--------------------------------------------------------------------------

	#region	初期化

	/// <summary>
	/// 初期化の処理をします。
	/// </summary>
	public void Init()
	{
		mIsCooking = false;

		// 進化画像を調理器具に適用
		// 各調理器具ID分岐
		switch ( this.name )
		{
		case "Manaita":
			mCookWareId = (int)Constants.CookWareType.ChopBoard;
			int chopBoardGrade = CookWareGradeUp.GetLevCookWare( Constants.CookWareType.ChopBoard );

			// まな板進化
			UISprite chopBoardSprite = Common.ComponentFindChild<UISprite>( this.gameObject , "Button" );
			// The grade is padded to two digits, so grade 3 gives the sprite name
			// "CookWare_Manaita_G03". If the "Button" child has no UISprite, the sprite is left
			// unchanged.
			if ( chopBoardSprite != null ) chopBoardSprite.spriteName = "CookWare_Manaita_G" + chopBoardGrade.ToString( "D2" ) ;
			break;

		case "Frypan":
			mCookWareId = (int)Constants.CookWareType.Frypan;
			int frypanGrade = CookWareGradeUp.GetLevCookWare( Constants.CookWareType.Frypan );

			// フライパン進化
			UISprite frypanSprite = Common.ComponentFindChild<UISprite>( this.gameObject , "Button" );
			if ( frypanSprite != null ) frypanSprite.spriteName = "CookWare_Frypan_G" + frypanGrade.ToString( "D2" );

			break;

		case "Nabe":
			mCookWareId = (int)Constants.CookWareType.Pot;
			int potGrade = CookWareGradeUp.GetLevCookWare( Constants.CookWareType.Pot );

			UISprite potSprite = Common.ComponentFindChild<UISprite>( this.gameObject , "Button" );
			if ( potSprite != null ) potSprite.spriteName = "CookWare_Nabe_G" + potGrade.ToString( "D2" );

			break;


		case "Microwave":
			mCookWareId = (int)Constants.CookWareType.Microwave;
			int microwaveGrade = CookWareGradeUp.GetLevCookWare( Constants.CookWareType.Microwave );

			UISprite microwaveSprite = Common.ComponentFindChild<UISprite>( this.gameObject , "Button" );
			if ( microwaveSprite != null ) microwaveSprite.spriteName = "CookWare_Microwave_G" + microwaveGrade.ToString( "D2" );

			break;

		default:
			Debug.LogError( "未知の調理器具にアタッチされてる" );
			// An unknown name disables the object and returns before the finish icon, StateUpdate
			// and the state switch run, so mIsCooking stays false.
			gameObject.SetActive( false );
			return;
		}

		finishIcon.SetActive( false );

		// StateUpdate may deactivate this object, but Init still goes on to set up the label and
		// balloon. Unity does not call Update on an inactive object, so no countdown runs until it
		// is active again.
		StateUpdate();
		// 調理中かどうか
		switch(activeCookWare.cooking_state)
		{
		// The start effect and the cooking state both show the countdown, which Update then
		// refreshes every frame.
		case HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF:
		case HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA:	// 調理中
			mIsCooking	=	true;
			timeLabel.gameObject.SetActive(true);
			break;

		case HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA:		// 調理終了
		case HomeStateCooking.eCOOKING_STATE.CURTAIN_IN:				// カーテン下がる中
		case HomeStateCooking.eCOOKING_STATE.ROULETTE_INIT:				// ルーレットやる中
		case HomeStateCooking.eCOOKING_STATE.ROULETTE:					// ルーレットやる中
		case HomeStateCooking.eCOOKING_STATE.ROULETTE_START:				// ルーレットやる中
		case HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER:			// 発見成功ポップアップ
		case HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA:		// テーブル選択

			// These post-cooking states show the balloon without the countdown but still set
			// mIsCooking, so on the next Update the finished time is detected, the balloon is
			// hidden and the finish icon is shown.
			timeLabel.gameObject.SetActive(false);

		
			getBallonObj.gameObject.SetActive(true);
			mIsCooking	=	true;
			break;

		// Any other state hides both the countdown and the balloon, and leaves mIsCooking false so
		// Update stays idle.
		default:
			timeLabel.gameObject.SetActive(false);
			getBallonObj.gameObject.SetActive( false );
			break;
		}
	}

	/// <summary>
	/// 状態に対する無効化処理を行います。
	/// </summary>
	public void StateUpdate()
	{
		// 解放されているレシピがない場合は、オブジェクトを非アクティブにする
		if( activeCookWare.unlock_recipe_ids.Count <= 0 ) {
			// Visibility depends only on the count of unlocked recipe ids: an empty list hides the
			// utensil, and one or more ids show it.
			gameObject.SetActive( false );
		} else {
			gameObject.SetActive( true );
		}
	}

	#endregion



	#region	調理中

	/// <summary>
	/// 新しい料理を開始時に呼びます。
	/// </summary>
	public void NewCookingStart()
	{
		// 調理中にします
		mIsCooking	=	true;

		// A new cooking run shows the countdown and hides the balloon. The finish icon is not
		// touched here.
		timeLabel.gameObject.SetActive(true);

		getBallonObj.gameObject.SetActive(false);
	}

	#endregion



	//------------------------------------------------------------------------------
	// 更新処理
	//------------------------------------------------------------------------------

	/// <summary>
	/// 調理中であれば、残り時間を更新します。
	/// 残り時間が０分になっていたら、調理終了にします。
	/// </summary>
	void Update()
	{
		// 調理中でなければ、処理をしない
		if(!mIsCooking)
		{
			// Utensils that are not cooking skip the time comparison every frame.
			return;
		}

		// 終了時間とサーバーの現在時刻を取得して、残りの料理時間を求める
		// 終了時間が過ぎていなければ、残り時間に更新する
		if(!GDUtillity.IsFinshCooking( UserServer.GetNowDataTime(), activeCookWare.finishProcessingTime))
		{
			// The remaining time is formatted by GDUtillity from the server's current time, which
			// is fetched again for this call rather than reused from the check above.
			var time	=	GDUtillity.GetDistanceTime( UserServer.GetNowDataTime(), activeCookWare.finishProcessingTime);
			timeLabel.text	=	time;
		}
		// 終了していれば、終了として扱う
		// 終了にしたら、残り時間を非表示にして、それ以降は処理をしないようにする。
		else
		{
			// Once the finish time has passed, clearing mIsCooking stops further Update work until
			// NewCookingStart or Init sets it again.
			timeLabel.gameObject.SetActive(false);

			getBallonObj.gameObject.SetActive(false);

			// 調理完了アイコンをアクティブにする
			finishIcon.SetActive(true);

			mIsCooking	=	false;
		}
	}
}
