// Prefabs/UI/JournalUI, which UIController (or the HOG UI) opens from MissionsBtn: the journal's
// buttons, chapter buttons and two pages, and the widgets it instantiates onto them (diary cover
// and clue, the new-clue banner, the costume card). Saved inactive like the other UI prefabs.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Journal
    {
        public static void Register()
        {
            Builders.Prefab("Prefabs/UI/JournalUI", JournalUI);
        }

        static GameObject Button(string name, Transform parent)
        {
            GameObject b = UI.Button(name, parent);
            b.AddComponent<UIButton>();
            return b;
        }

        // A page: its chapter title and page number; widgets are parented to it.
        static GameObject Container(string name, Transform parent)
        {
            GameObject c = Build.Obj(name, parent, Vector3.zero, null, Build.UILayer);
            c.AddComponent<UIWidget>();
            Build.Label("TituloPortada", c.transform, "");
            Build.Label("Page", c.transform, "");
            return c;
        }

        static UI2DSprite PageImage(string name, Transform parent)
        {
            GameObject p = Build.Obj(name, parent, Vector3.zero, null, Build.UILayer);
            Build.Box(p, new Vector3(500f, 600f, 1f));
            Build.Add<UIEventsLauncher>(p);
            UI2DSprite image = p.AddComponent<UI2DSprite>();
            image.width = 500;
            return image;
        }

        // A diary entry: its image, title and text.
        static GameObject DiaryWidget(string name)
        {
            GameObject w = Build.Obj(name, null, Vector3.zero, null, Build.UILayer);
            w.AddComponent<UIWidget>();
            Build.Obj("Imagen", w.transform, Vector3.zero, null, Build.UILayer).AddComponent<UI2DSprite>();
            Build.Label("Titulo", w.transform, "");
            Build.Label("Descripcion", w.transform, "");
            return w;
        }

        // The banner that flies to the new clue; it is destroyed when its clip ends.
        static GameObject NewClue()
        {
            GameObject go = Build.Obj("NewClue", null, Vector3.zero, null, Build.UILayer);
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "NewClue" };
            d.states.Add(Build.State("NewClue", 2f));
            Build.Animator(go, d);
            Build.Label("NewClueLabel", go.transform, "Journal_NewClue");
            return go;
        }

        // A costume card. CardBehaviour sits on a child: it renames its object after the costume,
        // and the page keeps only its "(Clone)" children apart from the template's own.
        static GameObject Card()
        {
            GameObject card = Build.Obj("Card", null, Vector3.zero, null, Build.UILayer);
            GameObject face = Build.Obj("CostumeCard", card.transform, Vector3.zero, null, Build.UILayer);
            face.AddComponent<UIWidget>();
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "CardFront" };
            d.states.Add(Build.State("CardFront", 1f, null, true));
            d.states.Add(Build.State("CardReverse", 1f, null, true));
            Build.Animator(face, d);
            CardBehaviour cb = Build.Add<CardBehaviour>(face);
            cb.spriteIllustration = Build.Obj("Illustration", face.transform, Vector3.zero, null, Build.UILayer).AddComponent<UISprite>();
            cb.spriteGesture = Build.Obj("Gesture", face.transform, Vector3.zero, null, Build.UILayer).AddComponent<UISprite>();
            cb.localize = Build.Label("Name", face.transform, "").gameObject.AddComponent<UILocalize>();
            cb.localizeReverse = Build.Label("ReverseName", face.transform, "").gameObject.AddComponent<UILocalize>();
            cb.GesturePrize = Build.Label("Prize", face.transform, "");
            cb.animatorController = Build.Add<AnimatorController>(face);
            return card;
        }

        static GameObject JournalUI()
        {
            GameObject go = UI.Panel("JournalUI");
            // Rests hidden; "Show" plays "JournalShowing" (the pages are built once it ends), "Hide" plays "JournalHide".
            Build.Animator(go, Build.TwoWay("JournalHidden", "JournalShowing", "JournalShown", "JournalHide", 0.4f));
            JournalUIController j = Build.Add<JournalUIController>(go);
            j.PageMoveTime = 0.3f;
            j.AlphaTime = 0.3f;
            j.AdvancePage = Build.Asset<AudioClip>("Sounds/Journal/AdvancePage");
            j.BackPage = Build.Asset<AudioClip>("Sounds/Journal/BackPage");
            j.NewClueAudio = Build.Asset<AudioClip>("Sounds/Journal/NewClue");

            j.ButtonClose = Button("ButtonClose", go.transform).GetComponent<UIButton>();
            j.ButtonDiary = Button("ButtonDiary", go.transform);
            j.ButtonMap = Button("ButtonMap", go.transform);
            j.ButtonCostume = Button("ButtonCostume", go.transform);
            // Chapter 1 opens on the first spread (world 1's cover), chapter 2 on world 2's cover.
            j.ChapterButton = new[] { Button("Chapter1", go.transform), Button("Chapter2", go.transform) };
            j.ChapterPage = new[] { 0, 4 };

            GameObject pages = Build.Obj("PanelPages", go.transform, Vector3.zero, null, Build.UILayer);
            j.PanelPages = pages.AddComponent<UIPanel>();
            j.PanelPages.depth = 3;
            j.LeftPageImage = PageImage("LeftPage", pages.transform);
            j.RightPageImage = PageImage("RightPage", pages.transform);
            j.ContainerLeft = Container("ContainerLeft", pages.transform);
            j.ContainerRight = Container("ContainerRight", pages.transform);
            j.PanelNewClue = Build.Obj("PanelNewClue", go.transform, Vector3.zero, null, Build.UILayer).transform;

            j.WidgetPortada = DiaryWidget("WidgetPortada");
            j.WidgetClue = DiaryWidget("WidgetClue");
            j.WidgetNewClue = NewClue();
            j.WidgetCard = Card();
            go.SetActive(false);
            return go;
        }
    }
}
