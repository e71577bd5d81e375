using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


/// <summary>
/// アセットバンドル管理クラス。
/// </summary>
public class ABLoader : MonoBehaviour {
	/// <summary>
	/// ダウンロード状態定義。
	/// </summary>
	public enum DL_STAT {
		IDLE = 0,				//!< アイドル状態
		REQ,					//!< アセットバンドルリクエスト
		EXEC,					//!< ダウンロード実行
		FINISHED,				//!< ダウンロード完了
		ERROR_NOT_DOWNLOAD,		//!< ダウンロード失敗
		ERROR_TIMEOUT,			//!< タイムアウト
		ERROR_NOT_SAVE_ASSET_BUNDLE, //!< アセットバンドル保存出来ない
		ERROR_NOT_SAVE_INFO,	//!< 管理ファイル保存出来ない
		ERROR_FILE_HASH_CHECK,  //!< ファイルハッシュエラー


	};


	/// <summary>
	/// Resource.Load で取得した親クラスになるGameObjectの名称。
	/// </summary>
	private const string CLONE_NAME = "(Clone)";

	/// <summary>
	/// アセットバンドル管理ファイル名。
	/// </summary>
	private const string AB_FILE_INFO_NAME = "info.dat";

	/// <summary>
	/// アセットバンドルのファイル拡張子。
	/// </summary>
	private const string AB_FILE_EXT = ".dat";

	/// <summary>
	/// アセットバンドルプラットフォーム名称(iOS)。
	/// </summary>
	private const string AB_PLATFORM_NAME_IOS = "iphone";

	/// <summary>
	/// アセットバンドルプラットフォーム名称(Android)。
	/// </summary>
	private const string AB_PLATFORM_NAME_ANDROID = "android";

	/// <summary>
	/// アセットバンドルURLフォーマット。
	/// </summary>
	private const string AB_URL_FMT = "asset_bundles/{0}/{1}.unity3d";

	/// <summary>
	/// アセットバンドルのタイムアウトデフォルト値。
	/// </summary>
	private const uint AB_TIME_OUT_SEC_DEFAULT = 10;

	/// <summary>
	/// 暗号化キー。
	/// </summary>
	private const string HASH_KEY = "HASH_KEY_PLACEHOLDER";

	/// <summary>
	/// データ保存先のパス
	/// </summary>
	private static string mDataStoragePath = Application.persistentDataPath;

	/// <summary>
	/// サーバのパス
	/// </summary>
    private static string mServerPath = "http://www.content-server.example/";
	
	/// <summary>
	/// タイムアウト値
	/// </summary>
	private static uint mTimeOutSec = AB_TIME_OUT_SEC_DEFAULT;

	/// <summary>
	/// このスクリプトを保持しているゲームオブジェクト。
	/// </summary>
	private static GameObject mScriptGo = null;

	/// <summary>
	/// インスタンス。
	/// </summary>
	private static ABLoader mInstance = null;

	/// <summary>
	/// アセットバンドル管理ファイルクラス。
	/// </summary>
	private static AbFileInfo mAbFileInfo = null;

	/// <summary>
	/// ダウンロード管理リスト。
	/// </summary>
	private static List<Downloader> mDownloaders = new List<Downloader>();

	/// <summary>
	/// オープン管理リスト。
	/// </summary>
	private static List<OpenList> mOpenLists = new List<OpenList>();

	/// <summary>
	/// 非同期オープン管理リスト。
	/// </summary>
	private static List<AsyncOpener> mAsyncOpeners = new List<AsyncOpener>();

	/// <summary>
	/// 非同期ローダー管理リスト。
	/// </summary>
	private static List<AsyncLoader> mAsyncLoaders = new List<AsyncLoader>();


	/// <summary>
	/// アセットバンドルファイルのハッシュ値を取得。
	/// </summary>
	/// <param name="file_name">アセットバンドルファイルパス</param>
	/// <returns>ハッシュ値</returns>
	public static string ComputeHash(string file_name) {
		string b64_hash_str = string.Empty;

		using(HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(HASH_KEY))) {
			using(FileStream fs = new FileStream(file_name, FileMode.Open)) {
				byte[] hash_value = hmac.ComputeHash(fs);
				b64_hash_str = Convert.ToBase64String(hash_value);
			}
		}
		
