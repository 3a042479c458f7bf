// The start, through host/'s session as a player would: world 1 comes up in MovingAround, a tap
// on the ground walks the pet there, and entering world 2 is remembered for the next start.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "selbevel-test-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    [Fact]
    public void StartReachesWorld1InMovingAround()
    {
        Session session = new Session();
        session.Start(data);
        string shown = session.Run("show");

        Assert.Equal("Selbevel_Doo_Enviroment_3", Application.loadedLevelName);
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, PetLevelManager.Instance.CurrentGameStep);
        Assert.Contains("scene: Selbevel_Doo_Enviroment_3", shown);
        Assert.Contains("step: MovingAround", shown);
    }

    [Fact]
    public void TapOnGroundBringsThePetThere()
    {
        Session session = new Session();
        session.Start(data);
        // Where the tap on the ground lands: its collider's centre seen from the camera.
        Vector3 screen = Camera.main.WorldToScreenPoint(GameObject.Find("Ground").collider.bounds.center);
        RaycastHit hit;
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(screen), out hit));
        Transform pet = GameObject.FindWithTag("Player").transform;
        Assert.True(Flat(pet.position - hit.point) > 2f);

        string output = session.Run("tap Ground");
        session.Run("wait 4");

        Assert.Contains("SetDestination", output);
        Assert.True(Flat(pet.position - hit.point) < 0.5f, "pet at " + pet.position + ", tapped " + hit.point);
    }

    [Fact]
    public void StartAfterWorld2WasEnteredLoadsWorld2()
    {
        Session first = new Session();
        first.Start(data);
        first.Run("tap Portal To WildWest");
        first.Run("wait 1");
        Assert.Equal("Selbevel_Doo_WildWest", Application.loadedLevelName);
        first.Run("quit");

        Session second = new Session();
        second.Start(data);

        Assert.Equal("Selbevel_Doo_WildWest", Application.loadedLevelName);
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, PetLevelManager.Instance.CurrentGameStep);
    }

    static float Flat(Vector3 v) { return new Vector2(v.x, v.z).magnitude; }
}
