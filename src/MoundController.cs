/*
 * Drives a mound prop. On Start it scales its mesh by a random factor and, if the current mission
 * index equals showIndicatorOnMission, spawns an indicator above itself. Appear and Disappear
 * toggle the collider and switch which scale tween plays. Disable raises the destroy-mound event
 * and then destroys the object.
 */
using UnityEngine;

public class MoundController : MonoBehaviour 
{
	public Transform meshMound;
	public TweenScale appear;
	public TweenScale disappear;
	public string indicatorPath;
	public int showIndicatorOnMission;

	void Start ()
	{
		// The factor is between 0.8 and 1.2, so for example 0.9 turns a scale of 1 into 0.9.
		meshMound.localScale *= Random.Range(0.8f, 1.2f);

		if (Singleton<MissionManager>.Instance.CurrentMissionIndex == showIndicatorOnMission)
			PlaceIndicator();
	}

	private void PlaceIndicator()
	{
		// The indicator prefab is loaded by resource path and placed 0.4 units above the mound.
		GameObject instance = Instantiate(Resources.Load(indicatorPath), transform.position + 
		                                  Vector3.up * .4f, 
		                                  Quaternion.identity) as GameObject;
		IndicatorHandler indicator = instance.GetComponentInChildren<IndicatorHandler>();
		indicator.missionIndex = showIndicatorOnMission;
		indicator.delayToShow = 1.5f;
		indicator.showInStartGame = true;
		indicator.AsociatedTo = this.gameObject;
	}

	public void Disable()
	{
		DestroyMound();
	}

	void DestroyMound()
	{
		// The event is raised before Destroy, so listeners still get this object as sender.
		EventManager.TriggerOnDestroyMound(new EventManagerArgs() {sender = this.gameObject});
		Destroy(this.gameObject);
	}

	public void Appear()
	{
		collider.enabled = true;
		gameObject.SetActive(true);
		// Only the tween that is about to play is left enabled.
		appear.enabled = true;
		disappear.enabled = false;
		appear.Play();
	}

	public void Disappear()
	{
		collider.enabled = false;
		disappear.enabled = true;
		appear.enabled = false;
		disappear.Play();
	}
}
