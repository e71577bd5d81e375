/*
 * Shows the offer to watch a video ad for a roulette retry and runs it as a small state machine.
 * Init fills the texts, sets the active cookware's ad-retry flag and registers ClosePopup with the
 * back-button dispatcher, leaving the play button disabled in INIT. Run checks on each call until
 * an ad counts as playable, then enables the button and moves to IDLE. OnclickPlayMovie starts the
 * ad and mutes sound. The ad callbacks either complete the retry through RouletteInit or return to
 * IDLE after a skip. Closing without watching sends the roulette to RESULT_WAIT and may log the
 * refusal.
 */
using UnityEngine;

public class PopupRouletteAdMovie : PopupController
{
	/// <summary>
	/// Gates the handlers: only IDLE lets the ad start, and only INIT or IDLE lets ClosePopup run.
	/// </summary>
	private eState m_eState;
	private UIButton mPlayBtn;
	/// <summary>
	/// Set once Run has found an ad playable; after that Run returns early, so the button is not
	/// re-enabled on every call.
	/// </summary>
	private bool isInit = false;
	private HomeStateCooking mHomeStateCooking;
	private Roulette mRoullete;
	private CookWareKitchenData mActiveCookWareData;

	private UserServer.Data mUserData;

	/// <summary>
	/// Looked up by child path on first use and cached in mPlayBtn.
	/// </summary>
	private UIButton playBtn
	{
		get
		{
			if ( mPlayBtn == null )
			{
				mPlayBtn = Common.ComponentFindChild<UIButton>(gameObject, "TransformObject/BtnPlayMovie");
			}
			return mPlayBtn;
		}
	}

	enum eState
	{
		INIT,
		IDLE,
		PLAY,
		CLOSE,
	}

	public void Init( HomeStateCooking _homeStateCooking )
	{
		mUserData = UserServer.GetUserData();
		mHomeStateCooking = _homeStateCooking;
		// Set when the popup opens; no path in this class clears it, ClosePopup included.
		mHomeStateCooking.activeCookWare.is_ad_retry_flag = true;
		isInit = false;
		m_eState = eState.INIT;
		// Stays disabled until Run finds an ad ready.
		playBtn.isEnabled = false;
		UILabel titleLabel = Common.ComponentFindChild<UILabel>( gameObject, "TransformObject/LabelTitle" );
		UILabel explainLabel = Common.ComponentFindChild<UILabel>( gameObject, "TransformObject/ExplainBG/LabelExPlain" );
		UILabel stopExplainLabel = Common.ComponentFindChild<UILabel>( gameObject, "TransformObject/ExplainBGMovieStop/LabelExPlain" );
		titleLabel.text = StaticDataLoader.GetCommonTextByKey("movie_ad_roulette_title");
		explainLabel.text = StaticDataLoader.GetCommonTextByKey("movie_ad_roulette_explain");
		stopExplainLabel.text = StaticDataLoader.GetCommonTextByKey("movie_ad_roulette_stop_explain");

		//広告ロゴアニメーションをセット
		Common.GoFindChild( gameObject, "TransformObject/ExplainBG" ).SetActive( true );
		// Starts with the normal explanation; OnMovieAdFinished swaps to the stop explanation
		// after a skip.
		Common.GoFindChild( gameObject, "TransformObject/ExplainBGMovieStop" ).SetActive( false );

		GameObject anim = ABLoader.Load<GameObject>( "Common/admovie" , "RouletteAdMovie" );
		Common.GoSetParent( anim , Common.GoFindChild( gameObject , "TransformObject/AnimParent" ));

		// Every close path here clears this flag again: ClosePopup, RouletteInit, the failed Play
		// branch and Close itself.
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
		// The back key and OnClickClose both reach ClosePopup through this entry.
		BackButtonDispatcher.Add( ClosePopup , false );
	}

	public void OnclickPlayMovie()
	{
		if ( m_eState != eState.IDLE )
		{
			return;
		}

		// 1:はい/いいえが選択されるまで
		if((int)AdServer.LogState.ENABLE_YES <= UserServer.GetUserData().mMovieLogState)
		{
			AdServer.MovieLogRequest(globalObject.user.guid, AdServer.MoviePlace.ROULETTE, AdServer.SelectState.SELECT_YES);
		}

		// When no ad is playable, nothing changes: the state stays IDLE and only the tracking
		// event is sent.
		if ( AdMovieSelector.IsAdPlayable( 2 ) )
		{
			// Play can still refuse. That branch closes the popup the way ClosePopup does, with
			// the roulette sent to RESULT_WAIT, but it logs no refusal.
			if ( AdMovieSelector.Play( 2 , globalObject , OnMovieAdFinished, OnAdResumed ) == true )
			{
				m_eState = eState.PLAY;
				// All three volumes are muted while the ad runs; OnMovieAdFinished restores them
				// from the user settings.
				globalObject.soundManager.SetVolumes( 0f , 0f , 0f );
			}
			else
			{
				BackButtonDispatcher.bTempoTemporarilyEffective = false;
				mHomeStateCooking.roulette.SetNweState( Roulette.eState.RESULT_WAIT );
				BackButtonDispatcher.Pop();
				m_eState = eState.CLOSE;
				Close();
				return;
			}
		}
		TapJoyHelper.TrackEvent("RouletteAdMovei","Play","","");
	}

