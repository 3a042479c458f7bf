/*
 * Bundles the ghost minigame's controller, parameters, visual setup and UI controller from the
 * same GameObject. The controller reaches VisualSetUp and UIController through PetLevelManager's
 * whackAGhostGameState to forward each state. Each property fetches its component with
 * GetComponent on first use and caches it; Unity's null check makes it fetch again if the cached
 * component has been destroyed.
 */
using UnityEngine;

public class WhackAGhostMiniGame : AbstractMiniGame
{
    protected WhackAGhostController whackAGhostController;
    protected WhackAGhostParameters whackAGhostParameters;
    protected WhackAGhostVisualSetUp whackAGhostVisualSetUp;
    protected WhackAGhostUIController whackAGhostUIController;

    public WhackAGhostController Controller
    {
        get
        {
            if (whackAGhostController == null)
            {
                whackAGhostController = GetComponent<WhackAGhostController>();
            }
            return whackAGhostController;
        }
    }

    public WhackAGhostParameters Parameters
    {
        get
        {
            if (whackAGhostParameters == null)
            {
                whackAGhostParameters = GetComponent<WhackAGhostParameters>();
            }
            return whackAGhostParameters;
        }
    }

    public WhackAGhostVisualSetUp VisualSetUp
    {
        get
        {
            if (whackAGhostVisualSetUp == null)
            {
                whackAGhostVisualSetUp = GetComponent<WhackAGhostVisualSetUp>();
            }
            return whackAGhostVisualSetUp;
        }
    }

    public WhackAGhostUIController UIController
    {
        get
        {
            if (whackAGhostUIController == null)
            {
                whackAGhostUIController = GetComponent<WhackAGhostUIController>();
            }
            return whackAGhostUIController;
        }
    }
}
