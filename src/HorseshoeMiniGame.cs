/*
 * Gives the rest of the horseshoe mini-game one access point to its controller, parameters, visual
 * set-up and UI controller, all taken from this same GameObject. Each property runs GetComponent
 * on first use and caches the result. The lookup repeats only while the cached value is null, and
 * a missing component makes the property return null.
 */
using UnityEngine;

public class HorseshoeMiniGame : AbstractMiniGame
{
    protected HorseshoeController HorseshoeController;
    protected HorseshoeParameters HorseshoeParameters;
    protected HorseshoeVisualSetUp HorseshoeVisualSetUp;
    protected HorseshoeUIController HorseshoeUIController;

    public HorseshoeController Controller
    {
       get{if(HorseshoeController == null)
            {
                HorseshoeController = GetComponent<HorseshoeController>();
            }
            return HorseshoeController;
        }
    }

    public HorseshoeParameters Parameters
    {
        get
        {
            if (HorseshoeParameters == null)
            {
                HorseshoeParameters = GetComponent<HorseshoeParameters>();
            }
            return HorseshoeParameters;
        }
    }

    public HorseshoeVisualSetUp VisualSetUp
    {
        get
        {
            if (HorseshoeVisualSetUp == null)
            {
                HorseshoeVisualSetUp = GetComponent<HorseshoeVisualSetUp>();
            }
            return HorseshoeVisualSetUp;
        }
    }

    public HorseshoeUIController UIController
    {
        get
        {
            if (HorseshoeUIController == null)
            {
                HorseshoeUIController = GetComponent<HorseshoeUIController>();
            }
            return HorseshoeUIController;
        }
    }
}
