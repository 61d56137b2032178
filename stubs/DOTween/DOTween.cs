// Small stand-in replacement for the DOTween library (the real one is a Unity plug-in not served
// here): the DOTween and DOVirtual entry points, and the hidden component that advances every
// live tween on the engine's frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Generic tweens, sequences and killing by target or id.</summary>
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenFactory.FloatTo(null, () => getter(), x => setter(x), endValue, duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenFactory.Create(null, duration, tw =>
            {
                int start = getter();
                int end = tw.IsRelative ? start + endValue : endValue;
                return t => setter((int)Math.Round(start + (end - start) * t));
            });
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            DOTweenComponent.Add(s);
            return s;
        }

        /// <summary>Kills every tween whose target or id is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTweenComponent.Live())
            {
                if (Matches(t, targetOrId))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static int Pause(object targetOrId, bool play)
        {
            int count = 0;
            foreach (Tween t in DOTweenComponent.Live())
            {
                if (Matches(t, targetOrId) && t.IsPlaying != play)
                {
                    t.IsPlaying = play;
                    count++;
                }
            }
            return count;
        }

        private static bool Matches(Tween t, object targetOrId)
        {
            return targetOrId != null && (ReferenceEquals(t.Target, targetOrId) || Equals(t.Id, targetOrId));
        }
    }

    /// <summary>Tweens that animate no object: a delayed call and a plain float.</summary>
    public static class DOVirtual
    {
        /// <summary>Calls back once the delay has passed (in real time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener tw = TweenFactory.Create(null, delay, _ => t => { });
            tw.EaseKind = Ease.Linear;
            tw.IgnoreTimeScale = ignoreTimeScale;
            tw.CompleteCallback = callback;
            return tw;
        }

        /// <summary>Tweens a float from one value to another, handing each value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return TweenFactory.Create(null, duration, _ => t => onVirtualUpdate(from + (to - from) * t));
        }
    }

    /// <summary>Builds tweeners and registers them with the frame loop.</summary>
    internal static class TweenFactory
    {
        internal static Tweener Create(object target, float duration, Func<Tweener, Action<float>> setup)
        {
            Tweener tw = new Tweener(target, duration, setup);
            DOTweenComponent.Add(tw);
            return tw;
        }

        internal static Tweener FloatTo(object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return Create(target, duration, tw =>
            {
                float start = get();
                float end = tw.IsRelative ? start + endValue : endValue;
                return t => set(start + (end - start) * t);
            });
        }

        internal static Tweener Vector3To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping)
        {
            return Create(target, duration, tw =>
            {
                Vector3 start = get();
                Vector3 end = tw.IsRelative ? start + endValue : endValue;
                return t =>
                {
                    Vector3 v = Vector3.LerpUnclamped(start, end, t);
                    set(snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
                };
            });
        }

        internal static Tweener Vector2To(object target, Func<Vector2> get, Action<Vector2> set, Vector2 endValue, float duration, bool snapping)
        {
            return Create(target, duration, tw =>
            {
                Vector2 start = get();
                Vector2 end = tw.IsRelative ? new Vector2(start.x + endValue.x, start.y + endValue.y) : endValue;
                return t =>
                {
                    Vector2 v = new Vector2(start.x + (end.x - start.x) * t, start.y + (end.y - start.y) * t);
                    set(snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v);
                };
            });
        }

        internal static Tweener ColorTo(object target, Func<Color> get, Action<Color> set, Color endValue, float duration)
        {
            return Create(target, duration, tw =>
            {
                Color s = get();
                Color e = tw.IsRelative ? new Color(s.r + endValue.r, s.g + endValue.g, s.b + endValue.b, s.a + endValue.a) : endValue;
                return t => set(new Color(s.r + (e.r - s.r) * t, s.g + (e.g - s.g) * t, s.b + (e.b - s.b) * t, s.a + (e.a - s.a) * t));
            });
        }
    }

    /// <summary>
    /// The hidden component that advances live tweens by Time.deltaTime every frame. It is made on
    /// demand (kept across scene loads) and made again if it was destroyed; the tweens of a destroyed
    /// one go with it.
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;
        private readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                _instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            _instance._tweens.Add(t);
        }

        /// <summary>The tweens that run on their own (not inside a sequence) and are not killed.</summary>
        internal static List<Tween> Live()
        {
            List<Tween> live = new List<Tween>();
            if (_instance != null)
            {
                foreach (Tween t in _instance._tweens)
                {
                    if (!t.IsKilled && !t.IsNested)
                    {
                        live.Add(t);
                    }
                }
            }
            return live;
        }

        private void Update()
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.IsKilled || t.IsNested)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    t.IsKilled = true;
                    continue;
                }
                if (!t.IsPlaying)
                {
                    continue;
                }
                t.Advance(t.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
                if (t.IsFinished)
                {
                    t.IsKilled = true;
                }
            }
            _tweens.RemoveAll(t => t.IsKilled || t.IsNested);
        }
    }
}