	// 閉じる
	public void OnClickClose()
	{
		// Goes through the dispatcher instead of calling ClosePopup directly, so the entry
		// registered in Init is used and ClosePopup's state guard decides.
		BackButtonDispatcher.PopAndExecute();
	}
	
	private void ClosePopup()
	{
		// Ignored in PLAY or CLOSE, so the back key cannot close the popup while the ad runs or
		// close it twice.
		if ( m_eState != eState.IDLE && m_eState != eState.INIT )
		{
			return;
		}

		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		mHomeStateCooking.roulette.SetNweState( Roulette.eState.RESULT_WAIT );

		// Set before Close, so any later click or callback sees CLOSE.
		m_eState = eState.CLOSE;
	
		Close();

		// The "no" log needs mMovieLogState of ENABLE_YES_NO (2) or more, while the "yes" log in
		// OnclickPlayMovie needs only ENABLE_YES (1) or more.
		if ((int)AdServer.LogState.ENABLE_YES_NO <= UserServer.GetUserData().mMovieLogState)
		{
			AdServer.MovieLogRequest(globalObject.user.guid, AdServer.MoviePlace.ROULETTE, AdServer.SelectState.SELECT_NO);
		}
		TapJoyHelper.TrackEvent("RouletteAdMovei","Close","","");
	}

	// 動画再生
	public void OnMovieAdFinished( bool isFinished )
	{
		// true means the ad was watched to the end. false means it was skipped, and the popup
		// stays open in IDLE so the ad can be played again.
		if ( isFinished == true )
		{
			// 再生終了時
			RouletteInit();
		}
		else
		{
			// スキップ時
			m_eState = eState.IDLE;
			// まだ再生可能です表示
			Common.GoFindChild( gameObject, "TransformObject/ExplainBG" ).SetActive( false );
			Common.GoFindChild( gameObject, "TransformObject/ExplainBGMovieStop" ).SetActive( true );
		}
		// Runs in both cases, undoing the mute from OnclickPlayMovie.
		globalObject.soundManager.SetVolumes( globalObject.user.bgmVolume , globalObject.user.seVolume , globalObject.user.voiceVolume );
	}

	public void OnAdResumed( bool isPause )
	{
		// Only an unpause returns to IDLE; a pause report leaves the state unchanged.
		if ( isPause == false )
		{
			m_eState = eState.IDLE;
		}
	}

	// 再生終了時
	void RouletteInit()
	{
		// Grants the retry: records the watch time, moves the cookware and the home state to
		// CURTAIN_IN, and runs PushEventBackButton once. It then swaps this popup's dispatcher
		// entry for PushEventBackButton before closing.
		m_eState = eState.CLOSE;
		globalObject.user.RouletteAdMovieTime = UserServer.GetNowDataTime();
		mHomeStateCooking.SetCurrentState( HomeStateCooking.eCOOKING_STATE.COOKED_CHECK_EFFECT );
		mHomeStateCooking.roulette.SetNweState(Roulette.eState.IDLE);
		// The cookware record is moved to CURTAIN_IN, its completed egg is cleared to -1, and the
		// record is saved before the home state follows.
		mHomeStateCooking.activeCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.CURTAIN_IN;
		mHomeStateCooking.activeCookWare.completeEggId = -1;
		mHomeStateCooking.activeCookWare.Save( false );
		mHomeStateCooking.SetCurrentState( HomeStateCooking.eCOOKING_STATE.CURTAIN_IN );
		mHomeStateCooking.PushEventBackButton();
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		BackButtonDispatcher.Pop();
		BackButtonDispatcher.Add( mHomeStateCooking.PushEventBackButton , false );
		Close();
	}

	protected override void Run()
	{
		base.Run();

		if ( isInit == true )
		{
			return;
		}

		// Defaults to true, so the button is enabled without a check if no ad network is enabled.
		// Otherwise only the first enabled network, in the order Vungle, Maio, AdColony, is asked.
		bool IsPlayble = true;
		if (UserServer.GetUserData().mIsEnableVungle)
		{
			if ( VungleHelper.IsAdPlayable( 2 ) == false ) IsPlayble = false;
			else IsPlayble = true;
		}
		else if (UserServer.GetUserData().mIsEnableMaio)
		{
			if ( MaioHelper.IsAdPlayable( 2 ) == false ) IsPlayble = false;
			else IsPlayble = true;
		}
		else if (UserServer.GetUserData().mIsEnableAdColony)
		{
			if ( AdColonyHelper.IsAdPlayable( 2 ) == false ) IsPlayble = false;
			else IsPlayble = true;
		}
		// Not ready yet; the check repeats on the next call to Run.
		if ( IsPlayble == false )
		{
			return;
		}
		isInit = true;
		playBtn.isEnabled = true;
		m_eState = eState.IDLE;
	}

	public override void Close()
	{
		base.Close();
		// Clears the flag for callers that use Close directly as well.
		BackButtonDispatcher.bTempoTemporarilyEffective = false;


	}
}
