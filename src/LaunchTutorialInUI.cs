/*
 * Shows a configured tutorial when this object is clicked, at most once. The mission and world
 * checks can restrict it, and special-tutorial listeners are notified.
 */
using UnityEngine;

public class LaunchTutorialInUI : MonoBehaviour
{
    public int world;
    public int Tutorial;
    public int MissionIndex;
    public bool ByMission = true;

    void Start()
    {
        InputManager.Instance.UIClick += HandleUIClick;
    }

    void HandleUIClick(UIInputEventArgs obj)
    {
        if (obj.sender != this.gameObject) return;

        // With ByMission false the mission check is skipped. A world of 0 matches any scene.
        if (!ByMission || Singleton<MissionManager>.Instance.CurrentMissionIndex == MissionIndex)
        {

            if (!Singleton<TutorialManager>.Instance.GetTutorialEvent(Tutorial).Showed)
            {
                if (world == Singleton<GameManager>.Instance.actualScene.worldIndex || world == 0)
                {
                    Singleton<TutorialManager>.Instance.ShowTutorialEvent(Tutorial);
                    EventManager.TriggerOnSpecialTutorial(MissionIndex);
                }

            }
        }
    }

    void OnDestroy()
    {
        if (InputManager.Instance != null)
        {
            InputManager.Instance.UIClick -= HandleUIClick;
        }
    }
}
