/*
 * Handles a thrown snack's collisions. Landing on the object named Floor raises a call-attention
 * event, sends the character's agent toward the snack, and starts a coroutine that freezes the
 * snack once it stops. Contact with the character's global collider or a touch zone raises touch
 * and stop-touch events, but only while the launch manager is in the Launch state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelbevelSnackBehaviour : MonoBehaviour {
    Rigidbody cacheRigidbody;
    Animator cacheAnimator;
    GameObject floorObject;

    void Awake() {
        // The floor is found by name. If no object is called Floor, floorObject is null and the
        // floor branch never matches.
        floorObject = GameObject.Find("Floor");
        cacheRigidbody = GetComponent<Rigidbody>();
        cacheAnimator = GetComponent<Animator>();
    }


    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject == floorObject)
        {
            Debug.Log("GALLETA EN EL SUELO");
            StartCoroutine(Wait());
            EventManager.TriggerOnCallAtention(new EventManagerArgs {
                sender = gameObject
            });
            Debug.Log("SELBEVEL SE MUEVE A LA GALLETA");
            // The destination is the navmesh point that SelbevelUtils returns for the snack's
            // current position.
            SelbevelCollidersReference.Instance.agent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(transform.position), false);
        }

        // This is a separate if rather than an else, so one contact is tested against both the
        // floor and the character's colliders.
        if (collision.collider == SelbevelCollidersReference.Instance.global || SelbevelUtils.Instance.isTouchZone(collision.collider))
        {
            Debug.Log("GALLETA TOCA A SELBEVEL");
            if (FindObjectOfType<SelbevelSnackLaunchManager>().State == SelbevelSnackLaunchManager.SnackLaunchState.Launch)
            {
                EventManager.TriggerOnTouchedByObject(
                    new CollisionEventArgs {
                        sender = gameObject,
                        selbevelCollider = collision.collider
                    });
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Mirrors the enter condition, so each stop-touch event pairs with an earlier touch event.
        if (collision.collider == SelbevelCollidersReference.Instance.global || SelbevelUtils.Instance.isTouchZone(collision.collider))
        {
            if (FindObjectOfType<SelbevelSnackLaunchManager>().State == SelbevelSnackLaunchManager.SnackLaunchState.Launch)
                EventManager.TriggerOnStopTouchedByObject();
        }
    }

    IEnumerator Wait() {
        // Polls every 0.3 s. Vector3.Equals compares components exactly, so the loop ends only
        // when the velocity is exactly zero.
        while (!cacheRigidbody.velocity.Equals(Vector3.zero)) {
            yield return new WaitForSeconds(0.3f);
        }
        // Making the body kinematic stops physics from moving it further. The grounded event with
        // null args and a second call-attention event then fire.
        cacheRigidbody.isKinematic = true;
        EventManager.TriggerOnGrounded(null);
        EventManager.TriggerOnCallAtention(new EventManagerArgs {
            sender = gameObject
        });
    }
}
