// The hidden-object game, as a player plays it: from world 1's HOG launcher into the first map,
// every listed object found, and back to the world.
using System;
using UnityEngine;
using Xunit;

public class HogTests : GameTest
{
    static string FirstListed() { return HOGControllerUI.Instance.listSlots[0].text; }

    // From world 1's HOG launcher (shown once mission 5 is behind) into the first map.
    void FirstMap()
    {
        Start(("MissionIndex1", 6));
        session.Run("tap HOG Launcher");
        session.Run("wait 2");
        session.Run("click HOG1Btn");
        session.Run("wait 1");
    }

    [Fact]
    public void FindEveryObjectAndReturnToTheWorld()
    {
        FirstMap();
        Assert.Equal("Selbevel_Doo_HiddenObjectGame_1", Application.loadedLevelName);

        // The clue button opens the journal here too; closing it gives the level back.
        session.Run("click ClueBtn");
        session.Run("wait 2");
        Assert.True(HOGControllerUI.Instance.journalUI.activeInHierarchy);
        session.Run("click ButtonClose");
        session.Run("wait 1");
        Assert.True(HOGControllerUI.Instance.journalUI == null);

        // Easy: five objects, the first three listed; each one found leaves the list.
        int found = 0;
        for (string name = FirstListed(); name != ""; name = FirstListed())
        {
            // Its sparks fly to the list's first slot, on screen.
            string tapped = session.Run("tap " + name);
            string[] xyz = tapped.Substring(tapped.IndexOf("Target: (") + 9).Split(')')[0].Split(", ");
            Vector3 slot = Camera.main.WorldToViewportPoint(new Vector3(float.Parse(xyz[0]), float.Parse(xyz[1]), float.Parse(xyz[2])));
            Assert.InRange(slot.x, 0f, 1f);
            Assert.InRange(slot.y, 0f, 1f);
            Assert.DoesNotContain(name, Array.ConvertAll(HOGControllerUI.Instance.listSlots, l => l.text));
            found++;
        }
        Assert.Equal(5, found);

        session.Run("wait 10");
        Assert.Equal("Selbevel_Doo_Enviroment_3", Application.loadedLevelName);
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
    }

    // Only listed objects can be found: three taps on a placed but unlisted one are misses, and
    // the penalization that follows ignores taps on listed ones until it ends.
    [Fact]
    public void MissesPenalizeUntilThePenalizationEnds()
    {
        FirstMap();
        string[] listed = Array.ConvertAll(HOGControllerUI.Instance.listSlots, l => l.text);
        HOGObject unlisted = Array.Find(UnityEngine.Object.FindObjectsOfType<HOGObject>(), o => Array.IndexOf(listed, o.name) < 0);

        for (int i = 0; i < 3; i++) session.Run("tap " + unlisted.name);
        Assert.True(HOGControllerUI.Instance.penalizationUI.activeSelf);
        session.Run("tap " + listed[0]);
        Assert.Equal(listed[0], FirstListed());

        session.Run("wait 5");
        Assert.False(HOGControllerUI.Instance.penalizationUI.activeSelf);
        session.Run("tap " + listed[0]);
        Assert.Equal(listed[1], FirstListed());
    }

    // From mission 60 on, world 1's menu offers the second map too.
    [Fact]
    public void SecondMapFromMission60()
    {
        Start(("MissionIndex1", 60));
        session.Run("wait 1");
        session.Run("click ShaggyUI");   // mission 60's start message
        session.Run("wait 1");
        session.Run("tap HOG Launcher");
        session.Run("wait 2");
        Assert.Contains("label HOG2BtnLabel", session.Run("show"));
        session.Run("click HOG2Btn");
        session.Run("wait 1");

        Assert.Equal("Selbevel_Doo_HiddenObjectGame_2", Application.loadedLevelName);
    }
}
