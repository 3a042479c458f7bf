/*
 * Tracks a thrown horseshoe through four states and reacts to its contacts. Touching the object
 * named Floor grounds it, and touching anything with a StickBehaviour makes it spin on that stick.
 * Each change in SetState switches the trail; for Grounded and Spinning it also raises an
 * EventManager event or plays an animation, and plays a sound.
 */
using UnityEngine;

public class HorseshoeBehaviour : MonoBehaviour {
	
	/// <summary>
	/// state of the horseshoe
	/// </summary>
	public enum HorseshoeState { Handed, Flying, Grounded, Spinning }
	
	/// <summary>
	/// backing field for state
	/// </summary>
	protected HorseshoeState currentState;
	
	/// <summary>
	/// object rididbody
	/// </summary>
	public Rigidbody cacheRigidbody;
	
	/// <summary>
	/// object animator
	/// </summary>
	public AnimatorController cacheAnimator;

	/// <summary>
	/// trail renderer
	/// </summary>
	public TrailRenderer trail;

	/// <summary>
	/// animation trigger
	/// </summary>
	public string spinningTrigger;

	/// <summary>
	/// animations
	/// </summary>
	public string spinningAnimation;

    private GameObject floorObject;

	public AudioClip groundedSound;

	public AudioClip spinningSound;
	
	#region "Properties"		
	public HorseshoeState CurrentState
	{
		get { return currentState; }
	}
	#endregion

    #region "MonoBehaviour functions"
    //-----------------
    // MonoBehaviour
    //-----------------
    void Awake() {
        // Looked up by name once; OnCollisionEnter compares each contact against this exact
        // object.
        floorObject = GameObject.Find("Floor");
    }

	void Start () {
		SetState (HorseshoeState.Handed);
	}

	#endregion

	#region "utils"
	/// <summary>
	/// Only Flying shows the trail; every other state hides it.
	/// </summary>
	public void SetState(HorseshoeState _nextState)
	{
		currentState = _nextState;
		
		switch (_nextState) {
		case HorseshoeState.Handed:
			trail.enabled = false;
			break;			
		case HorseshoeState.Flying:	
			trail.enabled = true;
			break;
		case HorseshoeState.Grounded:
			trail.enabled = false;
			EventManager.TriggerOnGrounded (new EventManagerArgs () { sender = this.gameObject });
			SoundManager.Instance.playSfx(groundedSound);
			break;
		case HorseshoeState.Spinning:			
			trail.enabled = false;
			StopPhysics();
			cacheAnimator.myAnimator.Play (spinningAnimation);
			SoundManager.Instance.playSfx(spinningSound);
			break;		
		}
	}


	/// <summary>
	/// Makes the rigidbody kinematic and disables the collider, so no further collisions reach
	/// OnCollisionEnter and the shoe stays where it was snapped.
	/// </summary>
	void StopPhysics()
	{
		cacheRigidbody.isKinematic = true;
		cacheRigidbody.freezeRotation = true;
		collider.enabled = false;
	}

	void OnCollisionEnter(Collision collision) {
		StickBehaviour stickBehaviour = collision.gameObject.GetComponent<StickBehaviour>();

        if (collision.gameObject == floorObject)
        {
            // A shoe spinning on a stick, or already grounded, ignores a later floor contact.
            if (currentState != HorseshoeState.Spinning && currentState != HorseshoeState.Grounded)
            {
                SetState(HorseshoeState.Grounded);
            }
        }
        else if (stickBehaviour != null)
        {
            // A grounded shoe never switches to spinning. The shoe is snapped to the stick's
            // position and rotation after physics stops, and the event names the stick's collider
            // object as its sender.
            if (currentState != HorseshoeState.Grounded)
            {
                SetState(HorseshoeState.Spinning);
                this.transform.position = stickBehaviour.transform.position;
                this.transform.rotation = stickBehaviour.transform.rotation;
                EventManager.TriggerOnSpinningHshoe(new EventManagerArgs() { sender = stickBehaviour.myCollider.gameObject });
            }
        }
	}
	#endregion
	void Wait(){}
}
