/*
 * Fades a LookAtIK solver's weight in and out so the character looks at a shared AttentionCenter
 * target. Awake finds or creates that center, aims the solver at it and subscribes to EventManager
 * events, which OnDestroy removes. Events and FollowInput/UnfollowInput set the state and
 * re-enable the component. Update then lerps the weight each frame and disables the component once
 * the weight settles.
 */
using UnityEngine;

using RootMotion.FinalIK;

public class AttentionManager : MonoBehaviour
{
	public enum AttentionState
	{
		NoAttention,
		FullAttention,
		AttentionDown,
		AttentionUp
	}

	protected AttentionState currentState;

	public LookAtIK lookAtIK;

	public AttentionCenter attentionCenter;

	public float attentionWeightChangeSpeed = 5.0f;

	bool isFollowingInput = false;

	Vector3 vectorToObject;

	void Reset()
	{
		lookAtIK = GetComponent<LookAtIK>();
	}

	// Use this for initialization
	void Awake ()
	{
		// Falls back to an AttentionCenter already in the scene, and creates a new one only when
		// none is found.
		if(attentionCenter == null)
		{
			attentionCenter = FindObjectOfType<AttentionCenter>();
		}
		
		if(attentionCenter == null)
		{
			attentionCenter = new GameObject("Attention Center").AddComponent<AttentionCenter>();
		}

		lookAtIK.solver.target = attentionCenter.transform;

		EventManager.OnCallAtention += HandleOnCallAtention;
		EventManager.OnDoLoseAtention += HandleOnDoLoseAtention;
	}

	/// <summary>
	/// A null args object or a null sender is treated as losing attention rather than raising it.
	/// </summary>
	void HandleOnCallAtention (EventManagerArgs obj)
	{
		if(obj != null)
		{
			if(obj.sender != null)
			{
                PlaceAttentionOver(obj.sender.transform);
            }
			else
			{
				PlaceAttentionOver(null);
			}
		}
		else
		{
			PlaceAttentionOver(null);
		}
	}

	void HandleOnDoLoseAtention(EventManagerArgs obj)
	{
		ChangeAttentionDown();
	}

    void OnDestroy()
    {
        EventManager.OnCallAtention -= HandleOnCallAtention;
        EventManager.OnDoLoseAtention -= HandleOnDoLoseAtention;
    }

	public void FollowInput (float multiplier = 1)
	{
        isFollowingInput = true;
		attentionCenter.FollowInput (multiplier);
		ChangeAttentionDown ();
	}

	public void UnfollowInput ()
	{
        isFollowingInput = false;
		attentionCenter.UnfollowInput ();
		ChangeAttentionDown ();
	}

	/// <summary>
	/// Cancels any pending drop first, so repeated calls restart the 4-second timer; with
	/// dontLoseAttention no drop is scheduled.
	/// </summary>
	void ChangeAttentionUp (bool dontLoseAttention = false)
	{
		enabled = true;

		currentState = AttentionState.AttentionUp;

        SelbevelUtils.Instance.CancelInvoke (this, ChangeAttentionDown);
        if(!dontLoseAttention)
		    SelbevelUtils.Instance.Invoke(this, ChangeAttentionDown, 4);
	}
	void ChangeAttentionDown ()
	{
		enabled = true;

        currentState = AttentionState.AttentionDown;
	}

	void PlaceAttentionOver (Transform objectTransform)
	{
		if(objectTransform == null)
		{
			ChangeAttentionDown ();
		}
		else
		{
			ChangeAttentionUp();
			
			attentionCenter.ChangeReference(objectTransform);
		}
    }
	
	void Update ()
	{
		switch(currentState)
		{
			case AttentionState.NoAttention:
				lookAtIK.solver.IKPositionWeight = 0;
                enabled = false;
				break;
			case AttentionState.FullAttention:
				lookAtIK.solver.IKPositionWeight = 1;

                // Disabling stops Update until a state change re-enables it; the not-visible
                // branch re-enables it via ChangeAttentionDown.
                enabled = false;
                
                if (isVisible())
                {
                    lookAtIK.solver.IKPositionWeight = 1;
                }
                else
                {
                    PlaceAttentionOver(null);
                }

				break;
			case AttentionState.AttentionDown:
				// With t = deltaTime * speed, 60 fps and speed 5 give t ≈ 0.083, so each frame
				// removes about 8% of the remaining weight; the 0.01 threshold ends this approach.
				lookAtIK.solver.IKPositionWeight = Mathf.Lerp(lookAtIK.solver.IKPositionWeight, 0, Time.deltaTime * attentionWeightChangeSpeed);

                if(lookAtIK.solver.IKPositionWeight <= 0.01f)
                {
                    // While input is followed, reaching zero raises attention again with no timed
                    // drop.
                    if (!isFollowingInput) {
					    currentState = AttentionState.NoAttention;
                    } else
                    {
                        ChangeAttentionUp(true);
                    }
				}
				break;
			case AttentionState.AttentionUp:
				// up direction
				lookAtIK.solver.IKPositionWeight = Mathf.Lerp(lookAtIK.solver.IKPositionWeight, 1, Time.deltaTime * attentionWeightChangeSpeed);

				if(lookAtIK.solver.IKPositionWeight >= .99f)
				{
					currentState = AttentionState.FullAttention;
				}
				break;
		}
	}

	bool isVisible()
	{
		vectorToObject = attentionCenter.transform.position - transform.position;
        // The target counts as visible while its direction is under 150 from forward.
        bool isVisible = SelbevelUtils.Angle(vectorToObject, transform.forward) < 150;

        return isVisible; // selbevel can't see something behind him
    }

}
