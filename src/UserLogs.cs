/*
 * Keeps egg-making records in one encrypted JSON file under Constants.DataPath, with a static list
 * as the in-memory copy. WriteUserLogtFile appends by reading the file back into the list, adding
 * the new record and rewriting the whole file. ReadUserLogtFile rebuilds each UserLogData from its
 * fields by name. All members are static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// ユーザーログデータ.
/// </summary>
public class UserLogs
{
    private const string FILE_NAME = "userlog.dat";
    private const string SAVE_DATA_NAME = "user_logs";

    public class UserLogData
    {
        public int mEggId;						///< 卵ID.
        public int mEggSpall;					///< 殻数.
        public int mDateTime;					///< 日時.
        public int mMakeCount;					///< 作成回数.
        public int mUserLevel;					///< ユーザレベル.
        public int mGp;                         ///< GP数.

        public UserLogData(int egg_id, int egg_spall_count, int user_gp, 
            int make_count, int level, int date = 0)
        {
            mEggId = egg_id;
            mEggSpall = egg_spall_count;

            mMakeCount = make_count;
            mUserLevel = level;
            mGp = user_gp;

            // A date of 0 means now: seconds since 1970-01-01 09:00 according to
            // UserServer.GetNowDataTime, e.g. 1970-01-02 09:00 gives 86400. A stored 0 read back
            // through ReadUserLogtFile is therefore replaced with the current time.
            if (date == 0 )
            {
                DateTime epochDateTime = new System.DateTime(1970, 1, 1, 9, 0, 0);
                TimeSpan ts = UserServer.GetNowDataTime() - epochDateTime;
                mDateTime = (int)ts.TotalSeconds;
            }
            else
            {
                mDateTime = date;
            }
        }

        /// <summary>
        /// All fields are ints, so the memberwise copy is a full copy.
        /// </summary>
        public UserLogData Clone()
        {
            return (UserLogData)this.MemberwiseClone();
        }
    }
    
    /// <summary>
    /// Shared static list; GetDataFile returns this same list, not a copy.
    /// </summary>
    private static List<UserLogData> mUserLogDatas = new List<UserLogData>();

    public static bool IsUserLogFile()
    {
        if (File.Exists(GDUtillity.PathCombine(Constants.DataPath, FILE_NAME)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null when there is no file; if parsing fails, it returns the list with whatever it
    /// held before.
    /// </summary>
    public static List<UserLogData> GetDataFile()
    {
        if (!IsUserLogFile())
        {
            return null;
        }

        ReadUserLogtFile();
        return mUserLogDatas;
    }

    /// <summary>
    /// Returns the decrypted JSON text without parsing it, or an empty string when there is no
    /// file.
    /// </summary>
    public static string GetDataFileString()
    {
        if (!IsUserLogFile())
        {
            return string.Empty;
        }
        string serialized = File.ReadAllText( GDUtillity.PathCombine(Constants.DataPath, FILE_NAME) );
        string userLogData = CEncrypt.DecryptString(serialized, "ENCRYPTION_KEY_PLACEHOLDER");

        return userLogData;
    }

    public static bool WriteUserLogtFile(UserLogData new_user_log_data)
    {
        if (!Directory.Exists(Constants.DataPath))
        {
            Directory.CreateDirectory(Constants.DataPath);
        }

        // Because the list is emptied first, a missing or unreadable file leads to a rewrite that
        // holds only the new record.
        mUserLogDatas = new List<UserLogData>();

        ReadUserLogtFile();

        try
        {
            mUserLogDatas.Add(new_user_log_data);

            var my_coo_list = new List<string>();
            foreach (var logData in mUserLogDatas)
            {
                my_coo_list.Add(MiniJsonWrapper.ToJson(logData));
            }

            var save_dic = new Dictionary<string, string>();
            save_dic[SAVE_DATA_NAME] = Json.Serialize(my_coo_list);
            string serialized = Json.Serialize(save_dic);
            // File layout: {"user_logs": "<JSON array of one JSON-object string per record>"},
            // encrypted.
            File.WriteAllText(GDUtillity.PathCombine(Constants.DataPath, FILE_NAME), CEncrypt.EncryptString(serialized, "ENCRYPTION_KEY_PLACEHOLDER"));

            return true;

        }
        catch (Exception e)
        {
            Debug.Log("UserLogs/WriteLogtSaveFile/Exception=[" + e.ToString() + "]");
        }

        return false;
    }

    public static bool ReadUserLogtFile()
    {
        if (!IsUserLogFile())
        {
            return false;
        }
        try
        {
            //中身を取り出して解析する.
            string serialized = File.ReadAllText(GDUtillity.PathCombine(Constants.DataPath,FILE_NAME));
            string userLogData = CEncrypt.DecryptString(serialized, "ENCRYPTION_KEY_PLACEHOLDER");
            IDictionary log_dic = (IDictionary)Json.Deserialize(userLogData);

            // A missing user_logs key throws, and the method returns false.
            IList log_list = (IList)Json.Deserialize(log_dic[SAVE_DATA_NAME].ToString());
            // Cleared only after the outer layers decode, so an early failure keeps the old list;
            // a failure partway through the records leaves a partial list.
            mUserLogDatas.Clear();
            for (int i = 0; i < log_list.Count; i++)
            {
                IDictionary one_data_dic = (IDictionary)Json.Deserialize(log_list[i].ToString());

                // Arguments follow the constructor's order, with gp third, not the order of the
                // fields.
                UserLogData log_data = new UserLogData(
                    int.Parse( one_data_dic["mEggId"].ToString() ),
                    int.Parse( one_data_dic["mEggSpall"].ToString() ),
                    int.Parse( one_data_dic["mGp"].ToString() ),
                    int.Parse( one_data_dic["mMakeCount"].ToString() ),
                    int.Parse( one_data_dic["mUserLevel"].ToString() ),
                    int.Parse( one_data_dic["mDateTime"].ToString() )
                );
                mUserLogDatas.Add(log_data.Clone());
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("UserLogs/ReadLogtFile/Exception=[" + e.ToString() + "]");
        }

        return false;
    }

    public static bool DeleteUserLogtFile()
    {
        if (!IsUserLogFile())
        {
            return false;
        }
        // Exceptions from deleting are not caught; the list is cleared only after a successful
        // delete.
        File.Delete(GDUtillity.PathCombine(Constants.DataPath, FILE_NAME));
        mUserLogDatas.Clear();
        return true;
    }
}
