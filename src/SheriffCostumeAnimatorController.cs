/*
 * Plays and stops the costume's assigned dust particle system for running, and logs an error
 * instead of playing when none is assigned.
 */
using UnityEngine;

public class SheriffCostumeAnimatorController : CostumeAnimatorController {

	public ParticleSystem dust;

	private void RunSheriff(){
		
		if(dust == null){
			Debug.LogError("ParticleSystem dust no encontrada");
			return;
		}

		dust.Play(true);
	}

	private void StopRunning(){
		dust.Stop();
	}
}
