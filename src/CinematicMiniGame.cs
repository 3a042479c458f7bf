/*
 * Gives access to the controller, visual setup and UI controller components on the same GameObject
 * through lazily cached properties. Each getter calls GetComponent on first use and stores the
 * result in its protected field, so later reads skip the lookup. Subclasses can read or preassign
 * these fields.
 */
using UnityEngine;


public class CinematicMiniGame : AbstractMiniGame {

    protected CinematicMiniGameController movingToMiniGameController;
    protected CinematicMiniGameVisualSetUp movingToMiniGameVisualSetUp;
    protected CinematicMiniGameUIController movingToMiniGameUIController;

    /// <summary>
    /// Gets the controller
    /// </summary>
    public CinematicMiniGameController Controller
    {
        get
        {
            // If the component is missing, the field stays null and the lookup repeats on every
            // access. Unity's null check also treats a destroyed component as null, so it gets
            // looked up again.
            if (this.movingToMiniGameController == null)
            {
                this.movingToMiniGameController = this.GetComponent(typeof(CinematicMiniGameController)) as CinematicMiniGameController;
            }

            return this.movingToMiniGameController;
        }
    }

    /// <summary>
    /// Gets the visual set up
    /// </summary>
    public CinematicMiniGameVisualSetUp VisualSetUp
    {
        get
        {
            if (this.movingToMiniGameVisualSetUp == null)
            {
                // The "as" cast yields null rather than throwing when no such component exists.
                this.movingToMiniGameVisualSetUp = this.GetComponent(typeof(CinematicMiniGameVisualSetUp)) as CinematicMiniGameVisualSetUp;
            }

            return this.movingToMiniGameVisualSetUp;
        }
    }

    /// <summary>
    /// Gets the UI controller
    /// </summary>
    public CinematicMiniGameUIController UIController
    {
        get
        {
            // The same lazy lookup as the other two getters, so a null return means the component
            // isn't attached.
            if (this.movingToMiniGameUIController == null)
            {
                this.movingToMiniGameUIController = this.GetComponent(typeof(CinematicMiniGameUIController)) as CinematicMiniGameUIController;
            }

            return this.movingToMiniGameUIController;
        }
    }
}
