using UnityEngine;

/// <summary>
/// ホームでのアニメーション情報を管理するクラスです。
/// </summary>
public class HomeAnimationManager {
	
	//----------------------
	// 変数
	//----------------------

	/// <summary>
	/// アニメーションさせるオブジェクトです。
	/// </summary>
	private	GameObject	animationObject;

	/// <summary>
	/// アニメーションの開始座標です。
	/// </summary>
	private	Vector2		popupStartPosition;

	/// <summary>
	///  アニメーションの終了座標です。
	/// </summary>
	private	Vector2		popupTargetPosition;

	/// <summary>
	/// アニメーションの開始スケールです。
	/// </summary>
	private	Vector2		popupStartScale;

	/// <summary>
	/// アニメーションの終了スケールです。
	/// </summary>
	private	Vector2		popupTargetScale;

	/// <summary>
	/// 現在のアニメーションの進捗を管理する変数です。
	/// </summary>
	private	float		currentTime;

	/// <summary>
	/// アニメーションを開始するまでの遅延タイマーです。
	/// </summary>
	private	float		startDelay;

	/// <summary>
	/// アニメーションの時間です。
	/// </summary>
	private	float		animationTime;

	/// <summary>
	/// アニメーション動作をしているフラグです。
	/// </summary>
	private	bool		isAnimationPlay;

	/// <summary>
	/// 前フレームでのアニメーションを判定するフラグです。
	/// </summary>
	private	bool		isAnimationPlayPrev;

	
	/// <summary>
	/// アニメーションの初期化処理をします。
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="startPosition">Start position.</param>
	/// <param name="targetPosition">Target position.</param>
	/// <param name="startScale">Start scale.</param>
	/// <param name="targetScale">Target scale.</param>
	/// <param name="second">Second.</param>
	/// <param name="delay">Delay.</param>
	public void SetTarget ( GameObject  gameObject
			, Vector2   startPosition , Vector2 targetPosition
			, Vector2   startScale    , Vector2 targetScale
			, float     second        , float   delay )
	{
		// 各情報の初期化
		this.animationObject		=	gameObject;
		// animationTime of zero makes the progress divide by zero; with float maths that gives
		// infinity or NaN, not an exception.
		this.animationTime			=	second;
		this.startDelay				=	delay;
		this.popupStartPosition 	=	startPosition;
		this.popupTargetPosition	=	targetPosition;
		this.popupStartScale    	=	startScale;
		this.popupTargetScale    	=	targetScale;
		this.currentTime			=	0.0f;

		// 初期化
		var	current						=	animationObject.transform;
		// The object is placed at its start values at once, so it is in place even while the delay
		// runs.
		current.localPosition			=	popupStartPosition;
		current.localScale				=	popupStartScale;

		// アニメーションのプレイフラグの初期化
		isAnimationPlay					=	false;
		isAnimationPlayPrev				=	false;
	}

	/// <summary>
	/// アニメーションが終了しているかどうかの判定と
	/// アニメーションの更新を行います。
	/// </summary>
	public bool	IsAnimationFinish ()
	{
		// 前フレームのアニメーションのプレイフラグを保持しておく
		isAnimationPlayPrev			=	isAnimationPlay;

		// 進捗制御の変数
		var	ret						=	false;

		// 遅延時間を過ぎているかを判定して、アニメーションの更新を行います。
		if( this.currentTime >= this.startDelay )
		{
			// 更新が始まるタイミングでアニメーション開始フラグを立てておく
			isAnimationPlay			=	true;

			// アクセス参照確保
			var	current				=	this.animationObject.transform;

			// 進捗を計算する。
			var	sx					=	(this.currentTime - this.startDelay) / this.animationTime;

			// アニメーション終了かどうかを判定
			if(sx >= 1.0f)
			{
				sx 		=	1.0f;
				// Returns true on every call once the end is reached; the object stays at its
				// target values.
				ret 	=	true;
			}

			// Lerpで位置をアニメーションさせる。プロパティをセットします。
			current.localPosition	=	Vector2.Lerp(this.popupStartPosition, this.popupTargetPosition, sx);
			current.localScale		=	Vector2.Lerp(this.popupStartScale   , this.popupTargetScale   , sx);
		}

		// 時間を積算しておく
		this.currentTime += Time.deltaTime;
		return	ret;
	}

	/// <summary>
	/// 前フレームのアニメーションの開始をするトリガーフラグの
	/// 数字の変動を判定して返します
	/// </summary>
	/// <returns><c>true</c> if this instance check play start trigger; otherwise, <c>false</c>.</returns>
	public bool	CheckPlayStartTrigger()
	{
		// True for one call only, the first in which the delay has passed; callers must call
		// IsAnimationFinish first in the same frame.
		return	(isAnimationPlayPrev != isAnimationPlay);
	}
}
