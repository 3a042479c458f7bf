/// <summary>
/// Gives lazy access to the controller, visual setup and UI controller components on the same
/// object. Each property calls GetComponent only while its cached field is null and then returns
/// the cached component, so a missing component is looked up again on every access.
/// </summary>
public class ShootingMiniGame : AbstractMiniGame
{
	protected ShootingMiniGameController cactusController;

    public ShootingMiniGameController Controller
	{
		get
		{
			if (cactusController == null)
			{
				cactusController = GetComponent<ShootingMiniGameController>();
			}
			return cactusController;
		}
	}

    protected ShootingMiniGameVisualSetUp cactusVisualSetUp;

    public ShootingMiniGameVisualSetUp VisualSetUp
	{
		get
		{
			if (cactusVisualSetUp == null)
			{
				cactusVisualSetUp = GetComponent<ShootingMiniGameVisualSetUp>();
			}
			return cactusVisualSetUp;
		}
	}

    protected ShootingMiniGameUIController cactusUIController;

    public ShootingMiniGameUIController UIController
	{
		get
		{
			if (cactusUIController == null)
			{
				cactusUIController = GetComponent<ShootingMiniGameUIController>();
			}
			return cactusUIController;
		}
	}
}
