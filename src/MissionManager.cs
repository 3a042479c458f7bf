using UnityEngine;
using System.Collections.Generic;
using System;

public class MissionManager : Singleton<MissionManager>
{
	protected MissionManager(){}

	public string missionFilename = "Missions_Environment_1";
    public string missionFilenameLoaded = string.Empty;

	// Primary missions specified in the mission Editor
	public List<Mission> Missions;
	
	// Secondary missions that are shown in the HUD and are filled up with primary ones
	public List<Mission> WindowMissions;

    //Used for not allowing to have a mission in progress and skip a mission. Used after the second 
    //mission in Zuñi for not being able to activate Zuñi without selecting the mission
    public bool EnabledMissionsSpecial;

    private bool enabledMissions = true;

    //Used to detect if the missions have been already reseted in the currente execution.
    //For not reseting them everytime you go to the mission window.
    private bool isResetedInCurrentExecution = false;

    private List<string> touched_legs = new List<string>();

    #region LOGIC

    //Returns the current mission that we need to accomplish
    public Mission CurrentMission
    {
        get
        {
            // Throws when the saved index is outside Missions, so the list must be loaded and
            // non-empty before any caller reads this.
            return this.Missions[this._currentMissionIndex];

        }
    }
    //Returns the index for the current mission on execution
    public int CurrentMissionIndex
    {
        get
        {
            return this._currentMissionIndex;
        }
        set
        {
            this._currentMissionIndex = value;
            
        }
    }

    public bool CurrentMissionHaveEvents
    {
        get
        {
            // A value of -1 means no tutorial event at the end; any index from 0 up counts as one.
            return this.CurrentMission.TutorialEventIndex_OnEnd > -1;
        }
    }

    //Obtain current mission index. The index is saved on the progress of the user
    private int _currentMissionIndex
    {
        get
        {
            // The key holds the world index, so each world keeps its own position in the chain; an
            // unsaved world starts at mission 0.
            return Singleton<DataManager>.Instance.GetData<int>("MissionIndex" + GameManager.Instance.actualScene.worldIndex, 0);
        }
        set      
        {
            Singleton<DataManager>.Instance.SetData<int>("MissionIndex" + GameManager.Instance.actualScene.worldIndex, value);
        }
    }

    #endregion

    #region TRIGGERS

    //Trigger called when the current mission is accomplished
    public event Action<MissionEventArgs> OnMissionAccomplished;

    //Trigger called when all the primary of the window missions have been completed
    public event Action<MissionEventArgs> OnWindowMissionAccomplish;

    public event Action<Mission> OnMissionStarted;

    // Trigger called ehen the counter for displaying in the hud is increased
    public event Action<Mission> OnMissionCounterUp;



    #endregion

    #region MONOBEHAVIOUR

	void Awake()
	{	
        EnabledMissionsSpecial = true;
        // Only worlds 1 and 2 change the file name; any other world keeps the inspector value, so
        // an empty value there skips loading.
        switch (GameManager.Instance.actualScene.worldIndex)
        {
            case 1:
                this.missionFilename = "Missions_Environment_1";
                break;
            case 2:
                this.missionFilename = "Missions_Environment_2";
                break;
            default:
                break;
        }

        if (!string.IsNullOrEmpty(this.missionFilename))
        {
            this.InitMissions();
        }
        
	}

    public void InitMissions()
    {
        Debug.Log("InitMissions " + this.missionFilename);
        this.LoadJSONMissions(this.missionFilename);
        this.FillWindowMissions();
    }

    void Start()
    {
        // Handlers are added in Start and never removed, so they stay attached for the life of
        // this object.
        EventManager.OnTouchSelbevelAnimation += HandleOnTouchSelbevelAnimation;
        EventManager.OnAnimationStarted += HandleOnAnimationStarted;
        EventManager.OnAnimationEnded += HandleOnAnimationEnded;

        // Runs after Awake has loaded the missions, which CurrentMission needs.
        TriggerOnMissionStarted(this.CurrentMission);
    }

    #endregion

    #region JSON

    //Create a file for store the missions using Json Serializer
    public void CreateJSONMissions()
    {
        this.Missions = new List<Mission>();
        for (int i = 0; i < 10; i++)
        {
            Mission m = new Mission();
            m.Name = "Mission_" + i;
            m.Type = MissionType.TouchEnvironment;
            m.Target_Name = "Mission_" + i + "_Touch_GameObject";
            // This overwrites the touch target name set on the line above, so only the position
            // name is stored.
            m.Target_Name = "Mission_" + i + "Position_GameObject";
            m.Completed = false;
            m.Description = "Description of mission " + i;
            m.Experience = 30;
            m.Index = i;
            m.Target_Counter = 0;
            // Spreads the ten test missions over groups 0, 1 and 2, e.g. mission 7 goes to group
            // 1.
            m.Group = i % 3;

            this.Missions.Add(m);
        }

        DataStore<Mission[]>.Store(this.Missions.ToArray(), this.missionFilename);
    }

