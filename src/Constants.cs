using UnityEngine;

public sealed class Constants {
	public enum CookWareType
	{
		UNKNOWN,
		/// <summary>
		///  まな板
		/// </summary>
		ChopBoard,
		/// <summary>
		///  フライパン
		/// </summary>
		Frypan,
		/// <summary>
		/// 鍋
		/// </summary>
		Pot,
		/// <summary>
		///  電子レンジ
		/// </summary>
		Microwave,
		Max,
		Min = ChopBoard,
		
		};


	public enum eClosableBannerId
	{
		INVALID = 0,
		HOME_RIGHT,
		HOME_LEFT,
		ROULETTE,
		SHOP,
		DICTIONARY,
		DICTIONARY_DETAIL,
		
		MAX,
		MIN = HOME_RIGHT
	}
	
	public enum CompleteType
	{
		UNKNOWN = 0,
		SILVER_COMP_COOKWARE,
		GOLD_COMP_COOKWARE,
		SILVER_COMP_RECIPE,
		GOLD_COMP_RECIPE,
		BUY_RECIPES,
		GET_ITEM
	}
	
	public static readonly int APP_VERSION = 156;
	
	public static readonly string ADSTIR_MEDIA_ID = "ADSTIR_MEDIA_ID_PLACEHOLDER";
	public static readonly int ADSTIR_SPOT_ID = 1;
	public static readonly int ADSTIR_BANNER_WIDTH = 350;		// 横幅
	public static readonly int ADSTIR_BANNER_HEIGHT = 50;		// 高さ
	
	public enum eAssetBundleAtlas
	{
		AB_ATLAS_ID_EGG = 0,
		AB_ATLAS_ID_EGG_SMALL,	// 小サイズアイコン
		AB_ATLAS_ID_EGG_200,		// 200サイズ
		AB_ATLAS_ID_EGG_BUTTON,		// 図鑑ボタンアイコン
		AB_ATLAS_ID_EGG_SERIF,		// セリフ表示アイコン
		AB_ATLAS_ID_LUNCHBOX,		// ランチボックスができたよ.png
		AB_ATLAS_ID_HELP,		// ランチボックスのヘルプ
		AB_ATLAS_ID_SHOP_ICON,		// ショップアイコンアトラス
		AB_ATLAS_ID_GACHA_ITEM,		// ガチャアイテムアトラス
	}
	
	// アプリ広告ID.
	public enum eAdNendId
	{
		INVALID = 0,
		AD_NEND_ID_FOOTER_IOS,
		AD_NEND_ID_FOOTER_ANDROID,
		AD_NEND_ID_HOME_INTERSTITIAL_IOS,
		AD_NEND_ID_HOME_INTERSTITIAL_ANDROID,
		AD_NEND_ID_CLOSABLE_IOS,
		AD_NEND_ID_CLOSABLE_ANDROID,
		AD_NEND_ID_NISETAMA_PRESENT_IOS,
		AD_NEND_ID_NISETAMA_PRESENT_ANDROID,
		AD_NEND_ID_APPLICATION_QUIT_ANDROID,
		AD_NEND_ID_POPUP_HOME_IOS,
		AD_NEND_ID_POPUP_HOME_ANDROID,
		AD_NEND_ID_POPUP_SHOP_IOS,
		AD_NEND_ID_POPUP_SHOP_ANDROID,
		AD_NEND_ID_POPUP_DICTIONARY_IOS,
		AD_NEND_ID_POPUP_DICTIONARY_ANDROID,
		AD_NEND_ID_POPUP_ROULETTE_IOS,
		AD_NEND_ID_POPUP_ROULETTE_ANDROID,
		AD_NEND_ID_NISETAMA_PRESENT_300x250_IOS,
		AD_NEND_ID_NISETAMA_PRESENT_300x250_ANDROID,
		AD_NEND_ID_POPUP_HOME_300x250_IOS,
		AD_NEND_ID_POPUP_HOME_300x250_ANDROID,
		AD_NEND_ID_POPUP_DICTIONARY_300x250_IOS,
		AD_NEND_ID_POPUP_DICTIONARY_300x250_ANDROID,
		POPUP_ID_MIN = AD_NEND_ID_POPUP_HOME_IOS,		// ポップアップIDの最小値、使用順にしないとバグる.
		POPUP_ID_MAX = AD_NEND_ID_POPUP_ROULETTE_ANDROID,		// ポップアップIDの最大値

