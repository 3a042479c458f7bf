using UnityEngine;

/// <summary>
/// The gallery's full-size photo view: Frame holds the big frame sprite and position is the parent
/// the opened screenshot is placed under. SetActive shows or hides the whole view.
/// </summary>
public class UIScreenshotShowController : MonoBehaviour {

	public GameObject Frame;
	public Transform position;

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
