// The costume dress-up, through host/'s session as a player would: a card is
// bought with snacks, its gesture drawn puts the costume on, the back arrow and a tap outside
// leave; a card dearer than the snacks held is refused.
using System.IO;
using Xunit;

public class CostumeTests : GameTest
{
    // Starts (from the save given) and opens the costumes.
    void Costumes(params (string key, int value)[] saved)
    {
        Launch("Costume", saved);
        session.Run("wait 5");
    }

    [Fact]
    public void BoughtCardsGestureDressesThePetAndTapOutsideLeaves()
    {
        Costumes();
        // The first costume's snacks are topped up to its price, 10.
        session.Run("click Gypsy_1");
        Assert.Equal(0, Save.GetData<int>("NumSnacks", -1));
        Assert.True(Save.GetData<bool>("CostumeGypsy_1", false));

        string drawn = session.Run("draw Gesture_Gypsy") + session.Run("wait 5");
        Assert.Contains("LOAD COSTUME Gypsy", drawn);
        Assert.Equal(CostumeController.CostumeState.playAnim, PetLevelManager.Instance.costumeState.Controller.CostumeCurrentState);
        // The costume's camera takes a photo, and the next one too.
        session.Run("click CostumeCameraBtn");
        session.Run("wait 1");
        session.Run("click CostumeCameraBtn");
        session.Run("wait 1");
        Assert.True(File.Exists(Path.Combine(data, "Selbevel-Doo", "ScreenShot1.png")));

        string back = session.Run("click BackBtn") + session.Run("wait 4");
        Assert.Contains("UNLOAD COSTUME Gypsy(Clone)", back);
        session.Run("tap Costume Launcher");
        session.Run("wait 4");
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
    }

    [Fact]
    public void CardDearerThanTheSnacksIsRefused()
    {
        Costumes(("MissionIndex1", 2));
        bool refused = false;
        EventManager.OnSelbevelRefuses += () => refused = true;
        session.Run("click Cannon_1");

        Assert.True(refused);
        Assert.False(Save.GetData<bool>("CostumeCannon_1", false));
        Assert.Equal(0, Save.GetData<int>("NumSnacks", -1));
    }
}
