/*
 * Popup that offers a reward ad movie for the gacha. Init sets the texts, a background animation
 * and a back-button handler, while the play button stays disabled until Run finds the enabled ad
 * network ready. Playing mutes all sound; the finish callback restores the volumes and closes the
 * popup automatically after a full view. Close runs the completed or the incompleted delegate from
 * Init, depending on whether the movie was watched to the end, and the choice is logged to the ad
 * server when logging is on.
 */
using UnityEngine;

/// <summary>
/// GachaAdMovie表示用コントローラ
/// </summary>
public class PopupGachaAdMovie : PopupController {

	//状態
	private enum eState
	{
		INIT =0,
		IDLE,
		PLAY,
		CLOSE,
	}

	/// <summary>
	/// INIT until an ad is ready, IDLE while waiting for input, PLAY during the movie, CLOSE once
	/// closing; play taps act only in IDLE, and closing works only from INIT or IDLE.
	/// </summary>
	eState m_eState;
#region param
	UIButton mPlayBtn;
	UIButton playBtn{
		get{
			if (mPlayBtn == null) {
				mPlayBtn = Common.ComponentFindChild<UIButton> (gameObject, "TransformObject/BtnPlayMovie");
			}
			return mPlayBtn;
		}
	}
	//初期化完了ステータス
	bool isInit = false;

	//ムービー視聴完了フラグ
	bool bIsMovieCompleted = false;

	EventDelegate mCompletedEvent;
	EventDelegate mInCompletedEvent;

#endregion //param

#region method

	public void Init(EventDelegate completedEvent , EventDelegate inCompletedEvent) {
		mCompletedEvent = completedEvent;
		mInCompletedEvent = inCompletedEvent;
		isInit = false;
		m_eState = eState.INIT;
		playBtn.isEnabled = false;
		//テキストを取得し書き換える
		UILabel titleText = Common.ComponentFindChild<UILabel>(gameObject,"TransformObject/LabelTitle");
		UILabel explainText = Common.ComponentFindChild<UILabel>(gameObject,"TransformObject/ExplainBG/LabelExPlain");
		UILabel stopExplainText = Common.ComponentFindChild<UILabel>(gameObject,"TransformObject/ExplainBGMovieStop/LabelExPlain");

		titleText.text = StaticDataLoader.GetCommonTextByKey("movie_ad_gacha_title");
		explainText.text = StaticDataLoader.GetCommonTextByKey("movie_ad_gacha_explain");
		stopExplainText.text = StaticDataLoader.GetCommonTextByKey("movie_ad_gacha_stop_explain");

		Common.GoFindChild (gameObject, "TransformObject/ExplainBGMovieStop").SetActive (false);

		//背景Anim付加
		GameObject obj = ABLoader.Load<GameObject> ("Common/admovie","GachaAdMovie");
		Common.GoSetParent (obj,Common.GoFindChild(gameObject,"TransformObject/AnimParent"));
		BackButtonDispatcher.bTempoTemporarilyEffective = true;	//システムボタン禁止
		// The close button and automatic closing both go through this dispatcher entry, so each of
		// them reaches ClosePopup.
		BackButtonDispatcher.Add(ClosePopup);					//バックボタンでClosePopup呼ぶ 
	}

	// 再生ボタン
	public void OnClickPlayMovie(){
		if (m_eState != eState.IDLE) {
			return; 
		}
		//ムービー視聴Log有効であれば押下時LogサーバにSecondState送信する
		if(UserServer.GetUserData().mMovieLogState >= (int)AdServer.LogState.ENABLE_YES) {
			AdServer.MovieLogRequest (globalObject.user.guid,AdServer.MoviePlace.GACHA,AdServer.SelectState.SELECT_YES);
		}

		// If no ad can play, the state stays IDLE and the tap is just counted; if starting fails,
		// the back handler is popped without running it and Close is called directly.
		if (AdMovieSelector.IsAdPlayable (1)) {
			if (AdMovieSelector.Play (1, globalObject, OnMovieAdFinished, OnAdResumed)) {
				m_eState = eState.PLAY;
				globalObject.soundManager.SetVolumes (0, 0, 0);
			} else {
				// 再生に失敗したらすぐに閉じる
				m_eState = eState.CLOSE;
				BackButtonDispatcher.bTempoTemporarilyEffective = false;	//システムボタン解除
				BackButtonDispatcher.Pop();
				Close ();
				return;
			}
		}
		TapJoyHelper.TrackEvent("GachaAdMovei" , "Play" , "" , "");
	}

