/*
 * Runs a small state machine around one movie ad. Init starts in INIT with the play button off,
 * and Run polls until the ad zone is playable, then moves to IDLE. A play moves to PLAY, a
 * finished ad moves to REWARD_WAIT while the reward request runs, and closing sets CLOSE. Sound is
 * muted for the ad and restored when it ends. On a reward the present count and its cool-time
 * start are saved, the owner gets INIT and the PopupPresent result opens; the close button gives
 * the owner IDLE.
 */
using UnityEngine;

/// <summary>
/// Popup of the room's fake-egg present box: offers a movie ad, and a fully watched ad gives the
/// server's ad reward. The present box is handed back to its owner on close: INIT after a reward
/// (the box is checked again, it hides at the count limit), IDLE otherwise.
/// </summary>
public class PopupNisetamaPresentMovie : PopupController
{
	// SDK placement of the room present (1 gacha, 2 roulette).
	private const int AD_ZONE = 3;

	private enum eState
	{
		INIT,
		IDLE,
		PLAY,
		REWARD_WAIT,
		CLOSE,
	}

	eState m_eState;
	bool isInit = false;
	/// <summary>
	/// This is set once the ad is watched through, and it stops the closing log from recording a
	/// decline.
	/// </summary>
	bool bIsMovieCompleted = false;
	GameObject mPresentAnimator;
	PresentNisetama mOwner;

	UIButton mPlayBtn;
	UIButton playBtn
	{
		get
		{
			if (mPlayBtn == null) {
				mPlayBtn = Common.ComponentFindChild<UIButton>(gameObject, "TransformObject/BtnPlayMovie");
			}
			return mPlayBtn;
		}
	}

	public void Init(GameObject presentAnimator, PresentNisetama owner)
	{
		mPresentAnimator = presentAnimator;
		mOwner = owner;
		isInit = false;
		m_eState = eState.INIT;
		playBtn.isEnabled = false;
		BackButtonDispatcher.bTempoTemporarilyEffective = true;	//システムボタン禁止
		BackButtonDispatcher.Add(ClosePopup);
	}

	// 再生ボタン
	public void OnClickPlayMovie()
	{
		if (m_eState != eState.IDLE) {
			return;
		}
		if (UserServer.GetUserData().mMovieLogState >= (int)AdServer.LogState.ENABLE_YES) {
			AdServer.MovieLogRequest(globalObject.user.guid, AdServer.MoviePlace.ROOM_PRESENT, AdServer.SelectState.SELECT_YES);
		}
		// When Play returns false the state stays IDLE and sound is left as it was; the tracking
		// event is sent either way.
		if (AdMovieSelector.Play(AD_ZONE, globalObject, OnMovieAdFinished, OnAdResumed)) {
			m_eState = eState.PLAY;
			globalObject.soundManager.SetVolumes(0f, 0f, 0f);
		}
		TapJoyHelper.TrackEvent("NisetamaAdMovie", "Play", "", "");
	}

	// 閉じるボタン
	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	private void ClosePopup()
	{
		// Closing is refused while the ad plays or while the reward request is running.
		if (m_eState != eState.IDLE && m_eState != eState.INIT) {
			return;
		}
		if (UserServer.GetUserData().mMovieLogState >= (int)AdServer.LogState.ENABLE_YES_NO && bIsMovieCompleted == false) {
			AdServer.MovieLogRequest(globalObject.user.guid, AdServer.MoviePlace.ROOM_PRESENT, AdServer.SelectState.SELECT_NO);
		}
		TapJoyHelper.TrackEvent("NisetamaAdMovie", "Close", "", "");
		close(PresentNisetama.eState.IDLE);
	}

	private void close(PresentNisetama.eState owner_state)
	{
		BackButtonDispatcher.bTempoTemporarilyEffective = false;	//システムボタン解除
		m_eState = eState.CLOSE;
		mOwner.SetNewState(owner_state);
		Close();
	}

