// Small stand-in replacement for the DOTween library (the real one is a Unity plug-in not served
// here): the DO... shortcuts on engine objects (transforms, UI, camera, material, audio) and the
// kill/play/pause of the tweens that belong to an object.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Tweens that animate a property of an engine object (the object is the tween's target).</summary>
    public static class ShortcutExtensions
    {
        private static readonly System.Random _random = new System.Random();

        // Transform: position, rotation, scale

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector3To(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector3To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        /// <summary>Fast turns the shortest way to the end rotation; FastBeyond360 goes through the euler angles as given.</summary>
        private static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Action<Quaternion> set = q =>
            {
                if (local)
                {
                    target.localRotation = q;
                }
                else
                {
                    target.rotation = q;
                }
            };
            return TweenFactory.Create(target, duration, tw =>
            {
                Quaternion start = local ? target.localRotation : target.rotation;
                Vector3 startEuler = start.eulerAngles;
                Vector3 endEuler = tw.IsRelative ? startEuler + endValue : endValue;
                if (mode == RotateMode.FastBeyond360)
                {
                    return t => set(Quaternion.Euler(Vector3.LerpUnclamped(startEuler, endEuler, t)));
                }
                Quaternion end = Quaternion.Euler(endEuler);
                return t => set(Quaternion.SlerpUnclamped(start, end, t));
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector3To(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        /// <summary>Moves to endValue (local) while hopping numJumps times, each jumpPower high.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // This stub builds the jump as a single Tweener and returns it as one, unlike DOTween,
            // whose DOLocalJump returns a Sequence. It also takes no snapping argument. The hop
            // height follows 4·h·(1−h) on the fractional part of t·jumps. For example, with 2
            // jumps at t = 0.25 that part is 0.5, giving the full jumpPower. At t = 1 the hop is
            // forced to 0, so the tween lands exactly on endValue.
            return TweenFactory.Create(target, duration, tw =>
            {
                Vector3 start = target.localPosition;
                int jumps = Math.Max(1, numJumps);
                return t =>
                {
                    Vector3 p = Vector3.LerpUnclamped(start, endValue, t);
                    float hop = t >= 1f ? 0f : Mathf.Clamp01(t) * jumps;
                    hop -= (float)Math.Floor(hop);
                    target.localPosition = new Vector3(p.x, p.y + jumpPower * 4f * hop * (1f - hop), p.z);
                };
            });
        }

        /// <summary>
        /// Shakes the local position about where it starts, vibrato times a second, fading out and
        /// ending where it started; each shake turns about (180 +- randomness) degrees from the last.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            // There is no fadeOut flag here, so the shake always fades toward the origin. In
            // DOTween, fading is an option that defaults to on. The offset count comes from
            // vibrato × duration, with a minimum of 2. Offsets 0 and count stay zero, so the shake
            // starts and ends at the origin. For example, vibrato 10 over 0.5 s gives 5 segments.
            return TweenFactory.Create(target, duration, tw =>
            {
                Vector3 origin = target.localPosition;
                int count = Math.Max(2, (int)Math.Round(vibrato * duration));
                Vector3[] offsets = new Vector3[count + 1];
                double angle = _random.NextDouble() * 360.0;
                for (int i = 1; i < count; i++)
                {
                    float fade = 1f - i / (float)count;
                    angle += 180.0 + (_random.NextDouble() * 2.0 - 1.0) * randomness;
                    double rad = angle * Math.PI / 180.0;
                    float zSign = _random.Next(2) == 0 ? -1f : 1f;
                    offsets[i] = new Vector3((float)Math.Cos(rad) * strength.x, (float)Math.Sin(rad) * strength.y, zSign * strength.z) * fade;
                }
                return t =>
                {
                    float pos = Mathf.Clamp01(t) * count;
                    int i = Math.Min((int)pos, count - 1);
                    Vector3 v = origin + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], pos - i);
                    target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
                };
            });
        }

        /// <summary>
        /// Moves (world space) along a Catmull-Rom curve from the current position through the points
        /// at even speed; SetLookAt turns the transform along the way.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode = PathMode.Full3D)
        {
            Vector3[] points = (Vector3[])path.Clone();
            // pathType and pathMode are never read: the stub always builds a Catmull-Rom curve in
            // 3D. DOTween, by contrast, also draws linear paths when PathType.Linear is passed.
            // The curve starts from the position the target has when the tween starts, after any
            // delay.
            return TweenFactory.Create(target, duration, tw =>
            {
                CatmullRomPath curve = new CatmullRomPath(target.position, points);
                return t =>
                {
                    Vector3 p = curve.PointAt(t);
                    target.position = p;
                    if (tw.LookAhead >= 0f)
                    {
                        Vector3 ahead = curve.PointAt(Math.Min(Mathf.Clamp01(t) + tw.LookAhead, 1f));
                        if (Vector3.Distance(ahead, p) > 1e-5f)
                        {
                            target.LookAt(ahead);
                        }
                    }
                };
            });
        }

        // UI

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector2To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.anchoredPosition.y, y =>
            {
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, y);
            }, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        // Camera, audio, material

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        }

        /// <summary>Fades the volume.</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.volume, v => target.volume = v, endValue, duration);
        }

        /// <summary>Tweens the named float property of the material.</summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return TweenFactory.FloatTo(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }

        /// <summary>Tweens the main colour.</summary>
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return TweenFactory.ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>Tweens the named colour property.</summary>
        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return TweenFactory.ColorTo(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);
        }

        /// <summary>Tweens the main texture's offset.</summary>
        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
        {
            return TweenFactory.Vector2To(target, () => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration, false);
        }

        // The tweens of an object (by target, or by an id that is the object)

        /// <summary>Kills the object's tweens; with complete they first jump to their end and call back.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.Pause(target, true);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target, false);
        }
    }

    /// <summary>A Catmull-Rom curve through its points, read by the fraction of its length.</summary>
    internal sealed class CatmullRomPath
    {
        private const int StepsPerSegment = 10;
        private readonly Vector3[] _points;
        private readonly float[] _lengths;

        internal CatmullRomPath(Vector3 start, Vector3[] waypoints)
        {
            _points = new Vector3[waypoints.Length + 1];
            _points[0] = start;
            Array.Copy(waypoints, 0, _points, 1, waypoints.Length);
            int samples = (_points.Length - 1) * StepsPerSegment;
            _lengths = new float[samples + 1];
            Vector3 previous = start;
            for (int i = 1; i <= samples; i++)
            {
                Vector3 p = Evaluate(i / (float)StepsPerSegment);
                _lengths[i] = _lengths[i - 1] + Vector3.Distance(previous, p);
                previous = p;
            }
        }

        /// <summary>The point the given fraction (0..1) of the length along.</summary>
        internal Vector3 PointAt(float fraction)
        {
            int samples = _lengths.Length - 1;
            float total = _lengths[samples];
            if (samples == 0 || total <= 0f)
            {
                return _points[_points.Length - 1];
            }
            float distance = Mathf.Clamp01(fraction) * total;
            int i = 0;
            while (i < samples - 1 && _lengths[i + 1] < distance)
            {
                i++;
            }
            float span = _lengths[i + 1] - _lengths[i];
            float within = span > 0f ? (distance - _lengths[i]) / span : 0f;
            return Evaluate((i + within) / StepsPerSegment);
        }

        /// <summary>The curve at parameter s: segment (int)s, at s's fraction within it.</summary>
        private Vector3 Evaluate(float s)
        {
            int last = _points.Length - 1;
            int seg = Math.Min((int)s, last - 1);
            float u = s - seg;
            Vector3 p0 = _points[Math.Max(seg - 1, 0)];
            Vector3 p1 = _points[seg];
            Vector3 p2 = _points[seg + 1];
            Vector3 p3 = _points[Math.Min(seg + 2, last)];
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }
}
