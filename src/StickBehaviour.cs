/*
 * A horseshoe-game stick: Configure sets its timed flag and the Animator "loop" bool. When a
 * spinning-horseshoe event arrives whose sender's collider is this stick's collider, the stick
 * exits. Exiting disables the collider, stops the loop, plays "Clavo", hands the stick to
 * SticksSpawner for delayed removal, plays the success particle and raises a snack event at its
 * position.
 */
using UnityEngine;

public class StickBehaviour : MonoBehaviour
{

    public enum StickState
    {
        Entering,
        Idle,
        Exiting
    }

    public AnimatorController animController;
    public string outTrigger;
    public string outAnimation;
    public Collider myCollider;
    public ParticleSystem successParticle;

    protected bool isTimed;
    public StickState currentState;

    public bool IsTimed 
    {
        get { return isTimed; }
    }

    public void Configure(bool _isTimed)
    {
        isTimed = _isTimed;
        animController.SetAnimationBool("loop", _isTimed, string.Empty);
    }

    private void SetState(StickState _nextState)
    {
        currentState = _nextState;
        switch (_nextState) 
        {
            case StickState.Entering:
            break;

            case StickState.Idle:
            break;

            case StickState.Exiting:
                // The collider is disabled first so that later horseshoe events cannot match this
                // stick and make it exit twice.
                myCollider.enabled = false;
                animController.SetAnimationBool("loop", false, string.Empty);
                animController.myAnimator.Play("Clavo");
                // The spawner removes the stick from its list and destroys it 2 seconds later,
                // which leaves time for the animation and particle.
                SticksSpawner.Instance.DestroyStick(this);
            break;
        }
    }

	// Use this for initialization
	void Start (){
        EventManager.OnSpinningHshoe += HandleOnSpinningHshoe;
        SetState(StickState.Entering);
	}

    private void HandleOnSpinningHshoe( EventManagerArgs obj )
    {
        // The event is broadcast to every stick, so each one checks whether the sender's collider
        // is its own; a null sender is ignored.
        if (obj.sender != null && obj.sender.collider == myCollider) 
        {
            SetState(StickState.Exiting);
            successParticle.Play(true);
            EventManager.TriggerOnSetSnack(this.transform.position, 1,true);
        }
    }

    void OnDestroy()
    {
        EventManager.OnSpinningHshoe -= HandleOnSpinningHshoe;
    }
}
