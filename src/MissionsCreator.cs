/*
 * Exports mission definitions, authored as MissionBehaviour components under this GameObject, into
 * data files. CreateMissionsFile copies each behaviour's settings into a new Mission and uses the
 * GameObject's name as the mission name. It then passes the array to DataStore under FileName and
 * also writes it as JSON into the Resources data folder, so the same list exists in both places.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class MissionsCreator : MonoBehaviour {

	public string FileName = "Missions_Environment_1";
	
	public void CreateMissionsFile()
    {
        List<Mission> missionsData = new List<Mission>();

        // Includes this object and its active children in hierarchy order, and the output keeps
        // that order. Each mission's Index comes from its behaviour, not from its position.
        MissionBehaviour[] missionsBehaviours = this.gameObject.GetComponentsInChildren<MissionBehaviour>();
        for (int i = 0; i < missionsBehaviours.Length; i++)
        {
            
            Mission mission = new Mission();
            MissionBehaviour mb = missionsBehaviours[i];

            mission.Name = mb.gameObject.name;
            mission.Type = mb.Type;
            mission.MissionGameType = mb.MissionGameType;
            // A missing target object becomes an empty string rather than a null name.
            mission.Target_Name = mb.Target_Name == null ? string.Empty : mb.Target_Name.name;
            mission.Target_Name = mb.Target_Name == null ? string.Empty : mb.Target_Name.name;
            mission.Animation_Name = mb.Animation_Name;
            mission.Completed = mb.Completed;
            mission.Description = mb.Description;
            mission.Experience = mb.Experience;
            mission.Index = mb.Index;
            mission.Target_Counter = mb.Target_Counter;
            mission.Group = mb.Group;
            mission.Target_TouchCharacterInputType = mb.Target_TouchCharacterInputType;
            mission.Target_TouchZoneCollider = mb.Target_TouchZoneCollider;
            mission.TutorialEventIndex_OnStart = mb.TutorialEventIndex_OnStart;
            mission.TutorialEventIndex_OnEnd = mb.TutorialEventIndex_OnEnd;
            mission.Animation_OnStart = mb.Animation_OnStart;
            missionsData.Add(mission);
        }

        //serialize data into the persistentData folder
        DataStore<Mission[]>.Store(missionsData.ToArray(), this.FileName);
        this.SaveInTextAssets(missionsData.ToArray());

    }
    //Save the same mission data in the resources folder 
    private void SaveInTextAssets(Mission[] objectToStore)
    {
        // The path is relative to the working directory. File.CreateText overwrites an existing
        // file but fails if the folder is missing.
        string path = "Assets/Resources/Data/";
        string realPath = path + FileName + ".json";

        using (TextWriter writer = File.CreateText(realPath))
        {
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(objectToStore);
            writer.Write(jsonString);
        }
    }

}
