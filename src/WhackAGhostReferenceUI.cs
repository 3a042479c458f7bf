/*
 * Holds the ghost minigame's UI references. On Awake it creates the win and game-over pop-ups from
 * prefabs when unassigned, parents them here at local (0, -120, 0), caches their PopUpController
 * and hides both.
 */
using UnityEngine;

public class WhackAGhostReferenceUI : MonoBehaviour
{	
	public GameObject gameoverUI;
	public GameObject winUI;
	public GameObject minigameUI;
	public GameObject getReadyUI;
	public TimerController timer;

	public PopUpController gameoverUiController;
	public PopUpController winUiController;

	public Animator BackButton;
    public GameObject winUIprefab, gameoverUIprefab;
    private void Awake()
    {
        if (gameoverUI == null)
        {
            gameoverUI = Instantiate(gameoverUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
            // Setting transform.parent keeps the world position, so the local offset is applied
            // again after parenting.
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

        gameoverUI.SetActive(false);
        winUI.SetActive(false);
    }
}
