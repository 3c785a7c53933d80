using UnityEngine;

/// <summary>
/// Draws a smooth line through points on a LineRenderer. Each stretch between two neighbouring
/// points is a Catmull-Rom curve cut into the given number of segments, so the line passes through
/// every point.
/// </summary>
public class Bezier
{
    private LineRenderer line;
    private int segments;

    public Bezier(LineRenderer line, int segments)
    {
        this.line = line;
        this.segments = segments;
    }

    /// <summary>
    /// Replaces the line's positions with the curve. A single point gives a one-point line.
    /// </summary>
    public void DrawPathHelper(Vector3[] points)
    {
        if (points.Length < 2)
        {
            line.positionCount = points.Length;
            line.SetPositions(points);
            return;
        }

        Vector3[] path = new Vector3[(points.Length - 1) * segments + 1];
        for (int i = 0; i < points.Length - 1; i++)
        {
            // The end points stand in for the missing neighbours at both ends of the path.
            Vector3 p0 = points[Mathf.Max(i - 1, 0)];
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p3 = points[Mathf.Min(i + 2, points.Length - 1)];
            for (int j = 0; j < segments; j++)
            {
                path[i * segments + j] = GetPoint(p0, p1, p2, p3, (float)j / segments);
            }
        }
        path[path.Length - 1] = points[points.Length - 1];

        line.positionCount = path.Length;
        line.SetPositions(path);
    }

    /// <summary>
    /// The point at t (0 to 1) on the curve from p1 to p2, shaped by p0 and p3.
    /// </summary>
    private Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        Vector3 a = p1 * 2f;
        Vector3 b = p2 - p0;
        Vector3 c = p0 * 2f - p1 * 5f + p2 * 4f - p3;
        Vector3 d = p1 * 3f - p0 - p2 * 3f + p3;
        return (a + b * t + c * t2 + d * t3) * 0.5f;
    }
}
