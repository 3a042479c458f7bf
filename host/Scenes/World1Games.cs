// World 1's mini-games in its scene: a launcher for each, the barrel launcher, the campfire, the
// ghost spawner and lightning flash, the hideouts and the camera's flashlight, and the pet's
// barrels states. The games' spots come from Selbevel_Doo_Enviroment_3.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class World1Games
    {
        static GameObject Piece(string name) { return Resources.Load(Prefabs.World1Games.Pieces + name) as GameObject; }

        // Launchers stand in front of the games, out of the way of their taps.
        public static void Create()
        {
            World.Launcher("Barrels Launcher", PetLevelManager.PetGameStep.BarrelsMG, new Vector3(-11f, 0f, 6f));
            World.Launcher("LightingFire Launcher", PetLevelManager.PetGameStep.LightingFireMG, new Vector3(-7f, 0f, 6f));
            World.Launcher("WhackAGhost Launcher", PetLevelManager.PetGameStep.WhackAGhostMG, new Vector3(7f, 0f, 6f));
            World.Launcher("FindingSelbevel Launcher", PetLevelManager.PetGameStep.FindingSelbevelMG, new Vector3(10f, 0f, 6f));
            Barrels();
            LightingFire();
            WhackAGhost();
            FindingSelbevel();
        }

        // The pet's barrels stance, its jumps and duck (long enough to let a barrel pass) and the crash.
        static void Barrels()
        {
            AnimatorControllerDesc pet = Object.FindObjectOfType<SelbevelCollidersReference>().GetComponent<Animator>().controllerDesc;
            pet.states.Add(Build.State("Barriles - Idle", 1f, null, true));
            foreach (string jump in new[] { "Barriles - Salto", "Barriles - Salto 0", "Barriles - Salto 1", "Barriles - Agacharse" })
                pet.states.Add(Build.State(jump, 1.2f, "Barriles - Idle"));
            pet.states.Add(Build.State("Barriles - Crash", 1f, "Barriles - Idle"));
            pet.transitions.Add(Build.OnBool("Barrels", true, "Barriles - Idle", "Locomotion.Idle"));
            pet.transitions.Add(Build.OnBool("Barrels", false, "Locomotion.Idle", "Barriles - Idle"));
            pet.transitions.Add(Build.OnTrigger("Jump", "Barriles - Salto"));
            pet.transitions.Add(Build.OnTrigger("Jump1", "Barriles - Salto 0"));
            pet.transitions.Add(Build.OnTrigger("Jump2", "Barriles - Salto 1"));
            pet.transitions.Add(Build.OnTrigger("BendDown", "Barriles - Agacharse"));

            // Barrels roll along x from the left of the spot (-16, 10), past the pet to the target.
            GameObject go = Build.Obj("BarrelLauncher", null, new Vector3(-22f, 0f, 10f));
            BarrelLauncher launcher = Build.Add<BarrelLauncher>(go);
            launcher.prefab = Piece("Barrel");
            launcher.prefab2 = Piece("BarrelHigh");
            launcher.prefab3 = Piece("BarrelTNT");
            launcher.originPos = Build.Obj("Origin", go.transform, Vector3.zero).transform;
            launcher.barrelDetector = Build.Obj("BarrelDetector", go.transform, new Vector3(3f, 0f, 0f));
            launcher.barrelDetector.SetActive(false);
            launcher.targetPos = Build.Obj("Target", go.transform, new Vector3(9f, 0f, 0f)).transform;
            launcher.difficulties = new[]
            {
                new LauncherDifficulty { spawnRate = 2.5f, p2Probability = 0.3f, p3Probability = 0.15f },
                new LauncherDifficulty { spawnRate = 2f, p2Probability = 0.3f, p3Probability = 0.2f },
                new LauncherDifficulty { spawnRate = 1.5f, p2Probability = 0.35f, p3Probability = 0.25f },
            };
            launcher.configs = new[] { new BarrelConfig { speed = 3f, height = 0.5f } };
            launcher.configsHigh = new[] { new BarrelConfig { speed = 3f, height = 1.6f } };
        }

        // The campfire in front of the pet's spot: its fire (Particle_Fire, with its sound) and smoke.
        static void LightingFire()
        {
            GameObject go = Build.Obj("CampFire", null, new Vector3(-8f, 0f, 12.5f));
            CampFire camp = Build.Add<CampFire>(go);
            GameObject fire = Build.Obj("Particle_Fire", go.transform, Vector3.zero);
            camp.fire = fire.AddComponent<ParticleSystem>();
            // It dims in the rain (Scenery).
            camp.fire.maxParticles = 100;
            Build.Add<ParticleFireController>(fire);
            fire.AddComponent<AudioSource>().clip = Build.Asset<AudioClip>("Sounds/Environment/Fire");
            Build.Add<FireSoundController>(fire);
            camp.smoke = Build.Obj("Particle_Smoke", go.transform, Vector3.zero).AddComponent<ParticleSystem>();
        }

        // Ghosts come at the pet's spot (8, 14) from its sides and above; the lightning flash
        // (RenderFlash) darkens the scene as the game starts and ends.
        static void WhackAGhost()
        {
            GameObject go = Build.Obj("GhostSpawner", null, new Vector3(8f, 0f, 14f));
            Spawner spawner = Build.Add<Spawner>(go);
            spawner.prefab = Piece("Ghost");
            spawner.rarePrefab = Piece("RareGhost");
            spawner.availableBosses = new[] { Piece("BossGhost"), Piece("BossGhost") };
            spawner.objectBaseSpeed = 0.5f;
            spawner.objectSpeedIncrement = 0.05f;
            spawner.topSpeed = 2f;
            spawner.targetOffset = new Vector3(0f, 1f, 0f);
            spawner.delay = 1f;
            Transform[] points =
            {
                Build.Obj("GhostSpawnLeft", go.transform, new Vector3(-4f, 1.5f, -1f)).transform,
                Build.Obj("GhostSpawnRight", go.transform, new Vector3(4f, 1.5f, -1f)).transform,
                Build.Obj("GhostSpawnTop", go.transform, new Vector3(0f, 4f, -1f)).transform,
            };
            Transform bossPoint = Build.Obj("GhostSpawnBoss", go.transform, new Vector3(0f, 4f, -1.5f)).transform;
            // Indexed Normal, Easy, Hard.
            spawner.configs = new[] { Config(points, 2f, false), Config(points, 2.5f, false), Config(points, 1.5f, true) };
            foreach (SpawnerConfig c in spawner.configs) c.uniqueSpawnPoint = bossPoint;

            RenderFlash flash = Build.Add<RenderFlash>(Build.Obj("LightningFlash"));
            flash.color = Color.white;
            flash.intensity = 100f;
            flash.duration = 0.5f;
            // Its one sound slot is empty: the rain's thunder plays its own sound.
            flash.sounds = new AudioClip[1];
            flash.flashCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        }

        static SpawnerConfig Config(Transform[] points, float rate, bool boss)
        {
            return new SpawnerConfig
            {
                spawnRateBase = rate,
                spawnRateAddedByTime = AnimationCurve.Linear(0f, 0f, 1f, 0.3f),
                rareProbabilityByTime = AnimationCurve.Linear(0f, 0.1f, 1f, 0.2f),
                spawnPoints = points,
                hasUniqueSpawn = boss,
                uniqueSpawnTime = 0.5f,
                uniqueLifeCount = 3,
                tapLabelOverFirst = 2,
            };
        }

        // Three hideouts in front of the spot's camera, the flashlight on the camera (its
        // LightController) and the camera's setting for the search (no drag).
        static void FindingSelbevel()
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject go = Build.Obj("Hideout" + (i + 1), null, new Vector3(14f + 2f * i, 0f, 11f));
                HideoutManager hideout = Build.Add<HideoutManager>(go);
                hideout.boxCollider = Build.Box(go, new Vector3(1.5f, 2f, 1.5f), new Vector3(0f, 1f, 0f));
                hideout.hideoutTransform = go.transform;
                hideout.selbevelTransform = Build.Obj("SelbevelSpot", go.transform, Vector3.zero).transform;
                hideout.hideoutPrefab = Piece("Hideout");
                hideout.SelbevelFoundPrefab = Piece("SelbevelFound");
                hideout.StickFoundPrefab = Piece("StickFound");
                hideout.SelbevelStickFoundPrefab = Piece("SelbevelStickFound");
            }

            GameObject cam = Camera.main.gameObject;
            CameraController cameraController = cam.GetComponent<CameraController>();
            cameraController.flashLight = Build.Obj("FlashLight", cam.transform, Vector3.zero);
            Build.Add<LightController>(cameraController.flashLight);
            cameraController.flashLight.SetActive(false);
            cam.AddComponent<Vignetting>().enabled = false;

            LevelConfig config = Object.FindObjectOfType<LevelConfig>();
            config.configs = new List<CameraControllerConfig>(config.configs) { new CameraControllerConfig { allowDrag = false, sensitivity = 0.02f, smoothSpeed = 10f, speedDamp = 0.01f } }.ToArray();
        }
    }
}
