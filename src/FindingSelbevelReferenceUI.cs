/*
 * Holds scene references for the curtain, the win and game-over popups, the countdown, the back
 * button and the curtain sounds. On Awake it builds any missing popup from its prefab, parents it
 * here and hides both popups.
 */
using UnityEngine;

public class FindingSelbevelReferenceUI : MonoBehaviour {
	//general
	public GameObject curtain;
	public GameObject winUI;
	public GameObject gameoverUI;
	public PopUpController winUiController;
	public PopUpController gameoverUiController;
	public GameObject countDown;
	public GameObject backButton;
	//sound
	public AudioClip OpenCurtain;
	public AudioClip CloseCurtain;
	public AnimatorController curtainAnimator;
	
	public GameObject winUIprefab;
	public GameObject gameoverUIprefab;

	void Awake()
	{
		if (gameoverUI == null) 
		{
			// The popup spawns at world (0,-120,0), but after parenting its local position is set
			// to the same vector, so it ends up relative to this object.
			gameoverUI = Instantiate(gameoverUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
			gameoverUI.transform.parent = transform;
			gameoverUI.transform.localPosition = new Vector3(0, -120, 0);
			gameoverUiController = gameoverUI.GetComponent<PopUpController>();
		}
		if (winUI == null) 
		{
			winUI = Instantiate(winUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
			winUI.transform.parent = transform;
			winUI.transform.localPosition = new Vector3(0, -120, 0);
			winUiController = winUI.GetComponent<PopUpController>();
		}
		// Runs for assigned and newly built popups alike, so both start hidden.
		gameoverUI.SetActive(false);
		winUI.SetActive(false);
	}
}