		POPUP_ID_NUM = 7,
	}
	
	// ポップアップバナー種別.
	public enum ePopupBannerId
	{
		HOME = 0,
		SHOP,
		DICTIONARY,
		ROULETTE,
		NUM,
	}

	public const int INVALID_VALUE = -1;
	private const string CAPTURE_IMAGE_NAME_LUNCHBOX = "lunchbox_capture.png";
	private const string CAPTURE_IMAGE_NAME_DISCOVER = "discover_capture.png";
	private const string CAPTURE_IMAGE_NAME_GACHA = "gacha_capture.png";
	private const string CAPTURE_IMAGE_NAME_HOME = "home_capture.png";

	public static readonly int LUNCHBOX_BOX_INIT_ID = 2000;
	public static readonly int GUDETAMA_RARITY_MAX = 5;
	public static readonly int COOKING_LEAVE_LIMIT_HOUR = 50;	// 50時間
	public static int COOKING_LEAVE_LIMIT_SECOND {
		get{
			return COOKING_LEAVE_LIMIT_HOUR * 60 * 60;
		}
	}
	public static int GULETAMA_REMINDER_HOUR {
		get {
			return COOKING_LEAVE_LIMIT_HOUR - 1;	
		}
	}


	public static readonly int SMOKE_SERIF_CREATE_MAX = 10;

	public static readonly bool FEATURE_SAVETHREADING = true;
	public static readonly bool FEATURE_DATA_CACHE = true;
	public static readonly bool FEATURE_DEBUG_BUTTONS = true;
	public static readonly bool DISPLAY_ADWARE = false;
	public static readonly int RE_LOAD_TIME_SECOND = 15;

	public static readonly int INTERSTITIAL_INTERVAL_SECOND = 6 * 60 * 60;	// 6時間毎に表示するか
	public static readonly float DELAY_FOODSTUFF_ENTRY_SECOND = 0.3f; // あたりエントリーの遅延

	public static readonly int GOLD_EGG_SPALL_COUNT = 100;
	public static readonly int USER_LEVEL_MAX = 1000;

	public static readonly int BENRIITEM_COUNT_MIN = 0;
	public static readonly int BENRIITEM_COUNT_MAX = 999;

	public static readonly float LUNCH_BOX_CAPTURE_SCALE = 0.75f;

	public static readonly double SHARE_PRESENT_TIME = 6;

	public enum eEggSize
	{
		SMALL,
		MEDIUM,
		LARGE
	}

	public enum eConstants
	{
		FEVER_GOLDEGG_DROP_RATE,//フィーバー中に金が出現する確率
		FEVER_SECOND,//フィーバー時間
		FEVER_TAP_GP_RATE,//フィーバー中のマナイタタップGP増加量
		FEVER_START_RATE_BY_SMOKE_TAP,//スモークタップでフィーバー発動時間率
		APP_FRAMERATE,
		BANNER_CHANGE_TIME,
		SERIF_SMOKE_ITEM_NOT_POSSESSION,//電子線香持ってない場合の発生率
		GACHA_OPEN_LEVEL, // ガチャ開放レベル.
		FEVER_VOICE_RATE,//フィーバー中のボイス出現率
		FEVER_SOY_SAUCE_RATE,//フィーバー中の醤油さし出現率
		UNIQU_SERIF_RARE_UP_VALUE, // ユニークセリフレアアップ値.
		UNIQU_RARE_SERIF_RARE_UP_VALUE, // ユニークレアセリフレアアップ値.
		USER_REVIEW_POPUP_LEVEL, // ユーザーレビュー表示レベル.
		LUNCHBOX_SAVE_SLOT_NUM_DEFAULT, // ランチボックスセーブスロット初期数.
		LUNCHBOX_SAVE_SLOT_NUM_MAX,		// ランチボックスセーブスロット最大数.
	}
	
	public enum eCompleteType
	{
		SILVER,
		GOLD,
	}

	public static string lunchBoxCapturePath
	{
		get {
			return string.Format("{0}/{1}", Application.persistentDataPath, CAPTURE_IMAGE_NAME_LUNCHBOX);
		}
	}

	public static string discoverCapturePath
	{
		get {
			return string.Format("{0}/{1}", Application.persistentDataPath, CAPTURE_IMAGE_NAME_DISCOVER);
		}
	}