	// 閉じるボタン
	public void OnClickClose(){
		BackButtonDispatcher.PopAndExecute ();
	}

	private void ClosePopup()
	{
		// Ignored during PLAY or CLOSE, so back presses during a movie do nothing and closing
		// happens once.
		if (m_eState != eState.IDLE && m_eState != eState.INIT) {
			return; 
		}
		BackButtonDispatcher.bTempoTemporarilyEffective = false;	//システムボタン解除
		m_eState = eState.CLOSE;

		Close();
		//ムービー視聴Log有効であれば押下時LogサーバにSecondState送信する
		if(UserServer.GetUserData().mMovieLogState >= (int)AdServer.LogState.ENABLE_YES_NO && bIsMovieCompleted == false) {
			AdServer.MovieLogRequest (globalObject.user.guid,AdServer.MoviePlace.GACHA,AdServer.SelectState.SELECT_NO);
		}
		TapJoyHelper.TrackEvent("GachaAdMovei" , "Close" , "" , "");
	}

	private void MovieCompleted()
	{
		mCompletedEvent.Execute ();
	}


	private void MovieInCompleted()
	{
		mInCompletedEvent.Execute();
	}
//	ビデオ視聴終了
	protected void OnMovieAdFinished(bool isFinish)
	{
		// A completed movie closes the popup through the dispatcher, which runs ClosePopup in IDLE
		// and so calls Close with the completed delegate; an interrupted one shows the stopped
		// explanation and leaves the popup open for another try.
		m_eState = eState.IDLE;
		if (isFinish) {
			bIsMovieCompleted = true;
		} else {
			Common.GoFindChild (gameObject, "TransformObject/ExplainBG").SetActive (false);
			Common.GoFindChild (gameObject, "TransformObject/ExplainBGMovieStop").SetActive (true);
			bIsMovieCompleted = false;
		}
		globalObject.soundManager.SetVolumes (globalObject.user.bgmVolume, globalObject.user.seVolume, globalObject.user.voiceVolume);
		if (bIsMovieCompleted) {
			//全て完了したら自動で表示を消す
			BackButtonDispatcher.PopAndExecute ();
		}
	}
	// ビデオ 広告再生完了(Activeに戻ってきた時に使用)
	public void OnAdResumed(bool isPause)
	{
		// Coming back from the ad without a pause lets the popup take input again.
		if (isPause == false) {
			m_eState = eState.IDLE;
		}
	}

	protected override void Run()
	{
		base.Run ();
		// Checks readiness once, for the first enabled network in priority order; if no network
		// flag is set, the popup becomes ready right away.
		if (isInit == true) {
			return;
		}
		if (UserServer.GetUserData ().mIsEnableVungle) {
			//初期化できていなければリターン
			if (!VungleHelper.IsAdPlayable (1)) {
				return;
			}
		} else if (UserServer.GetUserData ().mIsEnableMaio) {
			//初期化できていなければリターン
			if (!MaioHelper.IsAdPlayable (1)) {
				return;
			}
        } else if (UserServer.GetUserData().mIsEnableAdColony) {
            //初期化できていなければリターン
            if (!AdColonyHelper.IsAdPlayable(1)) {
                return;
            }
        }
		isInit = true;
		m_eState = eState.IDLE;
		playBtn.isEnabled = true;
	}

	public override void Close(){
		// Exactly one of the two Init delegates runs per Close, so both must be set before Close
		// is reached.
		if (bIsMovieCompleted) {
			MovieCompleted ();
		} else {
			MovieInCompleted ();
		}
		base.Close();
		BackButtonDispatcher.bTempoTemporarilyEffective = false;	//終了防止の期間的遷移を解除
	}
#endregion //method
}
