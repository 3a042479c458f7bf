// The world's scenery parts, through host/'s session as a player would: the mine wagon's TNT
// shaking the camera and startling the vulture, the Tonic costume's Hyde face, the petting
// animations reaching the analytics, and the camera coming up to the head as it is tapped.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldPartsTests : GameTest
{
    [Fact]
    public void PettingAnimationsAreLoggedToAnalytics()
    {
        Start();
        session.Run("tap Selbevel Doo New 5");
        session.Run("wait 2");
        string stroked = session.Run("stroke Ctrl_Pecho 120 0") + session.Run("wait 2.5");
        Assert.Contains("[Flurry] logEvent Animation {name=Caricia pecho}", stroked);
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
