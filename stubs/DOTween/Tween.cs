// Small stand-in replacement for the DOTween library (the real one is a Unity plug-in not served
// here): the tween base with its timing (delay, loops, ease, pause) and callbacks, the value
// tweener and the sequence that plays appended tweens one after another.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>A running animation: waits out its delay, plays its loops, calls back.</summary>
    public abstract class Tween
    {
        internal object Target;
        internal object Id;
        internal float Duration;
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal Ease EaseKind = Ease.OutQuad;
        internal bool IsRelative;
        internal bool IgnoreTimeScale;
        internal bool IsPlaying = true;
        internal bool IsKilled;
        internal bool IsNested;
        internal TweenCallback CompleteCallback;
        internal TweenCallback UpdateCallback;
        internal bool Started;
        private bool _atEnd;
        private float _position;

        /// <summary>Delay plus all loops; infinite for endless loops.</summary>
        internal float FullDuration
        {
            get { return Loops < 0 ? float.PositiveInfinity : Delay + Duration * Loops; }
        }

        internal bool IsFinished
        {
            get { return Loops >= 0 && _position >= FullDuration; }
        }

        /// <summary>True once the object the tween animates has been destroyed.</summary>
        internal bool TargetDestroyed
        {
            get { return Target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Reads the start values (once, when the delay is over).</summary>
        protected abstract void Startup();

        /// <summary>Sets the animated value at t (0 start, 1 end; an ease may overshoot).</summary>
        protected abstract void Apply(float t);

        internal void Advance(float deltaTime)
        {
            GoTo(_position + deltaTime);
        }

        /// <summary>Moves to the given time since the tween began (delay included).</summary>
        internal void GoTo(float position)
        {
            _position = position;
            if (IsKilled)
            {
                return;
            }
            if (TargetDestroyed)
            {
                IsKilled = true;
                return;
            }
            if (position < Delay)
            {
                _atEnd = false;
                return;
            }
            if (!Started)
            {
                Started = true;
                Startup();
            }
            float time = position - Delay;
            bool end = Duration <= 0f || (Loops >= 0 && time >= Duration * Loops);
            int loop;
            float local;
            if (end)
            {
                loop = Math.Max(Loops, 1) - 1;
                local = 1f;
            }
            else
            {
                loop = (int)(time / Duration);
                local = (time - loop * Duration) / Duration;
            }
            if (LoopKind == LoopType.Yoyo && loop % 2 == 1)
            {
                local = 1f - local;
            }
            Apply(EaseCurve.Evaluate(EaseKind, local));
            if (IsKilled)
            {
                return;
            }
            if (UpdateCallback != null)
            {
                UpdateCallback();
            }
            if (!end)
            {
                _atEnd = false;
            }
            else if (!_atEnd && !IsKilled)
            {
                _atEnd = true;
                if (CompleteCallback != null)
                {
                    CompleteCallback();
                }
            }
        }

        /// <summary>Stops the tween for good, after jumping to its end (calling back) if complete.</summary>
        internal void DoKill(bool complete)
        {
            if (IsKilled)
            {
                return;
            }
            if (complete && Loops >= 0)
            {
                GoTo(FullDuration);
            }
            IsKilled = true;
        }
    }

    /// <summary>A tween of one value: reads its start at startup, then sets eased values.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Tweener, Action<float>> _setup;
        private Action<float> _apply;
        internal float LookAhead = -1f;

        internal Tweener(object target, float duration, Func<Tweener, Action<float>> setup)
        {
            Target = target;
            Duration = duration;
            _setup = setup;
        }

        protected override void Startup()
        {
            _apply = _setup(this);
        }

        protected override void Apply(float t)
        {
            _apply(t);
        }
    }

    /// <summary>Plays its appended tweens one after another on its own timeline.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _children = new List<Tween>();
        private readonly List<float> _offsets = new List<float>();

        internal Sequence()
        {
            EaseKind = Ease.Linear;
        }

        /// <summary>Adds a tween to the end of the sequence; it no longer runs on its own.</summary>
        public Sequence Append(Tween t)
        {
            t.IsNested = true;
            _offsets.Add(Duration);
            _children.Add(t);
            Duration += t.FullDuration;
            return this;
        }

        protected override void Startup()
        {
        }

        protected override void Apply(float t)
        {
            float time = t * Duration;
            for (int i = 0; i < _children.Count; i++)
            {
                Tween child = _children[i];
                if (time >= _offsets[i] || child.Started)
                {
                    child.GoTo(Math.Min(Math.Max(time - _offsets[i], 0f), child.FullDuration));
                }
            }
        }
    }

    /// <summary>The easing curves: map linear progress 0..1 to eased progress.</summary>
    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                default:
                    return t;
            }
        }
    }
}
