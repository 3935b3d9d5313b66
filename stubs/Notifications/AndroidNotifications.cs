// Stands in for the Area730 Android local notifications plugin: the phone's notification service keeps
// (Scheduled) and logs what is scheduled; a notification with the same id replaces the earlier one.
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
	public class Notification
	{
		public int Id;
		public string Title, Body, SmallIcon, Sound, Ticker;
		public long DelayMillis;
		public bool AlertOnlyOnce;

		internal Notification Copy() { return (Notification)MemberwiseClone(); }
	}

	public class NotificationBuilder
	{
		readonly Notification n;

		public NotificationBuilder(int id, string title, string body) { n = new Notification { Id = id, Title = title, Body = body }; }

		public NotificationBuilder setAlertOnlyOnce(bool once) { n.AlertOnlyOnce = once; return this; }
		public NotificationBuilder setDelay(long millis) { n.DelayMillis = millis; return this; }
		public NotificationBuilder setSmallIcon(string icon) { n.SmallIcon = icon; return this; }
		public NotificationBuilder setSound(string sound) { n.Sound = sound; return this; }
		public NotificationBuilder setTicker(string ticker) { n.Ticker = ticker; return this; }

		public Notification build() { return n.Copy(); }
	}

	public static class AndroidNotifications
	{
		public static readonly List<Notification> Scheduled = new List<Notification>();

		public static void scheduleNotification(Notification n)
		{
			Scheduled.RemoveAll(s => s.Id == n.Id);
			Scheduled.Add(n);
			Debug.Log("Notification " + n.Id + " in " + n.DelayMillis / 1000 + " s: " + n.Title + " / " + n.Body);
		}

		public static void cancelAll()
		{
			Scheduled.Clear();
			Debug.Log("Notifications: all cancelled");
		}
	}
}
