/*
 * Runs a cinematic shown through its own camera. It disables the main camera in Awake and toggles
 * touch feedback in Start. Its public steps place or route the Selbevel agent to named scene
 * markers. End reverses both, launches nextState, raises the cinematic-end event with
 * cinematicIndex and destroys the object.
 */
using UnityEngine;
using ImportSettings.Extensions;

#pragma warning disable 618

public class CinematicIntroCutlerDirector : MonoBehaviour
{
	public int cinematicIndex;
	public Camera CinematicCamera;
	public Camera MainCamera;
	public PetLevelManager.PetGameStep nextState = PetLevelManager.PetGameStep.MovingAround;
	public AnimationCurve alphaCurve;
	
	private float currentTime;

	private void Awake()
	{
		MainCamera = Camera.main;
		MainCamera.enabled = false;
	}
	
	private void Start()
	{
		UIController.Instance.ToggleTouchFeedback();
	}

	public void SetOriginSelbevel()
	{
		// The marker is found by name on each call and snapped to the point RayCastToNavMesh
		// returns.
		SelbevelCollidersReference.Instance.myTransform.position = SelbevelUtils.Instance.RayCastToNavMesh( GameObject.Find("CinematicOriginSelbevelTransform").transform.position );
	}

	public void MoveSelbevel()
	{
		SelbevelCollidersReference.Instance.agent.SetDestination( SelbevelUtils.Instance.RayCastToNavMesh( GameObject.Find("CinematicDestinationSelbevelTransform").transform.position ) );
	}

	public void End()
	{
		this.gameObject.SetActive(false);
		MainCamera.enabled = true;
		UIController.Instance.ToggleTouchFeedback();

		PetLevelManager.Instance.LaunchScreenInmediate( nextState );

		EventManager.TriggerOnCinematicEnd(cinematicIndex);

		GameObject.Destroy(this.gameObject);
	}

	public void adjustMainCamera()
	{
		// Copies the cinematic camera's pose so that the re-enabled main camera starts from the
		// last cinematic view.
		MainCamera.transform.position = CinematicCamera.transform.position;
		MainCamera.transform.rotation = CinematicCamera.transform.rotation;
	}
	
	public void VultureGrowl()
	{
		ShakeEventArgs data = new ShakeEventArgs(this.gameObject, 0.5f, 0f);
		EventManager.TriggerOnMineExplosion(data);
	}
}
