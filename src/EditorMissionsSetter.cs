/*
 * Editor-time setup that runs when the component is reset: it collects the direct children and
 * gives each child's MissionBehaviour a name, an index, a group and a description key.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorMissionsSetter : MonoBehaviour {

	List<GameObject> missions;
	List<MissionBehaviour> missionsBehaviour;

	public int worldIndex;

	void Reset () {
		Init ();
		for (int i = 0; i < missions.Count; i++) {
			missions[i].name = "Mission" + (i+1);
			missionsBehaviour[i].Index = i;
			// Missions are grouped in threes, so children 0 to 2 get group 0 and child 4 gets
			// group 1.
			missionsBehaviour[i].Group = i/3;
			// Any worldIndex other than 2 falls back to the World1 description keys.
			if(worldIndex == 1){
				missionsBehaviour[i].Description = "Mission_World1_Description" + (i+1);
			}else if(worldIndex == 2){
				missionsBehaviour[i].Description = "Mission_World2_Description" + (i+1);
			}else{
				missionsBehaviour[i].Description = "Mission_World1_Description" + (i+1);
			}
		}
	}

	void Init(){
		missions = new List<GameObject>();
		missionsBehaviour = new List<MissionBehaviour>();
		int count = gameObject.transform.childCount;
		for (int i = 0; i < count; i++) {
			missions.Add(gameObject.transform.GetChild(i).gameObject);
			// Both lists are filled in step, so index i refers to the same child in each.
			MissionBehaviour missTmp = missions[i].GetComponent<MissionBehaviour>();
			missionsBehaviour.Add(missTmp);
		}
	}
}
