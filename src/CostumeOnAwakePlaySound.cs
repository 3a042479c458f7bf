/*
 * Waits initialDelay seconds after Awake, then plays the costume controller's sound; nothing plays
 * if no controller is assigned.
 */
using UnityEngine;
using System.Collections;

public class CostumeOnAwakePlaySound : MonoBehaviour 
{

	public CostumeAnimatorController costumeAnimatorController;
	public float initialDelay;

	void Awake ()
	{
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		yield return new WaitForSeconds(initialDelay);

		if (costumeAnimatorController != null)
		{
			costumeAnimatorController.PlaySound();
		}
	}
}
