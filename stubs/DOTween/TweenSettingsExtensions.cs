// Small stand-in replacement for the DOTween library (the real one is a Unity plug-in not served
// here): the chained settings (ease, loops, delay, relative, id, look-ahead, callbacks) and the
// controls (kill, pause, play) of a tween.
namespace DG.Tweening
{
    /// <summary>Settings chained onto a new tween; each returns the tween itself.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseKind = ease;
            return t;
        }

        /// <summary>Plays the tween loops times (-1: forever), each loop as loopType says.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.Loops = loops == 0 ? 1 : loops;
            t.LoopKind = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        /// <summary>The end value is added to the start value the tween finds when it starts.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.IsRelative = true;
            return t;
        }

        /// <summary>An id that DOTween.Kill and DOKill can find the tween by.</summary>
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.Id = id;
            return t;
        }

        /// <summary>A path tween turns its transform to look at the path lookAhead (0..1) further on.</summary>
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tweener
        {
            t.LookAhead = lookAhead;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.CompleteCallback = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.UpdateCallback = action;
            return t;
        }
    }

    /// <summary>Controls of a running tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good; with complete it first jumps to the end and calls back.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.IsPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.IsPlaying = true;
            return t;
        }
    }
}
