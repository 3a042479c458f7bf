// World 2's mini-games played through host/ as a player would: each from its launcher to a win
// (the reward, Continue and the way back), and a gameover with Replay and the back button.
using System.Linq;
using UnityEngine;
using Xunit;

public class World2GamesTests : GameTest
{
    // Starts in world 2 at its mission 3 ("Win the shooting gallery") and taps the game's launcher.
    void Launch(string game)
    {
        session.Start(data);
        Save.SetData<int>("LastWorld", 2);
        Save.SetData<int>("MissionIndex2", 3);
        base.Launch(game);
    }

    // The win popup shows the Easy reward, which was added to the snacks; Continue goes back.
    void WinAndContinue(string shown, int snacksBefore)
    {
        Assert.Contains("label Reward: 50", shown);
        Assert.True(Snacks >= snacksBefore + 50, "snacks " + snacksBefore + " -> " + Snacks);
        BackToWorld("ContinueBtn");
    }

    void TapAnEnemy()
    {
        if (UnityEngine.Object.FindObjectsOfType<ShootingTargetBehaviour>().Any(t => t.side == ShootingTargetBehaviour.Side.Enemy))
            session.Run("tap EnemyTarget(Clone)");
    }

    [Fact]
    public void ShootingTapEnemiesUntilTheTimeEndsWinsAndCompletesTheMission()
    {
        Launch("Shooting");
        int before = Snacks;
        string shown = PlayUntil("label WinTitle", 40f, TapAnEnemy);
        Assert.Equal(3, PetLevelManager.Instance.shootingState.Controller.LifeCounter);
        WinAndContinue(shown, before);
        Assert.True(Missions.CurrentMissionIndex > 3);
    }

    [Fact]
    public void CactusTapThePetsCactusAfterEachShuffleWins()
    {
        Launch("Cactus");
        int before = Snacks;
        CactusController cactus = PetLevelManager.Instance.cactusState.Controller;
        string shown = PlayUntil("label WinTitle", 60f, () =>
        {
            if (cactus.CactusMiniGameCurrentState == CactusController.CactusMiniGameState.Wait)
                session.Run("tap " + cactus.Navigation.cactuses.First(c => c.IsThis).name);
        });
        Assert.Equal(3, cactus.StepCounter);
        WinAndContinue(shown, before);
    }

    // Each hole plugged through its button gives a snack.
    [Fact]
    public void PumpWaterPumpAndPlugTheHolesUntilTheTankIsFull()
    {
        Launch("Pump");
        int before = Snacks, plugged = 0;
        string shown = PlayUntil("label WinTitle", 60f, () =>
        {
            foreach (StopperBehaviour stopper in PumpBehaviour.Instance.stoppers)
                if (stopper.State == StopperBehaviour.StopperState.Off)
                {
                    plugged++;
                    session.Run("click " + stopper.mySpriteUI.name);
                }
            session.Run("drag PumpHandle 0 -20");
        });
        Assert.True(plugged > 0);
        WinAndContinue(shown, before + plugged);
    }

    // Winning the shooting gallery at mission 69 moves to 70, the pump's Normal tier: its tank
    // starts a third full of Normal's 1500, not of the Easy tier held since the world loaded.
    [Fact]
    public void PumpWaterStartsFromTheTierOfTheMissionAtLaunch()
    {
        base.Launch("Shooting", ("LastWorld", 2), ("MissionIndex2", 69));
        PlayUntil("label WinTitle", 90f, TapAnEnemy);
        BackToWorld("ContinueBtn");
        Assert.Equal(70, Missions.CurrentMissionIndex);
        session.Run("tap Pump Launcher");
        for (float t = 0f; t < 10f && Step != PetLevelManager.PetGameStep.PumpWaterMG; t += 0.1f) session.Run("wait 0.1");
        Assert.Equal(MiniGamesDifficulty.Normal, PumpBehaviour.Instance.currentDiff);
        Assert.Equal(500f, PumpBehaviour.Instance.WaterContained);
    }

