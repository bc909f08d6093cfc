// Stand-in for the local notification plug-in: there is no device to notify. It keeps the scheduled
// notifications by id and logs each change.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public class Scheduled
	{
		public long delaySeconds;
		public string title;
		public string message;
	}

	public static readonly Dictionary<int, Scheduled> Pending = new Dictionary<int, Scheduled>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		Pending[id] = new Scheduled { delaySeconds = delay, title = title, message = message };
		Debug.Log("[notification] " + id + " in " + delay + " s: " + title + " / " + message);
	}

	public static void CancelNotification(int id)
	{
		Pending.Remove(id);
		Debug.Log("[notification] " + id + " cancelled");
	}

	static void ResetStandIn() { Pending.Clear(); }
}
