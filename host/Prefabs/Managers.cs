// Prefabs the game's persistent managers load when first used: Prefabs/MessageManager (the
// tutorial guide), Prefabs/NotificationManager (the mission-complete banner) and
// Prefabs/Tutorials/TutorialWorld1/2 (each world's tutorial steps; none yet in their plainest form).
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
            Builders.Prefab("Prefabs/Tutorials/TutorialWorld1", () => new GameObject("TutorialWorld1"));
            Builders.Prefab("Prefabs/Tutorials/TutorialWorld2", () => new GameObject("TutorialWorld2"));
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
            return go;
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
