// Small stand-in replacement for the DOTween library (the real one is a Unity plug-in not served
// here): the option enums the game passes, and the getter/setter delegates of DOTween.To.
namespace DG.Tweening
{
    /// <summary>Easing curves (the default for tweeners is OutQuad).</summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutQuad,
        InCirc,
        OutBack
    }

    /// <summary>How a looping tween starts its next loop.</summary>
    public enum LoopType
    {
        /// <summary>Every loop plays from the start again.</summary>
        Restart,
        /// <summary>Every other loop plays backwards.</summary>
        Yoyo
    }

    /// <summary>How rotation tweens travel.</summary>
    public enum RotateMode
    {
        /// <summary>The shortest way to the target rotation.</summary>
        Fast,
        /// <summary>Through the euler angles as given, so more than 360 degrees turn fully.</summary>
        FastBeyond360
    }

    /// <summary>The curve a path tween follows through its points.</summary>
    public enum PathType
    {
        CatmullRom
    }

    /// <summary>The space a path tween moves in.</summary>
    public enum PathMode
    {
        Full3D
    }

    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
