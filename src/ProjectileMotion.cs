/*
 * Draws a predicted throw arc with a LineRenderer. RefreshCurve sets the sample count, launch
 * velocity and time step, and Update recomputes every point from the current transform position
 * each frame. Start disables the component, so the arc updates only after enabled is set true
 * again. Disabling collapses the line to zero points and hides it.
 */
using UnityEngine;

public class ProjectileMotion : MonoBehaviour {
    protected int samples;
    public int numOfSamples = 10;
    public float gravityModifier = 0.45f;

    public LineRenderer line;
    public Vector3 initialVelocity;
    public float timeStep;
    public float yRotation;
    public Gradient colorGradient;

    #region "Properties"
    public int Samples
    {
        get { return samples; }
        set
        {
            samples = value;
            line.SetVertexCount(samples);
        }
    }
    #endregion

    // Use this for initialization
    void Start() {
        enabled = false;
        ResetLine();
    }

    void OnEnable()
    {
        ResetLine();
    }

    void OnDisable()
    {
        if (line != null)
        {
            RefreshCurve(Vector3.zero, 0, 0);
            line.enabled = false;
        }
    }

    public void RefreshCurve(Vector3 _velocity, float _timeStep, int _samples)
    {
        if (!line.enabled)
        {
            line.enabled = true;
        }
        Samples = _samples;
        this.initialVelocity = _velocity;
        this.timeStep = _timeStep;
    }

    public void UpdateLineColor(float gradient)
    {
    }
    // Update is called once per frame
    void Update() {
        UpdateLine ();
	}

    void UpdateLine()
    {
        for (int i = 0; i < samples; ++i)
        {
            // The velocity is turned by yRotation about Y before sampling, so point i is the
            // position at time i*timeStep.
            line.SetPosition(i, getPosition(i * timeStep, Quaternion.Euler(0, this.yRotation, 0) * this.initialVelocity, transform.position));
        }
    }

    void ResetLine()
    {
        this.initialVelocity = Vector3.zero;
        if (line != null)
        {
            for (int i = 0; i < samples; ++i)
            {
                line.SetPosition(i, transform.position);
            }
        }
        
    }

    public Vector3 getPosition(float time, Vector3 originalVelocity, Vector3 originalPosition)
    {
        // The gravity term uses gravityModifier*g*t² directly: with g = -9.81, vy = 5 and t = 1,
        // the height gain is -4.41 + 5 = 0.59.
        return new Vector3(
            originalVelocity.x * time + originalPosition.x,
            (gravityModifier * Physics.gravity.y * time * time) + originalVelocity.y * time + originalPosition.y,
            originalVelocity.z * time + originalPosition.z
            );
    }

}
