/*
 * Drives the aperture of the DepthOfFieldScatter on the same object from the main camera's field
 * of view: once enabled, each frame in which the FOV has changed is mapped through a curve and
 * scaled by maxAperture.
 */
using UnityEngine;

[RequireComponent(typeof(DepthOfFieldScatter))]
public class DOFController : MonoBehaviour
{

    public AnimationCurve curve;
    public DepthOfFieldScatter dofComponent;
    public float maxAperture = 6f;
    public float minFOV = 12f;
    private float distanceToCharacter;
    private GameObject character;
    private float initialFOV;
    private float currentAperture;
    private float lastFOV;
    private bool isEnable;

    void Awake()
    {
        isEnable = false;
        dofComponent.enabled = false;
    }
    void Start()
    {
        dofComponent = GetComponent<DepthOfFieldScatter>();
        character = GameObject.Find("Selbevel Doo New 5");
        initialFOV = Camera.main.fieldOfView;
        currentAperture = dofComponent.aperture;
    }

    void Update()
    {
        if (!isEnable)
        {
            return;
        }

        if (lastFOV == Camera.main.fieldOfView)
        {
            return;
        }

        // The curve argument simplifies to (FOV - initialFOV) / (minFOV - initialFOV), which is 0
        // at the starting FOV and 1 at minFOV; e.g. initialFOV 60, minFOV 12 and FOV 36 give 0.5.
        dofComponent.aperture = curve.Evaluate((1f / (minFOV - initialFOV)) * Camera.main.fieldOfView - initialFOV * (1f / (minFOV - initialFOV))) * maxAperture;
        lastFOV = Camera.main.fieldOfView;
        Debug.Log("Updating DOF");


    }
}
