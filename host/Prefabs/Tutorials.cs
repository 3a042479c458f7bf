// Prefabs/Tutorials/TutorialWorld1/2 (each world's tutorial steps, one TutorialEvent a child, in
// the order the missions' TutorialEventIndex_OnStart/OnEnd name them) and what the steps show:
// the illustration Prefabs/Illustrations/CampfireIllustration and the masked ghost Prefabs/enemies/MaskedGhost.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Tutorials
    {
        public static void Register()
        {
            Builders.Prefab("Prefabs/Tutorials/TutorialWorld1", World1);
            Builders.Prefab("Prefabs/Tutorials/TutorialWorld2", World2);
            Builders.Prefab("Prefabs/Illustrations/CampfireIllustration", Illustration);
            Builders.Prefab("Prefabs/enemies/MaskedGhost", MaskedGhost);
        }

        // A step; its messages are Localization keys (a key with no row reads as itself).
        static TutorialEvent Step(Transform parent, string name, TutorialEventType type, string prefab, bool pause, params string[] messages)
        {
            TutorialEvent e = Build.Add<TutorialEvent>(Build.Obj(name, parent));
            e.Type = type;
            e.PrefabName = prefab;
            e.PauseTutorialAdvance = pause;
            e.ArrayMessageKey = messages;
            e.ArrayMessageAudio = new MessageClass.MessageAudioType[messages.Length];
            e.DelayTime = 0.5f;
            e.DeactivateTouchesInScene = true;
            return e;
        }

        // 0: mission 8's end (the intro cinematic, which reports step 0's end); 1-3: mission 2's
        // end (the campfire); 4-7: mission 4's end (the unmask, then the journal's prompt);
        // 8: the journal opened after 7, 9: the journal closed after 8 (IndividualExceptionTutorials);
        // 10: roaming at mission 5 (TutorialMovingAroundHandler); 11: mission 6's end (a new clue in
        // the journal); 12-14: missions 18, 20 and 60's start; 15: the info button at mission 90
        // (LaunchTutorialInUI); 16: mission 91's start; 17: mission 7's start (the photo); 18
        // closes the tutorial list (the End step); 19 and 20, after it: the group ends, the ends of
        // missions 5 and 20, the last of their groups.
        static GameObject World1()
        {
            Transform t = new GameObject("TutorialWorld1").transform;
            Step(t, "IntroCutler", TutorialEventType.Cinematic, "Cinematic_Intro_Cutler", true).HideUI = true;
            Step(t, "CampfireIn", TutorialEventType.ShowPrefab, "Illustrations/CampfireIllustration", false).HideUI = true;
            Step(t, "CampfireMessage", TutorialEventType.ArrayMessage, "", false, "Zoinks! A campfire!", "Let's find a way to light it.").HideUI = true;
            Step(t, "CampfireOut", TutorialEventType.HidePrefab, "Illustrations/CampfireIllustration", true).HideUI = true;
            Step(t, "GhostMessage", TutorialEventType.ArrayMessage, "", false, "Like, a ghost!", "Drag his mask off!");
            Step(t, "GhostUnmask", TutorialEventType.Unmask, "MaskedGhost", false);
            Step(t, "GhostRevealed", TutorialEventType.ArrayMessage, "", false, "It was the old miner all along!");
            Step(t, "JournalPrompt", TutorialEventType.ArrayMessage, "", true, "Let's write it down in the journal.", "Tap the journal button.");
            Step(t, "JournalMessage", TutorialEventType.ArrayMessage, "", true, "The journal keeps every clue you find.", "Close it to look at the map.");
            Step(t, "Map", TutorialEventType.Board, "", true);
            Step(t, "PlayMessage", TutorialEventType.ArrayMessage, "", true, "Selbevel wants to play!", "Tap him to play with him.");
            Step(t, "ClueMessage", TutorialEventType.ArrayMessage, "JournalUI", true, "The fire showed us a new clue!");
            Step(t, "DigMessage", TutorialEventType.ArrayMessage, "", true, "Selbevel can dig now.", "Tap a mound to dig it up.");
            Step(t, "ScaryMessage", TutorialEventType.ArrayMessage, "", true, "Careful: scary ghosts roam around here now.");
            Step(t, "HogMapMessage", TutorialEventType.ArrayMessage, "", true, "A second hidden-object map is open.");
            Step(t, "CreditsMessage", TutorialEventType.ArrayMessage, "", true, "Tap the web button to see who made the game.");
            Step(t, "LastMessage", TutorialEventType.ArrayMessage, "", true, "You have done every mission!");
            Photo(t, "Say cheese, Selbevel!");
            Step(t, "End", TutorialEventType.Illustration, "", true);
            GroupEnd(t, 5);
            GroupEnd(t, 20);
            return t.gameObject;
        }

        // A group's last mission's end with nothing to show: the HUD goes out and comes back, its
        // label naming the next group's first mission.
        static void GroupEnd(Transform t, int mission)
        {
            Step(t, "GroupEnd" + mission, TutorialEventType.Illustration, "", true).HideUI = true;
        }

        // 0: mission 5's start (the shade); 1: mission 6's start (the photo); 2: mission 90's
        // start (the credits); 3 closes the list.
        static GameObject World2()
        {
            Transform t = new GameObject("TutorialWorld2").transform;
            Step(t, "ShadeMessage", TutorialEventType.ArrayMessage, "", true, "Selbevel is tired after the walk.", "Take him to the shade for a stretch.").HideUI = true;
            Photo(t, "Smile, Selbevel!");
            Step(t, "CreditsMessage", TutorialEventType.ArrayMessage, "", true, "Tap the web button to see who made the game.");
            Step(t, "End", TutorialEventType.Illustration, "", true);
            return t.gameObject;
        }

        // A photo mission's start: the main buttons go out and come back (the mission label with
        // them), then the camera button's indicator shows.
        static void Photo(Transform t, string message)
        {
            TutorialEvent photo = Step(t, "PhotoMessage", TutorialEventType.ArrayMessage, "", true, message, "Tap the camera to take a photo.");
            photo.HideUI = true;
            photo.ShowIndicator = true;
            photo.IndicatorName = "CameraBtn";
        }

        // Shown on MessageManager's panel; "hide" plays its way out before it is destroyed.
        static GameObject Illustration()
        {
            GameObject go = Build.Obj("CampfireIllustration", null, Vector3.zero, null, Build.UILayer);
            go.AddComponent<UISprite>().spriteName = "CampfireIllustration";
            Build.Animator(go, Build.Controller("IllustrationShown", "hide", Build.State("IllustrationHide", 0.6f)));
            return go;
        }

        // The masked ghost: its first child takes the drag that pulls the helmet off.
        static GameObject MaskedGhost()
        {
            GameObject go = Build.Obj("MaskedGhost", null, Vector3.zero, null, Build.UILayer);
            GameObject mask = Build.Obj("GhostMask", go.transform, Vector3.zero, null, Build.UILayer);
            Build.Box(mask, new Vector3(300f, 300f, 1f));
            Build.Add<UIEventsLauncher>(mask);
            AnimatorControllerDesc d = Build.Controller("GhostMasked", "helmet_out", Build.State("GhostHelmetOut", 1f));
            d.states.Add(Build.State("GhostHide", 0.6f));
            d.transitions.Add(Build.OnTrigger("hide", "GhostHide"));
            Build.Animator(go, d);
            UIPhantomController phantom = Build.Add<UIPhantomController>(go);
            phantom.Helmet = Build.Obj("Helmet", go.transform, new Vector3(0f, 120f, 0f), null, Build.UILayer);
            phantom.Helmet.AddComponent<UISprite>().spriteName = "Helmet";
            phantom.Hand = Build.Obj("Hand", go.transform, new Vector3(0f, -120f, 0f), null, Build.UILayer);
            phantom.Hand.AddComponent<UISprite>().spriteName = "Hand";
            return go;
        }
    }
}
