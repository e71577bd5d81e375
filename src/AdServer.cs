/*
 * Fetches ad listings, ad rewards, in-house ad data and banner lists from a server, and sends
 * movie ad logs, keeping every result in static fields that callers read through getters. Each of
 * the five request methods sends a "uid" parameter plus any extras to an endpoint under
 * Constants.SERVER_NAME and stores the id returned by CWww.Request. It passes its matching
 * IsFinish method to CWww.Request, and that method does nothing until CWww.IsFinished is true. It
 * then parses the JSON reply with MiniJsonWrapper, sets the status fields, runs and removes any
 * ServerResult callback for the id, kills the request and zeroes the id. The ad list and reward
 * requests share mWwwGid, so only one of them can be in flight at once. The success, maintenance
 * and error fields are shared by every request except the movie log, so they describe whichever
 * request last reset or finished them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdServer : MonoBehaviour {
	private static AdServer.Data[] mAdDatas ;
	private static AdServer.AdRewardData mAdRewardData;

	/// <summary>
	/// Id of the in-flight ad list or reward request, with 0 meaning idle. Request and
	/// AdRewardRequest both return without doing anything while it is nonzero.
	/// </summary>
	private static uint		mWwwGid = 0;
	/// <summary>
	/// These three status fields are reset when a request starts and set when one finishes, so they
	/// are only meaningful after the matching finish handler has run.
	/// </summary>
	private static bool		mIsSuccess = false;
	private static bool 	mIsMaintaince = false;
	private static string   mErrorMessage = null;

	private static uint mWwwPureAdGid = 0;
	private static PureAdData mPureAdData;
	/// <summary>
	/// Changed only by AddPureAdReqCount; no request or reply resets it.
	/// </summary>
	private static int mPureAdReqCount = 0;

	private static uint mWwwPureBannerAdGid = 0;
	private static List<PureAdData> mPureAdBannerDataList;

	private static uint mWwwMovieLogGid = 0;

	//----------------------------------------------.
	//サーバー状態取得.
	//----------------------------------------------.
	public static bool IsSuccess() {
		return (mIsSuccess);
	}
	
	public static bool IsMaintaince() {
		return (mIsMaintaince);
	}

	public static string GetErrorMessage() {
		return (mErrorMessage);
	}

	public enum eState : int {
		IDLE,
		REQ_WAIT
	};
	
	/// <summary>
	/// Only Request sets REQ_WAIT, but both handlers for mWwwGid set IDLE. The pure ad and banner
	/// handlers never touch it.
	/// </summary>
	private static eState m_eState = eState.IDLE;
	
	public static eState GetState() {
		return (m_eState);
	}


	//受け取りデータ用.
	private class ReceiveData {
		public string result = "FAILED";
		public string[] ad_list;
	}
	
	public class Data {
		public int	   mAdId = 0;							//追加時自動的に割り振られるID
		public int	   mAdType = 0;							//種類
		public string  mImageUrl = string.Empty;			//バナー画像URL
		public string  mAppStoreUrl = string.Empty;			//アプリストアURL
		public string  mGooglePlayUrl = string.Empty;		//GooglePlayURL
		public string  mAuMarketUrl = string.Empty;			//auマーケットURL
		public string  mAmazonUrl = string.Empty;			//Amazonストア
		public string  mFromDate = string.Empty;			//開始日時
		public string  mToDate = string.Empty;				//終了日時
	}
	
	public enum eAdType : int {
		ALL					= 0,	//全て
		BANNER				= 1,	//バナー
		INTERSTITIAL		= 2		//インタースティシャル
	}

	//----------------------------------------------.
	//データを返す.
	//----------------------------------------------.
	public static AdServer.Data[] GetAdDatas(AdServer.eAdType type = eAdType.ALL) {
		// Null before any reply, while Request is waiting, and after a successful reply whose
		// ad_list was missing or empty.
		if(mAdDatas == null) {
			return (null);
		}

		//データを分別する.
		List<AdServer.Data> data_list = new List<AdServer.Data>();
		foreach(AdServer.Data data in mAdDatas) {
			// ALL keeps every entry. Otherwise the stored int is compared with the enum value, so
			// INTERSTITIAL keeps only entries whose mAdType is 2. Each call builds a new array
			// holding the same Data objects.
			if(data.mAdType == (int)type || type == eAdType.ALL) {
				data_list.Add(data);
			}
		}

		return (data_list.ToArray());
	}

	//----------------------------------------------.
	//データリクエスト.
	//----------------------------------------------.
	public static void Request(string guid, ServerResult.OnFinished _onfinished = null) {
		// Because this returns before the callback is registered, a second caller's _onfinished is
		// never run.
		if(mWwwGid != 0) {
			//通信中だったら何もしない.
			return;
		}
		// Cleared before sending so the getters cannot report the previous reply while this one is
		// pending.
		mAdDatas = null;
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		
		//パラメータ生成.
		List<CWww.Param> param_list = new List<CWww.Param>();
		param_list.Add(new CWww.Param("uid", guid));

		CWww.Param[] param_array = param_list.ToArray();

		//送信.
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "ad/index", param_array, IsFinishResServer);
		// The callback is keyed by the new id and is run by ExecutionOnFinish in
		// IsFinishResServer.
		if(_onfinished != null) {
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
		
		m_eState = eState.REQ_WAIT;
	}
	
	public static void IsFinishResServer() {
		// An id of 0 means the reply was already handled, so repeat calls do nothing.
		if(mWwwGid == 0) {
			return;
		}

		//通信完了チェック.
		bool is_finished = CWww.IsFinished(mWwwGid);
		if(is_finished == false) {
			return;
		}

		string ret = CWww.GetText(mWwwGid);
		if(ServerResult.IsSuccess(ret)) {
			//パース.
			ReceiveData data = MiniJsonWrapper.ToObject<ReceiveData>(ret);
			// On an empty list mAdDatas stays null even though mIsSuccess becomes true.
			if(data.ad_list != null && data.ad_list.Length > 0) {
				mAdDatas = new AdServer.Data[data.ad_list.Length];
				for(int i = 0; i < data.ad_list.Length; i++) {
					// Each entry is itself a JSON string and is parsed on its own.
					mAdDatas[i] = MiniJsonWrapper.ToObject<AdServer.Data>(data.ad_list[i]);
				}
			}
			
			mIsSuccess = true;
		}
		else {
			// Maintenance is checked only on failure, and the error message is recorded whether or
			// not it is maintenance.
			if(ServerResult.CheckMaintaince(ret)) {
				mIsMaintaince = true;
			}
			//エラーを記録しておく	
			mErrorMessage = ServerResult.GetErrorMessage(ret);
		}
		
		// The flags are set before the callbacks run so the callbacks can read them. mWwwGid is
		// still nonzero during the callbacks, so a Request or AdRewardRequest made from inside one
		// is ignored.
		ServerResult.ExecutionOnFinish(mWwwGid);
		ServerResult.RemoveOnFinished(mWwwGid);

		// Zeroing the id after Kill frees the slot for the next request.
		CWww.Kill(mWwwGid);
		mWwwGid = 0;

		m_eState = eState.IDLE;
	}

	//報酬情報を返す.
	public static AdRewardData GetAdRewardData()
	{
		return mAdRewardData;
	}

	//報酬タイプ.
	public enum eAdRewardType : int {
		UNKOWN = 0,
		GP,
		GOLD_EGG,
		SILVER_EGG,
		ITEM
	};

	public class AdRewardData
	{
		public int mId;				//ID
		public int mType;			//種類 eAdRewardType	
		public int mCountentNum;	//報酬数
		public int mGoldEggCount;	//報酬アイテムの金玉の個数
	};
	
	//受け取りデータ用.
	private class AdRewardReceiveData {
		public string result = "FAILED";
		public string user_data = string.Empty;
		public string reward_data = string.Empty;
	}
	
	//----------------------------------------------.
	//ユーザーデータの取得リクエスト.
	//----------------------------------------------.
	public static void AdRewardRequest(string guid,int play_count,ServerResult.OnFinished _onfinished = null) {
		
		// An empty guid returns before any state is reset or any callback is registered.
		if(string.IsNullOrEmpty(guid)) {
			return ;
		}
		
		if(mWwwGid != 0) {
			//通信中だったら何もしない.
			return;
		}
		
		//エラーメッセージをクリア.
		mErrorMessage = null;
		// mAdRewardData is not cleared here, so the previous reward stays readable until a new
		// reply succeeds.
		mIsSuccess = false;
		mIsMaintaince = false;
		
		//パラメータ生成.
		List<CWww.Param> param_list = new List<CWww.Param>();
		param_list.Add(new CWww.Param("uid", guid));
		// Sent as a decimal string, for example 3 becomes "3".
		param_list.Add(new CWww.Param("play_count", play_count.ToString()));
		CWww.Param[] param_array = param_list.ToArray();


		//送信.
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "ad/ad_reward_receive", param_array, IsFinishAdRewardResServer);

		if(_onfinished != null) {
			ServerResult.AddOnFinished(mWwwGid, _onfinished);
		}
	}
	
	public static void IsFinishAdRewardResServer() {
		if(mWwwGid == 0) {
			return;
		}

		//通信完了チェック.
		bool is_finished = CWww.IsFinished(mWwwGid);
		if(is_finished == false) {
			return;
		}

		string ret = CWww.GetText(mWwwGid);
		if(ServerResult.IsSuccess(ret)) {
			//パース.
			AdRewardReceiveData data = MiniJsonWrapper.ToObject<AdRewardReceiveData>(ret);

			//ユーザーデータの更新.
			UserServer.SetUserData(data.user_data);
			
			//今回の報酬情報を設定.
			mAdRewardData = MiniJsonWrapper.ToObject<AdRewardData>(data.reward_data);
			
			mIsSuccess = true;
		}
		else {
			if(ServerResult.CheckMaintaince(ret)) {
				mIsMaintaince = true;
			}
			//エラーを記録しておく
			mErrorMessage = ServerResult.GetErrorMessage(ret);
		}
		
		ServerResult.ExecutionOnFinish(mWwwGid);
		ServerResult.RemoveOnFinished(mWwwGid);

		CWww.Kill(mWwwGid);
		mWwwGid = 0;
		
		// This runs even though AdRewardRequest never set REQ_WAIT.
		m_eState = eState.IDLE;
	}

	//----------------------------------------------.
	//純正広告情報をサーバーへリクエスト.
	//----------------------------------------------.
	public class PureAdData
	{
		public int mId;							//広告ID
		public string  mTitle;					//広告タイトル
		public string  mAbName;					//ABファイル名
		public string  mAbAtlasName;			//アトラス名
		public string  mUrl;					//リンク先
		public int mSizeWidth;					//サイズ
		public int mSizeHeight;					//サイズ
	};
	
	//受け取りデータ用.
	private class PureAdReceiveData {
		public string result = "FAILED";
		public string pure_ad_data = string.Empty;
		public string[] pure_banner_ad_datas;
	}

	//広告情報を返す.
	public static PureAdData GetPureAdData()
	{
		return mPureAdData;
	}

	public static int GetPureAdReqCount()
	{
		return mPureAdReqCount;
	}

	/// <summary>
	/// Adds 1 by default, and a negative add_count lowers the count.
	/// </summary>
	public static void AddPureAdReqCount(int add_count = 1)
	{
		mPureAdReqCount = mPureAdReqCount + add_count;
	}

	//似非広告情報をサーバーから取得.
	public static void PureAdRequest(string guid,ServerResult.OnFinished _onfinished = null) {
		
		// The busy check comes before the guid check. Either one returns silently without
		// registering the callback.
		if(mWwwPureAdGid != 0) {
			//通信中だったら何もしない.
			return;
		}
		
		if(string.IsNullOrEmpty(guid)) {
			return;
		}
		
		//データをクリア.
		mPureAdData = null;

		//エラーメッセージをクリア.
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		
		//パラメータ生成.
		List<CWww.Param> param_list = new List<CWww.Param>();
		param_list.Add(new CWww.Param("uid", guid));
		CWww.Param[] param_array = param_list.ToArray();
		
		//送信.
		mWwwPureAdGid = CWww.Request(Constants.SERVER_NAME + "ad/get_pure_advertisement", param_array, IsFinishPureAdResServer);

		if(_onfinished != null) {
			ServerResult.AddOnFinished(mWwwPureAdGid, _onfinished);
		}
	}
	
	public static void IsFinishPureAdResServer() {
		if(mWwwPureAdGid == 0) {
			return;
		}
		
		//通信完了チェック.
		bool is_finished = CWww.IsFinished(mWwwPureAdGid);
		if(is_finished == false) {
			return;
		}
		
		string ret = CWww.GetText(mWwwPureAdGid);
		if(ServerResult.IsSuccess(ret)) {
			//パース.
			PureAdReceiveData data = MiniJsonWrapper.ToObject<PureAdReceiveData>(ret);
			
			//広告情報があれば設定.
			if(!string.IsNullOrEmpty(data.pure_ad_data))
			{
				mPureAdData = MiniJsonWrapper.ToObject<PureAdData>(data.pure_ad_data);
			}
			
			mIsSuccess = true;
		}
		else {
			if(ServerResult.CheckMaintaince(ret)) {
				mIsMaintaince = true;
			}
			//エラーを記録しておく
			mErrorMessage = ServerResult.GetErrorMessage(ret);
		}
		
		ServerResult.ExecutionOnFinish(mWwwPureAdGid);
		ServerResult.RemoveOnFinished(mWwwPureAdGid);
		
		CWww.Kill(mWwwPureAdGid);
		// Unlike the mWwwGid handlers, this leaves m_eState unchanged.
		mWwwPureAdGid = 0;
	}

	//広告情報リストを返す.
	public static List<PureAdData> GetPureAdBannerDataList()
	{
		return mPureAdBannerDataList;
	}

	//似非広告情報をサーバーから取得.
	public static void PureBannerAdRequest(string guid,ServerResult.OnFinished _onfinished = null) {
		
		if(mWwwPureBannerAdGid != 0) {
			//通信中だったら何もしない.
			return;
		}
		
		if(string.IsNullOrEmpty(guid)) {
			return;
		}
		
		//データをクリア.
		mPureAdBannerDataList = new List<PureAdData>();
		
		//エラーメッセージをクリア.
		mErrorMessage = null;
		mIsSuccess = false;
		mIsMaintaince = false;
		
		//パラメータ生成.
		List<CWww.Param> param_list = new List<CWww.Param>();
		param_list.Add(new CWww.Param("uid", guid));
		CWww.Param[] param_array = param_list.ToArray();
		
		//送信.
		mWwwPureBannerAdGid = CWww.Request(Constants.SERVER_NAME + "ad/get_banner_pure_advertisement", param_array, IsFinishPureBannerAdResServer);

		if(_onfinished != null) {
			ServerResult.AddOnFinished(mWwwPureBannerAdGid, _onfinished);
		}
	}
	
	public static void IsFinishPureBannerAdResServer() {
		if(mWwwPureBannerAdGid == 0) {
			return;
		}
		
		//通信完了チェック.
		bool is_finished = CWww.IsFinished(mWwwPureBannerAdGid);
		if(is_finished == false) {
			return;
		}
		
		string ret = CWww.GetText(mWwwPureBannerAdGid);
		if(ServerResult.IsSuccess(ret)) {
			//パース.
			PureAdReceiveData data = MiniJsonWrapper.ToObject<PureAdReceiveData>(ret);
			
			if(null != data.pure_banner_ad_datas)
			{
				// Each element is a separate JSON string and is appended in the order the server
				// sent it.
				foreach(string d in data.pure_banner_ad_datas)
				{
					//広告情報をリストに設定.
					mPureAdBannerDataList.Add(MiniJsonWrapper.ToObject<PureAdData>(d));
				}
			}
			
			mIsSuccess = true;
		}
		else {
			if(ServerResult.CheckMaintaince(ret)) {
				mIsMaintaince = true;
			}
			//エラーを記録しておく
			mErrorMessage = ServerResult.GetErrorMessage(ret);
		}
		
		ServerResult.ExecutionOnFinish(mWwwPureBannerAdGid);
		ServerResult.RemoveOnFinished(mWwwPureBannerAdGid);
		
		CWww.Kill(mWwwPureBannerAdGid);
		mWwwPureBannerAdGid = 0;
	}

	public enum LogState : int
	{
		DISABLE						= 0,	//選択しなかった
		ENABLE_YES					= 1,	//YES	
		ENABLE_YES_NO				= 2		//YESからNOに遅移
	};
	
	
	public enum MoviePlace : int
	{
		UNKNOWN						= 0,	//不明
		ROOM_PRESENT				= 1,	//部屋プレゼント
		ROULETTE					= 2,	//ルーレット
		GACHA						= 3,	//ふ化施設ガチャ
	};
	
	public enum SelectState : int
	{
		UNKNOWN						= 0,	//不明
		SELECT_YES					= 1,	//YES
		SELECT_NO					= 2,	//NO
	};
	
	/// <summary>
	/// Sends a log without a callback and without touching the shared status fields. A call made
	/// while the previous log is still pending is dropped.
	/// </summary>
	public static void MovieLogRequest(string guid,MoviePlace place,SelectState state) {

		if(string.IsNullOrEmpty(guid)) {
			return;
		}
		
		if(mWwwMovieLogGid != 0) {
			//通信中だったら何もしない.
			return;
		}
		
		//パラメータ生成.
		List<CWww.Param> param_list = new List<CWww.Param>();
		param_list.Add(new CWww.Param("uid", guid));
		// Both enums are sent as integer strings, so ROULETTE and SELECT_NO each become "2".
		param_list.Add(new CWww.Param("place", ((int)place).ToString()));
		param_list.Add(new CWww.Param("state", ((int)state).ToString()));
		CWww.Param[] param_array = param_list.ToArray();

		//送信.
		mWwwMovieLogGid = CWww.Request(Constants.SERVER_NAME + "ad/movie_ad_log_datas", param_array, IsFinishMovieLogResServer);
	}
	
	public static void IsFinishMovieLogResServer() {
		if(mWwwMovieLogGid == 0) {
			return;
		}

		//通信完了チェック.
		bool is_finished = CWww.IsFinished(mWwwMovieLogGid);
		if(is_finished == false) {
			return;
		}

		string ret = CWww.GetText(mWwwMovieLogGid);

		// The reply is not checked for success. Freeing the id is what allows the next log to be
		// sent.
		CWww.Kill(mWwwMovieLogGid);
		mWwwMovieLogGid = 0;
	}
}
