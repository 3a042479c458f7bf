using UnityEngine;

/// <summary>
/// The gallery's full-size photo view: Frame holds the big frame sprite and position is the parent
/// the opened screenshot is placed under. SetActive shows or hides the whole view. Its close button
/// puts the photo away; its delete button deletes the shown photo, and the gallery closes the view.
/// </summary>
public class UIScreenshotShowController : MonoBehaviour {

	public GameObject Frame;
	public Transform position;
	public GameObject closeBtn;
	public GameObject deleteBtn;

	void Awake() {
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void OnDestroy() {
		if(InputManager.Instance)
			InputManager.Instance.UIClick -= HandleUIClick;
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	void HandleUIClick(UIInputEventArgs obj) {
		UIGaleryController galery = UIController.Instance.galeryUI.GetComponent<UIGaleryController>();
		if(galery.showingPicture == null) return;

		if(obj.sender == closeBtn) {
			Destroy(galery.showingPicture);
			SetActive(false);
		}
		else if(obj.sender == deleteBtn) {
			// The gallery removes the shown picture and this view once its page is rebuilt.
			galery.DeleteScreenshot(galery.showingPicture.GetComponent<ThumbnailIndex>().index);
		}
	}
}
