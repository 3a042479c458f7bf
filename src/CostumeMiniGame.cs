/// <summary>
/// Exposes the costume controller, visual setup and UI controller found on the same GameObject.
/// Each getter looks its component up with GetComponent on first use and caches it. If the lookup
/// returns null, the next access searches again.
/// </summary>
public class CostumeMiniGame : AbstractMiniGame
{
	protected CostumeController costumeController;
	protected CostumeVisualSetUp costumeVisualSetUp;
	protected CostumeUIController costumeUIController;
	
	public CostumeController Controller
	{
		get
		{
			if( costumeController == null )
			{
				costumeController = GetComponent<CostumeController>();
			}		
			return costumeController;
		}
	}
	
	public CostumeVisualSetUp VisualSetUp
	{
		get
		{
			if( costumeVisualSetUp == null )
			{
				costumeVisualSetUp = GetComponent<CostumeVisualSetUp>();
			}		
			return costumeVisualSetUp;
		}
	}
	
	public CostumeUIController UIController
	{
		get
		{
			if( costumeUIController == null )
			{
				costumeUIController = GetComponent<CostumeUIController>();
			}		
			return costumeUIController;
		}
	}

}
