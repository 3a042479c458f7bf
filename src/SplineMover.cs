/*
 * Moves its object along a Spline at a constant distance rate once started is true. It can
 * optionally turn the object toward its direction of travel, and it raises an arrival event the
 * first time a Once spline reaches its end.
 */
using UnityEngine;

public class SplineMover : MonoBehaviour
{

    public Spline spl;
    public float speed = 1f;
    public float position;

    private Vector3 oldposition;
    public Vector3 speedposition;
    private bool arrivedEnd;
    public bool lookAtFront;

    private bool isMoving = true;

    public bool started;

    // Update is called once per frame
    void Update()
    {
        if (!started)
            return;

        if (spl != null)
        {
            oldposition = transform.position;
            // position is a distance along the spline, so speed is in spline units per second;
            // Loop and PingPong splines fold it back into range themselves.
            position += Time.deltaTime * speed;
            transform.position = spl.GetPosition(position, out arrivedEnd);
            if (!arrivedEnd)
            {
                speedposition = transform.position - oldposition;
                if (lookAtFront)
                {
                    if ((transform.position - oldposition).sqrMagnitude != 0)
                    {
                        // Blending by Time.deltaTime turns the object gradually toward its heading
                        // instead of snapping to it.
                        transform.rotation = Quaternion.Lerp(transform.rotation,
                            Quaternion.LookRotation(transform.position - oldposition, Vector3.up), Time.deltaTime);
                    }
                }
            }
            else if (isMoving && spl.m_type == Spline.SplineType.Once)
            {
                // Clearing isMoving makes the arrival event fire once; ResetPosition sets it again
                // so the event can fire on the next run.
                isMoving = false;
                EventManager.TriggerOnSplineArrivedEnd(new SplineEventArgs() { mover = this, sender = this.gameObject });
            }
        }
    }

    public void ResetPosition()
    {
        position = 0;
        arrivedEnd = false;
        isMoving = true;
    }
}
