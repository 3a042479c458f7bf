/*
 * On each OnChestIn event, replaces any earlier chest with a fresh prefab instance at this
 * object's origin, and passes it the two transforms its InteractiveObject uses. It then announces
 * the new chest through TriggerOnRewardChestSpawned.
 */
using UnityEngine;

public class ChestManager : MonoBehaviour {

    public GameObject chestPrefab;
	public Transform selbevelTransform; 
	public Transform cameraTransform; 

	protected GameObject chest;

    void Start()
    {
        EventManager.OnChestIn += HandleOnChestIn;
    }

    void HandleOnChestIn()
    {
        // Destroying the previous instance first means only the newest chest remains.
        if (chest != null) Destroy(chest);

        chest = Instantiate(chestPrefab) as GameObject;
        chest.transform.parent = transform;
        chest.transform.localPosition = Vector3.zero;
        chest.transform.localRotation = Quaternion.identity;
		chest.GetComponent<InteractiveObject> ().selbevelTransform = selbevelTransform; 
		chest.GetComponent<InteractiveObject> ().cameraTransform = cameraTransform; 

        EventManager.TriggerOnRewardChestSpawned(new EventManagerArgs { sender = chest });
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into this destroyed manager.
        EventManager.OnChestIn -= HandleOnChestIn;
    }
}
