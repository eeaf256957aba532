// Replacement for HOTween 1.x (Holoville): the enums the game names.
namespace Holoville.HOTween
{
    /// <summary>The easing equations; each is written out in Core/Easing.cs.</summary>
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInOutQuart,
        EaseInQuint,
        EaseOutQuint,
        EaseInOutQuint,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCirc,
        EaseOutCirc,
        EaseInOutCirc,
        EaseInElastic,
        EaseOutElastic,
        EaseInOutElastic,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseInBounce,
        EaseOutBounce,
        EaseInOutBounce,
    }

    /// <summary>Restart jumps back to the start, Yoyo plays every other loop backwards, Incremental
    /// carries on from where the last loop ended.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum TweenType
    {
        To,
        From,
    }

    /// <summary>How a path joins its points: straight lines or a Catmull-Rom curve.</summary>
    public enum PathType
    {
        Linear,
        Curved,
    }
}
