// The world's scenery parts, through host/'s session as a player would: the mine wagon's TNT
// shaking the camera and startling the vulture, the Tonic costume's Hyde face, the petting
// animations reaching the analytics, the idle ones raising no error in pet mode, and the camera
// coming up to the head as it is tapped.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldPartsTests : GameTest
{
    [Fact]
    public void WagonsTntShakesTheCameraAndStartlesTheVulture()
    {
        Start(("LastWorld", 2));
        List<string> vulture = new List<string>();
        EventManager.OnAnimationStarted += a => { if (a.sender.name == "Vulture") vulture.Add(a.animationName); };
        session.Run("tap Mine Wagon");
        session.Run("wait 2.5");                     // the pet walks up and takes the TNT
        Vector3 spot = GameObject.Find("WagonCameraTransform").transform.position;
        Assert.True((Camera.main.transform.position - spot).magnitude < 0.01f);
        float shake = 0f;
        for (int frame = 0; frame < 100 && vulture.Count == 0; frame++)
        {
            session.Run("wait 0.02");
            shake = Mathf.Max(shake, (Camera.main.transform.position - spot).magnitude);
        }
        Assert.Equal(new[] { "Vulture Tap" }, vulture);
        session.Run("wait 0.1");
        shake = Mathf.Max(shake, (Camera.main.transform.position - spot).magnitude);
        Assert.True(shake > 0.01f);
    }

    [Fact]
    public void TonicCostumeSoundsAndTurnsItsFaceToHyde()
    {
        Launch("Costume", ("MissionIndex1", 4), ("NumSnacks", 25));
        session.Run("wait 5");
        session.Run("click Tonic_1");
        Assert.Equal(0, Snacks);
        session.Run("draw Gesture_Tonic");
        GameObject tonic = null;
        for (float t = 0f; t < 6f && tonic == null; t += 0.1f)
        {
            session.Run("wait 0.1");
            tonic = GameObject.Find("Tonic(Clone)");
        }
        Assert.False(tonic.GetComponent<AudioSource>().isPlaying);
        session.Run("wait 0.6");
        Assert.True(tonic.GetComponent<AudioSource>().isPlaying);
        Renderer face = tonic.transform.Find("Face").GetComponent<Renderer>();
        session.Run("wait 3.8");                     // Hyde, then two seconds of blending
        Assert.Equal(1f, face.material.GetFloat("_Blend"));
        Assert.NotNull(GameObject.Find("Tonic(Clone)"));
    }

    [Fact]
    public void PettingAnimationsAreLoggedToAnalytics()
    {
        Start();
        session.Run("tap Selbevel Doo New 5");
        session.Run("wait 2");
        string stroked = session.Run("stroke Ctrl_Pecho 120 0") + session.Run("wait 2.5");
        Assert.Contains("[Flurry] logEvent Animation {name=Caricia pecho}", stroked);
    }

    // Left in pet mode, the pet's own howl and stretch play too, found in its animation table.
    [Fact]
    public void IdleAnimationsInPetModeRaiseNoError()
    {
        Start();
        session.Run("tap Selbevel Doo New 5");
        string idle = session.Run("wait 40");
        Assert.Equal(MovingAroundController.MovingAroundState.touching, PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState);
        Assert.DoesNotContain("Exception", idle);
    }

    [Fact]
    public void TappingTheFaceBringsTheCameraUpToTheHeadAndBack()
    {
        Start();
        session.Run("tap Selbevel Doo New 5");
        session.Run("wait 2");
        Vector3 head = SelbevelCollidersReference.Instance.center.position + new Vector3(0f, 0.6f, -2.2f);
        Vector3 from = Camera.main.transform.position;
        session.Run("tap HeadFront");
        session.Run("wait 0.4");
        Assert.True((Camera.main.transform.position - head).magnitude < 0.1f);
        session.Run("wait 0.6");
        Assert.True((Camera.main.transform.position - from).magnitude < 0.1f);
    }
}
