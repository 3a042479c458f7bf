// World 2's mini-games: their states (Prefabs/PetStatePrefabs/<Game>State), their UIs
// (Prefabs/UI/<Game>UI: countdown, timer or counters, win and gameover popups, back button) and
// the pieces the scene's spawners instantiate (targets, stoppers, horseshoes, sticks, the slingshot).
using UnityEngine;

namespace Host.Prefabs
{
    /// <summary>
    /// Builds World 2's mini-game prefabs in the same pattern as World 1, adding a Sounds helper
    /// for clip arrays and an Icons helper for rows of counter sprites.
    /// </summary>
    static class World2Games
    {
        /// <summary>
        /// Resources.Load calls below and the piece paths in Register both build on this prefix.
        /// </summary>
        public const string Pieces = "Prefabs/World2Games/";
        /// <summary>
        /// Shared by all four win popups in this world.
        /// </summary>
        const string WinTitle = "You win!";

        /// <summary>
        /// Each path is paired with the method that builds its prefab. The two targets share Target
        /// and differ only in name and Side.
        /// </summary>
        public static void Register()
        {
            Builders.Prefab(Scenes.World.StatePrefabs + "ShootingState", ShootingState);
            Builders.Prefab(Scenes.World.StatePrefabs + "CactusState", CactusState);
            Builders.Prefab(Scenes.World.StatePrefabs + "PumpWaterState", PumpWaterState);
            Builders.Prefab(Scenes.World.StatePrefabs + "HorseshoeState", HorseshoeState);
            Builders.Prefab("Prefabs/UI/ShootingUI", ShootingUI);
            Builders.Prefab("Prefabs/UI/CactusUI", CactusUI);
            Builders.Prefab("Prefabs/UI/PumpWaterUI", PumpWaterUI);
            Builders.Prefab("Prefabs/UI/HorseshoeUI", HorseshoeUI);
            Builders.Prefab(Pieces + "EnemyTarget", () => Target("EnemyTarget", ShootingTargetBehaviour.Side.Enemy));
            Builders.Prefab(Pieces + "FriendTarget", () => Target("FriendTarget", ShootingTargetBehaviour.Side.Friend));
            Builders.Prefab(Pieces + "SelbevelSlingshot", SelbevelSlingshot);
            Builders.Prefab(Pieces + "Stopper", Stopper);
            Builders.Prefab(Pieces + "Horseshoe", Horseshoe);
            Builders.Prefab(Pieces + "Stick", Stick);
        }

        static AudioClip Sound(string name) { return MiniGameUI.Sound(name); }
        /// <summary>
        /// Maps each name through Sound while keeping the order. Sounds("Scream1", "Scream2") gives
        /// two clips; a call with no names gives an empty array.
        /// </summary>
        static AudioClip[] Sounds(params string[] names) { return System.Array.ConvertAll(names, Sound); }

        // ---- states ----

        static GameObject ShootingState()
        {
            // The GetComponent calls that follow rely on Create having attached these component
            // types.
            GameObject go = PetStates.Create<ShootingMiniGame, ShootingMiniGameController, ShootingMiniGameVisualSetUp, ShootingMiniGameUIController>("ShootingState");
            ShootingMiniGameController controller = go.GetComponent<ShootingMiniGameController>();
            controller.successSound = Sound("ShootSuccess");
            controller.failSound = Sound("ShootFail");
            controller.failScreams = Sounds("Scream1", "Scream2");
            // The slingshot template is loaded by the same path Register gives that piece.
            go.GetComponent<ShootingMiniGameVisualSetUp>().selbevelSlingshotPrefab = Resources.Load(Pieces + "SelbevelSlingshot") as GameObject;
            return go;
        }

        static GameObject CactusState()
        {
            GameObject go = PetStates.Create<CactusMiniGame, CactusController, CactusVisualSetUp, CactusUIController>("CactusState");
            CactusController controller = go.GetComponent<CactusController>();
            // Each entry is a round and picks one of the navigation's swap configs (slow, medium, fast).
            controller.easySeries = new[] { 0, 0, 1 };
            // Normal runs 4 rounds and hard runs 5, with hard the only series that uses index 2
            // more than once.
            controller.normalSeries = new[] { 0, 1, 1, 2 };
            controller.hardSeries = new[] { 1, 1, 2, 2, 2 };
            // Set on the controller as plain seconds-style floats: 1.5 and 1.
            controller.timeShowing = 1.5f;
            controller.timeUntilShuffling = 1f;
            CactusVisualSetUp visual = go.GetComponent<CactusVisualSetUp>();
            // Stored as one-element arrays, so the fields can take more clips without changing
            // their type.
            visual.successSounds = Sounds("CactusSuccess");
            visual.failSounds = Sounds("CactusFail");
            return go;
        }

