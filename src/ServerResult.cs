using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Reads the common fields of a game server answer, a JSON object with "result" ("SUCCESS",
/// "FAILED" or "MAINTENANCE") and "error_message" on failure, and keeps the callbacks registered
/// per request id.
/// </summary>
public class ServerResult
{
	public delegate void OnFinished();

	public const string RESULT_SUCCESS = "SUCCESS";
	public const string RESULT_MAINTENANCE = "MAINTENANCE";

	private static Dictionary<UInt32, List<OnFinished>> mOnFinished = new Dictionary<UInt32, List<OnFinished>>();

	private static string getField(string json, string key)
	{
		Dictionary<string, object> dic = string.IsNullOrEmpty(json) ? null : Json.Deserialize(json) as Dictionary<string, object>;
		object value;
		if (dic == null || !dic.TryGetValue(key, out value) || value == null) {
			return null;
		}
		return value.ToString();
	}

	/// <summary>
	/// The "result" field, or null when the text is not a server answer.
	/// </summary>
	public static string GetResult(string json)
	{
		return getField(json, "result");
	}

	public static bool IsSuccess(string json)
	{
		return GetResult(json) == RESULT_SUCCESS;
	}

	public static bool CheckMaintaince(string json)
	{
		return GetResult(json) == RESULT_MAINTENANCE;
	}

	public static string GetErrorMessage(string json)
	{
		string message = getField(json, "error_message");
		return message ?? string.Empty;
	}

	public static void AddOnFinished(UInt32 gid, OnFinished onFinished)
	{
		List<OnFinished> list;
		if (!mOnFinished.TryGetValue(gid, out list)) {
			list = new List<OnFinished>();
			mOnFinished[gid] = list;
		}
		list.Add(onFinished);
	}

	/// <summary>
	/// Runs the request's callbacks in the order they were added; they stay registered until
	/// RemoveOnFinished.
	/// </summary>
	public static void ExecutionOnFinish(UInt32 gid)
	{
		List<OnFinished> list;
		if (mOnFinished.TryGetValue(gid, out list)) {
			foreach (OnFinished onFinished in list.ToArray()) {
				onFinished();
			}
		}
	}

	public static void RemoveOnFinished(UInt32 gid)
	{
		mOnFinished.Remove(gid);
	}
}
