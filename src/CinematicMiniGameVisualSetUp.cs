/*
 * Visual setup for the cinematic step; its Unity callbacks and its init, launch and stop overrides
 * all have empty bodies.
 */
using UnityEngine;

public class CinematicMiniGameVisualSetUp : AbstractMGVisualSetUp
{

    void Awake( )
    {

    }

    void Start( )
    {

    }

    void Update( )
    {

    }

    public override void InitController()
    {
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
    }
}