        static GameObject PumpWaterState()
        {
            GameObject go = PetStates.Create<PumpWaterMiniGame, PumpWaterController, PumpWaterVisualSetUp, PumpWaterUIController>("PumpWaterState");
            PumpWaterVisualSetUp visual = go.GetComponent<PumpWaterVisualSetUp>();
            // A flat curve: every input from -100 to 100 evaluates to 3.
            visual.speedCurve = AnimationCurve.Linear(-100f, 3f, 100f, 3f);
            visual.pumpSound = Sound("Pump");
            // Holds the two panic clips in the order Panic1, Panic2.
            visual.panicSounds = Sounds("Panic1", "Panic2");
            Build.Add<PumpWaterParameters>(go);
            return go;
        }

        static GameObject HorseshoeState()
        {
            GameObject go = PetStates.Create<HorseshoeMiniGame, HorseshoeController, HorseshoeVisualSetUp, HorseshoeUIController>("HorseshoeState");
            HorseshoeController controller = go.GetComponent<HorseshoeController>();
            // The controller gets the Horseshoe template by its registered path.
            controller.horseshoePrefab = Resources.Load(Pieces + "Horseshoe") as GameObject;
            controller.successSounds = Sounds("HorseshoeRing");
            controller.failSounds = Sounds("HorseshoeMiss");
            Build.Add<HorseshoeParameters>(go);
            return go;
        }

        // ---- UI parts ----

        static GameObject[] Icons(string name, Transform parent, int count)
        {
            // Slot i is named name+i and sits 40·i along x. For count 3 that gives "Life0",
            // "Life1" and "Life2" at 0, 40 and 80, all using the one sprite name.
            GameObject[] icons = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                icons[i] = Build.Obj(name + i, parent, new Vector3(40f * i, 0f, 0f), null, Build.UILayer);
                icons[i].AddComponent<UISprite>().spriteName = name;
            }
            return icons;
        }

        // ---- UIs ----

