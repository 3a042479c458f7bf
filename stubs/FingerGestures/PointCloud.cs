// Stand-in for the FingerGestures asset's point-cloud gestures (PointCloudRegognizer, PointCloudGestureTemplate): a plain working replacement (a $P-style point-cloud matcher) so the game's code runs; not the asset's code.
using System.Collections.Generic;
using UnityEngine;

public class PointCloudGestureTemplate : Object
{
    public List<Vector2> Points = new List<Vector2>();
    public List<int> Strokes = new List<int>();   // stroke id of each point

    public void AddPoint(int stroke, Vector2 p) { Strokes.Add(stroke); Points.Add(p); }
    public void AddPoint(int stroke, float x, float y) { AddPoint(stroke, new Vector2(x, y)); }
}

public class PointCloudRegognizer : GestureRecognizerTS<PointCloudGesture>
{
    public List<PointCloudGestureTemplate> Templates = new List<PointCloudGestureTemplate>();
    public float MinMatchScore = 0.5f;

    const int N = 32;
    const float ScoreRange = 0.3f;   // a mean matched distance this large (in unit-box units) scores 0

    public PointCloudRegognizer() { EventMessageName = "OnCustomGesture"; }

    internal void Recognize(List<Vector2> points)
    {
        Vector2[] cloud = Normalize(points, null);
        PointCloudGestureTemplate best = null;
        float bestScore = 0f;
        foreach (PointCloudGestureTemplate t in Templates)
        {
            if (t == null || t.Points.Count == 0) continue;
            float score = Mathf.Max(0f, 1f - GreedyMatch(cloud, Normalize(t.Points, t.Strokes)) / ScoreRange);
            if (best == null || score > bestScore) { best = t; bestScore = score; }
        }
        if (best == null || bestScore < MinMatchScore) return;
        PointCloudGesture g = FingerGestures.Fill(this, new PointCloudGesture(), points[0], points[points.Count - 1],
            GestureRecognitionState.Recognized, 0f);
        g.RecognizedTemplate = best;
        g.MatchScore = bestScore;
        Raise(g);
    }

    // Resample to N points along each stroke, scale uniformly into the unit box, centre on the origin.
    static Vector2[] Normalize(List<Vector2> points, List<int> strokes)
    {
        List<Vector2> pts = new List<Vector2>(points);
        List<int> ids = strokes != null ? new List<int>(strokes) : new List<int>(new int[pts.Count]);
        float length = 0f;
        for (int i = 1; i < pts.Count; i++)
            if (ids[i] == ids[i - 1]) length += Vector2.Distance(pts[i - 1], pts[i]);
        float interval = length / (N - 1), walked = 0f;
        List<Vector2> res = new List<Vector2> { pts[0] };
        for (int i = 1; i < pts.Count && res.Count < N; i++)
        {
            if (ids[i] != ids[i - 1]) continue;   // no path between two strokes
            float d = Vector2.Distance(pts[i - 1], pts[i]);
            if (d > 0f && walked + d >= interval)
            {
                Vector2 q = pts[i - 1] + (pts[i] - pts[i - 1]) * ((interval - walked) / d);
                res.Add(q);
                pts.Insert(i, q);
                ids.Insert(i, ids[i]);
                walked = 0f;
            }
            else walked += d;
        }
        while (res.Count < N) res.Add(pts[pts.Count - 1]);

        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (Vector2 p in res)
        {
            minX = Mathf.Min(minX, p.x); minY = Mathf.Min(minY, p.y);
            maxX = Mathf.Max(maxX, p.x); maxY = Mathf.Max(maxY, p.y);
        }
        float size = Mathf.Max(maxX - minX, maxY - minY);
        if (size <= 0f) size = 1f;
        Vector2 centre = Vector2.zero;
        for (int i = 0; i < N; i++) { res[i] = new Vector2((res[i].x - minX) / size, (res[i].y - minY) / size); centre += res[i]; }
        centre /= N;
        for (int i = 0; i < N; i++) res[i] -= centre;
        return res.ToArray();
    }

    // Greedy cloud matching from several starting points, both ways; the mean weighted distance.
    static float GreedyMatch(Vector2[] a, Vector2[] b)
    {
        int step = Mathf.Max(1, Mathf.FloorToInt(Mathf.Sqrt(N)));
        float min = float.MaxValue;
        for (int i = 0; i < N; i += step)
            min = Mathf.Min(min, Mathf.Min(CloudDistance(a, b, i), CloudDistance(b, a, i)));
        return min / ((N + 1) / 2f);   // the weights sum to (N+1)/2
    }

    static float CloudDistance(Vector2[] a, Vector2[] b, int start)
    {
        bool[] matched = new bool[N];
        float sum = 0f;
        for (int k = 0; k < N; k++)
        {
            Vector2 p = a[(start + k) % N];
            int index = -1;
            float best = float.MaxValue;
            for (int j = 0; j < N; j++)
            {
                if (matched[j]) continue;
                float d = Vector2.Distance(p, b[j]);
                if (d < best) { best = d; index = j; }
            }
            matched[index] = true;
            sum += (1f - (float)k / N) * best;
        }
        return sum;
    }
}
