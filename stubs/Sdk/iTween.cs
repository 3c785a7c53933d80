// Stand-in for the iTween tweening plug-in (a customised copy: GetSmoothPoints is not in stock iTween).
// MoveTo does not animate: the object arrives at once, and the start, update and complete callbacks are sent
// in that order, so no tween is ever left running.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    /// <summary>Stops every running tween. MoveTo finishes before it returns, so none is ever running.</summary>
    public static void Stop()
    {
    }

    /// <summary>Moves target to the last point of "path" (or to "position"), then sends onstart, onupdate and oncomplete.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        object to = args.ContainsKey("path") ? Last(args["path"]) : args["position"];
        if (to is Transform)
            to = ((Transform)to).position;
        if (to is Vector3)
            target.transform.position = (Vector3)to;
        Callback(target, args, "onstart");
        Callback(target, args, "onupdate");
        Callback(target, args, "oncomplete");
    }

    /// <summary>A Catmull-Rom curve through the points, with the given number of steps per span.</summary>
    public static List<Vector3> GetSmoothPoints(Vector3[] points, int segments)
    {
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < points.Length - 1; i++)
        {
            Vector3 p0 = points[i > 0 ? i - 1 : i], p1 = points[i], p2 = points[i + 1];
            Vector3 p3 = points[i + 2 < points.Length ? i + 2 : i + 1];
            for (int s = 0; s < segments; s++)
            {
                float t = (float)s / segments;
                result.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
                    + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t)));
            }
        }
        if (points.Length > 0)
            result.Add(points[points.Length - 1]);
        return result;
    }

    static object Last(object path)
    {
        IList list = (IList)path;
        return list.Count == 0 ? null : list[list.Count - 1];
    }

    static void Callback(GameObject target, Hashtable args, string name)
    {
        string method = args[name] as string;
        if (method == null)
            return;
        GameObject receiver = args[name + "target"] as GameObject ?? target;
        receiver.transform.SendMessage(method, args[name + "params"]);
    }
}