	public static string gachaCapturePath
	{
		get {
			return string.Format("{0}/{1}", Application.persistentDataPath, CAPTURE_IMAGE_NAME_GACHA);
		}
	}

	public static string homeCapturePath
	{
		get {
			return string.Format("{0}/{1}", Application.persistentDataPath, CAPTURE_IMAGE_NAME_HOME);
		}
	}

	public enum eHiddenRecipeType
	{
		NOT_RECIPE = 0,
		SILVER_COMP = 1,
		HAVE_KITCHEN_WARE = 2,
		HAVE_GUDETAMA = 3,
		ACHIEVEMENT_OPEN = 4,
		GOLD_COMP = 5,
	}

	public enum eEggOpenType
	{
		INVALID = -1,
		ALWAYS_OPEN = 0,
		HAVE_ITEM = 1,
	}
	
	public enum eItemEffectType
	{
		UNKNOWN = 0,
		OPEN_LUNCHBOX,
		OPEN_DICTIONARY,
		OPEN_PUT_GUDETAMA,
		OPEN_LEGENDARY_GUDETAMA,
		OPEN_ROULETTE_STOP,
		OPEN_RARE_SERIF,
		INCREMENT_SERIF_SMOKE,
		SLOWER_ROULETTE,
		OPEN_GACHA,
	}

	public enum eLunchBoxObjectType
	{
		UNKNOWN = 0,
		ALLWAYS_OPEN = 1,
		MAKE_GUDETAMA = 2,
		ACHIEVEMENT_CLEAR = 3,
		SHOP_PURCHASE = 4,
		ACHIEVEMENT_CLEAR_SHOP_PURCHASE = 5,
		OPEN_GACHA = 6,
		OPEN_GACHA_ONE = 7,
	}

	// s_shop_list.open_id: the kind of condition that opens a shop row (User.IsConditionCheck).
	public enum eShopOpenCategory
	{
		ACHIEVEMENT = 9,	// the achievement open_num is cleared
	}

	// Zoom targets of HomeMoveController.TutorialLunchBoxZoom(int flag).
	public static class eBuildingClickScene
	{
		public const int ROOM = 0;		// home position, no zoom
		public const int WIDGET = 1;		// zoom x1.8
		public const int WIDGET_SELL = 2;	// zoom x3
	}

	public enum eTutorialFlagID
	{
		INVALID = -1,
		INTRODUCRION = 0,
		COOKING = 1,
		EGG_TAP = 2,
		SHOP = 3,
		LUNCHBOX = 4,
		LUNCHBOX_HELP = 5,
	}

	public enum eTutorialScene
	{
		INVALID = -1,
		//自己紹介シーン1~10
		INTRODUCTION_1 = 100,
		INTRODUCTION_2 = 101,
		INTRODUCTION_3 = 102,
		INTRODUCTION_4 = 103,
		INTRODUCTION_5 = 104,
		INTRODUCTION_6 = 105,
		INTRODUCTION_7 = 106,
		INTRODUCTION_8 = 107,
		INTRODUCTION_9 = 108,
		INTRODUCTION_10 = 109,
		//料理シーン1~10
		COOKING_1 = 200,
		COOKING_2 = 201,
		COOKING_3 = 202,
		COOKING_4 = 203,
		COOKING_5 = 204,
		COOKING_6 = 205,
		COOKING_7 = 206,
		COOKING_8 = 207,
		COOKING_9 = 208,
		COOKING_10 = 209,
		//料理　レシピ選択シーン
		COOKING_SELECT_RECIPE1 = 250,
		COOKING_SELECT_RECIPE2 = 251,
		COOKING_SELECT_GUDETAMA1 = 252,
		COOKING_SELECT_GUDETAMA2 = 253,
		COOKING_COOKSTART1 = 254,
		COOKING_COOKSTART2 = 255,
		COOKING_WAIT1 = 256,
		COOKING_WAIT2 = 257,
		COOKING_WAIT3 = 258,
		COOKING_WAIT4 = 259,
		COOKING_ROULETTE1 = 260,
		COOKING_ROULETTE2 = 261,
		COOKING_ROULETTE3 = 262,
		COOKING_SUCCESS1 = 263,
		COOKING_SUCCESS2 = 264,
		EGG_TAP_1 = 300,
		EGG_TAP_2 = 301,
		EGG_TAP_3 = 302,
		EGG_TAP_4 = 303,
		EGG_TAP_5 = 304,
		EGG_TAP_6 = 305,
		EGG_TAP_7 = 306,
		EGG_TAP_8 = 307,
		EGG_TAP_9 = 308,
		EGG_TAP_10 = 309,
		EGG_TAP_11 = 310,
		SHOP_1 = 400,
		SHOP_2 = 401,
		SHOP_3 = 402,
		SHOP_4 = 403,
		SHOP_5 = 404,
		SHOP_6 = 405,
		SHOP_7 = 406,
		SHOP_8 = 407,
		SHOP_9 = 408,
		SHOP_10 = 409,
		LUNCHBOX_1 = 500,
		LUNCHBOX_2 = 501,
		LUNCHBOX_3 = 502,
		LUNCHBOX_4 = 503,
		LUNCHBOX_5 = 504,
		LUNCHBOX_6 = 505,
		LUNCHBOX_7 = 506,
		LUNCHBOX_8 = 507,
		LUNCHBOX_9 = 508,
		LUNCHBOX_10 = 509,
		LUNCHBOX_HELP_1 = 600,
		LUNCHBOX_HELP_2 = 601,
		LUNCHBOX_HELP_3 = 602,
		LUNCHBOX_HELP_4 = 603,
		LUNCHBOX_HELP_5 = 604,
		LUNCHBOX_HELP_6 = 605,
		LUNCHBOX_HELP_7 = 606,
		LUNCHBOX_HELP_8 = 607,
		LUNCHBOX_HELP_9 = 608,
		LUNCHBOX_HELP_10 = 609,
	}
	
