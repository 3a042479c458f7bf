/*
 * Gives the mini-game lazy, cached access to four sibling components on its own GameObject: the
 * controller, parameters, visual set-up and UI controller. Each getter calls GetComponent on first
 * use, stores the result in its protected field and returns that field afterwards. If a component
 * is absent, the field stays null and the lookup repeats on every access.
 */
using UnityEngine;

public class FindingSelbevelMiniGame : AbstractMiniGame
{
    /// <summary>
    /// These are the caches behind the getters below; a subclass that assigns one itself skips that
    /// lookup.
    /// </summary>
    protected FindingSelbevelController findingSelbevelController;
    protected FindingSelbevelParameters findingSelbevelParameters;
    protected FindingSelbevelVisualSetUp findingSelbevelVisualSetUp;
    protected FindingSelbevelUIController findingSelbevelUIController;

    public FindingSelbevelController Controller
    {
        get
        {
            if (this.findingSelbevelController == null)
            {
                this.findingSelbevelController = base.GetComponent<FindingSelbevelController>();

            }
            return this.findingSelbevelController;
        }
    }

    public FindingSelbevelParameters Parameters
    {
        get
        {
            if (this.findingSelbevelParameters == null)
            {
                this.findingSelbevelParameters = base.GetComponent<FindingSelbevelParameters>();

            }
            return this.findingSelbevelParameters;
        }
    }

    public FindingSelbevelVisualSetUp VisualSetUp
    {
        get
        {
            if (this.findingSelbevelVisualSetUp == null)
            {
                this.findingSelbevelVisualSetUp = base.GetComponent<FindingSelbevelVisualSetUp>();

            }
            return this.findingSelbevelVisualSetUp;
        }
    }

    public FindingSelbevelUIController UIController
    {
        get
        {
            if (this.findingSelbevelUIController == null)
            {
                this.findingSelbevelUIController = base.GetComponent<FindingSelbevelUIController>();

            }
            return this.findingSelbevelUIController;
        }
    }
}
