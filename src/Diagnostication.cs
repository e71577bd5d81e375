/*
 * Picks one diagnosis record for a finished lunch box. Execution first tallies the placed pieces
 * into the static mDiagnosticationData: category counts and ids, per-kind counts, rarity counts,
 * pieces out of the box, calorie and salt sums and the selected box id. GetLotteyData then builds
 * the static candidate list mLottryDatas, and Execution draws one entry at random. CheckConditions
 * reads those statics and the passed pieces, so it is only meaningful after Execution has filled
 * them in the same call. Both statics are replaced on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Diagnostication : GMonoBehaviour {	
	/// <summary>
	/// These are the values of the kind column in lunch box object data. Execution counts only
	/// EGG_FRIED_FOOD through SALTINESS, so the kinds from INEDIBLE on add to no counter.
	/// </summary>
	public enum eKind : int {
		UNKNOW = 0,
		EGG_FRIED_FOOD = 1,			// 卵おかず(揚げ物)
		OKAZU_FRIED_FOOD = 2,		// スタンプおかず(揚げ物)
		EGG_SWEET = 3,				// 卵おかず(スイーツ)
		OKAZU_SWEET = 4,			// スタンプおかず(スイーツ)
		EGG_RICE = 5,				// 卵おかず(ごはん)
		OKAZU_RICE = 6,				// スタンプおかず(ごはん)
		NOODLE = 7,					// 麺
		SALTINESS = 8,				// 塩味
		INEDIBLE = 9,				// 食べ物じゃないもの
		BREAD = 10,					// パン
		MEAT = 11,					// 肉料理
		CONDIMENT = 12,				// 調味料
		FRUIT = 13,					// フルーツ
		SOUP_STOCK = 14,			// だし
	}

	/// <summary>
	/// These are the values of diagnostication_type, and CheckConditions gives each its own test
	/// against union_int. LOW_PROBABILITY has no test there and only wins through the early roll in
	/// GetLotteyData.
	/// </summary>
	public enum eType : int {
		UNKNOWN = 0,
		ALWAYS = 1,
		EGG_COUNT_OVER = 2,
		OKAZU_COUNT_OVER = 3,
		STAMP_COUNT_OVER = 4,
		DESIGNATION_EGG = 5,
		DESIGNATION_OKAZU = 6,
		DESIGNATION_STAMP = 7,
		NO_EGG = 8,
		NO_OKAZU = 9,
		NO_STAMP = 10,
		BENTO_SIZE_OVER_COUNT = 11,
		CONTENT_LESS = 12,
		CONTENT_LIMIT_LESS = 13,
		LIMIT_MORNING = 14,
		LIMIT_DAYTIME = 15,
		LIMIT_NIGHT = 16,
		FRIED_FOOD_COUNT = 17,
		SWEET_COUNT = 18,
		RICE_NOODLE_COUNT = 19,
		//追加
		SALTINESS_COUNT		= 20,	//塩味
		SELECT_EGG			= 21,	//ゆでたまのうち？個（選択ゆでたま）
		DESIGNATION_EGG_RARITY_4 = 22,	//レア度4のゲットしたたまごの数が○個
		DESIGNATION_EGG_RARITY_5 = 23,	//レア度５のゲットしたたまごの数が○個
		SELECT_KIND_ONLY	= 24,	//○○のみ
		CALORIE_OVER		= 25,	//カロリーが○Kcal以上
		SALT_CONTENT_OVER	= 26,	//塩分が○ｇ以上
		LOW_PROBABILITY		= 27,	//?% ×低確率に当たる
		SWEET_EGG_OKAZU_COUNT = 28,	//数えられるもの(OKAZU、EGG)に○○が一個以上はいる
		DESIGNATION_LUNCHBOX = 29,	//弁当箱は○○
		ONLY_EGG_COUNT_OVER  = 30,	//オカズゆでたま以外たまごが○つ
	}

	/// <summary>
	/// Holds the tallies for the current Execution call, which CheckConditions reads. It is
	/// replaced on every call, so no counts carry over.
	/// </summary>
	static DiagnosticationData mDiagnosticationData = null;
	/// <summary>
	/// Egg, okazu and stamp counts follow the piece's category, while the fry, sweet, rice, noodle
	/// and saltiness counts follow the data kind, so one piece can add to one of each. The id lists
	/// keep duplicates, one entry per piece.
	/// </summary>
	private class DiagnosticationData {
		public int mEggCount = 0;
		public int mOkazuCount = 0;
		public int mStampCount = 0;
		public int mSizeOverCount = 0;
		public int mEggFryFoodCount = 0;
		public int mOkazuFryFoodCount = 0;
		public int mEggSweetCount = 0;
		public int mOkazuSweetCount = 0;
		public int mEggRiceCount = 0;
		public int mOkazuRiceCount = 0;
		public int mNoodleCount = 0;
		public int mSaltinessCount = 0;		//ここから追加分
		public int mRarity4Count = 0;
		public int mRarity5Count = 0;
		public int mOutSizeCount = 0;
		public int mCalorie	   = 0;
		public int mSaltContent = 0;
		public int mLunchBoxId = 0;
		public List<int> mEggIds = new List<int>();	
		public List<int> mOkazuIds = new List<int>();			
		public List<int> mStampIds = new List<int>();			
	}

	/// <summary>
	/// Returns one of the matching diagnosis records, chosen by GetRand over the candidate count,
	/// or null when none match.
	/// </summary>
	static public s_diagnostication.Record Execution( List<FoodObject> foodObjects ) {
		mDiagnosticationData = new DiagnosticationData();

		foreach( FoodObject foodObject in foodObjects ) {
			// フードデータを持ってくる
			s_lunchbox_objects.Record data = StaticDataLoader.GetLunchboxDataByID( foodObject.mFoodData.id );

			switch( data.kind ) {
			case ( int )eKind.EGG_FRIED_FOOD:	++mDiagnosticationData.mEggFryFoodCount; break;
			case ( int )eKind.OKAZU_FRIED_FOOD:	++mDiagnosticationData.mOkazuFryFoodCount; break;
			case ( int )eKind.EGG_SWEET:		++mDiagnosticationData.mEggSweetCount; break;
			case ( int )eKind.OKAZU_SWEET:		++mDiagnosticationData.mOkazuSweetCount; break;
			case ( int )eKind.EGG_RICE:			++mDiagnosticationData.mEggRiceCount; break;
			case ( int )eKind.OKAZU_RICE:		++mDiagnosticationData.mOkazuRiceCount; break;
			case ( int )eKind.NOODLE:			++mDiagnosticationData.mNoodleCount; break;
			case ( int )eKind.SALTINESS:		++mDiagnosticationData.mSaltinessCount; break;
			}

			// Out-of-box pieces, calories and salt are counted for every piece, whatever its
			// category.
			if( foodObject.IsOut() ) ++mDiagnosticationData.mOutSizeCount;
			mDiagnosticationData.mCalorie += data.calorie;
			mDiagnosticationData.mSaltContent += data.salt_content;

			// The category comes from the piece's own food data, not from the looked-up record.
			switch( foodObject.mFoodData.category ) {
			case eFOOD_CATEGORY.GUDETAMA:
				++mDiagnosticationData.mEggCount;
				// Only eggs with a union_id of zero or more are listed and rated, though mEggCount
				// counts every egg. Rarity 4 and rarity 5 or more go to separate counters.
				if( data.union_id >= 0 ) {
					mDiagnosticationData.mEggIds.Add( data.union_id );

					s_egg.Record record = StaticDataLoader.GetEggDataById( data.union_id );
					if( record.rarity == 4 ) {
						++mDiagnosticationData.mRarity4Count;
					} else if( record.rarity >= 5 ) {
						++mDiagnosticationData.mRarity5Count;
					}
				}
				break;
			case eFOOD_CATEGORY.OKAZU:
				++mDiagnosticationData.mOkazuCount;
				// Okazu and stamp ids are listed without the check used for eggs.
				mDiagnosticationData.mOkazuIds.Add( data.union_id );
				break;
			case eFOOD_CATEGORY.STAMP:
				++mDiagnosticationData.mStampCount;
				mDiagnosticationData.mStampIds.Add( data.union_id );
				break;
			case eFOOD_CATEGORY.LUNCHBOX: break;
			case eFOOD_CATEGORY.BG: break;
			default:
			case eFOOD_CATEGORY.INVALID:
				Debug.Log( "ありえないカテゴリーが来た category = " + foodObject.mFoodData.category );
				break;
			}
		}
		Debug.Log( "はみ出し:" + mDiagnosticationData .mOutSizeCount );
		// The selected box id is read here, so DESIGNATION_LUNCHBOX compares against the box in
		// use when the diagnosis runs.
		mDiagnosticationData.mLunchBoxId = LunchBoxManager.GetInstance().selectingBoxId;

		// 診断内容をピックアップしてリストに入れる
		GetLotteyData( foodObjects );

		// When nothing matched, no diagnosis is given.
		if( mLottryDatas.Count <= 0 ) {
			return null;
		}

		// 抽選
		int rand = 0;
		rand = GDUtillity.GetRand( 0, mLottryDatas.Count );

		return mLottryDatas[ rand ];
	}

	/// <summary>
	/// Holds the candidates for the draw in Execution, rebuilt by GetLotteyData on each call.
	/// </summary>
	static List<s_diagnostication.Record> mLottryDatas;
	/// <summary>
	/// Builds mLottryDatas in two stages. First each LOW_PROBABILITY record gets a chance roll, and
	/// the first one that wins becomes the only candidate. Otherwise every diagnosis id is tested
	/// once, and the id's first record becomes a candidate when any of its rows passes
	/// CheckConditions.
	/// </summary>
	static void GetLotteyData( List<FoodObject> foodObjects ) {
		mLottryDatas = new List<s_diagnostication.Record>();
		List<int> exeptionIds = new List<int>();

		List<s_diagnostication.Record> diagnosticationDatas = StaticDataLoader.GetDiagnosticationDatasByType ( eType.LOW_PROBABILITY );
		foreach( s_diagnostication.Record diagnosticationData in diagnosticationDatas ) {
			// A roll succeeds when union_int is at least the GetRand draw; for example, a
			// union_int of 5 wins on draws up to 5.
			if( diagnosticationData.union_int >= GDUtillity.GetRand( 0, 100 ) ) {
				mLottryDatas.Add( diagnosticationData );
				return;
			}
		}

		foreach( s_diagnostication.Record diagnosticationData in StaticDataLoader.s_Diagnostication.records ) {
			if( diagnosticationData.diagnostication_id == 38 ) {
				Debug.Log( string.Empty );
			}

			// Several rows share one diagnostication_id. exeptionIds makes sure each id is judged
			// only once, on its first row, so an id cannot be added twice.
			if( exeptionIds.Contains( diagnosticationData.diagnostication_id ) == true ) {
				continue;
			}
			List<s_diagnostication.Record> diagnosticationDatasById = StaticDataLoader.GetDiagnosticationDatasById( diagnosticationData.diagnostication_id );
			if( diagnosticationDatasById.Count <= 0 ) continue;

			bool flag = false;
			// The rows of one id are OR-ed, so the first row that passes is enough.
			foreach( s_diagnostication.Record diagnostication in diagnosticationDatasById ) {
				if( diagnostication.diagnostication_type == ( int )eType.SELECT_EGG ) {
					if( CheckConditions( diagnostication, foodObjects ) ) {
						flag = true;
						break;
					}
				} else {
					if( CheckConditions( diagnostication, foodObjects ) ) {
						flag = true;
						break;
					}
				}
			}
			if( flag == true ) {
				mLottryDatas.Add( diagnosticationData );
			}

			// The id is marked as done whether or not it matched.
			exeptionIds.Add( diagnosticationData.diagnostication_id );
		}
	}

	/// <summary>
	/// Tests one condition row against the tallies in mDiagnosticationData and, for CONTENT_LESS
	/// and CONTENT_LIMIT_LESS, against the piece count. union_int is the row's threshold, id or
	/// kind, depending on the type.
	/// </summary>
	static bool CheckConditions( s_diagnostication.Record diagnostication, List<FoodObject> foodObjects ) {
		switch( ( eType )diagnostication.diagnostication_type ) {
		case eType.ALWAYS:
			return true;

		// ゆでたまが○個入っている
		case eType.EGG_COUNT_OVER:
			if( mDiagnosticationData.mEggCount >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// おかずが○個入っている
		case eType.OKAZU_COUNT_OVER:
			if( mDiagnosticationData.mOkazuCount >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// スタンプが○個入っている
		case eType.STAMP_COUNT_OVER:
			if( mDiagnosticationData.mStampCount >= diagnostication.union_int ) {
				return true;
			}
			return false;
		
		// ○ゆでたまが入っている
		case eType.DESIGNATION_EGG:
			// The id conditions match if any placed piece has that union id. For eggs, only ids of
			// zero or more were listed.
			if( mDiagnosticationData.mEggIds.Contains( diagnostication.union_int ) ) {
				return true;
			}
			return false;

		// ○おかずが入っている
		case eType.DESIGNATION_OKAZU:
			if( mDiagnosticationData.mOkazuIds.Contains( diagnostication.union_int ) ) {
				return true;
			}
			return false;

		// ○スタンプが入っている
		case eType.DESIGNATION_STAMP:
			if( mDiagnosticationData.mStampIds.Contains( diagnostication.union_int ) ) {
				return true;
			}
			return false;

		// ゆでたまが入っていない
		case eType.NO_EGG:
			if( mDiagnosticationData.mEggCount <= 0 ) {
				return true;
			}
			return false;

		// おかずが入っていない
		case eType.NO_OKAZU:
			if( mDiagnosticationData.mOkazuCount <= 0 ) {
				return true;
			}
			return false;

		// スタンプが入っていない
		case eType.NO_STAMP:
			if( mDiagnosticationData.mStampCount <= 0 ) {
				return true;
			}
			return false;

		// サイズオーバーの数が○個
		case eType.BENTO_SIZE_OVER_COUNT:
			if( mDiagnosticationData.mOutSizeCount >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// 内容物が○個以下
		case eType.CONTENT_LESS:
			// Counts every passed piece, including lunch box and background pieces.
			if( foodObjects.Count <= diagnostication.union_int ) {
				return true;
			}
			return false;

		// 内容物の割合が%○以上
		case eType.CONTENT_LIMIT_LESS:
			// The fill percentage is truncated toward zero before the comparison. For example, 7
			// pieces against a limit of 20 give 35, which passes a union_int of 35.
			int boxMaxOn = GDUtillity.LunchBoxLimit();
			float per = ( float )foodObjects.Count / ( float )boxMaxOn * 100.0f;
			if( ( int )per >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// 朝
		case eType.LIMIT_MORNING:
			// The time of day comes from GDUtillity.GetTimeZone, so these results depend on the
			// clock at the moment of the diagnosis.
			if( GDUtillity.GetTimeZone() == GDUtillity.eTimeZone.MORNING ) {
				return true;
			}
			return false;

		// 昼
		case eType.LIMIT_DAYTIME:
			if( GDUtillity.GetTimeZone() == GDUtillity.eTimeZone.DAYTIME ) {
				return true;
			}
			return false;

		// 夜
		case eType.LIMIT_NIGHT:
			if( GDUtillity.GetTimeZone() == GDUtillity.eTimeZone.NIGHT ) {
				return true;
			}
			return false;

		// 揚げ物が○個
		case eType.FRIED_FOOD_COUNT:
			if( mDiagnosticationData.mEggFryFoodCount + mDiagnosticationData.mOkazuFryFoodCount >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// 甘いものが○個
		case eType.SWEET_COUNT:
			if( mDiagnosticationData.mEggSweetCount + mDiagnosticationData.mOkazuSweetCount >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// ごはん・麺が○個
		case eType.RICE_NOODLE_COUNT:
			// Rice from eggs, rice from okazu and noodles all share one total.
			if( mDiagnosticationData.mEggRiceCount + mDiagnosticationData.mOkazuRiceCount + mDiagnosticationData.mNoodleCount >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// 塩味が○個
		case eType.SALTINESS_COUNT: return mDiagnosticationData.mSaltinessCount >= diagnostication.union_int;

		// 指定したゆでたま
		case eType.SELECT_EGG:
			// Uses the same test as DESIGNATION_EGG.
			if( mDiagnosticationData.mEggIds.Contains( diagnostication.union_int ) ) {
				return true;
			}
			return false;

		// レア度４が○個
		case eType.DESIGNATION_EGG_RARITY_4:
			// Rarity 5 and up also count here, so this means rarity 4 or higher. For example, two
			// rarity 4 eggs and one rarity 6 egg give 3.
			if( mDiagnosticationData.mRarity4Count + mDiagnosticationData.mRarity5Count >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// レア度５が○個
		case eType.DESIGNATION_EGG_RARITY_5:
			if( mDiagnosticationData.mRarity5Count >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// カロリーが○Kcal以上
		case eType.CALORIE_OVER:
			if( mDiagnosticationData.mCalorie >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// 塩分が○ｇ以上
		case eType.SALT_CONTENT_OVER:
			if( mDiagnosticationData.mSaltContent >= diagnostication.union_int ) {
				return true;
			}
			return false;

		// ○○のみ
		case eType.SELECT_KIND_ONLY:
			// union_int names a kind, and the test passes when the seven other counted kinds are
			// all zero. It does not need any piece of the named kind, and uncounted kinds such as
			// MEAT never block it. For example, for NOODLE a box with one noodle and one meat dish
			// passes. A union_int outside the eight counted kinds returns false.
			switch( diagnostication.union_int ) {
				case ( int )eKind.EGG_FRIED_FOOD:
					if( mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.OKAZU_FRIED_FOOD:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.EGG_SWEET:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.OKAZU_SWEET:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.EGG_RICE:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.OKAZU_RICE:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.NOODLE:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mSaltinessCount > 0 ) {
						return false;
					}
					return true;

				case ( int )eKind.SALTINESS:
					if( mDiagnosticationData.mEggFryFoodCount > 0 ||
						mDiagnosticationData.mOkazuFryFoodCount > 0 ||
						mDiagnosticationData.mEggSweetCount > 0 ||
						mDiagnosticationData.mOkazuSweetCount > 0 ||
						mDiagnosticationData.mEggRiceCount > 0 ||
						mDiagnosticationData.mOkazuRiceCount > 0 ||
						mDiagnosticationData.mNoodleCount > 0 ) {
						return false;
					}
					return true;

			}
			return false;

		case eType.SWEET_EGG_OKAZU_COUNT:
			// Uses the same sum as SWEET_COUNT.
			int sumSweetEggOkazu = mDiagnosticationData.mEggSweetCount + mDiagnosticationData.mOkazuSweetCount;
			if( sumSweetEggOkazu >= diagnostication.union_int ) {
				return true;
			}
			return false;

		case eType.DESIGNATION_LUNCHBOX :
			if( mDiagnosticationData.mLunchBoxId == diagnostication.union_int ) {
				return true;
			}
			return false;

		case eType.ONLY_EGG_COUNT_OVER :
			// Passes when any one egg id appears at least union_int times. For example, ids 3, 3,
			// 7 with a union_int of 2 pass on id 3. With no eggs the loop never runs and the
			// result is false.
			foreach( int egg_id in mDiagnosticationData.mEggIds ) {
				int count = System.Array.FindAll( mDiagnosticationData.mEggIds.ToArray(), (int id) => {
					return (id == egg_id);
				} ).Length;

				if( count >= diagnostication.union_int ) {
					return true;
				}
			}
			return false;

		// Types without a case, namely UNKNOWN and LOW_PROBABILITY, and any unlisted value never
		// pass.
		default:
			break;
		}

		return false;
	}
}
