/*
 * Turns its transform toward a point over 1/speed seconds, using the rotation from
 * SelbevelUtils.LookToSameY. It can also scrub an Animator state so the clip follows the turn.
 * SetLookAt records the start and target rotations and enters Rotating. Update calls Rotate each
 * frame until progress reaches 1, then snaps, plays Idle if a clip was used, and disables. An
 * OnSetDestination event cancels a turn midway.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
	public enum RotatorState {Disabled, Rotating}

	protected RotatorState state;
	public RotatorState State 
	{
		get{ return state;}
	}
	
	protected Transform myTransform;
	protected Animator animator;
	
	private Quaternion lookRotation, originalRotation;
	
	private bool isTurning;
	
	private float count, lastCount;
	private float speed;
	
	private Transform obj;
	private string animName;
	
	void Awake()
	{
		myTransform	= transform;
		EventManager.OnSetDestination 	+= HandleOnSetDestination;
		animator = GetComponent<Animator>();
	}

	void OnDestroy()
	{
		EventManager.OnSetDestination 	-= HandleOnSetDestination;
	}

	private void HandleOnSetDestination (MovementEventManagerArgs obj)
	{
		CancelLookAt();
	}

	private void SetState(RotatorState _state)
	{
		state = _state;
		
		switch(state)
		{
		case RotatorState.Disabled:
			break;
			
		case RotatorState.Rotating:
			break;
			
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
	
	public void SetLookAt(Vector3 toPosition, float _speed = 2.0f, string _animName = "")
	{
		lookRotation 	= SelbevelUtils.Instance.LookToSameY(myTransform.position,toPosition);
		originalRotation= myTransform.rotation;
		speed = _speed;
		count = 0f;
		
		animName	= _animName;
		
		SetState(RotatorState.Rotating);
	}
	
	public void CancelLookAt()
	{
		SetState(RotatorState.Disabled);
	}
	
	private void Rotate()
	{
		// Progress per second equals speed, so the default of 2 completes the turn in half a
		// second.
		count += Time.deltaTime * speed;
		
		// Quaternion.Lerp clamps the progress, so values past 1 hold the target rotation.
		myTransform.rotation = Quaternion.Lerp(originalRotation, lookRotation, count);
		
		PlayClip();
		
		if (count >= 1)
		{
			myTransform.rotation = lookRotation;
			
			// Idle is played from its start only when a clip was being scrubbed.
			if (!string.IsNullOrEmpty(animName))
			{
				animator.speed = 1.0f;
				animator.Play("Locomotion.Idle", 0, 0f);
				animName = string.Empty;
			}
			
			SetState(RotatorState.Disabled);
		}
	}
	
	private void PlayClip()
	{
		if (string.IsNullOrEmpty(animName))
			return;
		
		// Unchanged progress sets the animator speed to 0 so the clip does not run on by itself.
		if (lastCount != count)
		{
			animator.Play(animName, 0, Mathf.Clamp01(count));
			animator.speed = 1.0f;
		}
		else
		{
			animator.speed = 0.0f;
		}
		
		lastCount = count;
	}
	
	void Update()
	{
		switch(state)
		{
		case RotatorState.Disabled:

			break;
			
		case RotatorState.Rotating:
			
			Rotate();
			break;
			
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
}
