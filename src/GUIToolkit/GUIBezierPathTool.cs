using UnityEngine;

namespace GUIToolkit
{
    public static class GUIBezierPathTool
    {
        /// <summary>
        /// Points along the quadratic Bezier through {start, control, end}: segments points after
        /// start, evenly spaced in t, the last one exactly at end. Used as move waypoints.
        /// </summary>
        public static Vector3[] bezierPathForPoints(Vector3[] points, int segments)
        {
            Vector3 start = points[0], control = points[1], end = points[2];
            if (segments < 1)
                segments = 1;
            Vector3[] path = new Vector3[segments];
            for (int i = 1; i <= segments; i++)
            {
                float t = (float)i / segments;
                float u = 1 - t;
                path[i - 1] = start * (u * u) + control * (2 * u * t) + end * (t * t);
            }
            path[segments - 1] = end;
            return path;
        }
    }
}
