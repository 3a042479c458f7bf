// World 1's mini-games: their states (Prefabs/PetStatePrefabs/<Game>State), their UIs
// (Prefabs/UI/<Game>UI: countdown, timer, win and gameover popups, back button) and the pieces
// the scene's launchers and spawners instantiate (barrels, ghosts, hideouts and what hides in them).
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    /// <summary>
    /// Builds World 1's mini-game prefabs. Each state and UI gets the same layout: a PetStates or
    /// UI.Panel root, with its sounds, parameters and templates wired onto the components placed
    /// there.
    /// </summary>
    static class World1Games
    {
        /// <summary>
        /// Public so code outside this class can load the same pieces. Every Resources.Load below
        /// builds its path from this prefix, so it must match the paths registered in Register.
        /// </summary>
        public const string Pieces = "Prefabs/World1Games/";
        /// <summary>
        /// Shared by all four win popups.
        /// </summary>
        const string WinTitle = "Well done!";

        /// <summary>
        /// Pairs each resource path with the method that builds its prefab. The state, UI and piece
        /// paths follow three separate prefixes: Scenes.World.StatePrefabs, Prefabs/UI/ and Pieces.
        /// </summary>
        public static void Register()
        {
            // The state paths end in "<Game>State", and each state's builder method is named to
            // match.
            Builders.Prefab(Scenes.World.StatePrefabs + "BarrelsState", BarrelsState);
            Builders.Prefab(Scenes.World.StatePrefabs + "LightingFireState", LightingFireState);
            Builders.Prefab(Scenes.World.StatePrefabs + "WhackAGhostState", WhackAGhostState);
            Builders.Prefab(Scenes.World.StatePrefabs + "FindingSelbevelState", FindingSelbevelState);
            Builders.Prefab("Prefabs/UI/BarrelsUI", BarrelsUI);
            Builders.Prefab("Prefabs/UI/LightingFireUI", LightingFireUI);
            Builders.Prefab("Prefabs/UI/WhackAGhostUI", WhackAGhostUI);
            Builders.Prefab("Prefabs/UI/FindingSelbevelUI", FindingSelbevelUI);
            // The three barrel prefabs share one builder and differ only in object name and
            // BarrelType. The lambda defers the call until the builder is invoked.
            Builders.Prefab(Pieces + "Barrel", () => Barrel("Barrel", BarrelBehaviour.BarrelType.Low));
            Builders.Prefab(Pieces + "BarrelHigh", () => Barrel("BarrelHigh", BarrelBehaviour.BarrelType.High));
            Builders.Prefab(Pieces + "BarrelTNT", () => Barrel("BarrelTNT", BarrelBehaviour.BarrelType.TNT));
            // The normal, rare and boss ghosts are identical here apart from their object names.
            Builders.Prefab(Pieces + "Ghost", () => Ghost("Ghost"));
            Builders.Prefab(Pieces + "RareGhost", () => Ghost("RareGhost"));
            Builders.Prefab(Pieces + "BossGhost", () => Ghost("BossGhost"));
            Builders.Prefab(Pieces + "GhostFinder", GhostFinder);
            // The hideout has a show state only; the three found variants also get the "Lose"
            // state through the third argument.
            Builders.Prefab(Pieces + "Hideout", () => Animated("Hideout", "Shaking"));
            Builders.Prefab(Pieces + "SelbevelFound", () => Animated("SelbevelFound", "Anim", "Lose"));
            Builders.Prefab(Pieces + "StickFound", () => Animated("StickFound", "Anim", "Lose"));
            Builders.Prefab(Pieces + "SelbevelStickFound", () => Animated("SelbevelStickFound", "Anim", "Lose"));
        }

        /// <summary>
        /// Routes every clip lookup through MiniGameUI.Sound, so both worlds resolve sound names
        /// the same way.
        /// </summary>
        static AudioClip Sound(string name) { return MiniGameUI.Sound(name); }

        // ---- states ----

        static GameObject BarrelsState()
        {
            // GetComponent below relies on PetStates.Create having attached the four component
            // types named in its type arguments.
            GameObject go = PetStates.Create<BarrelsMiniGame, BarrelsController, BarrelsVisualSetUp, BarrelsUIController>("BarrelsState");
            go.GetComponent<BarrelsController>().BarrelsSound = Sound("Barrels");
            // Loaded by the same path string that Register uses for the TNT piece, so renaming one
            // path means renaming the other.
            go.GetComponent<BarrelsUIController>().barrelTNT = Resources.Load(Pieces + "BarrelTNT") as GameObject;
            // Attached with no field set, unlike WhackAGhostParameters, which sets survivalTime.
            Build.Add<BarrelsParameters>(go);
            return go;
        }

        static GameObject LightingFireState()
        {
            GameObject go = PetStates.Create<LightingFireMiniGame, LightingFireController, LightingFireVisualSetUp, LightingFireUIController>("LightingFireState");
            LightingFireController controller = go.GetComponent<LightingFireController>();
            // Three separate clips, one per field on the controller.
            controller.LogroOne = Sound("LogroOne");
            controller.LogroTwo = Sound("LogroTwo");
            controller.LogroThree = Sound("LogroThree");
            Build.Add<LightingFireParameters>(go);
            return go;
        }

        static GameObject WhackAGhostState()
        {
            GameObject go = PetStates.Create<WhackAGhostMiniGame, WhackAGhostController, WhackAGhostVisualSetUp, WhackAGhostUIController>("WhackAGhostState");
            WhackAGhostVisualSetUp visual = go.GetComponent<WhackAGhostVisualSetUp>();
            // The same gradient texture is used again by FindingSelbevelState.
            visual.darkGradient = Build.Asset<Texture2D>("Gradients/DarkGradient1");
            // Holds the two ghost sound clips in the order Ghosts1, Ghosts2.
            visual.ggghostsSounds = new[] { Sound("Ghosts1"), Sound("Ghosts2") };
            visual.scaredRunaway = Sound("ScaredRunaway");
            // Build.Add returns the added component, which lets the survival time be set in one
            // chained expression.
            Build.Add<WhackAGhostParameters>(go).survivalTime = 20f;
            return go;
        }

        static GameObject FindingSelbevelState()
        {
            GameObject go = PetStates.Create<FindingSelbevelMiniGame, FindingSelbevelController, FindingSelbevelVisualSetUp, FindingSelbevelUIController>("FindingSelbevelState");
            // Gives the controller a GhostFinder template to create from, loaded by the path
            // Register gives that piece.
            go.GetComponent<FindingSelbevelController>().ghostFinderPrefab = Resources.Load(Pieces + "GhostFinder") as GameObject;
            go.GetComponent<FindingSelbevelVisualSetUp>().darkGradient = Build.Asset<Texture2D>("Gradients/DarkGradient1");
            Build.Add<FindingSelbevelParameters>(go);
            return go;
        }

        // ---- UI parts ----

        // A hint arrow: "Ok" plays its highlight, whose event reports "arrown_righ02" ended.
        static GameObject Arrow(string name, Transform parent, string text)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, Build.UILayer);
            // The controller rests in "arrown_righ01" until the "Ok" trigger moves it into the
            // 0.6-long "arrown_righ03" state.
            AnimatorControllerDesc d = Build.Controller("arrown_righ01", "Ok", Build.State("arrown_righ03", 0.6f));
            // The event sits at 0.55, just before the 0.6 state ends, so AnimationEventLauncher
            // reports the end while the clip is still on its last frame.
            Build.Event(d, "arrown_righ03", 0.55f, "AnimationFinished", "arrown_righ02");
            Build.Animator(go, d);
            // The AnimatorController component is what LightingFireUI later fetches for each
            // arrow.
            Build.Add<AnimatorController>(go);
            Build.Add<AnimationEventLauncher>(go);
            go.AddComponent<UISprite>().spriteName = name;
            // The label is a child named after the arrow, e.g. "ArrowUpLabel", and carries the
            // hint text.
            Build.Label(name + "Label", go.transform, text);
            return go;
        }

        // ---- UIs ----

        static GameObject BarrelsUI()
        {
            GameObject go = UI.Panel("BarrelsUI");
            BarrelsReferenceUI ui = Build.Add<BarrelsReferenceUI>(go);
            // Keeps a direct reference to the UIPanel that UI.Panel added to the same object.
            ui.panel = go.GetComponent<UIPanel>();
            ui.getReadyUI = MiniGameUI.CountDown("GetReady", go.transform);
            // The timer lives inside the MinigameUI group, so it shows or hides with that group.
            ui.minigameUI = MiniGameUI.Group("MinigameUI", go.transform, false);
            ui.timer = MiniGameUI.Timer(ui.minigameUI.transform);
            GameObject tap = MiniGameUI.Group("TapLabel", go.transform, false);
            // RenderOverObject takes the TapLabel's own sprite, and its screen offset of -0.1 in y
            // puts it just under whatever it follows.
            ui.tapLabel = Build.Add<RenderOverObject>(tap);
            ui.tapLabel.uiSprite = tap.AddComponent<UISprite>();
            ui.tapLabel.screenOffset = new Vector3(0f, -0.1f, 0f);
            Build.Label("TapText", tap.transform, "Tap the TNT!");
            ui.BackButton = MiniGameUI.BackBtn(go.transform);
            // These arrows get no parent, so they are templates held by the reference UI rather
            // than children of the panel, unlike the arrows in LightingFireUI.
            ui.arrowUpPrefab = Arrow("ArrowUp", null, "Jump!");
            ui.arrowDownPrefab = Arrow("ArrowDown", null, "Duck!");
            // Both arrow templates get a BarrelArrowHelper on top of the parts Arrow adds.
            ui.arrowUpPrefab.AddComponent<BarrelArrowHelper>();
            ui.arrowDownPrefab.AddComponent<BarrelArrowHelper>();
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            // The gameover popup is built without a title; only the win popup gets WinTitle.
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        static GameObject LightingFireUI()
        {
            GameObject go = UI.Panel("LightingFireUI");
            LightingFireReferenceUI ui = Build.Add<LightingFireReferenceUI>(go);
            ui.progressBarBackg = Build.Obj("ProgressBarBackground", go.transform, new Vector3(0f, -300f, 0f), null, Build.UILayer);
            // A 400 by 40 2D collider on the bar background, 300 units below the panel centre.
            ui.progressBarBackg.AddComponent<BoxCollider2D>().size = new Vector2(400f, 40f);
            ui.progressBar = Build.Obj("ProgressBar", ui.progressBarBackg.transform, Vector3.zero, null, Build.UILayer).AddComponent<UISprite>();
            ui.particleLine = Build.Obj("ParticleLine", ui.progressBarBackg.transform, Vector3.zero, null, Build.UILayer).AddComponent<ParticleSystem>();
            ui.particleBlow = Build.Obj("ParticleBlow", go.transform, Vector3.zero, null, Build.UILayer).AddComponent<ParticleSystem>();
            GameObject tap = Build.Obj("TapLabel", go.transform, new Vector3(0f, -220f, 0f), null, Build.UILayer);
            ui.tapLabel = tap.AddComponent<UISprite>();
            // BackBtn returns a component; this UI stores its GameObject, while BarrelsUI stores
            // the component itself.
            ui.backButton = MiniGameUI.BackBtn(go.transform).gameObject;
            // Unlike in BarrelsUI, the four arrows here are children of the panel.
            ui.arrowUp = Arrow("ArrowUp", go.transform, "Blow: swipe up");
            ui.arrowDown = Arrow("ArrowDown", go.transform, "Blow: swipe down");
            ui.arrowLeft = Arrow("ArrowLeft", go.transform, "Blow: swipe left");
            ui.arrowRight = Arrow("ArrowRight", go.transform, "Blow: swipe right");
            // Caches each arrow's AnimatorController, which Arrow attached, so it need not be
            // looked up again later.
            ui.arrowUpAnimator = ui.arrowUp.GetComponent<AnimatorController>();
            ui.arrowDownAnimator = ui.arrowDown.GetComponent<AnimatorController>();
            ui.arrowLeftAnimator = ui.arrowLeft.GetComponent<AnimatorController>();
            ui.arrowRightAnimator = ui.arrowRight.GetComponent<AnimatorController>();
            // All four arrows start inactive inside the saved prefab.
            foreach (GameObject arrow in new[] { ui.arrowUp, ui.arrowDown, ui.arrowLeft, ui.arrowRight }) arrow.SetActive(false);
            ui.greenDots = new GameObject[3];
            for (int i = 0; i < 3; i++)
                ui.greenDots[i] = Build.Obj("GreenDot" + i, go.transform, new Vector3(-40f + 40f * i, -260f, 0f), null, Build.UILayer);
            ui.countDown = MiniGameUI.CountDown("CountDown", go.transform);
            // Created without the false argument that the MinigameUI groups elsewhere pass, and
            // holds the timer.
            ui.timerSprite = MiniGameUI.Group("TimerSprite", go.transform);
            ui.timer = MiniGameUI.Timer(ui.timerSprite.transform);
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        static GameObject WhackAGhostUI()
        {
            GameObject go = UI.Panel("WhackAGhostUI");
            WhackAGhostReferenceUI ui = Build.Add<WhackAGhostReferenceUI>(go);
            ui.getReadyUI = MiniGameUI.CountDown("GetReady", go.transform);
            ui.minigameUI = MiniGameUI.Group("MinigameUI", go.transform, false);
            ui.timer = MiniGameUI.Timer(ui.minigameUI.transform);
            ui.BackButton = MiniGameUI.BackBtn(go.transform);
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        static GameObject FindingSelbevelUI()
        {
            GameObject go = UI.Panel("FindingSelbevelUI");
            FindingSelbevelReferenceUI ui = Build.Add<FindingSelbevelReferenceUI>(go);
            // A sprite group named "Curtain", kept apart from the animated "Telon" object below.
            ui.curtain = MiniGameUI.Group("Curtain", go.transform, false);
            ui.curtain.AddComponent<UISprite>().spriteName = "Curtain";
            GameObject telon = Build.Obj("Telon", go.transform, Vector3.zero, null, Build.UILayer);
            // Closes while the pet hides; its opening event starts the round (CurtainFindingAnimatorController.Opening).
            Build.Animator(telon, MiniGameUI.Curtain(0.8f, 0.7f));
            CurtainFindingAnimatorController curtain = Build.Add<CurtainFindingAnimatorController>(telon);
            curtain.openSound = Sound("CurtainOpen");
            curtain.closeSound = Sound("CurtainClose");
            ui.curtainAnimator = curtain;
            ui.countDown = MiniGameUI.CountDown("CountDown", go.transform);
            ui.backButton = MiniGameUI.BackBtn(go.transform).gameObject;
            // Reuses the clips just assigned to the curtain's animator controller instead of
            // looking them up again.
            ui.OpenCurtain = curtain.openSound;
            ui.CloseCurtain = curtain.closeSound;
            ui.winUIprefab = MiniGameUI.Popup(true, WinTitle);
            ui.gameoverUIprefab = MiniGameUI.Popup(false);
            return go;
        }

        // ---- pieces ----

        // Rolls; TNT is tapped, and "Explode" plays as it goes.
        static GameObject Barrel(string name, BarrelBehaviour.BarrelType type)
        {
            GameObject go = new GameObject(name);
            // A unit box collider.
            Build.Box(go, Vector3.one);
            // Rests in "Rolling" until the "Explode" trigger plays the 0.5-long "Explode" state.
            Build.Animator(go, Build.Controller("Rolling", "Explode", Build.State("Explode", 0.5f)));
            // The only thing that sets the three barrel prefabs apart, besides the object name.
            Build.Add<BarrelBehaviour>(go).myType = type;
            return go;
        }

        // Flies at the pet; "Die" plays as a tapped ghost goes. The first ones show a tap hint.
        static GameObject Ghost(string name)
        {
            GameObject go = new GameObject(name);
            // A 0.5-radius sphere is the ghost's collider.
            go.AddComponent<SphereCollider>().radius = 0.5f;
            // Stays in "Flying" until "Die" moves it into the 0.5-long "Dead" state.
            Build.Animator(go, Build.Controller("Flying", "Die", Build.State("Dead", 0.5f)));
            GhostBehaviour ghost = Build.Add<GhostBehaviour>(go);
            ghost.animController = Build.Add<AnimatorController>(go);
            ghost.soundAppear = Sound("GhostAppear");
            // The hint sits 0.8 above the ghost, and it is stored as a GameObject so the behaviour
            // can switch it as a whole.
            ghost.tapLabel = Build.Label("TapHint", go.transform, "Tap!", new Vector3(0f, 0.8f, 0f)).gameObject;
            return go;
        }

        static GameObject GhostFinder()
        {
            // Holds only GhostFinderBehaviour: no collider, animator or sounds.
            GameObject go = new GameObject("GhostFinder");
            Build.Add<GhostFinderBehaviour>(go);
            return go;
        }

        // A hideout model or what hides in it: "Show" plays the first state (the hideout's
        // "Shaking" reports its end through AnimationEventLauncher), "Lose" the second.
        static GameObject Animated(string name, string show, string lose = null)
        {
            GameObject go = new GameObject(name);
            // Rests in "Rest"; the "Show" trigger plays the state named by show, which lasts 1.
            // For Hideout that state is "Shaking"; for the found pieces it is "Anim".
            AnimatorControllerDesc d = Build.Controller("Rest", "Show", Build.State(show, 1f));
            // Fires at 0.95 of the 1-long state and passes the state's own name. SelbevelFound,
            // for example, reports "Anim".
            Build.Event(d, show, 0.95f, "AnimationFinished", show);
            if (lose != null)
            {
                // Added after the event is set, so only the show state carries the
                // AnimationFinished event.
                d.states.Add(Build.State(lose, 1f));
                // The trigger is always called "Lose", whatever name the state has.
                d.transitions.Add(Build.OnTrigger("Lose", lose));
            }
            Build.Animator(go, d);
            Build.Add<AnimatorController>(go);
            Build.Add<AnimationEventLauncher>(go);
            return go;
        }
    }
}
