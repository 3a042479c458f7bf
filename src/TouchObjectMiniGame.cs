/*
 * Bundles the touch-object step's controller, visual setup and UI controller, all found on the
 * same GameObject, with the InteractiveObject chosen for this round. Each component property calls
 * GetComponent on first use and caches the result. SetObject must be called before the getters,
 * which all read fields of that object and throw while it is null.
 */
using UnityEngine;

public class TouchObjectMiniGame : AbstractMiniGame
{
    protected TouchObjectController touchObjectController;
    protected TouchObjectVisualSetUp touchObjectVisualSetUp;
    protected TouchObjectUIController touchObjectUIController;

    protected InteractiveObject iObject;

    public TouchObjectController Controller
    {
        get
        {
            if (touchObjectController == null)
            {
                touchObjectController = GetComponent<TouchObjectController>();
            }
            return touchObjectController;
        }
    }

    public TouchObjectVisualSetUp VisualSetUp
    {
        get
        {
            if (touchObjectVisualSetUp == null)
            {
                touchObjectVisualSetUp = GetComponent<TouchObjectVisualSetUp>();
            }
            return touchObjectVisualSetUp;
        }
    }

    public TouchObjectUIController UIController
    {
        get
        {
            if (touchObjectUIController == null)
            {
                touchObjectUIController = GetComponent<TouchObjectUIController>();
            }
            return touchObjectUIController;
        }
    }
    
    public InteractiveObject IObject
    {
        get
        {
            return iObject;
        }
    }

    public void SetObject(InteractiveObject _io)
    {
        iObject = _io;
    }

    public bool SelbevelAnimationIsBool()
    {
        return iObject.isBool;
    }

    public string getSelbevelAnimTrigger()
    {
        return iObject.triggerName;
    }

    public bool haveToadjustRotationByAgent()
    {
        return iObject.adjustRotationByAgent;
    }

    public Transform getSelbevelTransform()
    {
        return iObject.selbevelTransform;
    }

    public Transform getCameraTransform()
    {
        return iObject.cameraTransform;
    }

    /// <summary>
    /// Returns the object's endAnimation, which the visual setup passes as the pet's animation name
    /// and the controller matches for BySelbevelAnimationEnd.
    /// </summary>
    public string getSelbevelAnimation()
    {
        return iObject.endAnimation;
    }

    /// <summary>
    /// Returns objectNameAnim, the object's own animation name, matched when stopMethod is
    /// ByAnimationEnd.
    /// </summary>
    public string getEndObjectAnimation()
    {
        return iObject.objectNameAnim;
    }

    public string getObjectTrigger()
    {
        return iObject.objectTriggerAnim;
    }

    public InteractiveObject.StopMethod getStopMethod()
    {
        return iObject.stopMethod;
    }
}
