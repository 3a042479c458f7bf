/*
 * Holds the fire minigame's UI references set in the inspector and prepares them in Awake. It
 * measures the progress bar background once and, when the win or game-over popup is not assigned,
 * builds it from its prefab under this object; both popups start hidden.
 */
using UnityEngine;
using RObjects;

public class LightingFireReferenceUI : MonoBehaviour {
	//progress bar
	protected float progressBarSizeX;

	public float ProgressBarSizeX {
		get { return progressBarSizeX; }
	}

	public UISprite		progressBar;
	public GameObject	progressBarBackg;

	//back button
	public GameObject		backButton;

	//tap the spark
	public UISprite		tapLabel;

	//arrows tap effects
	public GameObject	arrowUp;
	public GameObject	arrowDown;
	public GameObject	arrowLeft;
	public GameObject	arrowRight;

	//win and lose
	public GameObject		winUI;
	public PopUpController winUiController;
	public GameObject		gameoverUI;
	public PopUpController gameoverUiController;

	//countdown
	public GameObject		countDown;

	public ParticleSystem	particleBlow;
	public ParticleSystem	particleLine;

	//animaciones flechas
	public AnimatorController		arrowUpAnimator;
	public AnimatorController		arrowDownAnimator;
	public AnimatorController		arrowLeftAnimator;
	public AnimatorController		arrowRightAnimator;

	//dots
	public GameObject[]	greenDots;

	//timer
	public TimerController timer;
	public GameObject timerSprite;

	//win prefab
	public GameObject   winUIprefab;
	public GameObject   gameoverUIprefab; 

	void Awake() {
		// The width comes from the background's 2D collider bounds and is read once, so later size
		// changes are not reflected.
		progressBarSizeX = progressBarBackg.collider2D.bounds.size.x;

		if(gameoverUI == null)
		{
			gameoverUI =  Instantiate(gameoverUIprefab,new Vector3(0,-120,0),Quaternion.identity) as GameObject;
			// Setting parent keeps the world position, so the local position is set again
			// afterwards to place the popup 120 units below this object's origin.
			gameoverUI.transform.parent = transform;
			gameoverUI.transform.localPosition = new Vector3(0,-120,0);
			gameoverUiController = gameoverUI.GetComponent<PopUpController>();
		}

		if(winUI == null)
		{
			winUI =  Instantiate(winUIprefab,new Vector3(0,-120,0),Quaternion.identity) as GameObject;
			winUI.transform.parent = transform;
			winUI.transform.localPosition = new Vector3(0,-120,0);
			winUiController = winUI.GetComponent<PopUpController>();

		}
		gameoverUI.SetActive(false);
		winUI.SetActive(false);

	}
}
