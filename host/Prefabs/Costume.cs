// The costume dress-up: Prefabs/PetStatePrefabs/CostumeState (its gestures and the recognizer that
// matches them), Prefabs/UI/CostumeUI (curtain, back arrow, camera button, hint hand),
// Prefabs/UI/CostumeCard and the costumes Costumes/<name> with their animators. Card names and
// prices are those of Data/CostumePrizes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Costume
    {
        /// <summary>
        /// Outfit builds each costume from its controller type, the name of its part child, and
        /// (time, function) pairs for its one animation. CactusEvil has a builder of its own that
        /// wraps Outfit.
        /// </summary>
        public static void Register()
        {
            Builders.Prefab(Scenes.World.StatePrefabs + "CostumeState", State);
            Builders.Prefab("Prefabs/UI/CostumeUI", UI);
            Builders.Prefab("Prefabs/UI/CostumeCard", Card);
            // Gypsy, for one, ends up with four events: FlashCrystalBall at 0.5 s, CrystalBall at
            // 1.5 s, Crash at 2.5 s, and the CloseCurtain that Outfit appends at 3.5 s.
            Builders.Prefab("Costumes/Gypsy", () => Outfit<GypsyCostumeAnimatorController>("Gypsy", "ScD_Env_GypsyWagon", 0.5f, "FlashCrystalBall", 1.5f, "CrystalBall", 2.5f, "Crash"));
            Builders.Prefab("Costumes/Cannon", () => Outfit<CannonCostumeAnimatorController>("Cannon", "Cannon", 0.5f, "StartSparks", 1.5f, "StopSparks", 2f, "FireCannon"));
            Builders.Prefab("Costumes/Sheriff", () => Outfit<SheriffCostumeAnimatorController>("Sheriff", "Dust", 0.5f, "RunSheriff", 2.5f, "StopRunning"));
            Builders.Prefab("Costumes/Tonic", () => Outfit<TonicCostumeAnimatorController>("Tonic", "Face", 1f, "Hyde"));
            Builders.Prefab("Costumes/CactusEvil", CactusEvil);
        }

        // A one-stroke gesture through the given corners (x, y pairs in a unit box, y up).
        static PointCloudGestureTemplate Gesture(string name, params float[] xy)
        {
            PointCloudGestureTemplate t = new PointCloudGestureTemplate { name = name };
            // Every point goes into stroke 0. Values are read in pairs, so an odd last value is
            // ignored: Gesture_Gypsy's six values give the three points (0,1), (0.5,0) and (1,1).
            for (int i = 0; i + 1 < xy.Length; i += 2) t.AddPoint(0, xy[i], xy[i + 1]);
            return t;
        }

        static CostumeController.parCostumeGesture Entry(string costume, PointCloudGestureTemplate gesture, int unlockMission)
        {
            // The gesture sprite takes the template's name and the icon sprite takes the costume
            // name. The label key is "Costume_" plus the costume, as in "Costume_Gypsy".
            return new CostumeController.parCostumeGesture { costumeName = costume, gestureTemplate = gesture, gestureSprite = gesture.name,
                costumeIconSprite = costume, costumeLabel = "Costume_" + costume, unlockMission = unlockMission };
        }

        static GameObject State()
        {
            GameObject go = new GameObject("CostumeState");
            Build.Add<CostumeMiniGame>(go);
            // These five template objects are shared: the same instances go into the controller's
            // entries and into the recognizer's Templates below.
            PointCloudGestureTemplate v = Gesture("Gesture_Gypsy", 0f, 1f, 0.5f, 0f, 1f, 1f);
            PointCloudGestureTemplate z = Gesture("Gesture_Cannon", 0f, 1f, 1f, 1f, 0f, 0f, 1f, 0f);
            PointCloudGestureTemplate l = Gesture("Gesture_Sheriff", 0f, 1f, 0f, 0f, 1f, 0f);
            PointCloudGestureTemplate a = Gesture("Gesture_Tonic", 0f, 0f, 0.5f, 1f, 1f, 0f);
            PointCloudGestureTemplate c = Gesture("Gesture_CactusEvil", 1f, 1f, 0f, 1f, 0f, 0f, 1f, 0f);
            CostumeController controller = Build.Add<CostumeController>(go);
            // Unlock missions are 0, 2 and 4 in world 1, and 0 and 3 in world 2. Each list is in
            // the same order as that world's tutorial sprite array further down.
            controller.costumeGesturesWorld1 = new List<CostumeController.parCostumeGesture> { Entry("Gypsy", v, 0), Entry("Cannon", z, 2), Entry("Tonic", a, 4) };
            controller.costumeGesturesWorld2 = new List<CostumeController.parCostumeGesture> { Entry("Sheriff", l, 0), Entry("CactusEvil", c, 3) };
            Build.Add<CostumeVisualSetUp>(go);
            // Added with AddComponent rather than Build.Add, so no serialized defaults are filled
            // in. Only Templates is set, and it holds all five gestures.
            go.AddComponent<PointCloudRegognizer>().Templates = new List<PointCloudGestureTemplate> { v, z, l, a, c };
            CostumeUIController ui = Build.Add<CostumeUIController>(go);
            ui.debugMode = false;
            ui.rotationRange = 10f;
            ui.speedRange = 0.5f;
            ui.destroyTime = 1f;
            ui.cardZoom = 1.3f;
            ui.TutorialSpritesWorld1 = new[] { Build.Asset<Sprite>("Textures/Tutorial/Gesture_Gypsy"), Build.Asset<Sprite>("Textures/Tutorial/Gesture_Cannon"), Build.Asset<Sprite>("Textures/Tutorial/Gesture_Tonic") };
            ui.TutorialSpritesWorld2 = new[] { Build.Asset<Sprite>("Textures/Tutorial/Gesture_Sheriff"), Build.Asset<Sprite>("Textures/Tutorial/Gesture_CactusEvil") };
            ui.selectCostumeSound = Build.Asset<AudioClip>("Sounds/Costume/Select");
            ui.clickCardSound = Build.Asset<AudioClip>("Sounds/Costume/ClickCard");
            ui.dealCards = Build.Asset<AudioClip>("Sounds/Costume/DealCards");
            ui.shuffleCards = Build.Asset<AudioClip>("Sounds/Costume/ShuffleCards");
            ui.CardBuySound = Build.Asset<AudioClip>("Sounds/Costume/CardBuy");
            ui.FailCardBuySound = Build.Asset<AudioClip>("Sounds/Costume/CardBuyFail");
            return go;
        }

        static GameObject UI()
        {
            // Written as Prefabs.UI because this method is itself named UI, and the bare name
            // would refer to the method rather than to the UI builder class.
            GameObject go = Prefabs.UI.Panel("CostumeUI");
            CostumeReferenceUI refs = Build.Add<CostumeReferenceUI>(go);
            // Buttons rest hidden and show on "Show", as the main menu's do.
            refs.backButton = Prefabs.UI.Button("BackBtn", go.transform, new Vector3(-560f, 300f, 0f));
            Build.Animator(refs.backButton, Build.ButtonAnimator());
            refs.cameraButton = Prefabs.UI.Button("CostumeCameraBtn", go.transform, new Vector3(560f, -300f, 0f));
            Menus.Photo(refs.cameraButton, go.transform);
            refs.tennisHitCamera = Build.Obj("TennisHitCamera", go.transform, Vector3.zero, null, Build.UILayer);
            refs.tennisHitCamera.AddComponent<UI2DSprite>();
            refs.tennisHitCamera.SetActive(false);
            GameObject curtain = Build.Obj("Curtain", go.transform, Vector3.zero, null, Build.UILayer);
            // The curtain gets its state machine from MiniGameUI.Curtain. The same object also
            // gets the controller that refs.curtainAnimator points to, with its open and close
            // sounds.
            Build.Animator(curtain, MiniGameUI.Curtain(1f, 0f));
            CurtainAnimatorController curtainController = Build.Add<CurtainAnimatorController>(curtain);
            curtainController.openSound = Build.Asset<AudioClip>("Sounds/Costume/CurtainOpen");
            curtainController.closeSound = Build.Asset<AudioClip>("Sounds/Costume/CurtainClose");
            refs.curtainAnimator = curtainController;
            refs.tutorial = Build.Obj("Tutorial", go.transform, Vector3.zero, null, Build.UILayer);
            // The hint hand gets a bare Animator with no described states.
            Build.Obj("Hand", refs.tutorial.transform, Vector3.zero, null, Build.UILayer).AddComponent<Animator>();
            Build.Obj("Background", refs.tutorial.transform, Vector3.zero, null, Build.UILayer).AddComponent<UI2DSprite>();
            return go;
        }

        // A card lies face up in "Card"; unpaid it is played into "CardReverse" and turned by
        // "UnReverse". Picking a costume highlights its card and fades the others (the picked one
        // fades after its highlight); "Reset" deals them back.
        static AnimatorControllerDesc CardAnimator()
        {
            // Every transition below names the state it leaves, so one trigger can lead to
            // different states. Fade takes a face-up card through GestureFadeOut (0.5 s) into
            // GestureFaded, but takes a reversed card straight into CardReverseFaded. Reset
            // returns each faded state to the face it came from.
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Card" };
            d.states.Add(Build.State("Card", 1f, null, true));
            d.states.Add(Build.State("CardReverse", 1f, null, true));
            // Turning lasts 0.5 s and ends face up in Card. No transition listed here leads into
            // CardReverse.
            d.states.Add(Build.State("CardUnReverse", 0.5f, "Card"));
            // Highlight lasts 1 s and then falls into the same GestureFaded state as a fade, so
            // Reset brings a highlighted card back as well.
            d.states.Add(Build.State("GestureHighlight", 1f, "GestureFaded"));
            d.states.Add(Build.State("GestureFadeOut", 0.5f, "GestureFaded"));
            d.states.Add(Build.State("GestureFaded", 1f, null, true));
            d.states.Add(Build.State("CardReverseFaded", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("UnReverse", "CardUnReverse", "CardReverse"));
            d.transitions.Add(Build.OnTrigger("Highlight", "GestureHighlight", "Card"));
            d.transitions.Add(Build.OnTrigger("Fade", "GestureFadeOut", "Card"));
            d.transitions.Add(Build.OnTrigger("Fade", "CardReverseFaded", "CardReverse"));
            d.transitions.Add(Build.OnTrigger("Reset", "Card", "GestureFaded"));
            d.transitions.Add(Build.OnTrigger("Reset", "CardReverse", "CardReverseFaded"));
            return d;
        }

        static GameObject Card()
        {
            GameObject go = Build.Obj("CostumeCard", null, Vector3.zero, "Card", Build.UILayer);
            // The sprite's 200 by 300 size matches the box collider below, so the clickable area
            // covers the whole card.
            go.AddComponent<UI2DSprite>().SetDimensions(200, 300);
            Build.Box(go, new Vector3(200f, 300f, 1f));
            Build.Add<UIEventsLauncher>(go);
            Build.Animator(go, CardAnimator());
            CardBehaviour card = Build.Add<CardBehaviour>(go);
            card.animatorController = Build.Add<AnimatorController>(go);
            card.spriteIllustration = Build.Obj("Illustration", go.transform, Vector3.zero, null, Build.UILayer).AddComponent<UISprite>();
            card.spriteGesture = Build.Obj("Gesture", go.transform, new Vector3(0f, -90f, 0f), null, Build.UILayer).AddComponent<UISprite>();
            // Name and ReverseName sit at the same spot with empty text, and each has a
            // UILocalize. The Prize label has none.
            card.localize = Build.Label("Name", go.transform, "", new Vector3(0f, 120f, 0f)).gameObject.AddComponent<UILocalize>();
            card.GesturePrize = Build.Label("Prize", go.transform, "", new Vector3(0f, -120f, 0f));
            card.localizeReverse = Build.Label("ReverseName", go.transform, "", new Vector3(0f, 120f, 0f)).gameObject.AddComponent<UILocalize>();
            // The shadow is not kept in any of the card's fields.
            Build.Obj("Shadow", go.transform, Vector3.zero, null, Build.UILayer).AddComponent<UI2DSprite>();
            card.ReverseSprite = Build.Asset<Sprite>("Textures/Costume/CardReverse");
            card.ParticleBuy = Build.Obj("ParticleBuy", go.transform, Vector3.zero, null, Build.UILayer).AddComponent<ParticleSystem>();
            card.ParticleNoMoney = Build.Obj("ParticleNoMoney", go.transform, Vector3.zero, null, Build.UILayer).AddComponent<ParticleSystem>();
            return go;
        }

        // A costume: its animator rests in "Idle"; the trigger named after it plays its one
        // animation (4 s) with the given events, the last of which closes the curtain; its sound
        // plays half a second after it comes. part: the child its controller looks for (the
        // wagon, the cannon, the dust, the face).
        static GameObject Outfit<T>(string name, string part, params object[] events) where T : CostumeAnimatorController
        {
            GameObject go = new GameObject(name);
            // The events are copied and CloseCurtain at 3.5 s is appended, so it is the last event
            // in the list and falls inside the 4 s state. Tonic's (1, "Hyde") becomes two events
            // this way.
            List<object> all = new List<object>(events) { 3.5f, "CloseCurtain" };
            // Controller makes Idle the looping default state. The trigger named after the costume
            // plays the costume's state, which then returns to Idle. Build.State reads times with
            // Convert.ToSingle, so ints work there too.
            Build.Animator(go, Build.Controller("Idle", name, Build.State(name, 4f, "Idle", false, all.ToArray())));
            AudioSource audio = go.AddComponent<AudioSource>();
            audio.clip = Build.Asset<AudioClip>("Sounds/Costume/" + name);
            audio.playOnAwake = false;
            T controller = Build.Add<T>(go);
            // Every outfit gets this part child. Outfit itself adds components to it only for
            // Sheriff and Tonic.
            GameObject child = Build.Obj(part, go.transform, new Vector3(0f, 1f, 0.5f));
            // The casts choose extra wiring by controller type: Cannon gets a separate Mecha
            // transform, Sheriff gets a dust particle system on the part child, and Tonic gets a
            // renderer on it.
            CannonCostumeAnimatorController cannon = controller as CannonCostumeAnimatorController;
            if (cannon != null) cannon.mecha = Build.Obj("Mecha", go.transform, new Vector3(0f, 0.5f, 0f)).transform;
            SheriffCostumeAnimatorController sheriff = controller as SheriffCostumeAnimatorController;
            if (sheriff != null) sheriff.dust = child.AddComponent<ParticleSystem>();
            TonicCostumeAnimatorController tonic = controller as TonicCostumeAnimatorController;
            if (tonic != null) tonic.faceRenderer = child.AddComponent<MeshRenderer>();
            CostumeOnAwakePlaySound sound = Build.Add<CostumeOnAwakePlaySound>(go);
            sound.costumeAnimatorController = controller;
            sound.initialDelay = 0.5f;
            // animName and triggerName both take the costume name, the same name the state and
            // trigger above were built with.
            CostumeData data = Build.Add<CostumeData>(go);
            data.animName = name;
            data.triggerName = name;
            data.animController = controller;
            return go;
        }

        // The evil cactus beside the pet pulls its faces (FaceAnim) on its own animator.
        static GameObject CactusEvil()
        {
            // No extra events are passed, so the costume state carries only CloseCurtain at 3.5 s.
            // The part name passed here must equal the one looked up below, or Find returns null
            // and the next line throws.
            GameObject go = Outfit<CostumeAnimatorController>("CactusEvil", "Evil Cactus");
            GameObject cactus = go.transform.Find("Evil Cactus").gameObject;
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Evil Face" };
            // One looping default state with a FaceAnim event at 0.5 s and no transitions.
            d.states.Add(Build.State("Evil Face", 1f, null, true, 0.5f, "FaceAnim"));
            Build.Animator(cactus, d);
            Build.Add<CactusEvilAnimatorController>(cactus);
            return go;
        }
    }
}
