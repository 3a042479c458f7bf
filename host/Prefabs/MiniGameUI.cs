// The parts both worlds' mini-game UIs (Prefabs/UI/<Game>UI) share: groups, the curtain, the
// countdown, timer, back button and the win and gameover popups.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class MiniGameUI
    {
        public static AudioClip Sound(string name) { return Build.Asset<AudioClip>("Sounds/MiniGames/" + name); }

        public static GameObject Group(string name, Transform parent, bool active = true)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, Build.UILayer);
            go.SetActive(active);
            return go;
        }

        // A popup plays "Win_In" and rests in "Win_Idle"; "Win_Out" plays on its trigger and its
        // event closes the popup (PopUpController.AnimationFinished).
        static AnimatorControllerDesc PopupAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Win_In" };
            d.states.Add(Build.State("Win_In", 0.5f, "Win_Idle"));
            d.states.Add(Build.State("Win_Idle", 1f, null, true));
            d.states.Add(Build.State("Win_Out", 0.5f));
            Build.Event(d, "Win_Out", 0.45f, "AnimationFinished", "Win_Out");
            d.transitions.Add(Build.OnTrigger("Win_Out", "Win_Out"));
            return d;
        }

        // The win popup (winTitle, reward, ContinueBtn) or the gameover one (title, ReplayBtn, QuitBtn).
        public static GameObject Popup(bool win, string winTitle = null)
        {
            GameObject go = Build.Obj(win ? "WinUI" : "GameOverUI", null, Vector3.zero, null, Build.UILayer);
            Build.Animator(go, PopupAnimator());
            PopUpController popup = Build.Add<PopUpController>(go);
            popup.OnEnableSound = Sound(win ? "Win" : "Lose");
            popup.delayedSounds = new[] { Sound(win ? "WinVoice" : "LoseVoice") };
            Build.Label(win ? "WinTitle" : "GameOverTitle", go.transform, win ? winTitle : "Game over", new Vector3(0f, 80f, 0f));
            if (win)
            {
                popup.rewardLabel = Build.Label("Reward", go.transform, "", new Vector3(0f, 20f, 0f));
                UI.Button("ContinueBtn", go.transform, new Vector3(0f, -80f, 0f));
            }
            else
            {
                UI.Button("ReplayBtn", go.transform, new Vector3(-80f, -80f, 0f));
                UI.Button("QuitBtn", go.transform, new Vector3(80f, -80f, 0f));
            }
            return go;
        }

        // The back button rests shown; "Hide" and "Show" move it between "ButtonHiding" and "ButtonShowing".
        public static Animator BackBtn(Transform parent)
        {
            GameObject b = UI.Button("BackBtn", parent, new Vector3(-560f, 300f, 0f));
            return Build.Animator(b, Build.TwoWay("ButtonShowing", "ButtonHide", "ButtonHiding", "ButtonShow", 0.3f, "Hide", "Show"));
        }

        // The curtain ("Telon") rests open; "Close" closes it and "Open" opens it (length s each),
        // sending Closing at once and Opening at `opening`.
        public static AnimatorControllerDesc Curtain(float length, float opening)
        {
            AnimatorControllerDesc d = Build.TwoWay("Telon - Abierto", "Telon - Cerrandose", "Telon - Cerrado", "Telon - Abriendose", length, "Close", "Open");
            Build.Event(d, "Telon - Cerrandose", 0f, "Closing");
            Build.Event(d, "Telon - Abriendose", opening, "Opening");
            return d;
        }

        // 3, 2, 1, Go! (inactive until the game shows it, unless `active`); its end raises OnCountDownFinished.
        public static GameObject CountDown(string name, Transform parent, bool active = false)
        {
            GameObject go = Build.Obj(name, parent, Vector3.zero, null, Build.UILayer);
            CountDownController countDown = Build.Add<CountDownController>(go);
            string[] texts = { "3", "2", "1", "Go!" };
            countDown.labels = new GameObject[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                countDown.labels[i] = Build.Label("Count" + texts[i], go.transform, texts[i]).gameObject;
            countDown.timeFrames = new[] { 1f, 1f, 1f, 0.5f };
            go.SetActive(active);
            return go;
        }

        public static TimerController Timer(Transform parent)
        {
            GameObject go = Build.Obj("Timer", parent, new Vector3(0f, 300f, 0f), null, Build.UILayer);
            TimerController timer = Build.Add<TimerController>(go);
            timer.label = Build.Label("TimerLabel", go.transform, "");
            return timer;
        }
    }
}
