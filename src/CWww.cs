using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// POST request queue keyed by a uint id. Each request is sent through WWW with the app version
/// and a COAuth signature added to its form; the worker on the host object polls the requests every
/// frame and runs a request's callback once it is done. The id stays readable until Kill.
/// </summary>
public class CWww : MonoBehaviour
{
	public class Param
	{
		public string mKey;
		public string mValue;

		public Param(string key, string value)
		{
			mKey = key;
			mValue = value;
		}
	}

	private class Connection
	{
		public WWW mWww;
		public ServerResult.OnFinished mOnFinished;
		public bool mIsFinished;
		public string mText;
	}

	private static Dictionary<UInt32, Connection> mRequests = new Dictionary<UInt32, Connection>();
	private static UInt32 mLastGid = 0;
	private static string mAppVersion = string.Empty;

	/// <summary>
	/// Adds the worker to the host once; a second call only updates the app version.
	/// </summary>
	public static void SetUp(GameObject host, string appVersion)
	{
		mAppVersion = appVersion;
		if (host.GetComponent<CWww>() == null) {
			host.AddComponent<CWww>();
		}
	}

	/// <summary>
	/// Starts a POST and returns its id (never 0). onFinished runs in the frame the answer arrives,
	/// when IsFinished is already true.
	/// </summary>
	public static UInt32 Request(string url, Param[] post, ServerResult.OnFinished onFinished = null)
	{
		WWWForm form = new WWWForm();
		StringBuilder query = new StringBuilder();
		string uid = null;
		if (post != null) {
			foreach (Param p in post) {
				form.AddField(p.mKey, p.mValue);
				query.Append(query.Length == 0 ? "" : "&").Append(p.mKey).Append("=").Append(p.mValue);
				if (p.mKey == "uid") {
					uid = p.mValue;
				}
			}
		}
		form.AddField("app_version", mAppVersion);
		form.AddField("hash", COAuth.CreateHashCode(query.ToString(), uid));

		if (++mLastGid == 0) {
			++mLastGid;
		}
		mRequests[mLastGid] = new Connection { mWww = new WWW(url, form), mOnFinished = onFinished };
		return mLastGid;
	}

	public static bool IsFinished(UInt32 gid)
	{
		Connection req;
		return mRequests.TryGetValue(gid, out req) && req.mIsFinished;
	}

	/// <summary>
	/// The answer's text; empty when the connection failed, null for an unknown or pending id.
	/// </summary>
	public static string GetText(UInt32 gid)
	{
		Connection req;
		return mRequests.TryGetValue(gid, out req) ? req.mText : null;
	}

	public static void Kill(UInt32 gid)
	{
		Connection req;
		if (mRequests.TryGetValue(gid, out req)) {
			req.mWww.Dispose();
			mRequests.Remove(gid);
		}
	}

	void Update()
	{
		foreach (UInt32 gid in new List<UInt32>(mRequests.Keys)) {
			Connection req;
			if (!mRequests.TryGetValue(gid, out req) || req.mIsFinished || !req.mWww.isDone) {
				continue;
			}
			if (!string.IsNullOrEmpty(req.mWww.error)) {
				Debug.LogWarning("CWww error " + req.mWww.url + " : " + req.mWww.error);
			}
			req.mText = string.IsNullOrEmpty(req.mWww.error) ? req.mWww.text : string.Empty;
			req.mIsFinished = true;
			if (req.mOnFinished != null) {
				req.mOnFinished();
			}
		}
	}
}
