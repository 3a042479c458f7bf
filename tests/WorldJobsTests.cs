// The world jobs, played through host/'s session: petting, a prop, into a mini-game and back,
// snacks, digging, ambient play and world travel.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test begins with Start, sometimes given key-value pairs such as ("NumSnacks", 2) or
/// ("MissionIndex1", 18). It then drives the game with session.Run command strings (tap, stroke,
/// drag, click, wait, show, quit) and asserts on scene objects, manager states and counts from
/// EventManager handlers it subscribed to after Start.
/// </summary>
public class WorldJobsTests : GameTest
{
    /// <summary>
    /// Returns the name of the first clip in layer 0's current clip states on the Player-tagged
    /// object's Animator. If no clip is playing, indexing [0] on an empty array throws, so the test
    /// fails there.
    /// </summary>
    static string PetState() { return GameObject.FindWithTag("Player").GetComponent<Animator>().GetCurrentAnimationClipState(0)[0].clip.name; }

    [Fact]
    public void PettingPlaysTheAnimationsMappedToTheBodyZones()
    {
        Start();
        List<string> played = new List<string>();
        // Each touch animation is recorded as "inputType animationName". The first tap on the pet
        // at the next line appears here as "tap Saludo".
        EventManager.OnTouchSelbevelAnimation += a => played.Add(a.inputType + " " + a.animationName);
        MovingAroundController pet = PetLevelManager.Instance.movingAroundState.Controller;

        session.Run("tap Selbevel Doo New 5");
        session.Run("wait 2");
        // The tap on the pet plus two seconds of waiting must switch the roaming controller into
        // touching, which the head, chest and drag inputs below need.
        Assert.Equal(MovingAroundController.MovingAroundState.touching, pet.MovingAroundCurrentState);
        session.Run("tap HeadFront");
        Assert.Equal("Toque cabeza", PetState());
        Assert.Equal(1, MissionManager.Instance.CurrentMissionIndex);   // "Tap Selbevel on the head"
        session.Run("wait 2");
        session.Run("stroke Ctrl_Pecho 120 0");   // told 2 s later
        session.Run("wait 2");
        // A leftward drag of 200 on the head is expected to arrive as swipeLeft and to play the
        // left turn.
        session.Run("drag HeadFront -200 0");
        Assert.Equal("Giro izquierda", PetState());
        session.Run("tap PantherLFoot");          // nothing is mapped to the feet
        session.Run("wait 2");
        // Distinct keeps the first occurrence of each entry in order, so repeats are ignored but
        // the sequence must match exactly. It has no feet entry, which shows the PantherLFoot tap
        // produced no event.
        Assert.Equal(new[] { "tap Saludo", "tap Toque cabeza", "drag Caricia pecho", "swipeLeft Giro izquierda" }, played.Distinct());

        session.Run("tap FrontQuad");             // leaves touch mode
        session.Run("wait 3");
        // Three seconds after the tap on FrontQuad, the controller must be back in moving.
        Assert.Equal(MovingAroundController.MovingAroundState.moving, pet.MovingAroundCurrentState);
    }

    [Fact]
    public void TappingAPropPlaysItAndReturnsToRoaming()
    {
        Start();
        List<PetLevelManager.PetGameStep> steps = new List<PetLevelManager.PetGameStep>();
        // Each finished transition records the step it led to. Distinct at the check below
        // collapses repeats.
        EventManager.OnTransitionEnded += e => steps.Add(e.nextStep);
        int stops = 0;
        EventManager.OnStopTouchObjectState += e => stops++;

        session.Run("tap Well");
        session.Run("wait 5");
        // Exactly one stop-touch-object event must arrive within five seconds of tapping the Well.
        Assert.Equal(1, stops);
        // By then the pet stands within 0.2 of WellSelbevelTransform, as Flat measures it.
        Assert.True(Flat(GameObject.FindWithTag("Player").transform.position, GameObject.Find("WellSelbevelTransform").transform.position) < 0.2f);
        session.Run("wait 3");
        // The prop visit is expected to pass through TouchObject and then MovingAround, in that
        // order.
        Assert.Equal(new[] { PetLevelManager.PetGameStep.TouchObject, PetLevelManager.PetGameStep.MovingAround }, steps.Distinct());
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
    }

