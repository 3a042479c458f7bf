/*
 * Shows the photo-save result, choosing a success or failure localization key from isSaved in
 * Start, so isSaved must be set before Start runs.
 */
using UnityEngine;

public class UIPhotoSaved : MonoBehaviour {
	public UILocalize localize;
	public GameObject quitBtn;

	[HideInInspector]
	public bool isSaved = false;

	Animator anim;
	void Awake(){
		anim = this.gameObject.GetComponent<Animator> ();
	}

	void Start () {
		if (isSaved) {
			localize.key = "Saved_Photo_Success";
		} else {
			localize.key = "Saved_Photo_Failure";
		}

		InputManager.Instance.UIClick += HandleUIClick;
	}

	void OnDestroy() {
		Unsubscriber ();
	}

	void Unsubscriber() {
		if (InputManager.Instance) {
			InputManager.Instance.UIClick -= HandleUIClick;
		}
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		if (obj.sender == quitBtn) {

		}
	}
}
