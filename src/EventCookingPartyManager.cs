/*
 * Drives the cooking-party event page: it fetches the player's event data, compares the server's
 * point total with the progress kept in local save, and animates the difference on the page. Init
 * starts the load coroutine, which builds the page from the event's asset bundle and sets mState.
 * Update then runs one state handler per frame, and each handler picks the next state. The flow is
 * a fade-in wait, an optional gauge fill with a level-up popup, one announcement per passed gacha
 * reward, a gauge fill to the current total and a claim dialog. Progress and points are written
 * back through globalObject.saveLoad as each step finishes, and the buttons open detail, synopsis
 * and reward-list popups from the same bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// クッキングパーティイベントマネージャ
/// </summary>
public class EventCookingPartyManager : GMonoBehaviour
{
	/// <summary>
	/// States of the per-frame flow run by Update. IDLE and EXEC have no handler there, so in
	/// either one the page stays as it is. IDLE is also the state left in place when loading fails.
	/// </summary>
	public enum eState
	{
		IDLE = 0,		// 処理無し
		FADEIN_WAIT,	// FadeIn待ち
		STATE_CHANGE_GUAGE_ANM,	// 進効果ゲージアニメ(ステージが変わる)
		STATE_CHANGE_WAIT,		// 効果ゲージアニメ終了待ち(ステージが変わる)
		/// <summary>
		/// Entered after the level-up popup closes, and entered again after each reward
		/// announcement closes, so passed gacha rewards are announced one per pass.
		/// </summary>
		REWARD_STATE_CHECK,		// 報酬学習チェック
		REWARD_STATE_WAIT,		// 報酬学習ポップアップ閉じ待ち
		GUAGE_ANM,				// 進効果ゲージアニメ
		REWARD_RECIEVE_CHECK,	// 報酬受け取りチェック
		/// <summary>
		/// Final resting state, reached once no reward is left to claim.
		/// </summary>
		EXEC = 8,				// 表示
	};

	///////////////////////////////////////////////
	// static変数
	///////////////////////////////////////////////

	// ポイントゲージの伸びアニメのフレーム数
	private const int ANM_COUNTER_MAX = 20;

	///////////////////////////////////////////////
	// フィールド変数
	///////////////////////////////////////////////

	bool mIsStandby = false;									// 待機中
	/// <summary>
	/// Set by Init. Its id keys every server request and every local-save read and write.
	/// </summary>
	EventServer.EventInfo mEventInfo = null;					// イベント情報
	/// <summary>
	/// Server data for the event. It stays null if the fetch fails, and load uses that as its error
	/// test.
	/// </summary>
	EventCookingPartyServer.Data mEventData = null;		// イベントの追加データ
	/// <summary>
	/// Root of the page instantiated from the bundle; every page lookup starts here.
	/// </summary>
	GameObject mGoTop = null;								// イベントトップ
	/// <summary>
	/// Bundle name built in load from the event id. All popups and list rows are loaded from it.
	/// </summary>
	string mAbName = string.Empty;							// abName

	/// <summary>
	/// Selects the handler Update runs each frame. Only load and the handlers write it.
	/// </summary>
	EventCookingPartyManager.eState mState = EventCookingPartyManager.eState.IDLE;	// 状態

	/// <summary>
	/// The "last time" values describe where the page stood at the previous visit. They are read
	/// from local save and may be moved forward in load so that at most one stage change is
	/// animated.
	/// </summary>
	long mLastTimePoint = 0L;			// 前回のポイント
	int mLastTimeState = 0;				// 前回のステータス
	EventCookingPartyServer.RewardData mLastTimeRewardData = null;		// 前回の報酬データ
	/// <summary>
	/// Threshold of the stage before mLastTimeState, the zero point of that stage's gauge; 0 for
	/// stage 0.
	/// </summary>
	long mLastTimeBeforePoint = 0L;		// 前回の報酬の前のポイント

	/// <summary>
	/// Start of the final gauge fill: the saved point, or the threshold just crossed when a stage
	/// change is animated first.
	/// </summary>
	long mCurrentPointStart;		// 前回ポイント(報酬確認する前のポイント)
	long mCurrentPoint;				// 現状のポイント
	/// <summary>
	/// Count of thresholds the server total has reached, which is also the index of the next
	/// reward.
	/// </summary>
	int mCurrentState;				// 現在のステータス
	/// <summary>
	/// Next unreached reward, or null once the total has reached every threshold.
	/// </summary>
	EventCookingPartyServer.RewardData mCurrentRewardData = null;		// 現在の報酬データ
	/// <summary>
	/// Threshold of the last reached reward, the zero point of the current gauge; 0 if none is
	/// reached.
	/// </summary>
	long mCurrentBeforePoint;		// 現在のポイント報酬の前のポイント

	/// <summary>
	/// Gacha course of the last reached reward that has one. 0 means none, which keeps the default
	/// tree pattern.
	/// </summary>
	int mCurrentGachaCourse = 0;	// 何が出たか
	/// <summary>
	/// Unscaled seconds since loading finished, used for the fade-in delay.
	/// </summary>
	float mPassedTime = 0f;			// 待ち時間計算用
	/// <summary>
	/// Frame count of the running gauge fill, from 0 up to ANM_COUNTER_MAX.
	/// </summary>
	int mAnmCounter = 0;			// アニメカウンタ

	/// <summary>
	/// The wait states poll these popup fields. A popup counts as closed once its field compares
	/// equal to null, as a destroyed Unity object does, or when its asset could not be loaded.
	/// </summary>
	GameObject mGoSynopsisPopup = null;		// あらすじポップアップ
	GameObject mGoLevelUpPopup = null;		// レベルアップポップアップ
	GameObject mGoRewardPopup = null;		// 報酬ゲットポップアップ

	//============================================
	/// <summary>
	/// 待機中か
	/// </summary>
	public bool IsStandby{ get { return mIsStandby; }}

	/// <summary>
	/// 接続エラー
	/// </summary>
	private void setConnectionError(bool is_button = false, PopupFailedConnectGameNotice.RetryMethod method = null)
	{
		// メンテナンス中
		if (EventCookingPartyServer.IsMaintaince())
		{
			// During maintenance the maintenance notice shows the server's message, and no retry
			// is set up.
			GameObject popup = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
			popup.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(EventCookingPartyServer.GetErrorMessage());
		}
		else	// それ以外
		{
			// 再試行ボタンが入ったポップアップを開きます
			BackButtonDispatcher.bTempoTemporarilyEffective = true;
			GameObject popup = Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenByChildAndGetInstance();
			// With is_button false the popup opens without retry setup. With a method, retry goes
			// through that method; without one, Init(null, true) is called instead.
			if (is_button)
			{		
				if (method != null)
				{
					popup.GetComponent<PopupFailedConnectGameNotice>().SetRetryMethod(method);
				}
				else
				{
					popup.GetComponent<PopupFailedConnectGameNotice>().Init(null, true);
				}
			}
		}
	}

	/// <summary>
	/// イベントのステップ数を設定
	/// </summary>
	private void setEventPageState(int state)
	{
		// Stages are 0-based internally and shown 1-based, so state 0 displays 1.
		GameObject go = Common.GoFindChild(mGoTop, "StepCount/StepValue");
		Common.GoSetLabelText(go, (state+1).ToString());
	}

	/// <summary>
	/// イベントの進効果ゲージの設定
	/// </summary>
	private void setEventPagePoint(long now_point, long need_point, long before_point)
	{
		// Both labels and the bar are relative to the stage's start, not absolute totals. Example:
		// before 600, need 1000 and now 800 give a maximum of 400, a current value of 200 and a
		// bar x scale of 0.5. The "#,0" format groups thousands.
		int max_value = (int)(need_point - before_point);
		Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextGage/Points/NextValue"), max_value.ToString("#,0"));

		// 現在いるポイント
		int curr_value = (int)(now_point - before_point);
		Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextGage/Points/CurrentValue"), curr_value.ToString("#,0"));

		// ゲージ本体の設定
		GameObject go_gage_value = Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextGage/ProgressBar/GageValue");
		if(go_gage_value)
		{
			Vector3 scale = Common.GoGetLocalScale(go_gage_value);
			// The bar fills by scaling its x axis by the fraction of the stage already covered.
			scale.x = (float)curr_value / (float)max_value;
			Common.GoSetLocalScale(go_gage_value, scale);
		}
	}

	/// <summary>
	/// 何をもらえるか設定
	/// </summary>
	private void setEventPageNextReward(EventCookingPartyServer.RewardData reward_data)
	{
		// Title and count are set for every reward type, but the count row is hidden when the
		// amount is 0.
		Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/TitleValue"), StaticDataLoader.GetDispName((Present.eType)reward_data.mContentType, reward_data.mContentId));
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/NumValue"), (reward_data.mContentNum != 0));
		Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/NumValue"), reward_data.mContentNum.ToString());

		// とりあえず隠す
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/GameResource"), false);
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/Item"), false);
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/Chara"), false);
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/Gacha"), false);

		// ガチャコースが0の時はリワード内容を表記
		if(reward_data.mGachaCourse == 0)
		{
			// A nonzero gacha course takes priority over the content type. Only the resource
			// types, items and the character type get an icon; any other type leaves all four icon
			// groups hidden.
			switch((Present.eType)reward_data.mContentType)
			{
			case Present.eType.GP:			// GP
			case Present.eType.GOLD_GP:		// GPゴールド
			case Present.eType.SILVER_EGG:	// シルバーエッグ
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/GameResource"), true);
				// One shared resource group holds three icons, and each is shown only when it
				// matches the content type.
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/GameResource/GP"),
								   reward_data.mContentType == (int)Present.eType.GP);
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/GameResource/GoldEgg"),
								   reward_data.mContentType == (int)Present.eType.GOLD_GP);
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/GameResource/SilverEgg"),
								   reward_data.mContentType == (int)Present.eType.SILVER_EGG);
				break;
			case Present.eType.USEFUL_ITEM:	// アイテム
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/Item"), true);
				UISprite item_sprite = Common.ComponentFindChild<UISprite>(mGoTop, "Infomation/TransformObject/NextReward/Reward/Item/Icon");
				StaticDataLoader.SetItemSprite(item_sprite, reward_data.mContentId);
				break;
			case Present.eType.GUDETAMA:
				// The character icon is shown only when egg data exists for the content id. Its
				// sprite name is built from the record's image id, and the atlas is looked up by
				// that name.
				s_egg.Record egg = StaticDataLoader.GetEggDataByItemId(reward_data.mContentId);
				if(egg != null)
				{
					UISprite chara_sprite = Common.ComponentFindChild<UISprite>(mGoTop, "Infomation/TransformObject/NextReward/Reward/Chara/Icon");
					chara_sprite.spriteName = string.Format("CharaIcon_{0}", egg.image_id);
					chara_sprite.atlas = globalObject.atlases.GetGudetamaAtlasButton(chara_sprite.spriteName);
					Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/Chara"), true);
				}
				break;
			}
		}
		else
		{
			// 報酬は、ガチャチケ
			Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward/Reward/Gacha"), true);
			// Each course has its own child icon named with a two-digit number, so course 3 shows
			// Icon03.
			Common.GoSetActive(Common.GoFindChild(mGoTop, string.Format("Infomation/TransformObject/NextReward/Reward/Gacha/Icon{0:D2}", reward_data.mGachaCourse)), true);
		}
	}

	/// <summary>
	/// イベントページに情報を設定
	/// </summary>
	private void setEventPageInfo(EventCookingPartyServer.RewardData reward_data, int state, long now_point, long before_point)
	{
		// All three setters read the same reward_data, so the gauge's upper bound and the
		// displayed reward belong to the same stage.
		if(reward_data != null)
		{
			this.setEventPageState(state);
			this.setEventPagePoint(now_point, reward_data.mNeedPoint, before_point);
			this.setEventPageNextReward(reward_data);
		}
		else	// 最後の報酬をもらったらもう来ない
		{
			// With no next reward the gauge has no upper bound, so the panels that need one are
			// hidden.
			Common.GoSetActive(Common.GoFindChild(mGoTop, "StepCount"), false);
			Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextGage"), false);
			Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward"), false);
			Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/EndEvent"), true);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(EventServer.EventInfo event_info)
	{
		// A null event info leaves the manager idle and never marks it as standing by.
		if(event_info == null) return;
		mEventInfo = event_info;
		// Loading runs as a coroutine because it waits on a server request. Update ignores every
		// frame until it ends.
		StartCoroutine(load());
	}

	/// <summary>
	/// ロード
	/// </summary>
	private IEnumerator load()
	{
		// イベントポイントの取得
		EventCookingPartyServer.RequestGetData(mEventInfo.mId);
		// Polled once per frame. The data is taken only when IsSuccess is true; otherwise
		// mEventData stays null and the error popup is shown below.
		while(EventCookingPartyServer.IsFinishedGetData() == false)
		{
			yield return null;
		}
		if(EventCookingPartyServer.IsSuccess == true)
		{
			mEventData = EventCookingPartyServer.GetData();
		}

		// エラーじゃないなら初期化
		if(mEventData != null)
		{
			// スプライト等の拡縮情報をリフレッシュ
			globalObject.atlases.Init();

			// ローカルセーブから前回ポイントと状態を取得
			mLastTimePoint = globalObject.saveLoad.GetEventPoint(mEventInfo.mId);
			mLastTimeState = globalObject.saveLoad.GetEventProgress(mEventInfo.mId);
			mLastTimeRewardData = null;
			// A saved stage at or past the end of the reward list leaves no "last time" reward.
			if(mLastTimeState < mEventData.mRewardDataList.Count)
			{
				mLastTimeRewardData = mEventData.mRewardDataList[mLastTimeState];
			}
			mLastTimeBeforePoint = 0L;
			// The gauge for stage n starts at the threshold of reward n-1, so stage 0 starts at 0.
			if(mLastTimeState > 0)
			{
				mLastTimeBeforePoint = mEventData.mRewardDataList[mLastTimeState-1].mNeedPoint;
			}

			// These defaults assume no stage change: the final fill runs from the saved point to
			// the server total.
			mCurrentPointStart = mLastTimePoint;
			mCurrentPoint = mEventData.mTotalPoint;
			mCurrentState = 0;
			mCurrentBeforePoint = 0L;

			mCurrentGachaCourse = 0;

			// 現在のポイントから現在のステートを確認し、現在のポインタを更新
			while(mCurrentState < mEventData.mRewardDataList.Count)
			{
				// Walks the thresholds in list order and stops at the first one above the total,
				// so the list is treated as ascending. Example: thresholds 100, 300, 600 with a
				// total of 350 end with mCurrentState 2, mCurrentBeforePoint 300 and the 600
				// reward as mCurrentRewardData.
				var rd = mEventData.mRewardDataList[mCurrentState];
				mCurrentRewardData = rd;
				if(mEventData.mTotalPoint < rd.mNeedPoint)
				{
					break;
				}
				mCurrentBeforePoint = rd.mNeedPoint;
				// A later gacha reward overwrites an earlier one, so the course kept comes from
				// the last reached gacha reward.
				if(rd.mGachaCourse != 0)
				{
					mCurrentGachaCourse = rd.mGachaCourse;
				}
				++mCurrentState;
			}
			// If the loop ran off the end, mCurrentRewardData still holds the last reward even
			// though it has been reached. Clearing it marks the event as complete; for example, a
			// total of 700 against 100, 300, 600 leaves it null.
			if(mCurrentRewardData.mNeedPoint <= mEventData.mTotalPoint)
			{
				mCurrentRewardData = null;
			}

			// 現状のステートがセーブしたステートより先の場合は補正する
			if(mCurrentState > mLastTimeState)
			{
				// If two or more stages were passed since the last visit, the start moves to the
				// stage just before the current one, so only one level-up is animated. Example:
				// saved stage 0 and current stage 2 with thresholds 100, 300, 600 give a last
				// point of 100, last stage 1, last reward 300 and last before point 100.
				if(mCurrentState > mLastTimeState + 1)
				{
					mLastTimePoint = mEventData.mRewardDataList[mCurrentState-2].mNeedPoint;
					mLastTimeState = mCurrentState-1;
					mLastTimeRewardData = mEventData.mRewardDataList[mLastTimeState];
					mLastTimeBeforePoint = mEventData.mRewardDataList[mLastTimeState-1].mNeedPoint;
				}
				// The final fill then starts at the threshold just crossed. In that example it
				// starts at 300 and fills to 350 inside the 300-to-600 stage.
				mCurrentPointStart = mEventData.mRewardDataList[mLastTimeState].mNeedPoint;
			}

			// Event id 12 gives the bundle name Event/event00012.
			mAbName = string.Format("Event/event{0:D5}", mEventInfo.mId);

			// イベントトップを生成
			mGoTop = ABLoader.Load<GameObject>(mAbName, "Event_EventPage");
			// If the page asset cannot be loaded, labels and buttons are skipped, but the state
			// machine still starts below.
			if(mGoTop)
			{
				// The page is attached under this object's main-camera 2D opacity node. The start,
				// end and reward-receiving dates follow field by field: four digits for the year
				// and two zero-padded digits for the rest.
				Common.GoSetParent(mGoTop, Common.GoFindChild(this.gameObject, "Camera(00)Main/2DOpacity"));

				// 各コンポーネントに文字を流し込み
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/YearValue"), string.Format("{0:D4}", mEventInfo.mFromDate.Year));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/MonthValue"), string.Format("{0:D2}", mEventInfo.mFromDate.Month));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/DayValue"), string.Format("{0:D2}", mEventInfo.mFromDate.Day));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/HourValue"), string.Format("{0:D2}", mEventInfo.mFromDate.Hour));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/MinuteValue"), string.Format("{0:D2}", mEventInfo.mFromDate.Minute));

				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/YearValue"), string.Format("{0:D4}", mEventInfo.mToDate.Year));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/MonthValue"), string.Format("{0:D2}", mEventInfo.mToDate.Month));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/DayValue"), string.Format("{0:D2}", mEventInfo.mToDate.Day));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/HourValue"), string.Format("{0:D2}", mEventInfo.mToDate.Hour));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/MinuteValue"), string.Format("{0:D2}", mEventInfo.mToDate.Minute));

				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/YearValue"), string.Format("{0:D4}", mEventInfo.mRewardDate.Year));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/MonthValue"), string.Format("{0:D2}", mEventInfo.mRewardDate.Month));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/DayValue"), string.Format("{0:D2}", mEventInfo.mRewardDate.Day));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/HourValue"), string.Format("{0:D2}", mEventInfo.mRewardDate.Hour));
				Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/MinuteValue"), string.Format("{0:D2}", mEventInfo.mRewardDate.Minute));

				// イベント開催中なら
				if(EventServer.IsWithinHoldingPeriod(mEventInfo) == true)
				{
					// ページ情報を現在状態へ加工して代入
					setEventPageInfo(mLastTimeRewardData, mLastTimeState, mLastTimePoint, mLastTimeBeforePoint);
				}
				else	// イベント期間外
				{
					// ある程度見えなくする
					Common.GoSetActive(Common.GoFindChild(mGoTop, "StepCount"), false);
					Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextGage"), false);
					Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/NextReward"), false);
					Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/ReceivePeriod"), true);

					// ツリーを隠す
					Common.GoSetActive(Common.GoFindChild(mGoTop, "TreeParent/TransformObject"), false);
				}

				// ガチャの出目が変わっていたらそれを表示する
				if(mCurrentGachaCourse != 0)
				{
					// The default pattern 01 is hidden before the course's pattern is shown, so
					// for course 1 the second call shows it again.
					Common.GoSetActive(Common.GoFindChild(mGoTop, "TreeParent/TransformObject/Gacha_Pattern01"), false);
					Common.GoSetActive(Common.GoFindChild(mGoTop, string.Format("TreeParent/TransformObject/Gacha_Pattern{0:D2}", mCurrentGachaCourse)), true);
				}

				// 各コンポーネントの入力設定
				Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop, "ButtonEventCheck"), this, "OnTapDetail");
				// The handlers are passed as name strings that match the private methods below, so
				// they must keep these exact names.
				Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop, "ButtonScenarioCheck"), this, "OnTapSynopsis");
				Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop, "Infomation/TransformObject/ButtonRewardCheck"), this, "OnTapRewardList");
			}




			// イベント開催中ならあらすじをみせる
			if(EventServer.IsWithinHoldingPeriod(mEventInfo) == true)
			{
				// 初見なら
				if(globalObject.saveLoad.GetEventPoint(mEventInfo.mId) == 0L)
				{
					// A saved point of 0 is treated as a first visit, which opens the synopsis.
					// fadeinWait holds until the synopsis is closed.
					mGoSynopsisPopup = openSynopsisPopup();
				}
				else	// 初見じゃないなら
				{
					// Returning visitors get the input stealer turned on instead. fadeinWait or
					// the end of the stage-change fill turns it off.
					globalObject.blinderPanel.inputStealer.SetActive(true);
				}

				// あとフェードインを待つ
				mPassedTime = 0f;
				// The 0.5 second delay counts from the end of loading.
				mState = EventCookingPartyManager.eState.FADEIN_WAIT;
			}
			else
			{
				// Outside the holding period no animation runs, and only claiming remains.
				mState = EventCookingPartyManager.eState.REWARD_RECIEVE_CHECK;
			}
		}
		else
		{
			// エラーがあるならエラーメッセージ
			setConnectionError(false, null);
		}

		// ロード終了なので、待機中にする
		mIsStandby = true;
	}

	/// <summary>
	/// フェードイン待ち
	/// </summary>
	private void fadeinWait()
	{
		// Unscaled time keeps the delay running even when the time scale is 0.
		mPassedTime += Time.unscaledDeltaTime;
		// FadeIn中はあらすじを放置して待つ
		if(mPassedTime >= 0.5f)
		{
			// あらすじを見てる最中
			if(mGoSynopsisPopup != null)
			{
				// Stays in this state until the synopsis popup compares equal to null.
				return;
			}

			// あらすじは終わったので、進める
			mGoSynopsisPopup = null;

			// ステータスが上がるなら
			if(mCurrentState > mLastTimeState)
			{
				// 遷移中を設定
				globalObject.blinderPanel.inputStealer.SetActive(true);

				// 効果ゲージアニメを動かす
				mAnmCounter = 0;
				// A stage was passed, so the gauge first fills to the old stage's threshold. Input
				// stays blocked until that fill ends.
				mState = EventCookingPartyManager.eState.STATE_CHANGE_GUAGE_ANM;
			}
			else	// それ以外
			{
				// このタイミングで引き続き来た客からのインプットを解除
				globalObject.blinderPanel.inputStealer.SetActive(false);

				// 報酬データがヌルじゃなかったら
				if(mCurrentRewardData != null)
				{
					// 変わってたら、そのポイントまで進める
					if(mCurrentPoint != mCurrentPointStart)
					{
						// Same stage but more points: the gauge fills from the start point to the
						// total.
						mAnmCounter = 0;
						mState = EventCookingPartyManager.eState.GUAGE_ANM;	// 効果ゲージアニメを動かす
					}
					else	// 同じなら、報酬受け取りチェック
					{
						mState = EventCookingPartyManager.eState.REWARD_RECIEVE_CHECK;
					}
				}
				else	// 報酬データがヌルなら、イベントは終了
				{
					// With every threshold reached there is no gauge to animate.
					mState = EventCookingPartyManager.eState.REWARD_RECIEVE_CHECK;
				}
			}
		}
	}

	/// <summary>
	/// レベルアップポップアップを開く
	/// </summary>
	private GameObject openLevelUp()
	{
		// A missing asset returns null, which stateChangeWait treats as an already closed popup.
		GameObject po = ABLoader.Load<GameObject>(mAbName, "Event_PopupLevelUp");
		if(po == null)
		{
			return null;
		}

		// SE鳴らしておく
		globalObject.soundManager.PlaySE(SoundManager.eSEName.MaxComboSuccess.ToString(), false, false);

		// ポップアップを開く
		PopupPanelController opc = po.GetComponent<PopupPanelController>();
		if(opc)
		{
			opc.OpenByChild(po);
			// Closing is also registered with the back-button dispatcher.
			BackButtonDispatcher.Add(opc.Close);
		}

		return po;
	}

	/// <summary>
	/// ステージ変更アニメ(ゲージを伸ばす)
	/// </summary>
	private void stateChangeGuageAnm()
	{
		// アニメカウンタを進める
		++mAnmCounter;

		// アニメの値を計算して設定
		long value = (mLastTimeRewardData.mNeedPoint - mLastTimePoint) * mAnmCounter / (long)ANM_COUNTER_MAX;
		// The gauge moves linearly from mLastTimePoint to the old threshold over ANM_COUNTER_MAX
		// frames. Example: last point 700, threshold 1000 and frame 10 of 20 give 700 + 300*10/20
		// = 850. Multiplying before dividing keeps the integer steps from truncating to 0.
		setEventPagePoint(mLastTimePoint + value, mLastTimeRewardData.mNeedPoint, mLastTimeBeforePoint);

		// アニメが終了したなら、レベルアップポップアップを開いてステートを進める
		if(mAnmCounter >= ANM_COUNTER_MAX)
		{
			// Input is released before the level-up popup opens, so the player can close it.
			globalObject.blinderPanel.inputStealer.SetActive(false);

			// レベルアップポップアップ
			mGoLevelUpPopup = openLevelUp();

			// 終了待ちに
			mState = EventCookingPartyManager.eState.STATE_CHANGE_WAIT;
		}
	}

	/// <summary>
	/// ステージ変更待ち
	/// </summary>
	private void stateChangeWait()
	{
		// レベルアップしてるならウェイト
		if(mGoLevelUpPopup != null)
		{
			return;
		}
		// Once the popup is closed, the page is redrawn for the current stage with the gauge at
		// mCurrentPointStart, ready for the GUAGE_ANM fill.
		mGoLevelUpPopup = null;

		// ページに現在状態を代入しなおす
		setEventPageInfo(mCurrentRewardData, mCurrentState, mCurrentPointStart, mCurrentBeforePoint);

		// 報酬学習確認へ
		mState = EventCookingPartyManager.eState.REWARD_STATE_CHECK;
	}

	/// <summary>
	/// 報酬確認ポップアップを開く
	/// </summary>
	private GameObject openRewardAnnounce(EventCookingPartyServer.RewardData reward_data)
	{
		// Loading and back-button handling match openLevelUp. The content setup mirrors
		// setEventPageNextReward using this popup's own paths.
		GameObject po = ABLoader.Load<GameObject>(mAbName, "Event_PopupAnnounce");
		if(po == null)
		{
			return null;
		}

		// SE鳴らしておく
		globalObject.soundManager.PlaySE(SoundManager.eSEName.MaxComboSuccess.ToString(), false, false);

		// 各項目の設定
		Common.GoSetLabelText(Common.GoFindChild(po, "TransformObject/LabelSubTitle"), StaticDataLoader.GetDispName((Present.eType)reward_data.mContentType, reward_data.mContentId));		// タイトル
		// The description text comes directly from the reward data.
		Common.GoSetLabelText(Common.GoFindChild(po, "TransformObject/Explain/LabelExplain"), reward_data.mDescription);			// 説明文

		// とりあえず隠す
		Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/GameResource"), false);
		Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/Item"), false);
		// In this popup the character group is named CHARA, while the page and the list rows use
		// Chara.
		Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/CHARA"), false);
		Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/Gacha"), false);

		// 報酬が現状ガチャチケじゃなかったら
		if(reward_data.mGachaCourse == 0)
		{
			// コンテントタイプで分類
			switch((Present.eType)reward_data.mContentType)
			{
			case Present.eType.GP:			// GP
			case Present.eType.GOLD_GP:		// GPゴールド
			case Present.eType.SILVER_EGG:	// シルバーエッグ
				Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/GameResource"), true);
				Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/GameResource/GP"),
								   reward_data.mContentType == (int)Present.eType.GP);
				Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/GameResource/GoldEgg"),
								   reward_data.mContentType == (int)Present.eType.GOLD_GP);
				Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/GameResource/SilverEgg"),
								   reward_data.mContentType == (int)Present.eType.SILVER_EGG);
				break;
			case Present.eType.USEFUL_ITEM:	// アイテム
				Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/Item"), true);
				UISprite item_sprite = Common.ComponentFindChild<UISprite>(po, "TransformObject/Icons/Item/Icon");
				StaticDataLoader.SetItemSprite(item_sprite, reward_data.mContentId);
				break;
			case Present.eType.GUDETAMA:		// キャラクター
				s_egg.Record egg = StaticDataLoader.GetEggDataByItemId(reward_data.mContentId);
				if(egg != null)
				{
					UISprite chara_sprite = Common.ComponentFindChild<UISprite>(po, "TransformObject/Icons/CHARA/Icon");
					chara_sprite.spriteName = string.Format("CharaIcon_{0}", egg.image_id);
					chara_sprite.atlas = globalObject.atlases.GetGudetamaAtlasButton(chara_sprite.spriteName);
					Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/CHARA"), true);
				}
				break;
			}
		}
		else
		{
			// ガチャ報酬
			Common.GoSetActive(Common.GoFindChild(po, "TransformObject/Icons/Gacha"), true);
			Common.GoSetActive(Common.GoFindChild(po, string.Format("TransformObject/Icons/Gacha/Icon{0:D2}", reward_data.mGachaCourse)), true);
		}

		// ポップアップを開く
		PopupPanelController opc = po.GetComponent<PopupPanelController>();
		if(opc)
		{
			opc.OpenByChild(po);
			BackButtonDispatcher.Add(opc.Close);
		}

		return po;
	}

	/// <summary>
	/// 報酬学習確認からアニメへ
	/// </summary>
	private void rewardStateCheckToNext()
	{
		// 現在の報酬データがヌルじゃなかったら
		if(mCurrentRewardData != null)
		{
			// 現在ポイントまでゲージを伸ばす
			mAnmCounter = 0;
			// A pending next reward means there is still a gauge to fill toward it.
			mState = EventCookingPartyManager.eState.GUAGE_ANM;
		}
		else	// 報酬データがヌルなら、イベントは終了
		{
			mState = EventCookingPartyManager.eState.REWARD_RECIEVE_CHECK;
		}
	}

	/// <summary>
	/// 報酬学習確認
	/// </summary>
	private void rewardStateCheck()
	{
		// The saved progress is read fresh on each call, because this state is entered again after
		// every announcement and the previous pass may have saved a new value.
		int last_time_state = globalObject.saveLoad.GetEventProgress(mEventInfo.mId);
		int current_state = 0;
		// current_state ends as the number of thresholds reached by mCurrentPoint, the same count
		// load computes.
		for(current_state=0; current_state<mEventData.mRewardDataList.Count; ++current_state)
		{
			var rd = mEventData.mRewardDataList[current_state];
			if(mCurrentPoint < rd.mNeedPoint)
			{
				break;
			}
		}
		// 保存しているステートが現在ステートに追いついている場合は、即終了
		if(last_time_state >= current_state)
		{
			// Nothing is left to announce.
			rewardStateCheckToNext();
			// ステートがまだ先だったらセーブ
			if(last_time_state > current_state)
			{
				// Saved progress that is ahead of the server total is written back down to the
				// total's stage, with -1 passed for the point and course. A true result triggers
				// the server save.
				if(globalObject.saveLoad.SetEventProgress(mEventInfo.mId, current_state, -1L, -1))
				{
					// ローカルセーブもサーバーセーブも行う
					globalObject.saveLoad.ReqServerSave(true, false, true);
				}
			}
			return;
		}

		// ステートを進める
		long saved_point = -1L;
		// -1 means this pass has not set the point or the course; they change only when a gacha
		// reward or the last reward is passed.
		int gacha_course = -1;
		mGoRewardPopup = null;
		// Stages advance one at a time, plain rewards are skipped, and the loop stops at the first
		// gacha reward so that it is announced alone. Example: thresholds 100, 300, 600 with gacha
		// course 2 on the 300 reward, point 350 and saved stage 0: the 100 reward is skipped, and
		// the 300 reward saves stage 2, point 300 and course 2 and opens its popup.
		while(last_time_state < current_state)
		{
			var rd = mEventData.mRewardDataList[last_time_state];
			++last_time_state;

			// ステートが最後に追いついたら便宜上ポイントを最低ポイントへ
			if(last_time_state >= mEventData.mRewardDataList.Count)
			{
				// Reaching the end of the list stores the current total as the saved point, unless
				// a gacha reward on the same step overwrites it just below.
				saved_point = mCurrentPoint;
			}

			// 報酬コースがガチャじゃないなら何もしない
			if(rd.mGachaCourse == 0)
			{
				continue;
			}

			// ガチャ報酬なら、次回から取得しないように設定
			saved_point = rd.mNeedPoint;
			gacha_course = rd.mGachaCourse;

			// 報酬確認ポップアップを開く
			mGoRewardPopup = openRewardAnnounce(rd);
			// The break leaves later stages for the next pass, after this popup closes.
			break;
		}

		// 保存
		if(globalObject.saveLoad.SetEventProgress(mEventInfo.mId, last_time_state, saved_point, gacha_course))
		{
			// ローカルセーブもサーバーセーブも行う
			globalObject.saveLoad.ReqServerSave(true, false, true);
		}

		// 報酬確認ポップアップがあるなら終了待ちへ
		if(mGoRewardPopup)
		{
			// rewardStateWait returns to REWARD_STATE_CHECK once the popup closes, and that pass
			// reads the newly saved stage.
			mState = EventCookingPartyManager.eState.REWARD_STATE_WAIT;
		}
		else	// なかったら
		{
			// If the announcement asset is missing, the flow goes on at once.
			rewardStateCheckToNext();
		}
	}
	/// <summary>
	/// 報酬学習ポップアップ終了待ち
	/// </summary>
	private void rewardStateWait()
	{
		// ポップアップが終了していたら
		if(mGoRewardPopup == null)
		{
			// 報酬学習確認にもう一度戻ります
			mGoRewardPopup = null;
			// Running the check again lets it announce the next gacha reward, if there is one.
			mState = EventCookingPartyManager.eState.REWARD_STATE_CHECK;
		}
	}

	/// <summary>
	/// ゲージアニメ
	/// </summary>
	private void guageAnm()
	{
		// アニメカウンタを進める
		++mAnmCounter;

		// アニメの値を計算して設定
		long value = (mCurrentPoint - mCurrentPointStart) * mAnmCounter / (long)ANM_COUNTER_MAX;
		// Fills from mCurrentPointStart to mCurrentPoint within the current stage over
		// ANM_COUNTER_MAX frames. Example: start 300, point 350 and frame 4 give 300 + 50*4/20 =
		// 310. This state is only entered while mCurrentRewardData is set.
		setEventPagePoint(mCurrentPointStart + value, mCurrentRewardData.mNeedPoint, mCurrentBeforePoint);

		// アニメが終了したなら、ステートを進める
		if(mAnmCounter >= ANM_COUNTER_MAX)
		{
			// The server total is saved only after the fill finishes. A true result triggers the
			// server save.
			if(globalObject.saveLoad.SetEventPoint(mEventInfo.mId, mCurrentPoint))
			{
				// ローカルセーブもサーバーセーブも行う
				globalObject.saveLoad.ReqServerSave(true, false, true);
			}
			mState = EventCookingPartyManager.eState.REWARD_RECIEVE_CHECK;
		}
	}

	/// <summary>
	/// 報酬受け取りの可能判定
	/// </summary>
	private int getRecieveCtrReward()
	{
		// Counts rewards already reached by mCurrentPoint that are still flagged claimable. The
		// count both decides whether the claim dialog appears and is the number shown after
		// claiming.
		int recieve_ctr = 0;
		foreach(var rd in mEventData.mRewardDataList)
		{
			// Content type NONE (0) is excluded from claimable rewards. clearCanRecieveReward uses
			// the same condition so the count shown matches the flags cleared.
			if(rd.mContentType != (int)Present.eType.NONE && mCurrentPoint >= rd.mNeedPoint && rd.mIsCanRecieve == true)
			{
				recieve_ctr += 1;
			}
		}
		return recieve_ctr;
	}

	/// <summary>
	/// 報酬受け取りチェック
	/// </summary>
	private void rewardRecieveCheck()
	{
		// 報酬受け取りの可能判定
		int recieve_ctr = this.getRecieveCtrReward();

		// 受け取り可能な物がなかったら何もしない
		if(recieve_ctr == 0)
		{
			// With nothing to claim the flow ends in EXEC. Otherwise the state stays
			// REWARD_RECIEVE_CHECK, so the button callback and the dialog are set again every
			// frame until a claim clears the flags.
			mState = EventCookingPartyManager.eState.EXEC;
			return;
		}

		// 各コンポーネントの入力設定
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop, "RewardGet/TransformObject/ButtonRewardGet"), this, "OnTapRewardGet");

		// 受取可能ダイアログを表示
		Common.GoSetActive(Common.GoFindChild(mGoTop, "RewardGet"), true);
	}

	/// <summary>
	/// 毎更新
	/// </summary>
	private void Update()
	{
		// Nothing runs until load has finished, and that includes a failed load.
		if(mIsStandby == false)
		{
			return;
		}

		// One handler runs per frame, and a state change made by a handler takes effect on the
		// next frame. IDLE and EXEC have no case.
		switch(mState)
		{
		case EventCookingPartyManager.eState.FADEIN_WAIT:				// FadeIn待ち
			fadeinWait();
			break;
		case EventCookingPartyManager.eState.STATE_CHANGE_GUAGE_ANM:	// 進効果ゲージアニメ(ステージが変わる)
			stateChangeGuageAnm();
			break;
		case EventCookingPartyManager.eState.STATE_CHANGE_WAIT:			// 効果ゲージアニメ終了待ち(ステージが変わる)
			stateChangeWait();
			break;
		case EventCookingPartyManager.eState.REWARD_STATE_CHECK:		// 報酬学習チェック
			rewardStateCheck();
			break;
		case EventCookingPartyManager.eState.REWARD_STATE_WAIT:			// 報酬学習ポップアップ閉じ待ち
			rewardStateWait();
			break;
		case EventCookingPartyManager.eState.GUAGE_ANM:					// 進効果ゲージアニメ
			guageAnm();
			break;
		case EventCookingPartyManager.eState.REWARD_RECIEVE_CHECK:		// 報酬受け取りチェック
			rewardRecieveCheck();
			break;
		}
	}

	/// <summary>
	/// タップ詳細(イベント詳細アイコンを押したら)
	/// </summary>
	private void OnTapDetail()
	{
		// ポップアップを開く
		GameObject popup = ABLoader.Load<GameObject>(mAbName, "Event_PopupEventCheck");
		// If the popup asset is missing, the button does nothing.
		if(popup == null)
		{
			return;
		}

		// データ上書き
		Common.GoSetLabelText(Common.GoFindChild(popup, "TransformObject/LabelTitle"), mEventData.mTitle);
		Common.GoSetLabelText(Common.GoFindChild(popup, "TransformObject/Scroll/ScrollView/Label"), mEventData.mDescription);

		// ポップアップを開く
		PopupPanelController pop_con = popup.GetComponent<PopupPanelController>();
		if(pop_con)
		{
			pop_con.OpenByChild(popup);
			BackButtonDispatcher.Add(pop_con.Close);
		}
	}

	/// <summary>
	/// あらすじポップアップを開く
	/// </summary>
	private GameObject openSynopsisPopup()
	{
		// ポップアップを開く
		GameObject popup = ABLoader.Load<GameObject>(mAbName, "Event_PopupScenarioCheck");
		// Returns the instance so that load can keep it in mGoSynopsisPopup; the button path
		// ignores the return value.
		if(popup == null)
		{
			return null;
		}

		// ポップアップを開く
		PopupPanelController pop_con = popup.GetComponent<PopupPanelController>();
		if(pop_con)
		{
			pop_con.OpenByChild(popup);
			BackButtonDispatcher.Add(pop_con.Close);
		}

		return popup;
	}

	/// <summary>
	/// タップあらすじ(あらすじアイコンを押したら)
	/// </summary>
	private void OnTapSynopsis()
	{
		// A synopsis opened from the button is not tracked, so it does not hold fadeinWait.
		openSynopsisPopup();
	}

	/// <summary>
	/// 報酬リストの設定
	/// </summary>
	private void setupRewardLists(GameObject go)
	{
		// 中身をクラッシュ
		GameObject item_parent = Common.GoFindChild(go, "TransformObject/Scroll/ScrollView/Grid");
		// Existing rows are removed first, so reopening the popup rebuilds the list.
		Common.GoKillChild(item_parent);

		// ソートしたリストを作る
		List<EventCookingPartyServer.RewardData> sort_list = new List<EventCookingPartyServer.RewardData>();
		// Two passes set the row order: rewards not yet reached or still claimable come first,
		// then rewards reached and already received, each in list order. Example: at point 350,
		// with the 100 reward received and the 300 reward unclaimed, thresholds 100, 300, 600 list
		// as 300, 600, 100.
		foreach(var reward_data in mEventData.mRewardDataList)
		{
			if(reward_data.mNeedPoint > mCurrentPoint || reward_data.mIsCanRecieve == true)
			{
				sort_list.Add(reward_data);
			}
		}
		foreach(var reward_data in mEventData.mRewardDataList)
		{
			if(reward_data.mNeedPoint <= mCurrentPoint && reward_data.mIsCanRecieve == false)
			{
				sort_list.Add(reward_data);
			}
		}

		// 報酬リストを並べる
		foreach(var reward_data in sort_list)
		{
			// One row per reward is instantiated from the bundle and parented under the grid.
			GameObject item = ABLoader.Load<GameObject>(mAbName, "Event_RewardItem");
			Common.GoSetParent(item, item_parent);

			Common.GoSetLabelText(Common.GoFindChild(item, "TitleValue"), reward_data.mTitle);
			Common.GoSetLabelText(Common.GoFindChild(item, "NameValue"), StaticDataLoader.GetDispName((Present.eType)reward_data.mContentType, reward_data.mContentId));
			Common.GoSetActive(Common.GoFindChild(item, "NumTitle"), (reward_data.mContentNum != 0));
			Common.GoSetLabelText(Common.GoFindChild(item, "NumTitle/NumValue"), reward_data.mContentNum.ToString());

			// とりあえず隠す
			Common.GoSetActive(Common.GoFindChild(item, "Icons/GameResource"), false);
			Common.GoSetActive(Common.GoFindChild(item, "Icons/Item"), false);
			Common.GoSetActive(Common.GoFindChild(item, "Icons/Chara"), false);
			Common.GoSetActive(Common.GoFindChild(item, "Icons/Gacha"), false);

			// 報酬が現状ガチャチケじゃなかったら
			if(reward_data.mGachaCourse == 0)
			{
				// コンテントタイプで分類
				switch((Present.eType)reward_data.mContentType)
				{
				case Present.eType.GP:			// GP
				case Present.eType.GOLD_GP:		// GPゴールド
				case Present.eType.SILVER_EGG:	// シルバーエッグ
					Common.GoSetActive(Common.GoFindChild(item, "Icons/GameResource"), true);
					Common.GoSetActive(Common.GoFindChild(item, "Icons/GameResource/GP"),
									   reward_data.mContentType == (int)Present.eType.GP);
					Common.GoSetActive(Common.GoFindChild(item, "Icons/GameResource/GoldEgg"),
									   reward_data.mContentType == (int)Present.eType.GOLD_GP);
					Common.GoSetActive(Common.GoFindChild(item, "Icons/GameResource/SilverEgg"),
									   reward_data.mContentType == (int)Present.eType.SILVER_EGG);
					break;
				case Present.eType.USEFUL_ITEM:	// アイテム
					Common.GoSetActive(Common.GoFindChild(item, "Icons/Item"), true);
					UISprite item_sprite = Common.ComponentFindChild<UISprite>(item, "Icons/Item/Icon");
					StaticDataLoader.SetItemSprite(item_sprite, reward_data.mContentId);
					break;
				case Present.eType.GUDETAMA:		// キャラクター
					s_egg.Record egg = StaticDataLoader.GetEggDataByItemId(reward_data.mContentId);
					if(egg != null)
					{
						UISprite chara_sprite = Common.ComponentFindChild<UISprite>(item, "Icons/Chara/Icon");
						chara_sprite.spriteName = string.Format("CharaIcon_{0}", egg.image_id);
						chara_sprite.atlas = globalObject.atlases.GetGudetamaAtlasButton(chara_sprite.spriteName);
						Common.GoSetActive(Common.GoFindChild(item, "Icons/Chara"), true);
					}
					break;
				}
			}
			else
			{
				// ガチャ報酬
				Common.GoSetActive(Common.GoFindChild(item, "Icons/Gacha"), true);
				Common.GoSetActive(Common.GoFindChild(item, string.Format("Icons/Gacha/Icon{0:D2}", reward_data.mGachaCourse)), true);
			}

			// 獲得済みか、受け取り済みか
			Common.GoSetActive(Common.GoFindChild(item, "Achievement"), reward_data.mNeedPoint <= mCurrentPoint);
			Common.GoSetActive(Common.GoFindChild(item, "NotGet"), reward_data.mNeedPoint <= mCurrentPoint && reward_data.mIsCanRecieve == true);
			Common.GoSetActive(Common.GoFindChild(item, "ReceiptEnd"), reward_data.mNeedPoint <= mCurrentPoint && reward_data.mIsCanRecieve == false);
		}

		// The grid is laid out again after all rows are added.
		Common.GoGridReset(item_parent);
	}

	/// <summary>
	/// タップ報酬リスト(報酬リストアイコンを押したら)
	/// </summary>
	private void OnTapRewardList()
	{
		// ポップアップを開く
		GameObject popup = ABLoader.Load<GameObject>(mAbName, "Event_PopupRewardCheck");
		if(popup == null)
		{
			return;
		}

		// リスト設定
		this.setupRewardLists(popup);

		// ポップアップを開く
		PopupPanelController pop_con = popup.GetComponent<PopupPanelController>();
		if(pop_con)
		{
			pop_con.OpenByChild(popup);
			BackButtonDispatcher.Add(pop_con.Close);
		}
	}

	/// <summary>
	/// タップ報酬受け取り(「受け取る」アイコンを押したら)
	/// </summary>
	private void OnTapRewardGet()
	{
		// 受け取れる報酬がないなら
		int recieve_ctr = getRecieveCtrReward();
		// The count is checked again on tap and passed on for the completion popup.
		if(recieve_ctr == 0)
		{
			return;
		}

		// 報酬受け取り
		StartCoroutine(rewardGet(recieve_ctr));
		return;
	}

	/// <summary>
	/// 報酬を受け取ります
	/// </summary>
	private IEnumerator rewardGet(int recieve_ctr)
	{
		// 通信中表示
		ConnectionPanel.PlayRequest();

		// 報酬受け取りリクエスト
		EventCookingPartyServer.RequestGetRewardPresent(mEventInfo.mId);
		// The connection panel stays up while the request is polled each frame.
		while(EventCookingPartyServer.IsFinishedGetRewardPresent() == false)
		{
			yield return null;
		}

		// 通信中表示終了
		ConnectionPanel.PlayFinish();

		// エラーじゃないなら
		if(EventCookingPartyServer.IsSuccess == true)
		{
			// プレゼントの更新
			PresentServer.PresentDataRequest(globalObject.user.guid, null);

			// 受取可能なフラグを落とす
			clearCanRecieveReward();

			// 可能ダイアログを閉じる
			Common.GoSetActive(Common.GoFindChild(mGoTop, "RewardGet"), false);

			// 受けとり完了ダイアログを表示
			openRewardGet(recieve_ctr);
		}
		else	// エラーがあるならエラーメッセージ
		{
			// On failure the retry popup opens with is_button set and no method. The flags and the
			// claim dialog are left as they are, so REWARD_RECIEVE_CHECK keeps showing the dialog.
			setConnectionError(true);
		}
	}

	/// <summary>
	/// 受取可能だった報酬のフラグを落とす
	/// </summary>
	private void clearCanRecieveReward()
	{
		foreach(var rd in mEventData.mRewardDataList)
		{
			// Flags are cleared only in memory. On the next REWARD_RECIEVE_CHECK frame the count
			// is 0, and the flow moves to EXEC.
			if(rd.mContentType != (int)Present.eType.NONE && mCurrentPoint >= rd.mNeedPoint && rd.mIsCanRecieve == true)
			{
				rd.mIsCanRecieve = false;
			}
		}
	}

	/// <summary>
	/// 報酬受け取り完了ポップアップを開く
	/// </summary>
	private void openRewardGet(int recieve_ctr)
	{
		// A missing asset skips only the completion popup; the claim has already succeeded by this
		// point.
		GameObject popup = ABLoader.Load<GameObject>(mAbName, "Event_PopupRewardGet");
		if(popup == null)
		{
			return;
		}

		// データ上書き
		Common.GoSetLabelText(Common.GoFindChild(popup, "TransformObject/Explain/RewardValue"), recieve_ctr.ToString());

		// ポップアップを開く
		PopupPanelController pop_con = popup.GetComponent<PopupPanelController>();
		if(pop_con)
		{
			pop_con.OpenByChild(popup);
			BackButtonDispatcher.Add(pop_con.Close);
		}
	}
};
