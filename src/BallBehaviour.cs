/*
 * Moves a physics ball by taps and drags. Handlers on InputManager events do the work: a tap adds
 * an impulse, and a drag turns gravity off and stores a smoothed target in nextPosition, which
 * FixedUpdate applies with MovePosition. Releasing a fast drag throws the ball along the recent
 * pointer direction, taken from the sample history that UpdateLastPosition keeps. Contact with the
 * global Selbevel collider or a touch zone raises touch events, and floor hits play a sound. Step
 * transitions reset the ball to its Awake pose and toggle its projector shadow.
 */
using System;
using UnityEngine;
using ImportSettings.Extensions;

#pragma warning disable 618

public class BallBehaviour : MonoBehaviour 
{
	public bool setCenterOfMass;
	public Vector3 centerOfMass;
	public float tapForce = 0.2f;
	public float dragForce = 0.2f;
	public Collider floor;
	public SphereCollider sphereCollider;

	private Transform myTransform;
	public Vector3 originalPosition;
	public Quaternion originalRotation;
	private int lastPosUsed;
	private int lastPosTrue;
	public AudioClip tappedSound;
	public AudioClip hitTheFloorSound;

	private Projector shadow;
	/// <summary>
	/// Pointer history with the newest sample at index 0. A zero entry means no sample, and the
	/// non-zero entries form a run that starts at index 0.
	/// </summary>
	private Vector2[] lastPositions;
	/// <summary>
	/// Vector3.zero doubles as "no drag target", and FixedUpdate skips it.
	/// </summary>
	private Vector3 nextPosition = Vector3.zero;

	private void FixedUpdate()
	{
		if (nextPosition != Vector3.zero)
		{
			rigidbody.MovePosition(nextPosition);
		}
	}

	private void Awake()
	{
		if (setCenterOfMass) rigidbody.centerOfMass = centerOfMass;
		lastPositions = new Vector2[16];
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		// Caps how many history samples the release check in the Ended case counts.
		lastPosUsed = 5;
		shadow = GetComponentInChildren<Projector>();
	}

	private void OnEnable()
	{
		InputManager.Instance.Tap += HandleTap;
		InputManager.Instance.Drag += HandleDrag;
		InputManager.Instance.ToggleTouchesEnabled += HandleToggleTouchesEnabled;
		EventManager.OnTransitionEnded += HandleOnTransitionEnded;
		// Cached here because HandleDrag and ResetObject read it.
		myTransform = transform;
	}

	private void OnDisable()
	{
		// InputManager.Instance can be null here, so only its handlers sit under the check; the
		// static EventManager handler is removed either way.
		if (InputManager.Instance != null)
		{
			InputManager.Instance.Tap -= HandleTap;
			InputManager.Instance.Drag -= HandleDrag;
			InputManager.Instance.ToggleTouchesEnabled -= HandleToggleTouchesEnabled;
		}
		EventManager.OnTransitionEnded -= HandleOnTransitionEnded;
	}

	private void OnBecameVisible ()
	{
		// The shadow is shown only in the MovingAround step.
		if (PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingAround) return;
		SetActiveShadow(true);
	}

	private void OnBecameInvisible ()
	{
		SetActiveShadow(false);
	}

