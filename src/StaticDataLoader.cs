/*
 * Serves the game's static master tables. Each table is loaded lazily from an asset bundle folder
 * named after the current I2 Localization language, then kept in a private static field until
 * StaticDataUnload clears that field. SetUp must run before any table is read, because every
 * property passes ASSET_BUNDLE_DEFAULT_DATA_PATH to ABLoader.Load and that path is empty until
 * SetUp fills it. Most lookup methods scan a table's records in order and return the first match,
 * a filtered array or List, or a fallback such as null, an empty string, 0 or -1 when nothing
 * matches. A few lookups also read player state through a GlobalObject found by tag, so that
 * object must exist in the scene when they run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 静的データの読み込みクラス.
/// 重複防止の為にWrapsは事前にDestroyしておくこと
/// </summary>
public class StaticDataLoader
{
	// 静的データファイルが格納されているパスのデフォルトディレクトリ.
	private const string DEFAULT_DATA_PATH = "/s_gamedatas/" ;

	/// <summary>
	/// Cache for the GlobalObject component. The globalObject property fills it on first use, and
	/// StaticDataUnload never resets it.
	/// </summary>
	private static GlobalObject mGlobalObject ;
	
	/// <summary>
	/// 各静的データ実体.
	/// get時内部インスタンスの生成がされていなければファイルをLoadする
	/// </summary>
	#region 安息Data
	private static s_constants mConstants;				// 各種定数.
	private static s_common_text mCommonTextData;		// common text.
	private static s_system_text mSystemTextData;		// system text.
	private static s_agreement mAgreement ;				// 同意文書.
	private static s_privacy_text mPrivacy ;			// プライバシー文書.
	private static s_special_commercial_code mSpecialCommercialCode ;// 特商法表記文書.
	private static s_fund_suttlement_text mFundSuttlementText;// 資金決済法.
	#endregion

	#region たまもっちData
	/// <summary>
	/// Egg records sit behind the private s_Egg property. Code outside this class reaches them only
	/// through GetEggDatas and the egg lookup methods below, and some of those filter by the user's
	/// items.
	/// </summary>
	private static s_egg mEggData;						// たま実体.
	private static s_egg_name mEggNameData;				// たま名前.
	private static s_egg_explain mEggExplainData;		// たま説明文.
	private static s_select_recipe_menu_pos mSelectRecipePos;// レシピ選択メニュー位置情報.
	private static s_select_gudetama_menu_pos mSelectGudetamaPos;// たまもっち選択メニュー位置情報.
	private static s_nend_pos mNendPos;                   // nend位置情報
	private static s_select_gudetama_menu_scale mSelectGudetamaMenuScale ;// たまもっち選択メニストリ倍率.
	private static s_food_stuff_positions mFoodStuffPositions;// 食材の位置情報.
	/// <summary>
	/// Recipe records sit behind the private s_CookingRecipes property. Code outside this class
	/// reads them through GetRecipeDatas and the recipe lookups below.
	/// </summary>
	private static s_cooking_recipes mCookingRecipeDatas;// レシピデータ.
	private static s_cooking_rate mCookingRate ;		// 自作レシピの確率.
	private static s_cookware_name mCookwareName;		// 調理器具の名前.
	private static s_need_open_recipes mNeedOpenRecipes ;// 開放に必要なレシピ.

	#endregion

	#region アイテムData
	private static s_foodstuff mFoodStuff ;				// 食材リスト.
	private static s_spall_datas mSpallDatas ;			// 金卵とスパル対応表.
	private static s_egg_spall_text mEggSpallText ;		// 金卵会話のテキスト.

	private static s_item_lists mItemList ;				// アイテムリスト.
	private static s_item_name mItemNameDatas ;			// アイテムの名前.
	private static s_item_explain mItemExplainDatas ;	// アイテムの説明文.
	private static s_usefulitem_rate mUsefulItemDatas ; // 有効活用したときのドロップ確率
	
	private static s_get_GP mGpDatas ;					// たま、金卵GPの入手量.
	
	#endregion

	#region 会話データ
	private static s_voice_rate mVoiceRate ;			// ボイスのロットリスト.
	private static s_random_voice_list mSerifDatas ;	// たまもっち会話データ.
	private static s_image_voice mImageVoice;			// 画像連動会話.
	private static s_tap_voice_second mTapVoiceSecond;	// 一定時間経過ときのタップ会話.
	#endregion
	#region タマ次郎Data
	private static s_rebirth_rate mRebirthRate ;		// 転生確率.
	#endregion
	#region パル子
	private static s_failure_item_rate mFailureItemRate ;// 失敗時アイテムの排出確率
	private static s_paru_item_select_rate mParuItemRate;// パル子のアイテム抽選テーブル
	#endregion
	#region おならData
	private static s_smoke_voice_time mSmokeVoiceTime ;	// 屁のサイズ別発声時間.
	#endregion
	#region ヘルプData
	private static s_help_datas mHelpDatas ;			// ヘルプのデータ.
	private static s_help_title mHelpTitleTexts ;		// ヘルプのタイトル.
	private static s_helps mHelpTexts ;					// ヘルプの説明文.
	#endregion
	#region カテゴリーData
	private static s_achievement mAchievement ;			// 実績データ.
	private static s_achievement_reward_datas mAchievementRewardDatas;// 実績報酬データ.
	private static s_achievement_explain mAchievementExplain ; // 実績説明文.
	private static s_achievement_category_name mAchievementCategoryName; // 実績のカテゴリー名.
	#endregion
	#region 弁当箱Data
	private static s_lunchbox_objects mLunchBoxObjects ;// 弁当に入るオブジェクト
	private static s_lunchbox_object_name mLunchBoxObjectName ;// 名前
	private static s_lunchbox_object_explain mLunchBoxObjectExplain ;// 説明
	private static s_lunchbox_colliders mLunchBoxColliders;// 当たり判定Data
	private static s_lunchbox_limit_price mLunchBoxLimitPrice ;// お弁当オブジェクトの設置数
	#endregion
	#region その他オブジェクト
	private static s_serif_smoke_pos mSerifSmokePos ;	// 吹き出し配置座標
	#endregion
	#region ショップData
	private static s_shop_list mShopList ;				// ショップの商品data
	private static s_shop_open_explain mShopOpenExplain ;// ショップの解放条件説明文		
	#endregion

	#region サーチゲームData
	private static s_diagnostication mDiagnostication ; // ゲームのデータ
	private static s_diagnostication_text mDiagnosticationText ;		// サーチゲームの説明文
	#endregion

	#region 占い
	private static s_divinations mDivinations ;		// 占いのデータ
	private static s_divination_text mDivinationsText;	// 占いのテキスト
	#endregion
	#region チュートリアル関連
	private static s_tutorial mTutorial ;			// チュートリアルData
	private static s_tutorial_flag mTutorialFlag ;	// フラグ名Data
	private static s_tutorial_text mTutorialText ;	// メッセージ
	#endregion
	#region ガチャ
	private static s_roulette mRoulette;
	#endregion
	#region お知らせ
	private static s_announce mAnnounce;				// お知らせのトリガーとIDデータ
	private static s_announce_text mAnnounceTexts;		// お知らせのデータ
	private static s_notification_text mNotificationTexts;//ハテナマークから表示されるお知らせ
	#endregion
	#region スクロールテキスト
	private static s_scroll_text mScrollText ;
	#endregion
	#region livence
	private static s_licence_text mLicenceText ;
	#endregion
	#region レシピ名テキスト
	private static s_recipe_name mRecipeName ;
	#endregion

	#region アセットバンドルデータ
	private static s_ab_atlases mAbAtlases ;			// ABアトラスデータ
	private static s_ab_voices mAbVoices ;				// ABボイスデータ
	#endregion

	#region Nend広告データ
	private static s_ad_nend_data mAdNendData ;			// 広告データ
	#endregion

	#region リフォームデータ
	private static s_reform_objects mReformObjects ;	// リフォームオブジェクトデータ
	private static s_reform_events mReformEvents ;		// リフォームイベントデータ
	#endregion

	#region event_bgm
	private static s_event_bgm mEventBGM ;
	#endregion

	/// <summary>
	/// GlobalObject参照プロパティ.
	/// </summary>
	private static GlobalObject globalObject
	{
		get
		{
			// The tag search runs only while the cached field compares equal to null. Every later
			// call reuses the same component.
			if( mGlobalObject == null )
			{
				// FindGameObjectWithTag returns null when no object carries the tag. Reading a
				// user-dependent lookup before the GlobalObject exists therefore ends in a
				// NullReferenceException on the GetComponent call.
				mGlobalObject = GameObject.FindGameObjectWithTag( "GlobalObject" ).GetComponent<GlobalObject>();
			}
			return mGlobalObject;
		}
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	private static string ASSET_BUNDLE_DEFAULT_DATA_PATH = string.Empty ;
	/// <summary>
	/// Builds the bundle folder from the active language code. A code of "ja" gives
	/// "StaticData/ja/s_gamedatas". Tables already cached keep the language they were loaded in.
	/// After a language switch, call StaticDataUnload first and then SetUp, so that the next
	/// property access reloads from the new folder.
	/// </summary>
	public static void SetUp()
	{
		ASSET_BUNDLE_DEFAULT_DATA_PATH = "StaticData/" + I2.Loc.LocalizationManager.CurrentLanguageCode + "/s_gamedatas";

	}

	/// <summary>
	/// 定数データ参照プロパティ.
	/// </summary>
	public static s_constants s_Constants
	{
		get
		{
			// Every table property below follows this pattern: load on first access, then return
			// the cached object. If ABLoader.Load hands back null, the field stays null and the
			// next access tries the load again.
			if( mConstants == null )
			{
				mConstants = ABLoader.Load<s_constants>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_constants" );
			}
			return mConstants;
		}
	}

	/// <summary>
	/// 共通文言参照プロパティ.
	/// </summary>
	public static s_common_text s_CommonText
	{
		get
		{
			if( mCommonTextData == null )
			{
				mCommonTextData = ABLoader.Load<s_common_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_common_text" );
			}
			return mCommonTextData;
		}
	}

	/// <summary>
	/// システム文言参照プロパティ.
	/// </summary>
	public static s_system_text s_SystemText
	{
		get
		{
			if( mSystemTextData == null )
			{
				mSystemTextData = ABLoader.Load<s_system_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_system_text" );
			}

			return mSystemTextData;
		}
	}
	/// <summary>
	/// 同意文書参照プロパティ.
	/// </summary>
	public static s_agreement s_Agreement
	{
		get
		{
			if( mAgreement == null )
			{
				mAgreement = ABLoader.Load<s_agreement>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_agreement" );
			}
			
			return mAgreement;
		}
	}
	/// <summary>
	/// プライバシー文書参照プロパティ.
	/// </summary>
	public static s_privacy_text s_Privacy
	{
		get
		{
			if( mPrivacy == null )
			{
				mPrivacy = ABLoader.Load<s_privacy_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_privacy_text" );
			}
			return mPrivacy;
		}
	}


	/// <summary>
	/// 特商法表記文書参照プロパティ.
	/// </summary>
	public static s_special_commercial_code s_SecialCommercialCode
	{
		get
		{
			if( mSpecialCommercialCode == null )
			{
				mSpecialCommercialCode = ABLoader.Load<s_special_commercial_code>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_special_commercial_code" );
			}
			return mSpecialCommercialCode;
		}
	}
	/// <summary>
	/// 資金決済法参照プロパティ.
	/// </summary>
	public static s_fund_suttlement_text s_FundSuttlementText
	{
		get
		{
			if( mFundSuttlementText == null )
			{
				mFundSuttlementText = ABLoader.Load<s_fund_suttlement_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_fund_suttlement_text" );
			}
			return mFundSuttlementText;
		}
	}
	/// <summary>
	/// のまデータ参照プロパティ.
	/// </summary>
	private static s_egg s_Egg
	{
		get
		{
			// This property is private, unlike most table properties here. Its records leave the
			// class only through the egg methods, which apply the HAVE_ITEM and attribute filters
			// where needed.
			if( mEggData == null )
			{
				mEggData = ABLoader.Load<s_egg>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_egg" );
			}
			return mEggData;
		}
	}
	/// <summary>
	/// たま名データ参照プロパティ.
	/// </summary>
	public static s_egg_name s_EggName
	{
		get
		{
			if( mEggNameData == null )
			{
				mEggNameData = ABLoader.Load<s_egg_name>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_egg_name" );
			}
			return mEggNameData;
		}
	}
	/// <summary>
	/// たま説明文データ参照プロパティ.
	/// </summary>
	public static s_egg_explain s_EggExplain
	{
		get
		{
			if( mEggExplainData == null )
			{
				mEggExplainData = ABLoader.Load<s_egg_explain>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_egg_explain" );
			}
			return mEggExplainData;
		}
	}
	/// <summary>
	/// 調理器具のメニューの座標プロパティ.
	/// </summary>
	public static s_select_recipe_menu_pos s_SelectRecipeMenuPos
	{
		get
		{
			if( mSelectRecipePos == null )
			{
				mSelectRecipePos = ABLoader.Load<s_select_recipe_menu_pos>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_select_recipe_menu_pos" );
			}
			
			return mSelectRecipePos;
		}
	}
	/// <summary>
	/// よまもっち選択メニュー位置プロパティ参照プロパティ.
	/// </summary>
	public static s_select_gudetama_menu_pos s_SelectGudetamaMenuPos
	{
		get
		{
			if( mSelectGudetamaPos == null )
			{
				mSelectGudetamaPos = ABLoader.Load<s_select_gudetama_menu_pos>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_select_gudetama_menu_pos" );
			}
			return mSelectGudetamaPos;
		}
	}

	/// <summary>
	/// nend 
	/// </summary>
	public static s_nend_pos s_Nend_pos
	{
		get
		{
			if( mNendPos == null )
			{
				mNendPos = ABLoader.Load<s_nend_pos>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_nend_pos" );
			}
			return mNendPos;
		}
	}

	/// <summary>
	/// たまもっち選択メニュー倍率プロパティ参照プロパティ.
	/// </summary>
	public static s_select_gudetama_menu_scale s_SelectGudetamaMenuScale
	{
		get
		{
			if( mSelectGudetamaMenuScale == null )
			{
				mSelectGudetamaMenuScale = ABLoader.Load<s_select_gudetama_menu_scale>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_select_gudetama_menu_scale" );
			}
			return mSelectGudetamaMenuScale;
		}
	}
	/// <summary>
	/// 食材位置データ参照プロパティ.
	/// </summary>
	public static s_food_stuff_positions s_FoodStuffPositions
	{
		get
		{
			if( mFoodStuffPositions == null )
			{
				mFoodStuffPositions = ABLoader.Load<s_food_stuff_positions>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_food_stuff_positions" );
			}
			return mFoodStuffPositions;
		}
	}

	/// <summary>
	/// レシピデータ参照プロパティ.
	/// </summary>
	private static s_cooking_recipes s_CookingRecipes
	{
		get
		{
			// Private like s_Egg. GetRecipeDatas returns this table's records array itself, so
			// outside code still holds the live cached array.
			if( mCookingRecipeDatas == null )
			{
				mCookingRecipeDatas = ABLoader.Load<s_cooking_recipes>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_cooking_recipes" );
			}
			return mCookingRecipeDatas;
		}
	}
	/// <summary>
	/// 自作レシピの確率参照プロパティ.
	/// </summary>
	public static s_cooking_rate s_CookingRate
	{
		get
		{
			if( mCookingRate == null )
			{
				mCookingRate = ABLoader.Load<s_cooking_rate>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_cooking_rate" );
			}
			return mCookingRate;
		}
	}
	/// <summary>
	/// 調理器具データ参照プロパティ.
	/// </summary>
	public static s_cookware_name s_CookwareName
	{
		get
		{
			if( mCookwareName == null )
			{
				mCookwareName = ABLoader.Load<s_cookware_name>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_cookware_name" );
			}
			return mCookwareName;
		}
	}

	/// <summary>
	/// 開放に必要なレシピ参照プロパティ.
	/// </summary>
	public static s_need_open_recipes s_NeedOpenRecipes
	{
		get
		{
			if( mNeedOpenRecipes == null )
			{
				mNeedOpenRecipes = ABLoader.Load<s_need_open_recipes>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_need_open_recipes" );
			}
			return mNeedOpenRecipes;
		}
	}

	/// <summary>
	/// 食材データ参照プロパティ
	/// </summary>
	public static s_foodstuff s_FoodStuff
	{
		get
		{
			if( mFoodStuff == null )
			{
				mFoodStuff = ABLoader.Load<s_foodstuff>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_foodstuff" );
			}
			return mFoodStuff;
		}
	}
	/// <summary>
	/// 金卵とスパルの分数対応表参照プロパティ
	/// </summary>
	public static s_spall_datas s_SpallDatas
	{
		get
		{
			if( mSpallDatas == null )
			{
				mSpallDatas = ABLoader.Load<s_spall_datas>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_spall_datas" );
			}
			return mSpallDatas;
		}
	}
	/// <summary>
	/// 金卵会話データ参照プロパティ
	/// </summary>
	public static s_egg_spall_text s_EggSpallText
	{
		get
		{
			if( mEggSpallText == null )
			{
				mEggSpallText = ABLoader.Load<s_egg_spall_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_egg_spall_text" );
			}
			
			return mEggSpallText;
		}
	}

	/// <summary>
	/// アイテムリスト参照プロパティ
	/// </summary>
	public static s_item_lists s_ItemLists
	{
		get
		{
			if( mItemList == null )
			{
				mItemList = ABLoader.Load<s_item_lists>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_item_lists" );
			}
			return mItemList;
		}
	}

	/// <summary>
	/// アイテム名データリスト参照プロパティ
	/// </summary>
	public static s_item_name s_ItemName
	{
		get
		{
			if( mItemNameDatas == null )
			{
				mItemNameDatas = ABLoader.Load<s_item_name>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_item_name" );
			}
			return mItemNameDatas;
		}
	}

	/// <summary>
	/// アイテム説明文データリスト参照プロパティ
	/// </summary>
	public static s_item_explain s_ItemExplain
	{
		get
		{
			if( mItemExplainDatas == null )
			{
				mItemExplainDatas = ABLoader.Load<s_item_explain>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_item_explain" );
			}
			return mItemExplainDatas;
		}
	}
	/// <summary>
	/// 有効アイテムの確立プロパティ参照プロパティ
	/// </summary>
	public static s_usefulitem_rate s_UsefulItemRate
	{
		get
		{
			if( mUsefulItemDatas == null )
			{
				mUsefulItemDatas = ABLoader.Load<s_usefulitem_rate>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_usefulitem_rate" );
			}
			return mUsefulItemDatas;
		}
	}
	/// <summary>
	/// GP取得量データ参照プロパティ
	/// </summary>
	public static s_get_GP s_GetGP
	{
		get
		{
			if( mGpDatas == null )
			{
				mGpDatas = ABLoader.Load<s_get_GP>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_get_GP" );
			}
			return mGpDatas;
		}
	}
	/// <summary>
	/// ボイスレート参照プロパティ.
	/// </summary>
	public static s_voice_rate s_VoiceRate
	{
		get
		{
			if( mVoiceRate == null )
			{
				mVoiceRate = ABLoader.Load<s_voice_rate>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_voice_rate" );
			}
			return mVoiceRate;
		}
	}
	/// <summary>
	/// たまもっち会話データ
	/// </summary>
	public static s_random_voice_list s_RandomVoiceList
	{
		get
		{
			if( mSerifDatas == null )
			{
				mSerifDatas = ABLoader.Load<s_random_voice_list>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_random_voice_list" );
			}
			return mSerifDatas;
		}
	}

	/// <summary>
	/// 画像連動会話データ
	/// </summary>
	public static s_image_voice s_ImageVoice
	{
		get
		{
			if( mImageVoice == null )
			{
				mImageVoice = ABLoader.Load<s_image_voice>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_image_voice" );
			}
			return mImageVoice;
		}
	}

	/// <summary>
	/// 一定時間経過タップ会話
	/// </summary>
	public static s_tap_voice_second s_TapVoiceSecond
	{
		get
		{
			if( mTapVoiceSecond == null )
			{
				mTapVoiceSecond = ABLoader.Load<s_tap_voice_second>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_tap_voice_second" );
			}
			return mTapVoiceSecond;
		}
	}

	/// <summary>
	/// 転生確立プロパティ
	/// </summary>
	public static s_rebirth_rate s_RebirthRate
	{
		get
		{
			if( mRebirthRate == null )
			{
				mRebirthRate = ABLoader.Load<s_rebirth_rate>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_rebirth_rate" );
			}
			return mRebirthRate;
		}
	}

	/// <summary>
	/// 失敗時アイテム排出確率
	/// </summary>	
	public static s_failure_item_rate s_FailureItemRate
	{
		get
		{
			if( mFailureItemRate == null )
			{
				mFailureItemRate = ABLoader.Load<s_failure_item_rate>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_failure_item_rate" );
			}
			return mFailureItemRate;
		}
	}
	/// <summary>
	/// パル子アイテム抽選テーブル
	/// </summary>	
	public static s_paru_item_select_rate s_ParuItemRate
	{
		get
		{
			if( mParuItemRate == null )
			{
				mParuItemRate = ABLoader.Load<s_paru_item_select_rate>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_paru_item_select_rate" );
			}
			return mParuItemRate;
		}
	}
	/// <summary>
	/// 屁のサイズ別発声時間参照プロパティ
	/// </summary>
	public static s_smoke_voice_time s_SmokeVoiceTime
	{
		get
		{
			if( mSmokeVoiceTime == null )
			{
				mSmokeVoiceTime = ABLoader.Load<s_smoke_voice_time>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_smoke_voice_time" );
			}
			return mSmokeVoiceTime;
		}
	}
	/// <summary>
	/// ヘルプデータ参照プロパティ
	/// </summary>
	public static s_help_datas s_HelpDatas
	{
		get
		{
			if( mHelpDatas == null )
			{
				mHelpDatas = ABLoader.Load<s_help_datas>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_help_datas" );
			}
			return mHelpDatas;
		}
	}
	
	/// <summary>
	/// ヘルプのタイトル文データ
	/// </summary>
	public static s_help_title s_HelpTitleTexts
	{
		get
		{
			if( mHelpTitleTexts == null )
			{
				mHelpTitleTexts = ABLoader.Load<s_help_title>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_help_title" );
			}
			return mHelpTitleTexts;
		}
	}
	
	/// <summary>
	/// ヘルプの説明文データ
	/// </summary>
	public static s_helps s_HelpTexts
	{
		get
		{
			if( mHelpTexts == null )
			{
				mHelpTexts = ABLoader.Load<s_helps>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_helps" );
			}
			return mHelpTexts;
		}
	}

	/// <summary>
	/// 実績データ参照プロパティ
	/// </summary>
	public static s_achievement s_Achievement
	{
		get
		{
			if( mAchievement == null )
			{
				mAchievement = ABLoader.Load<s_achievement>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_achievement" );
			}
			return mAchievement;
		}
	}

	/// <summary>
	/// 実績報酬データ参照プロパティ
	/// </summary>
	public static s_achievement_reward_datas s_AchievementRewardDatas
	{
		get
		{
			if( mAchievementRewardDatas == null )
			{
				mAchievementRewardDatas = ABLoader.Load<s_achievement_reward_datas>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_achievement_reward_datas" );
			}
			return mAchievementRewardDatas;
		}
	}

	/// <summary>
	/// 実績説明文参照プロパティ
	/// </summary>
	public static s_achievement_explain s_AchievementExplain
	{
		get
		{
			if( mAchievementExplain == null )
			{
				mAchievementExplain = ABLoader.Load<s_achievement_explain>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_achievement_explain" );
			}
			return mAchievementExplain;
		}
	}

	public static s_achievement_category_name s_AchievementCategoryName
	{
		get 
		{
			if( mAchievementCategoryName == null )
			{
				mAchievementCategoryName = ABLoader.Load<s_achievement_category_name>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_achievement_category_name" );
			}
			return mAchievementCategoryName;
		}
	}
	/// <summary>
	/// 弁当箱オブジェクトデータプロパティ
	/// </summary>
	public static s_lunchbox_objects s_LunchBoxObjects
	{
		get
		{
			if( mLunchBoxObjects == null )
			{
				mLunchBoxObjects = ABLoader.Load<s_lunchbox_objects>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_lunchbox_objects" );
			}
			return mLunchBoxObjects;
		}
	}
	/// <summary>
	/// 弁当箱オブジェクトの名前データ
	/// </summary>
	public static s_lunchbox_object_name s_LunchBoxObjectName
	{
		get
		{
			if( mLunchBoxObjectName == null )
			{
				mLunchBoxObjectName = ABLoader.Load<s_lunchbox_object_name>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_lunchbox_object_name" );
			}
			return mLunchBoxObjectName;
		}
	}
	/// <summary>
	/// 弁当箱オブジェクトの説明文
	/// </summary>
	public static s_lunchbox_object_explain s_LunchBoxObjectExplain
	{
		get
		{
			if( mLunchBoxObjectExplain == null )
			{
				mLunchBoxObjectExplain = ABLoader.Load<s_lunchbox_object_explain>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_lunchbox_object_explain" );
			}
			return mLunchBoxObjectExplain;
		}
	}
	/// <summary>
	/// 弁当箱オブジェクトの当たり判定
	/// </summary>
	public static s_lunchbox_colliders s_LunchBoxColliders
	{
		get
		{
			if( mLunchBoxColliders == null )
			{
				mLunchBoxColliders = ABLoader.Load<s_lunchbox_colliders>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_lunchbox_colliders" );
			}
			return mLunchBoxColliders;
		}
	}
	/// <summary>
	/// 弁当箱オブジェクトの設置可能数
	/// </summary>
	public static s_lunchbox_limit_price s_LunchBoxLimitPrice
	{
		get
		{
			if( mLunchBoxLimitPrice == null )
			{
				mLunchBoxLimitPrice = ABLoader.Load<s_lunchbox_limit_price>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_lunchbox_limit_price" );
			}
			return mLunchBoxLimitPrice;
		}
	}
	/// <summary>
	/// 吹き出しのポジション
	/// </summary>
	public static s_serif_smoke_pos s_SerifSmokePos
	{
		get
		{
			if( mSerifSmokePos == null )
			{
				mSerifSmokePos = ABLoader.Load<s_serif_smoke_pos>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_serif_smoke_pos" );
			}
			return mSerifSmokePos;
		}
	}
	/// <summary>
	/// ショップリストデータ
	/// </summary>
	public static s_shop_list s_ShopList
	{
		get
		{
			if( mShopList == null )
			{
				mShopList = ABLoader.Load<s_shop_list>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_shop_list" );
			}
			return mShopList;
		}
	}
	/// <summary>
	/// ショップの解放条件説明文データ
	/// </summary>
	public static s_shop_open_explain s_ShopOpenExplain
	{
		get
		{
			if( mShopOpenExplain == null )
			{
				mShopOpenExplain = ABLoader.Load<s_shop_open_explain>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_shop_open_explain" );
			}
			return mShopOpenExplain;
		}
	}


	/// <summary>
	/// サーチゲーム参照プロパティ
	/// </summary>
	public static s_diagnostication s_Diagnostication
	{
		get
		{
			if( mDiagnostication == null )
			{
				mDiagnostication = ABLoader.Load<s_diagnostication>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_diagnostication" );
			}
			return mDiagnostication;
		}
	}
	
	/// <summary>
	/// サーチゲーム文データ参照プロパティ
	/// </summary>
	public static s_diagnostication_text s_DiagnosticationText
	{
		get
		{
			if( mDiagnosticationText == null )
			{
				mDiagnosticationText = ABLoader.Load<s_diagnostication_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_diagnostication_text" );
			}
			return mDiagnosticationText;
		}
	}
	/// <summary>
	/// 占いデータ
	/// </summary>
	public static s_divinations s_Divinations
	{
		get
		{
			if( mDivinations == null )
			{
				mDivinations = ABLoader.Load<s_divinations>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_divinations" );
			}
			return mDivinations;
		}
	}
	
	/// <summary>
	/// 占い文データ参照プロパティ
	/// </summary>
	public static s_divination_text s_DivinationsText
	{
		get
		{
			if( mDivinationsText == null )
			{
				mDivinationsText = ABLoader.Load<s_divination_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_divination_text" );
			}
			return mDivinationsText;
		}
	}

	/// <summary>
	/// チュートリアル参照プロパティ
	/// </summary>
	public static s_tutorial s_Tutorial
	{
		get
		{
			if( mTutorial == null )
			{
				mTutorial = ABLoader.Load<s_tutorial>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_tutorial" );
			}
			return mTutorial;
		}
	}

	/// <summary>
	/// フラグ参照プロパティ
	/// </summary>
	public static s_tutorial_flag s_TutorialFlag
	{
		get
		{
			if( mTutorialFlag == null )
			{
				mTutorialFlag = ABLoader.Load<s_tutorial_flag>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_tutorial_flag" );
			}
			return mTutorialFlag;
		}
	}

	/// <summary>
	/// メッセージ参照プロパティ
	/// </summary>
	public static s_tutorial_text s_TutorialText
	{
		get
		{
			if( mTutorialText == null )
			{
				mTutorialText = ABLoader.Load<s_tutorial_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_tutorial_text" );
			}
			return mTutorialText;
		}
	}

	/// <summary>
	/// ガチャ関連
	/// </summary>
	public static s_roulette s_Roulette
	{
		get
		{
			if( mRoulette == null )
			{
				mRoulette = ABLoader.Load<s_roulette>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_roulette" );
			}
			return mRoulette;
		}
	}

	/// <summary>
	/// Announce trigger rows. GetAnnounceTextIdByItemEffectId and GetAnnounceTextIdByCategoryId
	/// both read these rows and map them to an announce_text id.
	/// </summary>
	public static s_announce s_Announce
	{
		get
		{
			if( mAnnounce == null )
			{
				mAnnounce = ABLoader.Load<s_announce>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_announce" );
			}
			return mAnnounce;
		}
	}

	public static s_announce_text s_AnnounceTexts
	{
		get
		{
			if( mAnnounceTexts == null )
			{
				mAnnounceTexts = ABLoader.Load<s_announce_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_announce_text" );
			}
			return mAnnounceTexts;
		}
	}

	public static s_notification_text s_notificationTexts
	{
		get
		{
			if( mNotificationTexts == null )
			{
				mNotificationTexts = ABLoader.Load<s_notification_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_notification_text" );
			}
			return mNotificationTexts;
		}
	}
	
	public static s_scroll_text s_scrollText
	{
		get
		{
			if( mScrollText == null )
			{
				mScrollText = ABLoader.Load<s_scroll_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_scroll_text" );
			}
			return mScrollText;
		}
	}

	public static s_licence_text s_LicenceText
	{
		get
		{
			if( mLicenceText == null )
			{
				mLicenceText = ABLoader.Load<s_licence_text>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_licence_text" );
			}
			return mLicenceText;
		}
	}

	public static s_recipe_name s_RecipeName
	{
		get
		{
			if( mRecipeName == null )
			{
				mRecipeName = ABLoader.Load<s_recipe_name>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_recipe_name" );
			}
			return mRecipeName;
		}
	}

	/// <summary>
	/// Atlas rows grouped by id. GetABAtlasNamesById collects them, and SetItemSprite uses them to
	/// load shop icons.
	/// </summary>
	public static s_ab_atlases s_AbAtlases
	{
		get
		{
			if( mAbAtlases == null )
			{
				mAbAtlases = ABLoader.Load<s_ab_atlases>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_ab_atlases" );
			}
			return mAbAtlases;
		}
	}
	
	public static s_ab_voices s_AbVoices
	{
		get
		{
			if( mAbVoices == null )
			{
				mAbVoices = ABLoader.Load<s_ab_voices>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_ab_voices" );
			}
			return mAbVoices;
		}
	}

	public static s_ad_nend_data s_AdNendData
	{
		get
		{
			if( mAdNendData == null )
			{
				mAdNendData = ABLoader.Load<s_ad_nend_data>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_ad_nend_data" );
			}
			return mAdNendData;
		}
	}

	public static s_reform_objects s_ReformObjects
	{
		get
		{
			if( mReformObjects == null )
			{
				mReformObjects = ABLoader.Load<s_reform_objects>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_reform_objects" );
			}
			return mReformObjects;
		}
	}

	public static s_reform_events s_ReformEvents
	{
		get
		{
			if( mReformEvents == null )
			{
				mReformEvents = ABLoader.Load<s_reform_events>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_reform_events" );
			}
			return mReformEvents;
		}
	}

	public static s_event_bgm s_EventBGM
	{
		get
		{
			if( mEventBGM == null )
			{
				mEventBGM = ABLoader.Load<s_event_bgm>( ASSET_BUNDLE_DEFAULT_DATA_PATH , "s_event_bgm" );
			}
			return mEventBGM;
		}
	}
	

	/// <summary>
	/// オブジェクト削除
	/// </summary>
	/// <param name="_object"></param>
	public static void UnloadObject( UnityEngine.Object _object )
	{
		// The log call runs before the null check, so a null argument still writes a log line.
		// Only non-null objects reach Resources.UnloadAsset.
		Debug.Log( _object );
		if( _object != null )
		{
			Resources.UnloadAsset( _object );
		}
	}

	/// <summary>
	/// static保持しているものをすべてアンロード
	/// </summary>
	public static void StaticDataUnload()
	{

		// Nulling a field makes its property reload from ASSET_BUNDLE_DEFAULT_DATA_PATH on the
		// next access. Calling SetUp between this and that access therefore picks up a new
		// language. Only the references are dropped; UnloadObject is not called on them. Fields
		// not assigned here keep their cached objects: mNendPos, mTapVoiceSecond,
		// mAchievementCategoryName, mLunchBoxColliders, mLunchBoxLimitPrice, mNotificationTexts,
		// mAbAtlases, mAbVoices, mGlobalObject, mGpData and mUserLevel.
		mConstants = null ;
		mCommonTextData = null ;
		mSystemTextData = null ;
		mSpecialCommercialCode = null ;
		mFundSuttlementText = null;

		mAgreement = null ;
		mPrivacy = null ;
		mEggData = null;
		mEggNameData = null;
		mEggExplainData = null ;
		mSelectRecipePos = null;
		mSelectGudetamaPos = null ;
		mSelectGudetamaMenuScale = null ;
		mFoodStuffPositions = null;
		mCookingRecipeDatas = null ;
		mCookingRate = null;
		mCookwareName = null;
		mNeedOpenRecipes = null ;
		mFoodStuff = null ;
		mItemList = null ;
		mItemNameDatas = null ;
		mItemExplainDatas = null ;
		mUsefulItemDatas = null ;
		mGpDatas = null ;
		mVoiceRate = null;
		mSerifDatas = null ;
		mImageVoice = null ;
		mRebirthRate = null;
		mFailureItemRate = null ;
		mParuItemRate = null ;
		mSmokeVoiceTime = null ;
		mHelpTexts = null ;
		mHelpTitleTexts = null ;
		mHelpDatas = null ;
		mAchievement = null ;
		mAchievementRewardDatas = null;
		mAchievementExplain = null ;
		mLunchBoxObjects = null ;
		mLunchBoxObjectName = null ;
		mLunchBoxObjectExplain = null ;
		mSerifSmokePos = null ;
		mShopList = null ;
		mShopOpenExplain = null ;
		mDiagnostication = null ;
		mDiagnosticationText = null ;
		mDivinations = null ;
		mDivinationsText = null ;
		mTutorial = null ;
		mTutorialFlag = null ;
		mTutorialText = null ;
		mRoulette = null;
		mAnnounce = null;
		mAnnounceTexts = null;
		mRecipeName = null;
		mSpallDatas = null;
		mEggSpallText = null;
		mScrollText = null;
		mLicenceText = null;
		mAdNendData = null;
		mReformObjects = null;
		mReformEvents = null;
		mEventBGM = null;
	}

	/// <summary>
	/// Idから定数の値を参照する.
	/// </summary>
	/// <returns>The constanst by identifier.</returns>
	/// <param name="id">Identifier.</param>
	public static int GetConstantById( int id )
	{
		// Linear scan that returns the first record whose id matches. A missing id returns -1,
		// which a caller cannot tell apart from a stored value of -1.
		foreach( var record in s_Constants.records )
		{
			if( id == record.id )
			{
				return record.value ;
			}
		}
		return -1 ;
	}

	public static string GetCommonTextByKey( string _key )
	{
		// This guard catches a failed load and returns an empty string. While the table stays
		// null, each access through the property tries the load again.
		if( s_CommonText == null )
		{
			return string.Empty;
		}
		foreach( var record in s_CommonText.records )
		{
			if( _key == record.key )
			{
				// TrimEnd drops trailing whitespace. Then the two-character text backslash-n
				// stored in the table becomes a real line break. A stored "Line1\nLine2 " with a
				// literal backslash comes back as Line1, a newline, Line2. Keys are compared with
				// ordinal string equality.
				return record.Text.TrimEnd().Replace("\\n", "\n" );
			}
		}
		return string.Empty;
	}

	public static string GetSystemTextByKey( string _key )
	{
		if( s_SystemText == null )
		{
			return string.Empty;
		}
		foreach( var record in s_SystemText.records )
		{
			if( _key == record.key )
			{
				// Applies the same trimming and newline conversion as GetCommonTextByKey, but
				// against the system text table. A missing table or key gives an empty string.
				return record.Text.TrimEnd().Replace("\\n", "\n" );
			}
		}
		return string.Empty;
	}


	/// <summary>
	/// たまもっちデータを返却.
	/// </summary>
	/// <returns>The egg datas.</returns>
	public static s_egg.Record[] GetEggDatas()
	{
		// Returns the cached records array itself, not a new one. Writing into it changes what
		// every later egg lookup sees until StaticDataUnload clears the cache.
		return s_Egg.records ;
	}



	/// <summary>
	/// egg_idからたまもっちデータを取得する.
	/// </summary>
	/// <param name="id">レシピID.</param>
	public static s_egg.Record GetEggDataById( int id )
	{
		// Returns the first egg whose egg_id matches, or null when there is none. The id here is
		// the egg id, not a recipe id.
		foreach( var record in s_Egg.records )
		{
			if( id == record.egg_id )
			{
				return record ;
			}
		}
		return null ;
	}


	
	/// <summary>
	/// recipe_idからたまデータを取得する.
	/// 受け取急っていないたまは除外する
	/// </summary>
	/// <param name="id">recipe_id</param>
	/// <param name="attribute">属性</param>
	/// <param name="is_sceret">表示するかどうか、trueなら全表示</param>
	public static s_egg.Record[] GetEggDatasByRecipeId( int recipe_id, int attribute = -1, bool is_sceret = false, bool is_have_item_check = true )
	{
		// Builds a fresh list for each call, so callers may change the returned array freely.
		// Results keep the egg table's row order.
		List<s_egg.Record> egg_data_list = new List<s_egg.Record>();

		foreach( var data in s_Egg.records )
		{
			if( recipe_id == data.recipe_id )
			{
				// アイテム獲得型の場合は持っているかを確認
				if( is_have_item_check && data.open_type == (int)Constants.eEggOpenType.HAVE_ITEM ) 
				{
					// Eggs unlocked by an item (open_type HAVE_ITEM) are left out unless the user's
					// cookItemIds holds their open_id. Passing is_have_item_check false skips this
					// filter.
					if( globalObject.user.cookItemIds.Contains( data.open_id ) == false )
					{
						// continue skips both attribute branches below. An item-unlocked egg the
						// user does not own is therefore dropped even when is_sceret is true.
						continue;
					}
				}

				// An attribute of -1 keeps every egg left for the recipe. Otherwise an egg passes
				// on a matching attribute, and with is_sceret set, eggs whose attribute is 3 pass
				// as well. For example, attribute 1 with is_sceret true returns eggs of attribute
				// 1 and 3 but not 2.
				if( attribute == -1 || attribute == data.attribute )
				{
					egg_data_list.Add( data );
				}
				else if( is_sceret && data.attribute == 3 )
				{
					egg_data_list.Add( data );
				}
			}
		}
		return egg_data_list.ToArray();
	}

	/// <summary>
	/// 自作レシピ用
	/// cookware_idが合致し、かつactiveなレシピでたまもっちが表示されていないものを返す。
	/// </summary>
	/// <returns>The egg datas by cook ware identifier.</returns>
	/// <param name="cook_ware_id">Cook ware identifier.</param>
	public static s_egg.Record[] GetEggDatasByCookWareId( int cook_ware_id )
	{
		// 調理台idからレシピ情報を取得する
		var recipe_datas = GetReipeDatasByCookWareId( cook_ware_id, 0 );

		// Only grade-0 recipes of the cookware are walked, because GetReipeDatasByCookWareId is
		// called with grade 0. Every egg sharing each recipe_id is collected in recipe order, then
		// in egg table order. The Contains check keeps one entry per egg record when two recipe
		// rows carry the same recipe_id. No ownership filter is applied here.
		List<s_egg.Record> master_eggdatas = new List<s_egg.Record>();

		foreach( var recipe in recipe_datas )
		{
			foreach( var master_egg in s_Egg.records )
			{
				if( recipe.recipe_id != master_egg.recipe_id ) { continue ; }
				if( master_eggdatas.Contains( master_egg ) == true ) { continue ; }

				master_eggdatas.Add( master_egg );
			}
		}

		return master_eggdatas.ToArray();
	}
	/// <summary>
	/// たまの名前参照
	/// </summary>
	/// <returns>The egg name by identifier.</returns>
	/// <param name="name_id">たま名ID.</param>
	public static string GetEggNameById( int name_id )
	{
		// Matches on egg_name_id, which comes from the egg record, not on egg_id.
		foreach( var record in s_EggName.records )
		{
			if( name_id == record.egg_name_id )
			{
				return record.Text ;
			}
		}
		// A miss returns null, not an empty string, so display code must handle null.
		return null ;
	}
	
	/// <summary>
	/// たまの説明文参照
	/// </summary>
	/// <returns>The egg explain by identifier.</returns>
	/// <param name="explain_id">たま説明文ID.</param>
	public static string GetEggExplainById( int explain_id )
	{
		// Matches on egg_explain_id. A miss returns null.
		foreach( var record in s_EggExplain.records )
		{
			if( explain_id == record.egg_explain_id )
			{
				return record.Text ;
			}
		}
		return null ;
	}

	/// <summary>
	/// カテゴリーIDからたまデータを返却
	/// </summary>
	/// <returns>The egg datas by category identifier.</returns>
	/// <param name="category_id">カテゴリーid.</param>
	public static s_egg.Record[] GetEggDatasByCategoryId( int category_id )
	{
		List<s_egg.Record> egg_data_list = new List<s_egg.Record>();

		foreach( var data in s_Egg.records )
		{
			// Groups eggs by achievement_category_id, in table order. A category with no eggs
			// gives an empty array.
			if( category_id == data.achievement_category_id )
			{
				egg_data_list.Add( data );
			}
		}

		return egg_data_list.ToArray();
	}

	/// <summary>
	/// 調理台のレシピデータを全取得
	/// </summary>
	/// <returns>レシピの配列.</returns>
	public static s_cooking_recipes.Record[] GetRecipeDatas()
	{
		// Returns the cached array itself, just as GetEggDatas does.
		return s_CookingRecipes.records;
	}


	/// <summary>
	/// レシピIDから料理レシピデータを返却する.
	/// </summary>
	/// <returns>The recipe data by recipe identifier.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static s_cooking_recipes.Record GetRecipeDataByRecipeId( int recipe_id )
	{
		foreach( var record in s_CookingRecipes.records )
		{
			// Returns the first recipe with this recipe_id, or null.
			// GetAchievementExplainByRecipeId reads a field from the result without checking it,
			// so a missing recipe throws there.
			if( recipe_id == record.recipe_id )
			{
				return record ;
			}
		}
		return null;
	}

	/// <summary>
	/// 調理台IDと、レシピ価位から該当するレシピデータを返去する
	/// 価位が-1（すべて）の指定があればすべてを該当データとして返す
	/// </summary>
	/// <returns>The reipe datas by cook ware identifier.</returns>
	/// <param name="cooking_ware_id">Cooking ware identifier.</param>
	/// <param name="grade">Grade.</param>
	public static s_cooking_recipes.Record[] GetReipeDatasByCookWareId( int cooking_ware_id, int grade = 0 )
	{
		List<s_cooking_recipes.Record> recipe_list = new List<s_cooking_recipes.Record>();

		foreach( var record in s_CookingRecipes.records )
		{
			// Rows for other cookware are skipped before the grade test. The field name coock_ware
			// is the table's own name.
			if( cooking_ware_id != record.coock_ware) continue ;

			// 初期、-1はすべて.
			if( grade >= 0 )
			{
				// Only a grade of 0 or above filters. For example, grade 2 keeps grade-2 rows
				// only, the default 0 keeps grade-0 rows only, and -1 keeps every grade of that
				// cookware.
				if( grade != record.grade) continue ;
			}

			recipe_list.Add( record ) ;
		}

		return recipe_list.ToArray();
	}

	/// <summary>
	/// レシピ調理台IDとレシピIDからデータを参照する
	/// </summary>
	/// <returns>The cook recipe record.</returns>
	/// <param name="cooking_ware_id">Cooking ware identifier.</param>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static s_cooking_recipes.Record GetCookRecipeRecord( int cooking_ware_id , int recipe_id )
	{
		// Both the cookware and the recipe id must match. The first row that passes is returned,
		// and null means the pair is absent.
		foreach( var record in s_CookingRecipes.records )
		{
			if( cooking_ware_id != record.coock_ware ) { continue; }
			if( recipe_id != record.recipe_id ) { continue; }

			return record;
		}

		return null;
	}

	/// <summary>
	/// レシピの失敗たまごからレシピ情報を返却する
	/// </summary>
	/// <returns>The recipe data by failure egg identifier.</returns>
	public static s_cooking_recipes.Record GetRecipeDataByFailureEggId( int failure_egg_id )
	{
		foreach( var record in s_CookingRecipes.records )
		{
			// Maps a failure egg id back to its recipe. If several recipes share a failure_egg,
			// only the first in table order is found.
			if( failure_egg_id == record.failure_egg )
			{
				return record ;
			}
		}
		return null;
	}

	/// <summary>
	/// レシピ数から選択メニュー配置データを返却する
	/// </summary>
	/// <returns>レシピ数から返却.</returns>
	/// <param name="count">レシピ数.</param>
	public static s_select_recipe_menu_pos.Record[] GetReipePlacementDatasByRecipeNum( int recipe_count )
	{
		List<s_select_recipe_menu_pos.Record> placemnet = new List<s_select_recipe_menu_pos.Record>() ;

		foreach( var record in s_SelectRecipeMenuPos.records )
		{

			// Layout rows use a zero-based index per menu size. A recipe_count of 4 selects every
			// row with index 3, giving all placement slots for a four-entry menu. A count of 0
			// looks for index -1.
			if( (recipe_count-1) != record.index ) continue ;

			placemnet.Add( record ) ;
		}
		return placemnet.ToArray();
	}

	/// <summary>
	/// 開放条件となるレシピIDを参照する.
	/// Listに変換して返却
	/// </summary>
	/// <returns>The need open recipe by recipe identifier.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static s_need_open_recipes.Record[] GetNeedOpenRecipeByRecipeId( int recipe_id )
	{
		List<s_need_open_recipes.Record> recipes = new List<s_need_open_recipes.Record>();

		foreach( var record in s_NeedOpenRecipes.records )
		{
			// Each matching row is one opening requirement, so a recipe with several prerequisites
			// returns several records.
			if( recipe_id != record.recipe_id ) { continue ; }
			recipes.Add( record );
		}

		return recipes.ToArray();
	}

	/// <summary>
	/// たまもっち数から選択配置データを返却する
	/// </summary>
	/// <returns>たまもっち数から返却.</returns>
	/// <param name="count">たまもっち数</param>
	public static s_select_gudetama_menu_pos.Record[] GetReipePlacementDatasByGudetamaNum( int gudetama_count )
	{
		List< s_select_gudetama_menu_pos.Record> placemnet = new List<s_select_gudetama_menu_pos.Record>() ;
		
		foreach( var record in s_SelectGudetamaMenuPos.records )
		{
			// Uses the same zero-based rule as the recipe menu: three eggs read the rows with
			// index 2.
			if( gudetama_count - 1 == record.index )
			{
				placemnet.Add( record ) ;
			}
		}

		return placemnet.ToArray();
	}

	/// <summary>
	/// レシピの名前を参照する
	/// </summary>
	/// <returns>The recipe name by recipe identifier.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static string GetRecipeNameByRecipeId( int recipe_id )
	{
		foreach( var record in s_RecipeName.records )
		{
			if( recipe_id == record.recipe_id )
			{
				// Reads from the recipe name table, not from the recipe rows. The text field here
				// is lowercase, and a miss returns null.
				return record.text;
			}
		}
		return null;
	}
	
	/// <summary>
	/// たまもっち拡大率データ取得.
	/// </summary>
	/// <returns>The reipe gudetama scale data by identifier.</returns>
	/// <param name="egg_id">Identifier.</param>
	public static float GetReipeGudetamaScaleDataById( int egg_id )
	{
		foreach( var record in s_SelectGudetamaMenuScale.records )
		{
			if( egg_id == record.egg_id )
			{
				// The scale is stored as a whole percentage and divided by 100. A stored 150 gives
				// 1.5f, and 80 gives 0.8f.
				return (float)record.scale / 100.0f ;
			}
		}
		// When no row matches the egg, the result is 0.0f, not 1.0f.
		return 0.0f;
	}


	/// <summary>
	/// 自作レシピ確率取得
	/// </summary>
	/// <returns>The reipe gudetama scale data by identifier.</returns>
	/// <param name="rarity">レアリティ.</param>
	public static s_cooking_rate.Record GetCookingRate( int rarity )
	{
		foreach( var record in s_CookingRate.records )
		{
			// Returns the first rate row for the rarity, or null. The field name Rarity is
			// capitalized in this table.
			if( rarity == record.Rarity )
			{
				return record ;
			}
		}
		return null;
	}

	/// <summary>
	/// レシピIDから調理場所を参照する
	/// </summary>
	/// <returns>The cook ware identifier by recipe identifier.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static int GetCookWareIdByRecipeId( int recipe_id )
	{
		foreach( var record in s_CookingRecipes.records )
		{
			if( recipe_id == record.recipe_id )
			{
				return record.coock_ware ;
			}
		}
		// A recipe that is not in the table gives cookware id 0.
		return 0;
	}

	/// <summary>
	/// 調理器具IDから、名前を参照する
	/// </summary>
	/// <returns>The cookware name by identifier.</returns>
	/// <param name="cooking_place_id">Cooking place identifier.</param>
	public static string GetCookwareNameById( int cooking_place_id )
	{
		foreach( var record in s_CookwareName.records )
		{
			if( cooking_place_id == record.cooking_place_id )
			{
				return record.Text ;
			}
		}

		// A miss returns an empty string, unlike the egg and item name lookups, which return null.
		return string.Empty;
	}


	/// <summary>
	/// 食材取得
	/// </summary>
	/// <returns>たま</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static int[] GetFoodStuffByEggId( int egg_id )
	{
		// レシピデータを返す
		List<int> stuff_datas = new List<int>() ;

		// たまに対応したものを検索する
		foreach( var record in s_FoodStuff.records )
		{
			// Collects every foodstuff_id tied to the egg, in table order. An egg with no
			// foodstuff rows gives an empty array.
			if( record.egg_id == egg_id )
			{
				stuff_datas.Add( record.foodstuff_id ) ;
			}
		}
		return stuff_datas.ToArray() ;
	}


	/// <summary>
	/// 金卵のスパル数取得
	/// </summary>
	/// <returns>スパル数.</returns>
	/// <param name="recipe_id">金卵のレシピID.</param>
	public static int GetGoldEggSpallData( int recipe_id )
	{
		// スパル配列データ
		foreach( var record in s_SpallDatas.records )
		{
			if( recipe_id == record.recipe_id )
			{
				// Returns the first matching row's num. A recipe without a row gives 0.
				return record.num ;
			}
		}

		return 0;
	}


	/// <summary>
	/// 金卵会話の取得
	/// </summary>
	/// <returns>The gold egg spall texts.</returns>
	/// <param name="key">Key.</param>
	public static string GetEggSpallText( string key )
	{
		foreach( var record in s_EggSpallText.records )
		{
			if( key == record.key )
			{
				// Keys are compared with ordinal equality. A miss returns an empty string.
				return record.Text;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// アイテムリスト
	/// 指定が0であればすべてが返る
	/// </summary>
	/// <returns>The item datas.</returns>
	/// <param name="category">Category.</param>
	public static s_item_lists.Record[] GetItemDatas( int category = 0 )
	{
		// A category of 0 means all items. Only nonzero categories build a new array; category 0
		// returns the cached array itself, so writes to that result reach the cache.
		if( category != 0 ) 
		{
			List<s_item_lists.Record> item_lists = new List<s_item_lists.Record>() ;

			// アイテムリスト
			foreach( var record in s_ItemLists.records )
			{
				if( category == record.category )
				{
					item_lists.Add( record ) ;
				}
			}			

			return item_lists.ToArray() ;
		}

		return s_ItemLists.records ;
	}

	/// <summary>
	/// アイテムリストからArrayのItemDataを返却する
	/// </summary>
	/// <returns>The item data by item identifier.</returns>
	/// <param name="item_id">Item identifier.</param>
	public static s_item_lists.Record GetItemDataByItemId( int item_id )
	{
		foreach( var record in s_ItemLists.records )
		{
			// Matches the item's own id. Both GetDispName and SetItemSprite call this and read the
			// result without a null check.
			if( item_id == record.id )
			{
				return record ;
			}
		}

		return null ;
	}

	/// <summary>
	/// アイテム説明文データ参照
	/// </summary>
	/// <returns>The iteme name by item identifier.</returns>
	/// <param name="item_name_id">Item name identifier.</param>
	public static string GetItemeNameByItemId( int item_name_id )
	{
		// name_idから名前データを参照する
		foreach( var record in s_ItemName.records )
		{
			// Compares the argument with item_name_id. GetDispName and GetShopContentsName pass
			// their ids straight in here. A miss returns null.
			if( item_name_id == record.item_name_id )
			{
				return record.Text ;
			}
		}

		return null ;
	}

	/// <summary>
	/// アイテム名前データ参照
	/// </summary>
	/// <returns>The iteme explain by item identifier.</returns>
	/// <param name="item_explain_id">Item explain identifier.</param>
	public static string GetItemeExplainByItemId( int item_explain_id )
	{
		// explain_idから名前データを参照する
		foreach( var record in s_ItemExplain.records )
		{
			// Compares the argument with item_explain_id. A miss returns null.
			if( item_explain_id == record.item_explain_id )
			{
				return record.Text ;
			}
		}
		
		return null ;
	}

	/// <summary>
	/// 有益アイテムidから、抽選確立を返す
	/// </summary>
	/// <returns>The useful item data.</returns>
	/// <param name="item_id">Item identifier.</param>
	public static s_usefulitem_rate.Record GetUsefulItemData( int item_id )
	{
		foreach( var record in s_UsefulItemRate.records )
		{
			// Looks the rate row up by its id. A miss returns null.
			if( item_id == record.id )
			{
				return record ;
			}
		}

		return null;
	}

	/// <summary>
	/// エフェクト検索
	/// </summary>
	/// <returns>アイテムデータ.</returns>
	/// <param name="_effectId">エフェクトID.</param>
	public static s_item_lists.Record GetItemDataByEffectId( int _effectId ){
		foreach( var record in s_ItemLists.records ){
			// Returns the first item whose effect_id matches. If several items share an effect,
			// later ones are never returned.
			if( record.effect_id == _effectId ){
				return record;
			}
		}
		return null;
	}



	/// <summary>
	/// ホームオブジェクトアイテム配列を返却する
	/// </summary>
	/// <returns>The home object items.</returns>
	public static s_item_lists.Record[] GetHomeObjectItems()
	{
		List<s_item_lists.Record> items = new List<s_item_lists.Record> ();
		foreach( s_item_lists.Record rec in s_ItemLists.records ) 
		{
	
			// Items whose home_object is null or empty are skipped. Every item that names a home
			// object is kept, in table order.
			if( string.IsNullOrEmpty( rec.home_object ) ) { continue ;}
			
			items.Add( rec ) ;

		}

		return items.ToArray() ;
	}

	/// <summary>
	/// gpのデータを返す
	/// </summary>
	/// <returns>gpData.</returns>
	private static s_get_GP.Record mGpData ;
	private static int mUserLevel ;
	public static s_get_GP.Record GetGp()
	{
		// The cached record is reused while the user's level equals mUserLevel, and a level change
		// triggers a new scan. For example, with level 5 cached and the user now at level 6, the
		// scan finds the level-6 row and updates both fields. If no row has the current level,
		// neither field changes. The previous level's record, or null on the first call, is then
		// returned, and the scan runs again on every call.
		if( mGpData == null || mUserLevel != globalObject.user.user_level )
		{
			foreach( var data in s_GetGP.records )
			{
				if( globalObject.user.user_level != data.user_level ) { continue ; } ;
				mGpData = data ;
				mUserLevel = globalObject.user.user_level ;
				// Stops at the first row for the level, so any duplicate level rows are never
				// used.
				break ;
			}
		}

		return mGpData ;
	}



	/// <summary>
	/// ヘルプの説明文を返却
	/// </summary>
	/// <returns>The help texts.</returns>
	public static s_helps.Record[] GetHelpTexts()
	{
		// Returns the cached help text array itself.
		return s_HelpTexts.records ;
	}

	/// <summary>
	/// ヘルプの説明文を返却
	/// </summary>
	/// <returns>The help text by identifier.</returns>
	/// <param name="help_text_id">Help text identifier.</param>
	public static string GetHelpTextById( int help_text_id )
	{
		foreach( var record in s_HelpTexts.records )
		{
			if( help_text_id == record.id )
			{
				// Reads the lowercase text field. A miss returns null.
				return record.text ;
			}
		}

		return null;
	}

	/// <summary>
	/// ヘルプのタイトルを返却
	/// </summary>
	/// <returns>The help title by identifier.</returns>
	/// <param name="help_title_id">Help title identifier.</param>
	public static string GetHelpTitleById( int id )
	{
		foreach( var record in s_HelpTitleTexts.records )
		{
			if( id == record.id )
			{
				// Returns the title of the first row with this id. A miss returns null.
				return record.title ;
			}
		}
		
		return null;
	}

	/// <summary>
	/// ヘルプデータ参照
	/// </summary>
	/// <returns>The help title by identifier.</returns>
	/// <param name="help_title_id">Help title identifier.</param>
	public static s_help_datas.Record[] GetHelpDataById( int help_id )
	{
		List<s_help_datas.Record> datas = new List<s_help_datas.Record>();

		foreach(var data in s_HelpDatas.records)
		{
			// Several rows can share one help id, and all of them are kept in table order.
			if(help_id == data.id)
			{
				datas.Add(data);
			}
		}

		// No match gives null instead of an empty array, so callers must check for null before
		// iterating.
		if(datas.Count <= 0)
		{
			// ここに来たら重大なバグ
			return null;
		}

		return datas.ToArray();
	}


	#region たまもっちに関する静的データから情報を得る部分
	/// <summary>
	/// たまもっちに関する静的データから情報を得る部分
	/// </summary>
	/// <returns>The serif datas by conditional identifier.</returns>
	/// <param name="egg">Egg.</param>
	/// <param name="conditional_id">Conditional identifier.</param>
	public static s_random_voice_list.Record[] GetTimeZoneSerifByEgg( s_egg.Record egg )
	{
		// The current time zone picks which of the egg's three voice category ids to use.
		GDUtillity.eTimeZone time_zone = GDUtillity.GetTimeZone() ;

		int conditinal_id = 0 ;
		switch( time_zone )
		{
		// ALWAYS only logs an error. conditinal_id stays 0, so the scan below returns the records
		// whose voice_category_id is 0. The same happens for any enum value not listed here.
		case GDUtillity.eTimeZone.ALWAYS: Debug.LogError( "ありえない" );break;
		case GDUtillity.eTimeZone.MORNING: conditinal_id = egg.voice_morning ; break ;
		case GDUtillity.eTimeZone.DAYTIME: conditinal_id = egg.voice_day ; break ;
		case GDUtillity.eTimeZone.NIGHT: conditinal_id = egg.voice_night ; break ;
		}

		List<s_random_voice_list.Record> serif_datas = new List<s_random_voice_list.Record>() ;
		
		// Collects every voice line in the chosen category. An empty category gives an empty
		// array.
		foreach( var data in s_RandomVoiceList.records )
		{
			if( conditinal_id == data.voice_category_id )
			{
				serif_datas.Add( data ) ;
			}
		}
		
		return serif_datas.ToArray() ;
	}



	/// <summary>
	/// 指定レシピの失敗時アイテムを数える
	/// </summary>
	/// <returns>The recipe failure item datas.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static s_failure_item_rate.Record[] GetFailureItemDatasByRecipeId( int recipe_id  )
	{
		// アイテムの指定
		List<s_failure_item_rate.Record> item_rate_data = new List<s_failure_item_rate.Record>();

		// Collects every failure drop row for the recipe, in table order, without sorting.
		foreach( var item_data in s_FailureItemRate.records )
		{
			// レシピが一致するアイテムを指定
			if( recipe_id == item_data.recipe_id )
			{
				item_rate_data.Add( item_data ) ;
			}
		}
		
		return item_rate_data.ToArray();
	}
	
	/// <summary>
	/// 失敗時アイテム検索用のソート
	/// 確率が低い順にソートする
	/// </summary>
	/// <returns>The by weight.</returns>
	/// <param name="a">The alpha component.</param>
	/// <param name="b">The blue component.</param>
	private static int CompareByWeight( s_failure_item_rate.Record a, s_failure_item_rate.Record b)
	{
		// Gives ascending order by weight for use with List.Sort. Weights 5 and 20 give -15, so
		// the lower weight sorts first. An overload with the same name handles paru records.
		return a.weight - b.weight;
	}

	/// <summary>
	/// おならタイム参照プロパティ
	/// </summary>
	/// <returns>The smoke voice time.</returns>
	public static s_smoke_voice_time.Record[] GetSmokeVoiceTimeDatas()
	{
		return s_SmokeVoiceTime.records ;
	}


	/// <summary>
	/// パル子ガチャアイテムの参照
	/// </summary>
	/// <returns>当選アイテム.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static s_paru_item_select_rate.Record[] GetParuItemDatasById( int item_select_id )
	{
		// アイテムの指定
		List<s_paru_item_select_rate.Record> item_rate_data = new List<s_paru_item_select_rate.Record>();
		
		// Collects every row in the selection group, in table order.
		foreach( var item_data in s_ParuItemRate.records )
		{
			// レシピが一致するアイテムを指定
			if( item_select_id == item_data.item_select_id )
			{
				item_rate_data.Add( item_data ) ;
			}
		}
		
		return item_rate_data.ToArray();
	}
	
	/// <summary>
	/// パル子のアイテム抽選用ソート
	/// 確率が低い順にソートする
	/// </summary>
	/// <returns>The by weight.</returns>
	/// <param name="a">The alpha component.</param>
	/// <param name="b">The blue component.</param>
	private static int CompareByWeight( s_paru_item_select_rate.Record a, s_paru_item_select_rate.Record b)
	{
		// Uses the same ascending-by-weight rule as the failure item comparison, for paru
		// selection records.
		return a.weight - b.weight;
	}
	
	#endregion
	
	/// <summary>
	/// ボイスレート
	/// </summary>
	/// <returns>The voice rate by type.</returns>
	/// <param name="type">Type.</param>
	public static int GetVoiceRateByType( Constants.eVoiceRateType type )
	{
		// 初回起動時だけ落ちたのでこれを追加
		if( s_VoiceRate.records.Length <= 0 ) Debug.LogError( "セリフ確率情報が見つかりません" );

		// An empty table only logs an error, then execution goes on. The method returns 0 in that
		// case, just as it does for a type with no row. Rows are matched on the enum's integer
		// value.
		foreach( var voice_rate in s_VoiceRate.records )
		{
			if( voice_rate.id == (int)type )
			{
				return voice_rate.rate ;
			}
		}
		return 0 ;
	}


	/// <summary>
	/// 実績idから達成しているかを返却する
	/// </summary>
	/// <returns><c>true</c> if this instance is check achievementby identifier the specified achievement_id; otherwise, <c>false</c>.</returns>
	/// <param name="achievement_id">Achievement identifier.</param>
	public static bool CheckAchievementbyId(  int achievement_id )
	{
		// Reads the user's own achievement state, not the static table, so the GlobalObject must
		// exist. An achievement the user has no entry for counts as not cleared.
		UserAchievement.Achievement achivement = globalObject.userAchievement.GetUserAchievement( achievement_id );

		if( achivement == null ) return false ;

		// 片方でもなかったら達成していない
		return achivement.is_clear ;
	}

	/// <summary>
	/// 実績データ参照
	/// </summary>
	/// <returns>The achievement datas.</returns>
	public static s_achievement.Record[] GetAchievementDatas()
	{
		// Returns the cached achievement array itself.
		return s_Achievement.records ;
	}

	/// <summary>
	/// id参照
	/// </summary>
	/// <returns>The achievement data by identifier.</returns>
	/// <param name="achievement_id">Achievement identifier.</param>
	public static s_achievement.Record GetAchievementDataById( int achievement_id )
	{
		foreach( var record in s_Achievement.records )
		{
			// Returns the first achievement row with this id. A miss returns null.
			if( record.achievement_id == achievement_id )
			{
				return record ;
			}
		}

		return null ;
	}


	/// <summary>
	/// たまもっち達成状況
	/// </summary>
	/// <returns>The achieve reward data.</returns>
	public static List<s_achievement.Record> GetAchievementDataByEggCategory( int eggCategory )
	{
		List<s_achievement.Record> record_list = new List<s_achievement.Record>();
		
		foreach( s_achievement.Record record in s_Achievement.records )
		{
			// Matches MAKE_EGG_CATEGORY_COUNT achievements whose conditions_detail equals the egg
			// category.
			if( (int)Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT == record.type &&
				record.conditions_detail == eggCategory )
			{
				record_list.Add( record );
			}
		}

		// A new list on every call. It is empty when no MAKE_EGG_CATEGORY_COUNT achievement names
		// this category.
		return record_list;
	}

	/// <summary>
	/// 食材達成状況
	/// </summary>
	/// <returns></returns>
	public static List<s_achievement.Record> GetAchievementDataByFoodStuffId( int foodsutff_id )
	{
		List<s_achievement.Record> record_list = new List<s_achievement.Record>();
		
		foreach( s_achievement.Record record in s_Achievement.records )
		{
			// Matches FOODSTUFF_USE_COUNT achievements whose conditions_detail equals the foodstuff id.
			if( record.conditions_detail == foodsutff_id && (int)Constants.eAchievementType.FOODSTUFF_USE_COUNT == record.type  )
			{
				record_list.Add( record );
			}
		}

		// A new list on every call. It is empty when no FOODSTUFF_USE_COUNT achievement names this
		// foodstuff.
		return record_list;
	}

	/// <summary>
	/// 実績のタイプから検索する
	/// </summary>
	/// <returns>The achievement data by type.</returns>
	/// <param name="type">Type.</param>

	public static List<s_achievement.Record> GetAchievementDataByType( Constants.eAchievementType type )
	{
		List<s_achievement.Record> record_list = new List<s_achievement.Record>();
		
		foreach( s_achievement.Record record in s_Achievement.records )
		{
			// typeが一致しない
			if( (int)type != record.type ) continue ;

			record_list.Add( record );
		}

		// Holds every achievement of the given type, in table order.
		return record_list;
	}


	/// <summary>
	/// 実績説明文参照
	/// </summary>
	/// <returns>実績説明文.</returns>
	/// <param name="explain_id">説明文Id.</param>
	public static string GetAchievementExplainById( int explain_id )
	{
		// アイテムの指定
		foreach( var record in s_AchievementExplain.records )
		{
			// レシピが一致するアイテムを指定
			if( record.achievement_explain_id != explain_id ) continue ;

			return record.text ;
		}

		// ここまで来たらありえない
		return null ;
	}


	/// <summary>
	/// 実績説明文参照
	/// </summary>
	/// <returns>The achievement explain by recipe identifier.</returns>
	/// <param name="recipe_id">Recipe identifier.</param>
	public static string GetAchievementExplainByRecipeId( int recipe_id )
	{
		// レシピ
		int achievement_id = GetRecipeDataByRecipeId( recipe_id ).hidden_union_int ;

		// 実績id
		int explain_id = GetAchievementDataById( achievement_id ).explain_id ;

		// Resolves in three hops. The recipe's hidden_union_int is used as an achievement id, and
		// that achievement's explain_id picks the text. If the recipe or the achievement is
		// missing, the earlier lookups return null and the field access on them throws
		// NullReferenceException. A missing text gives null.
		var text = GetAchievementExplainById( explain_id ) ;
			
		return text ;
	}


	/// <summary>
	/// 実績データから報酬データを取得する
	/// </summary>
	/// <returns>The achieve reward data.</returns>
	public static s_achievement_reward_datas.Record GetAchieveRewardDataByAchieveId( int achievement_id )
	{
		// A table loaded without a records array is treated like a miss and returns null.
		if( s_AchievementRewardDatas.records == null ) return null;
		
		foreach( s_achievement_reward_datas.Record record in s_AchievementRewardDatas.records )
		{
			if( record.achievement_id == achievement_id )
			{
				return record;
			}
		}
		
		return null;
	}

	/// <summary>
	/// 実績のカテゴリー名を取得する
	/// </summary>
	/// <returns>The achieve category name by identifier.</returns>
	/// <param name="category_id">Category identifier.</param>
	public static string GetAchievementCategoryNameById( int category_id )
	{
		// アイテムの指定
		foreach( var record in s_AchievementCategoryName.records )
		{
			// カテゴリが一致するアイテムを指定
			if( record.achievement_category_id != category_id ) continue ;
			
			// Returns the text of the first row in the category. A miss returns null.
			return record.text ;
		}
		
		return null;
	}

	/// <summary>
	/// お弁当箱のオブジェクトデータを返却する
	/// </summary>
	/// <returns>お弁当箱データ</returns>
	public static s_lunchbox_objects.Record[] GetLunchBoxDatas()
	{
		// Returns the cached lunch box array itself.
		return s_LunchBoxObjects.records ;
	}



	/// <summary>
	/// 指定したお弁当のカテゴリー内容を返す
	/// 手持ちは問わない
	/// </summary>
	/// <returns>The lunch box datas by category.</returns>
	/// <param name="category">Category.</param>
	public static s_lunchbox_objects.Record[] GetLunchBoxDatasByCategory( eFOOD_CATEGORY category )
	{
		List<s_lunchbox_objects.Record> lun_record = new List<s_lunchbox_objects.Record>();

		foreach( var record in s_LunchBoxObjects.records )
		{
			// Filters on the category's integer value only. Ownership is not checked here.
			if( (int)category == record.category )
			{
				lun_record.Add( record ) ;
			}
		}

		return lun_record.ToArray() ;
	}


	/// <summary>
	/// 指定したカテゴリーの現在所有しているオブジェクトもしくは、開放条件がアイテム購入のオブジェクトを返却する
	/// </summary>
	/// <returns>The exist lunch box datas by category.</returns>
	/// <param name="category">Category.</param>
	public static s_lunchbox_objects.Record[] GetExistLunchBoxDatasByCategory( eFOOD_CATEGORY category )
	{
		List<s_lunchbox_objects.Record> lun_record = new List<s_lunchbox_objects.Record>();

		foreach( var record in s_LunchBoxObjects.records )
		{
			if( (int)category == record.category )
			{
				// 指定されているofkは全返却
				if( (globalObject.user.lunchBoxObjectIds.Contains( record.id ) || record.open_type == (int)Constants.eLunchBoxObjectType.SHOP_PURCHASE ) )
				{
					// A row passes if the user owns its id or if its open_type is SHOP_PURCHASE.
					// Shop-sold objects therefore show up even before purchase. This reads
					// GlobalObject user data.
					lun_record.Add( record );
				}
			}
		}
		
		return lun_record.ToArray();
	}



	/// <summary>
	/// お弁当ごとのヘディングデータを返却する
	/// </summary>
	/// <returns>お弁当箱ごとの当たり判定<s_lunchbox_objects.Record>.</returns>
	/// <param name="id">Identifier.</param>
	public static s_lunchbox_objects.Record GetLunchboxDataByID( int id )
	{
		foreach( var record in s_LunchBoxObjects.records )
		{
			// Returns the first lunch box object with this id. A miss returns null.
			if( id == record.id )
			{
				return record ;
			}
		}
		return null ;
	}

	/// <summary>
	/// 所持金ガチャからアイテム付与したときに利用するお弁当オブジェクトデータを返却する
	/// </summary>
	/// <returns>The lunchbox data by open gacha item identifier.</returns>
	/// <param name="achievement_id">Achievement identifier.</param>
	public static s_lunchbox_objects.Record GetLunchboxDataByOpenGachaItemId( int item_id )
	{
		foreach( var record in s_LunchBoxObjects.records )
		{
			// Only OPEN_GACHA rows are matched, and open_id holds the item id for them.
			if( (int)Constants.eLunchBoxObjectType.OPEN_GACHA != record.open_type ) continue ;
			
			if( item_id == record.open_id ) return record ;
		}
		return null;
	}


	/// <summary>
	/// お弁当オブジェクトの名前参照
	/// </summary>
	/// <returns>The lun box object name by identifier.</returns>
	/// <param name="lunchbox_object_id">Lunchbox object identifier.</param>
	public static string GetLunchBoxObjectNameById( int lunchbox_object_id )
	{
		foreach( var record in s_LunchBoxObjectName.records )
		{
			if( lunchbox_object_id == record.lunchbox_object_id )
			{
				// Reads the name field of the first matching row. A miss returns null.
				return record.name ;
			}
		}		return null ;
	}

	/// <summary>
	/// お弁当オブジェクトの説明文を取得
	/// </summary>
	/// <returns>The lun box object expain by identifier.</returns>
	/// <param name="lunchbox_object_id">Lunchbox object identifier.</param>
	public static string GetLunchBoxObjectExpainById( int lunchbox_object_id )
	{
		foreach( var record in s_LunchBoxObjectExplain.records )
		{
			if( lunchbox_object_id == record.lunchbox_object_id )
			{
				// Reads the text field of the first matching row. A miss returns null.
				return record.text ;
			}
		}
		return null ;
	}

	/// <summary>
	/// お弁当箱プレハブのコライダー配列情報を取得する
	/// </summary>
	/// <returns>お弁当箱プレハブのコライダー情報.</returns>
	/// <param name="id">Identifier.</param>
	public static s_lunchbox_colliders.Record[] GetLunchBoxCollidersByID( int lunchbox_object_id )
	{
		List<s_lunchbox_colliders.Record> collider = new List<s_lunchbox_colliders.Record>() ;

		foreach( var record in s_LunchBoxColliders.records )
		{
			// id指定
			if( lunchbox_object_id != record.id ) continue ;

			// One object can have several collider rows under the same id, and all of them are
			// returned in table order.
			collider.Add( record ) ;
		}

		return collider.ToArray() ;
	}

	/// <summary>
	/// お弁当オブジェクトの制限数を取得する
	/// </summary>
	/// <returns>お弁当オブジェクトの制限数</returns>
	/// <param name="stage">備品の段数.</param>
	public static s_lunchbox_limit_price.Record GetLunchBoxObjectLimitDataByID( int stage )
	{
		foreach( var record in s_LunchBoxLimitPrice.records )
		{
			// The stage number is compared with the row id. A miss returns null.
			if( stage  == record.id ){
				return record ;
			}
		}

		return null;
	}


	/// <summary>
	/// 吹き出し、ステータスアイコンの座標設定マスタ取得
	/// </summary>
	/// <returns>お弁当箱の数.</returns>
	/// <param name="stage">個数.</param>
	public static s_serif_smoke_pos.Record[] GetSerifSmokePlacementDatasByNum( int count )
	{
		List< s_serif_smoke_pos.Record> placemnet = new List<s_serif_smoke_pos.Record>() ;

		foreach( var record in s_SerifSmokePos.records )
		{
			// Matches count directly against record.count, not count minus 1 as the menu placement
			// lookups do.
			if( count == record.count )
			{
				placemnet.Add( record ) ;
			}
		}
		
		return placemnet.ToArray();
	}

	/// <summary>
	/// サーチゲームに必要なデータを返却
	/// </summary>
	/// <returns>サーチゲーム用単語データレコード.</returns>
	/// <param name="diagnostication_id">サーチゲームのID.</param>
	public static List<s_diagnostication.Record> GetDiagnosticationDatasById( int diagnostication_id )
	{
		List<s_diagnostication.Record> diagnostication_datas = new List<s_diagnostication.Record>() ;

		// Holds every row of one search game id, as a new List.
		foreach( var record in s_Diagnostication.records )
		{
			if( record.diagnostication_id == diagnostication_id )
			{
				diagnostication_datas.Add( record ) ;
			}
		}

		return diagnostication_datas ;
	}


	/// <summary>
	/// サーチゲームに必要なデータを返却
	/// </summary>
	/// <returns>サーチゲーム用単語データレコード.</returns>
	/// <param name="diagnostication_id">サーチゲームのID.</param>
	public static List< s_diagnostication.Record > GetDiagnosticationDatasByType( Diagnostication.eType type )
	{
		List<s_diagnostication.Record> diagnostication_datas = new List<s_diagnostication.Record>() ;
		
		foreach( var record in s_Diagnostication.records )
		{
			// Selects by diagnostication_type using the enum's integer value. This covers all ids
			// of that type.
			if( record.diagnostication_type == (int)type )
			{
				diagnostication_datas.Add( record ) ;
			}
		}
		
		return diagnostication_datas ;
	}

	/// <summary>
	/// サーチゲームの単語を返却
	/// </summary>
	/// <returns>The diagnostication text by identifier.</returns>
	/// <param name="diagnostication_id">Diagnostication identifier.</param>
	public static string GetDiagnosticationTextById( int diagnostication_id )
	{
		foreach( var record in s_DiagnosticationText.records )
		{
			if( diagnostication_id != record.id ) continue ;
				
			// Returns the first text row with this id. A miss returns null.
			return record.text ;
		}

		return null ;
	}


	/// <summary>
	/// 占いデータ取得
	/// </summary>
	/// <returns>占いデータ.</returns>
	/// <param name="divinations_id">Divinations identifier.</param>
	public static s_divinations.Record GetDivinationsById( int divinations_id )
	{
		foreach( var record in s_Divinations.records )
		{
			if( record.id == divinations_id )
			{
				// Returns the first divination row with this id. A miss returns null.
				return record ;
			}
		}
		return null ;
	}

	/// <summary>
	/// 占いの文を返却
	/// </summary>
	/// <returns>The divination text by identifier.</returns>
	/// <param name="diagnostication_id">Diagnostication identifier.</param>
	public static string GetDivinationTextById( int divination_id )
	{
		foreach( var record in s_DivinationsText.records )
		{
			if( divination_id != record.id ) continue ;
			
			// Reads text from the divination text table. A miss returns null.
			return record.text ;
		}
		
		return null ;
	}



	/// <summary>
	/// ショップのデータを返却する
	/// </summary>
	/// <returns>The shop data by identifier.</returns>
	/// <param name="id">Identifier.</param>
	public static s_shop_list.Record GetShopDataById( int id )
	{
		foreach( var record in s_ShopList.records )
		{
			if( record.id == id ) {
				// Returns the first shop row with this id. A miss returns null.
				return record;
			}
		}
		return null;
	}

	/// <summary>
	/// 条件に沿ったショップデータを返却する
	/// </summary>
	/// <returns>The shop datas by category.</returns>
	/// <param name="category">Category.</param>
	public static List<s_shop_list.Record> GetShopDatasByCategory( Constants.SHOP_CATEGORY category )
	{
		List<s_shop_list.Record> records = new List<s_shop_list.Record> ();
		foreach( var record in s_ShopList.records )
		{
			// Filters by the category enum's integer value. The result is a new List in table
			// order.
			if( record.category == (int)category )
			{
				records.Add( record );
			}
		}

		return records ;
	}


	/// <summary>
	/// ショップ内容の名前を返す
	/// </summary>
	/// <returns>The shop contents name.</returns>
	/// <param name="category">Category.</param>
	public static string GetShopContentsName( Constants.SHOP_CATEGORY category, int name_id )
	{
		string con_name = string.Empty ;
		
		// The five item-based categories read their names from the item name table. Okazu and
		// LunchBox read from the lunch box names. Any other category logs an error and keeps the
		// empty string. A miss in either table returns null, not an empty string.
		switch( category )
		{
		case Constants.SHOP_CATEGORY.KitchenWare:
		case Constants.SHOP_CATEGORY.IngredientItem:
		case Constants.SHOP_CATEGORY.CookWareLevelUp:
		case Constants.SHOP_CATEGORY.RateSerifRateUp:
		case Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen:
			con_name = GetItemeNameByItemId( name_id );
			break;
		case Constants.SHOP_CATEGORY.Okazu:
		case Constants.SHOP_CATEGORY.LunchBox:
			con_name = GetLunchBoxObjectNameById( name_id );
			break;
		default:
			Debug.LogError( "名前を呼び出すのにカテゴリーがないよ" );
			break;
		}
		return con_name;
	}

	/// <summary>
	/// ショップ内容の説明を返す
	/// </summary>
	/// <returns>The shop contents explain.</returns>
	/// <param name="category">Category.</param>
	/// <param name="explain_id">Explain identifier.</param>
	public static string GetShopContentsExplain( Constants.SHOP_CATEGORY category, int explain_id )
	{
		string exp_name = string.Empty ;
		
		// Uses the same category split as GetShopContentsName, but reads explanations. An unknown
		// category returns string.Empty straight away, while a table miss can still return null.
		switch( category )
		{
		case Constants.SHOP_CATEGORY.KitchenWare:
		case Constants.SHOP_CATEGORY.IngredientItem:
		case Constants.SHOP_CATEGORY.CookWareLevelUp:
		case Constants.SHOP_CATEGORY.RateSerifRateUp:
		case Constants.SHOP_CATEGORY.LunchBoxSaveSlotOpen:
			exp_name = GetItemeExplainByItemId( explain_id );
			break;
		case Constants.SHOP_CATEGORY.Okazu:
		case Constants.SHOP_CATEGORY.LunchBox:
			exp_name = GetLunchBoxObjectExpainById( explain_id );
			break;
		default:
			Debug.LogError( "説明を呼び出すのにカテゴリーがないよ" );
			return string.Empty;
		}
		return exp_name;
	}

	/// <summary>
	/// ショップオープンの説明文を返却
	/// </summary>
	/// <returns>The shop open explain by identifier.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetShopOpenExplainById( int id )
	{
		foreach( var record in s_ShopOpenExplain.records )
		{
			// Matches on shop_open_explain_id. A miss returns null.
			if( record.shop_open_explain_id == id ) 
			{
				return record.Text ;
			}
		}
		return null ;
	}


	/// <summary>
	/// ガチャからStaticdataを返却
	/// </summary>
	/// <returns>StaticData.</returns>
	/// <param name="egg_rarity">Egg rarity.</param>
	public static s_roulette.Record GetRouletteDataByRarity( int egg_rarity )
	{
		foreach( var record in s_Roulette.records )
		{
			// Returns the first roulette row with this rarity. A miss returns null.
			if( record.rarity == egg_rarity  )
			{
				return record ;
			}
		}
		return null ;
	}


	/// <summary>
	/// フラグ名の検索
	/// </summary>
	/// <returns>フラグ名.</returns>
	/// <param name="flag_id">Flag identifier.</param>
	public static string GetTutorialFlagNameById( int flag_id )
	{
		foreach( var record in s_TutorialFlag.records )
		{
			if( flag_id == record.id )
			{
				// Gives the flag name for the id. A miss returns null.
				return record.flag_name ;
			}
		}
		return null ;
	}


	/// <summary>
	/// チュートリアルデータ
	/// </summary>
	/// <returns>チュートリアルデータ.</returns>
	/// <param name="id">ID.</param>
	public static s_tutorial.Record GetTutorialById( int id )
	{
		foreach( var record in s_Tutorial.records ){
			if( id == record.id ){
				// Returns the first tutorial row with this id. A miss returns null.
				return record ;
			}
		}
		return null ;
	}


	/// <summary>
	/// チュートリアルテキストを返却
	/// </summary>
	/// <returns>The tutorial text.</returns>
	/// <param name="_text_id">Text Identifier.</param>
	public static string[] GetTutorialText( int _text_id ){
		
		List<string> texts = new List<string>() ;

		// Each matching row becomes one string element, in table order. An unknown id gives an
		// empty array.
		foreach( var record in s_TutorialText.records ){
			if( record.tutorial_text_id == _text_id ){
				texts.Add( record.Text );
			}
		}

		return texts.ToArray();
	}

	/// <summary>
	/// お知らせのテキストを返却
	/// </summary>
	/// <returns>The announce text.</returns>
	/// <param name="_text_id">Text identifier.</param>
	public static s_announce_text.Record GetAnnounceText( int _text_id )
	{
		foreach( var record in s_AnnounceTexts.records )
		{
			// Matches announce_id against the text id. A miss returns null.
			if( record.announce_id == _text_id )
			{
				return record ;
			}
		}
		return null ;
	}
	
	/// <summary>
	/// お知らせテキストIdを返却
	/// </summary>
	/// <returns>The announce text identifier by item effect id.</returns>
	/// <param name="_effect_id">Effect identifier.</param>
	public static int GetAnnounceTextIdByItemEffectId( int _effect_id )
	{
		foreach( var record in s_Announce.records )
		{
			// The row's union field holds an item effect id here. The first match's announce_text
			// is returned, and -1 means none.
			if( record.union == _effect_id )
			{
				return record.announce_text ;
			}
		}
		return -1 ;
	}

	public static int GetAnnounceTextIdByCategoryId( int _announce_category_id )
	{
		foreach( var record in s_Announce.records )
		{
			// Returns the first announce_text in the category. A miss returns -1.
			if( record.announce_category == _announce_category_id )
			{
				return record.announce_text ;
			}
		}
		return -1 ;
	}
	
	
	/// <summary>
	/// notificationのデータを返却
	/// </summary>
	/// <returns>The notification text.</returns>
	/// <param name="_text_id">Text identifier.</param>
	public static s_notification_text.Record GetNotificationText( int _notification_id )
	{
		foreach( var record in s_notificationTexts.records )
		{
			// Matches notification_id. A miss returns null.
			if( record.notification_id == _notification_id )
			{
				return record ;
			}
		}
		return null ;
	}
	
	
	/// <summary>
	/// notificationをID指定から返却
	/// </summary>
	/// <returns>The notification text by cook ware identifier.</returns>
	/// <param name="_cookwareId">Cookware identifier.</param>
	public static s_notification_text.Record GetNotificationTextByCookWareId( int _cookwareId , Constants.eNotificationType type )
	{
		foreach( var record in s_notificationTexts.records )
		{
			// Both the place and the notification type must match. The first row that passes is
			// returned.
			if( record.place == _cookwareId && record.notification_type == (int)type )
			{
				return record ;
			}
		}
		return null;
	}


	/// <summary>
	/// スクロールテキストを返却
	/// </summary>
	/// <returns>The scroll text.</returns>
	/// <param name="_scroll_text_id">Scroll text identifier.</param>
	public static string GetScrollText( int _scroll_text_id )
	{
		foreach( var record in s_scrollText.records )
		{
			// Returns the Text of the first row with this id. A miss returns null.
			if( record.id == _scroll_text_id )
			{
				return record.Text ;
			}
		}
		return null ;
	}


	/// <summary>
	/// ABアトラスを取得
	/// </summary>
	/// <returns>ABアトラスData</returns>
	/// <param name="atlasId">Atlas identifier.</param>
	public static List<s_ab_atlases.Record> GetABAtlasNamesById( Constants.eAssetBundleAtlas atlasId )
	{
		List<s_ab_atlases.Record> atlases = new List<s_ab_atlases.Record>();
		// Casts the enum to int and collects every row with that id, since one atlas group can
		// span several rows.
		int id = (int)atlasId;
		foreach( var record in s_AbAtlases.records )
		{
			if( record.id == id )
			{
				atlases.Add( record );
			}
		}
		return atlases;
	}

	/// <summary>
	/// ABボイスファイル名を取得
	/// </summary>
	/// <returns>ABボイスファイル名</returns>
	/// <param name="atlasId">Atlas identifier.</param>
	public static string GetABVoiceFileNameById( string voice_id )
	{
		int id = -1;
		// voice_id arrives as a string. Text that is not a whole number, or null, makes TryParse
		// fail, and the method returns null. For example, "105" parses to 105 and returns that
		// row's ab_file as a string.
		if (int.TryParse (voice_id, out id) == true) {
			foreach (var record in s_AbVoices.records) {
				if (record.voice_id == id) {
					return record.ab_file.ToString ();
				}	
			}
		}

		return null;
	}

    public static s_ad_nend_data.Record GetAdNendDataById( int nend_id )
    {
        // Array.Find returns null when no record has this id.
        var rec  = System.Array.Find( s_AdNendData.records, ( record ) => { return record.id == nend_id; } );
        return rec;
    }

	/// <summary>
	/// IDから間隔を取得
	/// </summary>
	/// <returns>The nend interval by popup banner identifier.</returns>
	/// <param name="popupBannerId">Popup banner identifier.</param>
	public static double GetAdNendIntervalByPopupBannerId( Constants.ePopupBannerId popupBannerId )
	{
		int id = (int)popupBannerId;
		// Reads by array position, not by matching record.id. An enum value of 2 reads element 13.
		// The result depends on the table's row order, and a position past the end throws
		// IndexOutOfRangeException. The int union_int widens to double on return.
		int interval = s_AdNendData.records [(id + 10 + 1)].union_int;
		return interval;
	}

	/// <summary>
	/// nend位置データから位置情報を参照する
	/// </summary>
	/// <returns>The banner position rate.</returns>
	/// <param name="bannerId">Banner identifier.</param>
	public static float GetBannerPosYRate( int bannerId )
	{
		// Returns the first row whose pos_id matches. A miss logs an error and returns 0.0f.
		s_nend_pos.Record rec = System.Array.Find(s_Nend_pos.records,(obj)=>{ return obj.pos_id == bannerId ; } );
		if( rec == null )
		{
			Debug.LogError( "そんなIdはない:"+bannerId);
			return 0.0f;
		}

		// pos_y_rate is stored as text. float.Parse follows the current culture's number format
		// and throws FormatException on text it cannot read.
		float pos =  float.Parse( rec.pos_y_rate );
		return pos;
	}

	/// <summary>
	/// 調理台ID別食材位置データ情報を取得
	/// </summary>
	/// <returns>食材位置データ.</returns>
	/// <param name="cookwareId">調理台ID.</param>
	public static s_food_stuff_positions.Record[] GetFoodStuffPositionByID( int cookwareId )
	{
		List<s_food_stuff_positions.Record> records = new List<s_food_stuff_positions.Record> ();
		foreach( var record in s_FoodStuffPositions.records ){
			// Rows are keyed by place_id, which holds the cookware id here. All matches are
			// returned in table order.
			if( record.place_id == cookwareId ){
				records.Add( record );
			}
		}

		return records.ToArray() ;
	}


	/// <summary>
	/// 開放式お弁当データ.
	/// </summary>
	/// <returns>お弁当オブジェクトデータ.</returns>
	/// <param name="achievement_id">Achievement identifier.</param>
	public static s_lunchbox_objects.Record GetLunchBoxObjectDataByAchievementID( int achievement_id )
	{

		foreach( var record in s_LunchBoxObjects.records )
		{
			// Both ACHIEVEMENT_CLEAR and ACHIEVEMENT_CLEAR_SHOP_PURCHASE rows use open_id as the achievement id here.
			if( (int)Constants.eLunchBoxObjectType.ACHIEVEMENT_CLEAR != record.open_type && 
			   (int)Constants.eLunchBoxObjectType.ACHIEVEMENT_CLEAR_SHOP_PURCHASE != record.open_type ) continue ;
			
			// Only ACHIEVEMENT_CLEAR and ACHIEVEMENT_CLEAR_SHOP_PURCHASE rows reach this line. The
			// first one whose open_id equals the achievement id wins.
			if( achievement_id == record.open_id ) return record ;
		}
		return null;
	}



	/// <summary>
	/// リフォームオブジェクト配列取得
	/// </summary>
	/// <returns>The reform objects by I.</returns>
	/// <param name="reform_id">Reform identifier.</param>
	public static List<s_reform_objects.Record> GetReformObjectsByID( int reform_id )
	{
		List<s_reform_objects.Record> records = new List<s_reform_objects.Record>();

		foreach( var record in s_ReformObjects.records )
		{
			// Keeps every object row of this reform id, as a new List.
			if( record.id != reform_id ) continue ;

			records.Add( record );
		}

		return records;
	}

	/// <summary>
	/// リフォームのイベントデータ
	/// </summary>
	/// <returns>The reform events by I.</returns>
	/// <param name="reform_id">Reform identifier.</param>
	public static List<s_reform_events.Record> GetReformEventsByID( int event_id )
	{
		List<s_reform_events.Record> records = new List<s_reform_events.Record>();
		
		foreach( var record in s_ReformEvents.records )
		{
			// Keeps every event row with this event_id, in table order.
			if( record.event_id != event_id ) continue ;

			records.Add( record );
		}
		
		return records;
	}

	/// <summary>
	/// リフォームごとのBGMデータ
	/// </summary>
	/// <returns>The event bgm by I.</returns>
	/// <param name="reform_id">Reform identifier.</param>
	public static string GetEventBgmByID( int reform_id )
	{
		foreach( var record in s_EventBGM.records )
		{
			if( record.id == reform_id ) {
				return record.bgm ;
			}
		}
		
		// Falls back to the literal name "bgm" when no row matches, so a miss never returns null.
		return "bgm";
	}

	/// <summary>
	/// Presentの名前収集を一カ所にまとめる
	/// </summary>
	/// <returns>The disp name.</returns>
	/// <param name="type">Type.</param>
	/// <param name="item_id">Item identifier.</param>
	public static string GetDispName ( Present.eType type, int item_id ) {

		// 現在の開放フラグレコードを切り替え
		string dispName = string.Empty;
		// NONE, and any type not listed here, gives an empty string. GP, GOLD_GP and SILVER_EGG
		// read fixed common text keys, so they get GetCommonTextByKey's trimming and newline
		// conversion.
		switch ( type ) {
		case Present.eType.NONE:
			dispName = string.Empty;
			break;
		case Present.eType.GP:
			dispName = StaticDataLoader.GetCommonTextByKey( "gc_name" );
			break;
		case Present.eType.GOLD_GP:
			dispName = StaticDataLoader.GetCommonTextByKey( "ggc_name" );
			break;
		case Present.eType.SILVER_EGG:
			dispName = StaticDataLoader.GetCommonTextByKey( "silver_egg_name" );
			break;
		case Present.eType.USEFUL_ITEM:
		case Present.eType.GUDETAMA:
			// Item types look up the item row first, then pass its id to the name table, whose key
			// is item_name_id. A missing item row throws NullReferenceException on itemData.id.
			s_item_lists.Record itemData = StaticDataLoader.GetItemDataByItemId( item_id );
			dispName = StaticDataLoader.GetItemeNameByItemId( itemData.id );
			break;
		}

		return dispName;
	}


	public static void SetItemSprite( UISprite sprite, int item_id )
	{
		// A null sprite returns before any atlas is loaded.
		if( sprite == null ) return;
		
		// Loads the shop icon atlas group through Atlases.LoadAtlases on every call. The atlas
		// that holds the sprite is then picked from the loaded set.
		var atlases = GetABAtlasNamesById( Constants.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON );
		var loadAtlases = Atlases.LoadAtlases( atlases );
		
		s_item_lists.Record itemData = StaticDataLoader.GetItemDataByItemId( item_id );
		
		// Sprite names are "Itemicon" plus the item id, so item 12 uses "Itemicon12". A missing
		// item row throws NullReferenceException here.
		string spriteName = "Itemicon" + itemData.id;
		sprite.atlas = Atlases.GetAtlasBySpriteName( spriteName, loadAtlases );
		sprite.spriteName = spriteName;
	}

	/// <summary>
	/// アイテムＩＤからたまデータを返す
	/// </summary>
	/// <returns>たまデータ.</returns>
	/// <param name="item_id">Item identifier.</param>
	public static s_egg.Record GetEggDataByItemId( int item_id )
	{
		foreach( var record in s_Egg.records )
		{
			// Only HAVE_ITEM eggs carry an item id in open_id, the same pairing
			// GetEggDatasByRecipeId checks against cookItemIds. The first such egg for the item is
			// returned.
			if( record.open_type != (int)Constants.eEggOpenType.HAVE_ITEM ) continue ;

			if( record.open_id == item_id ) return record ;
		}

		return null;
	}
}
