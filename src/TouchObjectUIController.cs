/*
 * Fills the touch-object step's UI slot in the minigame lifecycle; only InitController acts,
 * logging the object name when state logging is on.
 */
using UnityEngine;

public class TouchObjectUIController : AbstractMGUIController
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void InitController()
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("InitController UI CONTROLLER " + gameObject.name);
        }
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        
    }
}