	public enum AngryLevel
	{
		LEVEL_0,
		LEVEL_1,
		LEVEL_2,
	}

	// ショップカテゴリ
	public enum SHOP_CATEGORY
	{
		UNKONWN,
		KitchenWare,		// 料理器具
		Okazu,		// おかず(卵検索)
		LunchBox,		// ランチボックス
		UsefulItem,		// 便利アイテム	
		IngredientItem,	// 食材アイテム
		Recipe,	// レシピ
		LunchBox_Limit,		// かり
		CookWareLevelUp,	// 料理器具レベルUPアイテム
		RateSerifRateUp,	// セリフ確立アップ付き
		LunchBoxSaveSlotOpen,		// ランチボックスセーブスロット解放アイテム.
		PURCHASE,			// 課金
	}

	// アイテムカテゴリ
	public enum ITEM_CATEGORY
	{
		KitchenWare = 0,
		Ingredient,
		Useful,
		RouletteExemption,
		RouletteDeceleration,
		GpFever,
		Supprize_Ingredient,
		Supprize_Absolutely,
		Gacha_Gudetama,
		Gacha_LunchBoxObject,
		Gacha_Money,
		CookWareLevelUp,
		RareSerifRateUp,
		Gacha_LunchBoxObject_One,
		LunchBoxSaveSlotOpen,
		Num,
	}

	public enum ITEM_ID
	{
		UNKNOWN = 0,
		MANAITA_LV2 = 5000,
		FRYPAN_LV2 = 5001,
		NABE_LV2 = 5002,
		MICROWAVE_LV2 = 5003,
	}

