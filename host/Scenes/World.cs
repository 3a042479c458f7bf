// What both world scenes hold (../shared/notes/jobs.md, "What a host must create"): ground,
// camera, LevelConfig, PetLevelManager and its managers, the pet, the UI and the named spots.
using UnityEngine;

namespace Host.Scenes
{
    static class World
    {
        public const string StatePrefabs = "Prefabs/PetStatePrefabs/";

        static bool HasState(string name) { return Builders.HasPrefab(StatePrefabs + name + "State"); }

        // A game's spots: where the pet stands (<prefix>SelbevelTransform) and where the camera
        // looks from (<prefix>CameraTransform), the camera 10 back and 4 up, pitched down.
        static void GameSpots(string prefix, float x, float z)
        {
            Build.Spot(prefix + "SelbevelTransform", null, new Vector3(x, 5f, z), 0f, 180f);
            Build.Spot(prefix + "CameraTransform", null, new Vector3(x, 4f, z - 10f), 20f);
        }

        // world: 1 or 2; games: the prefixes of its four games' spots, left to right along the
        // back. The scene files add their other spots and their portal.
        public static void Create(int world, string sceneName, params string[] games)
        {
            // The walkable ground (top at y 0), the floor things land on just over it (out of the
            // way of taps: SelbevelSnackBehaviour and HorseshoeBehaviour wait for a hit on it), and the
            // front wall that keeps thrown snacks in (out of the way of taps).
            GameObject ground = Build.Obj("Ground", null, new Vector3(0f, 0f, 10f), "Navigation", Build.NavigationLayer);
            Build.Box(ground, new Vector3(60f, 1f, 40f), new Vector3(0f, -0.5f, 0f));
            GameObject floor = Build.Obj("Floor", null, new Vector3(0f, -0.04f, 10f), "Floor", Build.IgnoreRaycastLayer);
            BoxCollider floorCollider = Build.Box(floor, new Vector3(60f, 0.1f, 40f));
            Build.Box(Build.Obj("WallB", null, new Vector3(0f, 1f, -9f), null, Build.IgnoreRaycastLayer), new Vector3(60f, 4f, 0.2f));

            Build.Spot("OriginSelbevelTransform", null, new Vector3(-4f, 5f, 4f), 0f, 180f);
            Build.Spot("MovingAroundSelbevelTransform", null, new Vector3(-4f, 5f, 4f), 0f, 180f);
            Transform cameraSpot = Build.Spot("MovingAroundCameraTransform", null, new Vector3(0f, 4f, -6f), 20f);
            GameSpots("Costume", 0f, 6f);
            Build.Spot("CinematicOriginSelbevelTransform", null, new Vector3(-20f, 5f, 8f));
            Build.Spot("CinematicDestinationSelbevelTransform", null, new Vector3(-4f, 5f, 4f));
            Transform chestPet = Build.Spot("ChestSelbevelTransform", null, new Vector3(6f, 5f, 6f), 0f, 180f);
            Transform chestCamera = Build.Spot("ChestCameraTransform", null, new Vector3(6f, 4f, -4f), 20f);

            // Main camera; it sits at the roaming spot, and its drag area spans the level's width.
            GameObject camObj = Build.Obj("Main Camera", null, cameraSpot.position, "MainCamera");
            camObj.transform.rotation = cameraSpot.rotation;
            Camera camera = camObj.AddComponent<Camera>();
            camObj.AddComponent<AmplifyColorEffect>();
            camObj.AddComponent<DepthOfFieldScatter>();
            Build.Add<CameraShake>(camObj);
            CameraController cameraController = Build.Add<CameraController>(camObj);
            cameraController.speedDampCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
            cameraController.movementOffsetCurve = AnimationCurve.Linear(0f, 0.1f, 1f, 1f);
            cameraController.positionOffsetLevels = new[] { new Vector4(0f, 0.7f, -3.2f, 35f) };
            Build.Obj("SnackTransformReference", camObj.transform, new Vector3(0f, -0.6f, 1.5f));
            GameObject moveArea = Build.Obj("CameraMoveArea", null, new Vector3(3f, 4f, -6f), null, Build.IgnoreRaycastLayer);
            BoxCollider moveBox = Build.Box(moveArea, new Vector3(26f, 2f, 1f));
            moveBox.isTrigger = true;

            GameObject hogLauncher = Build.Obj("HOG Launcher", null, new Vector3(12f, 0f, 14f));
            Build.Box(hogLauncher, new Vector3(2f, 3f, 2f), new Vector3(0f, 1.5f, 0f));

            // Local notifications, on an object always active (its test notifications on: a debug build).
            Build.Add<NotificationsManager>(Build.Obj("NotificationsManager")).testMode = true;
            // The addons the pet can wear, read from Resources/Addons/addons as it comes alive.
            Build.Add<AddonsManager>(Build.Obj("AddonsManager"));

            LevelConfig config = Build.Add<LevelConfig>(Build.Obj("LevelConfig"));
            config.name = sceneName;
            config.musicEnviroment = Build.Asset<AudioClip>("Music/MusicEnviroment" + world);
            config.normalGradient = Build.Asset<Texture2D>("Gradients/NormalGradient" + world);
            config.configs = new[] { new CameraControllerConfig { allowDrag = true, moveArea = moveBox, sensitivity = 0.02f, smoothSpeed = 10f, speedDamp = 0.01f } };
            config.defaultFov = 40f;
            config.selbevelPathByCamera = AnimationCurve.Linear(-8f, 4f, 14f, 4f);
            config.hogLauncher = hogLauncher;
            config.selbevelMatcapTexture = Build.Asset<Texture2D>("Textures/SelbevelMatcap" + world);
            config.selbevelMatcapColor = Color.white;
            config.applyGradient = true;

            GameObject pet = Pet.Create(new Vector3(-4f, 0f, 4f));

            // PetLevelManager with the snack and shovel managers that look for it by name. A
            // mini-game (or costume, cinematic) state is loaded only once its prefab exists.
            GameObject levelObj = Build.Obj("PetLevelManager");
            PetLevelManager level = Build.Add<PetLevelManager>(levelObj);
            level.lightingFireGameActive = world == 1 && HasState("LightingFire");
            level.barrelsGameActive = world == 1 && HasState("Barrels");
            level.whackAGhostGameActive = world == 1 && HasState("WhackAGhost");
            level.findingSelbevelGameActive = world == 1 && HasState("FindingSelbevel");
            level.shootingActive = world == 2 && HasState("Shooting");
            level.cactusActive = world == 2 && HasState("Cactus");
            level.pumpActive = world == 2 && HasState("PumpWater");
            level.horseshoeActive = world == 2 && HasState("Horseshoe");
            level.costumeActive = HasState("Costume");
            level.cinematicActive = HasState("Cinematic");
            level.initialGameStep = PetLevelManager.PetGameStep.MovingAround;

            SelbevelSnackLaunchManager snackLaunch = Build.Add<SelbevelSnackLaunchManager>(levelObj);
            snackLaunch.snackPrefab = Resources.Load("Prefabs/Snacks/SelbevelSnack") as GameObject;
            snackLaunch.floor = floorCollider;
            snackLaunch.impulse = new Vector2(4f, 8f);
            snackLaunch.tapImpulse = new Vector3(0f, 4f, 4f);
            snackLaunch.minForce = 2f;
            snackLaunch.maxForce = 8f;
            snackLaunch.throwSound = Build.Asset<AudioClip>("Sounds/Snacks/Throw");

            // Its mounds, spots and timing: WorldJobs.
            Build.Add<ShovelModeManager>(levelObj);

            ChestManager chests = Build.Add<ChestManager>(Build.Obj("ChestManager", null, new Vector3(6f, 0f, 8f)));
            chests.chestPrefab = Resources.Load("Prefabs/Reward Chest") as GameObject;
            chests.selbevelTransform = chestPet;
            chests.cameraTransform = chestCamera;

            // Its paths and prefabs: WorldJobs.
            WalkerGhostsManager ghosts = Build.Add<WalkerGhostsManager>(Build.Obj("WalkerGhostsManager"));
            ghosts.maxNumberOfGhosts = 3;

            WorldUI.Create(camera);
            WorldJobs.Create(world);
            Costume.Create(world);
            Missions.Create(world);
            GameSpots(games[0], -16f, 10f);
            GameSpots(games[1], -8f, 14f);
            GameSpots(games[2], 8f, 14f);
            GameSpots(games[3], 16f, 10f);
        }

        // A tap on it starts its game step.
        public static GameObject Launcher(string name, PetLevelManager.PetGameStep state, Vector3 position)
        {
            GameObject go = Build.Obj(name, null, position);
            Build.Box(go, new Vector3(1.5f, 2f, 1.5f), new Vector3(0f, 1f, 0f));
            Build.Add<MinigameLauncher>(go).state = state;
            return go;
        }

        // A portal: tapping it loads the other scene.
        public static void Portal(string name, LoadSceneObject.SceneName to, Vector3 position)
        {
            GameObject portal = Build.Obj(name, null, position);
            Build.Box(portal, new Vector3(2f, 3f, 2f), new Vector3(0f, 1.5f, 0f));
            Build.Add<LoadSceneObject>(portal).sceneName = to;
            Build.Add<TouchEnvironmentMissionHandler>(portal);
        }
    }
}
