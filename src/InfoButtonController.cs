/*
 * Caches its Animator and BoxCollider on Awake and keeps an isDisplayed flag that starts false;
 * OnClick has an empty body.
 */
using UnityEngine;

public class InfoButtonController : MonoBehaviour
{

    private Animator anim;
    private BoxCollider col;

    private bool isDisplayed = false;
	
	//##############################################################################
    private void Awake()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<BoxCollider>();
    }

    private void OnClick()
    {
     
    }
}
