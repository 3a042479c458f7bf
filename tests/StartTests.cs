// The start, through host/'s session as a player would: world 1 comes up in MovingAround, and a
// tap on the ground walks the pet there.
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartReachesWorld1InMovingAround()
    {
        Start();
        string shown = session.Run("show");

        Assert.Equal("Selbevel_Doo_Enviroment_3", Application.loadedLevelName);
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
        Assert.Contains("scene: Selbevel_Doo_Enviroment_3", shown);
        Assert.Contains("step: MovingAround", shown);
    }

    [Fact]
    public void TapOnGroundBringsThePetThere()
    {
        Start();
        // Where the tap on the ground lands: its collider's centre seen from the camera.
        Vector3 screen = Camera.main.WorldToScreenPoint(GameObject.Find("Ground").collider.bounds.center);
        RaycastHit hit;
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(screen), out hit));
        Transform pet = GameObject.FindWithTag("Player").transform;
        Assert.True(Flat(pet.position, hit.point) > 2f);

        string output = session.Run("tap Ground");
        session.Run("wait 4");

        Assert.Contains("SetDestination", output);
        Assert.True(Flat(pet.position, hit.point) < 0.5f, "pet at " + pet.position + ", tapped " + hit.point);
    }
}
