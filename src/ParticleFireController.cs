/*
 * Eases the fire's particle cap toward a target that depends on rain, over four seconds. Rain
 * lowers the cap to 4 and zeroes gravity. Dry weather raises it to 100 with a slight negative
 * gravity.
 */
using UnityEngine;

public class ParticleFireController : MonoBehaviour 
{
	private ParticleSystem mainParticleSystem;
	
	private float startMaxParticles;
	private float endMaxParticles;

	private float t;

	void Start () 
	{
		mainParticleSystem = gameObject.GetComponent<ParticleSystem>();

		// The starting target equals the current cap, so Update does nothing until rain is
		// reported.
		endMaxParticles = mainParticleSystem.maxParticles;
		EventManager.OnRain += HandleOnRain;
	}

	void OnDestroy ()
	{
		EventManager.OnRain -= HandleOnRain;
	}

	private void HandleOnRain (bool rain)
	{
		if (rain)
		{
			startMaxParticles = mainParticleSystem.maxParticles;
			endMaxParticles = 4;
			mainParticleSystem.gravityModifier = 0;

			t = 0;
		}
		else
		{
			startMaxParticles = mainParticleSystem.maxParticles;
			endMaxParticles = 100;
			mainParticleSystem.gravityModifier = -0.01f;

			t = 0;
		}
	}

	void Update ()
	{
		if (mainParticleSystem.maxParticles != endMaxParticles)
		{
			// t grows by deltaTime/4 and so reaches 1 after four seconds; going from 100 to 4, a t
			// of 0.5 gives 52.
			mainParticleSystem.maxParticles = System.Convert.ToInt32(Mathf.Lerp(startMaxParticles, endMaxParticles, t));	
			if (t < 1.0f)
			{
				t += Time.deltaTime/4;
			}
		}
	}
}
