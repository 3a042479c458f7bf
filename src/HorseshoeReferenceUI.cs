/*
 * Holds references to the horseshoe mini-game's UI pieces. On Awake, a win or game-over popup that
 * was not assigned in the inspector is built from its prefab under this object. Both popups start
 * hidden.
 */
using UnityEngine;

public class HorseshoeReferenceUI : MonoBehaviour {


    public GameObject gameoverUI;
    public GameObject winUI;
    public GameObject getReadyUI;
    public GameObject counter;
    public UILabel counterLabel;
    public GameObject handTutorial;

    public PopUpController gameoverUiController;
    public PopUpController winUiController;


    public Animator BackButton;

    public GameObject winUIprefab;
    public GameObject gameoverUIprefab;

    void Awake()
    {

        if (gameoverUI == null)
        {
            gameoverUI = Instantiate(gameoverUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
            gameoverUI.transform.parent = this.transform;
            // Assigning transform.parent keeps the world position that Instantiate gave, so the
            // local position is set again to place the popup 120 units below this object's origin.
            gameoverUI.transform.localPosition = new Vector3(0, -120, 0);
            gameoverUiController = gameoverUI.GetComponent<PopUpController>();
        }

        if (winUI == null)
        {


            winUI = Instantiate(winUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
            winUI.transform.parent = this.transform;
            winUI.transform.localPosition = new Vector3(0, -120, 0);
            winUiController = winUI.GetComponent<PopUpController>();
        }

        // Both popups start hidden, whether they were assigned in the inspector or created above.
        gameoverUI.SetActive(false);
        winUI.SetActive(false);
    }
}
