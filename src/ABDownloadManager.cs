using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Downloads the content packs on the server's list (AssetBundleServer) through ABLoader: each bundle that is
/// not stored at its version is requested, polled until done, and counted a failure if any download fails.
/// Lives on Panel(88)AssetBundle beside ABLoader.
/// </summary>
public class ABDownloadManager : MonoBehaviour
{
	/// <summary>One entry of the server's bundle list.</summary>
	public class ABVersion
	{
		public string mAbName;
		public int mVer;
		public bool mIsEncrypt;
		public string mHashKey;
	}

	readonly List<string> mDownloading = new List<string>();
	bool mIsFinish = true;
	bool mIsSuccess = true;

	public void StartDownload(ABVersion[] versions)
	{
		mDownloading.Clear();
		mIsSuccess = true;
		if (versions != null) {
			foreach (ABVersion v in versions) {
				if (ABLoader.IsExist(v.mAbName, v.mVer)) continue;
				if (ABLoader.ReqDownload(v.mAbName, v.mVer, v.mIsEncrypt, v.mHashKey)) {
					mDownloading.Add(v.mAbName);
				}
			}
		}
		mIsFinish = mDownloading.Count == 0;
	}

	void Update()
	{
		if (mIsFinish) return;
		foreach (string ab_name in mDownloading.ToArray()) {
			if (!ABLoader.IsDoneDownload(ab_name)) continue;
			if (!ABLoader.IsSuccessDownload(ab_name)) mIsSuccess = false;
			ABLoader.FinishDownload(ab_name);
			mDownloading.Remove(ab_name);
		}
		mIsFinish = mDownloading.Count == 0;
	}

	public bool IsFinishDownload()
	{
		return mIsFinish;
	}

	public bool IsSuccessDownload()
	{
		return mIsSuccess;
	}
}
