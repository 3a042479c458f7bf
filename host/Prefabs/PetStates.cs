// Prefabs/PetStatePrefabs/<X>State: one GameObject per game step with its mini-game, controller,
// visual set-up, UI controller (and parameters) components. The roaming, transition and
// touch-object states are here; the mini-game states come with their own jobs.
using UnityEngine;

namespace Host.Prefabs
{
    /// <summary>
    /// Registers the roaming, move-to-mini-game and touch-object state prefabs under
    /// Scenes.World.StatePrefabs. Create builds each state as a bare object carrying four
    /// components, added in the order game, controller, visual set-up, UI. MovingAround and
    /// MovingToMG then fetch components back with GetComponent to set their tuning. TouchObject
    /// keeps the components' defaults.
    /// </summary>
    static class PetStates
    {
        public static void Register()
        {
            Builders.Prefab(Scenes.World.StatePrefabs + "MovingAroundState", MovingAround);
            Builders.Prefab(Scenes.World.StatePrefabs + "MovingToMGState", MovingToMG);
            Builders.Prefab(Scenes.World.StatePrefabs + "TouchObjectState", () => Create<TouchObjectMiniGame, TouchObjectController, TouchObjectVisualSetUp, TouchObjectUIController>("TouchObjectState"));
        }

        // A game step's state: its mini-game, controller, visual set-up and UI controller.
        public static GameObject Create<TGame, TController, TVisual, TUI>(string name)
            where TGame : Component where TController : Component where TVisual : Component where TUI : Component
        {
            // A plain new GameObject, not Build.Obj, so it has no parent and no UI layer.
            GameObject go = new GameObject(name);
            Build.Add<TGame>(go);
            Build.Add<TController>(go);
            Build.Add<TVisual>(go);
            Build.Add<TUI>(go);
            return go;
        }

        static GameObject MovingAround()
        {
            GameObject go = Create<MovingAroundMiniGame, MovingAroundController, MovingAroundVisualSetUp, MovingAroundUIController>("MovingAroundState");
            MovingAroundController controller = go.GetComponent<MovingAroundController>();
            // The camera's field of view is 40 at distance 0 and 30 at distance 10. At distance 5
            // it is 35.
            controller.zoomFovByDistance = AnimationCurve.Linear(0f, 40f, 10f, 30f);
            controller.currentPose = Pose.StandUp;
            // animationsData comes from WorldJobs.Petting().
            controller.animationsData = WorldJobs.Petting();
            // Added after Create, so MovingAroundParameters is the state's fifth component.
            Build.Add<MovingAroundParameters>(go);
            return go;
        }

        static GameObject MovingToMG()
        {
            GameObject go = Create<MovingToMiniGame, MovingToMiniGameController, MovingToMiniGameVisualSetUp, MovingToMiniGameUIController>("MovingToMGState");
            MovingToMiniGameController controller = go.GetComponent<MovingToMiniGameController>();
            controller.transitionSpeed = 0.5f;
            // The identity curve maps 0 to 0 and 1 to 1, so the movement advances evenly over the
            // transition.
            controller.movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            MovingToMiniGameVisualSetUp visual = go.GetComponent<MovingToMiniGameVisualSetUp>();
            // The visual set-up gets one music Resources path per mini-game.
            visual.MusicBarrelsPath = "Music/MusicBarrels";
            visual.MusicFindPath = "Music/MusicFind";
            visual.MusicFirePath = "Music/MusicFire";
            visual.MusicGhostsPath = "Music/MusicGhosts";
            visual.MusicHOGPath = "Music/MusicHOG";
            visual.MusicWaterPath = "Music/MusicWater";
            visual.MusicShootPath = "Music/MusicShoot";
            visual.MusicCactusPath = "Music/MusicCactus";
            visual.MusicHorseshoePath = "Music/MusicHorseshoe";
            return go;
        }
    }
}
