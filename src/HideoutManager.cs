/*
 * Manages one hiding spot: SetAsIsHere spawns a hideout model and, depending on its flags, a
 * hidden object under the same parent, and HideoutDown starts the hideout's shake animation. When
 * EventManager.OnAnimationEnded reports that the shake has finished, a coroutine plays the hidden
 * object's reveal or lose animation, raises the hideout-down event and disables the box collider.
 * SetAsIsHere must run before HideoutDown, because it assigns the animator that HideoutDown
 * drives. Every collider toggle also clears the lock flag.
 */
using UnityEngine;
using System.Collections;

public class HideoutManager : MonoBehaviour {
    public Transform hideoutTransform;
	public Transform selbevelTransform;
	public GameObject opener; 
	public GameObject SelbevelFoundPrefab;
    public GameObject StickFoundPrefab;
	public GameObject hideoutPrefab;
    protected GameObject hideout;
    protected GameObject hiddenObject;
    public GameObject SelbevelStickFoundPrefab;
    public BoxCollider boxCollider;
	public bool hideoutFall;
    protected bool isDown;
    private bool isHere;
    /// <summary>
    /// Set by LockSearchHere and cleared by UnLock, which SetActiveCollider also calls, so any
    /// collider toggle drops the lock.
    /// </summary>
    private bool isLocked;
    
    public AnimatorController hideOutAnimator;
    protected AnimatorController hiddenObjectAnimator;
    public string hideOutShakingAnimationName = "Shaking";

    #region "Properties"
    public bool IsDown {
        get { return isDown; }
    }

    public bool IsHere {
        get { return isHere; }
    }

    public bool IsLocked {
        get { return isLocked; }
    }
    #endregion

    #region "Event handlers"
    public void LockSearchHere() {
        isLocked = true;
    }

    public void UnLock() {
        isLocked = false;
    }
    #endregion

    #region "MonoBehaviour functions"
    /// <summary>
    /// Editor callback that fills the references from this object; selbevelTransform takes the
    /// first child, so the object needs at least one child when this runs.
    /// </summary>
    private void Reset() {
        hideoutTransform = transform;
        selbevelTransform = hideoutTransform.GetChild(0);
        hideOutAnimator = GetComponent<AnimatorController>();
        boxCollider = GetComponent<BoxCollider>();
    }

	private void Awake ()
	{
		SetActiveCollider(false);
		isDown = false;
	}

    /// <summary>
    /// Prepares the spot for a new round: it clears opener so that a later reveal counts as a fall
    /// until HideoutDown sets a finder, spawns a fresh hideout and possibly a hidden object, and
    /// re-enables the collider. Instances from an earlier call are not destroyed here; DestroyAll
    /// does that.
    /// </summary>
    public void SetAsIsHere(bool _isHere, bool selbevelStick = false) {
		opener = null;
        isHere = _isHere;
        isDown = false;
        UnLock();
        hideout = Instantiate(hideoutPrefab, hideoutTransform.position, hideoutTransform.rotation) as GameObject;
        hideout.transform.parent = hideoutTransform;
		hideout.transform.localRotation = Quaternion.Euler(0.0f,180f,0.0f);
        // Replaces the animator found by Reset with the one on the new instance; HideoutDown and
        // HandleOnAnimationEnded use this one.
        hideOutAnimator = hideout.GetComponentInChildren<AnimatorController>();

        // The whole spawn branch depends on SelbevelStickFoundPrefab, even on the paths that use the
        // other two prefabs.
        if (SelbevelStickFoundPrefab != null) {
            if (_isHere) {
                if (selbevelStick) { // true en el caso de que sea la escoba                
                    hiddenObject = Instantiate(SelbevelStickFoundPrefab, selbevelTransform.position, selbevelTransform.rotation) as GameObject;
					hideoutFall = true;
                } else {
                    hiddenObject = Instantiate(SelbevelFoundPrefab, selbevelTransform.position, selbevelTransform.rotation) as GameObject;
					hideoutFall = false;
                }
            }
            // si no es false para que se ponga el pelele
            else {
				// The integer Range excludes its upper bound, so values run from -100 to 99 and
				// only 1 to 99 pass. That is 99 of 200 values, just under even odds of spawning
				// the stick object. hideoutFall is true either way.
				if (Random.Range(-100, 100)>0) {
                    hiddenObject = Instantiate(StickFoundPrefab, selbevelTransform.position, selbevelTransform.rotation * Quaternion.Euler(0,UnityEngine.Random.Range(-5f, 5f),UnityEngine.Random.Range(-5f, 5f))) as GameObject;
				}
				hideoutFall = true;
            }
            if (hiddenObject != null) {
                hiddenObjectAnimator = hiddenObject.GetComponentInChildren<AnimatorController>();
                hiddenObject.transform.parent = hideoutTransform;
            }
        } else {
            if (_isHere) {
                Debug.LogError("Error al setear el escondite. Hidden Object es null pero está marcado como IsHere");
            }
        }
        SetActiveCollider(true);
    }

	public void HideoutDown(GameObject finder)
	{
		opener = finder;
		// Passes the Fall flag chosen in SetAsIsHere to the animator before Show starts the shake.
		hideOutAnimator.SetAnimationBool("Fall",hideoutFall,hideOutShakingAnimationName,true);
		hideOutAnimator.DoAnimation("Show", hideOutShakingAnimationName);
		isDown = true;
        UnLock();
    }

    private void HandleOnAnimationEnded(AnimationEventArgs obj) {
		if (hideOutAnimator == null) return;
        // The handler subscribes to a static event, so it filters for the end of this hideout's
        // own shaking clip.
        if (obj.sender == hideOutAnimator.gameObject && obj.animationName == hideOutShakingAnimationName) {
            StartCoroutine(ShowHidden());
        }
    }

    private IEnumerator ShowHidden() {
        yield return new WaitForSeconds(0f);
        Debug.Log("EMPIEZA A APARECER EL ESCONDIDO "+Time.timeSinceLevelLoad);
		// opener holds the finder given to HideoutDown: a null finder plays Show, and any other
		// finder plays Lose.
		if (hiddenObjectAnimator != null)
		{
			if (opener == null) // se ha caido el escondite
			{
				hiddenObjectAnimator.DoAnimation("Show", "Anim");
			}
			else
			{
				hiddenObjectAnimator.DoAnimation("Lose", "Lose");
			}
		}
        EventManager.TriggerOnHideoutDown(new EventManagerArgs() { sender = this.gameObject });
        SetActiveCollider(false);
    }

    private void OnEnable() {
        EventManager.OnAnimationEnded += HandleOnAnimationEnded;
    }
	
	private void OnDisable()
	{
		EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
		DestroyAll();
	}	

	private void OnDestroy()
	{
		EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
		DestroyAll();
	}

    public void DestroyAll()
    {
        if (hideout != null) Destroy(hideout);
        if (hiddenObject != null) Destroy(hiddenObject);
        SetActiveCollider(false);
    }

    public void SetActiveCollider(bool enable) {
        boxCollider.enabled = enable;
        UnLock();
    }
}
    #endregion
