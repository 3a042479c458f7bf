/*
 * Renames each direct child to Steps0, Steps1 and so on, in child order, when the component is
 * reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorTutorialsSetter : MonoBehaviour {

	List<GameObject> Steps;

	void Reset(){
		Init();
		for(int i = 0; i < Steps.Count; i++){
			// Numbering starts at zero, unlike the mission names.
			Steps[i].name = "Steps" + i;
		}
	}

	void Init(){
		Steps = new List<GameObject>();
		for(int i = 0; i < transform.childCount; i++){
			Steps.Add(gameObject.transform.GetChild(i).gameObject);
		}
	}
}
