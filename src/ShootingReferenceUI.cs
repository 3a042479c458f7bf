/*
 * Holds the shooting minigame's UI references. On Awake it builds the win and game-over pop-ups
 * from their prefabs when none were assigned, parents them under this object at local (0, -120,
 * 0), caches their PopUpController, and hides both.
 */
using UnityEngine;

public class ShootingReferenceUI : MonoBehaviour
{
    public GameObject gameoverUI;
    public GameObject winUI;
    public GameObject minigameUI;
    public GameObject getReadyUI;
    public TimerController timer;

    public PopUpController gameoverUiController;
    public PopUpController winUiController;

    public Animator BackButton;

    public GameObject goodPrefab;
    public GameObject badPrefab;

    public GameObject lifeCount;
    public GameObject[] lifes;
    public GameObject[] noLifes;
    public GameObject winUIprefab,gameoverUIprefab;

    private void Awake()
    {
        if (gameoverUI == null)
        {
            gameoverUI = Instantiate(gameoverUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
            gameoverUI.transform.parent = transform;
            // Assigning transform.parent keeps the world position, so the local offset is set
            // again after parenting.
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
