// Stand-in for the cube SDK's Android bridge: the notification is recorded, not posted.
using System.Collections.Generic;

public static class NativeUtils
{
	public static readonly List<(string title, string url)> SentNotifications = new List<(string, string)> ();

	public static void SendNotification (string title, string url)
	{
		SentNotifications.Add ((title, url));
	}
}
