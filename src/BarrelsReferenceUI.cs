/*
 * Holds the barrels mini-game's UI references; on Awake, any missing win or game-over popup is
 * instantiated from its prefab, parented under this object, and given its PopUpController.
 */
using UnityEngine;

public class BarrelsReferenceUI : MonoBehaviour {

	public GameObject gameoverUI;
	public PopUpController gameoverUiController;
	
	public GameObject winUI;
	public PopUpController winUiController;

	public GameObject minigameUI;
	public GameObject getReadyUI;
	public TimerController timer;
	public UIPanel panel;
	public RenderOverObject tapLabel;
	
	public Animator BackButton;
	
	
	public GameObject arrowUpPrefab;
	public GameObject arrowDownPrefab;
	
	public GameObject winUIprefab;
	public GameObject gameoverUIprefab;
	
	void Awake()
	{	
		if( gameoverUI == null )
		{
			gameoverUI = Instantiate(gameoverUIprefab,  new Vector3(0,-120,0),Quaternion.identity) as GameObject;		
			gameoverUI.transform.parent = this.transform;
			// Assigning the parent keeps the world position, so the offset is applied again as a
			// local position.
			gameoverUI.transform.localPosition = new Vector3(0,-120,0);
			gameoverUiController = gameoverUI.GetComponent<PopUpController>();
		}
		if( winUI == null )
		{
			winUI = Instantiate(winUIprefab,  new Vector3(0,-120,0),Quaternion.identity) as GameObject;			
			winUI.transform.parent = this.transform;
			winUI.transform.localPosition = new Vector3(0,-120,0);
			winUiController = winUI.GetComponent<PopUpController>();
		}
		// Both popups start hidden, whether assigned in the inspector or created above.
		gameoverUI.SetActive(false);
		winUI.SetActive(false);
	}
	


}
