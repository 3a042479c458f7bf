// Local notifications: quitting schedules them and keeps their ids, the next start cancels them.
// Addons: AddonsManager reads Resources/Addons/addons when it comes alive.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

public class NotificationsTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "selbevel-test-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    [Fact]
    public void QuitSchedulesAndTheNextStartCancels()
    {
        Session first = new Session();
        first.Start(data);
        string quit = first.Run("quit");
        MatchCollection scheduled = Regex.Matches(quit, @"scheduleNotification #(\d+)");
        Assert.Equal(3, scheduled.Count);

        string start = new Session().Start(data);
        foreach (Match m in scheduled)
            Assert.Contains("cancelNotification #" + m.Groups[1].Value + "\n", start.Replace("\r", ""));
        Assert.Equal(0, PlayerPrefs.GetInt("NumOfAndroidNotifications", -1));
    }

    [Fact]
    public void AddonsLoadFromTheirFile()
    {
        Session session = new Session();
        session.Start(data);
        DataAddon addon = Assert.Single(Singleton<AddonsManager>.Instance.Addons);
        Assert.Equal("addon_0", addon.addonName);
        Assert.Equal(AddonPosition.Head, addon.position);
        Assert.Equal(AddonCategory.Hat, addon.category);
    }
}
