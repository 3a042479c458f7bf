/*
 * Spawns a found object under this transform once. If its mission is already past, the object
 * appears at a saved position. Otherwise it appears on a dig event while the next mission is
 * current. The component then removes itself.
 */
using UnityEngine;

public class FindObject : MonoBehaviour {

    public GameObject objectFound;
    public int missionIndex;
	public Transform loadedPosition;
	public GameObject floor;

	void Start () {
		if(MissionManager.Instance.CurrentMissionIndex > missionIndex){
			MakeObject(loadedPosition.position);
		}else{
	        EventManager.OnDig += HandleOnDig;
		}
    }

	void OnDestroy(){
		EventManager.OnDig -= HandleOnDig;
	}

    void HandleOnDig()
    {
        if (MissionManager.Instance.CurrentMissionIndex != missionIndex + 1) 
        {
            return;
        }
		// Spawn point is 0.35 units above the left foot collider and one unit back along -z.
		MakeObject(SelbevelCollidersReference.Instance.leftFootCollider.transform.position 
		           + Vector3.up * 0.35f + Vector3.back);
	}

	public void MakeObject(Vector3 position){
		GameObject bol = (GameObject) Instantiate(objectFound, position, new Quaternion());
		bol.transform.parent = transform;
		bol.GetComponent<BallBehaviour>().floor = floor.collider;
		// Strips the "(Clone)" suffix Unity adds to instantiated names.
		bol.name = bol.name.Substring(0, bol.name.IndexOf("(Clone)"));
		// Destroying this component runs OnDestroy, which unsubscribes the dig handler so no
		// second object is made.
		Destroy(this);
	}
}
