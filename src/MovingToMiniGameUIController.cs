/*
 * Hides the main UI while a transition runs. It shows the UI again only when the next step is
 * MovingAround; other steps keep it hidden.
 */
using UnityEngine;

public class MovingToMiniGameUIController : AbstractMGUIController {
	
	public override void InitController () {

	}
	
	public override void Launch (PetLevelManager.PetGameStep lastState) {
		UIController.Instance.EnableUI(UIController.Instance.mainUI, false);
	}
	
	public override void Stop (PetLevelManager.PetGameStep nextState) {

		if(nextState == PetLevelManager.PetGameStep.MovingAround)
			UIController.Instance.EnableUI(UIController.Instance.mainUI, true);
	}
	private void Start(){}
	private void Update(){}
}
