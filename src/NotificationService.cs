/*
 * Schedules and cancels a local notification by calling static methods on a Java plugin class
 * through Unity's AndroidJavaClass. Both calls pass the same first argument, 1.
 */
using Planet.Tools;
using UnityEngine;

public static class NotificationService
{
	private static string fullClassName    = "net.agasper.unitynotification.UnityNotificationManager";
	private static string unityClass = "com.neatplug.u3d.plugins.common.NPUnityPlayerActivity";

	public static void SendNotification(long delay, string message, bool sound = true, bool vibrate = true, bool lights = true)
	{
		var pluginClass = new AndroidJavaClass(fullClassName);
		if(pluginClass != null)
		{
			// The three boolean options cross into Java as 1 or 0 ints, and the message is passed
			// twice.
			pluginClass.CallStatic("SetNotification", 1, unityClass, delay, "Planet of cubes", message, message, (sound ? 1 : 0), (vibrate ? 1 : 0), (lights ? 1 : 0), "app_icon", "app_icon");
		}
	}

	public static void CancelNotification()
	{
		var pluginClass = new AndroidJavaClass(fullClassName);
		if(pluginClass != null)
		{
			pluginClass.CallStatic("CancelNotification", 1);
		}
	}
}
