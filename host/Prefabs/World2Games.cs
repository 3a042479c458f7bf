// World 2's mini-games: their states (Prefabs/PetStatePrefabs/<Game>State), their UIs
// (Prefabs/UI/<Game>UI: countdown, timer or counters, win and gameover popups, back button) and
// the pieces the scene's spawners instantiate (targets, stoppers, horseshoes, sticks, the slingshot).
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class World2Games
    {
        const int UILayer = 5;
        public const string Pieces = "Prefabs/World2Games/";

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

        static AudioClip Sound(string name) { return Build.Asset<AudioClip>("Sounds/MiniGames/" + name); }
        static AudioClip[] Sounds(params string[] names) { return System.Array.ConvertAll(names, Sound); }

        // An AnimatorController over an Animator with no described states: triggers and bools are kept.
        static AnimatorController Animated(GameObject go)
        {
            go.AddComponent<Animator>();
            AnimatorController a = Build.Add<AnimatorController>(go);
            a.myAnimator = go.GetComponent<Animator>();
            return a;
        }

        // ---- states ----

        static GameObject ShootingState()
        {
            GameObject go = new GameObject("ShootingState");
            Build.Add<ShootingMiniGame>(go);
            ShootingMiniGameController controller = Build.Add<ShootingMiniGameController>(go);
            controller.successSound = Sound("ShootSuccess");
            controller.failSound = Sound("ShootFail");
            controller.failScreams = Sounds("Scream1", "Scream2");
            Build.Add<ShootingMiniGameVisualSetUp>(go).selbevelSlingshotPrefab = Resources.Load(Pieces + "SelbevelSlingshot") as GameObject;
            Build.Add<ShootingMiniGameUIController>(go);
            return go;
        }

        static GameObject CactusState()
        {
            GameObject go = new GameObject("CactusState");
            Build.Add<CactusMiniGame>(go);
            CactusController controller = Build.Add<CactusController>(go);
            // Each entry is a round and picks one of the navigation's swap configs (slow, medium, fast).
            controller.easySeries = new[] { 0, 0, 1 };
            controller.normalSeries = new[] { 0, 1, 1, 2 };
            controller.hardSeries = new[] { 1, 1, 2, 2, 2 };
            controller.timeShowing = 1.5f;
            controller.timeUntilShuffling = 1f;
            CactusVisualSetUp visual = Build.Add<CactusVisualSetUp>(go);
            visual.successSounds = Sounds("CactusSuccess");
            visual.failSounds = Sounds("CactusFail");
            Build.Add<CactusUIController>(go);
            return go;
        }

        static GameObject PumpWaterState()
        {
            GameObject go = new GameObject("PumpWaterState");
            Build.Add<PumpWaterMiniGame>(go);
            Build.Add<PumpWaterController>(go);
            PumpWaterVisualSetUp visual = Build.Add<PumpWaterVisualSetUp>(go);
            visual.speedCurve = AnimationCurve.Linear(-100f, 3f, 100f, 3f);
            visual.pumpSound = Sound("Pump");
            visual.panicSounds = Sounds("Panic1", "Panic2");
            Build.Add<PumpWaterUIController>(go);
            Build.Add<PumpWaterParameters>(go);
            return go;
        }

        static GameObject HorseshoeState()
        {
            GameObject go = new GameObject("HorseshoeState");
            Build.Add<HorseshoeMiniGame>(go);
            HorseshoeController controller = Build.Add<HorseshoeController>(go);
            controller.horseshoePrefab = Resources.Load(Pieces + "Horseshoe") as GameObject;
            controller.successSounds = Sounds("HorseshoeRing");
            controller.failSounds = Sounds("HorseshoeMiss");
            Build.Add<HorseshoeVisualSetUp>(go);
            Build.Add<HorseshoeUIController>(go);
            Build.Add<HorseshoeParameters>(go);
            return go;
        }

        // ---- shared UI parts ----

        // A popup plays "Win_In" and rests in "Win_Idle"; "Win_Out" plays on its trigger and its
        // event closes the popup (PopUpController.AnimationFinished).
        static AnimatorControllerDesc PopupAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Win_In" };
            d.states.Add(Build.State("Win_In", 0.5f, "Win_Idle"));
            d.states.Add(Build.State("Win_Idle", 1f, null, true));
            AnimatorStateDesc outState = Build.State("Win_Out", 0.5f);
            outState.events.Add(new AnimationEventDesc { time = 0.45f, function = "AnimationFinished", parameter = "Win_Out" });
            d.states.Add(outState);
            d.transitions.Add(Build.OnTrigger("Win_Out", "Win_Out"));
            return d;
        }

        // The win popup (title, reward, ContinueBtn) or the gameover one (title, ReplayBtn, QuitBtn).
        static GameObject Popup(bool win)
        {
            GameObject go = Build.Obj(win ? "WinUI" : "GameOverUI", null, Vector3.zero, null, UILayer);
            Build.Animator(go, PopupAnimator());
            PopUpController popup = Build.Add<PopUpController>(go);
            popup.OnEnableSound = Sound(win ? "Win" : "Lose");
            popup.delayedSounds = Sounds(win ? "WinVoice" : "LoseVoice");
            Build.Label(win ? "WinTitle" : "GameOverTitle", go.transform, win ? "You win!" : "Game over", new Vector3(0f, 80f, 0f));
            if (win)
            {
                popup.rewardLabel = Build.Label("Reward", go.transform, "", new Vector3(0f, 20f, 0f));
                UI.Button("ContinueBtn", go.transform).transform.localPosition = new Vector3(0f, -80f, 0f);
            }
            else
            {
                UI.Button("ReplayBtn", go.transform).transform.localPosition = new Vector3(-80f, -80f, 0f);
                UI.Button("QuitBtn", go.transform).transform.localPosition = new Vector3(80f, -80f, 0f);
            }
            return go;
        }

        // The back button rests shown; "Hide" and "Show" move it between "ButtonHiding" and "ButtonShowing".
        static Animator BackBtn(Transform parent)
        {
            GameObject b = UI.Button("BackBtn", parent);
            b.transform.localPosition = new Vector3(-560f, 300f, 0f);
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "ButtonShowing" };
            d.states.Add(Build.State("ButtonShowing", 1f, null, true));
            d.states.Add(Build.State("ButtonHide", 0.3f, "ButtonHiding"));
            d.states.Add(Build.State("ButtonHiding", 1f, null, true));
            d.states.Add(Build.State("ButtonShow", 0.3f, "ButtonShowing"));
            d.transitions.Add(Build.OnTrigger("Hide", "ButtonHide"));
            d.transitions.Add(Build.OnTrigger("Show", "ButtonShow"));
            return Build.Animator(b, d);
        }

        // 3, 2, 1, Go! Its end raises OnCountDownFinished.
        static GameObject CountDown(Transform parent, bool active)
        {
            GameObject go = Build.Obj("GetReady", parent, Vector3.zero, null, UILayer);
            CountDownController countDown = Build.Add<CountDownController>(go);
            string[] texts = { "3", "2", "1", "Go!" };
            countDown.labels = new GameObject[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                countDown.labels[i] = Build.Label("Count" + texts[i], go.transform, texts[i]).gameObject;
            countDown.timeFrames = new[] { 1f, 1f, 1f, 0.5f };
            go.SetActive(active);
            return go;
        }

        static GameObject Group(string name, Transform parent, bool active = true)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, UILayer);
            go.SetActive(active);
            return go;
        }

        static GameObject[] Icons(string name, Transform parent, int count)
        {
            GameObject[] icons = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                icons[i] = Build.Obj(name + i, parent, new Vector3(40f * i, 0f, 0f), null, UILayer);
                icons[i].AddComponent<UISprite>().spriteName = name;
            }
            return icons;
        }

        static GameObject Root(string name)
        {
            GameObject go = Build.Obj(name, null, Vector3.zero, null, UILayer);
            go.AddComponent<UIPanel>();
            return go;
        }

        // ---- UIs ----

        static GameObject ShootingUI()
        {
            GameObject go = Root("ShootingUI");
            ShootingReferenceUI ui = Build.Add<ShootingReferenceUI>(go);
            ui.getReadyUI = CountDown(go.transform, false);
            ui.minigameUI = Group("MinigameUI", go.transform, false);
            ui.timer = Build.Add<TimerController>(Build.Obj("Timer", ui.minigameUI.transform, new Vector3(0f, 300f, 0f), null, UILayer));
            ui.timer.label = Build.Label("TimerLabel", ui.timer.transform, "");
            ui.lifeCount = Group("LifeCount", go.transform, false);
            ui.lifes = Icons("Life", ui.lifeCount.transform, 3);
            ui.noLifes = Icons("NoLife", ui.lifeCount.transform, 3);
            ui.BackButton = BackBtn(go.transform);
            ui.goodPrefab = Build.Obj("GoodHit", null, Vector3.zero, null, UILayer);
            ui.goodPrefab.AddComponent<ParticleSystem>();
            ui.badPrefab = Build.Obj("BadHit", null, Vector3.zero, null, UILayer);
            ui.badPrefab.AddComponent<ParticleSystem>();
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        static GameObject CactusUI()
        {
            GameObject go = Root("CactusUI");
            CactusReferenceUI ui = Build.Add<CactusReferenceUI>(go);
            ui.getReadyUI = CountDown(go.transform, false);
            ui.triesCounter = Group("TriesCounter", go.transform, false);
            ui.RemainingCactuses = Icons("RemainingCactus", ui.triesCounter.transform, 5);
            ui.FailedCactuses = Icons("FailedCactus", ui.triesCounter.transform, 5);
            ui.DoneCactuses = Icons("DoneCactus", ui.triesCounter.transform, 5);
            ui.BackButton = BackBtn(go.transform);
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        // The tank's bar, the handle dragged up and down to pump (PumpHandle), the hint hand, and
        // a button per hole that follows its stopper over the scene (StopperUI0..); the countdown
        // runs as the HUD comes up.
        static GameObject PumpWaterUI()
        {
            GameObject go = Root("PumpWaterUI");
            PumpWaterReferenceUI ui = Build.Add<PumpWaterReferenceUI>(go);
            CountDown(go.transform, true);
            ui.progressBarBackg = Build.Obj("ProgressBarBackground", go.transform, new Vector3(500f, 0f, 0f), null, UILayer);
            ui.progressBar = Build.Obj("ProgressBar", ui.progressBarBackg.transform, Vector3.zero, null, UILayer).AddComponent<UISprite>();
            ui.progressBarRock = Build.Obj("ProgressBarRock", ui.progressBarBackg.transform, Vector3.zero, null, UILayer);
            ui.progressBarRockBrillo = Build.Obj("ProgressBarRockBrillo", ui.progressBarBackg.transform, Vector3.zero, null, UILayer);
            ui.particleBrillo = Build.Obj("ParticleBrillo", ui.progressBarBackg.transform, Vector3.zero, null, UILayer).AddComponent<ParticleSystem>();
            ui.particleBrilloTransform = ui.particleBrillo.transform;
            ui.minHeight = Build.Obj("MinHeight", ui.progressBarBackg.transform, new Vector3(0f, -200f, 0f), null, UILayer).transform;
            ui.maxHeight = Build.Obj("MaxHeight", ui.progressBarBackg.transform, new Vector3(0f, 200f, 0f), null, UILayer).transform;
            UI.Button("PumpHandle", go.transform).transform.localPosition = new Vector3(0f, -200f, 0f);
            ui.handHelper = Group("HandHelper", go.transform, false);
            ui.BackButton = BackBtn(go.transform);
            ui.stopperUIs = new RenderOverObject[4];
            for (int i = 0; i < ui.stopperUIs.Length; i++)
            {
                GameObject b = UI.Button("StopperUI" + i, go.transform);
                ui.stopperUIs[i] = Build.Add<RenderOverObject>(b);
                ui.stopperUIs[i].uiSprite = b.GetComponent<UISprite>();
                StopperUIBehaviour stopperUI = Build.Add<StopperUIBehaviour>(b);
                stopperUI.loopTween = b.AddComponent<TweenScale>();
                stopperUI.entryTween = b.AddComponent<TweenScale>();
            }
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        // The slingshot (SlingshotBtn) is pulled back and let go; the counter shows the shoes left.
        static GameObject HorseshoeUI()
        {
            GameObject go = Root("HorseshoeUI");
            HorseshoeReferenceUI ui = Build.Add<HorseshoeReferenceUI>(go);
            ui.getReadyUI = CountDown(go.transform, false);
            ui.counter = Group("Counter", go.transform, false);
            ui.counterLabel = Build.Label("HorseshoeCounter", ui.counter.transform, "");
            ui.handTutorial = Group("HandTutorial", go.transform, false);
            ui.BackButton = BackBtn(go.transform);
            GameObject sling = UI.Button("SlingshotBtn", go.transform);
            sling.transform.localPosition = new Vector3(300f, -200f, 0f);
            SlingshotUI slingshot = Build.Add<SlingshotUI>(sling);
            slingshot.aimingLoop = sling.AddComponent<AudioSource>();
            slingshot.aimingLoop.clip = Sound("Aiming");
            slingshot.pitchCurve = AnimationCurve.Linear(0f, 1f, 1f, 2f);
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        // ---- pieces ----

        static GameObject Target(string name, ShootingTargetBehaviour.Side side)
        {
            GameObject go = new GameObject(name);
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
            Animated(go);
            go.AddComponent<RootMotion.FinalIK.LookAtIK>();
            return go;
        }

        static GameObject Stopper()
        {
            GameObject go = new GameObject("Stopper");
            StopperBehaviour stopper = Build.Add<StopperBehaviour>(go);
            stopper.animController = Animated(go);
            stopper.sphereCollider = go.AddComponent<SphereCollider>();
            stopper.sphereCollider.radius = 0.3f;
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
            shoe.cacheRigidbody.isKinematic = true;
            go.AddComponent<SphereCollider>().radius = 0.05f;
            shoe.cacheAnimator = Animated(go);
            shoe.trail = go.AddComponent<TrailRenderer>();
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
            stick.animController = Animated(go);
            stick.myCollider = Build.Box(go, new Vector3(0.4f, 0.5f, 0.4f), new Vector3(0f, 0.25f, 0f));
            stick.successParticle = Build.Obj("Success", go.transform).AddComponent<ParticleSystem>();
            stick.outTrigger = "Out";
            stick.outAnimation = "Clavo";
            return go;
        }
    }
}
