// World 2's mini-games in its scene: a launcher for each, the shooting gallery (target spawner,
// its spawn points and the cursor), the three cacti and their navigation, the pump with its
// holes, the horseshoe sticks spawner, sandbox and throw preview, and the pet's horseshoe states.
// The games' spots come from Selbevel_Doo_WildWest.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class World2Games
    {
        static GameObject Piece(string name) { return Resources.Load(Prefabs.World2Games.Pieces + name) as GameObject; }
        static AudioClip Sound(string name) { return Prefabs.MiniGameUI.Sound(name); }

        // Launchers stand in front of the games, in the roaming camera's sight.
        public static void Create()
        {
            World.Launcher("Shooting Launcher", PetLevelManager.PetGameStep.ShootingMG, new Vector3(-10f, 0f, 5f));
            World.Launcher("Cactus Launcher", PetLevelManager.PetGameStep.CactusMG, new Vector3(-6f, 0f, 6f));
            World.Launcher("Pump Launcher", PetLevelManager.PetGameStep.PumpWaterMG, new Vector3(7f, 0f, 6f));
            World.Launcher("Horseshoe Launcher", PetLevelManager.PetGameStep.HorseshoeMG, new Vector3(10f, 0f, 6f));
            Shooting();
            Cactus();
            Pump();
            Horseshoe();
        }

        static ShootingSpawnerConfig ShootingConfig(float duration, float spawnRate, float friends, ShootingSpawnPoint[] points)
        {
            return new ShootingSpawnerConfig
            {
                durationTimeInSeconds = duration,
                spawnRateBase = spawnRate,
                spawnRateAddedByTime = AnimationCurve.Linear(0f, 0f, 1f, 0.5f),
                rareProbabilityByTime = AnimationCurve.Linear(0f, friends, 1f, friends),
                enemiesPrefabs = new[] { Piece("EnemyTarget") },
                friendsPrefabs = new[] { Piece("FriendTarget") },
                shootingSpawnPoints = points,
                playerLifes = 3,
                tapLabelOverFirst = 2,
            };
        }

        // Six windows in two rows facing the second shooting camera; a target pops up in one and
        // goes down again after its lifetime.
        static void Shooting()
        {
            GameObject go = Build.Obj("ShootingTargetSpawner", null, new Vector3(-16f, 0f, 12f));
            ShootingTargetSpawner spawner = Build.Add<ShootingTargetSpawner>(go);
            ShootingSpawnPoint[] points = new ShootingSpawnPoint[6];
            for (int i = 0; i < points.Length; i++)
            {
                GameObject p = Build.Obj("ShootingSpawnPoint" + i, go.transform, new Vector3(-3f + 3f * (i % 3), 1f + 1.5f * (i / 3), 0f));
                p.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                points[i] = Build.Add<ShootingSpawnPoint>(p);
                points[i].pivot = p.transform;
                points[i].lifetime = 2.5f;
                points[i].animController = Build.Animated(p);
                points[i].animationBool = "Up";
                points[i].destroyDelayAfterExit = 0.3f;
            }
            // Normal, Easy, Hard.
            spawner.configs = new[] { ShootingConfig(30f, 1.2f, 0.3f, points), ShootingConfig(20f, 1.5f, 0.25f, points), ShootingConfig(40f, 1f, 0.35f, points) };
            Build.Add<ShootingCursorBehaviour>(Build.Obj("ShootingCursor", null, new Vector3(-16f, 0f, 12f)));
        }

        // Three cacti in a row in front of the pet's spot: left, centre, right.
        static void Cactus()
        {
            GameObject go = Build.Obj("CactusNavigation", null, new Vector3(-8f, 0f, 10f));
            CactusNavigation navigation = Build.Add<CactusNavigation>(go);
            navigation.cactuses = new CactusGameBehaviour[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject c = Build.Obj("Cactus" + i, go.transform, new Vector3(-2f + 2f * i, 0f, 0f));
                Build.Box(c, new Vector3(1f, 2f, 1f), new Vector3(0f, 1f, 0f));
                CactusGameBehaviour cactus = Build.Add<CactusGameBehaviour>(c);
                cactus.currentPosition = i;
                cactus.navigation = navigation;
                cactus.animController = Build.Animated(c);
                cactus.mover = Build.Add<SplineMover>(c);
                cactus.face = Build.Obj("Face", c.transform, new Vector3(0f, 1.5f, -0.5f));
                cactus.dustParticles = Build.Obj("Dust", c.transform).AddComponent<ParticleSystem>();
                cactus.showInSound = Sound("CactusShowIn");
                cactus.showOutSound = Sound("CactusShowOut");
                cactus.laughSound = Sound("CactusLaugh");
                cactus.angrySound = Sound("CactusAngry");
                navigation.cactuses[i] = cactus;
            }
            navigation.SwapConfigs = new[]
            {
                new SwapDifficulty { name = "Slow", rate = 0.3f, speed = 4f, duration = 3f },
                new SwapDifficulty { name = "Medium", rate = 0.2f, speed = 6f, duration = 4f },
                new SwapDifficulty { name = "Fast", rate = 0.1f, speed = 9f, duration = 5f },
            };
        }

        static PumpBehaviour.HolesRow Row(float timeline, int holes)
        {
            return new PumpBehaviour.HolesRow { name = "Row" + timeline, timeline = timeline, delay = 0.5f, numOfHoles = holes };
        }

        static PumpBehaviour.PumpDifficulty PumpDifficulty(string name, float waterMax, float increment, float decrement, params PumpBehaviour.HolesRow[] rows)
        {
            return new PumpBehaviour.PumpDifficulty { name = name, waterMax = waterMax, waterIncrementRate = increment, waterDecrementRate = decrement, holesRows = rows, lastIndexHolesRowIntro = 1, waterTarget = 0.95f };
        }

        // The pump and its tank, with four holes that open by rows as the game goes on.
        static void Pump()
        {
            GameObject go = Build.Obj("Pump", null, new Vector3(8f, 0f, 17f));
            Build.Box(go, new Vector3(3f, 3f, 1f), new Vector3(0f, 1.5f, 0f));
            PumpBehaviour pump = Build.Add<PumpBehaviour>(go);
            pump.stopperPrefab = Piece("Stopper");
            pump.holePositions = new Transform[4];
            for (int i = 0; i < 4; i++)
                pump.holePositions[i] = Build.Spot("Hole" + i, go.transform, new Vector3(-1f + 2f * (i % 2), 1f + (i / 2), -0.8f), 0f, 180f);
            // Normal, Hard, Easy.
            pump.difficulties = new[]
            {
                PumpDifficulty("Normal", 1500f, 0.5f, 0.4f, Row(3f, 1), Row(8f, 2), Row(14f, 1), Row(18f, 2)),
                PumpDifficulty("Hard", 2000f, 0.4f, 0.6f, Row(2f, 2), Row(6f, 2), Row(10f, 2), Row(13f, 2)),
                PumpDifficulty("Easy", 1000f, 0.5f, 0.3f, Row(4f, 1), Row(10f, 1), Row(16f, 1)),
            };
            pump.pumpAnimatorController = Build.Animated(go);
            pump.waterFlow = Build.Obj("WaterFlow", go.transform, new Vector3(1.5f, 0.5f, 0f)).AddComponent<ParticleSystem>();
            pump.waterFlowSound = Sound("WaterFlow");
        }

        // The pet sits to throw ("HorseshoeMinigame") and picks a shoe (its event hands it the
        // next one); holding one, it throws it ("ThrowHshoe": the event lets it fly) or picks
        // another; it wins or loses.
        static void PetHorseshoeStates()
        {
            AnimatorControllerDesc pet = Object.FindObjectOfType<SelbevelCollidersReference>().GetComponent<Animator>().controllerDesc;
            pet.states.Add(Build.State("Herradura.Sentarse", 1f, "Herradura.Idle", false, 0.9f, "PickHorseshoe"));
            pet.states.Add(Build.State("Herradura.Idle", 1f, null, true));
            pet.states.Add(Build.State("Herradura.Coge OTRA Herradura", 1f, "Herradura.Idle", false, 0.8f, "PickHorseshoe"));
            pet.states.Add(Build.State("Herradura.Tira Herradura", 0.6f, "Herradura.Idle", false, 0.3f, "ThrowHorseshoe"));
            pet.states.Add(Build.State("Herradura.Ganar", 1.5f, "Locomotion.Idle"));
            pet.states.Add(Build.State("Herradura.Perder", 1.5f, "Locomotion.Idle"));
            pet.transitions.Add(Build.OnBool("HorseshoeMinigame", true, "Herradura.Sentarse", "Locomotion.Idle"));
            pet.transitions.Add(Build.OnBool("HorseshoeMinigame", false, "Locomotion.Idle", "Herradura.Idle"));
            pet.transitions.Add(Build.OnTrigger("PickHshoe", "Herradura.Coge OTRA Herradura", "Herradura.Idle"));
            pet.transitions.Add(Build.OnTrigger("ThrowHshoe", "Herradura.Tira Herradura", "Herradura.Idle"));
            // A pull while he sits down (no shoe in his paw yet) is used up there, as the next
            // pick's trigger drops one made later without a shoe: he sits again and then picks.
            pet.transitions.Add(Build.OnTrigger("ThrowHshoe", "Herradura.Sentarse", "Herradura.Sentarse"));
            pet.transitions.Add(Build.OnTrigger("WinHshoe", "Herradura.Ganar"));
            pet.transitions.Add(Build.OnTrigger("LoseHshoe", "Herradura.Perder"));
        }

        // Sticks stand in a line ahead of the pet's throwing paw, the way it throws (HorseshoeThrowTransform faces -z).
        static void Horseshoe()
        {
            PetHorseshoeStates();
            GameObject go = Build.Obj("HorseshoeSticksSpawner", null, new Vector3(16.3f, 0f, 6f));
            SticksSpawner spawner = Build.Add<SticksSpawner>(go);
            spawner.stickPrefab = Piece("Stick");
            Transform[] points = new Transform[4];
            for (int i = 0; i < points.Length; i++)
                points[i] = Build.Obj("StickPoint" + i, go.transform, new Vector3(0f, 0f, i < 3 ? 1.5f - 1.5f * i : 2.5f)).transform;
            // Normal, Easy, Hard.
            spawner.configs = new[]
            {
                new SticksSpawnerConfig { spawnPoints = new[] { points[0], points[1], points[2] }, specialSpawnPoints = new Transform[0] },
                new SticksSpawnerConfig { spawnPoints = new[] { points[0], points[1] }, specialSpawnPoints = new Transform[0] },
                new SticksSpawnerConfig { spawnPoints = new[] { points[0], points[1], points[2] }, specialSpawnPoints = new[] { points[3] } },
            };

            GameObject sand = Build.Obj("SandBox", null, new Vector3(16.3f, 0f, 6f));
            SandBoxBehaviour sandbox = Build.Add<SandBoxBehaviour>(sand);
            sandbox.appear = sand.AddComponent<TweenScale>();
            sandbox.disappear = sand.AddComponent<TweenScale>();
            sandbox.disappear.to = Vector3.zero;

            GameObject preview = Build.Obj("ProjectileMotion", null, GameObject.Find("HorseshoeThrowTransform").transform.position);
            Build.Add<ProjectileMotion>(preview).line = preview.AddComponent<LineRenderer>();
        }
    }
}
