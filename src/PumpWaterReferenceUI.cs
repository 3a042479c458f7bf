/*
 * Holds inspector references to the pump minigame's HUD elements so the UI controller can drive
 * them. On Awake it builds the win and game-over popups from their prefabs when they were not
 * assigned, parents them under this object and caches their PopUpController.
 */
using UnityEngine;

public class PumpWaterReferenceUI : MonoBehaviour
{
    public UISprite progressBar;
    public GameObject progressBarBackg;
    public GameObject progressBarRock;

    public GameObject progressBarRockBrillo;
    public ParticleSystem particleBrillo;
    public Transform particleBrilloTransform;
    public Transform minHeight;
    public Transform maxHeight;

    public Animator BackButton;

    public GameObject winUI;
    public GameObject gameoverUI;
    public PopUpController winUiController;
    public PopUpController gameoverUiController;

    public GameObject handHelper;
    public RenderOverObject[] stopperUIs;


    //PRE INSTANCIADOS
    public GameObject winUIprefab;
    public GameObject gameoverUIprefab;

    void Awake()
    {

        if (gameoverUI == null)
        {
            gameoverUI = Instantiate(gameoverUIprefab, new Vector3(0, -120, 0), Quaternion.identity) as GameObject;
            // The local position is set after parenting because the position given to Instantiate
            // is in world space, which no longer matches once the popup sits under this object.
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

        // Both popups start hidden, whether assigned or instantiated, until the UI controller
        // shows the result.
        gameoverUI.SetActive(false);
        winUI.SetActive(false);
    }
}
