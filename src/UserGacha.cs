/*
 * Keeps gacha results, a draw log and the last passed track number, each in its own encrypted JSON
 * file under Application.persistentDataPath. Init resets all three in memory, then reloads each
 * file that exists. When a load throws, only that piece is reset to empty and its file is
 * rewritten with the empty value, so the next launch reads a valid file. Each Save method turns
 * the items into JSON strings, stores the list under a fixed key, serializes and encrypts the
 * result, and overwrites the file. The public properties call Init on first read.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ガチャ結果を保持する
/// </summary>
public class UserGacha : GMonoBehaviour {

	/// <summary>
	/// Cached full paths, filled on first access by the path properties below.
	/// </summary>
	private string mResultFilePath;											///< ファイルパス
	private string mBkResultFilePath;										///< Bk ファイルパス
	private string mRetryLogFilePath;										///< 定位置落下防止用log ファイルパス
	private string mTrackLogFilePath;										///< track log読み込み
	private List<GachaLog> mGachaLogs;										///< ガチャ週間記録
	private List<GachaTypes.GachaResultData> mGachaResults;					///< ガチャ結果保存用データ
	/// <summary>
	/// Assigning null through the setter makes the next read call Init, which also replaces the
	/// in-memory logs and results with what is on disk.
	/// </summary>
	private string mPassedTrackNumber;                                      ///< ラスト1回のトラックナンバー

	/// ゲームセーブデータファイル名
	private string USER_GACHA_FILE_NAME = "gacha_log.dat";
	/// ゲームセーブデータファイル名
	private string BK_USER_GACHA_FILE_NAME = "gacha_log_bk.dat";

	private string USER_GACHA_RETRY_FILE_NAME = "gacha_retry.dat";

	private string USER_GACHA_TRACK_FILE_NAME = "gacha_track.dat";

	
	/// <summary>
	/// Used both to encrypt and to decrypt all three files, so reading depends on this matching the
	/// key the files were written with.
	/// </summary>
	private const string EncryptPass = "ENCRYPTION_KEY_PLACEHOLDER";  //!< 暗号化用キー
	
	/// 保存するデータの名称
	private string SAVE_NAME_GACHA_LOG = "gacha_log";
	
	/// 保存するデータの名称
	private string SAVE_NAME_GACHA_RESULT = "gacha_result";

	/// 保存するデータの名称
	private string SAVE_NAME_PASSED_TRACK_NUMBER = "passed_track_number";

	private string resultFilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mResultFilePath))
			{
				mResultFilePath = string.Format("{0}/{1}", Application.persistentDataPath, USER_GACHA_FILE_NAME);
			}
			return mResultFilePath;
		}
	}

	private string bkResultFilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mBkResultFilePath))
			{
				mBkResultFilePath = string.Format("{0}/{1}", Application.persistentDataPath, BK_USER_GACHA_FILE_NAME);
			}
			return mBkResultFilePath;
		}
	}

	private string retryLogFilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mRetryLogFilePath))
			{
				mRetryLogFilePath = string.Format("{0}/{1}", Application.persistentDataPath, USER_GACHA_RETRY_FILE_NAME);
			}
			return mRetryLogFilePath;
		}
	}

	private string trackLogFilePath
	{
		get
		{
			if (string.IsNullOrEmpty(mTrackLogFilePath))
			{
				mTrackLogFilePath = string.Format("{0}/{1}", Application.persistentDataPath, USER_GACHA_TRACK_FILE_NAME);
			}
			return mTrackLogFilePath;
		}
	}

	/// <summary>
	/// One draw record, written and read whole through MiniJsonWrapper; by default the track number
	/// is empty, price_type is -1 and the other fields are 0.
	/// </summary>
	public class GachaLog
	{
		public string track_number = string.Empty;
		public int price_type = -1;
		public int price_value;
		public int course_id;
	}

	/// <summary>
	/// A lazy read calls Init, which reloads all three pieces, not just this list.
	/// </summary>
	public List<GachaLog> gachaLogs
	{
		get{
			if ( mGachaLogs == null )
			{
				Init();
			}
			return mGachaLogs;
		}
	}

	public List<GachaTypes.GachaResultData> gachaResults
	{
		get{
			if ( mGachaResults == null )
			{
				Init();
			}
			return mGachaResults;
		}
	}

	public string passedTrackNumber
	{
		get{
			if ( mPassedTrackNumber == null )
			{
				Init();
			}
			return mPassedTrackNumber;
		}
		set{
			mPassedTrackNumber = value;
		}
	}


	//---------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	//---------------------------------------------------------------
	public void Init()
	{
		// Resetting first means a missing file or a missing key leaves an empty value instead of
		// older contents.
		CreateNewData();

		if ( File.Exists(resultFilePath) )
		{
			try
			{
				// The file holds an outer JSON object whose value is itself a JSON array of JSON
				// strings, so the data is decoded in three steps: outer object, inner array, then
				// each item through ToObject.
				string str = CEncrypt.DecryptString(File.ReadAllText(resultFilePath),EncryptPass);
				IDictionary saveData = (IDictionary)Json.Deserialize(str);
				if(saveData.Contains(SAVE_NAME_GACHA_RESULT))
				{
					IList saveDataGet = (IList)Json.Deserialize(saveData[SAVE_NAME_GACHA_RESULT].ToString());
					// If the inner array decodes to null, results stay the empty list from
					// CreateNewData.
					if( saveDataGet != null ){
						mGachaResults = new List<GachaTypes.GachaResultData>();
						for(int i=0;i<saveDataGet.Count;i++){
							mGachaResults.Add(MiniJsonWrapper.ToObject<GachaTypes.GachaResultData>(saveDataGet[i].ToString()));
						}
					}
				}
			}
			catch(System.Exception e){
				Debug.LogWarning("GachaResultData Load Exception=[" + e.ToString()+ "]");

				// If this rewrite throws, the exception is not caught and leaves Init, so the
				// track file is not read.
				mGachaResults = new List<GachaTypes.GachaResultData>();
				SaveResult();
			}

		}
		
		if(File.Exists(retryLogFilePath))
		{
			try
			{
				//リトライ離脱防止処理
				//正しく閉じている場合はされない
				string str = CEncrypt.DecryptString(File.ReadAllText(retryLogFilePath),EncryptPass);
				IDictionary saveData = (IDictionary)Json.Deserialize(str);
				if(saveData.Contains(SAVE_NAME_GACHA_LOG))
				{
					IList list = (IList)Json.Deserialize(saveData[SAVE_NAME_GACHA_LOG].ToString());
					for(int i=0;i<list.Count;i++){
						// Items are appended to the list that CreateNewData emptied at the start
						// of Init.
						mGachaLogs.Add(MiniJsonWrapper.ToObject<GachaLog>(list[i].ToString()));
					}	
				}
			}
			catch(System.Exception e){
				Debug.LogWarning("GachaLogsData Load Exception=[" + e.ToString()+ "]");

				// The list is replaced, not cleared, because items read before the failure may
				// already be in it.
				mGachaLogs = new List<GachaLog>();

				SaveLog();
			}
		}

		if(File.Exists(trackLogFilePath))
		{
			try
			{
				//リトライ離脱防止処理
				//正しく閉じている場合はされない
				string str = CEncrypt.DecryptString(File.ReadAllText(trackLogFilePath),EncryptPass);
				IDictionary saveData = (IDictionary)Json.Deserialize(str);
				if(saveData.Contains(SAVE_NAME_PASSED_TRACK_NUMBER))
				{
					// The track number was JSON-encoded on its own when saved, so it is decoded
					// once more and cast; a value that is not a string throws InvalidCastException
					// and reaches the catch.
					mPassedTrackNumber = ((string)Json.Deserialize(saveData[SAVE_NAME_PASSED_TRACK_NUMBER].ToString()));
				}
			}
			catch(System.Exception e){
				Debug.LogWarning("PassedTrackNumber Load Exception=[" + e.ToString()+ "]");
				mPassedTrackNumber = string.Empty;

				SaveTrackLog();
			}
		}
	}

	/// <summary>
	/// Resets memory only and writes no file.
	/// </summary>
	private void CreateNewData()
	{
		mGachaLogs = new List<GachaLog>();
		mGachaResults = new List<GachaTypes.GachaResultData>();
		mPassedTrackNumber = string.Empty;
	}

	//---------------------------------------------------------------
	/// <summary>
	/// ログに保存.
	/// </summary>
	//---------------------------------------------------------------
	public void SaveLog()
	{
		// Example: one log gives an outer object {"gacha_log": "<JSON array of one JSON-object
		// string>"}, which is then encrypted and overwrites the retry file.
		Dictionary<string,string> saveData = new Dictionary<string, string>();

		List<string> saveList = new List<string>();
		if( mGachaLogs != null ){
			foreach(GachaLog item in mGachaLogs){	
				saveList.Add(MiniJsonWrapper.ToJson(item));
			}
		}else{
			// A null list is saved as an empty array and is also restored to an empty list.
			mGachaLogs = new List<GachaLog>();
		}
		
		saveData[SAVE_NAME_GACHA_LOG] = Json.Serialize(saveList);				
		string serialized = Json.Serialize(saveData);
		string encryptedData = CEncrypt.EncryptString(serialized, EncryptPass);
		File.WriteAllText(retryLogFilePath, encryptedData);	
	}

	//---------------------------------------------------------------
	/// <summary>
	/// ガチャ結果の保存.
	/// </summary>
	//---------------------------------------------------------------
	public void SaveResult()
	{
		Dictionary<string,string> saveData = new Dictionary<string, string>();
		
		List<string> saveList = new List<string>();
		
		if( mGachaResults != null ){
			foreach(GachaTypes.GachaResultData item in mGachaResults){	
				saveList.Add(MiniJsonWrapper.ToJson(item));
			}
		}else{
			mGachaResults = new List<GachaTypes.GachaResultData>();
		}
		
		saveData[SAVE_NAME_GACHA_RESULT] = Json.Serialize(saveList);				
		string serialized = Json.Serialize(saveData);
		string encryptedData = CEncrypt.EncryptString(serialized, EncryptPass);
		// Exceptions from writing are not caught here and pass to the caller.
		File.WriteAllText(resultFilePath, encryptedData);	
	}

	//---------------------------------------------------------------
	/// <summary>
	/// トラックナンバーの保存.
	/// </summary>
	//---------------------------------------------------------------
	public void SaveTrackLog()
	{
		Dictionary<string,string> saveData = new Dictionary<string, string>();
		
		// The string is encoded separately before the outer object is built, which is why Init
		// decodes it twice.
		saveData[SAVE_NAME_PASSED_TRACK_NUMBER] = Json.Serialize(mPassedTrackNumber);				
		string serialized = Json.Serialize(saveData);
		string encryptedData = CEncrypt.EncryptString(serialized, EncryptPass);
		File.WriteAllText(trackLogFilePath, encryptedData);	
	}
	
	/// <summary>
	/// ユーザーデータの保存.
	/// </summary>
	/// <param name="is_bk_save">バックアップへの保存を行うかどうか.（破損時の復元用で連続起動を想定した作りではない)</param>
	public void Save( bool is_bk_save = false )
	{
		// Writes the log, the track number and the results in that order, each to its own file.
		SaveLog();

		SaveTrackLog();
		SaveResult();
	}

	/// <summary>
	/// ユーザーデータの削除.
	/// </summary>
	public void DeleteSaveFile()
	{
		// No file is deleted; all three files are overwritten with empty data.
		CreateNewData();
		Save();
	}
}
