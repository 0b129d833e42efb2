// Stand-in for the local-notification plug-in (LocalNotification). Written from the game's calls:
// nothing is scheduled with the system; each notification is recorded in Pending and printed.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    /// <summary>The notifications scheduled since the last CancelAllNotifications, in order.</summary>
    public static readonly List<(int id, TimeSpan delay, string title, string message)> Pending =
        new List<(int id, TimeSpan delay, string title, string message)>();

    /// <summary>A notification with an id already pending replaces it.</summary>
    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        Pending.RemoveAll(n => n.id == id);
        Pending.Add((id, delay, title, message));
        Console.WriteLine("[Notification] " + id + " in " + (long)delay.TotalSeconds + "s: " + title + " - " + message);
    }

    public static void CancelAllNotifications()
    {
        Console.WriteLine("[Notification] cancel all (" + Pending.Count + " pending)");
        Pending.Clear();
    }
}
