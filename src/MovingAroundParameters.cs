/*
 * Parameters component for the MovingAround step; it adds nothing to its base.
 */
using UnityEngine;

public class MovingAroundParameters : AbstractMGParameters {

}
