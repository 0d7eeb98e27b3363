/*
 * Floors through Mathf, so -1.5 becomes -2 rather than -1.
 */
using UnityEngine;

public static class FloatExtensions
{
    public static int ToFloorInt( this float num )
    {
        return Mathf.FloorToInt( num );
    }
}
