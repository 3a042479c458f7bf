/*
 * Sets this object's x scale from an AnimationCurve evaluated at the screen aspect ratio. This
 * runs once on Awake, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SelbevelQuads : MonoBehaviour
{
    public Transform t;
    public AnimationCurve curve;

    private void Reset()
    {
        t = gameObject.GetComponent<Transform>();
    }

    void Awake()
    {
        Rescale();
    }

    void Rescale()
    {
        // For example, a 1920x1080 screen feeds about 1.778 into the curve.
        t.localScale = new Vector3(curve.Evaluate((float)Screen.width / (float)Screen.height), t.localScale.y, t.localScale.z);
    }
}
