/*
 * Spawns the cannon costume's particle effects through ParticleManager: sparks attached to the
 * mecha transform, and smoke placed at the scene object named Cannon. Each spawned effect goes
 * into the inherited spawnedObjects list, which CostumeAnimatorController's OnDestroy walks to
 * release effects by name.
 */
using UnityEngine;

public class CannonCostumeAnimatorController : CostumeAnimatorController {
    private GameObject sparks;
    private GameObject smoke;
    public Transform mecha;

    private void Start()
    {
    }
	
    private void StartSparks()
    {
        sparks = ParticleManager.Instance.LaunchParticle("Particle_Fire_Chispas", new Vector3(0f, 0f, 0f), mecha, false);      
        sparks.transform.localRotation = Quaternion.identity;
        spawnedObjects.Add(sparks);
    }
	
    private void StopSparks()
    {
        // StartSparks must run first, because sparks is only assigned there; detaching the sparks
        // leaves them in the world where they are.
        sparks.transform.parent = null;		
    }
	
    private void FireCannon()
    {
        GameObject cannon = GameObject.Find("Cannon");
        if (cannon == null)
        {
            Debug.LogError("Transform hija Cannon no encontrada");
            return;
        }
        else
        {
            // The local smoke variable shadows the smoke field, so the field is not set here.
            GameObject smoke = ParticleManager.Instance.LaunchParticle("Particle_Smoke_Canon", new Vector3(0f, 0f, 0.5f), cannon.transform);
            smoke.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
            // Unparenting after setting the offset and rotation leaves the smoke where the muzzle
            // was instead of following the cannon.
            smoke.transform.parent = null;			
            spawnedObjects.Add(smoke);
        }
    }
}
