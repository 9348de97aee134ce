using System;
using UnityEngine;

/// <summary>
/// Layout of the letter wheel: item positions on the unit circle.
/// </summary>
public static class RoundPositionCalculator
{
    /// <summary>
    /// n evenly spaced points on the unit circle, the first at the top, going clockwise.
    /// </summary>
    public static Vector2[] positionForItemCount(int n)
    {
        Vector2[] positions = new Vector2[Math.Max(n, 0)];
        for (int i = 0; i < positions.Length; i++)
        {
            double angle = Math.PI / 2 - 2 * Math.PI * i / n;
            positions[i] = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        return positions;
    }
}
