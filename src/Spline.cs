/*
 * Builds a path through editable points and samples positions on it by distance. BuildSegments
 * first sets each point's handles according to its type. It then turns every consecutive pair of
 * points, plus the closing pair for a loop, into a segment: straight if both ends are corners,
 * otherwise split into m_numsteps straight chords along a cubic Bézier. Segments and chords store
 * cumulative length ranges, which GetPosition searches after folding the distance by spline type.
 * BuildSegments must run again after points change, because sampling reads only the cached
 * segments.
 */
using UnityEngine;

public class Spline : MonoBehaviour
{
    /// <summary>
    /// Controls how GetPosition treats distances outside [0, m_totlength]. Once clamps and reports
    /// the end, Loop wraps and adds a closing segment from the last point to the first, and
    /// PingPong reflects back and forth.
    /// </summary>
    public enum SplineType
    {
        Once,
        Loop,
        PingPong
    }

    /// <summary>
    /// Decides how BuildSegments sets a point's handles: Corner clears them, Smooth derives them
    /// from the neighbouring points, Bezier mirrors m_control1 into m_control2, and BezierCorner
    /// keeps both as edited.
    /// </summary>
    public enum SplinePointType
    {
        Corner,
        Smooth,
        Bezier,
        BezierCorner
    }

    /// <summary>
    /// A piece of the path with its end positions in the spline's local space and its cumulative
    /// distance range from the spline start. Curved segments hold their chords in m_subsegments;
    /// straight segments and chords leave it null.
    /// </summary>
    [System.Serializable]
    public class SplineSegment
    {
        public Vector3 m_startpos;
        public Vector3 m_endpos;
        public float m_startlen;
        public float m_endlen;

        public SplineSegment[] m_subsegments;
    }

    [System.Serializable]
    public class SplinePoint
    {
        public SplinePoint(Vector3 p, Vector3 c1, Vector3 c2, SplinePointType t)
        {
            m_point = p;
            m_control1 = c1;
            m_control2 = c2;
            m_type = t;
        }

        public Vector3 m_point;
        /// <summary>
        /// Handles are offsets from m_point, not absolute positions: m_control1 shapes the curve
        /// arriving at the point and m_control2 the curve leaving it.
        /// </summary>
        public Vector3 m_control1;
        public Vector3 m_control2;
        public SplinePointType m_type;
    }
    public System.Collections.Generic.List<SplinePoint> m_points =
    new System.Collections.Generic.List<SplinePoint>();

    public SplineType m_type;
    public float m_totlength;
    public SplineSegment[] m_segments;
    public bool followCamera = true;

    //to insure smooth curve same segment count for curve
    public int m_numsteps = 4;
    private int second;
    private int Segment;

    // Use this for initialization
    void Start()
    {

    }

