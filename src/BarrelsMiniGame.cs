/*
 * Exposes the barrels mini-game's controller, parameters, visual set-up and UI controller
 * components, each looked up on the same GameObject on first access and cached in a protected
 * field for later calls.
 */
using UnityEngine;

public class BarrelsMiniGame : AbstractMiniGame
{
	protected BarrelsController barrelsController;
	public BarrelsController Controller
	{
		get 
		{
			// If the component is not attached, the field stays null and every later access
			// repeats the lookup.
			if (barrelsController == null)
			{
				barrelsController = this.GetComponent<BarrelsController>();
			}
			return barrelsController;
		}
	}

	protected BarrelsParameters barrelsParameters;
	public BarrelsParameters Parameters
	{
		get 
		{
			if (barrelsParameters == null)
			{
				barrelsParameters = this.GetComponent<BarrelsParameters>();
			}
			return barrelsParameters;
		}
	}

	protected BarrelsVisualSetUp barrelsVisualSetUp;
	public BarrelsVisualSetUp VisualSetUp
	{
		get 
		{
			if (barrelsVisualSetUp == null)
			{
				barrelsVisualSetUp = this.GetComponent<BarrelsVisualSetUp>();
			}
			return barrelsVisualSetUp;
		}
	}

	protected BarrelsUIController barrelsUIController;
	public BarrelsUIController UIController
	{
		get 
		{
			if (barrelsUIController == null)
			{
				barrelsUIController = this.GetComponent<BarrelsUIController>();
			}
			return barrelsUIController;
		}
	}
}