	// ビデオ視聴終了
	public void OnMovieAdFinished(bool isFinish)
	{
		globalObject.soundManager.SetVolumes(globalObject.user.bgmVolume, globalObject.user.seVolume, globalObject.user.voiceVolume);
		// An unfinished ad returns to IDLE, so the user can play again or close.
		if (!isFinish) {
			m_eState = eState.IDLE;
			return;
		}
		bIsMovieCompleted = true;
		m_eState = eState.REWARD_WAIT;
		ConnectionPanel.PlayRequest();
		// The request carries the number this present will have, one past the saved count.
		AdServer.AdRewardRequest(globalObject.user.guid, globalObject.user.NisetamaPresentCount + 1, OnRewardReceived);
	}

	public void OnAdResumed(bool isPause)
	{
		// A resume (isPause false) while still in PLAY returns to IDLE, so play and close work
		// again.
		if (isPause == false && m_eState == eState.PLAY) {
			m_eState = eState.IDLE;
		}
	}

	/// <summary>
	/// Credits the reward (gold and silver eggs are counted on the server and reread from its
	/// record), counts the present and starts the cool time at the first one.
	/// </summary>
	private void OnRewardReceived()
	{
		ConnectionPanel.PlayFinish();
		AdServer.AdRewardData reward = AdServer.GetAdRewardData();
		// On failure the completion flag is reset, so a later close logs a decline again. The
		// popup goes back to IDLE and stays open while an error notice opens.
		if (!AdServer.IsSuccess() || reward == null) {
			bIsMovieCompleted = false;
			m_eState = eState.IDLE;
			BackButtonDispatcher.bTempoTemporarilyEffective = true;
			GameObject popup = Resources.Load<PopupController>(AdServer.IsMaintaince() ? "Panels/PopupGameNoticeMaintaince" : "Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
			// Only the maintenance notice gets the server's message; the connection notice is
			// opened without Init.
			if (AdServer.IsMaintaince()) {
				popup.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(AdServer.GetErrorMessage());
			}
			return;
		}

		Present.eType type = Present.eType.NONE;
		switch ((AdServer.eAdRewardType)reward.mType) {
		case AdServer.eAdRewardType.GP:
			globalObject.user.AddGP(reward.mCountentNum);
			type = Present.eType.GP;
			break;
		case AdServer.eAdRewardType.GOLD_EGG:
			globalObject.user.AddGoldGP();
			type = Present.eType.GOLD_GP;
			break;
		case AdServer.eAdRewardType.SILVER_EGG:
			globalObject.user.SetServerUserData();
			type = Present.eType.SILVER_EGG;
			break;
		case AdServer.eAdRewardType.ITEM:
			globalObject.user.AddItem(reward.mId, reward.mCountentNum, false);
			type = Present.eType.USEFUL_ITEM;
			break;
		}

		// The cool time starts at the first present, because NisetamaPresentTime is set only while
		// the count is still 0.
		if (globalObject.user.NisetamaPresentCount == 0) {
			globalObject.user.NisetamaPresentTime = UserServer.GetNowDataTime();
		}
		globalObject.user.NisetamaPresentCount += 1;
		globalObject.user.Save();

		mPresentAnimator.SetActive(false);
		// This path closes without PopAndExecute, so the ClosePopup entry is popped here by hand.
		BackButtonDispatcher.Pop();
		close(PresentNisetama.eState.INIT);

		GameObject result = Resources.Load<PopupController>("Panels/PopupPresent").OpenByChildAndGetInstance();
		result.GetComponent<PopupPresent>().Init(reward.mId, (int)type, reward.mCountentNum.ToString(), false);
	}

	protected override void Run()
	{
		base.Run();
		if (isInit == true) {
			return;
		}
		// Until the zone is playable, Run returns here on each pass and the button stays off.
		if (!AdMovieSelector.IsAdPlayable(AD_ZONE)) {
			return;
		}
		isInit = true;
		m_eState = eState.IDLE;
		playBtn.isEnabled = true;
	}
}
