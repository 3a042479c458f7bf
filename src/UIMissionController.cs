/*
 * Drives a panel that lists the mission manager's three window missions. It shows each one's
 * localized description, shows a check sprite for each completed one, and colours each as
 * completed, current or inactive. Show and Hide flip a flag that blocks or restores touch input.
 * The panel refills on Show, and when a mission starts while it is visible. Awake and OnDestroy
 * pair the panel-in and panel-out events and the mission-started subscription.
 */
using UnityEngine;

public class UIMissionController : MonoBehaviour {

    /// <summary>
    /// Lets Show and Hide act only on a real change of state, and gates the refresh in
    /// HandleOnMissionStarted.
    /// </summary>
    private bool isShowed;
    private Animator myAnimator;

    public UILabel MissionDescription1, MissionDescription2, MissionDescription3;
    public UISprite CheckMission1, CheckMission2, CheckMission3;
    public Color currentMissionColor, completedMissionColor, inactiveMissionColor;
    public AudioClip closeSound;

    void Awake()
        {
            myAnimator = GetComponent<Animator>();
            // The window is filled here although the panel starts hidden, so the labels already
            // hold the current missions.
            FillWindow();

            isShowed = false;

            EventManager.TriggerOnMissionPanelIn();

            MissionManager.Instance.OnMissionStarted += HandleOnMissionStarted;
        }

        void HandleOnMissionStarted(Mission obj) {
            if (this.isShowed) {
                FillWindow();
            }
        }

        public bool GetMissionMenuIsShowed() {
            return isShowed;
        }

        public void FillWindow() {
            // Once the list is non-empty, entries 0 to 2 are all read, so it needs at least three.
            if (MissionManager.Instance.WindowMissions.Count > 0) {

                MissionDescription1.text = Localization.Get(MissionManager.Instance.WindowMissions[0].Description);
                MissionDescription2.text = Localization.Get(MissionManager.Instance.WindowMissions[1].Description);
                MissionDescription3.text = Localization.Get(MissionManager.Instance.WindowMissions[2].Description);

                // Alpha 1 shows the check sprite for a completed mission; alpha 0 hides it.
                CheckMission1.alpha = MissionManager.Instance.WindowMissions[0].Completed ? 1 : 0;
                CheckMission2.alpha = MissionManager.Instance.WindowMissions[1].Completed ? 1 : 0;
                CheckMission3.alpha = MissionManager.Instance.WindowMissions[2].Completed ? 1 : 0;

                if (!MissionManager.Instance.EnabledMissions) {
                    MissionDescription1.color = this.inactiveMissionColor;
                    MissionDescription2.color = this.inactiveMissionColor;
                    MissionDescription3.color = this.inactiveMissionColor;
                }

                // Missions before the current one get the completed colour, and those after it get
                // the inactive colour.
                int currentMissionIndex = GetCurrentWindowMissionIndex();

                if (currentMissionIndex == 0) {
                    MissionDescription1.color = this.currentMissionColor;
                    MissionDescription2.color = this.inactiveMissionColor;
                    MissionDescription3.color = this.inactiveMissionColor;
                }
                else if (currentMissionIndex == 1) {
                    MissionDescription1.color = this.completedMissionColor;
                    MissionDescription2.color = this.currentMissionColor;
                    MissionDescription3.color = this.inactiveMissionColor;
                }
                else if (currentMissionIndex == 2) {
                    MissionDescription1.color = this.completedMissionColor;
                    MissionDescription2.color = this.completedMissionColor;
                    MissionDescription3.color = this.currentMissionColor;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first of the three missions not yet completed, or keeps 2 if
        /// all are completed; for example, flags true, false, false give 1.
        /// </summary>
        private int GetCurrentWindowMissionIndex() {
            int result = 2;
            for (int i = 0; i < 3; i++) {
                if (!MissionManager.Instance.WindowMissions[i].Completed) {
                    result = i;
                    break;
                }
            }

            return result;
        }

        public void Show() {
            if (isShowed) {
                return;
            }

            // Touches stay disabled while the panel is shown, until Hide or OnDestroy enables them
            // again.
            InputManager.Instance.EnableTouches(false);

            isShowed = true;

            FillWindow();
        }

        public void Hide() {
            if (!isShowed) {
                return;
            }

            InputManager.Instance.EnableTouches(true);

            isShowed = false;

            SoundManager.Instance.playSfx(closeSound);
        }

        public void DeactivateMissionUI() {
            gameObject.SetActive(false);
        }

        public void ActivateMissionUI() {
            gameObject.SetActive(true);
        }

        void OnDestroy() {
            // Pairs with the panel-in event raised in Awake.
            EventManager.TriggerOnMissionPanelOut();

            // The null checks allow teardown after these managers are already gone.
            if (InputManager.Instance != null) {
                InputManager.Instance.EnableTouches(true);
            }

            if (MissionManager.Instance != null) {
                MissionManager.Instance.OnMissionStarted -= HandleOnMissionStarted;
            }
        }
}
