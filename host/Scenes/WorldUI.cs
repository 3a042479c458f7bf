// The "UI Root" of both worlds: UIController, its UI camera and panel, the main menu
// (PetLevelMenuController and its buttons) and the dark background.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class WorldUI
    {
        const int UILayer = 5;

        // NGUI buttons rest hidden in "ButtonHiding" and shown in "ButtonShowing"; "Show" and
        // "Hide" play "ButtonShow" and "ButtonHide" between them. The info button's
        // "ShowButtons" and "HideButtons" open and close its sub-menu.
        static AnimatorControllerDesc ButtonAnimator(bool info = false)
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "ButtonHiding" };
            d.states.Add(Build.State("ButtonHiding", 1f, null, true));
            d.states.Add(Build.State("ButtonShow", 0.3f, "ButtonShowing"));
            d.states.Add(Build.State("ButtonShowing", 1f, null, true));
            d.states.Add(Build.State("ButtonHide", 0.3f, "ButtonHiding"));
            d.transitions.Add(Build.OnTrigger("Show", "ButtonShow"));
            d.transitions.Add(Build.OnTrigger("Hide", "ButtonHide"));
            if (info)
            {
                d.states.Add(Build.State("ButtonsOpen", 1f, null, true));
                d.transitions.Add(Build.OnTrigger("ShowButtons", "ButtonsOpen", "ButtonShowing"));
                d.transitions.Add(Build.OnTrigger("HideButtons", "ButtonShowing", "ButtonsOpen"));
            }
            return d;
        }

        static AnimatorControllerDesc SnackGlowAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "SnackPassive" };
            d.states.Add(Build.State("SnackPassive", 1f, null, true));
            d.states.Add(Build.State("SnackUssing", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("Ussing", "SnackUssing"));
            d.transitions.Add(Build.OnTrigger("Passive", "SnackPassive"));
            return d;
        }

        // Likewise: "BackgroundHiding" and "BackgroundShowing" at rest.
        internal static AnimatorControllerDesc BackgroundAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "BackgroundHiding" };
            d.states.Add(Build.State("BackgroundHiding", 1f, null, true));
            d.states.Add(Build.State("BackgroundShow", 0.3f, "BackgroundShowing"));
            d.states.Add(Build.State("BackgroundShowing", 1f, null, true));
            d.states.Add(Build.State("BackgroundHide", 0.3f, "BackgroundHiding"));
            d.transitions.Add(Build.OnTrigger("Show", "BackgroundShow"));
            d.transitions.Add(Build.OnTrigger("Hide", "BackgroundHide"));
            return d;
        }

        static GameObject Button(string name, Transform parent, Vector3 position, bool info = false)
        {
            GameObject b = Build.Obj(name, parent, position, null, UILayer);
            Build.Animator(b, ButtonAnimator(info));
            Build.Box(b, new Vector3(100f, 100f, 1f));
            Build.Add<UIEventsLauncher>(b);
            b.AddComponent<UISprite>().spriteName = name;
            return b;
        }

        public static UIController Create(Camera camera3D)
        {
            // Far above the world, so no ray from the main camera reaches the menu's colliders.
            GameObject root = Build.Obj("UI Root", null, new Vector3(0f, 1000f, 0f), null, UILayer);
            UIPanel panel = root.AddComponent<UIPanel>();

            GameObject cam = Build.Obj("Camera", root.transform, Vector3.zero, null, UILayer);
            Camera uiCamera = cam.AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = 1f;
            uiCamera.cullingMask = 1 << UILayer;
            cam.AddComponent<UICamera>();

            GameObject main = Build.Obj("MainUI", root.transform, Vector3.zero, null, UILayer);
            main.AddComponent<UIPanel>();
            PetLevelMenuController menu = Build.Add<PetLevelMenuController>(main);
            menu.YoutubeBtn = Button("YoutubeBtn", main.transform, new Vector3(-560f, 300f, 0f));
            menu.InfoBtn = Button("InfoBtn", main.transform, new Vector3(560f, 300f, 0f), true);
            menu.WebBtn = Button("WebBtn", menu.InfoBtn.transform, new Vector3(0f, -110f, 0f));
            menu.SettingsBtn = Button("SettingsBtn", menu.InfoBtn.transform, new Vector3(0f, -220f, 0f));
            menu.SnackBtn = Button("SnackBtn", main.transform, new Vector3(-560f, -300f, 0f));
            GameObject glow = Build.Obj("SnackGlow", menu.SnackBtn.transform, Vector3.zero, null, UILayer);
            Build.Animator(glow, SnackGlowAnimator());
            UILabel snackCount = Build.Label("SnackCounter", menu.SnackBtn.transform, "x0", new Vector3(60f, 0f, 0f));
            menu.MissionsBtn = Button("MissionsBtn", main.transform, new Vector3(0f, 300f, 0f));
            menu.MissionsBtn.AddComponent<UIPlaySound>();
            menu.MissionLabelDescriptions = Build.Label("MissionLabelDescriptions", menu.MissionsBtn.transform, "", new Vector3(0f, -80f, 0f)).gameObject;
            menu.CameraBtn = Button("CameraBtn", main.transform, new Vector3(560f, -300f, 0f));
            menu.GaleryBtn = Button("GaleryBtn", main.transform, new Vector3(440f, -300f, 0f));
            Prefabs.Menus.Photo(menu.CameraBtn, root.transform);

            GameObject dark = Build.Obj("DarkBackGround", root.transform, Vector3.zero, null, UILayer);
            dark.AddComponent<UIPanel>().depth = 1;
            Animator background = Build.Animator(dark, BackgroundAnimator());
            Build.Add<DarkBackgroundController>(dark);

            UIController ui = Build.Add<UIController>(root);
            ui.petLevelMenu = menu;
            ui.UICamera = uiCamera;
            ui.panel = panel;
            ui.mainUI = main;
            ui.background = background;
            ui.dragTrailPrefab = Resources.Load("Prefabs/Effects/DragTrail") as GameObject;
            ui.menuInSound = Build.Asset<AudioClip>("Sounds/UI/MenuIn");
            ui.menuOutSound = Build.Asset<AudioClip>("Sounds/UI/MenuOut");

            GameObject snacks = Build.Obj("SnackManager", null, Vector3.zero);
            SnackManager snackManager = Build.Add<SnackManager>(snacks);
            snackManager.cameraUI = cam.GetComponent<UICamera>();
            snackManager.camera3D = camera3D;
            snackManager.SnackParent = Build.Obj("SnackParent", root.transform, Vector3.zero, null, UILayer).transform;
            snackManager.SnackCounterPrefab = Resources.Load("Prefabs/UI/SnackCounter") as GameObject;
            snackManager.LabelToView = snackCount;
            snackManager.selbevelSnackSounds = new[] { Build.Asset<AudioClip>("Sounds/Selbevel/Snack1"), Build.Asset<AudioClip>("Sounds/Selbevel/Snack2") };
            snackManager.selbevelSnackTune = Build.Asset<AudioClip>("Sounds/Selbevel/SnackTune");
            return ui;
        }
    }
}
