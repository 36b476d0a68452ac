// Stand-in for DOTween (DG.Tweening), a tween library that runs only inside Unity: the calls this game
// makes, driven by the stand-in engine's player loop. Paths are followed point to point in straight lines.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutCubic }

    public enum RotateMode { Fast }

    public enum PathType { CatmullRom }

    public enum PathMode { Sidescroller2D }

    public class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Transform target;
        internal Action begin;
        internal Action<float> apply;
        internal bool started, killed;

        /// <summary>
        /// Unlike DOTween's Kill, this takes no complete argument, and the tween is removed from
        /// the active list only on the next update.
        /// </summary>
        public void Kill()
        {
            killed = true;
        }

        // Moves on by dt; true once it has ended. A tween whose target is destroyed is killed.
        internal virtual bool Step(float dt)
        {
            if (target != null && target.gameObject.destroyed) killed = true;
            if (killed) return true;
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            elapsed += dt;
            float p = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            apply?.Invoke(ease == Ease.Linear ? p : 1 - (float)Math.Pow(1 - p, ease == Ease.OutQuad ? 2 : 3));
            if (p < 1) return false;
            Complete();
            return true;
        }

        protected void Complete()
        {
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    // Plays its tweens one after another.
    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int index;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            tweens.Add(t);
            return this;
        }

        internal override bool Step(float dt)
        {
            if (killed) return true;
            while (index < tweens.Count)
            {
                Tween t = tweens[index];
                if (!t.Step(dt)) return false;
                if (t.killed)
                {
                    killed = true;
                    return true;
                }
                index++;
                dt = 0;
            }
            Complete();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.Step(dt)) active.Remove(t);
            }
        }

        internal static void Clear()
        {
            active.Clear();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Tweens play from their creation on; Play only hands the tween on.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localScale, p => target.localScale = from + (endValue - from) * p);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition, p => target.localPosition = from + (endValue - from) * p);
        }

        // RotateMode.Fast: the shortest way round.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            float from = 0, by = 0;
            // Only endValue.z is used, and the rotation is always about z. DOTween rotates on all
            // three axes.
            return Make(target, duration, () =>
            {
                from = target.localRotation.eulerAngles.z;
                by = ((endValue.z - from) % 360 + 540) % 360 - 180;
            }, p => target.localRotation = Quaternion.Euler(0, 0, from + by * p));
        }

        /// <summary>
        /// pathType, pathMode and resolution are ignored here, whereas DOTween uses them to shape
        /// and sample the path.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            List<Vector3> points = new List<Vector3>();
            return Make(target, duration, () =>
            {
                points.Add(target.localPosition);
                points.AddRange(path);
            }, p =>
            {
                float s = p * (points.Count - 1);
                int i = Math.Min((int)s, points.Count - 2);
                target.localPosition = points[i] + (points[i + 1] - points[i]) * (s - i);
            });
        }

        private static Tweener Make(Transform target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
        }
    }
}
