/*
 * Schedules a local notification with the localized LocalNotification text when the app pauses,
 * and cancels it on start and on resume; both use the same identifier so that the cancel matches
 * the scheduled one.
 */
using UnityEngine;

namespace UnityGame.Utility
{
	public class LocalNotificationController : MonoBehaviour
	{
		const string MessageId = "LocalNotification";

		const int LocalNotificationNo = 1;
		//.識別番号.

		void Start()
		{
			//.キャンセル.
			Plugins.CancelLocalNotification(LocalNotificationNo);
		}

		public void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				//.セット.
				string msg = TextData.Get(MessageId);
				Plugins.SendLocalNotification(0, LocalNotificationNo, Application.productName, msg, 1);
			}
			else
			{
				//.キャンセル.
				Plugins.CancelLocalNotification(LocalNotificationNo);
			}
		}
	}
}