	public static string SERVER_NAME { get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://game-server.example/"; } }

	public static readonly string CONNECTION_ERROR_TITLE = "通信エラー";
	public static readonly string CONNECTION_ERROR_DESC = "通信に失敗しました。\n通信環境のよい場所に移動して\n再度ご確認ください。";

	public static readonly string SAVE_DATA_CLASH_ERROR_TITLE = "セーブデータエラー";
	public static readonly string SAVE_DATA_CLASH_ERROR_DESC = "データが破損しています。\n\u3000ユーザーID：{0}\n\u3000エラーコード：{1}\n弊社サポートまでお問い合わせください。";

	public enum eDiagnosticationImageId
	{
		NONE,
		CHALAZA
	}
	
	public enum eNotificationType
	{
		COOKING_FINISH,
		EGG_ROT,
		MONTHLY_BONUS = 10,
	}
	
	public enum eNotificationId
	{
		INVALID = -1,
		COOKING_FINISH_MANAITA,
		COOKING_FINISH_FRYPAN,
		COOKING_FINISH_NABE,
		COOKING_GURE_MANAITA,
		COOKING_GURE_FRYPAN,
		COOKING_GURE_NABE,
		COOKING_FINISH_MICROWAVE,
		COOKING_GURE_MICROWAVE,
		
		MONTHLY_BONUS = 1000,
	}

	public enum eAchievementRewardType
	{
		UNKNOWN = 0,
		SHOP_OPEN_LUNCHBOX = 1, // ランチボックスオブジェクト獲得権利付き商品のオープン.
		IMMEDIATE_GET_LUNCHBOX = 2, // ランチボックスオブジェクト即時獲得.
		RECIPE_SERCRET_GUDETAMA_OPEN = 3, // レシピ内の隠しグデタマの開放.
		GET_GP = 4, // gp.
		GET_ITEM = 5, // アイテム.
		GET_GOLD_EGG = 6, // 金タマゴ.
	}
	
	/**
	 * 実績のタイプ.
	 * 
	 */
	public enum eAchievementType
	{
		UNKOWN = 0,
		MAKE_EGG_CATEGORY_COUNT = 1,
		DICTIONARY_COMP = 2, // 図鑑コンプリート.
		SERIF_COMP = 3, // 通常セリフコンプリート.
		REA_SERIF_COMP = 4, // レアセリフコンプリート.
		FOODSTUFF_USE_COUNT = 5, // 食材使用回数.
		ACHIEVEMENT_COMP = 6, // 実績コンプリート.
		LOOK_DIAGNOSTICATION = 7, // 診断画像の確認.
		LUNCHBOX_MISSION = 8,		// ランチボックスミッションクリア.
		LUNCHBOX_FINISH = 9,		// ランチボックスが完成した.
		SELECT_GUDETAMA_MAKE_COUNT = 10,	// 選択したタマゴを作った回数
		LOOK_SNS_LOOK = 12,	// the share page was looked at
	}
	
	public enum eAnnounceCategory
	{
		INVALID = 0,
		COOKWARE_OPEN = 1, // 料理器具の開放.
		RECIPE_OPEN = 2, // レシピの開放.
		SECRET_EGG_OPEN = 3, // シークレットたまごの開放.
		SYSTEM_OPEN = 4, // システムの開放.
		LEVEL_UP = 5, // レベルアップ.
		GET_ITEM = 6, // アイテム獲得.
		RECIPE_COMPLETE_SILVER = 7, // レシピコンプシルバー.
		RECIPE_COMPLETE_GOLD = 8, // レシピコンプゴールド.
		GET_LUNCHBOX_OBJECT = 9, // ランチボックスオブジェクトの獲得.
		CLEAR_ACHIEVEMENT = 10, // 実績クリア.
		SILVER_EGG_EXCHANGE = 11, // シルバーの交換.
	}

	// スクロールテキスト種別.
	public enum eScrollTextId
	{
		INVALID = 0,
		FEVER_TIME = 1,
		ROULETTE_USING_BOOST_ITEM = 2,
		ROULETTE_SLOWER_ROULETTE = 3,
		ROULETTE_OVERTIME = 4,
		ROULETTE_USING_BOOST_SUPPRIZE_ITEM = 5,
	}

	// ボイス出現率種別.
	public enum eVoiceRateType
	{
		SERIF_RATE = 1,
		UNIQUE_RATE = 2,
		UNIQUE_RARE_RATE = 3,
		SMOKE_UNIQUE_RATE = 4,
		SMOKE_IMAGE_VOICE_RATE = 5,
		DROP_RATE = 6,
	}

	// ユーザーレビュー完了フラグ.
	public static string FLAG_COMPLETE_USER_REVIEW = "Flag_Complete_User_Review";

	//ローカルストレージIO用.
	
	public static string PersistentDataPath = Application.persistentDataPath;
	public static string DataPath = PersistentDataPath + "/temp";
	public static string AbDataPath = PersistentDataPath + "/data";
	public static readonly string FILE_PASS = "FILE_PASS_PLACEHOLDER";	// key of the account and shop files (User)
	
	
	public enum eUserAgent { UNDEFINED, EDITOR, APP_STORE, GOOGLE_PLAY, AU_MARKET }

	public static eUserAgent GetUserAgent()
	{
		eUserAgent user_agent = eUserAgent.UNDEFINED;
#if UNITY_EDITOR
		user_agent = eUserAgent.EDITOR;
#elif UNITY_ANDROID
		user_agent = eUserAgent.GOOGLE_PLAY;
#elif UNITY_IPHONE
		user_agent= eUserAgent.APP_STORE;
#endif
		
		return user_agent;
	}
	
}