	private void OnCollisionEnter(Collision collision)
    {
		if ( collision.collider == SelbevelCollidersReference.Instance.global || SelbevelUtils.Instance.isTouchZone(collision.collider) )
		{
			EventManager.TriggerOnTouchedByObject (new CollisionEventArgs() { sender = this.gameObject, selbevelCollider = collision.collider});
		}

		// The one-second guard keeps contacts right after level load silent.
		if ( floor && collision.collider == floor && Time.timeSinceLevelLoad > 1.0f && PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
		{
			SoundManager.Instance.playSfx(hitTheFloorSound, 0.9f);
		}
	}
	
	private void OnCollisionExit(Collision collision)
    {
		if ( collision.collider == SelbevelCollidersReference.Instance.global || SelbevelUtils.Instance.isTouchZone(collision.collider) )
        {
			EventManager.TriggerOnStopTouchedByObject();
        }
    }

	private void HandleOnTransitionEnded(PetLevelManagerEventArgs obj)
	{
		// Any step other than MovingAround puts the ball back at its Awake pose with zero velocity
		// and hides the shadow.
		if (obj.nextStep != PetLevelManager.PetGameStep.MovingAround)
		{
			ResetObject();
			SetActiveShadow(false);
		}
		else
		{
			SetActiveShadow(true);
		}
	}
	
	private void HandleDrag(InputEventArgs obj)
	{
		// Only a drag that started on this ball is handled; taps check gesture.Selection instead.
		if (obj.gesture.StartSelection != gameObject) return;
		if (SelbevelUtils.Instance.isEnvironmentLocked()) return;
		switch (obj.gesture.State)
		{
			// Gravity stays off for the whole drag, and the history is cleared so the release
			// throw uses only this drag's samples.
			case GestureRecognitionState.Started :
				CallAttentionToMe();
				rigidbody.useGravity = false;
				for (int i = 0; i < lastPositions.Length; i++)
				{
					lastPositions[i] = Vector2.zero;
				}
				UpdateLastPosition();
				nextPosition = Vector3.zero;
			break;
			
			case GestureRecognitionState.InProgress:
					// Work with mouse position instead of gesture.Position to deal with touching extremes of screen
				Vector2 screenSize = new Vector2(Input.mousePosition.x, Mathf.Clamp(Input.mousePosition.y, Screen.height * 0.21f, Screen.height));
				
				// Mouse y is clamped to between 21% of the screen height and the top. The depth is
				// the ball's current screen depth, clamped between 2.78 near-plane distances and
				// the far plane.
				Vector3 targetPos = Camera.main.ScreenToWorldPoint(new Vector3(screenSize.x, screenSize.y, SelbevelUtils.Clamp(Camera.main.WorldToScreenPoint(transform.position).z, Camera.main.nearClipPlane * 2.78f, Camera.main.farClipPlane)));
				// The floor bound is the floor bounds' centre y plus the bounds height times the
				// floor's y scale. The ball is kept at least its scaled diameter above it.
				float floorMinX = floor.bounds.center.y + floor.bounds.size.y * floor.transform.lossyScale.y;
				// Each call closes a fraction of the remaining gap. At 60 fps lerp is about 0.1,
				// so a ball 1 unit from its target moves 0.1.
				float lerp = Time.deltaTime * 6.0f;
				// z comes from getZ, not from targetPos, so dragging higher on screen pushes the
				// ball toward the Selbevel transform.
				nextPosition = new Vector3(Mathf.Lerp(myTransform.position.x, targetPos.x, lerp),
				                           Mathf.Clamp(Mathf.Lerp(myTransform.position.y, targetPos.y, lerp), floorMinX + sphereCollider.radius * transform.lossyScale.y * 2.0f, targetPos.y),
				                           Mathf.Lerp(myTransform.position.z, getZ(screenSize.y, Screen.height * 0.21f, Screen.height * 0.5f, Camera.main.transform.position.z + Camera.main.nearClipPlane * 2.78f, SelbevelCollidersReference.Instance.myTransform), lerp));
				
				UpdateLastPosition();
			break;
			case GestureRecognitionState.Ended :
			{
				// Counts non-zero samples and stops once the count passes lastPosUsed, so
				// lastPosTrue ends between 0 and 6.
				lastPosTrue = 0;
				for (int i = 0; i < lastPositions.Length - 1; i++)
				{
					if (lastPositions[i] != Vector2.zero)
					{
						lastPosTrue++;
					}
					if (lastPosTrue > lastPosUsed) break;
				}
				
				// The samples form a run from index 0, so this holds only when at least seven were
				// recorded. With six, lastPosTrue is 6 and lastPositions[6] is zero.
				if (lastPositions[lastPosTrue] != Vector2.zero)
				{
					// The newest two-sample span must exceed 3 pixels scaled by screen height over
					// 768, which is 6 pixels on a 1536-pixel-tall screen. Slower releases just
					// drop the ball.
					if ((lastPositions[0] - lastPositions[2]).magnitude > 3f * (Screen.height/768.0f))
					{
						Vector2 direction = obj.gesture.Position - lastPositions[lastPosTrue];
						direction.Normalize();
						// Screen y also feeds world z, so an upward flick throws up and away:
						// direction (0,1) gives (0,1,1) times dragForce.
						Vector3 impulseDirection = new Vector3(direction.x, direction.y, direction.y + direction.x * 0.5f) * dragForce;
						rigidbody.AddForce(impulseDirection, ForceMode.Impulse);
					}
				}
				rigidbody.useGravity = true;
				CallAttentionToMe();
				nextPosition = Vector3.zero;
			}
			break;
			// Any other gesture state hands the ball back to gravity without a throw.
			default:
			{
				rigidbody.useGravity = true;
				nextPosition = Vector3.zero;
			}
			break;
		}
	}

	private void HandleToggleTouchesEnabled(TouchesEnabledEventArgs obj)
	{
		// Disabling touches releases a held ball so that it falls.
		if (!obj.enabled)
		{
			rigidbody.useGravity = true;
			nextPosition = Vector3.zero;
		}
	}

	private void HandleTap(InputEventArgs obj)
	{
		if (obj.gesture.Selection != gameObject) return;
		if (SelbevelUtils.Instance.isEnvironmentLocked()) return;
		
		// The impulse points 45 degrees up and along +z, with magnitude tapForce.
		rigidbody.AddForce(((Vector3.forward + Vector3.up).normalized) * tapForce, ForceMode.Impulse);
		CallAttentionToMe();
	}
	
	private void ResetObject()
	{
		myTransform.position = originalPosition;
		myTransform.rotation = originalRotation;
		rigidbody.velocity = Vector3.zero;
	}

	private void SetActiveShadow( bool active )
	{
		if ( shadow != null )
			shadow.gameObject.SetActive( active );
	}

	private void UpdateLastPosition()
	{
		// True when the pointer, the newest sample and the one before it are in order,
		// non-strictly, on both axes. With an empty history both samples are zero, so any
		// non-negative pointer position passes.
		bool fastMovement = (Input.mousePosition.x <= lastPositions[0].x && lastPositions[0].x <= lastPositions[1].x ||
		                     Input.mousePosition.x >= lastPositions[0].x && lastPositions[0].x >= lastPositions[1].x) &&
							(Input.mousePosition.y <= lastPositions[0].y && lastPositions[0].y <= lastPositions[1].y ||
							 Input.mousePosition.y >= lastPositions[0].y && lastPositions[0].y >= lastPositions[1].y);
		
		// A continued motion shifts the history back one slot and drops the oldest sample. A
		// change of direction clears all of it, so the run restarts.
		for (int i = lastPositions.Length - 1; i >= 1; i--)
		{
			if (fastMovement)
			{
				lastPositions[i] = lastPositions[i - 1];
			}
			else
			{
				lastPositions[i] = Vector2.zero;
			}
		}
		
		if (fastMovement)
		{
			lastPositions[0] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		else
		{
			lastPositions[0] = Vector2.zero;
		}
	}
	
	/// <summary>
	/// Linear map, with currentY clamped first. With minY 210, maxY 500 and currentY 355, the
	/// result lies halfway between nearPlaneZ and the character's z.
	/// </summary>
	private float getZ(float currentY, float minY, float maxY, float nearPlaneZ, Transform character)
	{
		currentY = Mathf.Clamp(currentY, minY, maxY);
		return (character.position.z - nearPlaneZ) / (maxY - minY) * (currentY - minY) + nearPlaneZ;
	}

	private void CallAttentionToMe()
	{
		EventManager.TriggerOnCallAtention(new EventManagerArgs() { sender = this.gameObject });
	}
}
