/*
 * Float extension methods that map a value linearly from one range to another.
 */
using UnityEngine;

public static class HelperMethods
{

    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        // Example: 5 mapped from 0..10 to 100..200 gives 0.5 * 100 + 100 = 150; equal from1 and
        // to1 divide by zero, which for floats gives infinity or NaN.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    public static float Remap01(this float value, float from2,  float to2)
    {
        // Assumes a source range of 0..1, so 0.25 mapped to 10..20 gives 12.5.
        return (value) / (1) * (to2 - from2) + from2;
    }

}
