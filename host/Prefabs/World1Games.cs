// World 1's mini-games: their states (Prefabs/PetStatePrefabs/<Game>State), their UIs
// (Prefabs/UI/<Game>UI: countdown, timer, win and gameover popups, back button) and the pieces
// the scene's launchers and spawners instantiate (barrels, ghosts, hideouts and what hides in them).
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class World1Games
    {
        const int UILayer = 5;
        public const string Pieces = "Prefabs/World1Games/";

        public static void Register()
        {
            Builders.Prefab(Scenes.World.StatePrefabs + "BarrelsState", BarrelsState);
            Builders.Prefab(Scenes.World.StatePrefabs + "LightingFireState", LightingFireState);
            Builders.Prefab(Scenes.World.StatePrefabs + "WhackAGhostState", WhackAGhostState);
            Builders.Prefab(Scenes.World.StatePrefabs + "FindingSelbevelState", FindingSelbevelState);
            Builders.Prefab("Prefabs/UI/BarrelsUI", BarrelsUI);
            Builders.Prefab("Prefabs/UI/LightingFireUI", LightingFireUI);
            Builders.Prefab("Prefabs/UI/WhackAGhostUI", WhackAGhostUI);
            Builders.Prefab("Prefabs/UI/FindingSelbevelUI", FindingSelbevelUI);
            Builders.Prefab(Pieces + "Barrel", () => Barrel("Barrel", BarrelBehaviour.BarrelType.Low));
            Builders.Prefab(Pieces + "BarrelHigh", () => Barrel("BarrelHigh", BarrelBehaviour.BarrelType.High));
            Builders.Prefab(Pieces + "BarrelTNT", () => Barrel("BarrelTNT", BarrelBehaviour.BarrelType.TNT));
            Builders.Prefab(Pieces + "Ghost", () => Ghost("Ghost"));
            Builders.Prefab(Pieces + "RareGhost", () => Ghost("RareGhost"));
            Builders.Prefab(Pieces + "BossGhost", () => Ghost("BossGhost"));
            Builders.Prefab(Pieces + "GhostFinder", GhostFinder);
            Builders.Prefab(Pieces + "Hideout", () => Animated("Hideout", "Shaking"));
            Builders.Prefab(Pieces + "SelbevelFound", () => Animated("SelbevelFound", "Anim", "Lose"));
            Builders.Prefab(Pieces + "StickFound", () => Animated("StickFound", "Anim", "Lose"));
            Builders.Prefab(Pieces + "SelbevelStickFound", () => Animated("SelbevelStickFound", "Anim", "Lose"));
        }

        static AudioClip Sound(string name) { return Build.Asset<AudioClip>("Sounds/MiniGames/" + name); }

        // ---- states ----

        static GameObject BarrelsState()
        {
            GameObject go = new GameObject("BarrelsState");
            Build.Add<BarrelsMiniGame>(go);
            Build.Add<BarrelsController>(go).BarrelsSound = Sound("Barrels");
            Build.Add<BarrelsVisualSetUp>(go);
            Build.Add<BarrelsUIController>(go).barrelTNT = Resources.Load(Pieces + "BarrelTNT") as GameObject;
            Build.Add<BarrelsParameters>(go);
            return go;
        }

        static GameObject LightingFireState()
        {
            GameObject go = new GameObject("LightingFireState");
            Build.Add<LightingFireMiniGame>(go);
            LightingFireController controller = Build.Add<LightingFireController>(go);
            controller.LogroOne = Sound("LogroOne");
            controller.LogroTwo = Sound("LogroTwo");
            controller.LogroThree = Sound("LogroThree");
            Build.Add<LightingFireVisualSetUp>(go);
            Build.Add<LightingFireUIController>(go);
            Build.Add<LightingFireParameters>(go);
            return go;
        }

        static GameObject WhackAGhostState()
        {
            GameObject go = new GameObject("WhackAGhostState");
            Build.Add<WhackAGhostMiniGame>(go);
            Build.Add<WhackAGhostController>(go);
            WhackAGhostVisualSetUp visual = Build.Add<WhackAGhostVisualSetUp>(go);
            visual.darkGradient = Build.Asset<Texture2D>("Gradients/DarkGradient1");
            visual.ggghostsSounds = new[] { Sound("Ghosts1"), Sound("Ghosts2") };
            visual.scaredRunaway = Sound("ScaredRunaway");
            Build.Add<WhackAGhostUIController>(go);
            Build.Add<WhackAGhostParameters>(go).survivalTime = 20f;
            return go;
        }

        static GameObject FindingSelbevelState()
        {
            GameObject go = new GameObject("FindingSelbevelState");
            Build.Add<FindingSelbevelMiniGame>(go);
            Build.Add<FindingSelbevelController>(go).ghostFinderPrefab = Resources.Load(Pieces + "GhostFinder") as GameObject;
            Build.Add<FindingSelbevelVisualSetUp>(go).darkGradient = Build.Asset<Texture2D>("Gradients/DarkGradient1");
            Build.Add<FindingSelbevelUIController>(go);
            Build.Add<FindingSelbevelParameters>(go);
            return go;
        }

        // ---- shared UI parts ----

        // A popup rests in "Win_In" then "Win_Idle"; "Win_Out" plays on its trigger and its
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
            popup.delayedSounds = new[] { Sound(win ? "WinVoice" : "LoseVoice") };
            Build.Label(win ? "WinTitle" : "GameOverTitle", go.transform, win ? "Well done!" : "Game over", new Vector3(0f, 80f, 0f));
            if (win)
            {
                popup.OnEnableSound = Sound("Win");
                popup.rewardLabel = Build.Label("Reward", go.transform, "", new Vector3(0f, 20f, 0f));
                UI.Button("ContinueBtn", go.transform).transform.localPosition = new Vector3(0f, -80f, 0f);
            }
            else
            {
                popup.OnEnableSound = Sound("Lose");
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

        // 3, 2, 1, Go! (inactive until the game's getReady shows it).
        static GameObject CountDown(string name, Transform parent)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, UILayer);
            CountDownController countDown = Build.Add<CountDownController>(go);
            string[] texts = { "3", "2", "1", "Go!" };
            countDown.labels = new GameObject[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                countDown.labels[i] = Build.Label("Count" + texts[i], go.transform, texts[i]).gameObject;
            countDown.timeFrames = new[] { 1f, 1f, 1f, 0.5f };
            go.SetActive(false);
            return go;
        }

        static TimerController Timer(Transform parent)
        {
            GameObject go = Build.Obj("Timer", parent, new Vector3(0f, 300f, 0f), null, UILayer);
            TimerController timer = Build.Add<TimerController>(go);
            timer.label = Build.Label("TimerLabel", go.transform, "");
            return timer;
        }

        // A hint arrow: "Ok" plays its highlight, whose event reports "arrown_righ02" ended.
        static GameObject Arrow(string name, Transform parent, string text)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, UILayer);
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "arrown_righ01" };
            d.states.Add(Build.State("arrown_righ01", 1f, null, true));
            AnimatorStateDesc ok = Build.State("arrown_righ03", 0.6f);
            ok.events.Add(new AnimationEventDesc { time = 0.55f, function = "AnimationFinished", parameter = "arrown_righ02" });
            d.states.Add(ok);
            d.transitions.Add(Build.OnTrigger("Ok", "arrown_righ03"));
            Build.Animator(go, d);
            Build.Add<AnimatorController>(go);
            Build.Add<AnimationEventLauncher>(go);
            go.AddComponent<UISprite>().spriteName = name;
            Build.Label(name + "Label", go.transform, text);
            return go;
        }

        static GameObject Root(string name)
        {
            GameObject go = Build.Obj(name, null, Vector3.zero, null, UILayer);
            go.AddComponent<UIPanel>();
            return go;
        }

        static GameObject Group(string name, Transform parent, bool active = true)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, UILayer);
            go.SetActive(active);
            return go;
        }

        // ---- UIs ----

        static GameObject BarrelsUI()
        {
            GameObject go = Root("BarrelsUI");
            BarrelsReferenceUI ui = Build.Add<BarrelsReferenceUI>(go);
            ui.panel = go.GetComponent<UIPanel>();
            ui.getReadyUI = CountDown("GetReady", go.transform);
            ui.minigameUI = Group("MinigameUI", go.transform, false);
            ui.timer = Timer(ui.minigameUI.transform);
            GameObject tap = Group("TapLabel", go.transform, false);
            ui.tapLabel = Build.Add<RenderOverObject>(tap);
            ui.tapLabel.uiSprite = tap.AddComponent<UISprite>();
            ui.tapLabel.screenOffset = new Vector3(0f, -0.1f, 0f);
            Build.Label("TapText", tap.transform, "Tap the TNT!");
            ui.BackButton = BackBtn(go.transform);
            ui.arrowUpPrefab = Arrow("ArrowUp", null, "Jump!");
            ui.arrowDownPrefab = Arrow("ArrowDown", null, "Duck!");
            ui.arrowUpPrefab.AddComponent<BarrelArrowHelper>();
            ui.arrowDownPrefab.AddComponent<BarrelArrowHelper>();
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        static GameObject LightingFireUI()
        {
            GameObject go = Root("LightingFireUI");
            LightingFireReferenceUI ui = Build.Add<LightingFireReferenceUI>(go);
            ui.progressBarBackg = Build.Obj("ProgressBarBackground", go.transform, new Vector3(0f, -300f, 0f), null, UILayer);
            ui.progressBarBackg.AddComponent<BoxCollider2D>().size = new Vector2(400f, 40f);
            ui.progressBar = Build.Obj("ProgressBar", ui.progressBarBackg.transform, Vector3.zero, null, UILayer).AddComponent<UISprite>();
            ui.particleLine = Build.Obj("ParticleLine", ui.progressBarBackg.transform, Vector3.zero, null, UILayer).AddComponent<ParticleSystem>();
            ui.particleBlow = Build.Obj("ParticleBlow", go.transform, Vector3.zero, null, UILayer).AddComponent<ParticleSystem>();
            GameObject tap = Build.Obj("TapLabel", go.transform, new Vector3(0f, -220f, 0f), null, UILayer);
            ui.tapLabel = tap.AddComponent<UISprite>();
            ui.backButton = BackBtn(go.transform).gameObject;
            ui.arrowUp = Arrow("ArrowUp", go.transform, "Blow: swipe up");
            ui.arrowDown = Arrow("ArrowDown", go.transform, "Blow: swipe down");
            ui.arrowLeft = Arrow("ArrowLeft", go.transform, "Blow: swipe left");
            ui.arrowRight = Arrow("ArrowRight", go.transform, "Blow: swipe right");
            ui.arrowUpAnimator = ui.arrowUp.GetComponent<AnimatorController>();
            ui.arrowDownAnimator = ui.arrowDown.GetComponent<AnimatorController>();
            ui.arrowLeftAnimator = ui.arrowLeft.GetComponent<AnimatorController>();
            ui.arrowRightAnimator = ui.arrowRight.GetComponent<AnimatorController>();
            foreach (GameObject arrow in new[] { ui.arrowUp, ui.arrowDown, ui.arrowLeft, ui.arrowRight }) arrow.SetActive(false);
            ui.greenDots = new GameObject[3];
            for (int i = 0; i < 3; i++)
                ui.greenDots[i] = Build.Obj("GreenDot" + i, go.transform, new Vector3(-40f + 40f * i, -260f, 0f), null, UILayer);
            ui.countDown = CountDown("CountDown", go.transform);
            ui.timerSprite = Group("TimerSprite", go.transform);
            ui.timer = Timer(ui.timerSprite.transform);
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        static GameObject WhackAGhostUI()
        {
            GameObject go = Root("WhackAGhostUI");
            WhackAGhostReferenceUI ui = Build.Add<WhackAGhostReferenceUI>(go);
            ui.getReadyUI = CountDown("GetReady", go.transform);
            ui.minigameUI = Group("MinigameUI", go.transform, false);
            ui.timer = Timer(ui.minigameUI.transform);
            ui.BackButton = BackBtn(go.transform);
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        // The curtain ("Telon") closes over the scene while the pet hides and opens for the search;
        // its opening event starts the round (CurtainFindingAnimatorController.Opening).
        static AnimatorControllerDesc CurtainAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Telon - Abierto" };
            d.states.Add(Build.State("Telon - Abierto", 1f, null, true));
            d.states.Add(Build.State("Telon - Cerrandose", 0.8f, "Telon - Cerrado", false, 0f, "Closing"));
            d.states.Add(Build.State("Telon - Cerrado", 1f, null, true));
            d.states.Add(Build.State("Telon - Abriendose", 0.8f, "Telon - Abierto", false, 0.7f, "Opening"));
            d.transitions.Add(Build.OnTrigger("Close", "Telon - Cerrandose"));
            d.transitions.Add(Build.OnTrigger("Open", "Telon - Abriendose"));
            return d;
        }

        static GameObject FindingSelbevelUI()
        {
            GameObject go = Root("FindingSelbevelUI");
            FindingSelbevelReferenceUI ui = Build.Add<FindingSelbevelReferenceUI>(go);
            ui.curtain = Group("Curtain", go.transform, false);
            ui.curtain.AddComponent<UISprite>().spriteName = "Curtain";
            GameObject telon = Build.Obj("Telon", go.transform, Vector3.zero, null, UILayer);
            Build.Animator(telon, CurtainAnimator());
            CurtainFindingAnimatorController curtain = Build.Add<CurtainFindingAnimatorController>(telon);
            curtain.openSound = Sound("CurtainOpen");
            curtain.closeSound = Sound("CurtainClose");
            ui.curtainAnimator = curtain;
            ui.countDown = CountDown("CountDown", go.transform);
            ui.backButton = BackBtn(go.transform).gameObject;
            ui.OpenCurtain = curtain.openSound;
            ui.CloseCurtain = curtain.closeSound;
            ui.winUIprefab = Popup(true);
            ui.gameoverUIprefab = Popup(false);
            return go;
        }

        // ---- pieces ----

        // Rolls; TNT is tapped, and "Explode" plays as it goes.
        static GameObject Barrel(string name, BarrelBehaviour.BarrelType type)
        {
            GameObject go = new GameObject(name);
            Build.Box(go, Vector3.one);
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Rolling" };
            d.states.Add(Build.State("Rolling", 1f, null, true));
            d.states.Add(Build.State("Explode", 0.5f));
            d.transitions.Add(Build.OnTrigger("Explode", "Explode"));
            Build.Animator(go, d);
            Build.Add<BarrelBehaviour>(go).myType = type;
            return go;
        }

        // Flies at the pet; "Die" plays as a tapped ghost goes. The first ones show a tap hint.
        static GameObject Ghost(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<SphereCollider>().radius = 0.5f;
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Flying" };
            d.states.Add(Build.State("Flying", 1f, null, true));
            d.states.Add(Build.State("Dead", 0.5f));
            d.transitions.Add(Build.OnTrigger("Die", "Dead"));
            Build.Animator(go, d);
            GhostBehaviour ghost = Build.Add<GhostBehaviour>(go);
            ghost.animController = Build.Add<AnimatorController>(go);
            ghost.soundAppear = Sound("GhostAppear");
            ghost.tapLabel = Build.Label("TapHint", go.transform, "Tap!", new Vector3(0f, 0.8f, 0f)).gameObject;
            return go;
        }

        static GameObject GhostFinder()
        {
            GameObject go = new GameObject("GhostFinder");
            Build.Add<GhostFinderBehaviour>(go);
            return go;
        }

        // A hideout model or what hides in it: "Show" plays the first state (the hideout's
        // "Shaking" reports its end through AnimationEventLauncher), "Lose" the second.
        static GameObject Animated(string name, string show, string lose = null)
        {
            GameObject go = new GameObject(name);
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Rest" };
            d.states.Add(Build.State("Rest", 1f, null, true));
            AnimatorStateDesc s = Build.State(show, 1f);
            s.events.Add(new AnimationEventDesc { time = 0.95f, function = "AnimationFinished", parameter = show });
            d.states.Add(s);
            d.transitions.Add(Build.OnTrigger("Show", show));
            if (lose != null)
            {
                d.states.Add(Build.State(lose, 1f));
                d.transitions.Add(Build.OnTrigger("Lose", lose));
            }
            Build.Animator(go, d);
            Build.Add<AnimatorController>(go);
            Build.Add<AnimationEventLauncher>(go);
            return go;
        }
    }
}
