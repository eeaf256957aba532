using UnityEngine;

/// <summary>
/// Float helpers.
/// </summary>
static class MathUtil
{
    /// <summary>
    /// Equal within the engine's float tolerance.
    /// </summary>
    public static bool Equal(float a, float b)
    {
        return Mathf.Approximately(a, b);
    }
}
