/*
 * On launch, enters its single start state, which instantiates the cinematic prefab that
 * ResourcesReferences loads from pathToCinematic. On stop, it raises the end-of-cinematic event,
 * carrying that path as the name and the next step.
 */
using UnityEngine;

public class CinematicMiniGameController : AbstractMGController
{
    public enum CinematicMiniGameState
    {
        start
    }

    public string pathToCinematic = "Cinematic_Intro_Cutler";
    protected CinematicMiniGameState currentState;
    public CinematicMiniGameState CinematicMiniGameCurrentState
    {
        get { return this.currentState; }
    }

    void SetState(CinematicMiniGameState _state)
    {
        if (PetLevelManager.Instance.logStates)
            Debug.Log("Change State of " + this.gameObject.name + " to " + _state);

        currentState = _state;
        switch (currentState)
        {
            case CinematicMiniGameState.start:
                // The instance is held only in this local, so nothing in this class destroys it
                // later.
                GameObject Cinematic = Instantiate(ResourcesReferences.Load(pathToCinematic, ResourcesReferences.PrefabType.Cinematic)) as GameObject;
                break;
        }
    }

    public override void InitController()
    {
    }
    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        SetState(CinematicMiniGameState.start);
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        PetLevelManagerEventArgs e = new PetLevelManagerEventArgs();
        e.name = pathToCinematic;
        e.nextStep = nextState;
        EventManager.TriggerOnEndCinematicState(e);
    }

}
