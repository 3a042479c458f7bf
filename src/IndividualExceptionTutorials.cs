/*
 * Drives the mission label and tutorial events 8 and 9 from UI, board, tutorial and mission
 * events. Start caches the label and subscribes the handlers. Opening the journal schedules
 * tutorial 8, and closing it schedules tutorial 9, both through delayed invokes. OnDestroy removes
 * subscriptions and cancels any pending delayed launches.
 */
using UnityEngine;

public class IndividualExceptionTutorials : MonoBehaviour
{
    private GameObject MLabel;
    private bool isBoard;
    void Start()
    {
        // The label is read once here, so the later handlers work on this cached object.
        MLabel = UIController.Instance.petLevelMenu.MissionLabelDescriptions;

        isBoard = false;
        Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;
        Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
        EventManager.OnUICreated += HandleOnUICreated;
        EventManager.OnUIDestroyed += HandleOnUIDestroyed;
        EventManager.OnBoardIn += HandleOnBoardIn;
        EventManager.OnBoardOut += HandleOnBoardOut;
    }

    void OnDestroy()
    {
        Unsubscriber();
    }

    void Unsubscriber()
    {
        if (Singleton<TutorialManager>.Instance)Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;
        // Cancelling the pending launches keeps a delayed tutorial from firing after this
        // component is gone.
        if (SelbevelUtils.Instance) SelbevelUtils.Instance.CancelInvoke(this, Tutorial8LaunchDelayer);
        if (SelbevelUtils.Instance) SelbevelUtils.Instance.CancelInvoke(this, Tutorial9LaunchDelayer);
        EventManager.OnUICreated -= HandleOnUICreated;
        EventManager.OnUIDestroyed -= HandleOnUIDestroyed;
        EventManager.OnBoardIn -= HandleOnBoardIn;
        EventManager.OnBoardOut -= HandleOnBoardOut;
    }

    void HandleOnMissionAccomplished (MissionEventArgs obj)
    {
        // Only mission index 4 hides the label, and a null mission is ignored.
        if (obj.MissionAccomplish != null && obj.MissionAccomplish.Index == 4 )
        {
            if (MLabel != null)MLabel.SetActive(false);
        }
    }

    /// <summary>
    /// Finishing tutorial 8 shows the label and finishing 17 hides it. Other numbers change
    /// nothing.
    /// </summary>
    void HandleOnFinishTutorialEvent(int obj)
    {
        if (obj == 8)
        {
            MLabel.SetActive(true);
        }
        if (obj == 17) {
            MLabel.SetActive(false);
        }
    }


    void HandleOnBoardIn(bool obj)
    {
        isBoard = true;
    }

    void HandleOnBoardOut()
    {
        isBoard = false;
    }

    void HandleOnUICreated(GameObject obj )
    {
        // The journal opening schedules tutorial 8 two seconds later, but only once tutorial 7 has
        // been shown.
        if (obj == UIController.Instance.journalUI && Singleton<TutorialManager>.Instance.GetTutorialEvent(7).Showed)
        {
            SelbevelUtils.Instance.Invoke(this, Tutorial8LaunchDelayer, 2.0f);
        }
    }
    private GameObject tempObj;
    void HandleOnUIDestroyed(GameObject obj)
    {
        if (obj == UIController.Instance.journalUI)
        {
            tempObj = obj;
            TryTutorial9();
        }
    }

    void TryTutorial9()
    {
        // Tutorial 9 needs three things: the journal just closed, tutorial 8 already shown, and no
        // board active. The board flag is kept by the board in/out handlers.
        if ((tempObj == UIController.Instance.journalUI) && Singleton<TutorialManager>.Instance.GetTutorialEvent(8).Showed && !isBoard)
        {
            SelbevelUtils.Instance.Invoke(this, Tutorial9LaunchDelayer, 0.5f);
        }
    }

    void Tutorial8LaunchDelayer()
    {
        Singleton<TutorialManager>.Instance.ShowTutorialEvent(8);
    }

    void Tutorial9LaunchDelayer()
    {
        Singleton<TutorialManager>.Instance.ShowTutorialEvent(9);
    }
}
