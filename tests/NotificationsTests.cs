// Local notifications: quitting schedules them and keeps their ids, the next start cancels them;
// leaving the game for a while (pause) schedules them too, and coming back cancels them.
// Addons: AddonsManager reads Resources/Addons/addons when it comes alive.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class NotificationsTests : GameTest
{
    [Fact]
    public void QuitSchedulesAndTheNextStartCancels()
    {
        string quit = Start().Run("quit");
        MatchCollection scheduled = Regex.Matches(quit, @"scheduleNotification #(\d+)");
        Assert.Equal(3, scheduled.Count);

        string start = session.Start(data);
        foreach (Match m in scheduled)
            Assert.Contains("cancelNotification #" + m.Groups[1].Value + "\n", start.Replace("\r", ""));
        Assert.Equal(0, PlayerPrefs.GetInt("NumOfAndroidNotifications", -1));
    }

    [Fact]
    public void PauseSchedulesAndLogsAndResumeCancels()
    {
        string paused = Start().Run("pause");
        Assert.Contains("[Flurry] logEvent ApplicationPause", paused);
        MatchCollection scheduled = Regex.Matches(paused, @"scheduleNotification #(\d+)");
        Assert.Equal(3, scheduled.Count);

        string resumed = session.Run("resume").Replace("\r", "");
        foreach (Match m in scheduled)
            Assert.Contains("cancelNotification #" + m.Groups[1].Value + "\n", resumed);
    }

    [Fact]
    public void AddonsLoadFromTheirFile()
    {
        Start();
        DataAddon addon = Assert.Single(GameObject.Find("AddonsManager").GetComponent<AddonsManager>().Addons);
        Assert.Equal("addon_0", addon.addonName);
        Assert.Equal(AddonPosition.Head, addon.position);
        Assert.Equal(AddonCategory.Hat, addon.category);
    }
}
