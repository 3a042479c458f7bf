// Prefabs the game's persistent managers load when first used: Prefabs/MessageManager (the
// tutorial guide), Prefabs/NotificationManager (the mission-complete banner) and
// Prefabs/Tutorials/TutorialWorld1/2 (each world's tutorial steps, in Tutorials.cs).
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Managers
    {
        public static void Register()
        {
            Builders.Prefab("Prefabs/MessageManager", MessageManager);
            Builders.Prefab("Prefabs/NotificationManager", NotificationManager);
            Tutorials.Register();
        }

        static GameObject MessageManager()
        {
            GameObject go = Build.Obj("MessageManager", null, new Vector3(0f, 2000f, 0f), "MessageManager", Build.UILayer);
            MessageManager messages = Build.Add<MessageManager>(go);
            messages.panel = Build.Obj("Panel", go.transform, Vector3.zero, null, Build.UILayer);
            messages.panel.AddComponent<UIPanel>();
            messages.Hand = Build.Obj("Hand", go.transform, Vector3.zero, null, Build.UILayer);
            messages.Hand.SetActive(false);
            messages.MessageAudio = Build.Asset<AudioClip>("Sounds/Tutorial/Message");
            Guide(go.transform);
            return go;
        }

        // The guide (UIShaggyController) slides in on "Show" and out on "Hide"; the ends of those
        // animations send ShowEnded and HideEnded. A tap on him (ShaggyUI) moves the messages on.
        static void Guide(Transform parent)
        {
            GameObject shaggy = Build.Obj("ShaggyUI", parent, new Vector3(-400f, -200f, 0f), null, Build.UILayer);
            AnimatorControllerDesc d = Build.TwoWay("ShaggyHidden", "ShaggyShow", "ShaggyShowing", "ShaggyHide", 0.5f);
            Build.Event(d, "ShaggyShow", 0.5f, "ShowEnded");
            Build.Event(d, "ShaggyHide", 0.5f, "HideEnded");
            // Hidden, his clip holds his collider off; coming in, on. Shown, it is left to the code
            // (the unmask's ghost turns it off while it holds the input).
            d.states.Find(s => s.name == "ShaggyHidden").colliderEnabled = false;
            d.states.Find(s => s.name == "ShaggyShow").colliderEnabled = true;
            Build.Animator(shaggy, d);
            Build.Box(shaggy, new Vector3(1200f, 400f, 1f));
            Build.Add<UIEventsLauncher>(shaggy);
            Build.Add<UIShaggyController>(shaggy).messageLabel = Build.Label("ShaggyMessage", shaggy.transform, "");
        }

        static GameObject NotificationManager()
        {
            GameObject go = Build.Obj("NotificationManager", null, new Vector3(0f, 3000f, 0f), "NotificationManager", Build.UILayer);
            go.AddComponent<AudioSource>().clip = Build.Asset<AudioClip>("Sounds/UI/Notification");
            NotificationManager notifications = Build.Add<NotificationManager>(go);
            notifications.NotificationMission = Build.Obj("NotificationMission", go.transform, Vector3.zero, null, Build.UILayer);
            // The banner slides in on "show" and out on "hide"; it is hidden at rest.
            Build.Animator(notifications.NotificationMission, Build.TwoWay("NotificationHidden", "NotificationIn", "NotificationShown", "NotificationOut", 0.5f, "show", "hide"));
            notifications.lblMissionDescription = Build.Label("MissionDescription", notifications.NotificationMission.transform, "");
            notifications.timeInScreen = 3f;
            notifications.missionCompleteSound = Build.Asset<AudioClip>("Sounds/UI/MissionComplete");
            return go;
        }
    }
}
