/*
 * Tilts the scene's gypsy wagon while this costume exists and restores it when the costume is
 * destroyed. Start saves the wagon's local rotation before overriding it, and OnDestroy puts it
 * back only if the wagon was found. The animation methods send the crystal ball event with 0 or 1
 * and spawn a crash effect that is tracked for cleanup.
 */
using UnityEngine;

public class GypsyCostumeAnimatorController : CostumeAnimatorController {

    GameObject wagon;
    private Quaternion originalRotation;

    private void Awake()
    {
        // The base Awake creates spawnedObjects, which Crash needs before it can record its
        // effect.
        base.Awake();
    }

    private void Start()
    {
        wagon = GameObject.Find("ScD_Env_GypsyWagon");
        if (wagon == null)
        {
            Debug.LogError("NO HEMOS ENCONTRADO LA CARRETA");
            return;
        }
        originalRotation = wagon.transform.localRotation;
        wagon.transform.localRotation = Quaternion.Euler(-90f, 24f, 0f);
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        if (wagon != null)
            wagon.transform.localRotation = originalRotation;
    }
    
	
    private void FlashCrystalBall()
    {
        EventManager.TriggerOnCrystalBall(0);
    }

    private void CrystalBall()
    {
        EventManager.TriggerOnCrystalBall(1);
    }

    private void Crash()
    {
        GameObject smoke = ParticleManager.Instance.LaunchParticle("Particle_Gitana", new Vector3(-0.125f, 0f, 1.192f), this.transform);
        smoke.transform.localRotation = Quaternion.Euler(0f, -74f, 0f);
        smoke.transform.parent = null;
        spawnedObjects.Add(smoke);
    }
}
