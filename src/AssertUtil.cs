using System;

/// <summary>
/// Debug checks. A failed assert throws, so the code after it does not run; the engine logs the
/// exception and goes on with the next frame.
/// </summary>
static class AssertUtil
{
    public static void Assert(bool condition)
    {
        Assert(condition, "assertion failed");
    }

    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            throw new InvalidOperationException(message);
        }
    }
}