    [Fact]
    public void LauncherLeadsIntoTheMiniGameAndBackBtnOut()
    {
        Start();
        session.Run("wait 3");
        session.Run("tap Selbevel Doo New 5");
        session.Run("wait 2");
        session.Run("tap WhackAGhost Launcher");   // refused while the pet is petted
        // The refused launcher tap leaves the step at MovingAround instead of MovingToMG.
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
        session.Run("tap FrontQuad");
        session.Run("wait 3");

        session.Run("tap WhackAGhost Launcher");
        // Once the pet is roaming, the same tap switches at once to MovingToMG. After five seconds
        // the step is WhackAGhostMG, with the pet at its mark and the camera within 0.1 of its
        // own.
        Assert.Equal(PetLevelManager.PetGameStep.MovingToMG, Step);
        session.Run("wait 5");
        Assert.Equal(PetLevelManager.PetGameStep.WhackAGhostMG, Step);
        Assert.True(Flat(GameObject.FindWithTag("Player").transform.position, GameObject.Find("WhackAGhostSelbevelTransform").transform.position) < 0.2f);
        Assert.True((Camera.main.transform.position - GameObject.Find("WhackAGhostCameraTransform").transform.position).magnitude < 0.1f);
        BackToWorld("BackBtn");
    }

    [Fact]
    public void ThrownSnackIsChasedAndEaten()
    {
        Start();
        session.Run("click SnackBtn");              // no snacks: the pet refuses
        Assert.Equal("Noneo", PetState());
        Assert.Equal(SelbevelSnackLaunchManager.SnackLaunchState.Stop, SelbevelSnackLaunchManager.Instance.State);

        // The second Start begins again with two snacks, so the throw below has something to
        // launch.
        Start(("NumSnacks", 2));
        int eaten = 0;
        EventManager.OnSnackEaten += e => eaten++;
        session.Run("click SnackBtn");
        Assert.Equal(SelbevelSnackLaunchManager.SnackLaunchState.Start, SelbevelSnackLaunchManager.Instance.State);
        // The drag output and the show output are joined, so the counter label may appear in
        // either. One throw takes the count from 2 to x1.
        Assert.Contains("label SnackCounter: x1", session.Run("drag SelbevelSnack(Clone) 0 150") + session.Run("show"));
        Assert.Equal(1, Snacks);
        // Six seconds give the pet time to chase the snack and eat it, after which the launcher
        // returns to Stop.
        session.Run("wait 6");
        Assert.Equal(1, eaten);
        Assert.Equal(SelbevelSnackLaunchManager.SnackLaunchState.Stop, SelbevelSnackLaunchManager.Instance.State);
    }

    [Fact]
    public void DiggingAMoundGivesSnacksAndTheBall()
    {
        // World 2: mounds come by time; its ball is dug up at mission 1.
        Start(("LastWorld", 2));
        int digs = 0;
        EventManager.OnDig += () => digs++;
        session.Run("tap Selbevel Doo New 5");
        session.Run("wait 2");
        session.Run("stroke Ctrl_Pecho 120 0");       // mission 0: "Stroke Selbevel's chest"
        session.Run("wait 3");
        session.Run("tap FrontQuad");
        // Twenty seconds of roaming let a time-driven mound appear to be tapped.
        session.Run("wait 20");
        // The ball is not in the scene before the dig.
        Assert.Null(GameObject.Find("Ball"));
        session.Run("tap Mound(Clone)");
        session.Run("wait 6");

        Assert.Equal(1, digs);
        // The dig must give between one and three snacks, inclusive.
        Assert.InRange(Snacks, 1, 3);
        Assert.NotNull(GameObject.Find("Ball"));
        Assert.Null(GameObject.Find("Mound(Clone)"));   // the dug mound is gone, its spot free again
    }

