using UnityEngine;

/// <summary>
/// The jump or duck hint arrow of the barrels game: remembers the barrel it stands for, and holds
/// the animator that BarrelsUIController highlights when that barrel reaches the middle.
/// </summary>
public class BarrelArrowHelper : MonoBehaviour
{
	public AnimatorController animController;
	protected BarrelBehaviour barrel;

	public BarrelBehaviour Barrel
	{
		get { return barrel; }
	}

	void Awake()
	{
		if (animController == null)
			animController = GetComponent<AnimatorController>();
	}

	public void SetBarrel(BarrelBehaviour _barrel)
	{
		barrel = _barrel;
	}
}
