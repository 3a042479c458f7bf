/*
 * Barrels parameter type; adds no members to its base class.
 */
using UnityEngine;

public class BarrelsParameters: AbstractMGParameters
{
	public BarrelsParameters ()
	{
	}
}
