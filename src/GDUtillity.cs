/*
 * Static helpers used across the game for time zones and time texts, number texts, weighted random
 * draws, cooking timers, recipe unlock and completion checks, and voice-line draws. The user state
 * they read comes through a GlobalObject found once on the object named Global and then cached.
 * Completion checks look for eggs in userDictionary.dicAdults. Unlock checks build on them, and
 * CheckUnlockRecipe records every recipe that opens freely and then saves. Lotteries share one
 * weighted index draw, where a zero total weight means nothing is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers shared by every area: time zones and time texts, number texts, random draws,
/// cooking timers, recipe unlock and completion checks, voice-line draws and limits.
/// Times compared with saved times use the server-corrected clock UserServer.GetNowDataTime().
/// </summary>
public static class GDUtillity
{
	/// <summary>時間帯</summary>
	public enum eTimeZone
	{
		/// <summary>
		/// GetTimeZone never returns ALWAYS.
		/// </summary>
		ALWAYS,
		MORNING,
		DAYTIME,
		NIGHT,
	}

	// 時間帯の境目(時)
	const int MORNING_START_HOUR = 5;
	const int DAYTIME_START_HOUR = 11;
	/// <summary>
	/// Hours 17 to 23 and 0 to 4 all fall into NIGHT.
	/// </summary>
	const int NIGHT_START_HOUR = 17;

	/// <summary>GPの上限</summary>
	public const int GP_MAX = 99999999;

	/// <summary>ダウンロード画像の保存先フォルダ</summary>
	public static string SAVE_DL_IMAGE_PATH
	{
		get { return Application.persistentDataPath + "/dl_image"; }
	}

	static GlobalObject globalObject
	{
		get
		{
			if( m_globalObject == null )
			{
				// Needs a GameObject named Global in the scene; the lookup runs only until a value
				// is cached.
				m_globalObject = GameObject.Find("Global").GetComponent<GlobalObject>();
			}
			return m_globalObject;
		}
	}
	static GlobalObject m_globalObject;

	/// <summary>端末の時刻から朝/昼/夜を返す</summary>
	public static eTimeZone GetTimeZone()
	{
		// Uses the device clock, not the server-corrected one.
		int hour = DateTime.Now.Hour;
		// Hour 11 gives DAYTIME and hour 4 gives NIGHT, because each range includes its start hour
		// and excludes its end hour.
		if( hour >= MORNING_START_HOUR && hour < DAYTIME_START_HOUR ) return eTimeZone.MORNING;
		if( hour >= DAYTIME_START_HOUR && hour < NIGHT_START_HOUR ) return eTimeZone.DAYTIME;
		return eTimeZone.NIGHT;
	}

	/// <summary>min以上max未満の乱数</summary>
	public static int GetRand( int min, int max )
	{
		// The int overload of Random.Range excludes max, so GetRand(0, 3) gives 0, 1 or 2.
		return UnityEngine.Random.Range( min, max );
	}

	/// <summary>1234567 → "1,234,567"</summary>
	public static string IntToCommaString( int value )
	{
		// With the invariant culture, -1234 becomes "-1,234" and 0 becomes "0".
		return value.ToString( "#,0", System.Globalization.CultureInfo.InvariantCulture );
	}

	/// <summary>"1,234,567" → 1234567 (数字でなければ0)</summary>
	public static int CommmaStringToInt( string text )
	{
		int value;
		// On failure TryParse leaves value at 0, so "12.5", "abc" and numbers beyond int range all
		// give 0.
		int.TryParse( text, System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign,
			System.Globalization.CultureInfo.InvariantCulture, out value );
		return value;
	}

	public static string PathCombine( string path1, string path2 )
	{
		// If path2 is rooted, Path.Combine returns path2 alone.
		return System.IO.Path.Combine( path1, path2 );
	}

	public static string ExchangeDateTime2Str( DateTime time )
	{
		return time.ToString( "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture );
	}

	/// <summary>端末の時計とサーバー補正時刻の差(秒)</summary>
	public static int CheckTimeDifference( DateTime server_now )
	{
		// Positive when the device clock is ahead of the server; fractions of a second are
		// truncated toward zero.
		return (int)( DateTime.Now - server_now ).TotalSeconds;
	}

	/// <summary>残り時間 "HH:MM:SS" (過ぎていれば "00:00:00")</summary>
	public static string GetDistanceTime( DateTime now, DateTime end )
	{
		TimeSpan span = end - now;
		if( span.Ticks < 0 ) span = TimeSpan.Zero;
		// TotalHours lets hours go past 23: 26 h 5 min 3 s gives "26:05:03".
		return string.Format( "{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds );
	}

	/// <summary>調理が終わっているか</summary>
	public static bool IsFinshCooking( DateTime now, DateTime finish )
	{
		return now >= finish;
	}

	/// <summary>調理完了から放置の上限時間内ならtrue、過ぎていればfalse</summary>
	public static bool CheckCookingTimeOver( DateTime finish )
	{
		// Compares against the server-corrected time, with COOKING_LEAVE_LIMIT_SECOND seconds
		// added to the finish time.
		return UserServer.GetNowDataTime() < finish.AddSeconds( Constants.COOKING_LEAVE_LIMIT_SECOND );
	}

	public static int GetCookWareNum()
	{
		// The difference of the two enum values, so it depends on how CookWareType numbers its
		// members.
		return (int)Constants.CookWareType.Max - (int)Constants.CookWareType.Min;
	}

	public static bool IsNowFeverTime()
	{
		return globalObject.user.isFeverFlag;
	}

	/// <summary>シェアから一定時間経つとボーナス付きの撮影になる</summary>
	public static bool IsGetBornusPhotoShareTime()
	{
		// The bonus begins SHARE_PRESENT_TIME hours after the last share.
		return UserServer.GetNowDataTime() >= globalObject.user.lastShareTime.AddHours( Constants.SHARE_PRESENT_TIME );
	}

	/// <summary>ランチボックスに置ける数の上限</summary>
	public static int LunchBoxLimit()
	{
		return StaticDataLoader.GetLunchBoxObjectLimitDataByID( globalObject.user.lunchBoxLimitId ).limit;
	}

	#region レシピ
	/// <summary>
	/// レシピのたまごが図鑑にそろっているか。false: 通常(属性0)のたまご、true: 通常と成功(属性1)のたまご。
	/// </summary>
	public static bool IsCompleteRecipByRecipeId( int recipe_id, bool success )
	{
		bool has_egg = false;
		foreach( s_egg.Record egg in StaticDataLoader.GetEggDatasByRecipeId( recipe_id, -1, false, false ) )
		{
			// Attribute 0 eggs always count, attribute 1 eggs only when success is true, and all
			// other attributes are skipped.
			if( egg.attribute != 0 && !( success && egg.attribute == 1 ) ) continue;
			if( !globalObject.userDictionary.dicAdults.ContainsKey( egg.egg_id ) ) return false;
			has_egg = true;
		}
		// A recipe with no counted eggs is not complete.
		return has_egg;
	}

	/// <summary>レシピの隠したまごが出る条件を満たしているか</summary>
	public static bool IsSecretOpenCheck( int recipe_id )
	{
		s_cooking_recipes.Record recipe = StaticDataLoader.GetRecipeDataByRecipeId( recipe_id );
		if( recipe == null ) return false;
		// What hidden_union_int holds depends on the type: a recipe id, an item id, an egg id or
		// an achievement id.
		int union = recipe.hidden_union_int;
		switch( (Constants.eHiddenRecipeType)recipe.hidden_egg_type )
		{
		case Constants.eHiddenRecipeType.SILVER_COMP: return IsCompleteRecipByRecipeId( union, false );
		case Constants.eHiddenRecipeType.GOLD_COMP: return IsCompleteRecipByRecipeId( union, true );
		case Constants.eHiddenRecipeType.HAVE_KITCHEN_WARE: return globalObject.user.cookItemIds.Contains( union );
		case Constants.eHiddenRecipeType.HAVE_GUDETAMA: return globalObject.userDictionary.dicAdults.ContainsKey( union );
		case Constants.eHiddenRecipeType.ACHIEVEMENT_OPEN: return StaticDataLoader.CheckAchievementbyId( union );
		}
		// NOT_RECIPE and any unlisted type never open.
		return false;
	}

	/// <summary>隠し条件の説明テキスト</summary>
	public static string GetCurrentHiddonText( Constants.eHiddenRecipeType type, int value )
	{
		string name = string.Empty;
		switch( type )
		{
		case Constants.eHiddenRecipeType.NOT_RECIPE:
			return string.Empty;
		case Constants.eHiddenRecipeType.SILVER_COMP:
		case Constants.eHiddenRecipeType.GOLD_COMP:
			s_cooking_recipes.Record recipe = StaticDataLoader.GetRecipeDataByRecipeId( value );
			// The cookware name is put before the recipe name; the record of the recipe id is
			// required here.
			name = StaticDataLoader.GetCookwareNameById( recipe.coock_ware ) + StaticDataLoader.GetRecipeNameByRecipeId( value );
			break;
		case Constants.eHiddenRecipeType.HAVE_KITCHEN_WARE:
			name = StaticDataLoader.GetItemeNameByItemId( value );
			break;
		case Constants.eHiddenRecipeType.HAVE_GUDETAMA:
			name = StaticDataLoader.GetEggNameById( value );
			break;
		case Constants.eHiddenRecipeType.ACHIEVEMENT_OPEN:
			name = StaticDataLoader.GetAchievementExplainById( StaticDataLoader.GetAchievementDataById( value ).explain_id );
			break;
		}
		// The text key is built from the lowercased type name, so GOLD_COMP reads
		// "hidden_text_gold_comp" and fills in the name.
		return string.Format( StaticDataLoader.GetCommonTextByKey( "hidden_text_" + type.ToString().ToLower() ), name );
	}

	/// <summary>
	/// まだ持っていないレシピの状態: 開放条件未達成ならLOCK、調理器具のグレード不足ならOPEN_LOCK、
	/// 価格があれば購入待ちのOPEN、なければそのまま開放するHAVED。
	/// </summary>
	public static SelectRecipeObject.eRecipeOpenState IsUnlockRecipeByRecipeId( s_cooking_recipes.Record recipe )
	{
		if( !IsRecipeConditionClear( recipe ) ) return SelectRecipeObject.eRecipeOpenState.LOCK;
		// The recipe grade must be strictly below the cookware level: at level 3, grade 2 passes
		// and grade 3 gives OPEN_LOCK.
		if( recipe.grade >= CookWareGradeUp.GetLevCookWare( (Constants.CookWareType)recipe.coock_ware ) )
		{
			return SelectRecipeObject.eRecipeOpenState.OPEN_LOCK;
		}
		if( recipe.price > 0 ) return SelectRecipeObject.eRecipeOpenState.OPEN;
		return SelectRecipeObject.eRecipeOpenState.HAVED;
	}

	static bool IsRecipeConditionClear( s_cooking_recipes.Record recipe )
	{
		int union = recipe.comp_state_union;
		switch( (Constants.CompleteType)recipe.recipe_complete_state )
		{
		case Constants.CompleteType.SILVER_COMP_COOKWARE:
		case Constants.CompleteType.GOLD_COMP_COOKWARE:
			bool gold = recipe.recipe_complete_state == (int)Constants.CompleteType.GOLD_COMP_COOKWARE;
			foreach( s_cooking_recipes.Record r in StaticDataLoader.GetReipeDatasByCookWareId( union, -1 ) )
			{
				// Every recipe of the cookware given by union must be complete, so a cookware with
				// no recipes passes.
				if( !IsCompleteRecipByRecipeId( r.recipe_id, gold ) ) return false;
			}
			return true;
		case Constants.CompleteType.SILVER_COMP_RECIPE: return IsCompleteRecipByRecipeId( union, false );
		case Constants.CompleteType.GOLD_COMP_RECIPE: return IsCompleteRecipByRecipeId( union, true );
		case Constants.CompleteType.GET_ITEM: return globalObject.user.cookItemIds.Contains( union );
		}
		// Recipes without a completion condition count as met.
		return true;
	}

	/// <summary>調理器具(1..4)のレシピで開放されたものを追加してお知らせを予約する</summary>
	public static void CheckUnlockRecipe( int cookWareId )
	{
		// Cookware ids start at 1, so id 1 reads element 0.
		CookWareKitchenData data = globalObject.userItems.cookWareDatas[cookWareId - 1];
		bool is_add = false;
		foreach( s_cooking_recipes.Record recipe in StaticDataLoader.GetReipeDatasByCookWareId( cookWareId, -1 ) )
		{
			if( data.unlock_recipe_ids.Contains( recipe.recipe_id ) ) continue;
			// Only HAVED recipes are added here; priced recipes stay OPEN until bought.
			if( IsUnlockRecipeByRecipeId( recipe ) != SelectRecipeObject.eRecipeOpenState.HAVED ) continue;
			data.unlock_recipe_ids.Add( recipe.recipe_id );
			globalObject.userAnnounce.ReserveAnnounce( Constants.eAnnounceCategory.RECIPE_OPEN, recipe.recipe_id );
			is_add = true;
		}
		// Saves once, and only when something was added.
		if( is_add ) data.Save( true );
	}

	/// <summary>調理器具で作れるたまご</summary>
	public static List<s_egg.Record> GetCanCookEggByCookWare( int cookWareId )
	{
		List<s_egg.Record> eggs = new List<s_egg.Record>();
		foreach( s_cooking_recipes.Record recipe in StaticDataLoader.GetReipeDatasByCookWareId( cookWareId, -1 ) )
		{
			foreach( s_egg.Record egg in StaticDataLoader.GetEggDatasByRecipeId( recipe.recipe_id, -1, false, true ) )
			{
				// Removes duplicates when several recipes share an egg, so each egg appears once,
				// in first-seen order.
				if( !eggs.Contains( egg ) ) eggs.Add( egg );
			}
		}
		return eggs;
	}

	/// <summary>調理器具で作れるたまごのうち図鑑にあるもの</summary>
	public static List<s_egg.Record> GetDiscoverEggByCookWare( int cookWareId )
	{
		return GetCanCookEggByCookWare( cookWareId ).FindAll( egg => globalObject.userDictionary.dicAdults.ContainsKey( egg.egg_id ) );
	}
	#endregion

	#region 抽選
	/// <summary>失敗時のアイテム抽選 (なければ0)</summary>
	public static int LotterCookFailureItem( int recipe_id )
	{
		s_failure_item_rate.Record[] datas = StaticDataLoader.GetFailureItemDatasByRecipeId( recipe_id );
		int index = LotteryIndex( Array.ConvertAll( datas, d => d.weight ) );
		// An empty table or a zero total weight gives item 0.
		return index < 0 ? 0 : datas[index].item_id;
	}

	/// <summary>パル子のアイテム抽選 (なければ0)</summary>
	public static int LotterCookParuItem( int paru_item_select_id )
	{
		s_paru_item_select_rate.Record[] datas = StaticDataLoader.GetParuItemDatasById( paru_item_select_id );
		int index = LotteryIndex( Array.ConvertAll( datas, d => d.weight ) );
		return index < 0 ? 0 : datas[index].item_id;
	}

	/// <summary>重み付き抽選。重みの合計が0以下なら-1</summary>
	static int LotteryIndex( int[] weights )
	{
		int total = 0;
		foreach( int w in weights ) total += w;
		if( total <= 0 ) return -1;
		// Weights {3, 1} give a total of 4 and a roll of 0 to 3: rolls 0 to 2 return index 0 and
		// roll 3 returns index 1.
		int rand = GetRand( 0, total );
		for( int i = 0; i < weights.Length; i++ )
		{
			rand -= weights[i];
			if( rand < 0 ) return i;
		}
		return -1;
	}

	/// <summary>タップでセリフを言うか (フィーバー中はフィーバー用の確率)</summary>
	public static bool IsCanSaySerifRandom( s_egg.Record egg )
	{
		int rate = IsNowFeverTime() ? StaticDataLoader.GetConstantById( (int)Constants.eConstants.FEVER_VOICE_RATE )
		                            : StaticDataLoader.GetVoiceRateByType( Constants.eVoiceRateType.SERIF_RATE );
		return Common.RandPer( rate );
	}

	/// <summary>セリフの後に醤油さしがこぼれるか</summary>
	public static bool IsCanSoySaucePororiRandom( s_egg.Record egg )
	{
		int rate = IsNowFeverTime() ? StaticDataLoader.GetConstantById( (int)Constants.eConstants.FEVER_SOY_SAUCE_RATE )
		                            : StaticDataLoader.GetVoiceRateByType( Constants.eVoiceRateType.DROP_RATE );
		return Common.RandPer( rate );
	}

	/// <summary>
	/// 言うセリフのID (なければ0)。特定セリフ、その中でレアセリフを先に抽選し(レアセリフアップ中は確率アップ)、
	/// 外れたら時間帯の通常セリフから選ぶ。normalOnlyなら通常セリフだけ。
	/// </summary>
	public static int GetRandomSerif( s_egg.Record egg, bool is_smoke, bool normalOnly )
	{
		if( !normalOnly )
		{
			bool is_boost = globalObject.user.CheckReraSerifBoostTime();
			int unique_rate = StaticDataLoader.GetVoiceRateByType( is_smoke ? Constants.eVoiceRateType.SMOKE_UNIQUE_RATE : Constants.eVoiceRateType.UNIQUE_RATE );
			int rare_rate = StaticDataLoader.GetVoiceRateByType( Constants.eVoiceRateType.UNIQUE_RARE_RATE );
			if( is_boost )
			{
				// During the rare-serif boost, both rates get the configured raise added.
				unique_rate += StaticDataLoader.GetConstantById( (int)Constants.eConstants.UNIQU_SERIF_RARE_UP_VALUE );
				rare_rate += StaticDataLoader.GetConstantById( (int)Constants.eConstants.UNIQU_RARE_SERIF_RARE_UP_VALUE );
			}
			if( Common.RandPer( unique_rate ) )
			{
				// The rare roll is made only after the unique roll succeeds, so the rare chance
				// applies within unique lines.
				return Common.RandPer( rare_rate ) ? egg.unique_rare_voice : egg.unique_voice;
			}
		}
		s_random_voice_list.Record[] serifs = StaticDataLoader.GetTimeZoneSerifByEgg( egg );
		// An egg with no lines for the time zone gives voice id 0.
		if( serifs.Length <= 0 ) return 0;
		return serifs[GetRand( 0, serifs.Length )].voice_id;
	}
	#endregion
}
