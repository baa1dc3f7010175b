// Stand-in for iTween (the tweening library): its easing functions, as the game asks for them by EaseType.
using System;

public class iTween
{
    /// Where a value stands between start and end when the given share (0 to 1) of the time has passed.
    public delegate float EasingFunction(float start, float end, float value);

    public enum EaseType
    {
        linear,
        easeInOutCubic
    }

    public static EasingFunction GetEasingFunction(EaseType easeType)
    {
        switch (easeType)
        {
            case EaseType.linear: return linear;
            case EaseType.easeInOutCubic: return easeInOutCubic;
            default: throw new ArgumentOutOfRangeException("easeType", easeType, null);
        }
    }

    static float linear(float start, float end, float value)
    {
        return start + (end - start) * value;
    }

    static float easeInOutCubic(float start, float end, float value)
    {
        value /= .5f;
        end -= start;
        if (value < 1) return end * 0.5f * value * value * value + start;
        value -= 2;
        return end * 0.5f * (value * value * value + 2) + start;
    }
}
