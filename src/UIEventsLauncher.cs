/*
 * Turns UI messages received by this object into InputManager calls, each carrying the GameObject
 * cached at Awake. The wasDragging flag links the handlers: a drag sets it, and the next release
 * checks it to choose between reporting a drag end and a plain press end.
 */
using UnityEngine;

// Class that forwards UI messages to the InputManager
public class UIEventsLauncher : MonoBehaviour
{
    private bool wasDragging;
    private GameObject cachedGameObject;

    #region Unity callbacks

    void Awake()
    {
        cachedGameObject = this.gameObject;
    }

    void Start()
    {
    }

    #endregion

    #region void handlers

    void OnDrag(Vector2 delta)
    {
        wasDragging = true;
        InputManager.Instance.UIOnDrag(new UIInputEventArgs(cachedGameObject, null, delta));
    }
    void OnPress (bool pressed)
    {
        // A release after a drag reports only a drag end, not a press end, and clears the flag so
        // later releases are judged afresh.
        if (!pressed && wasDragging) { //mouse up and it was dragging
        	wasDragging = false;
            InputManager.Instance.UIOnDragEnd(new UIInputEventArgs(cachedGameObject));
        }
		else if (!pressed) { //mouse up
			InputManager.Instance.UIOnPressEnded(new UIInputEventArgs(cachedGameObject));
		}
        else { //mouse down
            InputManager.Instance.UIOnPress(new UIInputEventArgs(cachedGameObject));
        }
    }

    void OnClick()
    {
        InputManager.Instance.UIOnClick(new UIInputEventArgs(cachedGameObject));
    }

    void OnDoubleClick()
    {
        InputManager.Instance.UIOnDoubleClick(new UIInputEventArgs(cachedGameObject));
    }

    void OnDrop(GameObject target)
    {
        // The drop target goes in as the second argument.
        InputManager.Instance.UIOnDrop(new UIInputEventArgs(cachedGameObject, target));
    }

    #endregion
}
