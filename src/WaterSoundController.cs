/*
 * Switches the ambient water sounds between far and near as this object enters or leaves the
 * lake-side trigger. It stops the current group, waits one second, then starts the other.
 */
using UnityEngine;
using System.Collections;

public class WaterSoundController : MonoBehaviour 
{
	AmbientalSounds sounds;

	void Start()
	{
		// Assumes an AmbientalSounds exists in the scene when this starts.
		sounds = FindObjectOfType<AmbientalSounds> ();
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.name == "Mission2Transform_NearLake")
			StartCoroutine(Wait ("AguaLejos", "AguaCerca"));
	}

	void OnTriggerExit (Collider other)
	{
		if(other.gameObject.name == "Mission2Transform_NearLake")
			StartCoroutine(Wait ("AguaCerca", "AguaLejos"));
	}

	IEnumerator Wait(string stop, string start){
		sounds.StopAmbientalGroup (stop);
		yield return new WaitForSeconds(1f);
		sounds.PlayAmbientalGroup (start);
	}
}
