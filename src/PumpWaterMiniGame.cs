/*
 * Gives access to the pump minigame's controller, parameters, visual set-up and UI controller
 * components on this GameObject through lazily cached properties. Each getter looks up its
 * component on first use and keeps the result for later calls.
 */
using UnityEngine;

public class PumpWaterMiniGame : AbstractMiniGame
{
    #region references
    protected PumpWaterController PumpWaterController;

    public PumpWaterController Controller
    {
        get
        {
            // If the component is absent, null is returned and the lookup repeats on the next
            // access. A destroyed component also compares as null under Unity's check, so it is
            // looked up again.
            if (this.PumpWaterController == null)
                this.PumpWaterController = this.GetComponent<PumpWaterController>();
            return this.PumpWaterController;
        }
    }

    protected PumpWaterParameters PumpWaterParameters;

    public PumpWaterParameters Parameters
    {
        get
        {
            if (this.PumpWaterParameters == null)
                this.PumpWaterParameters = this.GetComponent<PumpWaterParameters>();
            return this.PumpWaterParameters;
        }
    }

    protected PumpWaterVisualSetUp PumpWaterVisualSetUp;

    public PumpWaterVisualSetUp VisualSetUp
    {
        get
        {
            if (this.PumpWaterVisualSetUp == null)
                this.PumpWaterVisualSetUp = this.GetComponent<PumpWaterVisualSetUp>();
            return this.PumpWaterVisualSetUp;
        }
    }

    protected PumpWaterUIController PumpWaterUIController;

    public PumpWaterUIController UIController
    {
        get
        {
            if (this.PumpWaterUIController == null)
                this.PumpWaterUIController = this.GetComponent<PumpWaterUIController>();
            return this.PumpWaterUIController;
        }
    }

    #endregion


}
