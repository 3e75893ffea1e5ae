// Stand-in for DOTween (DG.Tweening): the shortcut tweens the game calls on Transform and Material,
// linear in scaled game time and stepped once a frame by the stand-in engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tweener
    {
        internal Object target;
        internal float duration, elapsed;
        internal bool begun;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback complete, update;

        public Tweener OnComplete(TweenCallback action)
        {
            complete = action;
            return this;
        }

        public Tweener OnUpdate(TweenCallback action)
        {
            update = action;
            return this;
        }

        /// <summary>
        /// The ease is ignored here, so every tween in this stub is linear, unlike DOTween, which
        /// applies the given ease and defaults to OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        // Start values are taken on the first step; a zero duration completes on that step; a
        // tween whose target is destroyed is dropped.
        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in tweens.ToList())
            {
                if (!tweens.Contains(t))
                    continue;
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (!t.begun)
                {
                    t.begun = true;
                    t.begin();
                }
                t.elapsed += deltaTime;
                // Progress k is elapsed over duration, clamped to 1: a 0.5 s tween stepped by 0.1
                // s has k = 0.2 after its first step.
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(k);
                if (t.update != null)
                    t.update();
                if (k >= 1)
                {
                    tweens.Remove(t);
                    if (t.complete != null)
                        t.complete();
                }
            }
        }

        internal static Tweener Add(Object target, float duration, Action begin, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static Tweener To(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool x = true, bool y = true, bool z = true)
        {
            Vector3 from = Vector3.zero;
            return Add(target, duration, () => from = get(), k =>
            {
                Vector3 now = get();
                Vector3 v = from + (end - from) * k;
                set(new Vector3(x ? v.x : now.x, y ? v.y : now.y, z ? v.z : now.z));
            });
        }

        /// <summary>Drops the target's tweens without completing them.</summary>
        internal static int Kill(Object target)
        {
            return tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, Vector3 end, float duration, bool x, bool y, bool z)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, end, duration, x, y, z);
        }

        static Tweener LocalMove(Transform t, Vector3 end, float duration, bool x, bool y, bool z)
        {
            return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, end, duration, x, y, z);
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return Move(t, end, duration, true, true, true);
        }

        public static Tweener DOMoveX(this Transform t, float end, float duration)
        {
            return Move(t, new Vector3(end, 0, 0), duration, true, false, false);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return Move(t, new Vector3(0, end, 0), duration, false, true, false);
        }

        public static Tweener DOMoveZ(this Transform t, float end, float duration)
        {
            return Move(t, new Vector3(0, 0, end), duration, false, false, true);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            return LocalMove(t, end, duration, true, true, true);
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            return LocalMove(t, new Vector3(end, 0, 0), duration, true, false, false);
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            return LocalMove(t, new Vector3(0, end, 0), duration, false, true, false);
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tweener DOScaleX(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, new Vector3(end, 0, 0), duration, true, false, false);
        }

        // Euler angles are turned linearly from the current to the given ones; Fast takes each
        // angle's short way (never beyond 360), FastBeyond360 the whole way.
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, turn = Vector3.zero;
            return DOTween.Add(t, duration, () =>
            {
                from = t.eulerAngles;
                turn = end - from;
                if (mode == RotateMode.Fast)
                    turn = new Vector3(Short(turn.x), Short(turn.y), Short(turn.z));
            }, k => t.eulerAngles = from + turn * k);
        }

        static float Short(float angle)
        {
            // Wraps a turn into -180 to 180 degrees: a turn of 270 becomes -90.
            return angle - 360 * (float)Math.Round(angle / 360);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DORotate(t, end, duration, mode);
        }

        public static Tweener DOColor(this Material m, Color end, float duration)
        {
            Color from = m.color;
            return DOTween.Add(m, duration, () => from = m.color,
                k => m.color = new Color(from.r + (end.r - from.r) * k, from.g + (end.g - from.g) * k, from.b + (end.b - from.b) * k, from.a + (end.a - from.a) * k));
        }

        /// <summary>
        /// The complete argument is ignored, so tweens are always dropped without finishing, unlike
        /// DOTween, which completes them first when complete is true.
        /// </summary>
        public static int DOKill(this Transform t, bool complete = false)
        {
            return DOTween.Kill(t);
        }
    }
}
