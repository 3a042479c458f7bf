// Selbevel_Doo_HiddenObjectGame_1..4: the hidden-object levels (1 and 2 belong to world 1, 3 and 4
// to world 2). A main camera looking along z at the level's HOGObjects, each with a point for
// each difficulty, HOGLevelController, and "HOGUI Root" with HOGControllerUI: the list window,
// the back and clue buttons, the penalization and win screens and the dark background.
using UnityEngine;

namespace Host.Scenes
{
    static class HiddenObjectGame
    {
        public const string Name = "Selbevel_Doo_HiddenObjectGame_";

        // What each level hides, named as its list shows them.
        static readonly string[][] objects =
        {
            new[] { "Lantern", "Shovel", "Bone", "Candle", "Key", "Clock", "Skull", "Book", "Broom" },
            new[] { "Pumpkin", "Bell", "Mask", "Hat", "Cup", "Feather", "Ring", "Bottle", "Crown" },
            new[] { "Horseshoe", "Boot", "Sheriff Star", "Rope", "Cactus", "Revolver", "Saddle", "Barrel", "Harmonica" },
            new[] { "Cowboy Hat", "Spur", "Lasso", "Wagon Wheel", "Canteen", "Bucket", "Axe", "Map", "Gold Nugget" },
        };

        public static void Register()
        {
            for (int n = 1; n <= objects.Length; n++)
            {
                int level = n;
                UnityEngine.Simulation.Runtime.RegisterScene(Name + level, () => Create(level));
            }
        }

        // A spot of the 4 x 3 grid the level is seen as; each difficulty shifts the objects by 4 spots.
        static Vector3 Spot(int i)
        {
            return new Vector3(-6f + 4f * (i % 4), -3f + 3f * (i / 4 % 3), 0f);
        }

        static void Create(int level)
        {
            GameObject camera = Build.Obj("Main Camera", null, new Vector3(0f, 0f, -10f), "MainCamera");
            Camera c = camera.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 5f;

            // Local notifications, as in the worlds.
            Build.Add<NotificationsManager>(Build.Obj("NotificationsManager")).testMode = true;

            HOGControllerUI ui = CreateUI();

            Transform points = Build.Obj("HOGPoints").transform;
            Transform sceneObjects = Build.Obj("HOGSceneObjects").transform;
            HOGLevelController controller = Build.Add<HOGLevelController>(Build.Obj("HOGLevelController"));
            controller.musicPath = "Music/MusicHOG";
            string[] names = objects[level - 1];
            for (int i = 0; i < names.Length; i++)
            {
                GameObject o = Build.Obj(names[i], sceneObjects);
                o.AddComponent<EasySprite_HSV>();
                o.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
                HOGObject hog = Build.Add<HOGObject>(o);
                for (int d = 0; d < 3; d++)
                    hog.PossiblePoints.Add(Build.Spot(names[i] + "Point" + d, points, Spot(i + 4 * d)));
                controller.sceneObjects.Add(hog);
            }
        }

        static HOGControllerUI CreateUI()
        {
            Camera uiCamera = WorldUI.Root("HOGUI Root");
            Transform root = uiCamera.transform.parent;

            // The HUD, laid out by HOGHud_Layout: the list window ("Backgroud": a slot a listed
            // object, and the progress bar), the clue and back buttons.
            GameObject main = Build.Obj("MainUI", root, Vector3.zero, null, Build.UILayer);
            main.AddComponent<UIPanel>();
            GameObject window = Build.Obj("Backgroud", main.transform, Vector3.zero, null, Build.UILayer);
            window.AddComponent<UI2DSprite>().SetDimensions(600, 160);
            UILabel[] slots = new UILabel[3];
            for (int i = 0; i < slots.Length; i++)
            {
                Transform slot = Build.Obj("WindowObjectSprite" + (i + 1), window.transform, new Vector3(-200f + 200f * i, 0f, 0f), null, Build.UILayer).transform;
                slots[i] = Build.Label("ObjectLabel" + (i + 1), slot, "");
            }
            UI2DSprite progress = Build.Obj("ProgressBar", window.transform, new Vector3(0f, -60f, 0f), null, Build.UILayer).AddComponent<UI2DSprite>();
            GameObject clue = Prefabs.UI.Button("ClueBtn", main.transform, new Vector3(560f, -300f, 0f));
            GameObject back = Prefabs.UI.Button("BackBtn", main.transform, new Vector3(-560f, 300f, 0f));
            back.AddComponent<Animator>();
            Build.Add<BackBtnColliderDisabler>(back);

            GameObject penalization = Build.Obj("PenalizationUI", root, Vector3.zero, null, Build.UILayer);
            penalization.SetActive(false);
            GameObject win = Build.Obj("WinUI", root, Vector3.zero, null, Build.UILayer);
            win.SetActive(false);
            HOGHud_Layout layout = Build.Add<HOGHud_Layout>(main);
            layout.mainUITransform = main.transform;
            layout.penalizationUIParent = penalization.transform;

            GameObject dark = WorldUI.DarkBackground(root).gameObject;

            HOGControllerUI ui = Build.Add<HOGControllerUI>(root.gameObject);
            ui.uiCamera = uiCamera;
            ui.panel = root.GetComponent<UIPanel>();
            ui.darkBackground = dark;
            ui.penalizationUI = penalization;
            ui.winUI = win;
            ui.backButton = back;
            ui.clueButton = clue;
            ui.listSlots = slots;
            ui.progressBar = progress;
            ui.menuInSound = Build.Asset<AudioClip>("Sounds/UI/MenuIn");
            ui.menuOutSound = Build.Asset<AudioClip>("Sounds/UI/MenuOut");
            // Scaled as NGUI's root is for a screen 720 pixels high, so the list slots are seen
            // where they are (the found objects' sparks fly to them).
            root.localScale = Vector3.one * (2f / 720f);
            return ui;
        }
    }
}
