/*
 * Tracks the user's achievement progress in memory, syncs it against master data and other user
 * records, grants rewards, and persists it as a JSON string. Init must run first. It loads the
 * saved list into the static mAchievement list, or creates an empty save, then reconciles counts
 * with NormalizeCountAchievement and saves. Game events reach Add, which routes by achievement
 * type to one of the Add* counters. Add then runs CheckAchieveComplete and Save, so achievements
 * that depend on other achievements are re-evaluated after every event. Whenever an achievement
 * first meets its target, GetReward queues rewards and announcements through the shared
 * GlobalObject.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ツユダクの実績関係を管理するクラス.
/// 実績登録:
/// Add
/// </summary>
[System.Serializable]
public class UserAchievement
{
    /// <summary>
    /// Per-user progress for one master achievement, serialized to and from JSON by MiniJsonWrapper
    /// in Init and Save.
    /// </summary>
    public class Achievement {
        public int achievement_id;// 実績ID
        public int count;// 実績達成数(実績条件に扱うカウント)
        public int total_count;// 実績 条件を満たした累計
        public bool is_clear;		// クリア
        /// <summary>
        /// Holds the ids already counted toward this achievement, such as egg ids or cleared
        /// achievement ids, so the same id is not counted twice; records loaded from JSON may carry
        /// null here, which callers replace with a new list.
        /// </summary>
        public List<int> ids = new List<int>();	// IDリスト

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone and the original share the same ids
        /// list instance.
        /// </summary>
        public Achievement Clone() {
            return (Achievement)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Within this class these two file names are only used by DeleteSaveFile; saving and loading
    /// go through the saveLoad.StrAchievement string.
    /// </summary>
    private const string ACHIEVEMENT_FILE_NAME = "achievement.dat";
    private const string BK_ACHIEVEMENT_FILE_NAME = "achievement_bk.dat";
    /// <summary>
    /// Key under which the serialized achievement list is stored in the outer JSON dictionary, both
    /// when reading in Init and when writing in Save and CreateNewDataFile.
    /// </summary>
    private const string SAVE_NAME_ACHIEVEMENT = "achievement";

    /// <summary>
    /// ファイルパス格納用
    /// </summary>
    private string mFilePath;
    /// <summary>
    /// ファイルパス格納用
    /// </summary>
    private string mBkFilePath;
    /// <summary>
    /// ユーザが持つ、獲得できる全実績リスト
    /// </summary>
    static List<Achievement> mAchievement;

    /// <summary>
    /// シークレットガイドレシピの解放条件を満たしているか.
    /// </summary>
    public UserLockAchieveSecretGudeRecipe lockSecretGudeRecipe;

    /// <summary>
    /// Cached statically after the first lookup, so every instance shares one GlobalObject
    /// reference.
    /// </summary>
    private static GlobalObject mGlobalObject = null;
    private static GlobalObject globalObject
    {
        get
        {
            if (mGlobalObject == null)
            {
                // Looked up by tag on first access; this expects an object tagged GlobalObject
                // with a GlobalObject component to exist in the scene when any member that needs
                // it is first used.
                mGlobalObject = GameObject.FindGameObjectWithTag("GlobalObject").GetComponent<GlobalObject>();
            }
            return mGlobalObject;
        }
    }

    /// <summary>
    /// 実績保存ファイルのフルパス
    /// </summary>
    private string filePath
    {
        get
        {
            if (string.IsNullOrEmpty(mFilePath))
            {
                // Built lazily once from Application.persistentDataPath and then reused; an empty
                // cached value triggers a rebuild.
                mFilePath = string.Format("{0}/{1}", Application.persistentDataPath, ACHIEVEMENT_FILE_NAME);
            }
            return mFilePath;
        }
    }

    /// <summary>
    /// 実績保存ファイルバックアップ用のフルパス
    /// </summary>
    private string bkfilePath
    {
        get
        {
            if (string.IsNullOrEmpty(mBkFilePath))
            {
                mBkFilePath = string.Format("{0}/{1}", Application.persistentDataPath, BK_ACHIEVEMENT_FILE_NAME);
            }
            return mBkFilePath;
        }
    }

    /// <summary>
    /// ユーザーの獲得した実績内容を初期化する
    /// 起動時に呼び出している
    /// </summary>
    public void Init()
    {
        // mAchievement is static, so calling Init again on any instance discards the progress held
        // in memory and reloads it from the saved string.
        mAchievement = new List<Achievement>();
        lockSecretGudeRecipe = new UserLockAchieveSecretGudeRecipe();

        // An empty or null saved string is treated as a first run.
        string jsonAchievementData = globalObject.saveLoad.StrAchievement;
        if (string.IsNullOrEmpty(jsonAchievementData))
        {
            // 実績データ のファイルなし→名前つけて保存
            CreateNewDataFile();
            // On this path mAchievement stays empty and no normalization runs; entries are created
            // later, when events or checks first touch each achievement.
            lockSecretGudeRecipe.Init();
        }
        else
        {
            // ファイルあり→jsonをパースして読み込み
            IDictionary iDict = (IDictionary)MiniJSON.Json.Deserialize(jsonAchievementData);
            // The saved format is nested: an outer JSON object whose achievement value is itself a
            // JSON array string, and each element of that array is again serialized JSON for one
            // Achievement.
            IList iData = (IList)MiniJSON.Json.Deserialize(iDict[SAVE_NAME_ACHIEVEMENT].ToString());

            // Entries are appended in saved order; nothing here removes duplicate achievement ids.
            for (int index = 0; index < iData.Count; index++)
            {
                // リストに実績を格納する
                mAchievement.Add(MiniJsonWrapper.ToObject<Achievement>(iData[index].ToString()));
            }

            // Secret recipe unlock state is initialized after the list is loaded on this path, and
            // before it is normalized.
            lockSecretGudeRecipe.Init();

            // Recomputes progress from the dictionary and other user data, and can clear
            // achievements and grant rewards during startup.
            NormalizeCountAchievement();
            // Save writes only if normalization changed the serialized string, so an unchanged
            // load does not trigger a server save.
            Save(true);
        }
    }

    /// <summary>
    /// 新規データファイル作成
    /// </summary>
    private void CreateNewDataFile()
    {
        /// 名前をつけて保存
        Dictionary<string, string> saveDictionary = new Dictionary<string, string>();
        List<string> saveDataList = new List<string>();
        // Produces the same nested shape Save writes, with an empty list, so Init can parse it on
        // the next start.
        saveDictionary[SAVE_NAME_ACHIEVEMENT] = MiniJSON.Json.Serialize(saveDataList);
        string jsonData = MiniJSON.Json.Serialize(saveDictionary);

        // Only the in-memory save string is set here; no server save is requested.
        globalObject.saveLoad.StrAchievement = jsonData;
    }

    /// <summary>
    /// 実績をデータファイルに保存する.
    /// </summary>
    public void Save( bool is_bk_save = false )
    {
        // 変更後の実績リスト
        List<string> achievementList = new List<string>();

        // Each achievement is serialized individually, and the resulting strings are serialized
        // again as a list, matching the nested parsing in Init.
        foreach (var one in mAchievement) {
            achievementList.Add(MiniJsonWrapper.ToJson(one));
        }

        // 名前をつけて保存
        Dictionary<string, string> saveDictionary = new Dictionary<string, string>();
        // The is_bk_save parameter is not read anywhere in this method.
        saveDictionary[SAVE_NAME_ACHIEVEMENT] = MiniJSON.Json.Serialize(achievementList);
        string jsonData = MiniJSON.Json.Serialize(saveDictionary);

        // ユーザの実績情報がセーブ対象の文字列と違っていれば、セーブする
        // ※ユーザー情報が入ってるファイル側しか実績情報がいじられることはないので、
        // ユーザ情報はここでの判定でおk(他のファイルが変わっても、パッチロジック以外では実績ファイルは変わらない)
        if (globalObject.saveLoad.StrAchievement != jsonData) {
            // Updating the string before requesting the server save means the next Save with
            // identical data is skipped by the comparison above.
            globalObject.saveLoad.StrAchievement = jsonData;
            // A server save is requested only on this changed-data path.
            globalObject.saveLoad.ReqServerSave(true, false, true);
        }
    }

    /// <summary>
    /// 引数の実績を達成しているか
    /// </summary>
    /// <param name="achievement_id"></param>
    /// <returns></returns>
    public bool CheckClear(int achievement_id)
    {
        // Before Init has run, every achievement reports not cleared instead of failing.
        if (mAchievement == null)
        {
            return false;
        }

        // Linear search; the first entry with a matching id decides the result, so later
        // duplicates are ignored.
        foreach (var one in mAchievement) {
            if (one.achievement_id == achievement_id) {
                return one.is_clear;
            }
        }
        return false;
    }

    /// <summary>
    /// 実績を取得し、保存する.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="union_id"></param>
    public void Add( Constants.eAchievementType type, int union_id, bool is_bk_save = false )
    {
        // Add can run before startup initialization, in which case it loads the saved state first.
        if (mAchievement == null)
        {
            Init();
        }

        // Types not listed here fall through to default, but the completion check and Save still
        // run for them.
        switch (type)
        {
            case Constants.eAchievementType.DICTIONARY_COMP://初めてのxxx
            case Constants.eAchievementType.LUNCHBOX_FINISH://おまかせおたまごおつくり
            case Constants.eAchievementType.SERIF_COMP://ゆるーくといきましょう
            case Constants.eAchievementType.LOOK_SNS_LOOK://SNS確認したよ
                // The union_id meaning depends on type: for these completion types it is the id
                // recorded in ids to prevent double counting.
                AddComplete(type, union_id);
                break;
            case Constants.eAchievementType.FOODSTUFF_USE_COUNT://おたまごレンジ！
                AddFoodStuff(union_id);
                break;
            case Constants.eAchievementType.SELECT_GUDETAMA_MAKE_COUNT://ツユダク作成数
                AddSelectGudetamaMakeCount(union_id);
                break;
            case Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT://ツユダクXXセリフ集める
                // For this type union_id is an egg id, which is mapped through master egg data to
                // its achievement category.
                s_egg.Record egg_data = StaticDataLoader.GetEggDataById(union_id);
                if (egg_data == null || egg_data.achievement_category_id <= 0)
                {
                    // An unknown egg, or one without a positive achievement category, leaves Add
                    // without running CheckAchieveComplete or Save.
                    return;
                }
                AddMakeCount(egg_data.achievement_category_id, egg_data.egg_id);
                break;
            default:
                break;
        }
        // Runs after every routed event so that achievements counting other cleared achievements
        // can complete in the same call.
        CheckAchieveComplete();
        // The save is still skipped if nothing changed the serialized data.
        Save( is_bk_save );
    }

    /// <summary>
    /// 実績コンプ取得、達成済みの実績がないかチェックし取得する
    /// </summary>
    public bool CheckAchieveComplete()
    {
        // Reports whether any completion achievement was newly cleared in this call.
        bool resultFlag = false;

        //実績コンプだった場合のチェック
        List<s_achievement.Record> complete_data = StaticDataLoader.GetAchievementDataByType(Constants.eAchievementType.ACHIEVEMENT_COMP);
        // Each ACHIEVEMENT_COMP record counts cleared achievements across the whole user list;
        // mAchievement must already be initialized, because new entries are appended to it.
        foreach (s_achievement.Record record in complete_data)
        {
            Achievement userAchievement = GetUserAchievement(record.achievement_id);
            if (userAchievement == null)
            {
                userAchievement = CreateNewData(record.achievement_id);
                mAchievement.Add(userAchievement);
            }
            if (userAchievement.is_clear)
            {
                continue;
            }
            // Entries loaded from JSON can have a null ids list, which would break the Contains
            // check below.
            if( userAchievement.ids == null ) {
                userAchievement.ids = new List<int>();
            }
            // Every other cleared achievement is counted once, keyed by id. Example: with a target
            // of 3 and cleared ids 5, 8 and 12 not yet in ids, count rises by 3 and the record
            // clears. The comp entry itself is skipped by the is_clear check above, so it never
            // counts itself.
            foreach (var one in mAchievement) {
                if (userAchievement.ids.Contains(one.achievement_id)) continue;
                if (one.is_clear) {
                    userAchievement.ids.Add(one.achievement_id);
                    userAchievement.count++;
                    userAchievement.total_count++;
                }
            }

            // count, not total_count, decides completion here; both rise together in the loop
            // above.
            if ( userAchievement.count >= record.count && userAchievement.is_clear == false)
            {
                GetReward(record);
                userAchievement.is_clear = true;
                resultFlag = true;
            }
        }

        return resultFlag;
    }

    /// <summary>
    /// 図鑑を表示したかどうか
    /// </summary>
    public bool CheckDiagnos() {
        // Returns true if at least one LOOK_DIAGNOSTICATION achievement is newly cleared in this
        // call.
        bool ret = false;
        var recordList = StaticDataLoader.GetAchievementDataByType(Constants.eAchievementType.LOOK_DIAGNOSTICATION);
        foreach (var record in recordList) {
            UserAchievement.Achievement userAchievement = GetUserAchievement(record.achievement_id);
            if (userAchievement == null) {
                userAchievement = CreateNewData(record.achievement_id);
                mAchievement.Add(userAchievement);
            }
            if (userAchievement.is_clear) {
                continue;
            }
            // Clears when the user's diagnosis id list contains the record's conditions_detail;
            // nothing is counted, so this is a single yes-or-no check.
            if (globalObject.user.diagosticationIds.Contains(record.conditions_detail)) {
                GetReward(record);
                userAchievement.is_clear = true;
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// 新規の実績データを作る.
    /// </summary>
    /// <param name="achievement_id"></param>
    /// <returns></returns>
    private Achievement CreateNewData(int achievement_id)
    {
        // A new Achievement starts not cleared with an empty ids list from its field initializer;
        // callers decide whether to add it to mAchievement.
        Achievement ach = new Achievement();
        ach.achievement_id = achievement_id;
        ach.count = 0;
        ach.total_count = 0;
        return ach;
    }

    /// <summary>
    /// Returns the first entry with the id, or null if none exists or Init has not run.
    /// </summary>
    public Achievement GetUserAchievement(int achievement_id)
    {
        if (mAchievement == null)
        {
            return null;
        }

        foreach (var one in mAchievement) {
            if (one.achievement_id == achievement_id) {
                return one;
            }
        }
        return null;
    }

    /// <summary>
    /// つくったツユダク系統実績を追加する処理
    /// </summary>
    /// <param name="achievement_category"></param>
    /// <param name="egg_id"></param>
    private bool AddMakeCount(int achievement_category, int egg_id)
    {
        // Returns true if any achievement in the category is newly cleared by this egg.
        bool isAchieveComplete = false;

        //実績タイプがつくったツユダクなら、
        var achievements = StaticDataLoader.GetAchievementDataByEggCategory(achievement_category);
        // A null master lookup for the category leaves user data untouched.
        if (achievements == null)
            return isAchieveComplete;

        foreach (s_achievement.Record achievement in achievements)
        {
            // ユーザデータをとる
            Achievement userAchievement = GetUserAchievement(achievement.achievement_id);
            if (userAchievement == null)
            {
                userAchievement = CreateNewData(achievement.achievement_id);
                mAchievement.Add(userAchievement);
            }

            // Entries loaded from JSON can have a null ids list.
            if (userAchievement.ids == null)
            {
                userAchievement.ids = new List<int>();
            }

            //今回のおたまごを集めていないなら、カウントしておたまごを記録する
            if (!userAchievement.ids.Contains(egg_id))
            {
                // count tracks distinct eggs, since an egg id is counted only the first time it is
                // seen.
                userAchievement.count++;
                userAchievement.ids.Add(egg_id);
            }
            // total_count rises on every call, even for repeated eggs and already cleared
            // achievements, and completion below is judged on total_count. Example: target 3, the
            // same egg made three times gives count 1, total_count 3, and the achievement clears.
            userAchievement.total_count++;

            // 達成数を満たしたら、実績を達成した事にして報酬を付与する
            if (userAchievement.total_count >= achievement.count && userAchievement.is_clear == false)
            {
                GetReward(achievement);
                userAchievement.is_clear = true;

                isAchieveComplete = true;
            }
        }

        return isAchieveComplete;
    }

    /// <summary>
    /// 完了系実績を追加する処理
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    private bool AddComplete(Constants.eAchievementType type, int id)
    {
        // Returns true if any achievement of this type is newly cleared by this event.
        bool isAchieveComplete = false;

        //実績データを順番に見て
        List<s_achievement.Record> achievements = StaticDataLoader.GetAchievementDataByType(type);
        foreach( s_achievement.Record achievement in achievements)
        {
            Achievement userAchievement = GetUserAchievement(achievement.achievement_id);
            if (userAchievement == null)
            {
                userAchievement = CreateNewData(achievement.achievement_id);
                mAchievement.Add(userAchievement);
            }
            if (userAchievement.is_clear)
            {
                continue;
            }

            //今回の実績を出していないなら、カウントと実績達成IDを記録する
            if (userAchievement.ids == null)
            {
                userAchievement.ids = new List<int>();
            }
            // An id of 0 is always counted and never deduplicated. DICTIONARY_COMP ids are not
            // stored below, so every DICTIONARY_COMP event counts again. Example: target 2 with
            // ids 3, 3 and 4 counts 3 and 4 once each for SERIF_COMP, but three times for
            // DICTIONARY_COMP.
            if (id == 0 || !userAchievement.ids.Contains(id))
            {
                userAchievement.count++;

                //辞典完了系は記録しなくていい
                if (type != Constants.eAchievementType.DICTIONARY_COMP)
                {
                    // Records the id, so the same id on a later event skips the count increment.
                    userAchievement.ids.Add(id);
                }

                // 達成数を満たしたら、実績を達成した事にして報酬を付与する
                if (userAchievement.count >= achievement.count && userAchievement.is_clear == false)
                {
                    GetReward(achievement);
                    userAchievement.is_clear = true;

                    isAchieveComplete = true;
                }
            }

            // total_count grows on every event for achievements not yet cleared, including events
            // with duplicate ids, while completion uses count.
            userAchievement.total_count++;
        }

        return isAchieveComplete;
    }

    /// <summary>
    /// 食材利用系実績カウント
    /// </summary>
    /// <param name="food_stuff_id"></param>
    private bool AddFoodStuff(int food_stuff_id)
    {
        bool isAchieveComplete = false;

        //実績データで条件食材IDが合っている物を見つける
        List<s_achievement.Record> achievementrecordies = StaticDataLoader.GetAchievementDataByFoodStuffId(food_stuff_id);
        // No master record conditioned on this food stuff means there is nothing to update.
        if (achievementrecordies.Count <= 0)
        {
            return isAchieveComplete;
        }

        // ユーザデータをとる
        foreach (s_achievement.Record record in achievementrecordies)
        {
            Achievement userAchievement = GetUserAchievement(record.achievement_id);
            if (userAchievement == null)
            {
                userAchievement = CreateNewData(record.achievement_id);
                mAchievement.Add(userAchievement);
            }

            //食材利用系実績は常にカウントする
            userAchievement.count++;
            // No is_clear skip exists here, so counts keep growing after clearing; the reward is
            // still given only once because of the is_clear test below.
            userAchievement.total_count++;

            // 達成数を満たしたら、実績を達成した事にして報酬を付与する
            if (userAchievement.count >= record.count && userAchievement.is_clear == false)
            {
                GetReward(record);
                userAchievement.is_clear = true;

                isAchieveComplete = true;
            }
        }
        return isAchieveComplete;
    }

    /// <summary>
    /// 特定ツユダクxx作成数実績の達成判定
    /// </summary>
    /// <param name="egg_id"></param>
    private bool AddSelectGudetamaMakeCount(int egg_id)
    {
        // Progress is not incremented here. It is overwritten with the make count from the user
        // dictionary, so repeated calls give the same result.
        List<s_achievement.Record> achievementrecordies = StaticDataLoader.GetAchievementDataByType(Constants.eAchievementType.SELECT_GUDETAMA_MAKE_COUNT);
        //条件IDが合っている物を見つける
        foreach (s_achievement.Record record in achievementrecordies)
        {
            // Only records whose conditions_detail equals the made egg id are affected.
            if (record.conditions_detail != egg_id)
            {
                continue;
            }

            Achievement userAchievement = GetUserAchievement(record.achievement_id);
            if (userAchievement == null)
            {
                userAchievement = CreateNewData(record.achievement_id);
                mAchievement.Add(userAchievement);
            }
            if (userAchievement.is_clear)
            {
                continue;
            }
            //作った数を見て、達成数を超えていないか調べる
            int a_makeCount = globalObject.userDictionary.GetMakeCount(egg_id);
            // Both counters are set to the absolute make count. Example: a target of 10 with a
            // make count of 12 sets both to 12 and clears.
            userAchievement.count = a_makeCount;
            userAchievement.total_count = a_makeCount;

            // 達成数を満たしたら、実績を達成した事にして報酬を付与する
            if (record.count <= a_makeCount)
            {
                // Unlike the other counters, this path does not set a result flag; the method
                // always returns true.
                GetReward(record);
                userAchievement.is_clear = true;
            }
        }
        return true;
    }

    /// <summary>
    /// 実績を取った時の報酬を付与する
    /// </summary>
    /// <param name="achievement"></param>
    private void GetReward(s_achievement.Record achievement)
    {
        //実績データがnullなら処理しない
        if (achievement == null)
        {
            // A null record leaves user data and announcements unchanged.
            return;
        }

        // 報酬タイプで分ける
        switch ((Constants.eAchievementRewardType)achievement.reward_type)
        {
            // 報酬をゲットする
            case Constants.eAchievementRewardType.IMMEDIATE_GET_LUNCHBOX:
                // 対象のランチボックス数のオブジェクトを取得する
                s_lunchbox_objects.Record lunchbox_object = StaticDataLoader.GetLunchBoxObjectDataByAchievementID(achievement.achievement_id);

                // ユーザデータに実績でゲット出来るランチボックスのオブジェクトを追加する
                globalObject.user.AddLunchBoxObjectId(lunchbox_object.id);
                // The lunchbox object is added to the user data and that data is saved
                // immediately, separately from the achievement Save.
                globalObject.user.Save(true, false);

                // 実績から、ランチボックスのオブジェクトを獲得するので、お知らせ
                globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.GET_LUNCHBOX_OBJECT, lunchbox_object.id);
                break;

			// JAMは直接渡しているので、お知らせから外す
			case Constants.eAchievementRewardType.GET_GP:	
			// These reward types only queue a clear announcement; the reward itself is not granted
			// in this method.
			case Constants.eAchievementRewardType.GET_ITEM:	
			case Constants.eAchievementRewardType.GET_GOLD_EGG:	
			    // お知らせ
                globalObject.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, achievement.achievement_id);
				break;
		}


        // Runs for every non-null record, including reward types not matched by the switch.
        globalObject.userAnnounce.SetAnnounceItems();
    }

    /// <summary>
    /// 実績をクリアしていたらショップ開放条件を満たしているか
    /// </summary>
    /// <param name="shop_data"></param>
    /// <returns></returns>
    public bool IsConditionCheck(s_shop_list.Record shop_data)
    {
        // 実績の達成かどうか判定
        if (shop_data.open_id != (int)Constants.eShopOpenCategory.ACHIEVEMENT)
        {
            // Shops opened by any other category are not checked here and report false.
            return false;
        }

        // For achievement-opened shops, open_num is used as the achievement id to test.
        return CheckClear(shop_data.open_num);
    }

    /// <summary>
    /// 実績データの保存ファイルを削除する
    /// </summary>
    public void DeleteSaveFile()
    {
        try
        {
            // File.Delete does not throw when a file is missing. If the first delete throws, the
            // second is not attempted; the exception is logged as a warning and not rethrown.
            File.Delete(filePath);
            File.Delete(bkfilePath);
        }
        catch (Exception ex)
        {
            // The failure is only logged, so callers cannot tell whether the files were removed.
            Debug.LogWarning("UserAchievement/DeleteSaveFile delete error! e=" + ex.ToString());
        }
    }

    /// <summary>
    /// 実績がマスタ側とユーザーデータ側どちらも開放条件を満たしているかを判定して、
    /// 新規の実績があるかを判定する
    /// </summary>
    private void CheckNewAchiement()
    {
        // マスタから実績を取得
        var achievements = StaticDataLoader.GetAchievementDatas();

        // 前提実績を判定する
        s_achievement.Record achieveData = null;
        // For each master achievement whose prerequisite open_id is zero, negative or already
        // cleared, and which the user has no entry for, a new entry is seeded from progress on
        // another achievement of the same type.
        foreach (var one in achievements) {
            // 前提実績を調べています。
            achieveData = one;
            // クリアしていない実績なら飛ばす。
            if (achieveData.open_id > 0 && CheckClear(achieveData.open_id) == false) {
                continue;
            }
            // achieveData is reassigned on each pass before the lambda runs, so the search always
            // uses the current record.
            Achievement myAchieve = mAchievement.Find((obj) => { return (obj.achievement_id == achieveData.achievement_id); });
            // すでに実績データがあるなら飛ばす。
            if (myAchieve != null) continue;
            // The master record is fetched again by id to read its type for the same-type lookup.
            s_achievement.Record defaultData = StaticDataLoader.GetAchievementDataById(achieveData.achievement_id);
            // The first same-type entry in master order that the user already has supplies the
            // starting progress.
            var sameTypeRecords = StaticDataLoader.GetAchievementDataByType(((Constants.eAchievementType)defaultData.type));
            foreach (var typeRecord in sameTypeRecords) {
                var sameTypeRecord = typeRecord;
                // sameTypeRecord is a per-iteration copy captured by the lambda.
                Achievement sampleData = mAchievement.Find((obj) => { return (obj.achievement_id == sameTypeRecord.achievement_id); });
                if (sampleData != null) {
                    // マイ実績作成
                    var newAchievement = this.CreateNewData(achieveData.achievement_id);
                    // Copies count, total_count and ids, but not is_clear, so the new entry starts
                    // uncleared with shared progress. Example: an existing entry with count 4 and
                    // ids {1, 2} yields a new entry with count 4 and ids {1, 2}.
                    newAchievement.count = sampleData.count;
                    newAchievement.total_count = sampleData.total_count;
                    newAchievement.ids.AddRange(sampleData.ids);
                    mAchievement.Add(newAchievement);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 実績の進捗を データ 保存場所 の違いを確認し整合性をとる。
    /// </summary>
    private void NormalizeCountAchievement() {
        // 圏外除外の全つゆダク 数取得。
        int adultCount = globalObject.userDictionary.dicAdults.Count - 1;
        // Clamps the dictionary-derived count at zero. Example: an empty dicAdults gives -1, which
        // becomes 0; five entries give 4.
        if (adultCount < 0) {
            adultCount = 0;
        }

        // 圏外除外の全つゆダクセリフ コレクト数取得。
        int rareSerifTotal = globalObject.userDictionary.GetRareSerifTotalCount();

        // Holds the total_count of the first LUNCHBOX_FINISH entry with a positive count, used to
        // realign every LUNCHBOX_FINISH achievement.
        int lunchboxFinishCount = 0;
        // Caches make counts per achievement category, so each category is queried from the
        // dictionary at most once.
        Dictionary<int, int> egg_achiv_cout_dic = new Dictionary<int, int>();
        Dictionary<int, int> foodstuff_achiv_cout_dic = new Dictionary<int, int>();

        // マスタから妥当性のある実績一覧を取得
        var masterAchievements = StaticDataLoader.GetAchievementDatas();
        // Ensures every master achievement has a user entry before the reconciliation loops below
        // run.
        foreach (s_achievement.Record one in masterAchievements) {

            if (this.GetUserAchievement(one.achievement_id) == null) {
                mAchievement.Add(CreateNewData(one.achievement_id));
            }
        }

        // 食材利用回数実績探します。
        var recordies = StaticDataLoader.GetAchievementDataByType(Constants.eAchievementType.FOODSTUFF_USE_COUNT);
        //条件IDが合っている物を見つける
        foreach (s_achievement.Record record in recordies) {
            // Only the first record for each food id contributes its user count; later records
            // with the same food id are realigned to that value.
            if (foodstuff_achiv_cout_dic.ContainsKey(record.conditions_detail)) continue;
            // ターゲットの実績を 食材条件に応射影させる。
            foreach (var achi in mAchievement) {
                // Maps the food id to the current count of the matching user entry. Example:
                // records for food 7 with user counts 3 and then 5 store 7 → 3, and the second
                // achievement is later set to 3.
                if (achi.achievement_id != record.achievement_id) continue;
                // Dictionary.Add throws on a duplicate key, so this expects one user entry per
                // achievement id.
                foodstuff_achiv_cout_dic.Add(record.conditions_detail, achi.count);
            }
        }


        // ツユダクをつくった回数を取得。
        foreach (var r in masterAchievements) {
            // Scans the master data in order and stops at the first LUNCHBOX_FINISH entry with
            // progress.
            if (r.type != (int)Constants.eAchievementType.LUNCHBOX_FINISH) continue;
            foreach (var achi in mAchievement) {
                if (achi.achievement_id != r.achievement_id) continue;
                if (achi.count <= 0) continue;
                // total_count is used rather than count as the shared value.
                lunchboxFinishCount = achi.total_count;
                break;
            }
            // Leaves the outer scan once a value has been found; if none qualifies, the value
            // stays 0.
            if (lunchboxFinishCount > 0) break;
        }

        // マスタ実績でループする。
        foreach (var one in masterAchievements) {
            // Every user entry with a matching id is reconciled, so duplicates are each processed.
            foreach (var user in mAchievement) {
                if (user.achievement_id != one.achievement_id) continue;
                // Cleared achievements keep their stored counts and are never rewarded again.
                if (user.is_clear) continue;

                // Each branch overwrites count and total_count with a value derived from other
                // user data and clears the achievement once it meets the master target. Types not
                // listed here are left as stored.
                switch (one.type) {

                    // おつくりした回数系
                    case (int)Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT:
                        // Values are computed lazily, once per category, from the user dictionary.
                        if (!egg_achiv_cout_dic.ContainsKey(one.conditions_detail)) {
                            egg_achiv_cout_dic.Add(one.conditions_detail, globalObject.userDictionary.GetMakeCountByAchievementCategory(one.conditions_detail));
                        }
                        // For this type the stored distinct-egg count is replaced by the
                        // dictionary total, so count and total_count become equal.
                        if (user.count != egg_achiv_cout_dic[one.conditions_detail]) {
                            user.count = egg_achiv_cout_dic[one.conditions_detail];
                        }
                        if (user.total_count != egg_achiv_cout_dic[one.conditions_detail]) {
                            user.total_count = egg_achiv_cout_dic[one.conditions_detail];
                        }
                        if (user.total_count >= one.count) {
                            GetReward(one);
                            user.is_clear = true;
                        }
                        break;

                    // 最初のおつくり実績。
                    case (int)Constants.eAchievementType.DICTIONARY_COMP:
                        // Both counters are tied to the clamped dictionary count computed above.
                        if (user.count != adultCount) {
                            user.count = adultCount;
                        }
                        if (user.total_count != adultCount) {
                            user.total_count = adultCount;
                        }
                        if (user.total_count >= one.count) {
                            GetReward(one);
                            user.is_clear = true;
                        }
                        break;


                    // ツユダク全部ためろよ系実績
                    case (int)Constants.eAchievementType.SERIF_COMP:
                        // Both counters are tied to the dictionary's rare serif total.
                        if (user.count != rareSerifTotal) {
                            user.count = rareSerifTotal;
                        }
                        if (user.total_count != rareSerifTotal) {
                            user.total_count = rareSerifTotal;
                        }
                        if (user.total_count >= one.count) {
                            GetReward(one);
                            user.is_clear = true;
                        }
                        break;

                    // Ingredients(食材)つかえよ系実績
                    case (int)Constants.eAchievementType.FOODSTUFF_USE_COUNT:
                        // Achievements whose food id has no mapped user entry are left unchanged.
                        if (foodstuff_achiv_cout_dic.ContainsKey(one.conditions_detail) == false) {
                            break;
                        }
                        // Unchanged values skip the reward check, so an entry that already matches
                        // but is uncleared stays uncleared on this pass.
                        if (user.count == foodstuff_achiv_cout_dic[one.conditions_detail] && user.total_count == foodstuff_achiv_cout_dic[one.conditions_detail]) {
                            break;
                        }
                        user.count = foodstuff_achiv_cout_dic[one.conditions_detail];
                        user.total_count = foodstuff_achiv_cout_dic[one.conditions_detail];
                        if (user.total_count >= one.count) {
                            GetReward(one);
                            user.is_clear = true;
                        }
                        break;

                    // つくったツユダク数系実績
                    case (int)Constants.eAchievementType.LUNCHBOX_FINISH:
                        // All LUNCHBOX_FINISH achievements share the single value found above, so
                        // progress lost on one entry is restored from another.
                        if (user.count != lunchboxFinishCount) {
                            user.count = lunchboxFinishCount;
                        }
                        if (user.total_count != lunchboxFinishCount) {
                            user.total_count = lunchboxFinishCount;
                        }
                        if (user.total_count >= one.count) {
                            GetReward(one);
                            user.is_clear = true;
                        }
                        break;

                    // 秘密のツユダクツーカー系
                    case (int)Constants.eAchievementType.SELECT_GUDETAMA_MAKE_COUNT:
                        // Same rule as AddSelectGudetamaMakeCount: progress is the dictionary make
                        // count for the egg in conditions_detail.
                        int make_count = globalObject.userDictionary.GetMakeCount(one.conditions_detail);

                        if (user.count != make_count) {
                            user.count = make_count;
                        }
                        if (user.total_count != make_count) {
                            user.total_count = make_count;
                        }
                        // Here is_clear is set before the reward is granted, and count rather than
                        // total_count is compared, though both hold the same make count at this
                        // point.
                        if (one.count <= user.count) {
                            user.is_clear = true;
                            GetReward(one);
                        }
                        break;
                }
            }
        }
    }
}
