// Stand-in for the LocalNotificationAndroid plug-in (Android local notifications): it prints to stdout what
// would be scheduled or cancelled.
using System;
using UnityEngine;

public static class LocalNotificationAndroid
{
    /// <summary>
    /// Ignores colour, sound, vibration, lights and icon, which the plug-in applies to the
    /// notification.
    /// </summary>
    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon)
    {
        Console.WriteLine("Notification scheduled: #" + id + " in " + delay + ": " + title + " - " + message);
    }

    public static void SendRepeatingNotification(int id, TimeSpan delay, TimeSpan timeout, string title, string message,
        Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
    {
        Console.WriteLine("Notification scheduled: #" + id + " in " + delay + ": " + title + " - " + message + " (repeats every " + timeout + ")");
    }

    public static void CancelNotification(int id)
    {
        Console.WriteLine("Notification cancelled: #" + id);
    }
}
