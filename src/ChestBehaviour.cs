/*
 * Each time the object is enabled, it waits appearDelay seconds, plays the "Pop"/"Entrada"
 * animation on a child AnimatorController, then shows the particles that Awake hid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChestBehaviour : MonoBehaviour
{
    public GameObject particles;
    public float appearDelay = 1.5f;

    void Awake()
    {
        particles.SetActive(false);
    }

    void OnEnable()
    {
        StartCoroutine(Pop());
    }

    IEnumerator Pop()
    {
        yield return new WaitForSeconds(appearDelay);
        
        this.GetComponentInChildren<AnimatorController>().DoAnimation("Pop", "Entrada");

            particles.SetActive(true);
    }

    void OnDestroy()
    {

       
    }

    void OnDisable()
    {
        // Stopping the coroutine here cancels a pending reveal, so re-enabling starts the delay
        // over.
        StopAllCoroutines();
    }

}
