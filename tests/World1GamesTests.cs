// World 1's mini-games played through host/ as a player would: each from its launcher to a win
// (the reward, Continue and the way back), and a gameover with Quit.
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class World1GamesTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "selbevel-test-" + Guid.NewGuid().ToString("N"));
    readonly Session session = new Session();

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    static int Snacks { get { return Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0); } }
    static PetLevelManager.PetGameStep Step { get { return PetLevelManager.Instance.CurrentGameStep; } }

    // Starts world 1 and taps the game's launcher (launchers wait 3 s after the world loads).
    void Launch(string game)
    {
        session.Start(data);
        session.Run("wait 3");
        session.Run("tap " + game + " Launcher");
    }

    // Runs the game in steps of 0.1 s, letting the player act on each, until its popup is up.
    string PlayUntil(string popupLabel, float seconds, Action act)
    {
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            string shown = session.Run("show");
            if (shown.Contains(popupLabel)) return shown;
            act();
            session.Run("wait 0.1");
        }
        return session.Run("show");
    }

    void ContinueBackToWorld(string button)
    {
        session.Run("click " + button);
        session.Run("wait 6");
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
    }

    [Fact]
    public void BarrelsJumpDuckAndTapTntToAWin()
    {
        Launch("Barrels");
        int before = Snacks;
        HashSet<GameObject> seen = new HashSet<GameObject>();
        string shown = PlayUntil("label WinTitle", 40f, () =>
        {
            // Jump at an up arrow, duck at a down one, tap a TNT once it is in sight.
            foreach (string arrow in new[] { "ArrowUp(Clone)", "ArrowDown(Clone)" })
            {
                GameObject a = GameObject.Find(arrow);
                if (a != null && seen.Add(a)) session.Run("drag Selbevel Doo New 5 0 " + (arrow == "ArrowUp(Clone)" ? "200" : "-200"));
            }
            foreach (BarrelBehaviour b in BarrelLauncher.Instance.barrels.ToArray())
                if (b != null && b.myType == BarrelBehaviour.BarrelType.TNT && b.transform.position.x > -20f && seen.Add(b.gameObject))
                    session.Run("tap " + b.name);
        });

        Assert.Contains("label Reward: 10", shown);
        Assert.Equal(before + 10, Snacks);
        ContinueBackToWorld("ContinueBtn");
    }

    [Fact]
    public void LightingFireSparksAndBlowsToAWinThatCompletesTheFireMission()
    {
        // The save is at mission 4, "Light the campfire" (a Game mission of type Fire).
        session.Start(data);
        Singleton<DataManager>.Instance.SetData<int>("MissionIndex1", 4);
        session.Run("quit");
        Launch("LightingFire");
        int before = Snacks, accomplished = 0;
        Singleton<MissionManager>.Instance.OnMissionAccomplished += e => accomplished++;
        string[] swipes = { "ArrowUp", "0 200", "ArrowDown", "0 -200", "ArrowLeft", "-200 0", "ArrowRight", "200 0" };
        string shown = PlayUntil("label WinTitle", 60f, () =>
        {
            // Swipe the way the arrow shows, else tap to spark.
            for (int i = 0; i < swipes.Length; i += 2)
                if (GameObject.Find(swipes[i]) != null)
                {
                    session.Run("drag CampFire " + swipes[i + 1]);
                    return;
                }
            session.Run("tap CampFire");
        });

        // 2 + 4 + 6 snacks for the three blows, then the Easy reward of 10.
        Assert.Contains("label Reward: 10", shown);
        Assert.Equal(before + 22, Snacks);
        Assert.Equal(0, accomplished);
        ContinueBackToWorld("ContinueBtn");
        Assert.Equal(1, accomplished);
    }

    [Fact]
    public void WhackAGhostTapTheGhostsUntilTheTimeIsSurvived()
    {
        Launch("WhackAGhost");
        int before = Snacks;
        string shown = PlayUntil("label WinTitle", 40f, () =>
        {
            foreach (GhostBehaviour ghost in Spawner.Instance.spawnedObjects.ToArray())
                if (ghost != null && ghost.collider.enabled)
                    session.Run("tap " + ghost.name);
        });

        // No difficulty set: world 1 at an early mission plays the Easy round and reward.
        Assert.Contains("label Reward: 10", shown);
        Assert.Equal(before + 10, Snacks);
        ContinueBackToWorld("ContinueBtn");
    }

    [Fact]
    public void FindingSelbevelOpenHideoutsUntilThePetIsFound()
    {
        Launch("FindingSelbevel");
        session.Run("wait 10");
        int before = Snacks;
        string shown = "";
        for (int i = 1; i <= 3 && !shown.Contains("label WinTitle"); i++)
        {
            Assert.Equal(FindingSelbevelController.FindingSelbevelState.findingSelbevel, PetLevelManager.Instance.findingSelbevelGameState.Controller.FindingSelbevelCurrentState);
            session.Run("tap Hideout" + i);
            session.Run("wait 7");
            shown = session.Run("show");
        }

        Assert.Contains("label WinTitle", shown);
        Assert.Equal(before, Snacks);
        Assert.True(SelbevelCollidersReference.Instance.gameObject.activeSelf == false);
        session.Run("click ContinueBtn");
        session.Run("wait 8");
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
        Assert.True(SelbevelCollidersReference.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void BarrelsHitThePetGameOverThenQuitReturnsToTheWorld()
    {
        Launch("Barrels");
        int before = Snacks;
        string shown = PlayUntil("label GameOverTitle", 30f, () => { });

        Assert.DoesNotContain("label WinTitle", shown);
        Assert.Equal(BarrelsController.BarrelsState.gameover, PetLevelManager.Instance.barrelsGameState.Controller.BarrelsCurrentState);
        ContinueBackToWorld("QuitBtn");
        Assert.Equal(before, Snacks);
    }
}