    public void BuildSegments()
    {
        int i, ibefore, iafter, numsegs;
        SplinePoint spt1 = null, spt2 = null, spik = null;

        // With fewer than two points there is nothing to connect, so m_segments is cleared and
        // GetPosition then returns the transform's origin.
        if (m_points.Count < 2)
        {
            m_segments = null;
            return;
        }
        // A loop needs one segment more than an open spline: 4 points give 4 segments when looping
        // and 3 otherwise.
        if (m_type == SplineType.Loop)
        {
            numsegs = m_points.Count;
        }
        else
        {
            numsegs = m_points.Count - 1;
        }

        for (i = 0; i < m_points.Count; i++)
        {
            spt1 = m_points[i];

            switch (spt1.m_type)
            {
                case SplinePointType.Corner:
                    //no control
                    spt1.m_control1 = Vector3.zero;
                    spt1.m_control2 = Vector3.zero;
                    break;
                case SplinePointType.Bezier:
                    //bezier corner the handles doesn works independent
                    spt1.m_control2 = -spt1.m_control1;
                    break;
                case SplinePointType.BezierCorner:
                    break;
                case SplinePointType.Smooth:
                    if (m_type == SplineType.Loop)
                    {
                        // In a loop the neighbours wrap around, so the first point uses the last
                        // as its predecessor and the last point uses the first as its successor.
                        if (i == 0)
                        {
                            iafter = i + 1;
                            ibefore = m_points.Count - 1;
                        }
                        else if (i == m_points.Count - 1)
                        {
                            iafter = 0;
                            ibefore = i - 1;
                        }
                        else
                        {
                            iafter = i + 1;
                            ibefore = i - 1;
                        }
                        spt2 = m_points[iafter];
                        spik = m_points[ibefore];
                        // The handle is a quarter of the vector from the previous point to the
                        // next, so the tangent follows the neighbours' direction; e.g. previous
                        // (0,0,0) and next (4,0,0) give m_control2 (1,0,0) and m_control1
                        // (-1,0,0).
                        spt1.m_control2 = -(spik.m_point - spt2.m_point) * 0.25f;
                        spt1.m_control1 = -spt1.m_control2;
                    }
                    else
                    {
                        // On an open spline the first and last points have only one neighbour, so
                        // a Smooth endpoint gets zero handles.
                        if (i == 0)
                        {
                            spt1.m_control1 = Vector3.zero;
                            spt1.m_control2 = Vector3.zero;
                        }
                        else if (i == m_points.Count - 1)
                        {
                            spt1.m_control1 = Vector3.zero;
                            spt1.m_control2 = Vector3.zero;
                        }
                        else
                        {
                            iafter = i + 1;
                            ibefore = i - 1;

                            spt2 = m_points[iafter];
                            spik = m_points[ibefore];
                            spt1.m_control2 = -(spik.m_point - spt2.m_point) * 0.25f;
                            spt1.m_control1 = -spt1.m_control2;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        m_segments = new SplineSegment[numsegs];
        // Reset before building, because BuildSegment adds each segment's length to m_totlength in
        // call order, which is what makes the stored ranges cumulative.
        m_totlength = 0;
        spt1 = null;
        i = 0;
        int isub = 0;
        for (; i < m_points.Count; i++)
        {
            spt2 = m_points[i];
            if (i > 0)
            {
                m_segments[isub] = new SplineSegment();
                BuildSegment(m_segments[isub], spt1, spt2);
                isub++;
            }

            spt1 = spt2;
        }

        //loop from end to start
        if (m_type == SplineType.Loop)
        {
            spt2 = m_points[0];
            m_segments[isub] = new SplineSegment();
            BuildSegment(m_segments[isub], spt1, spt2);
        }
    }

    /// <summary>
    /// Records the segment's length range while growing m_totlength. A curve is measured as the sum
    /// of its chord lengths, which is at most its true length.
    /// </summary>
    protected void BuildSegment(SplineSegment ss, SplinePoint spt1, SplinePoint spt2)
    {
        ss.m_startpos = spt1.m_point;
        ss.m_endpos = spt2.m_point;
        ss.m_startlen = m_totlength;
        //lineal segment
        if (spt1.m_type == SplinePointType.Corner && spt2.m_type == SplinePointType.Corner)
        {
            ss.m_subsegments = null;
            m_totlength += (ss.m_endpos - ss.m_startpos).magnitude;
        }
        //curve beizier smooth
        else
        {
            ss.m_subsegments = new SplineSegment[m_numsteps];
            for (int i = 0; i < m_numsteps; i++)
            {

                SplineSegment subs = new SplineSegment();
                subs.m_subsegments = null;
                subs.m_startlen = m_totlength;
                // Chord i runs from the curve sample at i/m_numsteps to the sample at
                // (i+1)/m_numsteps, so with m_numsteps 4 the samples fall at 0, 0.25, 0.5, 0.75
                // and 1.
                subs.m_startpos = GetBezierPoint(spt1, spt2, i);
                subs.m_endpos = GetBezierPoint(spt1, spt2, i + 1);
                m_totlength += (subs.m_endpos - subs.m_startpos).magnitude;
                subs.m_endlen = m_totlength;
                ss.m_subsegments[i] = subs;
            }
        }
        ss.m_endlen = m_totlength;
    }

    /// <summary>
    /// Evaluates the cubic Bézier from spt1 to spt2 at parameter segidx/m_numsteps, using spt1's
    /// outgoing handle and spt2's incoming handle as the inner control points.
    /// </summary>
    protected Vector3 GetBezierPoint(SplinePoint spt1, SplinePoint spt2, int segidx)
    {
        Vector3 ret = Vector3.zero;

        if (segidx == 0)
        {
            ret = spt1.m_point;
        }
        else if (segidx == m_numsteps)
        {
            ret = spt2.m_point;
        }
        else
        {
            Vector3 c0 = spt1.m_point + spt1.m_control2;
            Vector3 c1 = spt2.m_point + spt2.m_control1;
            float u = (segidx) / (float)m_numsteps;
            float ui = 1 - u;
            ret = ui * ui * ui * spt1.m_point +
                3 * ui * ui * u * c0 +
                3 * ui * u * u * c1 +
                u * u * u * spt2.m_point;
        }
        return ret;
    }

    void OnDrawGizmosSelected()
    {
        // Segment positions are local, so this matrix maps them into world space, as GetPosition
        // does.
        Gizmos.matrix = transform.localToWorldMatrix;
        if (m_segments == null || m_segments.Length == 0)
        {
            Gizmos.DrawIcon(transform.position, "Spline.png");
        }
        else
        {

            SplineSegment seg = null;
            SplineSegment subs = null;

            for (int i = 0; i < m_segments.Length; i++)
            {
                seg = m_segments[i];
                if (seg.m_subsegments == null || seg.m_subsegments.Length == 0)
                {
                    Gizmos.color = new Color(1, 0, 0, 1);
                    Gizmos.DrawLine(seg.m_startpos, seg.m_endpos);
                }
                else
                {
                    for (int j = 0; j < seg.m_subsegments.Length; j++)
                    {
                        subs = seg.m_subsegments[j];
                        // Alternating red and pink makes the individual chords of a curved segment
                        // visible while the object is selected.
                        if (j % 2 == 0)
                        {
                            Gizmos.color = new Color(1, 0, 0, 1);
                        }
                        else
                        {
                            Gizmos.color = new Color(1, 0.5f, 0.5f, 1);
                        }
                        Gizmos.DrawLine(subs.m_startpos, subs.m_endpos);
                    }
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;

        if (m_segments == null || m_segments.Length == 0)
        {
            Gizmos.DrawIcon(transform.position, "Spline.png");
        }
        else
        {

            SplineSegment seg = null;
            SplineSegment subs = null;

            for (int i = 0; i < m_segments.Length; i++)
            {
                seg = m_segments[i];
                if (seg.m_subsegments == null || seg.m_subsegments.Length == 0)
                {
                    Gizmos.DrawLine(seg.m_startpos, seg.m_endpos);
                }
                else
                {
                    for (int j = 0; j < seg.m_subsegments.Length; j++)
                    {
                        subs = seg.m_subsegments[j];
                        Gizmos.DrawLine(subs.m_startpos, subs.m_endpos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the world position at distance pos from the first point, in the spline's local
    /// units. arrivedEnd is set only for a Once spline that has reached m_totlength; Loop and
    /// PingPong distances are folded back into range first.
    /// </summary>
    public Vector3 GetPosition(float pos, out bool arrivedEnd)
    {
        arrivedEnd = false;

        Vector3 ret = Vector3.zero;
        SplineSegment seg = null;
        bool found = false;
        float seglen;
        float u;

        SplineSegment[] segarr = m_segments;
        if (m_segments != null)
        {
            pos = CorrectPosition(pos);


            // Distances at or below zero map to the first point; this case is needed because
            // FindSegment's ranges exclude their start, so 0 would match no segment.
            if (pos <= 0)
            {
                ret = m_segments[0].m_startpos;
            }
            else if (pos >= m_totlength)
            {
                ret = m_segments[m_segments.Length - 1].m_endpos;
                if (m_type == SplineType.Once)
                {
                    arrivedEnd = true;
                }
            }
            else
            {
                // Descends from the top-level segments into their chords until it reaches a
                // segment without subsegments, which is the chord containing pos.
                while (!found)
                {
                    seg = FindSegment(segarr, pos);
                    if (seg != null)
                    {
                        if (seg.m_subsegments == null || seg.m_subsegments.Length == 0)
                        {
                            found = true;
                        }
                        else
                        {
                            segarr = seg.m_subsegments;
                        }
                    }
                }

                seglen = seg.m_endlen - seg.m_startlen;

                // Two coincident points give a zero-length segment; returning its end avoids
                // dividing by zero.
                if (seglen == 0)
                {
                    ret = seg.m_endpos;
                }
                else
                {
                    // Linear interpolation inside the chord: a chord from 2.0 to 3.0 with pos 2.25
                    // gives u 0.25.
                    u = (pos - seg.m_startlen) / seglen;
                    ret = seg.m_startpos + (seg.m_endpos - seg.m_startpos) * u;
                }
            }
        }

        return transform.localToWorldMatrix.MultiplyPoint(ret);
    }

    /// <summary>
    /// Folds pos into [0, m_totlength] according to the type. Once is returned unchanged so
    /// GetPosition can clamp it. With m_totlength 10, Loop maps 13 to 3, and PingPong maps 13 to 7
    /// and -13 to 7.
    /// </summary>
    private float CorrectPosition(float pos)
    {
        switch (m_type)
        {
            case SplineType.Loop:
                if (pos < 0)
                {
                    int p = (int)(-pos / m_totlength) + 1;
                    pos += (p * m_totlength);
                }
                else if (pos >= m_totlength)
                {
                    int p = (int)(pos / m_totlength);
                    pos -= (p * m_totlength);
                }
                break;
            case SplineType.PingPong:
                if (pos < 0)
                {
                    int p = (int)(-pos / m_totlength) + 1;

                    if (p % 2 == 0)
                    {
                        pos += (p * m_totlength);
                    }
                    else
                    {
                        pos = m_totlength - (pos + p * m_totlength);
                    }
                }
                else if (pos >= m_totlength)
                {
                    int p = (int)(pos / m_totlength);
                    if (p % 2 == 0)
                    {
                        pos -= (p * m_totlength);
                    }
                    else
                    {
                        pos = m_totlength - (pos - p * m_totlength);
                    }
                }
                break;
        }
        return pos;
    }

    /// <summary>
    /// Returns the first entry whose range (m_startlen, m_endlen] contains pos, or null if none
    /// does. A pos equal to a boundary belongs to the segment that ends there.
    /// </summary>
    private SplineSegment FindSegment(SplineSegment[] ssarr, float pos)
    {
        SplineSegment ret = null;
        for (int i = 0; i < ssarr.Length; i++)
        {
            if (pos > ssarr[i].m_startlen && pos <= ssarr[i].m_endlen)
            {
                ret = ssarr[i];
                if (ssarr.Length == m_segments.Length)
                {
                    Segment = i;
                }
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Same lookup as FindSegment on the top-level segments, returning the index, or -1 when pos
    /// lies outside every range, including pos 0.
    /// </summary>
    public int FindSegmentIdx(float pos)
    {
        int ret = -1;
        for (int i = 0; i < m_segments.Length; i++)
        {
            if (pos > m_segments[i].m_startlen && pos <= m_segments[i].m_endlen)
            {
                ret = i;
                if (m_segments.Length == m_segments.Length)
                {
                    Segment = i;
                }
                break;
            }
        }
        return ret;
    }
}
