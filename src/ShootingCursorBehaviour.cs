/*
 * Moves a ground-level cursor that an IK look-at solver uses as its target: targets destroyed by
 * the player set a new destination, and each frame it eases toward it.
 */
using UnityEngine;

public class ShootingCursorBehaviour : Singleton<ShootingCursorBehaviour>
{
	public Vector3 moveToPosition;
	public float speedTranslation = 30;

	protected Transform selbevel;
	protected Transform cachedTransform;

	void Awake ()
	{
		cachedTransform = transform;
		MoveTo(cachedTransform.position);
		EventManager.OnTargetDestroyed += HandleOnTargetDestroyed;
	}

	void HandleOnTargetDestroyed (ShootingEventManagerArgs obj)
	{
		if(obj.context == "ByPlayer"){
			MoveTo(obj.sender.transform.position);
		}
	}

	public void SetCursor(Transform _selbevel)
	{
		selbevel = _selbevel;
        // The character's LookAtIK solver now follows this cursor.
        _selbevel.GetComponent<RootMotion.FinalIK.LookAtIK>().solver.target = cachedTransform;
	}

	public void MoveTo(Vector3 position)
	{
		// Height is forced to 0, so the cursor stays on the ground plane.
		moveToPosition = new Vector3(position.x, 0, position.z);
	}


	void Update ()
	{
		// E.g. speed 30 at 60 fps gives a factor of 0.5, closing half the remaining gap each
		// frame.
		cachedTransform.position = Vector3.Lerp(cachedTransform.position, moveToPosition, speedTranslation * Time.deltaTime);
	}

	void OnDestroy()
	{
		EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
	}
}
