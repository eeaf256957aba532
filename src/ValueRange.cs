using System;

/// <summary>
/// A band from begin to end that maps to value, set in the inspector (for example a population
/// band whose value is the city level). Both ends are inside the band, so bands that share a
/// bound (0..1000, 1000..2000) leave no gap, and the first band that matches wins at the shared
/// bound. A new ValueRange is 0..0 with value 0, which callers read as "no such band".
/// </summary>
[Serializable]
class ValueRange
{
    public float begin;
    public float end;
    public float value;

    public bool InRange(float x)
    {
        return x >= begin && x <= end;
    }
}
