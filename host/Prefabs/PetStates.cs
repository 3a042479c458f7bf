// Prefabs/PetStatePrefabs/<X>State: one GameObject per game step with its mini-game, controller,
// visual set-up, UI controller (and parameters) components. The roaming, transition and
// touch-object states are here; the mini-game states come with their own jobs.
using UnityEngine;

namespace Host.Prefabs
{
    static class PetStates
    {
        public static void Register()
        {
            Builders.Prefab(Scenes.World.StatePrefabs + "MovingAroundState", MovingAround);
            Builders.Prefab(Scenes.World.StatePrefabs + "MovingToMGState", MovingToMG);
            Builders.Prefab(Scenes.World.StatePrefabs + "TouchObjectState", TouchObject);
        }

        static GameObject MovingAround()
        {
            GameObject go = new GameObject("MovingAroundState");
            Build.Add<MovingAroundMiniGame>(go);
            MovingAroundController controller = Build.Add<MovingAroundController>(go);
            controller.zoomFovByDistance = AnimationCurve.Linear(0f, 40f, 10f, 30f);
            controller.currentPose = Pose.StandUp;
            controller.animationsData = WorldJobs.Petting();
            Build.Add<MovingAroundVisualSetUp>(go);
            Build.Add<MovingAroundUIController>(go);
            Build.Add<MovingAroundParameters>(go);
            return go;
        }

        static GameObject MovingToMG()
        {
            GameObject go = new GameObject("MovingToMGState");
            Build.Add<MovingToMiniGame>(go);
            MovingToMiniGameController controller = Build.Add<MovingToMiniGameController>(go);
            controller.transitionSpeed = 0.5f;
            controller.movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            MovingToMiniGameVisualSetUp visual = Build.Add<MovingToMiniGameVisualSetUp>(go);
            visual.MusicBarrelsPath = "Music/MusicBarrels";
            visual.MusicFindPath = "Music/MusicFind";
            visual.MusicFirePath = "Music/MusicFire";
            visual.MusicGhostsPath = "Music/MusicGhosts";
            visual.MusicHOGPath = "Music/MusicHOG";
            visual.MusicWaterPath = "Music/MusicWater";
            visual.MusicShootPath = "Music/MusicShoot";
            visual.MusicCactusPath = "Music/MusicCactus";
            visual.MusicHorseshoePath = "Music/MusicHorseshoe";
            Build.Add<MovingToMiniGameUIController>(go);
            return go;
        }

        static GameObject TouchObject()
        {
            GameObject go = new GameObject("TouchObjectState");
            Build.Add<TouchObjectMiniGame>(go);
            Build.Add<TouchObjectController>(go);
            Build.Add<TouchObjectVisualSetUp>(go);
            Build.Add<TouchObjectUIController>(go);
            return go;
        }
    }
}