    //Load a collecto of missions from a Json file
	public void LoadJSONMissions(string filename)
	{
        // Loading the same file twice is skipped, so progress already held in memory is not reset
        // by a second call.
        if (missionFilenameLoaded != filename)
        {
            missionFilenameLoaded = filename;

            TextAsset txt = (TextAsset)Resources.Load("Data/"+filename);
            // The text asset is expected under Resources/Data; if it is missing, txt is null and
            // this line throws.
            List<Mission> recoveredMissions = DataStore<List<Mission>>.RetrieveDirecltyFormTextFile(txt.ToString());
            this.Missions = new List<Mission>();
            this.Missions.AddRange(recoveredMissions);
            this.UpdateMissions();
            // Restores partial progress on the current mission only; the other missions start from
            // the counts stored in the file.
            this.CurrentMission.Progress_Counter = Singleton<DataManager>.Instance.GetData<int>("ActualMissionProgressCounter" + GameManager.Instance.actualScene.worldIndex, 0);
        }
    }

    #endregion


    #region LOGICTRIGGERS

    //Trigger to publish and specify the arguments from a mission that has been accomplished
    public void TriggerOnMissionAccomplished(MissionEventArgs args)
    {
        Singleton<SingletonAnalyticsManager>.Instance.TrackMissionComplete(GameManager.Instance.actualScene.sceneName,args.MissionAccomplish.Index.ToString());
        if (this.OnMissionAccomplished != null)
        {
            this.OnMissionAccomplished(args);
        }
    }

    //Trigger to publish and specify the arguments from a minigame missions (related to a secondary mission) that has been accomplished
    public void TriggerOnWindowMissionAccomplish(MissionEventArgs args)
    {  
        if (this.OnWindowMissionAccomplish != null)
        {
            this.OnWindowMissionAccomplish(args);
        }
    }

    //Trigger to publish and specify the arguments from a mission that has been recently started
    public void TriggerOnMissionStarted(Mission mission)
    {
        Debug.Log("Mission " + mission.Index.ToString() + " started");
        if (this.OnMissionStarted != null)
        {
            this.OnMissionStarted(mission);
        }
    }

    //Called to send that the progress of a task of a mission has been accomplished (For example)
    public void TriggerOnMissionCounterUp(Mission mission)
    {
        if (this.OnMissionCounterUp != null)
        {
            this.OnMissionCounterUp(mission);
        }
    }

    #endregion

    #region MISSIONFUNCTIONS

