/*
 * Drives the current-mission label through its parent's Animator. It shows the localized mission
 * text with a progress count and fires Update and Empty triggers as missions start, missions
 * complete and the mission indicator toggles. Near the end of two scenes it hides the label for
 * good. Handlers are added in OnEnable and removed by Unsubscriber on both disable and destroy.
 * isTutorial, set by group-tutorial start and finish events, holds back that final hide:
 * EmptyLabelDelayed retries until no tutorial runs, then empties the Missions animator and
 * deactivates the label descriptions.
 */
using System;
using UnityEngine;

public class CurrentMissionUIController : MonoBehaviour {

    UILabel lblCurrentMission;
    Animator myAnimator;
    Animator CostumeMissionAnim;
    private bool isTutorial;

    private void Start()
    {
        isTutorial = false;
        IfNearEndDisableMissionLabel(Singleton<MissionManager>.Instance.CurrentMission);
    }
    void OnEnable() {

        lblCurrentMission = gameObject.GetComponentInChildren<UILabel>();
        // Both animator fields refer to the parent's Animator; the handlers below use only
        // myAnimator.
        myAnimator = transform.parent.GetComponent<Animator>();
        CostumeMissionAnim = transform.parent.GetComponent<Animator>();

        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

        Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
        Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;

        EventManager.OnShowMissionIndicator += HandleOnShowMissionIndicator;

        lblCurrentMission.text = Localization.Get(Singleton<MissionManager>.Instance.CurrentMission.Description);
        // The progress suffix appears only for multi-step missions; for example, progress 2 and
        // target 5 give " (2/5)".
        if (Singleton<MissionManager>.Instance.CurrentMission.Target_Counter > 1)
            lblCurrentMission.text += " (" + Singleton<MissionManager>.Instance.CurrentMission.Progress_Counter + "/" + Singleton<MissionManager>.Instance.CurrentMission.Target_Counter + ")";
    }

    void OnDisable()
    {
        Unsubscriber();
    }

    void OnDestroy()
    {
        Unsubscriber();
    }

    private void Unsubscriber()
    {
        EventManager.OnShowMissionIndicator -= HandleOnShowMissionIndicator;

        // These checks cover teardown, where the singletons may already be destroyed when this
        // runs from OnDestroy. Removing a handler that OnDisable already removed does nothing.
        if (Singleton<MissionManager>.Instance)
        {
            Singleton<MissionManager>.Instance.OnMissionStarted -= HandleOnMissionStarted;
            Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
        }

        if (SelbevelUtils.Instance)
        {
            SelbevelUtils.Instance.CancelInvoke(this, LabelDisablerDelayed);
        }

        if (Singleton<TutorialManager>.Instance)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }
    }

    void HandleOnStartGroupTutorialEvent(int obj)
    {

        isTutorial = true;
        // Mission 90 in the WildWest scene hides the label at once by jumping straight to
        // MissionLabelHidding instead of waiting on a trigger.
        if (Singleton<MissionManager>.Instance.CurrentMissionIndex == 90 && Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest")
        {
            isTutorial = true;
            myAnimator.ResetTrigger("Show");
            myAnimator.Play("MissionLabelHidding");
        }

    }

    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        isTutorial = false;
    }

    void HandleOnShowMissionIndicator(bool obj)
    {

        if (obj == true)
        {
            if (PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState != MovingAroundController.MovingAroundState.touching)
                myAnimator.ResetTrigger("Update");
            else
            {
                // This is true for indices 2, 5, 8 and so on, the last of each group of three.
                if ((Singleton<MissionManager>.Instance.CurrentMissionIndex + 1) % 3 == 0)
                {
                    if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("ButtonShowing"))
                        myAnimator.ResetTrigger("Empty");
                }
            }
        }

        if (obj == false)
        {
            if ((Singleton<MissionManager>.Instance.CurrentMissionIndex + 1) % 3 == 0)
            {
                if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("ButtonShowing"))
                    myAnimator.SetTrigger("Empty");
            }
        }
    }

    void HandleOnMissionStarted(Mission obj)
    {

        // Update fires for indices such as 4 or 5 but not 3 or 6, and only while the label is
        // showing and the game step is not MovingToMG.
        if (Singleton<MissionManager>.Instance.CurrentMissionIndex % 3 != 0)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("ButtonShowing"))
            {
                if (PetLevelManager.Instance.CurrentGameStep.ToString() != "MovingToMG")
                    myAnimator.SetTrigger("Update");
            }

        }

        IfNearEndDisableMissionLabel(obj);

    }

    void EmptyLabelDelayed()
    {
        // While a group tutorial runs, the hide is postponed and retried every 5 seconds. If the
        // Missions animator is already hiding, the object is deactivated at once. Otherwise Empty
        // plays first and deactivation follows 1 second later.
        if (isTutorial == false)
        {
            GameObject tutorial = GameObject.Find("Missions");
            Animator tutorialAnimator = tutorial.GetComponent<Animator>();
            if (!tutorialAnimator.GetCurrentAnimatorStateInfo(0).IsName("ButtonHiding"))
            {
                tutorialAnimator.SetTrigger("Empty");
                SelbevelUtils.Instance.Invoke(this, LabelDisablerDelayed, 1f);
            }

            else
            {
                LabelDisablerDelayed();
            }
        }

        else
            SelbevelUtils.Instance.Invoke(this, EmptyLabelDelayed, 5);
    }

    void LabelDisablerDelayed()
    {
        UIController.Instance.petLevelMenu.MissionLabelDescriptions.SetActive(false);
    }

    void HandleOnMissionAccomplished(MissionEventArgs obj)
    {
        if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("MissionLabelUpdate"))
        {

            myAnimator.SetTrigger("Update");
        }
    }

    private void IfNearEndDisableMissionLabel(Mission obj)
    {

        // Environment_3 reacts to mission 91 only, while WildWest reacts to 91 and every later
        // mission. Both schedule the hide 6 seconds after the call.
        if (obj.Index == 91 && Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3")
        {
            GameObject tutorial = GameObject.Find("Missions");
            Animator tutorialAnimator = tutorial.GetComponent<Animator>();
            SelbevelUtils.Instance.Invoke(this, EmptyLabelDelayed, 6f);
        }

        else if (obj.Index >= 91 && Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest")
        {
            SelbevelUtils.Instance.Invoke(this, EmptyLabelDelayed, 6f);
        }
    }
}