        static GameObject ShootingUI()
        {
            GameObject go = UI.Panel("ShootingUI");
            ShootingReferenceUI ui = Build.Add<ShootingReferenceUI>(go);
            ui.getReadyUI = MiniGameUI.CountDown("GetReady", go.transform);
            ui.minigameUI = MiniGameUI.Group("MinigameUI", go.transform, false);
            // The timer is a child of the MinigameUI group.
            ui.timer = MiniGameUI.Timer(ui.minigameUI.transform);
            ui.lifeCount = MiniGameUI.Group("LifeCount", go.transform, false);
            // Both the life and no-life rows take the same three slots (x 0, 40, 80) under
            // LifeCount, so they overlap.
            ui.lifes = Icons("Life", ui.lifeCount.transform, 3);
            ui.noLifes = Icons("NoLife", ui.lifeCount.transform, 3);
            ui.BackButton = MiniGameUI.BackBtn(go.transform);
            // Neither particle object has a parent, so they are templates held by the reference UI
            // rather than children of the panel.
            ui.goodPrefab = Build.Obj("GoodHit", null, Vector3.zero, null, Build.UILayer);
            ui.goodPrefab.AddComponent<ParticleSystem>();
            ui.badPrefab = Build.Obj("BadHit", null, Vector3.zero, null, Build.UILayer);
            ui.badPrefab.AddComponent<ParticleSystem>();
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        static GameObject CactusUI()
        {
            GameObject go = UI.Panel("CactusUI");
            CactusReferenceUI ui = Build.Add<CactusReferenceUI>(go);
            ui.getReadyUI = MiniGameUI.CountDown("GetReady", go.transform);
            ui.triesCounter = MiniGameUI.Group("TriesCounter", go.transform, false);
            // The three icon rows each hold 5 icons at the same x positions (0 to 160) under
            // TriesCounter.
            ui.RemainingCactuses = Icons("RemainingCactus", ui.triesCounter.transform, 5);
            ui.FailedCactuses = Icons("FailedCactus", ui.triesCounter.transform, 5);
            ui.DoneCactuses = Icons("DoneCactus", ui.triesCounter.transform, 5);
            ui.BackButton = MiniGameUI.BackBtn(go.transform);
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        // The tank's bar, the handle dragged up and down to pump (PumpHandle), the hint hand, and
        // a button per hole that follows its stopper over the scene (StopperUI0..); the countdown
        // runs as the HUD comes up.
        static GameObject PumpWaterUI()
        {
            GameObject go = UI.Panel("PumpWaterUI");
            PumpWaterReferenceUI ui = Build.Add<PumpWaterReferenceUI>(go);
            // The countdown's return value isn't kept in the reference UI, and it is the only call
            // here that passes true.
            MiniGameUI.CountDown("GetReady", go.transform, true);
            // The bar sits at x 500. Its MinHeight and MaxHeight markers sit at y -200 and 200, so
            // their span is 400.
            ui.progressBarBackg = Build.Obj("ProgressBarBackground", go.transform, new Vector3(500f, 0f, 0f), null, Build.UILayer);
            ui.progressBar = Build.Obj("ProgressBar", ui.progressBarBackg.transform, Vector3.zero, null, Build.UILayer).AddComponent<UISprite>();
            ui.progressBarRock = Build.Obj("ProgressBarRock", ui.progressBarBackg.transform, Vector3.zero, null, Build.UILayer);
            ui.progressBarRockBrillo = Build.Obj("ProgressBarRockBrillo", ui.progressBarBackg.transform, Vector3.zero, null, Build.UILayer);
            ui.particleBrillo = Build.Obj("ParticleBrillo", ui.progressBarBackg.transform, Vector3.zero, null, Build.UILayer).AddComponent<ParticleSystem>();
            ui.particleBrilloTransform = ui.particleBrillo.transform;
            ui.minHeight = Build.Obj("MinHeight", ui.progressBarBackg.transform, new Vector3(0f, -200f, 0f), null, Build.UILayer).transform;
            ui.maxHeight = Build.Obj("MaxHeight", ui.progressBarBackg.transform, new Vector3(0f, 200f, 0f), null, Build.UILayer).transform;
            // The handle starts at y -200, the same height as MinHeight's offset. It isn't stored
            // in the reference UI.
            UI.Button("PumpHandle", go.transform, new Vector3(0f, -200f, 0f));
            ui.handHelper = MiniGameUI.Group("HandHelper", go.transform, false);
            ui.BackButton = MiniGameUI.BackBtn(go.transform);
            // The loop runs over stopperUIs.Length, so changing this 4 alone changes how many
            // StopperUI buttons are built.
            ui.stopperUIs = new RenderOverObject[4];
            for (int i = 0; i < ui.stopperUIs.Length; i++)
            {
                GameObject b = UI.Button("StopperUI" + i, go.transform);
                ui.stopperUIs[i] = Build.Add<RenderOverObject>(b);
                // Reuses the UISprite that UI.Button added, rather than creating a second one.
                ui.stopperUIs[i].uiSprite = b.GetComponent<UISprite>();
                StopperUIBehaviour stopperUI = Build.Add<StopperUIBehaviour>(b);
                // The two TweenScale components on one object stay distinct only because each
                // field keeps its own reference.
                stopperUI.loopTween = b.AddComponent<TweenScale>();
                stopperUI.entryTween = b.AddComponent<TweenScale>();
            }
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        // The slingshot (SlingshotBtn) is pulled back and let go; the counter shows the shoes left.
        static GameObject HorseshoeUI()
        {
            GameObject go = UI.Panel("HorseshoeUI");
            HorseshoeReferenceUI ui = Build.Add<HorseshoeReferenceUI>(go);
            ui.getReadyUI = MiniGameUI.CountDown("GetReady", go.transform);
            ui.counter = MiniGameUI.Group("Counter", go.transform, false);
            ui.counterLabel = Build.Label("HorseshoeCounter", ui.counter.transform, "");
            ui.handTutorial = MiniGameUI.Group("HandTutorial", go.transform, false);
            ui.BackButton = MiniGameUI.BackBtn(go.transform);
            // The slingshot is a UI.Button at (300, -200), so it gets its collider and
            // UIEventsLauncher from there.
            GameObject sling = UI.Button("SlingshotBtn", go.transform, new Vector3(300f, -200f, 0f));
            SlingshotUI slingshot = Build.Add<SlingshotUI>(sling);
            slingshot.aimingLoop = sling.AddComponent<AudioSource>();
            slingshot.aimingLoop.clip = Sound("Aiming");
            // Maps 0 to 1 linearly onto a pitch of 1 to 2, so 0.5 gives 1.5.
            slingshot.pitchCurve = AnimationCurve.Linear(0f, 1f, 1f, 2f);
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        // ---- pieces ----

        static GameObject Target(string name, ShootingTargetBehaviour.Side side)
        {
            GameObject go = new GameObject(name);
            // The box is 1 by 1 but only 0.2 deep.
            Build.Box(go, new Vector3(1f, 1f, 0.2f));
            go.AddComponent<MeshRenderer>();
            ShootingTargetBehaviour target = Build.Add<ShootingTargetBehaviour>(go);
            target.side = side;
            target.enterSound = Sound("TargetIn");
            target.dieSound = Sound("TargetHit");
            target.exitSound = Sound("TargetOut");
            return go;
        }

        // The pet with its slingshot, standing in for it while it shoots; it looks at the cursor.
        static GameObject SelbevelSlingshot()
        {
            GameObject go = new GameObject("SelbevelSlingshot");
            Build.Animated(go);
            // A RootMotion FinalIK LookAtIK is added with no settings here.
            go.AddComponent<RootMotion.FinalIK.LookAtIK>();
            return go;
        }

        static GameObject Stopper()
        {
            GameObject go = new GameObject("Stopper");
            StopperBehaviour stopper = Build.Add<StopperBehaviour>(go);
            stopper.animController = Build.Animated(go);
            stopper.sphereCollider = go.AddComponent<SphereCollider>();
            // The stopper's collider is a sphere of radius 0.3.
            stopper.sphereCollider.radius = 0.3f;
            // A child object named WaterFlooding carries the stopper's particle system.
            stopper.waterFlooding = Build.Obj("WaterFlooding", go.transform).AddComponent<ParticleSystem>();
            stopper.openSound = Sound("StopperOpen");
            stopper.closeSound = Sound("StopperClose");
            return go;
        }

        // Held in the pet's hand (kinematic) until thrown; it spins on the stick it rings.
        static GameObject Horseshoe()
        {
            GameObject go = new GameObject("Horseshoe");
            HorseshoeBehaviour shoe = Build.Add<HorseshoeBehaviour>(go);
            shoe.cacheRigidbody = go.AddComponent<Rigidbody>();
            // Starts kinematic, so physics doesn't move it until the behaviour changes this.
            shoe.cacheRigidbody.isKinematic = true;
            // The collider radius of 0.05 is far smaller than any other collider in this file.
            go.AddComponent<SphereCollider>().radius = 0.05f;
            shoe.cacheAnimator = Build.Animated(go);
            shoe.trail = go.AddComponent<TrailRenderer>();
            // The trigger and animation names are stored as plain strings for the behaviour to use
            // with its animator.
            shoe.spinningTrigger = "Spin";
            shoe.spinningAnimation = "Girar";
            shoe.groundedSound = Sound("HorseshoeGround");
            shoe.spinningSound = Sound("HorseshoeSpin");
            return go;
        }

        static GameObject Stick()
        {
            GameObject go = new GameObject("Stick");
            StickBehaviour stick = Build.Add<StickBehaviour>(go);
            stick.animController = Build.Animated(go);
            // A box 0.5 tall centred at y 0.25 spans y 0 to 0.5, so it rises from the stick's
            // pivot.
            stick.myCollider = Build.Box(go, new Vector3(0.4f, 0.5f, 0.4f), new Vector3(0f, 0.25f, 0f));
            // A child named "Success" carries the particle system for a successful ring.
            stick.successParticle = Build.Obj("Success", go.transform).AddComponent<ParticleSystem>();
            stick.outTrigger = "Out";
            // Like the horseshoe, the stick keeps its trigger and animation names as strings.
            stick.outAnimation = "Clavo";
            return go;
        }
    }
}