		return b64_hash_str;
	}

	/// <summary>
	/// ダウンロードするファイルのURLを作成。
	/// </summary>
	/// <param name="ab_name">ダウンロードするファイルのアセットバンドル名</param>
	/// <returns>ダウンロードするファイルのURL</returns>
	private static string makeAssetBundleUrl(string ab_name) {
#if UNITY_IPHONE
		string platform_name = AB_PLATFORM_NAME_IOS;
#else
		string platform_name = AB_PLATFORM_NAME_ANDROID;
#endif
		return mServerPath + string.Format(AB_URL_FMT, platform_name, ab_name);
	}

	/// <summary>
	/// アセットバンドル管理ファイルを保存。
	/// </summary>
	/// <returns>成功(true)/失敗(false)</returns>
	private static bool saveFileInfo() {
		if(mAbFileInfo == null) return false;

		try {
			string json = MiniJsonWrapper.ToJson(mAbFileInfo);
			string file_path = pathCombine(mDataStoragePath, AB_FILE_INFO_NAME);
			File.WriteAllText(file_path, ABEncrypt.EncryptString(json, "ENCRYPT_KEY_PLACEHOLDER"));
			return true;
		} catch(Exception ex) {
			Debug.LogWarning("ABLoader/saveFileInfo/Exception=[" + ex.ToString() + "]");
		}
		return false;
	}

	/// <summary>
	/// ディレクトリが存在しない場合は生成。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	private static void makeDir(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) return;

		char[] sep = { '/' };
		string[] path_list = ab_name.Split(sep);
		string path = mDataStoragePath;

		for(int i = 0; i < path_list.Length - 1; i++) {
			path = pathCombine(path, path_list[i]);

			if(!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
            }
		}
	}

	/// <summary>
	/// ダウンロードしたアセットバンドルを保存。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="bytes">ダウンロードしたアセット</param>
	/// <returns>成功(true)/失敗(false)</returns>
	private static bool saveAssetBundle(string ab_name, byte[] bytes, bool is_encrypt = false) {
		if(string.IsNullOrEmpty(ab_name) || bytes == null) return false;

		if(!Directory.Exists(mDataStoragePath)) {
			Directory.CreateDirectory(mDataStoragePath);
		}

		try {
			if(is_encrypt) {
				bytes = ABEncrypt.Encrypt(bytes, "ENCRYPT_KEY_PLACEHOLDER");
			}

			makeDir(ab_name);

			string file_path = makeAssetBundlePath(ab_name);

			File.WriteAllBytes(file_path, bytes);
			return true;
		} catch(Exception ex) {
			Debug.LogWarning("ABLoader/saveAssetBundle/Exception=[" + ex.ToString() + "]");
		}
		return false;
	}

	/// <summary>
	/// アセットバンドルファイルを削除。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>成功(true)/失敗(false)</returns>
	private static bool removeAssetBundle(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) return false;

		try {
			string file_path = makeAssetBundlePath(ab_name);
			File.Delete(file_path);
			return true;
		} catch(Exception ex) {
			Debug.LogWarning("ABLoader/removeAssetBundle/Exception=[" + ex.ToString() + "]");
		}
		return false;
	}

	/// <summary>
	/// path1 と path2 を結合し有効なパスにして返す。
	/// IO.Path.Combine と違い、絶対パスがなくても path 内に "/" 等がなければ末尾に生成
	/// </summary>
	/// <param name="path1">パス１</param>
	/// <param name="path2">パス２</param>
	/// <returns>結合したパス</returns>
	private static string pathCombine(string path1, string path2) {
		if(path1 == null && path2 == null) return null;
		if(path1 == null) return path2;
		if(path2 == null) return path1;

		if(path1.LastIndexOf('/') != path1.Length - 1) path1 += "/";
		return path1 + path2;
	}

	/// <summary>
	/// ディレクトリとアセットバンドル名から実際のファイル名を作成。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>実際のファイル名</returns>
	private static string makeAssetBundlePath(string ab_name) {
		return pathCombine(mDataStoragePath, ab_name + AB_FILE_EXT);
	}

	/// <summary>
	/// アセットバンドル管理ファイルクラスを取得。
	/// </summary>
	/// <param name="is_reload">リロード(true)/しない(false)</param>
	/// <returns>アセットバンドル管理ファイルクラス</returns>
	private static AbFileInfo getFileInfo(bool is_reload = false) {
		if(is_reload) {
			mAbFileInfo = null;
		}

		if(mAbFileInfo != null && mAbFileInfo.mAbFiles.Length > 0) {
			return mAbFileInfo;
		}

		string file_path = pathCombine(mDataStoragePath, AB_FILE_INFO_NAME);
		if(File.Exists(file_path)) {
			try {
				string data = File.ReadAllText(file_path);
				string json = ABEncrypt.DecryptString(data, "ENCRYPT_KEY_PLACEHOLDER");
				mAbFileInfo = MiniJsonWrapper.ToObject<ABLoader.AbFileInfo>(json);
				if(mAbFileInfo == null) {
					Debug.LogWarning("ABLoader/getFileInfo/file load error!");
					mAbFileInfo = new AbFileInfo();
				}
				return mAbFileInfo;
			} catch(Exception ex) {
				Debug.LogWarning("ABLoader/getFileInfo/Exception=[" + ex.ToString() + "]");
			}
		}
		mAbFileInfo = new AbFileInfo();
		return mAbFileInfo;
	}

	/// <summary>
	/// アセットバンドル管理ファイルを削除。
	/// </summary>
	/// <returns>成功(true)/失敗(false)</returns>
	private static bool removeFileInfo() {
		try {
			string file_path = pathCombine(mDataStoragePath, AB_FILE_INFO_NAME);
			File.Delete(file_path);
			return true;
		} catch(Exception ex) {
			Debug.LogWarning("ABLoader/removeFileInfo/Exception=[" + ex.ToString() + "]");
		}
		return false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private static void init() {
		mAbFileInfo = null;
		mDownloaders.Clear();
		mOpenLists.Clear();
		mAsyncOpeners.Clear();
		mAsyncLoaders.Clear();
	}

	/// <summary>
	/// ディスポーズ
	/// </summary>
	private static void dispose() {
		if(mInstance != null) {
			Destroy(mInstance);
			mInstance = null;
		}

		if(mScriptGo) {
			ABLoader loader = mScriptGo.GetComponent<ABLoader>();
			if(loader != null) {
				Destroy(loader);
            }
			mScriptGo = null;
		}
	}

	/// <summary>
	/// ダウンロード更新。
	/// </summary>
	private void updateDownloader() {
		foreach(Downloader dl in mDownloaders) {
			string ab_name = dl.mAbFile.mAbName;

			switch(dl.mDlStat) {
			case DL_STAT.REQ:
				dl.mWww = new WWW(makeAssetBundleUrl(ab_name));
				dl.mTimeOutSec = mTimeOutSec;
				dl.mTimeOutStart = 0;
				dl.mProgress = Time.realtimeSinceStartup;
				dl.mDlStat = DL_STAT.EXEC;
				break;

			case DL_STAT.EXEC:
				if(!string.IsNullOrEmpty(dl.mWww.error) || dl.mWww.isDone) {
					dl.mDlStat = DL_STAT.FINISHED;
					if(string.IsNullOrEmpty(dl.mWww.error)) {
						byte[] bytes = dl.mWww.bytes;
						if(bytes != null && bytes.Length > 0) {
							//urlからダウンロードしたバイトデータを保存
							if(saveAssetBundle(ab_name, bytes, dl.mAbFile.mIsEncrypt)) {
								string hash_key = null;
								if(!string.IsNullOrEmpty(dl.mAbFile.mHashKey)) {
									hash_key = ComputeHash(makeAssetBundlePath(ab_name));
								}
								if(!string.IsNullOrEmpty(hash_key) && dl.mAbFile.mHashKey != hash_key) {
									dl.mDlStat = DL_STAT.ERROR_FILE_HASH_CHECK;
									Debug.LogWarning("ABLoader/downloader file hash check error! name=" + ab_name);
									Debug.LogWarning(string.Format("  hash={0}, dl_hash={1}", dl.mAbFile.mHashKey, hash_key));
									removeAssetBundle(ab_name);
								} else {
									bool is_exists = false;
									AbFileInfo info = getFileInfo();
									foreach(AbFile ab_file in info.mAbFiles) {
										if(ab_file.mAbName == ab_name) {
											ab_file.mVer = dl.mAbFile.mVer;
											is_exists = true;
											break;
										}
									}
									if(!is_exists) {
										List<AbFile> list = new List<AbFile>(info.mAbFiles);
										list.Add(dl.mAbFile);
										info.mAbFiles = list.ToArray();
									}
									//ローカルに保存するファイル情報を、配列に格納し更新している。
									if(!saveFileInfo()) { //セーブ失敗
										dl.mDlStat = DL_STAT.ERROR_NOT_SAVE_INFO;
										Debug.LogWarning("ABLoader/downloader save info file error!");
									}
								}
							} else {
								dl.mDlStat = DL_STAT.ERROR_NOT_SAVE_ASSET_BUNDLE;
								Debug.LogWarning("ABLoader/downloader save asset_bundle file error! name=" + ab_name);
							}
						} else {
							dl.mDlStat = DL_STAT.ERROR_NOT_DOWNLOAD;
							Debug.LogWarning("ABLoader/downloader not download! url=" + makeAssetBundleUrl(ab_name));
						}
					} else {
						dl.mDlStat = DL_STAT.ERROR_NOT_DOWNLOAD;
						Debug.LogWarning("ABLoader/downloader not download! url=" + makeAssetBundleUrl(ab_name) + ", error=" + dl.mWww.error);
					}
					dl.mWww.Dispose();
					dl.mWww = null;
				} else {
					if(dl.mTimeOutSec > 0) {
						if(Mathf.RoundToInt(dl.mProgress * 10) != Mathf.RoundToInt(dl.mWww.progress * 10))
						{
							dl.mProgress = dl.mWww.progress;
							dl.mTimeOutStart = Time.realtimeSinceStartup;
						} else if(Time.realtimeSinceStartup >= (dl.mTimeOutStart + dl.mTimeOutSec)) {
							dl.mDlStat = DL_STAT.ERROR_TIMEOUT;
							Debug.LogWarning("ABManager/downloader timeout! name=" + ab_name);
							dl.mWww.Dispose();
							dl.mWww = null;
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// 非同期オープン更新。
	/// </summary>
	private void updateAsyncOpener() {
		if(mAsyncOpeners.Count <= 0) return;

		List<AsyncOpener> list = new List<AsyncOpener>();
		// A callback below may start another open; it is kept for the next update.
		AsyncOpener[] openers = mAsyncOpeners.ToArray();
		foreach(AsyncOpener ao in openers) {
			OpenList open_list = ao.mOpenList;
			if(open_list == null || open_list.mABCR == null || open_list.mAssetBundle != null) continue;

			if(open_list.mABCR.isDone) {
				open_list.mAssetBundle = open_list.mABCR.assetBundle;
				if(open_list.mAssetBundle != null) {
					TextAsset ta = Load<TextAsset>(ao.mAbName, "ABLinkInfoConf");
					if(ta != null) {
						open_list.mInfos = ABLinkInfo.Get(ta.text);
					}
				}
				if(ao.mOnCompleteOpen != null) {
					ao.mOnCompleteOpen(ao.mAbName);
				}
			} else {
				list.Add(ao);
			}
		}

		list.AddRange(mAsyncOpeners.GetRange(openers.Length, mAsyncOpeners.Count - openers.Length));
		if(mAsyncOpeners.Count != list.Count) {
			mAsyncOpeners = list;
		}
	}

	/// <summary>
	/// 非同期ロード更新。
	/// </summary>
	private void updateAsyncLoader() {
		if(mAsyncLoaders.Count <= 0) return;

		List<AsyncLoader> list = new List<AsyncLoader>();
		// A callback below may start another load; it is kept for the next update.
		AsyncLoader[] loaders = mAsyncLoaders.ToArray();
		foreach(AsyncLoader al in loaders) {
			if(al.mABR == null) continue;

			if(al.mABR.isDone) {
				object obj = al.mABR.asset;
				if(obj != null && obj is GameObject) {
					GameObject go = Instantiate((GameObject)obj) as GameObject;
					restoreInfo(al.mOpenList.mInfos, go, al.mAbName, al.mObjName);
					if(al.mAutoAttach != null) {
						attachGo(go, al.mAutoAttach);
					}
					if(al.mOnCompleteLoad != null) {
						al.mOnCompleteLoad(al.mAbName, al.mObjName, go);
                    }
				} else {
					if(al.mOnCompleteLoad != null) {
						al.mOnCompleteLoad(al.mAbName, al.mObjName, obj);
					}
				}
			} else {
				list.Add(al);
			}
		}

		list.AddRange(mAsyncLoaders.GetRange(loaders.Length, mAsyncLoaders.Count - loaders.Length));
		if(mAsyncLoaders.Count != list.Count) {
			mAsyncLoaders = list;
		}
	}

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake() {
		if(mInstance == null) {
			mInstance = this;
			init();
		} else {
			//2つ目以降のゲームオブジェクトでABLoaderが付いていた場合
			Destroy(this);//重複して作られたスクリプトごと消すのです。消さないとゾンビのごとく動いています。
		}
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		updateDownloader();
		updateAsyncOpener();
		updateAsyncLoader();
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	private void OnDestroy() {
		// A duplicate destroyed in Awake leaves the working loader alone.
		if(mInstance == this) {
			dispose();
		}
    }

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="script_go">このスクリプトを保持しているゲームオブジェクト</param>
	/// <param name="data_storage_path">アセットバンドルをダウンロードするディレクトリ</param>
	/// <param name="server_path">アセットバンドルのサーバのパス</param>
	/// <param name="time_out_sec">タイムアウト時間（秒）</param>
	public static void SetUp(GameObject script_go, string data_storage_path, string server_path, uint time_out_sec = AB_TIME_OUT_SEC_DEFAULT) {
		if(!string.IsNullOrEmpty(data_storage_path)) {
			mDataStoragePath = data_storage_path;
		}
		if(!Directory.Exists(mDataStoragePath)) {
			Directory.CreateDirectory(mDataStoragePath);
		}
		
		if(!string.IsNullOrEmpty(server_path)) {
				mServerPath = server_path;
		}
		
		mTimeOutSec = time_out_sec;
		
		if(!mScriptGo) {
			mScriptGo = script_go;
			mScriptGo.AddComponent<ABLoader>();
		}
	}
	
	
	/// <summary>
	/// ダウンロードURLの差し替え
	/// </summary>
	/// <param name="server_path">アセットバンドルのサーバのパス</param>
	public static void SetAbDownLoadUrl(string server_path)
	{
		if(!string.IsNullOrEmpty(server_path)) {
			mServerPath = server_path;
		}
	}
	

	/// <summary>
	/// 準備完了確認。SetUpでの初期化後、Bundleの準備が整ってからインスタンスを生成するので当メソッドは不要です。
	/// </summary>
	/// <returns></returns>
	public static bool IsReady() {
		return true;
	}

	/// <summary>
	/// 同名のアセットバンドルが存在している場合の判定。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="ver">アセットバンドルバージョン</param>
	/// <returns>存在している(true)/存在していない(false)</returns>
	public static bool IsExist(string ab_name, int ver) {
		AbFileInfo info = getFileInfo();
		foreach(AbFile ab in info.mAbFiles) {
			if(ab.mAbName == ab_name) {
				//バージョンアップしていたら保存しているファイルは古いため存在していない判定とする
				if(ab.mVer != ver) return false;
				return File.Exists(makeAssetBundlePath(ab_name));
			}
		}
		return false;
	}

	/// <summary>
	///  アセットバンドルのダウンロード要求。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="ver">アセットバンドルバージョン</param>
	/// <param name="is_encrypt">暗号化(true)/暗号化しない(false)</param>
	/// <param name="hash_key">hashキー</param>
	/// <returns>要求成功(true)/要求失敗(false)</returns>
	public static bool ReqDownload(string ab_name, int ver, bool is_encrypt = false, string hash_key = null) {
		if(string.IsNullOrEmpty(ab_name)) return false;

		foreach(Downloader dl in mDownloaders) {
			if(dl.mAbFile.mAbName == ab_name) {
				return false;
			}
		}

		//ダウンロードを追加する
		mDownloaders.Add(new Downloader(ab_name, ver, is_encrypt, hash_key));
		return true;
	}

	/// <summary>
	/// アセットバンドルのダウンロード要求(ハッシュチェックする場合)。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="ver">アセットバンドルバージョン</param>
	/// <param name="hash_key">hashキー</param>
	/// <returns>要求成功(true)/要求失敗(false)</returns>
	public static bool ReqDownload(string ab_name, int ver, string hash_key) {
		return ReqDownload(ab_name, ver, false, hash_key);
	}

	/// <summary>
	/// アセットバンドルのダウンロード完了確認。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>完了(true)/未完了</returns>
	public static bool IsDoneDownload(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) return true;

		foreach(Downloader dl in mDownloaders) {
			if(dl.mAbFile.mAbName == ab_name) {
				if(dl.mDlStat == DL_STAT.REQ || dl.mDlStat == DL_STAT.EXEC) return false;
				return true;
			}
		}
		return true;
	}

	/// <summary>
	/// ダウンロードが成功したかの判定。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>成功(true)/失敗(false)</returns>
	public static bool IsSuccessDownload(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) return false;

		foreach(Downloader dl in mDownloaders) {
			if(dl.mAbFile.mAbName == ab_name && dl.mDlStat == DL_STAT.FINISHED) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ダウンロードの状態を取得。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>ダウンロード状態</returns>
	public static DL_STAT GetDlStatDownload(string ab_name) {
		if(ab_name != null) {
			foreach(Downloader dl in mDownloaders) {
				if(dl.mAbFile.mAbName == ab_name) {
					return dl.mDlStat;
				}
			}
		}
		return DL_STAT.IDLE;
	}

	/// <summary>
	/// 進捗状況を取得。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>進捗状況</returns>
	public static float GetProgressDownload(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) return 1.0f;

		foreach(Downloader dl in mDownloaders) {
			if(dl.mAbFile.mAbName == ab_name) {
				if(dl.mWww != null) {
					return dl.mWww.progress;
				}
				break;
			}
		}
		return 1.0f;
	}

	/// <summary>
	/// ダウンロード終了の合図。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	public static void FinishDownload(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) return;

		List<Downloader> list = new List<Downloader>();
		foreach(Downloader dl in mDownloaders) {
			if(dl.mAbFile.mAbName == ab_name) continue;
			list.Add(dl);
		}

		if(mDownloaders.Count != list.Count) {
			mDownloaders = list;
		}
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	public static void Reset() {
		init();
	}

	/// <summary>
	/// キャッシュしているアセットバンドルデータを削除。
	/// </summary>
	/// <returns>成功(true)/失敗(false)</returns>
	public static bool CleanCache() {
		bool b = true;
		AbFileInfo info = getFileInfo();
		foreach(AbFile ab in info.mAbFiles) {
			try {
				File.Delete(makeAssetBundlePath(ab.mAbName));
			} catch(Exception ex) {
				b = false;
				Debug.LogWarning("ABLoader/CleanCache/Exception=[" + ex.ToString() + "]");
			}
		}

		if(!b) return b;

		return removeFileInfo();
	}


	/// <summary>
	/// 指定したゲームオブジェクトの子ゲームオブジェクトすべてにレイヤーを設定する。
	/// </summary>
	/// <param name="go">レイヤーを設定するゲームオブジェクト</param>
	/// <param name="layer">設定するレイヤー</param>
	/// <param name="is_children">子を含めないで設定 = false、含めて設定 = true</param>
	private static void setLayer(GameObject go, int layer, bool is_children = true) {
		go.layer = layer;
		if(is_children) {
			for(int i = 0; i < go.transform.childCount; i++) {
				GameObject child_go = go.transform.GetChild(i).gameObject;
				setLayer(child_go, layer);
            }
		}
	}

	/// <summary>
	/// gameObject に親を設定する。
	/// </summary>
	/// <param name="go"></param>
	/// <param name="auto_attach"></param>
	private static void attachGo(GameObject go, AutoAttach auto_attach) {
		if(!go || auto_attach == null) return;

		setLayer(go, auto_attach.mLayer);
		if(auto_attach.mGoParent) {
			go.transform.parent = auto_attach.mGoParent.transform;
			go.transform.localPosition = auto_attach.mPosLocal;
			go.transform.localScale = Vector3.one;
			go.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// アセットバンドルからロードした際の補填処理。
	/// </summary>
	/// <param name="infos"></param>
	/// <param name="prefab"></param>
	/// <param name="ab_name"></param>
	/// <param name="obj_name"></param>
	/// <returns></returns>
	private static bool restoreInfo(ABLinkInfo.Infos infos, GameObject prefab, string ab_name, string obj_name) {
		if(infos == null || !prefab || string.IsNullOrEmpty(obj_name)) return false;

		List<ABLinkInfo.Info> objInfos = ABLinkInfo.GetInfo(infos.mDatas, obj_name);
		if(objInfos.Count == 0) return false;

		bool restored = false;
		if(infos.mIsCutSprite) {
			//3Dスプライト画像がロードされていない部位の画像を補填
			SpriteRenderer[] spriteRenderers = prefab.GetComponentsInChildren<SpriteRenderer>(true);
			List<ABLinkInfo.Info> spriteInfos = ABLinkInfo.GetInfo(objInfos, ABLinkInfo.TYPE.SPRITE);
			
			int spriteIndex = 0;
			foreach(SpriteRenderer spr in spriteRenderers) {
				if(spr.sprite != null) continue;
				if(spriteIndex >= spriteInfos.Count) break;
				if(spr.name.Replace(CLONE_NAME, string.Empty) != spriteInfos[spriteIndex].mObjName) continue;

				ABLinkInfo.Info info = spriteInfos[spriteIndex];
				Texture2D texture = null;
				switch(info.mLinkTo) {
				case ABLinkInfo.LINK_TO.RESOURCES:
					texture = Resources.Load<Texture2D>(info.mSprTexPath + "/" + info.mSprTexName);
					break;
				case ABLinkInfo.LINK_TO.ASSET_BUNDLE:
					texture = Load<Texture2D>(info.mSprTexPath, info.mSprTexName);
					break;
				}
				if(texture != null) {
					Rect r = new Rect((float)info.mSprRect.mX, (float)info.mSprRect.mY, (float)info.mSprRect.mWidth, (float)info.mSprRect.mHeight);
					Vector2 p = new Vector2(info.mSprPivot.mX, info.mSprPivot.mY);
					spr.sprite = Sprite.Create(texture, r, p, info.mSprPixelsPerUnit);
					restored = true;
				}
				if(!string.IsNullOrEmpty(info.mSprMatPath)) {
					Material material = null;
					switch(info.mSprMatLinkTo) {
					case ABLinkInfo.LINK_TO.RESOURCES:
						material = Resources.Load<Material>(info.mSprMatPath + "/" + info.mSprMatName);
						break;
					case ABLinkInfo.LINK_TO.ASSET_BUNDLE:
						material = Load<Material>(info.mSprMatPath, info.mSprMatName);
						break;
					}
					if(material != null) {
						spr.sharedMaterial = material;
					}
				}
				spriteIndex++;
			}
			//2dスプライト画像がロードされていない部位の画像を補填
			UISprite[] uiSprites = prefab.GetComponentsInChildren<UISprite>(true);
			List<ABLinkInfo.Info> uiSpriteInfos = ABLinkInfo.GetInfo(objInfos, ABLinkInfo.TYPE.UI_SPRITE);

			int uiSpriteIndex = 0;
			foreach(UISprite sprite in uiSprites) {
				if(sprite.atlas != null) continue;
				if(uiSpriteIndex >= uiSpriteInfos.Count) break;
				if(sprite.name.Replace(CLONE_NAME, string.Empty) != uiSpriteInfos[uiSpriteIndex].mObjName) continue;

				ABLinkInfo.Info info = uiSpriteInfos[uiSpriteIndex];
				UIAtlas atlas = null;
				switch(info.mLinkTo) {
				case ABLinkInfo.LINK_TO.RESOURCES:
					atlas = Resources.Load<UIAtlas>(info.mAtlasPath + "/" + info.mAtlasName);
					break;
				case ABLinkInfo.LINK_TO.ASSET_BUNDLE:
					atlas = Load<UIAtlas>(info.mAtlasPath, info.mAtlasName);
					break;
				}
				if(atlas != null) {
					sprite.atlas = atlas;
					restored = true;
				}
				uiSpriteIndex++;
			}
		}
		if(infos.mIsCutFont) {
			UILabel[] fontLabels = prefab.GetComponentsInChildren<UILabel>(true);
			List<ABLinkInfo.Info> fontInfos = ABLinkInfo.GetInfo(objInfos, ABLinkInfo.TYPE.FONT);

			int fontIndex = 0;
			foreach(UILabel label in fontLabels) {
				if(label.trueTypeFont != null) continue;
				if(fontIndex >= fontInfos.Count) break;
				if(label.name.Replace(CLONE_NAME, string.Empty) != fontInfos[fontIndex].mObjName) continue;

				ABLinkInfo.Info info = fontInfos[fontIndex];
				Font font = null;
				switch(info.mLinkTo) {
				case ABLinkInfo.LINK_TO.RESOURCES:
					font = Resources.Load<Font>(info.mFontPath + "/" + info.mFontName);
					break;
				case ABLinkInfo.LINK_TO.ASSET_BUNDLE:
					font = Load<Font>(info.mFontPath, info.mFontName);
					break;
				}
				if(font != null) {
					label.trueTypeFont = font;
					restored = true;
				}
				fontIndex++;
			}

			UILabel[] uiFontLabels = prefab.GetComponentsInChildren<UILabel>(true);
			List<ABLinkInfo.Info> uiFontInfos = ABLinkInfo.GetInfo(objInfos, ABLinkInfo.TYPE.UI_FONT);

			int uiFontIndex = 0;
			foreach(UILabel label in uiFontLabels) {
				if(label.bitmapFont != null) continue;
				if(uiFontIndex >= uiFontInfos.Count) break;
				if(label.name.Replace(CLONE_NAME, string.Empty) != uiFontInfos[uiFontIndex].mObjName) continue;

				ABLinkInfo.Info info = uiFontInfos[uiFontIndex];
				UIFont font = null;
				switch(info.mLinkTo) {
				case ABLinkInfo.LINK_TO.RESOURCES:
					font = Resources.Load<UIFont>(info.mUIFontPath + "/" + info.mUIFontName);
					break;
				case ABLinkInfo.LINK_TO.ASSET_BUNDLE:
					font = Load<UIFont>(info.mUIFontPath, info.mUIFontName);
					break;
				}
				if(font != null) {
					label.bitmapFont = font;
					restored = true;
				}
				uiFontIndex++;
			}
		}
		if(infos.mIsCutButton) {
			UIButton[] buttons = prefab.GetComponentsInChildren<UIButton>(true);
			List<ABLinkInfo.Info> buttonInfos = ABLinkInfo.GetInfo(objInfos, ABLinkInfo.TYPE.UI_BUTTON);

			int buttonIndex = 0;
			foreach(UIButton button in buttons) {
				if(button.onClick.Count > 0) continue;
				if(buttonIndex >= buttonInfos.Count) break;
				if(button.name.Replace(CLONE_NAME, string.Empty) != buttonInfos[buttonIndex].mObjName) continue;

				ABLinkInfo.Info info = buttonInfos[buttonIndex];
				List<EventDelegate> onClickDelegates = new List<EventDelegate>();
				foreach(ABLinkInfo.Info.UIButtonData data in info.mUIButtonDatas) {
					GameObject go = null;
					switch(data.mLinkTo) {
					case ABLinkInfo.LINK_TO.RESOURCES:
						go = Resources.Load<GameObject>(data.mPath + "/" + data.mName);
						break;
					case ABLinkInfo.LINK_TO.ASSET_BUNDLE:
						go = Load<GameObject>(data.mPath, data.mName);
						break;
					}
					MonoBehaviour mb = go.GetComponent<MonoBehaviour>();
					EventDelegate.Add(onClickDelegates, new EventDelegate(mb, data.mMethod));
				}
				if(onClickDelegates.Count > 0) {
					button.onClick = onClickDelegates;
					restored = true;
				}
				buttonIndex++;
			}
		}

		return restored;
	}


	/// <summary>
	/// AssetBundleをオープン。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>成功(true)/失敗(false)</returns>
	public static bool Open(string ab_name) {
		if(string.IsNullOrEmpty(ab_name)) {
			return false;
		}

		AbFileInfo info = getFileInfo();
		foreach(AbFile ab in info.mAbFiles) {
			if(ab.mAbName != ab_name) continue;

			foreach(OpenList ol in mOpenLists) {
				if(ol.mAbName == ab_name) {
					return true;
				}
			}

			try {
				byte[] bytes = File.ReadAllBytes(makeAssetBundlePath(ab_name));
				if(ab.mIsEncrypt) {
					bytes = ABEncrypt.Decrypt(bytes, "ENCRYPT_KEY_PLACEHOLDER");
				}

				OpenList open_list = new OpenList(ab_name);
				open_list.mAssetBundle = AssetBundle.CreateFromMemoryImmediate(bytes);
				if(open_list.mAssetBundle != null) {
					mOpenLists.Add(open_list);
					TextAsset ta = Load<TextAsset>(ab_name, "ABLinkInfoConf");
					if(ta != null) {
						open_list.mInfos = ABLinkInfo.Get(ta.text);
					}
					return true;
				}
			} catch(Exception ex) {
				Debug.LogWarning("ABLoader/Open/Exception=[" + ex.ToString() + "]");
			}
		}

		return false;
	}

	/// <summary>
	/// AssetBundleを非同期オープン。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="on_complete_open">処理が終了したときに呼ばれるデリゲート</param>
	/// <returns></returns>
	public static bool OpenAsync(string ab_name, OnCompleteOpen on_complete_open = null) {
		if(string.IsNullOrEmpty(ab_name)) {
			return false;
		}

		AbFileInfo info = getFileInfo();
		foreach(AbFile ab in info.mAbFiles) {
			if(ab.mAbName != ab_name) continue;

			foreach(OpenList ol in mOpenLists) {
				if(ol.mAbName == ab_name) {
					return true;
				}
			}

			try {
				byte[] bytes = File.ReadAllBytes(makeAssetBundlePath(ab_name));
				if(ab.mIsEncrypt) {
					bytes = ABEncrypt.Decrypt(bytes, "ENCRYPT_KEY_PLACEHOLDER");
				}

				OpenList open_list = new OpenList(ab_name);
				open_list.mABCR = AssetBundle.CreateFromMemory(bytes);
				
				if(open_list.mABCR != null) {
					mOpenLists.Add(open_list);
					mAsyncOpeners.Add(new AsyncOpener(ab_name, open_list, on_complete_open));
					return true;
				}
			} catch(Exception ex) {
				Debug.LogWarning("ABLoader/Open/Exception=[" + ex.ToString() + "]");
			}
		}
		return false;
	}


	/// <summary>
	/// AssetBundleのオープン完了確認。
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <returns>オープン完了(true)/オープンしていない(false)</returns>
	public static bool IsOpen(string ab_name) {
		if(!string.IsNullOrEmpty(ab_name)) {
			foreach(OpenList ol in mOpenLists) {
				if(ol.mAbName != ab_name) continue;
				
				if(ol.mAssetBundle != null)
				{ 
					return true;
				}	
				
				break;
			}
		}
		return false;
	}


	/// <summary>
	/// アセットバンドルのロード（キャッシュ付)。
	/// </summary>
	/// <typeparam name="T">取得するObjectの型</typeparam>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="obj_name">取得したいゲームオブジェクト名（GameObject）</param>
	/// <returns>取得したゲームオブジェクト（GameObject）</returns>
	public static T Load<T>(string ab_name, string obj_name) {


		object o = null;
		if(string.IsNullOrEmpty(ab_name) || string.IsNullOrEmpty(obj_name)) return (T)o;
		//記録していればキャッシュでロードできる
		//"Resourcesフォルダ"にファイルが有るならば

		o = Resources.Load(ab_name + "/" + obj_name, typeof(T));
		if(o == null) {
		//キャッシュをロードできなかった時は DLされた ファイルあるか		
			if(!IsOpen(ab_name)) {//オープンしているか
				Debug.LogWarning("ABLoader/Load AssetBundle file is not open. ab_name=" + ab_name);
				Open(ab_name);
			}

			foreach(OpenList ol in mOpenLists) {
				if(ol.mAbName != ab_name) continue;

				if(ol.mAssetBundle != null) {
					//assetbundle
					o = ol.mAssetBundle.Load(obj_name, typeof(T));

					if(o != null && o is GameObject) {
						GameObject go = Instantiate((GameObject)o) as GameObject;
						restoreInfo(ol.mInfos, go, ab_name, obj_name);
						return (T)(object)go;
					}
				}
				break;
			}
		} else if(o is GameObject) {
			GameObject go = Instantiate((GameObject)o) as GameObject;
			o = (T)(object)go;
		}
		return (T)o;
	}

	/// <summary>
	/// アセットバンドルの非同期ロード（キャッシュ付)。
	/// </summary>
	/// <typeparam name="T">取得するObjectの型</typeparam>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="obj_name">取得したいゲームオブジェクト名（GameObject）</param>
	/// <param name="auto_attach">ロードした時に、親に配置するAutoAttach型</param>
	/// <param name="on_complete_load">処理が終了したときに呼ばれるデリゲート</param>
	/// <returns>処理が正しく実行されたか</returns>
	public static bool LoadAsync<T>(string ab_name, string obj_name, OnCompleteLoad on_complete_load = null, AutoAttach auto_attach = null) {
		object o = null;
		if(string.IsNullOrEmpty(ab_name) || string.IsNullOrEmpty(obj_name)) return false;

		o = Resources.Load(ab_name + "/" + obj_name, typeof(T));
		if(o == null) { //キャッシュをロードできなかった時は
			if(!IsOpen(ab_name)) {
				Debug.LogWarning("ABLoader/LoadAsync AssetBundle file is not open. ab_name=" + ab_name);
				Open(ab_name);
			}

			foreach(OpenList ol in mOpenLists) {
				if(ol.mAbName != ab_name) continue;

				if(ol.mAssetBundle != null) {
					if(Application.HasProLicense()) {
						AssetBundleRequest abr = ol.mAssetBundle.LoadAsync(obj_name, typeof(T));
						if(abr != null) {
							mAsyncLoaders.Add(new AsyncLoader(ab_name, obj_name, ol, abr, on_complete_load, auto_attach));
						}
					} else {
						o = ol.mAssetBundle.Load(obj_name, typeof(T));

						if(o != null && o is GameObject) {
							GameObject go = Instantiate((GameObject)o) as GameObject;
							restoreInfo(ol.mInfos, go, ab_name, obj_name);
							if(on_complete_load != null) {
								on_complete_load(ab_name, obj_name, go);
							}
						} else {
							if(on_complete_load != null) {
								on_complete_load(ab_name, obj_name, o);
							}
						}
					}
					return true;
				}
				break;
			}
		} else { //記録していればキャッシュでロードできる
			if(on_complete_load != null) {
				on_complete_load(ab_name, obj_name, o);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// AssetBundleをクローズ。
	/// </summary>
	/// <param name="open_list"></param>
	private static void closeList(OpenList open_list) {
		if(open_list == null) return;

		if(open_list.mABCR != null) {
			if(open_list.mABCR.assetBundle != null) {
				open_list.mABCR.assetBundle.Unload(true);
				open_list.mAssetBundle = null;
			}
			open_list.mABCR = null;
		}

		if(open_list.mAssetBundle != null) {
			open_list.mAssetBundle.Unload(true);
			open_list.mAssetBundle = null;
		}
	}

	/// <summary>
	/// AssetBundleのクローズ。
	/// </summary>
	/// <param name="ab_name"></param>
	public static void Close(string ab_name = null) {
		if(string.IsNullOrEmpty(ab_name)) {
			foreach(OpenList open_list in mOpenLists) {
				closeList(open_list);
			}
			mOpenLists.Clear();
		} else {
			foreach(OpenList open_list in mOpenLists) {
				if(open_list.mAbName == ab_name) {
					closeList(open_list);
					mOpenLists.Remove(open_list);
					break;
				}
			}
		}

	}

	/// <summary>
	/// AssetBundleのクローズ。
	/// </summary>
	/// <param name="ab_names"></param>
	/// <param name="is_exclude"></param>
	public static void Close(List<string> ab_names, bool is_exclude = false) {
		if(ab_names == null || ab_names.Count == 0) return;

		List<OpenList> list = new List<OpenList>();
		foreach(OpenList open_list in mOpenLists) {
			if(is_exclude == ab_names.Contains(open_list.mAbName)) {
				list.Add(open_list);
			} else {
				closeList(open_list);
			}
		}

		if(mOpenLists.Count != list.Count) {
			mOpenLists = list;
		}
	}


	/// <summary>
	/// AssetBundleをロードしたときに、自動的に親を設定するクラス。
	/// </summary>
	public class AutoAttach {
		public GameObject mGoParent;//親に設定する GameObject を格納する。
		public int mLayer;//AssetBundle.LoadAsync() で生成された GameObject へ設定するレイヤー。
		public Vector3 mPosLocal = Vector3.zero;//AssetBundle.LoadAsync() で生成された GameObject に設定するローカル座標。

		public AutoAttach(GameObject go_parent = null, int layer = 0) {
			mGoParent = go_parent;
			mLayer = layer;
		}

		public AutoAttach(GameObject go_parent, int layer, Vector3 pos_local) {
			mGoParent = go_parent;
			mLayer = layer;
			mPosLocal = pos_local;
		}
	}

	/// <summary>
	/// アセットバンドル管理ファイルクラス。
	/// </summary>
	private class AbFile {
		public string mAbName = string.Empty;
		public int mVer;
		public bool mIsEncrypt;
		public string mHashKey;

		public AbFile() {
		}
		public AbFile(string ab_name, int ver, bool is_encrypt, string hash_key) {
			mAbName = ab_name;
			mVer = ver;
			mIsEncrypt = is_encrypt;
			mHashKey = hash_key;
		}
	}
	private class AbFileInfo {
		public AbFile[] mAbFiles = new AbFile[0];
	}

	/// <summary>
	/// ダウンロードクラス。
	/// </summary>
	private class Downloader {
		public DL_STAT mDlStat = DL_STAT.REQ;
		public WWW mWww;
		public AbFile mAbFile = new AbFile();
		public AssetBundle mAbData;
		
		public uint mTimeOutSec = 0;	//ダウンロードのタイムアウト
		public double mTimeOutStart = 0;	//ダウンロード開始時間
		public float mProgress = 0;	//ダウンロードの進行度		
		
		public Downloader(string ab_name, int ver, bool is_encrypt, string hash_key) {
			mDlStat = DL_STAT.REQ;
			mAbFile = new AbFile(ab_name, ver, is_encrypt, hash_key);
			mAbData = null;
		}
	}
	/// <summary>
	/// オープンを管理するクラス。
	/// </summary>
	private class OpenList {
		public string mAbName = string.Empty;
		public AssetBundle mAssetBundle;
		public ABLinkInfo.Infos mInfos;
		public AssetBundleCreateRequest mABCR;
		public OpenList(string ab_name) {
			mAbName = ab_name;
		}
	}
	/// <summary>
	/// 非同期オープンを管理するクラス。
	/// </summary>
	private class AsyncOpener {
		public string mAbName = string.Empty;
		public OpenList mOpenList;
		public OnCompleteOpen mOnCompleteOpen;
		public AsyncOpener(string ab_name, OpenList open_list, OnCompleteOpen on_complete_open) {
			mAbName = ab_name;
			mOpenList = open_list;
			mOnCompleteOpen = on_complete_open;
		}
	}
	/// <summary>
	/// 非同期ローダーを管理するクラス。
	/// </summary>
	private class AsyncLoader {
		public string mAbName = string.Empty;
		public string mObjName = string.Empty;
		public OpenList mOpenList;
		public AssetBundleRequest mABR;
		public OnCompleteLoad mOnCompleteLoad;
		public AutoAttach mAutoAttach;

		public AsyncLoader(string ab_name, string obj_name, OpenList open_list, AssetBundleRequest abr, OnCompleteLoad on_complete_load, AutoAttach auto_attach) {
			mAbName = ab_name;
			mObjName = obj_name;
			mOpenList = open_list;
			mABR = abr;
			mOnCompleteLoad = on_complete_load;
			mAutoAttach = auto_attach;
		}
	}

	/// <summary>
	/// OnCompleteLoadデリゲートの宣言
	/// </summary>
	public delegate void OnCompleteLoad(string ab_name, string obj_name, object obj);

	/// <summary>
	/// OnCompleteOpenデリゲートの宣言
	/// //決められた形（methodの引数：返り値）がデリゲートとなります。
	/// //このデリゲートにより処理を依存させる機構がイベントです。
	/// </summary>
	public delegate void OnCompleteOpen(string ab_name);
}
