/*
 * Wraps an Animator. Each call sets a parameter and usually raises an animation-started event,
 * then queues AnimationStateChecker objects that Update advances every frame and drops once they
 * mark themselves for destruction. Start checkers are created immediately. End checkers are
 * created by a coroutine after a delay. Checkers are deduplicated by animation name and condition,
 * so a repeat request is ignored while a matching checker is still listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimatorController : MonoBehaviour {

	private string previousTrigger = string.Empty;
	private string animationToEnd = string.Empty;
	private string animationToStart = string.Empty;

    public bool testMode;
    public Animator myAnimator;

    public string[] TestTriggers;
    public string[] TestBools;

	private bool checkingAnimationEnd = false;
	private int layerIndex = 0;
	private AnimationInfo[] info;

	private bool checkingAnimationStart = false;
	private int layerIndexStart = 0;
	private int animationHash;

	public List<AnimationStateChecker> checkers;
	
	public virtual void Awake()
	{
		// Falls back to an Animator on the same GameObject when none is assigned.
		if(this.myAnimator == null)
		{
			this.myAnimator = this.GetComponent<Animator>();
		}
	}
	
	void OnDisable() 
	{
		// Stops pending end-check coroutines, so an object disabled during the wait never creates
		// its End checker.
		StopAllCoroutines();
	}

	protected void OnDestroy()
	{
	}


	public void DoAnimation(string trigger, string animationName)
	{
        LaunchAnimationByTrigger(trigger);
        EventManager.TriggerOnAnimationStarted(new AnimationEventArgs() { sender = this.gameObject, triggerName = trigger, animationName = animationName });

		CheckForAnimationToStart (animationName);
		SubscribeToEnd (animationName);
	}

	public void SubscribeToEnd(string animationName, float waitTimeUntilCheck = 0.0f)
	{
		// Unity cannot start coroutines on an inactive GameObject, so in that case the end check
		// is skipped rather than deferred.
		if (this.gameObject.activeInHierarchy) 
			StartCoroutine(CheckForAnimationToEnd(animationName, 0, waitTimeUntilCheck));
	}
	
	public void SetAnimationFloat(string _animation,  float _value)
	{
		this.myAnimator.SetFloat(_animation, _value);
		CheckForAnimationToStart(_animation);
	}

	public void SetAnimationBool(string _trigger, bool _value, string _animationName, bool checkStart = true)
	{
		this.myAnimator.SetBool(_trigger, _value);

        if (checkStart)
        {
            EventManager.TriggerOnAnimationStarted(new AnimationEventArgs() { sender = this.gameObject, triggerName = _trigger, animationName = _animationName });
            CheckForAnimationToStart(_animationName);
        }
	}
	
	public void SetAnimationInt(string _animation, int _value)
	{
		this.myAnimator.SetInteger(_animation, _value);
		CheckForAnimationToStart (_animation);
	}
	
	public bool isInState(string _animation, int _layerIndex = 0)
	{
		// Compares the names of the clips playing on the layer, not state names. It returns true
		// if any current clip matches.
		this.info = this.myAnimator.GetCurrentAnimationClipState(_layerIndex);
		foreach( AnimationInfo ai in info)
		{
			if (ai.clip.name == _animation)
				return true;
		}
		
		return false;
	}

	protected void LaunchAnimationByTrigger(string _animation)
	{
		// Clears the last trigger first, so an unconsumed earlier trigger cannot fire a transition
		// alongside the new one.
		if(!string.IsNullOrEmpty(this.previousTrigger))
		{
			this.myAnimator.ResetTrigger(this.previousTrigger);
		}
		
		if(!string.IsNullOrEmpty(_animation))
		{
			this.myAnimator.SetTrigger(_animation);
		}
		
		// Stored even when empty, so an empty call resets the old trigger without setting a new
		// one.
		this.previousTrigger = _animation;
	}
	
    protected void CheckForAnimationToStart(string animationName, int layer = 0)
	{
		animationToStart = animationName;
		layerIndexStart = layer;
		
		animationHash = Animator.StringToHash("Locomotion." + animationName);

		this.checkingAnimationStart = true;

        CreateAnimationStateChecker(animationName, AnimationStateChecker.ConditionToCheck.Start);
	}

    private void CreateAnimationStateChecker(string _animation, AnimationStateChecker.ConditionToCheck _condition, float _lifeSpan = 30f)
    {
        if (checkers == null)
            checkers = new List<AnimationStateChecker>();

        // A checker for the same animation and condition already exists, so nothing is added. A
        // new one can be created only after Update removes the old one.
        foreach (AnimationStateChecker checker in checkers)
        {
            if (checker.animation == _animation && checker.Condition == _condition)
            {
                return;
            }
        }
        checkers.Add(new AnimationStateChecker(_animation, _condition, this, _lifeSpan));

        foreach (AnimationStateChecker checker in checkers)
        {
            if (checker == null)
                checkers.Remove(checker);
        }
    }
    
    /// <summary>
    /// Records the animation and layer immediately, but creates the End checker (30-second life
    /// span) only after waitTime. From SubscribeToEnd this wait defaults to zero.
    /// </summary>
    protected IEnumerator CheckForAnimationToEnd(string animationName, int layer = 0, float waitTime = 0.5f)
	{
        animationToEnd = animationName;
        layerIndex = layer;
        
		yield return new WaitForSeconds(waitTime);

        checkingAnimationEnd = true;

        CreateAnimationStateChecker(animationName, AnimationStateChecker.ConditionToCheck.End, 30f);
    }
	
    public void Update()
    {

        if (checkers != null)
        {
            // Walks the list backwards, so RemoveAt(i) does not shift entries not yet visited.
            // Each checker is updated before its destroy flag is read, so a checker that finishes
            // is removed in the same frame.
            for (int i = checkers.Count - 1; i >= 0; --i)
            {
                checkers[i].UpdateChecker();

                if (checkers[i].markAsDestroy)
                {
                    checkers.RemoveAt(i);
                }
            }
        }
        
    }
}
