/*
 * When this object is clicked, it triggers "hide" on the parent's Animator and disables its own
 * BoxCollider.
 */
using UnityEngine;


public class HOGDisableMenuCollider : MonoBehaviour
{
    private Animator anim;

    private void Start()
    {
        anim = transform.parent.gameObject.GetComponent<Animator>();
        
        InputManager.Instance.UIClick += HandleUIClick;
    }

    private void HandleUIClick(UIInputEventArgs obj)
    {
        if (obj.sender == gameObject)
        {
            anim.SetTrigger("hide");
            // Disabling the collider stops further clicks from retriggering the hide animation.
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void OnDestroy()
    {
        if (InputManager.Instance)
        {
            InputManager.Instance.UIClick -= HandleUIClick;
        }
    }
}
