// Prefabs the game's persistent managers load when first used: Prefabs/MessageManager (the
// tutorial guide), Prefabs/NotificationManager (the mission-complete banner) and
// Prefabs/Tutorials/TutorialWorld1/2 (each world's tutorial steps, in Tutorials.cs).
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Managers
    {
        const int UILayer = 5;

        public static void Register()
        {
            Builders.Prefab("Prefabs/MessageManager", MessageManager);
            Builders.Prefab("Prefabs/NotificationManager", NotificationManager);
            Tutorials.Register();
        }

        static GameObject MessageManager()
        {
            GameObject go = Build.Obj("MessageManager", null, new Vector3(0f, 2000f, 0f), "MessageManager", UILayer);
            MessageManager messages = Build.Add<MessageManager>(go);
            messages.panel = Build.Obj("Panel", go.transform, Vector3.zero, null, UILayer);
            messages.panel.AddComponent<UIPanel>();
            messages.Hand = Build.Obj("Hand", go.transform, Vector3.zero, null, UILayer);
            messages.Hand.SetActive(false);
            messages.MessageAudio = Build.Asset<AudioClip>("Sounds/Tutorial/Message");
            Guide(go.transform);
            return go;
        }

        // The guide (UIShaggyController) slides in on "Show" and out on "Hide"; the ends of those
        // animations send ShowEnded and HideEnded. A tap on him (ShaggyUI) moves the messages on.
        static void Guide(Transform parent)
        {
            GameObject shaggy = Build.Obj("ShaggyUI", parent, new Vector3(-400f, -200f, 0f), null, UILayer);
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "ShaggyHidden" };
            d.states.Add(Build.State("ShaggyHidden", 1f, null, true));
            d.states.Add(Build.State("ShaggyShow", 0.5f, "ShaggyShowing", false, 0.5f, "ShowEnded"));
            d.states.Add(Build.State("ShaggyShowing", 1f, null, true));
            d.states.Add(Build.State("ShaggyHide", 0.5f, "ShaggyHidden", false, 0.5f, "HideEnded"));
            d.transitions.Add(Build.OnTrigger("Show", "ShaggyShow"));
            d.transitions.Add(Build.OnTrigger("Hide", "ShaggyHide"));
            Build.Animator(shaggy, d);
            Build.Box(shaggy, new Vector3(1200f, 400f, 1f));
            Build.Add<UIEventsLauncher>(shaggy);
            Build.Add<UIShaggyController>(shaggy).messageLabel = Build.Label("ShaggyMessage", shaggy.transform, "");
        }

        // The banner slides in on "show" and out on "hide"; it is hidden at rest.
        static AnimatorControllerDesc BannerAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "NotificationHidden" };
            d.states.Add(Build.State("NotificationHidden", 1f, null, true));
            d.states.Add(Build.State("NotificationIn", 0.5f, "NotificationShown"));
            d.states.Add(Build.State("NotificationShown", 1f, null, true));
            d.states.Add(Build.State("NotificationOut", 0.5f, "NotificationHidden"));
            d.transitions.Add(Build.OnTrigger("show", "NotificationIn"));
            d.transitions.Add(Build.OnTrigger("hide", "NotificationOut"));
            return d;
        }

        static GameObject NotificationManager()
        {
            GameObject go = Build.Obj("NotificationManager", null, new Vector3(0f, 3000f, 0f), "NotificationManager", UILayer);
            go.AddComponent<AudioSource>().clip = Build.Asset<AudioClip>("Sounds/UI/Notification");
            NotificationManager notifications = Build.Add<NotificationManager>(go);
            notifications.NotificationMission = Build.Obj("NotificationMission", go.transform, Vector3.zero, null, UILayer);
            Build.Animator(notifications.NotificationMission, BannerAnimator());
            notifications.lblMissionDescription = Build.Label("MissionDescription", notifications.NotificationMission.transform, "");
            notifications.timeInScreen = 3f;
            notifications.missionCompleteSound = Build.Asset<AudioClip>("Sounds/UI/MissionComplete");
            return go;
        }
    }
}
