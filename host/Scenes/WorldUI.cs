// The "UI Root" of both worlds: UIController, its UI camera and panel, the main menu
// (PetLevelMenuController and its buttons) and the dark background.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class WorldUI
    {
        // A UI root with its panel, far above the world (so no ray from the main camera reaches
        // its colliders), and its camera (returned), which sees the UI layer only.
        internal static Camera Root(string name)
        {
            GameObject root = Build.Obj(name, null, new Vector3(0f, 1000f, 0f), null, Build.UILayer);
            root.AddComponent<UIPanel>();
            // As NGUI's UIRoot: a pixel of the UI is 2 / screen height, the ortho camera's view.
            root.transform.localScale = Vector3.one * (2f / Screen.height);
            GameObject cam = Build.Obj("Camera", root.transform, Vector3.zero, null, Build.UILayer);
            Camera uiCamera = cam.AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = 1f;
            uiCamera.cullingMask = 1 << Build.UILayer;
            cam.AddComponent<UICamera>();
            return uiCamera;
        }

        // The dark background rests hidden in "BackgroundHiding"; "Show" and "Hide" play
        // "BackgroundShow" and "BackgroundHide".
        internal static Animator DarkBackground(Transform root)
        {
            GameObject dark = Build.Obj("DarkBackGround", root, Vector3.zero, null, Build.UILayer);
            dark.AddComponent<UIPanel>().depth = 1;
            Animator background = Build.Animator(dark, Build.TwoWay("BackgroundHiding", "BackgroundShow", "BackgroundShowing", "BackgroundHide", 0.3f));
            Build.Add<DarkBackgroundController>(dark);
            return background;
        }

        // The HUD buttons' animator (Build.ButtonAnimator), shown by default (UIController's
        // PreHideMainUI jumps it to ButtonHiding), so a button whose animator comes back on is
        // shown: the shown button's clip holds its collider on, the hidden one's off;
        // DisableAllButtons stops the animator with it.
        public static AnimatorControllerDesc HudButtonAnimator()
        {
            AnimatorControllerDesc d = Build.ButtonAnimator();
            d.defaultState = "ButtonShowing";
            d.states.Find(s => s.name == "ButtonShowing").colliderEnabled = true;
            d.states.Find(s => s.name == "ButtonHiding").colliderEnabled = false;
            return d;
        }

        // A button with the HUD buttons' animator; the info button's "ShowButtons" and
        // "HideButtons" open and close its sub-menu, whose buttons (its children, with no animator
        // of their own) take clicks only while it is open.
        static GameObject Button(string name, Transform parent, Vector3 position, bool info = false, bool sub = false)
        {
            GameObject b = Build.Obj(name, parent, position, null, Build.UILayer);
            if (!sub)
            {
                AnimatorControllerDesc d = HudButtonAnimator();
                if (info)
                {
                    AnimatorStateDesc open = Build.State("ButtonsOpen", 1f, null, true);
                    open.childCollidersEnabled = true;
                    d.states.Add(open);
                    d.states.Find(s => s.name == "ButtonShowing").childCollidersEnabled = false;
                    d.states.Find(s => s.name == "ButtonHiding").childCollidersEnabled = false;
                    d.transitions.Add(Build.OnTrigger("ShowButtons", "ButtonsOpen", "ButtonShowing"));
                    d.transitions.Add(Build.OnTrigger("HideButtons", "ButtonShowing", "ButtonsOpen"));
                }
                Build.Animator(b, d);
            }
            Build.Box(b, new Vector3(100f, 100f, 1f)).enabled = !sub;
            Build.Add<UIEventsLauncher>(b);
            b.AddComponent<UISprite>().spriteName = name;
            return b;
        }

        public static UIController Create(Camera camera3D)
        {
            Camera uiCamera = Root("UI Root");
            Transform root = uiCamera.transform.parent;

            GameObject main = Build.Obj("MainUI", root, Vector3.zero, null, Build.UILayer);
            main.AddComponent<UIPanel>();
            PetLevelMenuController menu = Build.Add<PetLevelMenuController>(main);
            menu.YoutubeBtn = Button("YoutubeBtn", main.transform, new Vector3(-560f, 300f, 0f));
            menu.InfoBtn = Button("InfoBtn", main.transform, new Vector3(560f, 300f, 0f), true);
            menu.WebBtn = Button("WebBtn", menu.InfoBtn.transform, new Vector3(0f, -110f, 0f), sub: true);
            menu.SettingsBtn = Button("SettingsBtn", menu.InfoBtn.transform, new Vector3(0f, -220f, 0f), sub: true);
            menu.SnackBtn = Button("SnackBtn", main.transform, new Vector3(-560f, -300f, 0f));
            GameObject glow = Build.Obj("SnackGlow", menu.SnackBtn.transform, Vector3.zero, null, Build.UILayer);
            AnimatorControllerDesc glowing = Build.Controller("SnackPassive", "Ussing", Build.State("SnackUssing", 1f, null, true));
            glowing.transitions.Add(Build.OnTrigger("Passive", "SnackPassive"));
            Build.Animator(glow, glowing);
            UILabel snackCount = Build.Label("SnackCounter", menu.SnackBtn.transform, "x0", new Vector3(60f, 0f, 0f));
            // "Missions": CurrentMissionUIController finds its animator by that name.
            menu.MissionsBtn = Button("Missions", main.transform, new Vector3(0f, 300f, 0f));
            menu.MissionsBtn.AddComponent<UIPlaySound>();
            menu.MissionLabelDescriptions = Build.Label("MissionLabelDescriptions", menu.MissionsBtn.transform, "", new Vector3(0f, -80f, 0f)).gameObject;
            menu.CameraBtn = Button("CameraBtn", main.transform, new Vector3(560f, -300f, 0f));
            menu.GaleryBtn = Button("GaleryBtn", main.transform, new Vector3(440f, -300f, 0f));
            Prefabs.Menus.Photo(menu.CameraBtn, root);

            Animator background = DarkBackground(root);

            UIController ui = Build.Add<UIController>(root.gameObject);
            ui.petLevelMenu = menu;
            ui.UICamera = uiCamera;
            ui.panel = root.GetComponent<UIPanel>();
            ui.mainUI = main;
            ui.background = background;
            ui.dragTrailPrefab = Resources.Load("Prefabs/Effects/DragTrail") as GameObject;
            ui.menuInSound = Build.Asset<AudioClip>("Sounds/UI/MenuIn");
            ui.menuOutSound = Build.Asset<AudioClip>("Sounds/UI/MenuOut");

            GameObject snacks = Build.Obj("SnackManager", null, Vector3.zero);
            SnackManager snackManager = Build.Add<SnackManager>(snacks);
            snackManager.cameraUI = uiCamera.GetComponent<UICamera>();
            snackManager.camera3D = camera3D;
            snackManager.SnackParent = Build.Obj("SnackParent", root, Vector3.zero, null, Build.UILayer).transform;
            snackManager.SnackCounterPrefab = Resources.Load("Prefabs/UI/SnackCounter") as GameObject;
            snackManager.LabelToView = snackCount;
            snackManager.selbevelSnackSounds = new[] { Build.Asset<AudioClip>("Sounds/Selbevel/Snack1"), Build.Asset<AudioClip>("Sounds/Selbevel/Snack2") };
            snackManager.selbevelSnackTune = Build.Asset<AudioClip>("Sounds/Selbevel/SnackTune");
            return ui;
        }
    }
}
