/*
 * Holds a survival time and the horseshoe supply for each difficulty, tunable in the inspector.
 */
using UnityEngine;

public class HorseshoeParameters : AbstractMGParameters {

    public float survivalTime = 30;
    public int horseshoesMaxEasy = 15;
    public int horseshoesMaxNormal = 10;
    public int horseshoesMaxHard = 8;


}
