/*
 * Checks whether a layer's bit is set in a mask.
 */
using UnityEngine;

public static class Tools
{
    public static bool MatchWith(this LayerMask layerMask, int layer) => ((1 << layer) & layerMask) != 0;
}
