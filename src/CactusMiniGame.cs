using UnityEngine;

public class CactusMiniGame : AbstractMiniGame 
{
	protected CactusController shootingController;
	protected CactusVisualSetUp shootingVisualSetUp;
	protected CactusUIController shootingUIController;
	
	/// <summary>
	/// Fetches the CactusController on this same GameObject on first access and caches it; if none
	/// is attached, null is returned and the lookup runs again next time.
	/// </summary>
	public CactusController Controller 
	{
		get 
		{
			if (shootingController == null) 
			{
				shootingController = GetComponent<CactusController>();
			}
			return shootingController;
		}
	}
	/// <summary>
	/// Same lazy, cached lookup for CactusVisualSetUp.
	/// </summary>
	public CactusVisualSetUp VisualSetUp
	{
		get 
		{
			if (shootingVisualSetUp == null) 
			{
				shootingVisualSetUp = GetComponent<CactusVisualSetUp>();
			}
			return shootingVisualSetUp;
		}
	}
	public CactusUIController UIController 
	{
		get 
		{
			// Unity's overloaded null check also counts a destroyed component as null, so a fresh
			// one is fetched.
			if (shootingUIController == null)
			{
				shootingUIController = GetComponent<CactusUIController>();
			}
			return shootingUIController;
		}
	}
}
