/*
 * Gives lazy, cached access to the four MovingAround components on the same GameObject as this
 * mini game. Each property calls GetComponent on first use and keeps the result in its protected
 * field. If the component is missing, the field stays null and the lookup runs again on every
 * later access.
 */
using UnityEngine;

public class MovingAroundMiniGame : AbstractMiniGame {

	protected MovingAroundController movingAroundController;
	protected MovingAroundParameters movingAroundParameters;
	protected MovingAroundVisualSetUp movingAroundVisualSetUp;
	protected MovingAroundUIController movingAroundUIController;
	
	public MovingAroundController Controller {
		get{
			if (movingAroundController == null) {
				movingAroundController = gameObject.GetComponent<MovingAroundController>();
			}
			return movingAroundController;
		}
	}
	
	public MovingAroundParameters Parameters {
		get{
			if(movingAroundParameters == null) {
				movingAroundParameters = gameObject.GetComponent<MovingAroundParameters>();
			}
			return movingAroundParameters;
		}
	}
	
	public MovingAroundVisualSetUp VisualSetUp {
		get{
			if (movingAroundVisualSetUp == null) {
				movingAroundVisualSetUp = gameObject.GetComponent<MovingAroundVisualSetUp>();
			}
			return movingAroundVisualSetUp;
		}
	}

	public MovingAroundUIController UIController {
		get{
			if (movingAroundUIController == null) {
				movingAroundUIController = gameObject.GetComponent<MovingAroundUIController>();
			}
			return movingAroundUIController;
		}
	}
	
	
}
