/*
 * Parameter type for the finding mini-game, adding nothing to its base.
 */
using UnityEngine;

public class FindingSelbevelParameters : AbstractMGParameters
{
    public FindingSelbevelParameters()
    {
       
    }
}
