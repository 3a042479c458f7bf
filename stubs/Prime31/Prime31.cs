// Stand-in for the Prime31 plugins (FlurryAnalytics, EtceteraAndroid): the services can't be reached, so each call is printed to standard output. Not Prime31's code.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAnalytics
{
    public static void startSession(string apiKey) { Console.WriteLine("[Flurry] startSession " + apiKey); }
    public static void logEvent(string eventName, bool isTimed) { Console.WriteLine("[Flurry] logEvent " + eventName + (isTimed ? " (timed)" : "")); }
    public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        string p = parameters == null ? "" : string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value));
        Console.WriteLine("[Flurry] logEvent " + eventName + " {" + p + "}" + (isTimed ? " (timed)" : ""));
    }
}

public static class EtceteraAndroid
{
    static int lastNotificationId;

    public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
    {
        Console.WriteLine("[Etcetera] showCustomWebView " + url);
    }

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        // Ids only count up from 1 in each run, and nothing is really scheduled, so
        // cancelNotification has nothing to cancel.
        int id = ++lastNotificationId;
        Console.WriteLine("[Etcetera] scheduleNotification #" + id + " in " + secondsFromNow + " s: " + title);
        return id;
    }

    public static void cancelNotification(int notificationId) { Console.WriteLine("[Etcetera] cancelNotification #" + notificationId); }
}
