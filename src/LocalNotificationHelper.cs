/*
 * Schedules two device-local notifications for each cook ware: one when cooking finishes and an
 * egg-rot reminder Constants.GULETAMA_REMINDER_HOUR hours later. Refresh walks the user's cook
 * wares and assigns each one a pair of IDs. It builds each notice with its fire time and a badge
 * count from BadgeNum, then hands it to SetLocalNotification, which sends it through
 * ELANNotification. AllNotificationClear first re-sends every ID in the same numbering with an
 * unreachable fire date, then cancels everything through ELANManager. Both entry points do nothing
 * until globalObject reports standby.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalNotificationHelper : GMonoBehaviour {
	// 通知につけるユニークなID
	private int noticeUniqueId;

	// ローカル通知を登録するためのもの
	private List<MyLocalNotification> myLocalNotices = new List<MyLocalNotification>();

	/// <summary>
	/// Plain record of one notice before it is converted to an ELANNotification.
	/// </summary>
	private class MyLocalNotification {
		public int id;
		public string title;
		public string message;
		public System.DateTime fireDate;
		public string soundName;
		public int badgeNum;
	}

	// ローカル通知を設定する処理
	public void Refresh() {
        if (!globalObject.IsStandby())
        {
            return;
        }

        if (!globalObject.user.isEnableNotice) {
			// ユーザープロパティで通知OFFしていたら通知を出さない
			return;
		}

		var gameTitle = StaticDataLoader.GetCommonTextByKey("application_name");
		// Each cook ware uses two consecutive IDs, an odd one for finish and the next even one for
		// egg rot. For example, the first cook ware gets 1 and 2 and the second gets 3 and 4. A
		// cook ware that is not cooking still uses up its pair, so the IDs stay aligned with
		// SetDistantFutureAllNotification.
		var notifcationId = 1;
		foreach (var cookWare in globalObject.userItems.cookWareDatas) {
			if (!cookWare.IsCooking()) {
				++notifcationId;
				++notifcationId;
				continue;
			}
			if (cookWare.finishProcessingTime > UserServer.GetNowDataTime())
			{
				// The remaining time is measured on the server clock and then added to the
				// device's DateTime.Now. This keeps the fire time correct even when the device
				// clock differs from the server.
				System.TimeSpan diff = cookWare.finishProcessingTime - UserServer.GetNowDataTime();
				var notificationText = StaticDataLoader.GetNotificationTextByCookWareId(cookWare.cookWareId, Constants.eNotificationType.COOKING_FINISH);
				var finishedMessage = new MyLocalNotification();
				finishedMessage.id = notifcationId;
				finishedMessage.title = gameTitle;
				finishedMessage.message = notificationText.Text;
				finishedMessage.fireDate = System.DateTime.Now + diff;
				finishedMessage.soundName = notificationText.sound;
				finishedMessage.badgeNum = BadgeNum(cookWare, Constants.eNotificationType.COOKING_FINISH);
				SetLocalNotification(finishedMessage);
			}
			// Increments even when finishing is already past, so the egg-rot notice always gets
			// the even ID.
			++notifcationId;
			
			var rotFinishDate = cookWare.finishProcessingTime.AddHours(Constants.GULETAMA_REMINDER_HOUR);
			if(rotFinishDate > UserServer.GetNowDataTime())
			{
				var rotDiff = rotFinishDate - UserServer.GetNowDataTime();
				var notificationText = StaticDataLoader.GetNotificationTextByCookWareId(cookWare.cookWareId, Constants.eNotificationType.EGG_ROT);
				var EggRotMessage = new MyLocalNotification();
				EggRotMessage.id = notifcationId;
				EggRotMessage.title = gameTitle;
				EggRotMessage.message = notificationText.Text;
				EggRotMessage.fireDate = System.DateTime.Now + rotDiff;
				EggRotMessage.soundName = notificationText.sound;
				EggRotMessage.badgeNum = BadgeNum(cookWare, Constants.eNotificationType.EGG_ROT);
				SetLocalNotification(EggRotMessage);
			}
			++notifcationId;
		}
	}

	/// <summary>
	/// Returns 1 plus the number of other pending notices that fire before this one. For example,
	/// for cook ware A finishing at 12:00, another cook ware B finishing at 11:00 (still future)
	/// adds 1. B's egg-rot reminder adds 1 more only if it also falls before 12:00.
	/// </summary>
	private int BadgeNum(CookWareKitchenData cookWare, Constants.eNotificationType NotificationType)
	{
		//自分が調理中でない場合は今調理しても調理終了通知は来ない
		int badgeNum = 1;
		if (!cookWare.IsCooking())
		    return badgeNum;

        System.DateTime fireTime = cookWare.finishProcessingTime;
        //たまごが腐る通知のある場合
        if (NotificationType == Constants.eNotificationType.EGG_ROT)
        {
            // An egg-rot notice is preceded by this cook ware's own finish notice if that is still
            // pending, which adds one.
            fireTime = fireTime.AddHours(Constants.GULETAMA_REMINDER_HOUR);
            //調理終了通知がある
            if(UserServer.GetNowDataTime() < cookWare.finishProcessingTime)
            {
                ++badgeNum;
            }
        }

		//他の通知が来た時に被らないかどうか
		//被った場合はプラスしていく
		foreach (var otherCookWare in globalObject.userItems.cookWareDatas) {
			//同じIDであったり、調理中でない場合は被ることはないので追加しない
			if (cookWare.cookWareId == otherCookWare.cookWareId || !otherCookWare.IsCooking())
				continue;

			if (fireTime > otherCookWare.finishProcessingTime && otherCookWare.finishProcessingTime > UserServer.GetNowDataTime())
			{
				++badgeNum;
			}
			var otherEggFire = otherCookWare.finishProcessingTime.AddHours(Constants.GULETAMA_REMINDER_HOUR);
			if (fireTime > otherEggFire && otherEggFire > UserServer.GetNowDataTime())
			{
				++badgeNum;
			}
		}
		return badgeNum;
	}

	public void AllNotificationClear() {
        if (!globalObject.IsStandby())
        {
            return;
        }
        // ローカル通知の消去を行う。
        ClearLocalNotification();
	}

	// ローカル通知を設定する
	void SetNotification() {
        if (!globalObject.IsStandby()) {
			return;
		}

		if (!globalObject.user.isEnableNotice) {
			// ユーザープロパティで通知OFFしていたら通知を出さない
			return;
		}

		foreach (var notice in myLocalNotices) {
			// 時間を過ぎてたら通知を設定しない
			if( UserServer.GetNowDataTime() >= notice.fireDate )
			{
				continue;
			}

			SetLocalNotification(notice);
		}
	}

	private void SetLocalNotification(MyLocalNotification notice)
	{
		// The sound name is sent without its extension, so "bell.wav" becomes "bell". A null or
		// empty name sends no sound.
		var soundBaseName = string.Empty;
		var isUseSound = false;
		if (!string.IsNullOrEmpty(notice.soundName)) {
			var soundNames = notice.soundName.Split('.');
			if (soundNames.Length <= 0) {
				Debug.LogError("プッシュ通知のファイル名がおかしい");
				return;
			}
			soundBaseName = soundNames[0];
			isUseSound = true;
		}

		var notification = new ELANNotification();
		notification.ID = notice.id;
		notification.title = notice.title;
		notification.message = notice.message;
		notification.useSound = isUseSound;
		notification.soundName = soundBaseName;
		notification.setFireDate(notice.fireDate);
		notification.send();
	}

	private void ClearLocalNotification() {
		// Overwriting first and then cancelling covers every ID pair, including those of idle cook
		// wares.
		SetDistantFutureAllNotification();
		ELANManager.CancelAllNotifications();
	}

	//Setをすることで前のが無くなるので、無限に未来の日付でSETし前のをなくす
	void SetDistantFutureAllNotification()
	{
		// Starts at 1 and advances two per cook ware, matching the IDs used in Refresh.
		var noticeId = 1;
		var gameTitle = StaticDataLoader.GetCommonTextByKey("application_name");
		foreach (var cookWare in globalObject.userItems.cookWareDatas)
		{
			var notificationText = StaticDataLoader.GetNotificationTextByCookWareId(cookWare.cookWareId, Constants.eNotificationType.COOKING_FINISH);
			var eggRotText = StaticDataLoader.GetNotificationTextByCookWareId(cookWare.cookWareId, Constants.eNotificationType.EGG_ROT);
			var finishMessage = new MyLocalNotification();
			finishMessage.id = noticeId;
			finishMessage.title = gameTitle;
			finishMessage.message = notificationText.Text;
			finishMessage.soundName = notificationText.sound;
			finishMessage.fireDate = System.DateTime.MaxValue;
			SetLocalNotification(finishMessage);
			++noticeId;

			var eggRotMessage = new MyLocalNotification();
			eggRotMessage.id = noticeId;
			eggRotMessage.title = gameTitle;
			eggRotMessage.message = eggRotText.Text;
			eggRotMessage.soundName = eggRotText.sound;
			eggRotMessage.fireDate = System.DateTime.MaxValue;
			SetLocalNotification(eggRotMessage);
			++noticeId;
		}
	}
}
