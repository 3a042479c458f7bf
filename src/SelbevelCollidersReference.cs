/*
 * Gives other components a single scene-wide registry of the character's colliders, transforms and
 * controller components, all assigned in the inspector. Instance finds the component with
 * FindObjectOfType on first access, caches it, and returns the cached object afterwards. If none
 * exists, it logs an error and returns null, and the search runs again on the next access.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class SelbevelCollidersReference : MonoBehaviour {
    private static SelbevelCollidersReference _instance;
    private static readonly object _lock = new object();

    public static SelbevelCollidersReference Instance
    {
        get
        {
            lock(_lock)
            {
                // Unity's overloaded == treats a destroyed component as null. So a destroyed
                // cached instance also triggers a fresh search instead of being returned.
                if (_instance == null)
                {
                    _instance = (SelbevelCollidersReference)FindObjectOfType(typeof(SelbevelCollidersReference));

                    if (_instance == null)
                    {
                        Debug.LogError("Falta un SelbevelCollidersReference en el prefab de Selbevel");
                    }
                }

                return _instance;
            }
        }
    }

    public SkinnedMeshRenderer renderer;
    public Transform myTransform;

    public Agent agent;
    public AttentionManager attentionManager;
    public LookAtIK lookAtIk;
    /// <summary>
    /// Each hand has its own controller, so left-hand and right-hand IK can be grabbed or released
    /// independently.
    /// </summary>
    public GrabSelbevelController leftHandIkController;
    public GrabSelbevelController rightHandIkController;

    public Rotator rotator;
    public Positionator positionator;
    public SelbevelAnimatorController animController;

    public Transform center;
    public SphereCollider global;
    public Collider chest;
    public Collider leftArm;
    public Collider rightArm;
    public Collider leftLeg;
    public Collider rightLeg;
    public Collider back;
    public Collider head;
    public Collider headFront;
    public Collider headRear;
    public Collider neck;
    public Collider leftHandCollider;
    public Collider rightHandCollider;
    public Collider leftFootCollider;
    public Collider rightFootCollider;
    public Collider rearQuad;
    public Collider frontQuad;

    public Transform leftHand;
    public Transform rightHand;
    public Transform leftFingers;
    public Transform rightFingers;

    public WalkSoundController[] walkSoundControllers;
}
