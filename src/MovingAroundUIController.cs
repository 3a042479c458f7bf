/*
 * Handles the UI side of the MovingAround step. At init it caches the step's controller and visual
 * setup, and it shows the main UI on launch.
 */
using UnityEngine;

public class MovingAroundUIController : AbstractMGUIController {

	MovingAroundController MovingAroundController;
	MovingAroundVisualSetUp MovingAroundVisualSetup;

	public override void InitController () {
		// Looks both components up through the level manager's movingAroundState rather than on
		// this GameObject.
		MovingAroundController = PetLevelManager.Instance.movingAroundState.Controller;
		MovingAroundVisualSetup = PetLevelManager.Instance.movingAroundState.VisualSetUp;
	}
	
	public override void Launch (PetLevelManager.PetGameStep lastState) {
		// The main UI is shown only when missions are enabled; otherwise launching leaves the UI
		// as it is.
		if (Singleton<MissionManager>.Instance.EnabledMissions) {
			UIController.Instance.ShowMainUI();
		}
	}
	
	public override void Stop (PetLevelManager.PetGameStep nextState) {

	}

	public void SetState(MovingAroundController.MovingAroundState _state) {

		switch (_state) {
		}
	}
}
