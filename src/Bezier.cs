using UnityEngine;

/// <summary>
/// Draws a smooth line through points on a LineRenderer: the same curve through every point that
/// LineDrawer takes from iTween.GetSmoothPoints, cut into the given number of segments a stretch.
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
        Vector3[] path = iTween.GetSmoothPoints(points, segments).ToArray();
        line.positionCount = path.Length;
        line.SetPositions(path);
    }
}
