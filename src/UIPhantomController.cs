/*
 * Runs a drag-to-unmask interaction. At start it disables the message manager's colliders and
 * enables its own. It then sums the vertical drag made on its first child. An upward total of at
 * least 100 at drag end plays the helmet animation and restores the message colliders, then hides
 * the helmet after a second. Otherwise, or if dragging lasts two seconds, the total resets.
 */
using UnityEngine;

public class UIPhantomController : MonoBehaviour {

	public GameObject Helmet;
    public GameObject Hand;

	private Animator cachedAnimator;

    private float timerDragCountdown = 2.0f;
	private float timerDragCountdownInitial= 2.0f;
	public float yDeltaCounter;
	private bool isDragging;

	void Awake ()
	{
        cachedAnimator = GetComponent<Animator> ();

        gameObject.SetActive (true);
    }

    void Start () {
        foreach (Collider collider in MessageManager.Instance.GetComponentsInChildren<Collider> ()) {
			collider.enabled = false;
		}
		// This loop runs after the first one, so this object's colliders end up enabled even if
		// they were among those just disabled.
		foreach (Collider collider in GetComponentsInChildren<Collider> ()) {
			collider.enabled = true;
		}

		InputManager.Instance.UIDrag += HandleUIDrag;
		InputManager.Instance.UIDragEnd += HandleUIDragEnd;

	}

	void OnDestroy() {
		if (InputManager.Instance != null) {
			InputManager.Instance.UIDrag -= HandleUIDrag;
			InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
		}
	}

	void HandleUIDragEnd (UIInputEventArgs obj) {
		// For example, drags of 40, 35 and 30 sum to 105 and unmask; a sum of 90 resets instead.
		if (yDeltaCounter  >= 100) {
			cachedAnimator.SetTrigger ("helmet_out");
			Invoke ("DestroyHelmet", 1);
            Hand.SetActive(false);

            foreach (Collider collider in MessageManager.Instance.GetComponentsInChildren<Collider> ()) {
				collider.enabled = true;
			}

            
		} else {
			yDeltaCounter = 0;
			timerDragCountdown = timerDragCountdownInitial;
		}
		isDragging = false;
		
	}

	void HandleUIDrag (UIInputEventArgs obj) {
		// Only drags whose sender is the first child count toward the total.
		if (obj.sender != transform.GetChild (0).gameObject) return;
		yDeltaCounter += obj.dragDelta.y;
		isDragging = true;
	}

	void Update () {
		if (!isDragging) return;
		// The countdown runs only while dragging; it is cleared when it expires, or by a failed
		// drag end.
		timerDragCountdown -= Time.deltaTime;
		if (timerDragCountdown <= 0) {
			yDeltaCounter = 0;
			timerDragCountdown = timerDragCountdownInitial;
			isDragging = false;
		}
	}

	void HidePhantom() {
		MessageManager.Instance.HideIllustration (gameObject.name);
	}


	void DestroyHelmet() {
		Helmet.SetActive (false);
        EventManager.TriggerOnUnmask(this.name);
	}
}
