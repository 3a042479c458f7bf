/*
 * Moves its transform in a straight line to a nav-mesh point over 1/speed seconds. It can also
 * scrub an Animator state so the clip's normalized time follows the move. SetPosition records the
 * start and target and enters Positioning. Update then calls Positionate each frame until progress
 * reaches 1, when the position snaps to the target and, if a clip was used, Idle plays. An
 * OnSetDestination event cancels the move wherever it is.
 */
using UnityEngine;

public class Positionator : MonoBehaviour 
{
	public enum PositionatorState {Disabled, Positioning}

	protected PositionatorState state;
	public PositionatorState State 
	{
		get{ return state;}
	}
	
	protected Transform myTransform;
	protected Animator animator;
	
	private Vector3 newPosition, originalPosition;
	
	private bool isMoving;
	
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
		CancelPositionation();
	}
	
	private void SetState(PositionatorState _state)
	{
		state = _state;
		
		switch(state)
		{
		case PositionatorState.Disabled:
			break;
			
		case PositionatorState.Positioning:
			break;
			
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
	
	public void SetPosition(Vector3 toPosition, float _speed = 2.0f, string _animName = "")
	{
		// The target is the point RayCastToNavMesh returns for the requested position.
		newPosition 	= SelbevelUtils.Instance.RayCastToNavMesh(toPosition);
		originalPosition= myTransform.position;
		speed = _speed;
		count = 0f;
		
		animName	= _animName;
		
		SetState(PositionatorState.Positioning);
	}
	
	public void CancelPositionation()
	{
		SetState(PositionatorState.Disabled);
	}
	
	private void Positionate()
	{
		// Progress per second equals speed, so the default of 2 finishes in half a second.
		count += Time.deltaTime * speed;
		
		myTransform.position = Vector3.Lerp(originalPosition, newPosition, count);
		
		PlayClip();
		
		if (count >= 1)
		{
			myTransform.position = newPosition;
			
			// Idle is played from its start only when a clip was being scrubbed.
			if (!string.IsNullOrEmpty(animName))
			{
				animator.speed = 1.0f;
				animator.Play("Locomotion.Idle", 0, 0f);
				animName = string.Empty;
			}
			
			SetState(PositionatorState.Disabled);
		}
	}
	
	private void PlayClip()
	{
		if (string.IsNullOrEmpty(animName))
			return;
		
		// If progress has not advanced since the previous call, the animator speed drops to 0 so
		// the clip holds still.
		if (lastCount != count)
		{
			// Normalized time is the clamped progress, which ties the clip's position to the
			// distance travelled.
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
		case PositionatorState.Disabled:
			
			break;
			
		case PositionatorState.Positioning:
			
			Positionate();
			break;
			
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
}