    // The pet sits, picks a shoe, and throws it where the slingshot is pulled: 30 px rings the
    // near stick, 40 px the far one.
    [Fact]
    public void HorseshoeRingingBothSticksWins()
    {
        Launch("Horseshoe");
        int before = Snacks;
        PlayUntil("label HorseshoeCounter", 15f, () => { });
        session.Run("wait 1.5");
        session.Run("drag SlingshotBtn -37.5 -37.5");
        session.Run("wait 2");
        session.Run("drag SlingshotBtn -50 -50");
        string shown = PlayUntil("label WinTitle", 5f, () => { });
        Assert.Equal(13, PetLevelManager.Instance.horseshoeState.Controller.HorseshoesRemainingCounter);
        // Each ringed shoe is taken away after its spin.
        Assert.DoesNotContain(Object.FindObjectsOfType<HorseshoeBehaviour>(), h => h.CurrentState == HorseshoeBehaviour.HorseshoeState.Spinning);
        WinAndContinue(shown, before);
    }

    // A pull before the pet holds a shoe throws nothing; the next pulls play on: a shoe lands and counts.
    [Fact]
    public void HorseshoeAnEarlyPullThenAShoeLandsAndCounts()
    {
        Launch("Horseshoe");
        HorseshoeController horseshoe = PetLevelManager.Instance.horseshoeState.Controller;
        for (float t = 0f; t < 15f && horseshoe.HorseshoeCurrentState != HorseshoeController.HorseshoeState.throwing; t += 0.1f) session.Run("wait 0.1");
        Assert.DoesNotContain("Create Horseshoe", session.Run("drag SlingshotBtn -37.5 -37.5"));
        PlayUntil("label HorseshoeCounter: 14", 10f, () => { session.Run("wait 1"); session.Run("drag SlingshotBtn -20 -20"); });
        Assert.Equal(14, horseshoe.HorseshoesRemainingCounter);
    }

    // Every shoe falls short: when the last one lands the shoes are wasted and the game is over.
    [Fact]
    public void HorseshoeOutOfShoesIsGameover()
    {
        Launch("Horseshoe");
        PlayUntil("label HorseshoeCounter", 15f, () => { });
        string shown = PlayUntil("label GameOverTitle", 60f, () => { session.Run("wait 2.4"); session.Run("drag SlingshotBtn -20 -20"); });
        Assert.Contains("label GameOverTitle", shown);
        Assert.Equal(0, PetLevelManager.Instance.horseshoeState.Controller.HorseshoesRemainingCounter);
    }

    [Fact]
    public void ShootingLettingEnemiesGoEndsInGameoverThenReplayAndBack()
    {
        Launch("Shooting");
        string shown = PlayUntil("label GameOverTitle", 40f, () => { });
        Assert.Contains("label GameOverTitle", shown);
        Assert.Equal(0, PetLevelManager.Instance.shootingState.Controller.LifeCounter);
        session.Run("click ReplayBtn");
        session.Run("wait 8");
        Assert.Equal(PetLevelManager.PetGameStep.ShootingMG, Step);
        Assert.Equal(3, PetLevelManager.Instance.shootingState.Controller.LifeCounter);
        BackToWorld("BackBtn");
    }

    // A round left by BackBtn lets go of the targets' events: in the next round an enemy let go costs one life.
    [Fact]
    public void ShootingAfterARoundLeftByBackBtnAMissedEnemyCostsOneLife()
    {
        Launch("Shooting");
        session.Run("wait 10");
        Assert.Equal(ShootingMiniGameController.ShootingMiniGameState.shooting, PetLevelManager.Instance.shootingState.Controller.ShootingMiniGameCurrentState);
        BackToWorld("BackBtn");
        session.Run("tap Shooting Launcher");
        session.Run("wait 10");
        ShootingMiniGameController shooting = PetLevelManager.Instance.shootingState.Controller;
        for (float t = 0f; t < 20f && shooting.LifeCounter == 3; t += 0.1f) session.Run("wait 0.1");
        Assert.Equal(2, shooting.LifeCounter);
    }
}
