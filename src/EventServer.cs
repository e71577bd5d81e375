/*
 * Fetches the server's event list and answers which events run now. RequestGetLists posts the
 * user's uid and registers IsFinishResServer, which returns early until the reply is finished,
 * then parses it with MiniJSON into EventInfo records. On success the whole list is replaced; on
 * failure the old list stays and only the maintenance flag is set. Either way the request is
 * released and mWwwGid is reset to 0, which is what IsFinishedGetLists reports. The lookups filter
 * the stored list by category and by a holding period measured on the server-corrected clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Fetches the list of events held on the server and answers which of them run now (server time).
/// </summary>
public class EventServer
{
	// The server's event category ids.
	public enum eCategory
	{
		/// <summary>
		/// Values count up from zero in declaration order, so inserting a member shifts the id of
		/// every later one.
		/// </summary>
		NONE = 0,
		TAP_GP,						// タップGP倍率
		VOICE_GP,					// ボイスGP倍率
		SOY_SAUCE_GP,				// 醤油GP倍率
		SMOKE_SOY_SAUCE_GP,			// 煙醤油GP倍率
		FEVER_TIME_TAP_GP,
		FEVER_TIME_VOICE_GP,
		FEVER_TIME_SOY_SAUCE_GP,
		NISETAMA_COOL_TIME,
		LIMITED_RECIPES,			// 期間限定レシピ
		COOKING_PRACTICE,
		COOKING_PARTY,
		MAKEOVER,					// 模様替え
		NOTIFY_EVENT,				// お知らせイベント
	}

	public class EventInfo
	{
		public int mId;
		public int mCategory;		// eCategory
		public int mUnionInt;		// 倍率・秒数などカテゴリ毎の値
		public DateTime mFromDate;
		public DateTime mToDate;
		public DateTime mRewardDate;
	}

	/// <summary>
	/// Starts empty, so the lookups return an empty list or null until a first successful reply.
	/// </summary>
	private static List<EventInfo> mEventInfos = new List<EventInfo>();
	private static UInt32 mWwwGid = 0;

	public static bool IsSuccess { get; private set; }
	public static bool IsMaintenance { get; private set; }

	public static void RequestGetLists()
	{
		IsSuccess = false;
		IsMaintenance = false;
		// With no user data the uid is null, and the request is still sent.
		string guid = UserServer.GetUserData() == null ? null : UserServer.GetUserData().mGuid;
		mWwwGid = CWww.Request(Constants.SERVER_NAME + "event/get_lists", new CWww.Param[] { new CWww.Param("uid", guid) }, IsFinishResServer);
	}

	public static bool IsFinishedGetLists()
	{
		return mWwwGid == 0;
	}

	private static DateTime toDate(Dictionary<string, object> dic, string key)
	{
		object value;
		// A missing key gives DateTime.MinValue. A missing from_date then always passes the start
		// check, and a missing to_date makes the event never count as running.
		return dic.TryGetValue(key, out value) ? DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(value)).LocalDateTime : DateTime.MinValue;
	}

	/// <summary>
	/// "event_list": objects with id, category, union_int and from/to/reward dates in unix seconds.
	/// </summary>
	private static void IsFinishResServer()
	{
		if (mWwwGid == 0 || !CWww.IsFinished(mWwwGid)) {
			return;
		}
		string text = CWww.GetText(mWwwGid);
		if (ServerResult.IsSuccess(text)) {
			var dic = (Dictionary<string, object>)Json.Deserialize(text);
			var list = new List<EventInfo>();
			object events;
			// A reply without a list under event_list still counts as a success and leaves an
			// empty event list.
			if (dic.TryGetValue("event_list", out events) && events is List<object>) {
				foreach (Dictionary<string, object> e in (List<object>)events) {
					list.Add(new EventInfo {
						mId = Convert.ToInt32(e["id"]),
						mCategory = Convert.ToInt32(e["category"]),
						mUnionInt = Convert.ToInt32(e["union_int"]),
						mFromDate = toDate(e, "from_date"),
						mToDate = toDate(e, "to_date"),
						mRewardDate = toDate(e, "reward_date"),
					});
				}
			}
			// The list is swapped in whole, so readers never see a partly filled one.
			mEventInfos = list;
			IsSuccess = true;
		} else {
			IsMaintenance = ServerResult.CheckMaintaince(text);
		}
		// The handle is released on both branches, so IsFinishedGetLists turns true after a
		// failure as well.
		CWww.Kill(mWwwGid);
		mWwwGid = 0;
	}

	public static bool IsWithinHoldingPeriod(EventInfo info)
	{
		DateTime now = UserServer.GetNowDataTime();
		// From is inclusive and to is exclusive: an event from 10:00 to 12:00 runs at 10:00 but
		// not at 12:00.
		return info != null && info.mFromDate <= now && now < info.mToDate;
	}

	public static List<EventInfo> GetEnableEventInfos(eCategory category)
	{
		return mEventInfos.FindAll(e => e.mCategory == (int)category && IsWithinHoldingPeriod(e));
	}

	/// <summary>
	/// The first running event of the category, or null.
	/// </summary>
	public static EventInfo GetEnableEventInfo(eCategory category)
	{
		// Find keeps the server's order, so of two running events in one category the one listed
		// first wins.
		return mEventInfos.Find(e => e.mCategory == (int)category && IsWithinHoldingPeriod(e));
	}
}
