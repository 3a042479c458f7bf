// The save: what is set through DataManager is written by DataStore and comes back in a new run.
using System.IO;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ValuesSetComeBackInANewRun()
    {
        Start();
        // A fresh save is seeded from Resources/Data/InternalData.
        Assert.Equal(0, Save.GetData<int>("NumSnacks", -1));
        Save.SetData<int>("NumSnacks", 7);
        Save.SetData<bool>("MuteMusic", true);
        session.Run("quit");

        Start();

        Assert.Equal(7, Save.GetData<int>("NumSnacks", 0));
        Assert.True(Save.GetData<bool>("MuteMusic", false));
        Assert.True(File.Exists(DataStore<object>.GetPath("InternalData")));
    }
}
