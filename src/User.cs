/*
 * Keeps the player's profile (GP, levels, owned-id lists, timestamps, volumes, flags) as fields
 * and converts it to and from a JSON string held in globalObject.saveLoad.StrUserData. SetUserData
 * seeds that string with defaults when it is empty, then Init parses it into the fields and
 * enables saving. Save does the reverse and asks for a local or server save only when the string
 * or the game flags changed. SetServerUserData copies server account values and writes encrypted
 * account files that hold only the guid, plus a backup copy. A separate encrypted shop file
 * records a purchase in progress, so CheckBuyDataFile can apply it after an interruption and then
 * delete the file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

public class User : GMonoBehaviour
{
	/// <summary>
	/// The account file and its backup hold only an encrypted JSON object with the guid; all other
	/// profile data travels through StrUserData.
	/// </summary>
	private const string ACCOUNT_FILE_NAME = "account.dat";
	private const string USERDATA_FILE_NAME = "userdata.dat";
	private const string GAME_FLAG_FILE_NAME = "gameFlags.dat";
	//ユーザー個人を特定するファイル
	private const string BK_ACCOUNT_FILE_NAME = "account_bk.dat";
	private const string BK_USERDATA_FILE_NAME = "userdata_bk.dat";
	private const string BK_GAME_FLAG_FILE_NAME = "gameFlags_bk.dat";
	//ガチャ用保存ファイル
	private const string SHOP_DATA = "shodata.dat";

	//各項目名
	private const string SAVE_NAME_GUID = "guid";
	/// <summary>
	/// These strings are the JSON keys inside StrUserData. Renaming one hides existing saved values
	/// from Init: keys that Init reads without a Contains check would then throw, and the others
	/// would fall back to their defaults.
	/// </summary>
	private const string SAVE_NAME_APP_VERSION = "app_version";
	private const string SAVE_NAME_ACCEPT_AGREEMENT = "accept_agreement";
	private const string SAVE_NAME_GP = "gp";
	private const string SAVE_NAME_USER_LEVEL = "user_level";
	private const string SAVE_NAME_USE_COOKING_COUNT = "useCookingCount";
	private const string SAVE_NAME_SHARE_COUNT = "shareCount";
	private const string SAVE_NAME_GUDETAMA = "SaveGudetama";
	private const string SAVE_NAME_COOK_WARE_ID = "cookware";
	private const string SAVE_NAME_COOK_ITEM_ID = "cookitem";
	private const string SAVE_NAME_DIAGOSTICATION_ID = "diagostication";
	private const string SAVE_NAME_ENABLE_NOTICE = "isEnableNotice";
	private const string SAVE_NAME_LAST_SHARE_TIME = "lastShareTime";
	private const string SAVE_NAME_LAST_EGG_TAP_TIME = "LastEggTapTime";
	private const string SAVE_NAME_LAST_INTERSTITIAL_TIME = "LatstInterstitialTime";
	private const string SAVE_NAME_CLOSABLE_BANNERS_TIME = "closableBannersTime";
	private const string SAVE_NAME_NISETAMA_PRESENT_TIME = "nisetamaPresentTime";
	private const string SAVE_NAME_NISETAMA_PRESENT_COUNT = "nisetamaPresentCount";
	private const string SAVE_NAME_POPUP_BANNER_TIMES = "PopupBannerTimes";
	private const string SAVE_NAME_SMOKE_EGG_TAP_COUNT = "SmokeEggTapCount";
	private const string SAVE_NAME_UNLOCK_RECIPE = "unLockRecipes";
	private const string SAVE_NAME_CHECK_INFO_LIST = "checkInfoList";
	private const string SAVE_NAME_LUNCH_BOX_OBJECT = "lunchBoxObjectids";
	private const string SAVE_NAME_LUNCH_BOX_LIMIT_ID = "lunchbox_limit_ids";
	private const string SAVE_NAME_FEAVER_TIME = "fever_time";
	private const string SAVE_NAME_FEAVER_FLAG = "fever_flag";
	private const string SAVE_NAME_RARE_SERIF_RATE_UP_TIME = "rare_serif_rate_up_time";
	private const string SAVE_NAME_UN_RECEIVE_PRESENTS = "unReceivePresentId";
	private const string SAVE_NAME_ROULETTE_AD_MOVIE_TIME = "rouletteAdMovieTime";
	//サウンド周り
	private const string SAVE_NAME_BGM_VOLUME = "bgmVolume";
	private const string SAVE_NAME_SE_VOLUME = "seVolume";
	private const string SAVE_NAME_VOICE_VOLUME = "voiceVolume";

	//ショップ購入途中で落ちた場合の情報保存
	private const string SAVE_CONTENT_ID = "content_id";
	/// <summary>
	/// Keys of the pending-purchase record that BuyDataSave writes and CheckBuyDataFile reads. The
	/// same record also carries the guid key and have_ggp_num.
	/// </summary>
	private const string SAVE_SHOP_CATEGORY = "category";
	private const string SAVE_SHOP_HAVE_ITEM_NUM = "item_num";

	private const string SAVE_COOKWARE_ID = "cookware_id";
	private const string SAVE_HAVE_GGP_NUM = "have_ggp_num";

	/// <summary>
	/// Set only on the last line of Init. Until then Save returns at once, so a Save call before
	/// SetUserData, or after Init threw part way, writes nothing.
	/// </summary>
	private bool is_int_finish = false;

	//セーブファイルへのパス
	private string mFilePath;
	private string mBkFilePath;
	private string mUserDataFilePath;
	private string mBkUserDataFilePath;
	private string mShopDataFilePath;

	private Header mHeader;

	/// <summary>
	/// Each path property builds "persistentDataPath/name" on first use and caches it in its
	/// backing field.
	/// </summary>
	private string filePath {
		get {
			if (string.IsNullOrEmpty (mFilePath)) {
				mFilePath = string.Format ("{0}/{1}", Application.persistentDataPath, ACCOUNT_FILE_NAME); 
			}

			return mFilePath;
		}
	}

	private string bkfilePath {
		get {
			if (string.IsNullOrEmpty (mBkFilePath)) {
				mBkFilePath = string.Format ("{0}/{1}", Application.persistentDataPath, BK_ACCOUNT_FILE_NAME);
			}

			return mBkFilePath;
		}
	}

	private string userDataFilePath {
		get {
			if (string.IsNullOrEmpty (mUserDataFilePath)) {
				mUserDataFilePath = string.Format ("{0}/{1}", Application.persistentDataPath, USERDATA_FILE_NAME);
			}

			return mUserDataFilePath;
		}
	}

	private string bkuserDataFilePath {
		get {
			if (string.IsNullOrEmpty (mBkUserDataFilePath)) {
				mBkUserDataFilePath = string.Format ("{0}/{1}", Application.persistentDataPath, BK_USERDATA_FILE_NAME);
			}

			return mBkUserDataFilePath;
		}
	}

	private string shopDataFilePath {
		get {
			if (string.IsNullOrEmpty (mShopDataFilePath)) {
				mShopDataFilePath = string.Format ("{0}/{1}", Application.persistentDataPath, SHOP_DATA);
			}
			return mShopDataFilePath;
		}
	}

	/// <summary>
	/// Looked up once from HeaderAccessor.panelObject and then cached. AddGP and AddGoldGP update
	/// the display through it, so the header panel must exist before they run.
	/// </summary>
	public Header header {
		get {
			if (mHeader == null) {
				mHeader = HeaderAccessor.panelObject.GetComponent<Header> ();
			}
			return mHeader;
		}
	}

	/// <summary>
	/// セーブを行うかどうか
	/// </summary>
	public bool isSave = true;

	/// <summary>
	/// Scratch map reused by every Save call. Save reassigns every key it owns each time, so it
	/// always reflects the current fields.
	/// </summary>
	private Dictionary<string, string> saveUserData = new Dictionary<string, string> ();

	public int user_level = 1;

	/// <summary>
	/// IDFA
	/// </summary>
	public string guid;

	/// <summary>
	/// サーバー識別ユーザーID
	/// </summary>
	public string userCode;

	/// <summary>
	/// 残りの投げ回数
	/// </summary>
	public int eggSpall;

	/// <summary>
	/// 残りGP
	/// </summary>
	public int gp;

	/// <summary>
	/// 購入時に付与されるため
	/// </summary>
	public int goldGP;

	/// <summary>
	/// GPの上限値
	/// </summary>
	public int EggSpallMax;

	/// <summary>
	/// ジュエルの無料分
	/// </summary>
	public int PresentJewel;

	/// <summary>
	/// ジュエルの課金分
	/// </summary>
	public int PurchaseJewel;

	/// <summary>
	/// アプリバージョン
	/// </summary>
	public string appVersion;

	/// <summary>
	/// 利用規約に同意したかどうか
	/// </summary>
	public bool isAcceptAgreement;

	/// <summary>
	/// A value of -1 means no egg is selected. Only the gudetamaID setter should change it, so that
	/// tableEgg stays in step.
	/// </summary>
	private int mGudetamaID = -1;

	/// <summary>
	/// 選んでいる化身の固有ID
	/// </summary>
	public int gudetamaID {
		get {
			return mGudetamaID;
		}
		// Every assignment clears tableEgg first. The egg record is then looked up again only for
		// IDs of 0 or more, so setting -1 leaves tableEgg null.
		set {
			mGudetamaID = value;
			tableEgg = null;
			if (mGudetamaID > -1)
				tableEgg = StaticDataLoader.GetEggDataById (mGudetamaID);
		}
	}
	public int setMakeoverId;

	/// <summary>
	/// 所有しているキッチンウェアのID
	/// </summary>
	public List<int> cookWareIds;

	/// <summary>
	/// 所有している調理道具のID
	/// </summary>
	public List<int> cookItemIds;

	/// <summary>
	/// 解放しているレシピ
	/// </summary>
	public List<int> unLockRecipes;

	/// <summary>
	/// 確認フラグのたっている情報IDリスト
	/// </summary>
	public List<int> checkInfoList;

	/// <summary>
	/// お弁当専用の調理器具として保持しているオブジェクトのID
	/// </summary>
	public List<int> lunchBoxObjectIds;

	/// <summary>
	/// お弁当の開放制限ID
	/// </summary>
	public int lunchBoxLimitId;

	/// <summary>
	/// 診断をしたIDのリスト
	/// </summary>
	public List<int> diagosticationIds;

	/// <summary>
	/// どのゴールデン化身を数える
	/// </summary>
	public int goldenGudeArriveCnt;

	/// <summary>
	/// このゴールデン化身は到着直情何秒か
	/// </summary>
	public System.DateTime goldenGudeArriveTime;

	/// <summary>
	/// Filled by the gudetamaID setter; it is null whenever gudetamaID is below 0.
	/// </summary>
	public s_egg.Record tableEgg;

	/// <summary>
	/// 最後にシェアをした日時
	/// </summary>
	public System.DateTime lastShareTime;

	/// <summary>
	/// 最後に卵をタップした日時
	/// </summary>
	public System.DateTime LastEggTapTime;

	public System.DateTime FeverTime;
	/// <summary>
	/// End time of the rare-serif boost. CheckReraSerifBoostTime treats the boost as active while
	/// this is at or after the current server time, and SetReraSerifBoostTime moves it forward.
	/// </summary>
	public System.DateTime RareSerifRateUpTime;

	/// <summary>
	/// 最後にインステュレーションを表示した日時
	/// </summary>
	public System.DateTime LastInterstitialTime;

	/// <summary>
	/// 最後に閉じられるバナー広告を表示した日時
	/// </summary>
	public List<System.DateTime> ClosableBannersTime;

	/// <summary>
	/// にせたまプレゼント機能の有効期限
	/// </summary>
	public System.DateTime NisetamaPresentTime;

	/// <summary>
	/// にせたまプレゼント機能の当日貰った回数
	/// </summary>
	public int NisetamaPresentCount;


	/// <summary>
	/// ポップアップバナーを表示した日時リスト
	/// </summary>
	public List<System.DateTime> PopupBannersTime;

	/// <summary>
	/// ルーレット動画広告視聴日時
	/// </summary>
	public System.DateTime RouletteAdMovieTime;

	/// <summary>
	/// フィーバーフラグ
	/// </summary>
	public bool isFeverFlag;
	

	/// <summary>
	/// 最後にゲームを起動していなかった時間（時間）
	/// </summary>
	public int LastEggLeaveHourCount;

	/// <summary>
	/// セリフの倍率補正用
	/// </summary>
	public int SerifSmokeCountMax;

	/// <summary>
	/// スモークのプレゼントの回数
	/// </summary>
	public int SmokeEggTapCount;

	/// <summary>
	/// 料理回数
	/// </summary>
	public int useCookingCount;

	/// <summary>
	/// シェア回数
	/// </summary>
	public int shareCount;

	/// <summary>
	/// 設定からの、BGMのボリューム設定
	/// </summary>
	public float bgmVolume;

	/// <summary>
	/// 設定からの、SEのボリューム設定
	/// </summary>
	public float seVolume;

	/// <summary>
	/// Like the other volumes, it is saved with float.ToString and read back in Init with
	/// float.Parse.
	/// </summary>
	public float voiceVolume;

	/// <summary>
	/// 通知を許可するか
	/// </summary>
	public bool isEnableNotice;

	/// <summary>
	/// ゲームフラグ
	/// </summary>
	public GameFlag gameflags;

	/// <summary>
	/// 受け取り未処理のプレゼントID
	/// </summary>
	public List<int> unReceivePresentId;

	/// <summary>
	/// アカウントデータファイルからGUIDをロードし、返します。
	/// </summary>
	/// <returns>The guid by account file.</returns>
	public string GetGuidByAccountFile()
	{
		// Cleared first, so a missing file or any exception below returns null and never an
		// earlier guid.
		guid = null;

		try {
			if (File.Exists(filePath)) {
				// When the primary file decrypts to an empty string and a backup exists, the
				// primary is deleted and the backup is read instead.
				string decryptedJson = CEncrypt.DecryptString(System.IO.File.ReadAllText(filePath), Constants.FILE_PASS);

				//おかしくなってればBK使う
				if(string.IsNullOrEmpty(decryptedJson) &&
				   File.Exists(bkfilePath)) {
					File.Delete(filePath);
					decryptedJson =  CEncrypt.DecryptString(System.IO.File.ReadAllText(bkfilePath), Constants.FILE_PASS);
				}

				// If neither file yields a JSON object with a guid, the parse or the ToString call
				// throws, and the catch turns that into a null return.
				IDictionary decodedJSON = Json.Deserialize(decryptedJson) as IDictionary;

				guid = decodedJSON[SAVE_NAME_GUID].ToString();
			}
				
		} catch (System.Exception e) {
			Debug.LogWarning ("User/GetGuidByAccountFile load error! e=" + e.ToString ());
		}

		return guid;
	}

	/// <summary>
	/// ユーザーデータをセットする
	/// </summary>
	public void SetUserData()
	{
		// Relies on saveLoad having already loaded StrUserData. An empty string is treated as a
		// brand-new player.
		string str = globalObject.saveLoad.StrUserData;

		if( string.IsNullOrEmpty(str) ) 
		{
			CreateNewUserDataFile();
		}

		// Runs after any default seeding, so Init always has a JSON object to parse.
		Init ();
	}

	/// <summary>
	/// On pause, the profile is saved locally with the backup option, but only while
	/// globalObject.IsStandby() is true; notifications are refreshed either way. On resume, all
	/// pending notifications are cleared.
	/// </summary>
	void OnApplicationPause(bool is_pause) {
		if (is_pause) {
			if(globalObject.IsStandby()) {
				Save(true, true);
			}
			//ローカル通知の更新
			globalObject.localNotification.Refresh();

		} else {
			//通知のクリア
			globalObject.localNotification.AllNotificationClear();
		}
	}
	/// <summary>
	/// Writes every field into saveUserData and serializes it. is_bk_save is passed only to the
	/// game-flag save. is_emergency picks an immediate local write over a server save request.
	/// Times are written with DateTime.ToString and read back by Init with DateTime.Parse, so both
	/// sides depend on the same culture format.
	/// </summary>
	public void Save(bool is_bk_save = false, bool is_emergency = false) {

		// Does nothing before Init finishes, or while the public isSave switch is off.
		if (!is_int_finish || isSave == false) {
			return;
		}

		saveUserData [SAVE_NAME_APP_VERSION] = appVersion;
		saveUserData [SAVE_NAME_ACCEPT_AGREEMENT] = isAcceptAgreement.ToString ();
		saveUserData [SAVE_NAME_GP] = gp.ToString();
		saveUserData [SAVE_NAME_USER_LEVEL] = user_level.ToString ();
		saveUserData [SAVE_NAME_USE_COOKING_COUNT] = useCookingCount.ToString ();
		saveUserData [SAVE_NAME_SHARE_COUNT] = shareCount.ToString ();
		saveUserData [SAVE_NAME_GUDETAMA] = gudetamaID.ToString();
		saveUserData [SAVE_NAME_COOK_WARE_ID] = Json.Serialize (cookWareIds);
		saveUserData [SAVE_NAME_COOK_ITEM_ID] = Json.Serialize (cookItemIds);
		saveUserData [SAVE_NAME_DIAGOSTICATION_ID] = Json.Serialize (diagosticationIds);
		saveUserData [SAVE_NAME_LAST_SHARE_TIME] = lastShareTime.ToString ();
		saveUserData [SAVE_NAME_LAST_EGG_TAP_TIME] = LastEggTapTime.ToString ();
		saveUserData [SAVE_NAME_SMOKE_EGG_TAP_COUNT] = SmokeEggTapCount.ToString();

		saveUserData [SAVE_NAME_FEAVER_TIME] = FeverTime.ToString();
		saveUserData [SAVE_NAME_FEAVER_FLAG] = isFeverFlag.ToString();
		saveUserData [SAVE_NAME_RARE_SERIF_RATE_UP_TIME] = RareSerifRateUpTime.ToString();
		saveUserData [SAVE_NAME_LAST_INTERSTITIAL_TIME] = LastInterstitialTime.ToString ();

		saveUserData[SAVE_NAME_CLOSABLE_BANNERS_TIME] =  Json.Serialize(ClosableBannersTime);

		saveUserData [SAVE_NAME_NISETAMA_PRESENT_TIME] = NisetamaPresentTime.ToString ();
		saveUserData [SAVE_NAME_NISETAMA_PRESENT_COUNT] = NisetamaPresentCount.ToString ();

		saveUserData[SAVE_NAME_POPUP_BANNER_TIMES] =  Json.Serialize(PopupBannersTime);
		saveUserData [SAVE_NAME_ROULETTE_AD_MOVIE_TIME] = RouletteAdMovieTime.ToString();

		//サウンド周り
		saveUserData [SAVE_NAME_BGM_VOLUME] = bgmVolume.ToString();
		saveUserData [SAVE_NAME_SE_VOLUME] = seVolume.ToString();
		saveUserData [SAVE_NAME_VOICE_VOLUME] = voiceVolume.ToString();
		saveUserData [SAVE_NAME_ENABLE_NOTICE] = isEnableNotice.ToString();
		saveUserData [SAVE_NAME_UNLOCK_RECIPE] = Json.Serialize (unLockRecipes);

		//各情報の確認状況
		saveUserData [SAVE_NAME_CHECK_INFO_LIST] = Json.Serialize (checkInfoList);

		saveUserData[SAVE_NAME_LUNCH_BOX_OBJECT] = Json.Serialize(lunchBoxObjectIds);
		saveUserData[SAVE_NAME_LUNCH_BOX_LIMIT_ID] = lunchBoxLimitId.ToString();
		saveUserData[SAVE_NAME_UN_RECEIVE_PRESENTS] = Json.Serialize(unReceivePresentId);

		string new_str = Json.Serialize (saveUserData);

		// The game flags are saved on every call, whatever happened to the profile. Their bool
		// result counts here as a reason to request a save.
		bool gameflag_trun = gameflags.Save(Constants.FEATURE_SAVETHREADING, is_bk_save, false);

		//内容に差異がある時にだけセーブ
		bool saveuserdata_turn = false;

		// An unchanged profile serializes to the same string, so the stored string is replaced,
		// and a save requested, only when some field differs.
		if (globalObject.saveLoad.StrUserData != new_str) {
			globalObject.saveLoad.StrUserData = new_str;
			saveuserdata_turn = true;
		}

		if (gameflag_trun || saveuserdata_turn) {
			// An emergency save, as from OnApplicationPause, writes through SaveLocal right away.
			// Otherwise a server save is requested.
			if (is_emergency) {
				globalObject.saveLoad.SaveLocal ();
				Debug.Log ("User/Save emergency local save!!");
			} else {
				globalObject.saveLoad.ReqServerSave( true, false, true );
			}
		}
	}

	/// <summary>
	/// アカウントの新規作成
	/// </summary>
	private void CreateNewAccountFile(UserServer.Data userData) {
		// Writes only the guid, encrypted with Constants.FILE_PASS. A write failure is logged and
		// not rethrown.
		var dic = new Dictionary<string, string> ();
		dic [SAVE_NAME_GUID] = userData.mGuid;

		string str = Json.Serialize (dic);

		try {
			File.WriteAllText (filePath, CEncrypt.EncryptString (str, Constants.FILE_PASS));
		} catch (System.Exception e) {
			Debug.LogWarning ("User/CreateNewAccountFile save error! e=" + e.ToString ());
		}
		// This runs after the try block, so it also runs when the file write failed.
		TapJoyHelper.SetUserLevel(1);
	}

	/// <summary>
	/// アカウントBK新規作成
	/// </summary>
	private void CreateNewBkAccountFile(UserServer.Data userData) {
		// Same content as the primary account file, written to the backup path that
		// GetGuidByAccountFile falls back to.
		var dic = new Dictionary<string, string> ();
		dic [SAVE_NAME_GUID] = userData.mGuid;

		string str = Json.Serialize (dic);

		try {
			File.WriteAllText (bkfilePath, CEncrypt.EncryptString (str, Constants.FILE_PASS));
		} catch (System.Exception e) {
			Debug.LogWarning ("User/CreateNewBkAccountFile save error! e=" + e.ToString ());
		}
	}

	/// <summary>
	/// ユーザーデータの新規作成
	/// </summary>
	private void CreateNewUserDataFile() {
		// Builds the default profile JSON and stores it in StrUserData; it writes no user-data
		// file itself. It does create and save the game-flag files.
		var dic = new Dictionary<string, string> ();
		dic [SAVE_NAME_APP_VERSION] = "0.0.0";
		dic [SAVE_NAME_ACCEPT_AGREEMENT] = "false";
		dic [SAVE_NAME_GP] = "0";
		dic [SAVE_NAME_USER_LEVEL] = "1";
		dic [SAVE_NAME_USE_COOKING_COUNT] = "0";
		dic [SAVE_NAME_SHARE_COUNT] = "0";
		// New players start with egg ID 1, so Init's gudetamaID setter loads that egg's record.
		dic [SAVE_NAME_GUDETAMA] = "1";
		dic [SAVE_NAME_COOK_WARE_ID] = Json.Serialize (new List<int> ());
		dic [SAVE_NAME_COOK_ITEM_ID] = Json.Serialize (new List<int> ());
		dic [SAVE_NAME_UNLOCK_RECIPE] = Json.Serialize (new List<int> ());
		dic [SAVE_NAME_CHECK_INFO_LIST] = Json.Serialize (new List<int> ());
		dic [SAVE_NAME_LUNCH_BOX_OBJECT] = Json.Serialize (new List<int> ());
		dic [SAVE_NAME_DIAGOSTICATION_ID] = Json.Serialize (new List<int> ());
		lunchBoxLimitId = 0;
		dic [SAVE_NAME_LUNCH_BOX_LIMIT_ID] = lunchBoxLimitId.ToString ();
		dic [SAVE_NAME_LAST_SHARE_TIME] = System.DateTime.MinValue.ToString ();
		// The last tap is stamped now, so GetTimeAdventSmokeCount starts counting elapsed time
		// from account creation.
		dic [SAVE_NAME_LAST_EGG_TAP_TIME] = UserServer.GetNowDataTime().ToString();
		dic [SAVE_NAME_SMOKE_EGG_TAP_COUNT] = "0";

		dic [SAVE_NAME_FEAVER_TIME] = System.DateTime.MinValue.ToString();
		dic [SAVE_NAME_FEAVER_FLAG] = "false";
		dic [SAVE_NAME_RARE_SERIF_RATE_UP_TIME] = System.DateTime.MinValue.ToString();
		dic [SAVE_NAME_LAST_INTERSTITIAL_TIME] = UserServer.GetNowDataTime().ToString();

		var list = new List<System.DateTime>();

		// Six closable-banner stamps, all now. Init falls back to the same count when no stored
		// stamps can be read.
		int cnt = 6;
		for (int i = 0; i < cnt; i++)
		{
			list.Add(UserServer.GetNowDataTime());
		}

		dic [SAVE_NAME_CLOSABLE_BANNERS_TIME] = Json.Serialize(list);

		dic [SAVE_NAME_NISETAMA_PRESENT_TIME] = UserServer.GetNowDataTime ().ToString ();
		dic [SAVE_NAME_NISETAMA_PRESENT_COUNT] = "0";

		var popupBanners = new List<System.DateTime>();

		// Four popup-banner stamps, matching the four that Init creates as a fallback.
		for (int i = 0; i < 4; i++)
		{
			popupBanners.Add(UserServer.GetNowDataTime());
		}

		dic [SAVE_NAME_POPUP_BANNER_TIMES] = Json.Serialize(popupBanners);

		dic [SAVE_NAME_ROULETTE_AD_MOVIE_TIME] = UserServer.GetNowDataTime().ToString();

		//デフォルト値
		dic [SAVE_NAME_BGM_VOLUME] = "1";
		dic [SAVE_NAME_SE_VOLUME] = "1";
		dic [SAVE_NAME_VOICE_VOLUME] = "1";
		dic [SAVE_NAME_ENABLE_NOTICE] = "false";

		dic [SAVE_NAME_UN_RECEIVE_PRESENTS] = Json.Serialize(unReceivePresentId);

		string str = Json.Serialize (dic);

		gameflags = new GameFlag (Application.persistentDataPath + "/" + GAME_FLAG_FILE_NAME, Application.persistentDataPath + "/" + BK_GAME_FLAG_FILE_NAME);
		// Same argument order as the call in Save: the first argument, the threading option, is
		// off here, and the backup option is on.
		gameflags.Save (false, true, false);

		globalObject.saveLoad.StrUserData = str;
	}

	/// <summary>
	/// ユーザーデータの初期化処理
	/// </summary>
	private void Init()
	{
		// Makes sure the image folder exists before any profile fields are loaded.
		CreateImageSaveFolder ();
		string str = globalObject.saveLoad.StrUserData;
		IDictionary decodedJSON = Json.Deserialize (str) as IDictionary;

		// gp is zeroed and the saved value is then added through AddGP. This applies the GP_MAX
		// cap and animates the header. For example, a saved "500" gives 0 + 500, a drumroll to 500
		// and gp = 500.
		gp = 0;
		AddGP(int.Parse (decodedJSON [SAVE_NAME_GP].ToString ()), true, 0.0f, 0.3f, 35);
		appVersion = decodedJSON [SAVE_NAME_APP_VERSION].ToString ();
		// The keys for GP, app version, agreement, user level, cooking count, egg ID, cookware,
		// cook items, recipes, last egg tap, volumes and notice are read without a Contains check,
		// so a save missing any of them throws here. All other keys have defaults.
		isAcceptAgreement = bool.Parse(decodedJSON[SAVE_NAME_ACCEPT_AGREEMENT].ToString());

		user_level = int.Parse (decodedJSON [SAVE_NAME_USER_LEVEL].ToString ());
		shareCount = 0;
		if (decodedJSON.Contains (SAVE_NAME_SHARE_COUNT)) {
			shareCount = int.Parse (decodedJSON [SAVE_NAME_SHARE_COUNT].ToString ());
		}

		useCookingCount = int.Parse (decodedJSON [SAVE_NAME_USE_COOKING_COUNT].ToString ());
		// Assigned through the property, so tableEgg is loaded as well.
		gudetamaID = int.Parse (decodedJSON [SAVE_NAME_GUDETAMA].ToString ());
		cookWareIds = new List<int> ();
		IList iList = Json.Deserialize (decodedJSON [SAVE_NAME_COOK_WARE_ID].ToString ()) as IList;

		for (int i = 0; i < iList.Count; ++i) {
			cookWareIds.Add (int.Parse(iList [i].ToString ()));
		}

		cookItemIds = new List<int> ();
		iList = Json.Deserialize (decodedJSON [SAVE_NAME_COOK_ITEM_ID].ToString ()) as IList;

		for (int i = 0; i < iList.Count; ++i) {
			cookItemIds.Add (int.Parse(iList [i].ToString ()));
		}

		diagosticationIds = new List<int> ();
		if (decodedJSON.Contains (SAVE_NAME_DIAGOSTICATION_ID)) {
			iList = Json.Deserialize (decodedJSON [SAVE_NAME_DIAGOSTICATION_ID].ToString ()) as IList;
			for (int i = 0; i < iList.Count; ++i) {
				diagosticationIds.Add (int.Parse (iList [i].ToString ()));
			}
		}

		unLockRecipes = new List<int> ();
		iList = Json.Deserialize (decodedJSON[SAVE_NAME_UNLOCK_RECIPE].ToString ()) as IList;

		for (int i = 0; i < iList.Count; ++i) {
			unLockRecipes.Add(int.Parse(iList[i].ToString()));
		}

		// When the key is absent, checkInfoList is not replaced and keeps whatever it already
		// held. The same applies to lunchBoxObjectIds and SmokeEggTapCount below.
		if (decodedJSON.Contains (SAVE_NAME_CHECK_INFO_LIST)) {
			checkInfoList = new List<int> ();
			iList = Json.Deserialize (decodedJSON [SAVE_NAME_CHECK_INFO_LIST].ToString ()) as IList;

			for (int i = 0; i < iList.Count; ++i) {
				checkInfoList.Add (int.Parse (iList [i].ToString ()));
			}
		}

		if (decodedJSON.Contains (SAVE_NAME_LUNCH_BOX_OBJECT)) {
			lunchBoxObjectIds = new List<int> ();
			iList = Json.Deserialize (decodedJSON [SAVE_NAME_LUNCH_BOX_OBJECT].ToString ()) as IList;

			for (int i = 0; i < iList.Count; ++i) {
				lunchBoxObjectIds.Add (int.Parse (iList [i].ToString ()));
			}
		}

		lunchBoxLimitId = 0;
		if (decodedJSON.Contains (SAVE_NAME_LUNCH_BOX_LIMIT_ID)) {
			lunchBoxLimitId = int.Parse(decodedJSON[SAVE_NAME_LUNCH_BOX_LIMIT_ID].ToString());
		}

		lastShareTime = System.DateTime.MinValue;
		if (decodedJSON.Contains (SAVE_NAME_LAST_SHARE_TIME)) {
			lastShareTime = System.DateTime.Parse (decodedJSON [SAVE_NAME_LAST_SHARE_TIME].ToString ());
		}

		LastEggTapTime = System.DateTime.Parse(decodedJSON [SAVE_NAME_LAST_EGG_TAP_TIME].ToString ());

		if (decodedJSON.Contains (SAVE_NAME_SMOKE_EGG_TAP_COUNT)) {
			SmokeEggTapCount = int.Parse (decodedJSON [SAVE_NAME_SMOKE_EGG_TAP_COUNT].ToString ());
		}


		//とりあえずMinValueにリセット
		FeverTime = System.DateTime.MinValue;
		if (decodedJSON.Contains (SAVE_NAME_FEAVER_TIME)) {
			FeverTime = System.DateTime.Parse (decodedJSON [SAVE_NAME_FEAVER_TIME].ToString ());
		}

		//とりあえずMinValueにリセット
		RareSerifRateUpTime = System.DateTime.MinValue;
		if (decodedJSON.Contains (SAVE_NAME_RARE_SERIF_RATE_UP_TIME)) {
			RareSerifRateUpTime = System.DateTime.Parse (decodedJSON [SAVE_NAME_RARE_SERIF_RATE_UP_TIME].ToString ());
		}


		//とりあえず今でリセット
		LastInterstitialTime = UserServer.GetNowDataTime ();
		if (decodedJSON.Contains (SAVE_NAME_LAST_INTERSTITIAL_TIME)) {
			LastInterstitialTime = System.DateTime.Parse (decodedJSON [SAVE_NAME_LAST_INTERSTITIAL_TIME].ToString ());
		}

		//とりあえず今でリセット
		ClosableBannersTime = new List<System.DateTime>();
		// isFake becomes true once at least one stored stamp has been parsed. A missing key, a
		// value that is not a list, or an empty list such as "[]" all fall back to six stamps set
		// to now.
		bool isFake = false;
		if (decodedJSON.Contains (SAVE_NAME_CLOSABLE_BANNERS_TIME)) {
			iList = Json.Deserialize (decodedJSON[SAVE_NAME_CLOSABLE_BANNERS_TIME].ToString ()) as IList;
			if( iList != null ){
				for (int i = 0; i < iList.Count; ++i) {
					ClosableBannersTime.Add(System.DateTime.Parse (iList [i].ToString ()));
					isFake = true;
				}
			}
		}

		if (isFake == false) {
			int cnt = 6;
			for (int i = 0; i < cnt; i++)
			{
				ClosableBannersTime.Add(UserServer.GetNowDataTime());
			}
		}

		//とりあえずMinValueでリセット
		NisetamaPresentTime = System.DateTime.MinValue;
		if (decodedJSON.Contains (SAVE_NAME_NISETAMA_PRESENT_TIME)) {
			NisetamaPresentTime = System.DateTime.Parse (decodedJSON [SAVE_NAME_NISETAMA_PRESENT_TIME].ToString ());
		}

		//とりあえず0でリセット
		NisetamaPresentCount = 0;
		if (decodedJSON.Contains (SAVE_NAME_NISETAMA_PRESENT_COUNT)) {
			NisetamaPresentCount = int.Parse (decodedJSON [SAVE_NAME_NISETAMA_PRESENT_COUNT].ToString ());
		}

		//とりあえず今でリセット
		PopupBannersTime = new List<System.DateTime>();
		// Same fallback rule for popup banners, with four stamps.
		isFake = false;

		if (decodedJSON.Contains (SAVE_NAME_POPUP_BANNER_TIMES)) {
			iList = Json.Deserialize (decodedJSON[SAVE_NAME_POPUP_BANNER_TIMES].ToString ()) as IList;
			if( iList != null ){
				for (int i = 0; i < iList.Count; ++i) {
					PopupBannersTime.Add(System.DateTime.Parse (iList [i].ToString ()));
					isFake = true;
				}
			}
		}

		if (isFake == false) {
			for(int i = 0; i < 4; i++)
			{
				PopupBannersTime.Add(UserServer.GetNowDataTime());
			}
		}


		//とりあえずOKの日に
		RouletteAdMovieTime = System.DateTime.MinValue;
		if (decodedJSON.Contains (SAVE_NAME_ROULETTE_AD_MOVIE_TIME)) {
			RouletteAdMovieTime = System.DateTime.Parse (decodedJSON [SAVE_NAME_ROULETTE_AD_MOVIE_TIME].ToString ());
		}

		isFeverFlag = false;
		if (decodedJSON.Contains (SAVE_NAME_FEAVER_FLAG)) {
			isFeverFlag = bool.Parse (decodedJSON [SAVE_NAME_FEAVER_FLAG].ToString ());
		}

		bgmVolume = float.Parse(decodedJSON [SAVE_NAME_BGM_VOLUME].ToString());
		seVolume = float.Parse(decodedJSON [SAVE_NAME_SE_VOLUME].ToString());
		voiceVolume = float.Parse(decodedJSON [SAVE_NAME_VOICE_VOLUME].ToString());

		isEnableNotice = bool.Parse(decodedJSON[SAVE_NAME_ENABLE_NOTICE].ToString());

		unReceivePresentId = new List<int> ();
		if (decodedJSON.Contains (SAVE_NAME_UN_RECEIVE_PRESENTS)) {
			iList = Json.Deserialize (decodedJSON[SAVE_NAME_UN_RECEIVE_PRESENTS].ToString ()) as IList;

			for(int i=0; i<iList.Count; i++)
			{
				unReceivePresentId.Add(int.Parse(iList[i].ToString()));
			}
		}

		// A new GameFlag object is built over the primary and backup flag paths and loaded from
		// them, replacing any earlier instance.
		gameflags = new GameFlag (Application.persistentDataPath + "/" + GAME_FLAG_FILE_NAME, Application.persistentDataPath + "/" + BK_GAME_FLAG_FILE_NAME);
		gameflags.Load ();

		// Set last, so an exception anywhere above leaves Save disabled.
		is_int_finish = true;
	}

	/// <summary>
	/// Copies the server account into the fields and the header. It returns early when UserServer
	/// has no data yet.
	/// </summary>
	public void SetServerUserData()
	{
		UserServer.Data userData = UserServer.GetUserData ();

		if (userData == null)
			return;

		//新規の場合
		if (!File.Exists (filePath)) {
			CreateNewAccountFile (userData);
		}

		if (!File.Exists(bkfilePath)) {
			CreateNewBkAccountFile(userData);
		}

		guid = userData.mGuid;
		userCode = userData.mUserCode;
		eggSpall = userData.mEggSpallCount;
		EggSpallMax = userData.mEggSpallMax;
		PresentJewel = userData.mPresentJewel;
		PurchaseJewel = userData.mPurchaseJewel;

		// goldGP becomes purchased plus present jewels, for example 120 + 30 = 150. A sum of 0
		// makes AddGoldGP read the same server data again.
		AddGoldGP (userData.mPurchaseJewel + userData.mPresentJewel);

		// Calls Init on a freshly fetched Header component rather than on the cached header
		// property.
		HeaderAccessor.panelObject.GetComponent<Header>().Init();

		if (!string.IsNullOrEmpty (userCode)) {
			TapJoyHelper.SetUserId (userCode);
		}
	}

	/// <summary>
	/// Counts whole seconds since LastEggTapTime and walks the smoke voice-time rows. It keeps the
	/// num of the last row whose time is below that count and stops at the first row that is not,
	/// so the rows are expected in ascending time order. With rows (60,1), (300,2), (900,3) and 400
	/// seconds elapsed, the result is 2. The result is then capped at SerifSmokeCountMax, and is 0
	/// when no row qualifies.
	/// </summary>
	public int GetTimeAdventSmokeCount(){
		//スモークの投げられる時間計算
		System.TimeSpan elapsed = UserServer.GetNowDataTime () - LastEggTapTime;

		int elapsedSeconds = (int)elapsed.TotalSeconds;

		int smokeCount = 0;

		foreach (s_smoke_voice_time.Record voiceTimeRow in StaticDataLoader.GetSmokeVoiceTimeDatas()) {
			if (voiceTimeRow.time < elapsedSeconds) {
				smokeCount = voiceTimeRow.num;
			} else {
				break;
			}
		}

		if (smokeCount > SerifSmokeCountMax) {
			smokeCount = SerifSmokeCountMax;
		}

		return smokeCount;
	}

	/// <summary>
	/// Only the current level is compared with USER_LEVEL_MAX; the addition itself is not clamped.
	/// </summary>
	public void AddUserLevel(int add_level = 1)
	{
		if (user_level >= Constants.USER_LEVEL_MAX) {
			return; 
		}

		user_level += add_level;
	}

	/// <summary>
	/// ベンリアイテムの所持数を追加
	/// </summary>
	public void AddItem(int id, int add_count = 1, bool isSave = true)
	{
		// An unknown item ID first gets an entry with a count of 0, so the indexer below always
		// finds one.
		if (!globalObject.userItems.dicUseful.ContainsKey (id)) {
			var item = new UsefulItemData ();
			item.id = id;
			item.count = 0;
			globalObject.userItems.dicUseful.Add (id, item);
		}

		int count = globalObject.userItems.dicUseful [id].count;
		// The count is clamped between BENRIITEM_COUNT_MIN and BENRIITEM_COUNT_MAX, so a negative
		// add_count removes items without going below the minimum.
		count = Mathf.Clamp (count + add_count, Constants.BENRIITEM_COUNT_MIN, Constants.BENRIITEM_COUNT_MAX);
		globalObject.userItems.dicUseful [id].count = count;

		// This is the isSave parameter, not the field of the same name. It controls only whether
		// the item data is saved.
		if (isSave) {
			globalObject.userItems.SaveUsefulData (true);
		}
	}

	/// <summary>
	/// ユーザー保存用GPを追加　
	/// </summary>
	/// <param name="value">value.</param>
	public void AddGP(int value, bool isDrumroll = true, float offsetY = 0.0f, float emitTime = 0.3f, int depth = 35)
	{
		// Only the upper limit GP_MAX is enforced. When gp + value reaches or passes it, the
		// result is exactly GP_MAX.
		int sum_value;

		sum_value = gp + value;

		//GPの上限チェック
		if (GDUtillity.GP_MAX <= sum_value) {
			sum_value = GDUtillity.GP_MAX;
		}

		// The header is given the new total, animated or set directly, before the gp field is
		// updated.
		if (isDrumroll) {
			header.StartDrumrollGp(sum_value, false, offsetY, emitTime, depth);
		} else {
			header.SetGP(sum_value);
		}

		gp = sum_value;
	}

	/// <summary>
	/// Replaces goldGP rather than adding to it. A value of 0 means reload it: it becomes purchased
	/// plus present jewels from the current server data.
	/// </summary>
	public void AddGoldGP(int new_goldGP = 0, bool isDrumroll = true) {

		if (new_goldGP == 0) {
			//パラメータ初期化
			UserServer.Data userData = UserServer.GetUserData ();
			new_goldGP = userData.mPurchaseJewel + userData.mPresentJewel;
		}

		if (isDrumroll) {
			header.StartDrumrollGp (new_goldGP, true, 0.0f, 0.3f, 35);
		} else {
			header.SetGoldGP (new_goldGP);
		}

		goldGP = new_goldGP;
	}

	public void AddShareCount(int value = 1) {
		shareCount += value;
	}

	/// <summary>
	/// 確認済フラグがたっていない情報IDを情報リストに追加
	/// </summary>
	/// <param name="info_id">Info identifier.</param>
	public void AddInformationId(int info_id) {
		// Adds the ID only if it is not already in the list. This needs checkInfoList to be
		// non-null, which Init ensures only when the saved key exists.
		if (checkInfoList.Contains (info_id) == false) {
			checkInfoList.Add (info_id);
		}
	}

	/// <summary>
	/// Adds the ID only if it is not already in the list, so repeated purchases of the same object
	/// add one entry.
	/// </summary>
	public void AddLunchBoxObjectId( int lunch_box_object_id ) {

		if (lunchBoxObjectIds.Contains (lunch_box_object_id) == false) {
			lunchBoxObjectIds.Add (lunch_box_object_id);
		}
	}

	public void AddDiagosticationId(int diagosticationId)
	{
		if (diagosticationIds.Contains (diagosticationId) == false)
		{
			diagosticationIds.Add (diagosticationId);
		}
	}

	/// <summary>
	/// Sets the limit unconditionally; the purchase-recovery path in CheckBuyDataFile only ever
	/// raises it.
	/// </summary>
	public void AddLunchBoxLimit( int id ) {
		lunchBoxLimitId = id;
	}

	/// <summary>
	/// True while the boost end time is at or after the current server time.
	/// </summary>
	public bool CheckReraSerifBoostTime() {
		if (RareSerifRateUpTime >= UserServer.GetNowDataTime()) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Extends from the current end time when the boost is still active, otherwise from now, by the
	/// item's effect_rate in seconds. For example, 10 minutes left plus 3600 gives 70 minutes from
	/// now. The item is then marked used and the profile saved.
	/// </summary>
	public void SetReraSerifBoostTime( int item_id ) {

		s_item_lists.Record itemdata = StaticDataLoader.GetItemDataByItemId( item_id );

		if (RareSerifRateUpTime >= UserServer.GetNowDataTime ()) {
			//現時刻より大きい場合は、効果継続
			RareSerifRateUpTime = RareSerifRateUpTime.AddSeconds(itemdata.effect_rate);
		}else{
			//新規
			RareSerifRateUpTime = UserServer.GetNowDataTime ().AddSeconds(itemdata.effect_rate);
		}
        globalObject.itemUsedRoot.UsedItem();
		Save (); 
	}

	/// <summary>
	/// open_id picks the unlock rule. 0 is always open. 1 to 3 need any adult egg of cookware 1 to
	/// 3 in dicAdults. 4 to 6 need cookWareDatas at index 0 to 2 to have at least open_num unlocked
	/// recipes, and 7 needs any of those three. 8 needs open_num in cookItemIds. ACHIEVEMENT checks
	/// achievement open_num. Any other value returns false.
	/// </summary>
	public bool IsConditionCheck(s_shop_list.Record shop_data) {

		s_egg.Record[] tableEggs = null;
		List<CookWareKitchenData> cookWareDatas = null;


		switch (shop_data.open_id) {
		case 0:
			return true;
		case 1:
			tableEggs = StaticDataLoader.GetEggDatasByCookWareId (1);

			foreach (s_egg.Record keg in tableEggs ) {
				if (globalObject.userDictionary.dicAdults.ContainsKey( keg.egg_id ) ) {
					return true;
				}
			}
			break;
		case 2:
			tableEggs = StaticDataLoader.GetEggDatasByCookWareId (2);

			foreach (s_egg.Record keg in tableEggs ) {
				if (globalObject.userDictionary.dicAdults.ContainsKey( keg.egg_id ) ) {
					return true;
				}
			}
			break;
		case 3:
			tableEggs = StaticDataLoader.GetEggDatasByCookWareId (3);

			foreach (s_egg.Record keg in tableEggs ) {
				if (globalObject.userDictionary.dicAdults.ContainsKey( keg.egg_id ) ) {
					return true;
				}
			}
			break;
		case 4:
			cookWareDatas = globalObject.userItems.cookWareDatas;

			if (cookWareDatas [0].unlock_recipe_ids.Count >= shop_data.open_num) {
				return true;
			}
			break;
		case 5:
			cookWareDatas = globalObject.userItems.cookWareDatas;

			if (cookWareDatas [1].unlock_recipe_ids.Count >= shop_data.open_num) {
				return true;
			}
			break;
		case 6:
			cookWareDatas = globalObject.userItems.cookWareDatas;

			if (cookWareDatas [2].unlock_recipe_ids.Count >= shop_data.open_num) {
				return true;
			}
			break;
		case 7:
			cookWareDatas = globalObject.userItems.cookWareDatas;

			for (int i = 0; i < 3; i++) {
				if (cookWareDatas [i].unlock_recipe_ids.Count >= shop_data.open_num) {
					return true;
				}
			}
			break;
		case 8:
			if (cookItemIds.Contains (shop_data.open_num)) {
				return true;
			}
			break;
		// C# rejects duplicate case labels, so this enum value is necessarily different from 0
		// through 8.
		case (int)Constants.eShopOpenCategory.ACHIEVEMENT:
			if (globalObject.userAchievement.CheckClear (shop_data.open_num)) {
				return true;
			}
			break;

		default:
			break;
		}

		return false;
	}

	/// <summary>
	/// File.Exists is false for a directory, so an existing folder falls through to
	/// Directory.CreateDirectory, which leaves an existing directory unchanged.
	/// </summary>
	private void CreateImageSaveFolder() {

		if (File.Exists (GDUtillity.SAVE_DL_IMAGE_PATH)) {
			return;
		}

		Directory.CreateDirectory (GDUtillity.SAVE_DL_IMAGE_PATH);
	}


	/// <summary>
	/// Removes user, shop and backup files and empties the save slots but leaves the primary account
	/// file, so the guid survives; DeleteSaveFile removes it as well.
	/// </summary>
	public void DeleteSaveData() {
		// All four deletes share one try, so a failure on one skips the deletes after it. Deleting
		// a file that does not exist does not throw.
		try {
			File.Delete(userDataFilePath);
			File.Delete(shopDataFilePath);
			File.Delete(bkfilePath);
			File.Delete(bkuserDataFilePath);
		} catch(System.Exception e) {
			Debug.LogWarning ("User/DeleteSaveData delete error! e=" + e.ToString());
		}
		// Runs even if a delete failed. A new GameFlag object is then built over the flag paths so
		// its files can be deleted.
		globalObject.saveLoad.ClearLocal();

		//ゲームフラグ作成
		gameflags = new GameFlag (Application.persistentDataPath + "/" + GAME_FLAG_FILE_NAME, Application.persistentDataPath + "/" + BK_GAME_FLAG_FILE_NAME);
		gameflags.DeleteSaveFile ();
	}

	public void DeleteSaveFile() {

		// The account delete has its own try, so DeleteSaveData still runs if it fails.
		try {
			File.Delete (filePath);
		} catch (System.Exception e) {
			Debug.LogWarning ("User/DeleteSaveFile delete error! e=" + e.ToString ());
		}

		DeleteSaveData ();
	}

	//ショップ購入データ保存
	public void BuyDataSave(s_shop_list.Record shop_data, int cookware_id = 0, int recipe_id = 0, int new_lunch_box_limit_id = 0){
		var dic = new Dictionary<string, string> ();
		dic [SAVE_NAME_GUID] = guid;
		dic [SAVE_HAVE_GGP_NUM] = goldGP.ToString();
		if (shop_data != null) {
			dic [SAVE_CONTENT_ID] = shop_data.id.ToString ();
			dic [SAVE_SHOP_CATEGORY] = shop_data.category.ToString ();
			// UsefulItem records cookware_id only when it is above 0. Ingredient and slot-open
			// purchases record the current owned count, or "0" if none is owned. RateSerifRateUp
			// records "0". The other listed categories add nothing extra.
			switch ((Constants.SHOP_CATEGORY)shop_data.category) {
			case Constants.SHOP_CATEGORY.KitchenWare:
			case Constants.SHOP_CATEGORY.Okazu:
			case Constants.SHOP_CATEGORY.LunchBox:
			case Constants.SHOP_CATEGORY.CookWareLevelUp:
				break;
			case Constants.SHOP_CATEGORY.UsefulItem:
				if (cookware_id > 0) {
					dic [SAVE_COOKWARE_ID] = cookware_id.ToString ();
				}
				break;
			case Constants.SHOP_CATEGORY.IngredientItem:
			case Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen:
				dic [SAVE_SHOP_HAVE_ITEM_NUM] = "0";
				if(globalObject.userItems.dicUseful.ContainsKey(shop_data.id))
				{
					dic [SAVE_SHOP_HAVE_ITEM_NUM] = globalObject.userItems.dicUseful [shop_data.id].count.ToString ();
				}
				break;
			case Constants.SHOP_CATEGORY.RateSerifRateUp:
				dic [SAVE_SHOP_HAVE_ITEM_NUM] = "0";
				break;
			}
		} else if (recipe_id != 0) {
			dic [SAVE_CONTENT_ID] = recipe_id.ToString ();
			dic [SAVE_SHOP_CATEGORY] = ((int)Constants.SHOP_CATEGORY.Recipe).ToString ();
		} else if (new_lunch_box_limit_id != 0) {
			dic [SAVE_CONTENT_ID] = new_lunch_box_limit_id.ToString ();
			dic [SAVE_SHOP_CATEGORY] = ((int)Constants.SHOP_CATEGORY.LunchBox_Limit).ToString ();
		} else {
			return;
		}
		string str = Json.Serialize (dic);
		
		try {
			File.WriteAllText (shopDataFilePath, CEncrypt.EncryptString (str, Constants.FILE_PASS));
		} catch (System.Exception e) {
			Debug.LogWarning ("User/BuyDataSave save error! e=" + e.ToString ());
		}
	}

	/// <summary>
	/// Checks only that the file exists; its contents are not read.
	/// </summary>
	public bool IsBuyDataFile() {
		if (File.Exists (shopDataFilePath)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when a recorded purchase was found unapplied and has now been applied. An
	/// unreadable or empty file returns false and is not deleted.
	/// </summary>
	public bool CheckBuyDataFile(){
		var ret = false;
		if (!File.Exists(shopDataFilePath))
		{
			return ret;
		}

		string decode_str = string.Empty;

		try {
			decode_str = CEncrypt.DecryptString(File.ReadAllText(shopDataFilePath), Constants.FILE_PASS);
		}catch( System.Exception e) {
			Debug.LogWarning ("User/CheckBuyDataFile load error! e=" + e.ToString ());
		}

		if (string.IsNullOrEmpty (decode_str)) {
			return ret;
		}

		IDictionary decodedJSON = Json.Deserialize (decode_str) as IDictionary;

		CookWareKitchenData cookWareKitchenData = null;

		// Categories without a case, such as LunchBoxSaveSlotOpen, leave ret false, but the file
		// is still deleted at the end.
		switch ((Constants.SHOP_CATEGORY)int.Parse (decodedJSON [SAVE_SHOP_CATEGORY].ToString ())) {
		case Constants.SHOP_CATEGORY.KitchenWare:	//キッチンウェアデータ完結の場合
		case Constants.SHOP_CATEGORY.CookWareLevelUp:
			// Applied only when goldGP has dropped below the recorded amount and the item is not
			// yet owned. For example, 100 recorded and 80 now means the item is added; 100 now
			// means nothing changes.
			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ()) && cookItemIds.Contains (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ())) == false) {
				cookItemIds.Add (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()));
				ret = true;
			}
			break;
			
		// These categories are recovered into lunchBoxObjectIds, not cookItemIds.
		case Constants.SHOP_CATEGORY.Okazu:	//調理器具の場合
		case Constants.SHOP_CATEGORY.LunchBox:
			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ()) && lunchBoxObjectIds.Contains (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ())) == false) {
				lunchBoxObjectIds.Add (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()));
				ret = true;
			}
			break;
			
		// Relies on the record holding cookware_id. It finds that cookware, takes the item's
		// effect_rate seconds off its finish time and clamps the result to now. For example, 30
		// minutes left and 600 seconds gives 20 minutes; 3600 seconds gives now.
		case Constants.SHOP_CATEGORY.UsefulItem:
			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ())) {
				foreach (CookWareKitchenData CWK in globalObject.userItems.cookWareDatas) {
					if (CWK.cookWareId != int.Parse (decodedJSON [SAVE_COOKWARE_ID].ToString ())) {
						continue;
					}
					cookWareKitchenData = CWK;

					break;
				}

				s_item_lists.Record itemData = StaticDataLoader.GetItemDataByItemId (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()));
				cookWareKitchenData.finishProcessingTime = cookWareKitchenData.finishProcessingTime.AddSeconds (-itemData.effect_rate);//効果時間分マイナス
				if (cookWareKitchenData.finishProcessingTime <= UserServer.GetNowDataTime ()) {
					cookWareKitchenData.finishProcessingTime = UserServer.GetNowDataTime ();
				}
				cookWareKitchenData.Save (true);
				ret = true;
			}

			break;

		case Constants.SHOP_CATEGORY.IngredientItem:	//ベンリアイテム
			int nowitemCnt = 0;
			if (globalObject.userItems.dicUseful.ContainsKey(int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ())))
			{
				nowitemCnt = globalObject.userItems.dicUseful[int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ())].count;
			}

			// A recorded count at or above today's count means the +1 has not landed yet. For
			// example, recorded 2 and owned 2 gives 3; owned 3 is left alone.
			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ()) && 
			    int.Parse (decodedJSON [SAVE_SHOP_HAVE_ITEM_NUM].ToString ()) >= nowitemCnt) {
				AddItem (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()), 1);
				
				ret = true;
			}
			break;
		case Constants.SHOP_CATEGORY.RateSerifRateUp:
			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ())) {
				// Reuses the normal boost path, which also marks the item used and saves.
				SetReraSerifBoostTime (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()));
				ret = true;
			}

			break;
		case Constants.SHOP_CATEGORY.Recipe:
			// The recipe's cookware is found from the recipe ID, and the recipe is unlocked there
			// if it is missing.
			int cookWareId = StaticDataLoader.GetCookWareIdByRecipeId (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()));

			foreach (CookWareKitchenData CWK in globalObject.userItems.cookWareDatas) {
				if (CWK.cookWareId != cookWareId) {
					continue;
				}
				cookWareKitchenData = CWK;

				break;
			}

			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ()) && cookWareKitchenData.unlock_recipe_ids.Contains (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ())) == false) {
				cookWareKitchenData.unlock_recipe_ids.Add (int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ()));
				cookWareKitchenData.Save (true);
				ret = true;
			}

			break;
		case Constants.SHOP_CATEGORY.LunchBox_Limit:

			// Raises the limit only to a higher ID, then saves the profile.
			if (goldGP < int.Parse (decodedJSON [SAVE_HAVE_GGP_NUM].ToString ()) &&
				lunchBoxLimitId < int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ())) {
				lunchBoxLimitId = int.Parse (decodedJSON [SAVE_CONTENT_ID].ToString ());
				Save ();
				ret = true;
			}

			break;
		}

		// Once the record has been parsed, it is removed whether or not anything was applied, so
		// each record is replayed at most once.
		BuySaveDataDelete();	//データ取得後は削除
		return ret;
	}

	//ショップデータ保存データ削除
	public void BuySaveDataDelete(){
		// A delete failure is only logged, so the record can remain and be checked again by a
		// later CheckBuyDataFile call.
		try {
			File.Delete(shopDataFilePath);
		} catch(System.Exception e) {
			Debug.LogWarning ("User/BuySaveDataDelete delete error! e=" + e.ToString());
		}
	}
}
