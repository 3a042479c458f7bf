/*
 * Entry point for the transition step that moves the pet and camera to the next mini game. Lazy
 * properties fetch its controller, visual setup and UI controller from the same GameObject and
 * cache them. ConfigureNextMiniGame must be called before the controller launches, so that the
 * controller knows its target step.
 */
using UnityEngine;

public class MovingToMiniGame : AbstractMiniGame {

	protected MovingToMiniGameController movingToMiniGameController;
	protected MovingToMiniGameVisualSetUp movingToMiniGameVisualSetUp;
	protected MovingToMiniGameUIController movingToMiniGameUIController;

	public MovingToMiniGameController Controller {
		get{
			if(movingToMiniGameController == null){
				movingToMiniGameController = gameObject.GetComponent<MovingToMiniGameController>();
			}
			return movingToMiniGameController;
				
		}
	}

	public MovingToMiniGameVisualSetUp VisualSetUp {
		get{
			if(movingToMiniGameVisualSetUp == null){
				movingToMiniGameVisualSetUp = gameObject.GetComponent<MovingToMiniGameVisualSetUp>();
			}
			return movingToMiniGameVisualSetUp;
		}
	}

	public MovingToMiniGameUIController UIController {
		get{
			if(movingToMiniGameUIController == null){
				movingToMiniGameUIController = gameObject.GetComponent<MovingToMiniGameUIController>();
			}
			return movingToMiniGameUIController;
		}
	}

	/// <summary>
	/// Forwards the step to the controller, which stores it for Launch and PrepareTransition to
	/// read.
	/// </summary>
	public void ConfigureNextMiniGame(PetLevelManager.PetGameStep nextStep){
		Controller.SetNextStep(nextStep);
	}

}
