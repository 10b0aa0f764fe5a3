// Stand-in for the game's native phone plugin (iOS/Android side not rebuilt here): prints each call.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityGame.Utility
{
	public static class Plugins
	{
		/// <summary>A scheduled local notification, kept until cancelled.</summary>
		public class Notification
		{
			public int Type, No, Badge;
			public string Title, Message;
			public override string ToString() => $"#{No} \"{Title}\" \"{One(Message)}\" (type {Type}, badge {Badge})";
		}

		/// <summary>Host-readable: notifications sent and not cancelled, in the order sent.</summary>
		public static readonly List<Notification> PendingNotifications = new List<Notification>();

		/// <summary>Host-readable: the alert waiting for an answer, or null.</summary>
		public static string PendingAlert { get; private set; }

		private static string _AlertObject, _AlertMethod;

		private static void Print(string line) => Console.WriteLine("[Plugins] " + line);

		private static string One(string text) => text?.Replace("\n", "\\n");

		/// <summary>Android's display density: dpi / 160.</summary>
		public static float GetDensity() => Screen.dpi / 160f;

		/// <summary>The screen against the game's 640 px wide design (as ScreenUtility.ScalingWidth).</summary>
		public static float GetScreenScale() => Screen.width / 640f;

		public static void ShowAlert(string title, string message, string cancel, string decide, string objectName, string methodName)
		{
			PendingAlert = $"\"{One(title)}\" \"{One(message)}\" [0 {decide}] [1 {cancel}] -> {objectName}.{methodName}";
			_AlertObject = objectName;
			_AlertMethod = methodName;
			Print("ShowAlert " + PendingAlert);
		}

		/// <summary>Host-only: answers the pending alert, 0 = decide, 1 = cancel, sending "0"/"1" by SendMessage. False when none.</summary>
		public static bool AnswerAlert(int button)
		{
			if (PendingAlert == null) {
				Print("no alert to answer");
				return false;
			}
			PendingAlert = null;
			var target = GameObject.Find(_AlertObject);
			Print($"alert answered {button} ({(button == 0 ? "decide" : "cancel")}) -> {_AlertObject}.{_AlertMethod}{(target == null ? ": object not found" : "")}");
			if (target != null)
				target.SendMessage(_AlertMethod, button.ToString());
			return true;
		}

		public static void ShowReviewPage(string id) =>
			Print($"ShowReviewPage itms-apps://itunes.apple.com/app/id{id}?action=write-review");

		public static void SendLocalNotification(int type, int no, string title, string message, int badge)
		{
			PendingNotifications.RemoveAll(n => n.No == no);
			var n = new Notification { Type = type, No = no, Title = title, Message = message, Badge = badge };
			PendingNotifications.Add(n);
			Print("SendLocalNotification " + n);
		}

		public static void CancelLocalNotification(int no)
		{
			PendingNotifications.RemoveAll(n => n.No == no);
			Print("CancelLocalNotification #" + no);
		}

		public static void ShareText(string text) => Print($"ShareText \"{One(text)}\"");

		public static void ShareTextAndImage(string text, string path) => Print($"ShareTextAndImage \"{One(text)}\" {Describe(path)}");

		/// <summary>Saves the image file into the phone's photo album.</summary>
		public static void SavePicture(string path) => Print("SavePicture " + Describe(path));

		private static string Describe(string path) =>
			File.Exists(path) ? $"{path} ({new FileInfo(path).Length} bytes)" : $"{path} (missing)";

		/// <summary>Host-only: forget the pending alert and notifications.</summary>
		public static void Reset()
		{
			PendingAlert = _AlertObject = _AlertMethod = null;
			PendingNotifications.Clear();
		}
	}
}
