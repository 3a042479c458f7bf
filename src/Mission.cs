/*
 * Defines the mission data types. MissionEventArgs carries an accomplished mission and group to
 * event subscribers. Mission is the plain record that MissionManager loads from JSON.
 * MissionBehaviour holds the same fields as a component, except that Target_Name is a GameObject
 * reference there.
 */
using UnityEngine;
using System;

public class MissionEventArgs : EventManagerArgs
{
    public Mission MissionAccomplish;
    public int GroupAccomplish;
    
    public MissionEventArgs(Mission missionAccomplish = null, int groupAccomplish = -1)
    {
        // A null argument is replaced by whichever mission is current when the args are built.
        // GroupAccomplish stays -1 when no group is involved.
        MissionAccomplish = (missionAccomplish == null) ? Singleton<MissionManager>.Instance.CurrentMission : missionAccomplish;
        GroupAccomplish = groupAccomplish;
    }
}
public class Mission
{
    public bool Completed;
    public string Name;
    public int Index;
    public string Description;
    public int Experience;
    /// <summary>
    /// Counts partial completions toward Target_Counter. MissionManager saves it per world.
    /// </summary>
    public int Progress_Counter;
    public int Group { get; set; }

    public MissionType Type;
    public GameType MissionGameType;
    public string Target_Name;
    public int Target_Counter;
    public bool Animation_OnStart;
    public string Animation_Name { get; set; }
    public InputType Target_TouchCharacterInputType;
    public TouchZoneCollider Target_TouchZoneCollider;
    /// <summary>
    /// MissionManager treats -1 in these two fields as meaning no tutorial event.
    /// </summary>
    public int TutorialEventIndex_OnStart;
    public int TutorialEventIndex_OnEnd;
}

public class MissionBehaviour : MonoBehaviour
{
    public bool Completed;
    public int Index;
    public int Group;
    public string Description;
    public int Experience;

    public MissionType Type;
    public GameType MissionGameType;
    public bool Animation_OnStart;
    public string Animation_Name;
    public GameObject Target_Name;
    public int Target_Counter;
    public int Progress_Counter;
    public InputType Target_TouchCharacterInputType;
    public TouchZoneCollider Target_TouchZoneCollider;

    public int TutorialEventIndex_OnStart;
    public int TutorialEventIndex_OnEnd;
}
