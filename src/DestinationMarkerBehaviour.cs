/*
 * Subscribes at Start to the agent-done event and, when it fires, stops every particle system on
 * this object and its children; OnDestroy unsubscribes.
 */
using UnityEngine;

public class DestinationMarkerBehaviour : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		EventManager.OnAgentDone += HandleOnAgentDone;
	}

	private void HandleOnAgentDone(EventManagerArgs obj)
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particle in particles)
		{
			particle.Stop();
		}
	}
	
	void OnDestroy()
	{
		EventManager.OnAgentDone -= HandleOnAgentDone;
	}
}
