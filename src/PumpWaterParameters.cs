/*
 * Adds no members to AbstractMGParameters; the game controller reads it at initialization.
 */
using UnityEngine;

public class PumpWaterParameters : AbstractMGParameters {

    
}
