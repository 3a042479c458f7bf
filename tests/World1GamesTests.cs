// World 1's mini-games played through host/ as a player would: each from its launcher to a win
// (the reward, Continue and the way back), and a gameover with Quit.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class World1GamesTests : GameTest
{
    // The win popup shows the Easy reward of 10, which was added to the snacks; Continue goes back.
    void WinAndContinue(string shown, int snacksBefore)
    {
        Assert.Contains("label Reward: 10", shown);
        Assert.Equal(snacksBefore + 10, Snacks);
        BackToWorld("ContinueBtn");
    }

    [Fact]
    public void BarrelsJumpDuckAndTapTntToAWin()
    {
        Launch("Barrels");
        int before = Snacks;
        HashSet<GameObject> seen = new HashSet<GameObject>();
        string shown = PlayUntil("label WinTitle", 40f, () =>
        {
            // Jump a low barrel and duck a high one as it reaches the middle (where its arrow shows,
            // unless the round is ending), tap a TNT once it is in sight.
            foreach (BarrelBehaviour b in BarrelLauncher.Instance.barrels.ToArray())
                if (b != null && b.transform.position.x > (b.myType == BarrelBehaviour.BarrelType.TNT ? -20f : -19f) && seen.Add(b.gameObject))
                    session.Run(b.myType == BarrelBehaviour.BarrelType.TNT ? "tap " + b.name : "drag Selbevel Doo New 5 0 " + (b.myType == BarrelBehaviour.BarrelType.High ? "-200" : "200"));
        });

        WinAndContinue(shown, before);
    }

    [Fact]
    public void LightingFireSparksAndBlowsToAWinThatCompletesTheFireMission()
    {
        // The save is at mission 6, "Light the campfire" (a Game mission of type Fire).
        Launch("LightingFire", ("MissionIndex1", 6));
        int before = Snacks, accomplished = 0;
        Missions.OnMissionAccomplished += e => accomplished++;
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
        BackToWorld("ContinueBtn");
        Assert.Equal(1, accomplished);
    }

    // No difficulty set: at mission 39 (a Ghosts Game mission, 30 to 50) world 1 plays the
    // Normal round and pays its reward of 30; Continue completes the mission.
    [Fact]
    public void WhackAGhostTapTheGhostsUntilTheTimeIsSurvived()
    {
        Launch("WhackAGhost", ("MissionIndex1", 39));
        int before = Snacks;
        string shown = PlayUntil("label WinTitle", 60f, () =>
        {
            foreach (GhostBehaviour ghost in Spawner.Instance.spawnedObjects.ToArray())
                if (ghost != null && ghost.collider.enabled)
                    session.Run("tap " + ghost.name);
        });

        Assert.Contains("label Reward: 30", shown);
        Assert.Equal(before + 30, Snacks);
        BackToWorld("ContinueBtn");
        Assert.Equal(40, Missions.CurrentMissionIndex);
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

    // From mission 65 (Normal) two finder ghosts open hideouts too: one opening the pet's first
    // ends the round.
    [Fact]
    public void FindingSelbevelAtNormalAGhostFindsThePetFirst()
    {
        Launch("FindingSelbevel", ("MissionIndex1", 65));
        string shown = PlayUntil("label GameOverTitle", 60f, () => { });

        Assert.Contains("label GameOverTitle", shown);
        Assert.Equal(FindingSelbevelController.FindingSelbevelState.gameover, PetLevelManager.Instance.findingSelbevelGameState.Controller.FindingSelbevelCurrentState);
    }

    // A ghost flying to the pet's hideout leaves the player the light until it is the zoom's 3 s
    // away. At Hard (from mission 81) the three ghosts pick the three hideouts at once, from afar.
    [Fact]
    public void FindingSelbevelThePetCanBeFoundWhileAGhostFliesToHim()
    {
        Launch("FindingSelbevel", ("MissionIndex1", 81));
        HideoutManager pet = null;
        for (float t = 0f; t < 30f && (pet == null || !pet.IsLocked); t += 0.1f)
        {
            session.Run("wait 0.1");
            pet = System.Array.Find(Object.FindObjectsOfType<HideoutManager>(), h => h.IsHere);
        }
        Assert.True(pet.IsLocked);
        session.Run("wait 1");
        session.Run("tap " + pet.name);
        session.Run("wait 7");
        Assert.Contains("label WinTitle", session.Run("show"));
    }

    [Fact]
    public void BarrelsHitThePetGameOverThenQuitReturnsToTheWorld()
    {
        Launch("Barrels");
        int before = Snacks;
        string shown = PlayUntil("label GameOverTitle", 30f, () => { });

        Assert.DoesNotContain("label WinTitle", shown);
        Assert.Equal(BarrelsController.BarrelsState.gameover, PetLevelManager.Instance.barrelsGameState.Controller.BarrelsCurrentState);
        BackToWorld("QuitBtn");
        Assert.Equal(before, Snacks);
        // From where the game leaves the camera nothing stands before its launcher.
        session.Run("tap Barrels Launcher");
        Assert.Equal(PetLevelManager.PetGameStep.MovingToMG, Step);
    }
}
