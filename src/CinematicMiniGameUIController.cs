/*
 * A UI controller for the cinematic step whose init, launch, stop and per-frame update all do
 * nothing.
 */
using UnityEngine;
public class CinematicMiniGameUIController : AbstractMGUIController
{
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
