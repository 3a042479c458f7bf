/*
 * Holds the scene references for the popups, back button, tries counter and the three cactus icon
 * arrays. On Awake, it creates the game-over and win popups from prefabs when none were assigned,
 * then hides both.
 */
using UnityEngine;

public class CactusReferenceUI : MonoBehaviour {

	public GameObject gameoverUI;
	public GameObject winUI;
	public GameObject getReadyUI;

	public PopUpController gameoverUiController;
	public PopUpController winUiController;

	public Animator BackButton;
	public GameObject triesCounter;

	public GameObject[] RemainingCactuses;
	public GameObject[] FailedCactuses;
	public GameObject[] DoneCactuses;

	public GameObject winUIprefab;
	public GameObject gameoverUIprefab;

	void Awake(){

		if (gameoverUI == null) {

			gameoverUI = Instantiate(gameoverUIprefab, new Vector3(0F,-120F,0), Quaternion.identity) as GameObject;
			gameoverUI.transform.parent = transform;
			// Sets the offset again relative to the new parent, since the Instantiate position was
			// in world space.
			gameoverUI.transform.localPosition = new Vector3(0,-120,0);
			gameoverUiController = gameoverUI.GetComponent<PopUpController>();

		}

		if (winUI == null) {
			
			winUI = Instantiate(winUIprefab, new Vector3(0F,-120F,0), Quaternion.identity) as GameObject;
			winUI.transform.parent = transform;
			winUI.transform.localPosition = new Vector3(0,-120,0);
			winUiController = winUI.GetComponent<PopUpController>();
			
		}

		// Both popups start hidden, whether they were assigned or just created.
		gameoverUI.SetActive(false);
		winUI.SetActive(false); 
	
	}
}
