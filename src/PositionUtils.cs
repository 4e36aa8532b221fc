/*
 * Averages a list of world positions into one point.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PositionUtils
{
    /// <summary>
    /// The average of the targets.
    /// </summary>
    public static Vector3 GetMiddlePointOfTargets(List<Vector3> targets)
    {
        Vector3 sum = Vector3.zero;
        foreach (Vector3 target in targets)
        {
            sum += target;
        }
        // For (0, 0, 0) and (2, 0, 4) the sum is (2, 0, 4) and the result is (1, 0, 2); an empty
        // list divides the zero sum by zero and gives NaN components.
        return sum / targets.Count;
    }
}
