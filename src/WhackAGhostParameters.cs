/*
 * Holds the ghost minigame's survivalTime setting, 30 by default.
 */
using UnityEngine;

public class WhackAGhostParameters : AbstractMGParameters
{
    public float survivalTime = 30.0f;
}
