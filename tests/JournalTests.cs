// The journal, the board and the reward chest, through host/ as a player would: the journal's
// pages unlocked by mission, a page flip and the costume cards; the Map's treasure bringing the
// chest the pet walks to and opens.
using UnityEngine;
using Xunit;

public class JournalTests : GameTest
{
    [Fact]
    public void JournalShowsUnlockedPagesFlipsAndShowsCostumes()
    {
        Start();
        Save.SetData<int>("MissionIndex1", 3);
        session.Run("click Missions");
        session.Run("wait 2");
        string last = session.Run("show");
        session.Run("click LeftPage");
        session.Run("wait 2");
        string first = session.Run("show");
        session.Run("click ButtonCostume");
        session.Run("wait 2");
        string costumes = session.Run("show");

        // Missions 1 to 3 done: clues 1 to 3 are open, and it opens on the last spread.
        Assert.Contains("label Titulo: Third clue", last);
        Assert.DoesNotContain("Fourth clue", last);
        Assert.Contains("label Titulo: Home", first);
        Assert.DoesNotContain("Third clue", first);
        // Cannon is unlocked at mission 2, Sheriff belongs to world 2.
        Assert.Contains("label Name: Cannon", costumes);
        Assert.DoesNotContain("Sheriff", costumes);
    }

    [Fact]
    public void MapTreasureBringsTheChestThePetOpens()
    {
        Start();
        bool boardOut = false, priceOut = false, opened = false;
        EventManager.OnBoardOut += () => boardOut = true;
        EventManager.OnPriceOut += () => priceOut = true;
        EventManager.OnOpenChest += () => opened = true;
        session.Run("click Missions");
        session.Run("wait 2");
        session.Run("click ButtonMap");
        session.Run("wait 1");
        string output = session.Run("click Tile3");

        Assert.True(boardOut);
        Assert.Contains("Lanzando cofre", output);
        Assert.NotNull(GameObject.Find("Reward Chest(Clone)"));
        session.Run("wait 8");
        Assert.True(priceOut);
        Assert.True(opened);
        Assert.Null(GameObject.Find("Reward Chest(Clone)"));
        Assert.Null(GameObject.Find("Board1(Clone)"));
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
        Assert.Null(GameObject.Find("JournalUI(Clone)"));       // only the board's close button gives it back
    }
}