    //Call this method to accomplish a mission compare to how is made
	public void CompleteMission( Mission missionCompleted = null)
	{

        // Both flags must be on; either one alone blocks all completion, touches and animations
        // included.
        if (!EnabledMissions||!EnabledMissionsSpecial)
            return;

        if (missionCompleted == null)
            missionCompleted = CurrentMission;
        //if the progress counter has reached the target counter
        if (missionCompleted.Progress_Counter+1 >= missionCompleted.Target_Counter)
        {
            //Trigger for the completed mission and clean the progress counter in the save file
            this.TriggerOnMissionAccomplished(new MissionEventArgs(null, -1));
            Singleton<DataManager>.Instance.SetData<int>("ActualMissionProgressCounter" + GameManager.Instance.actualScene.worldIndex, 0);

            if (!missionCompleted.Completed)
                NotificationManager.Instance.ShowMissionNotification(Localization.Get(CurrentMission.Description));


            //If the mission has a triggered event configured, we hide the indicator
            if (missionCompleted.TutorialEventIndex_OnEnd > -1)
            {
                EventManager.TriggerOnShowMissionIndicator(false);
            }


            //If the mission has a target counter grater than 1, we increase the counter shown in the hud
            if (missionCompleted.Target_Counter > 1)
            {
                missionCompleted.Progress_Counter++;
                this.TriggerOnMissionCounterUp(CurrentMission);
            }
            
            //Once the mission is completed and is the last of the group, we accomplish the mission group of the window missions
            this.IncreaseMission();

            //Check if we have to wait until we finish the triggered event to activate the next mission
            if (missionCompleted.TutorialEventIndex_OnEnd == -1)
            {
                this.TriggerOnMissionStarted(CurrentMission);
            }
            else
            {
                // The next mission's start is held back until the tutorial group ends; the handler
                // removes itself, so it fires only once.
                Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
            }

        }
        else
        {
            //Increase the progress counter in the hud and update the mission shown in the hud
            missionCompleted.Progress_Counter++;
            Singleton<DataManager>.Instance.SetData<int>("ActualMissionProgressCounter" + GameManager.Instance.actualScene.worldIndex, missionCompleted.Progress_Counter);

            this.TriggerOnMissionCounterUp(CurrentMission);
        }
	}

    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        this.TriggerOnMissionStarted(CurrentMission);
    }

    //Updates the mission loaded compared to the save file
    public void UpdateMissions()
    {
        for (int i = 0; i < this.Missions.Count; i++)
        {
            // Every mission below the saved index is marked done and all others are marked open,
            // whatever the file says.
            this.Missions[i].Completed = i < this._currentMissionIndex ? true : false;
        }
        this.FillWindowMissions();

        // Reports the current mission as started when it has a start tutorial, so the tutorial can
        // run after a reload.
        if (this.CurrentMission.TutorialEventIndex_OnStart > -1)
        {
            this.TriggerOnMissionStarted(this.CurrentMission);
        }
    }



    //Return True if the current mission is winning a Minigame by the type specified in the argument
    public bool IsCurrentMissionWinMinigame(GameType game)
    {
        if (this.CurrentMission.Type == MissionType.Game)
        {
            return this.CurrentMission.MissionGameType == game;
        }
        return false;
    }


    //Filling the window missions with the missions that belong to the same group, then made a merge between the results from the editor missions and the gamplay ones
    private void FillWindowMissions()
    {
        this.WindowMissions = new List<Mission>();
        int missionGroup = this.CurrentMission.Group;
        
        foreach (Mission item in this.Missions)
        {
            if (item.Group == missionGroup)
            {
                this.WindowMissions.Add(item);
            }
        }
        Debug.Log("Current Window Missions: " + this.WindowMissions.Count + " currentMissionIndex " + _currentMissionIndex + " currentGroup " + missionGroup);
    }
    public void FillWindowMissions(int group)
    {
        this.WindowMissions = new List<Mission>();
        
        foreach (Mission item in this.Missions)
        {
            if (item.Group == group)
            {
                this.WindowMissions.Add(item);
            }
        }
    }

    //Complete the current mission and try to increase the actual mission and the group mission for the window missions as well
    void IncreaseMission()
    {
        this.CurrentMission.Completed = true;
        this._currentMissionIndex++;

        // The index is held at the last mission, so finishing the final mission leaves it current
        // rather than running past the list.
        if (this._currentMissionIndex >= Missions.Count)
        {
            this._currentMissionIndex = Missions.Count - 1;
        }
        // Must run before FillWindowMissions, while WindowMissions still holds the group of the
        // mission just completed.
        this.CheckWindowMissions();
        this.FillWindowMissions();
        
    }

    //Check the missions inside of the window missions. If we complete one of them and the minigame mission is not necessary for completing is ok to increase the group window mission and so the actual mission.
    void CheckWindowMissions()
    {
        //count of missions in the window missions that hasn't been completed
        int missions_to_complete = this.WindowMissions.Count;
        foreach (Mission windowmission in this.WindowMissions)
        {
            if (windowmission.Completed)
                missions_to_complete--;

        }
        //If there are no missions to complete and there are not minigame missions, we do the trigger for going to the next and last mission( last = minigame missions and the primary are done)
        if (missions_to_complete == 0)
        {
            // Reads element 0, so this expects the group to have at least one mission; it passes
            // the group number in the event.
            this.TriggerOnWindowMissionAccomplish(new MissionEventArgs(null, this.WindowMissions[0].Group));
        }
    }


    #endregion
   
    #region EVENTHANDLERS

    void HandleOnAnimationEnded(AnimationEventArgs obj)
    {
        if (CurrentMission.Type != MissionType.Anim)
            return;

        // Missions flagged to complete on start are handled by HandleOnAnimationStarted instead.
        if (CurrentMission.Animation_OnStart)
            return;
        Debug.Log(".... Animation Ended: " + obj.animationName);
        // Uses a substring match, so any animation whose name contains the mission's animation
        // name counts.
        if (obj.animationName.Contains(CurrentMission.Animation_Name))
        {
            CompleteMission();
        }
    }

    void HandleOnAnimationStarted(AnimationEventArgs obj)
    {
        if (obj == null)
        {
            Debug.Log("Warning... checking animation started with null parameters...");
            return;
        }

        if (CurrentMission.Type != MissionType.Anim)
            return;

        if (!CurrentMission.Animation_OnStart)
            return;

        if (obj.animationName.Contains(CurrentMission.Animation_Name))
        {
            CompleteMission();
        }
    }

    void HandleOnTouchSelbevelAnimation(AnimationEventArgs obj)
    {
        if (CurrentMission.Type != MissionType.TouchCharacter)
            return;

        if (CurrentMission.Target_TouchCharacterInputType == obj.inputType && CheckColliders(CurrentMission.Target_TouchZoneCollider, obj.selbevelCollider))
        {
            CompleteMission();
        }
    }


    bool CheckColliders(TouchZoneCollider missionCollider, Collider selbevelCollider)
    {
        // Both sides are compared in lower case, since GetColliderNameForZone also lowers its
        // result.
        string currentCollider = selbevelCollider.name.ToLower();
        string missionColliderTocheck = GetColliderNameForZone(missionCollider);
        
        // These four zones are groups and match either of their two sides; every other zone needs
        // an exact name match.
        if (missionCollider == TouchZoneCollider.Arms ||
            missionCollider == TouchZoneCollider.Legs || missionCollider == TouchZoneCollider.Hands || 
            missionCollider == TouchZoneCollider.Head)
        {
            if (missionCollider == TouchZoneCollider.Arms)
            {
                if (currentCollider == GetColliderNameForZone(TouchZoneCollider.Left_Arm) ||
                    currentCollider == GetColliderNameForZone(TouchZoneCollider.Right_Arm))
                {
                    return true;
                }
            }
            else if (missionCollider == TouchZoneCollider.Legs)
            {
                if (currentCollider == GetColliderNameForZone(TouchZoneCollider.Left_Leg) ||
                    currentCollider == GetColliderNameForZone(TouchZoneCollider.Right_Leg))
                {
                    return true;
                }
            }
            else if (missionCollider == TouchZoneCollider.Hands)
            {
                if (currentCollider == GetColliderNameForZone(TouchZoneCollider.Right_Hand) ||
                    currentCollider == GetColliderNameForZone(TouchZoneCollider.Left_Hand))
                {
                    return true;
                }
            }
            else if (missionCollider == TouchZoneCollider.Head)
            {
                if (currentCollider == GetColliderNameForZone(TouchZoneCollider.HeadFront) ||
                    currentCollider == GetColliderNameForZone(TouchZoneCollider.HeadRear))
                {
                    return true;
                }
            }
            
        }
        else
        {
            if (missionColliderTocheck == currentCollider)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Gets the collider name for a specific selbevel collider type
    /// </summary>
    /// <param name="zone"></param>
    /// <returns></returns>
    private string GetColliderNameForZone(TouchZoneCollider zone)
    {
        string collidername = string.Empty;
        switch (zone)
        {
            case TouchZoneCollider.Global:
                collidername = "Selbevel Doo New 5";
                break;
            case TouchZoneCollider.Chest:
                collidername = "Ctrl_Pecho";
                break;
            case TouchZoneCollider.Head:
                collidername = "Ctrl_Cabeza";
                break;
            case TouchZoneCollider.Back:
                collidername = "Ctrl_Pelvis";
                break;
            case TouchZoneCollider.Left_Arm:
                collidername = "PantherLArm2";
                break;
            case TouchZoneCollider.Right_Arm:
                collidername = "PantherRArm2";
                break;
            case TouchZoneCollider.Left_Hand:
                collidername = "PantherLLegArmDigit02";
                break;
            case TouchZoneCollider.Right_Hand:
                collidername = "PantherRLegArmDigit02 1";
                break;
            case TouchZoneCollider.Left_Leg:
                collidername = "PantherLLeg2 1";
                break;
            case TouchZoneCollider.Right_Leg:
                collidername = "PantherRLeg2 1";
                break;
            case TouchZoneCollider.HeadFront:
                collidername = "HeadFront";
                break;
            case TouchZoneCollider.HeadRear:
                collidername = "HeadRear";
                break;
            default:
                break;
        }
        // Zones with no case return an empty string, which matches no collider with a name.
        return collidername.ToLower();
    }

    #endregion

    #region GETTERS_SETTERS

    public bool EnabledMissions
    {
        get
        {
            return enabledMissions;
        }
        set
        {
            enabledMissions = value;

            Debug.Log("Set missions " + (enabledMissions ? "enabled" : "disabled") +".");

            

        }
    }



    #endregion
}
