// The save: what is set through DataManager is written by DataStore and comes back in a new run.
using System;
using System.IO;
using Host;
using Xunit;

public class SaveTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "selbevel-test-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    [Fact]
    public void ValuesSetComeBackInANewRun()
    {
        Session first = new Session();
        first.Start(data);
        // A fresh save is seeded from Resources/Data/InternalData.
        Assert.Equal(0, Singleton<DataManager>.Instance.GetData<int>("NumSnacks", -1));
        Singleton<DataManager>.Instance.SetData<int>("NumSnacks", 7);
        Singleton<DataManager>.Instance.SetData<bool>("MuteMusic", true);
        first.Run("quit");

        Session second = new Session();
        second.Start(data);

        Assert.Equal(7, Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0));
        Assert.True(Singleton<DataManager>.Instance.GetData<bool>("MuteMusic", false));
        Assert.True(File.Exists(DataStore<object>.GetPath("InternalData")));
    }
}