    [Fact]
    public void GhostsBallAndScarySceneryPlayWithThePet()
    {
        // MissionIndex2 set to 1 means the ball is already there, so it can be found at once
        // below.
        Start(("LastWorld", 2), ("MissionIndex2", 1));
        List<EnvironmentActorController.ScaryLevel> scares = new List<EnvironmentActorController.ScaryLevel>();
        EventManager.OnScare += e => scares.Add(e.level);

        session.Run("wait 6");                        // the first walker ghost comes
        session.Run("tap GhostWalker");
        // Tapping the walker ghost must give exactly one snack.
        Assert.Equal(1, Snacks);
        Vector3 ball = GameObject.Find("Ball").transform.position;
        session.Run("tap Ball");
        session.Run("wait 1");
        // A single tap must push the ball more than 0.2 forward along z within one second.
        Assert.True(GameObject.Find("Ball").transform.position.z > ball.z + 0.2f);
        session.Run("drag Ball 0 150");               // a drag up throws it away
        Assert.True(GameObject.Find("Ball").GetComponent<Rigidbody>().velocity.z > 1f);
        // Two 600-wide drags on the Ground pan the camera far enough for the vulture's collider
        // center to land between 0.1 and 0.9 of the viewport width.
        session.Run("drag Ground 600 0");             // the camera pans left: the vulture comes in view
        session.Run("drag Ground 600 0");
        session.Run("wait 2");
        Vector3 seen = Camera.main.WorldToViewportPoint(GameObject.Find("Vulture").collider.bounds.center);
        Assert.InRange(seen.x, 0.1f, 0.9f);
        session.Run("tap Vulture");
        session.Run("wait 0.5");
        // The list covers the whole test, so the ghost and ball play must raise no scare, and the
        // vulture tap must raise exactly one, at level Scary.
        Assert.Equal(new[] { EnvironmentActorController.ScaryLevel.Scary }, scares);
        Assert.Equal("Miedo - Grado 1", PetState());
    }

    [Fact]
    public void PortalsTravelBetweenTheWorlds()
    {
        Start();
        session.Run("tap Portal To WildWest");
        session.Run("wait 1");
        Assert.Equal("Selbevel_Doo_WildWest", Application.loadedLevelName);
        Assert.Contains("label MissionLabelDescriptions: Stroke Selbevel's chest", session.Run("show"));   // its own mission 0
        // The world entered is saved: the next start comes back to it.
        session.Run("quit");
        Start();
        Assert.Equal("Selbevel_Doo_WildWest", Application.loadedLevelName);
        session.Run("tap Portal To Enviroment");
        session.Run("wait 1");
        // The portal back loads Selbevel_Doo_Enviroment_3, whose mission label is head tapping,
        // and the step is MovingAround.
        Assert.Equal("Selbevel_Doo_Enviroment_3", Application.loadedLevelName);
        Assert.Contains("label MissionLabelDescriptions: Tap Selbevel on the head", session.Run("show"));
        Assert.Equal(PetLevelManager.PetGameStep.MovingAround, Step);
    }

    // World 1's mounds come from mission 18 on (its start message first).
    [Fact]
    public void World1DigsFromMission18()
    {
        Start(("MissionIndex1", 18));
        int digs = 0;
        EventManager.OnDig += () => digs++;
        session.Run("wait 1");
        // Both ShaggyUI clicks come before the twenty-second wait in which the mound appears.
        session.Run("click ShaggyUI");
        session.Run("click ShaggyUI");
        session.Run("wait 20");
        session.Run("tap Mound(Clone)");
        session.Run("wait 6");

        Assert.Equal(1, digs);
    }

    // From mission 20 on, a scary ghost comes to the pet roaming for 70 s, frightens it and fades.
    [Fact]
    public void ScaryGhostComesFromMission20()
    {
        Start(("MissionIndex1", 20));
        int scares = 0;
        // Only scares sent by an object with a GhostScarer count toward the check.
        EventManager.OnScare += e => { if (e.sender.GetComponent<GhostScarer>() != null) scares++; };   // not the rain's thunder
        session.Run("wait 1");
        session.Run("click ShaggyUI");
        // The 72-second wait covers the seventy seconds of roaming plus a margin.
        session.Run("wait 72");

        Assert.True(scares > 0);
    }

    [Fact]
    public void APortalTappedWhileThePetIsBusyTakesHimOnceHeIsFree()
    {
        Start();
        session.Run("tap Well");
        session.Run("tap Portal To WildWest");   // refused while the pet walks to the prop
        // After eight seconds the level is still Enviroment_3, so the first portal tap was not
        // carried over.
        session.Run("wait 8");
        Assert.Equal("Selbevel_Doo_Enviroment_3", Application.loadedLevelName);
        // With the pet free again, a second tap loads WildWest within one second.
        session.Run("tap Portal To WildWest");
        session.Run("wait 1");
        Assert.Equal("Selbevel_Doo_WildWest", Application.loadedLevelName);
    }
}
