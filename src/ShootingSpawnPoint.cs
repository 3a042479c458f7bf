/*
 * A spawn slot that holds one target: OccupyPoint parents the guest to the pivot, raises the
 * animation bool and schedules an exit after lifetime. The exit lowers the bool and kills the
 * guest without player credit. When the destroyed event names this guest the slot frees itself and
 * cancels any pending exit.
 */
using UnityEngine;
using System.Collections;

public class ShootingSpawnPoint : MonoBehaviour
{
    public Transform pivot;
    public float lifetime;
    public AnimatorController animController;
	public string animationBool;
	protected bool occupied;
	public bool Occupied{get{return occupied;}}
	public float destroyDelayAfterExit;

    protected IEnumerator exitRoutine;
    protected ShootingTargetBehaviour guest;
    
	/// <summary>
	/// Unity calls this when the component is reset in the editor, so pivot defaults to this
	/// object's transform.
	/// </summary>
	private void Reset ()
	{
		pivot = transform;
	}

	void Start ()
	{
        EventManager.OnTargetDestroyed += HandleOnTargetDestroyed;
	}

    void HandleOnTargetDestroyed (ShootingEventManagerArgs obj)
    {
        if (obj.target != guest)
        {
            return;
        }

        FreePoint();
    }
    void OnDestroy()
    {
        EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
    }

	public void OccupyPoint(ShootingTargetBehaviour newGuest)
	{
		Debug.Log("Occupy Point "+pivot.name + " with "+ newGuest.name);
		guest = newGuest;
		// The spawner later finds this point through the target's parent, so the guest must stay
		// under the pivot.
		newGuest.transform.parent = pivot;
		occupied = true;
		exitRoutine = null;
        animController.SetAnimationBool(animationBool, true, string.Empty, true);
        Exit(lifetime);
	}
    
    public void Exit(float delay)
    {
		exitRoutine =  ExitRoutine(delay);
		StartCoroutine(exitRoutine);
    }
    
    public void CancelExit()
    {
        if (exitRoutine != null)
        {
            StopCoroutine(exitRoutine);
            exitRoutine = null;
        }
    }

	public IEnumerator ExitRoutine(float delay = 0)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("EXIT ANIMATION FOR: "+pivot.name);
        animController.SetAnimationBool(animationBool, false, string.Empty, true);
		// Kills the guest as self-destruct after destroyDelayAfterExit.
		StartCoroutine(guest.Die(false, destroyDelayAfterExit));
	}

	public void FreePoint()
	{
		Debug.Log("Free Point "+pivot.name);
        animController.SetAnimationBool(animationBool, false, string.Empty, true);
		occupied = false;
		CancelExit();
	}
}
