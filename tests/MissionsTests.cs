// Missions and tutorials, through host/'s session as a player would: each kind of mission
// completes from its input and the HUD shows the next, progress comes back in a new run, and a
// tutorial's messages block the world until a tap on the guide moves them on.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class MissionsTests : GameTest
{
    // Starts the game with the save at that world's mission.
    Session Start(int world, int mission) { return Start(("LastWorld", world), ("MissionIndex" + world, mission)); }

    [Fact]
    public void EachKindCompletesFromItsInputAndTheHudShowsTheNext()
    {
        Session s = Start();
        Assert.Contains("label MissionLabelDescriptions: Tap Selbevel on the head", s.Run("show"));

        s.Run("tap Selbevel Doo New 5");
        s.Run("wait 2");
        s.Run("tap HeadFront");
        s.Run("wait 1");
        Assert.Contains("label MissionDescription: Tap Selbevel on the head", s.Run("show"));
        Assert.Contains("label MissionLabelDescriptions: Wait until Selbevel howls", s.Run("show"));

        s.Run("wait 25");
        Assert.Equal(2, Missions.CurrentMissionIndex);
        s.Run("tap Campfire Clearing");   // the first tap leaves the petting mode
        s.Run("wait 2");
        s.Run("tap Campfire Clearing");
        s.Run("wait 4");
        // Its end tutorial: an illustration and two messages, a tap on the guide for each.
        Assert.Contains("label ShaggyMessage: Zoinks! A campfire!", s.Run("show"));
        Assert.NotNull(GameObject.Find("CampfireIllustration(Clone)"));
        Assert.DoesNotContain("SetDestination", s.Run("tap Ground"));
        s.Run("click ShaggyUI");
        Assert.Contains("label ShaggyMessage: Let's find a way to light it.", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("wait 2");
        Assert.True(InputManager.Instance.isEnableTouches);
        Assert.Null(GameObject.Find("CampfireIllustration(Clone)"));
        Assert.Contains("label MissionLabelDescriptions: Find the way to the Wild West", s.Run("show"));

        s.Run("tap Portal To WildWest");
        s.Run("wait 1");
        Assert.Equal(4, Save.GetData<int>("MissionIndex1", 0));
    }

    // Its end tutorial is the unmask, then the journal's prompt (step 7): opening the journal
    // brings step 8, whose end gives the label back, and closing it step 9, the board; the board
    // closing at mission 5 shows the hidden-object game.
    [Fact]
    public void InPositionThenTheUnmaskAndTheJournalTutorials()
    {
        Session s = Start(1, 4);
        Assert.False(GameObject.Find("HOG Launcher").collider.enabled);
        s.Run("tap Hilltop");
        s.Run("wait 25");
        Assert.True(Missions.Missions[4].Completed);
        Assert.Null(GameObject.Find("MissionLabelDescriptions"));
        Assert.Contains("label ShaggyMessage: Like, a ghost!", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        Assert.Contains("can't be clicked", s.Run("click ShaggyUI"));   // the ghost holds the input
        s.Run("drag GhostMask 0 150");
        s.Run("wait 2");
        Assert.False(GameObject.Find("Helmet"));
        Assert.Contains("label ShaggyMessage: It was the old miner all along!", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("wait 3");
        Assert.Contains("label ShaggyMessage: Let's write it down in the journal.", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("click ShaggyUI");
        s.Run("wait 2");
        Assert.Null(GameObject.Find("MaskedGhost(Clone)"));
        Assert.Equal(5, Missions.CurrentMissionIndex);

        s.Run("click Missions");
        s.Run("wait 3");
        Assert.Contains("label ShaggyMessage: The journal keeps every clue you find.", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        Assert.NotNull(GameObject.Find("MissionLabelDescriptions"));
        s.Run("click ButtonClose");
        s.Run("wait 2");
        Assert.DoesNotContain("no active object", s.Run("click BoardCloseBtn"));
        s.Run("wait 2");
        Assert.True(GameObject.Find("HOG Launcher").collider.enabled);
    }

    // A player back at mission 5 gets its start step, the journal's prompt (a first run has shown
    // it, and skips it), so the journal and the board lead into step 10, whose end lets the
    // stroke complete the mission; its end takes the HUD out and back with the next group's first.
    [Fact]
    public void Mission5CompletesAfterARestart()
    {
        Session s = Start(1, 5);
        s.Run("wait 1");
        Assert.Contains("label ShaggyMessage: Let's write it down in the journal.", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        s.Run("click Missions");
        s.Run("wait 3");
        s.Run("click ShaggyUI");
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        s.Run("click ButtonClose");
        s.Run("wait 2");
        s.Run("click BoardCloseBtn");
        s.Run("wait 4");
        Assert.Contains("label ShaggyMessage: Selbevel wants to play!", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        s.Run("tap Selbevel Doo New 5");
        s.Run("wait 2");
        s.Run("stroke Ctrl_Pecho 120 0");
        s.Run("wait 3");
        Assert.Equal(6, Missions.CurrentMissionIndex);
        Assert.Contains("label MissionLabelDescriptions: Light the campfire", s.Run("show"));
    }

    // Mission 7's start: the photo message, then the camera button's indicator, while which the
    // other HUD buttons take no clicks; the photo completes the mission.
    [Fact]
    public void CameraIndicatorBlocksTheOtherButtonsUntilThePhoto()
    {
        Session s = Start(1, 7);
        s.Run("wait 1");
        Assert.Contains("label ShaggyMessage: Say cheese, Selbevel!", s.Run("show"));
        s.Run("click ShaggyUI");
        Assert.Contains("label ShaggyMessage: Tap the camera to take a photo.", s.Run("show"));
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        Assert.True(InputManager.Instance.isEnableTouches);
        Assert.True(GameObject.Find("CameraBtnIndicator").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IndicatorShown"));
        Assert.Contains("can't be clicked", s.Run("click Missions"));

        s.Run("click CameraBtn");
        s.Run("wait 3");
        Assert.Equal(8, Missions.CurrentMissionIndex);
        // The HUD is back as before the indicator, the label naming the next mission.
        string shown = s.Run("show");
        Assert.Contains("label SnackCounter", shown);
        Assert.Contains("label MissionLabelDescriptions: Tap Selbevel's chest three times (0/3)", shown);
        Assert.DoesNotContain("can't be clicked", s.Run("click Missions"));
    }

    // World 2's photo (mission 6) has no delayed "Empty": the mission started as the HUD comes
    // back after the indicator shows in the label.
    [Fact]
    public void World2PhotoShowsTheNextMission()
    {
        Session s = Start(2, 6);
        s.Run("wait 2");
        s.Run("click ShaggyUI");
        s.Run("wait 1");
        s.Run("click ShaggyUI");
        s.Run("wait 3");
        s.Run("click CameraBtn");
        s.Run("wait 3");
        Assert.Equal(7, Missions.CurrentMissionIndex);
        Assert.Contains("label MissionLabelDescriptions: Win the cactus game", s.Run("show"));
    }

    // The counted mission's progress is saved as it grows; its end tutorial is the cinematic.
    [Fact]
    public void CountedProgressSurvivesANewStartAndACinematicEndsItsTutorial()
    {
        Session s = Start(1, 8);
        s.Run("tap Selbevel Doo New 5");
        s.Run("wait 2");
        s.Run("tap Ctrl_Pecho");
        s.Run("wait 2");
        s.Run("tap Ctrl_Pecho");
        Assert.Contains("label MissionLabelDescriptions: Tap Selbevel's chest three times (2/3)", s.Run("show"));
        s.Run("quit");

        s = Start();
        Assert.Equal(2, Missions.CurrentMission.Progress_Counter);
        s.Run("tap Selbevel Doo New 5");
        s.Run("wait 2");
        s.Run("tap Ctrl_Pecho");
        s.Run("wait 1");
        Assert.True(Missions.Missions[8].Completed);
        Assert.Contains("step: CinematicMG", s.Run("show"));
        Assert.False(InputManager.Instance.isEnableTouches);
        Assert.Contains("can't be tapped", s.Run("tap Ground"));   // no camera shows the world
        s.Run("wait 7");
        // The HUD comes back after the group's last mission naming the next group's first.
        string shown = s.Run("show");
        Assert.Contains("step: MovingAround", shown);
        Assert.Contains("label MissionLabelDescriptions: Win the barrels game", shown);
        Assert.True(InputManager.Instance.isEnableTouches);
    }

    // World 2: any walk (the one into the world too) completes its walk mission.
    [Fact]
    public void World2WalkMissionCompletesOnArrival()
    {
        Session s = Start(2, 4);
        s.Run("wait 1");
        Assert.Equal(5, Missions.CurrentMissionIndex);
        Assert.Contains("label ShaggyMessage: Selbevel is tired after the walk.", s.Run("show"));
    }

    // MissionsCreator writes its MissionBehaviour children to Resources/Data, where MissionManager loads them.
    [Fact]
    public void MissionsCreatorWritesAFileMissionManagerLoads()
    {
        Session s = Start();
        string name = "Missions_Test_" + Guid.NewGuid().ToString("N"), cwd = Directory.GetCurrentDirectory();
        MissionsCreator creator = new GameObject("Creator").AddComponent<MissionsCreator>();
        creator.FileName = name;
        MissionBehaviour m = new GameObject("Mission_0").AddComponent<MissionBehaviour>();
        m.transform.parent = creator.transform;
        m.Type = MissionType.TouchEnvironment;
        m.Target_Name = GameObject.Find("Portal To WildWest");
        m.Description = "Touch the portal";
        m.TutorialEventIndex_OnStart = m.TutorialEventIndex_OnEnd = -1;
        try
        {
            Directory.SetCurrentDirectory(Session.RepoRoot());
            creator.CreateMissionsFile();
            Missions.LoadJSONMissions(name);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            File.Delete(Path.Combine(Session.RepoRoot(), "Assets", "Resources", "Data", name + ".json"));
        }
        Mission loaded = Missions.CurrentMission;
        Assert.Equal("Touch the portal", loaded.Description);
        s.Run("tap Portal To WildWest");
        Assert.True(loaded.Completed);
    }
}
