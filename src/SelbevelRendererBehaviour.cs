/*
 * Forwards this renderer's visibility callbacks as EventManager events, with the character's root
 * object as sender.
 */
using UnityEngine;

public class SelbevelRendererBehaviour : MonoBehaviour {
    private void HandleOnBecameInvisible() {
        EventManager.TriggerOnBecameInvisible(new EventManagerArgs {
            sender = SelbevelCollidersReference.Instance.gameObject,
        });
    }

    private void HandleOnBecameVisible() {
        EventManager.TriggerOnBecameVisible(new EventManagerArgs {
            sender = SelbevelCollidersReference.Instance.gameObject
        });
    }


    /// <summary>
    /// The handler reads Instance again. This check keeps it from dereferencing null when no
    /// registry exists in the scene.
    /// </summary>
    private void OnBecameInvisible() {
        if (SelbevelCollidersReference.Instance != null) {
            HandleOnBecameInvisible();
        }
    }

    private void OnBecameVisible() {
        if (SelbevelCollidersReference.Instance != null) {
            HandleOnBecameVisible();
        }
    }
}
