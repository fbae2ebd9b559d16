// A plain stand-in for DOTween (DG.Tweening), not the real one: each tween moves its property from
// its value at the start to the target over the duration, frame by frame, in Engine.Step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast }

    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public static class ShortcutExtensions
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        /// <summary>
        /// Every tween here runs linearly, unlike DOTween, whose default ease is OutQuad.
        /// </summary>
        static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            if (duration <= 0) apply(1);
            else tweens.Add(t);
            return t;
        }

        internal static void Step()
        {
            foreach (var t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                if (t.target.gameObject.destroyed) tweens.Remove(t);
                else if (t.elapsed >= t.duration)
                {
                    t.apply(1);
                    tweens.Remove(t);
                }
                else t.apply(t.elapsed / t.duration);
            }
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.position;
            return Add(target, duration, k => target.position = Vector3.Lerp(from, endValue, k));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localPosition;
            return Add(target, duration, k => target.localPosition = Vector3.Lerp(from, endValue, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return Add(target, duration, k => target.localScale = Vector3.Lerp(from, endValue, k));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.x;
            return Add(target, duration, k => target.localScale = new Vector3(from + (endValue - from) * k, target.localScale.y, target.localScale.z));
        }

        // Fast: each angle turns the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            var from = target.localEulerAngles;
            var turn = new Vector3(Short(endValue.x - from.x), Short(endValue.y - from.y), Short(endValue.z - from.z));
            return Add(target, duration, k => target.localEulerAngles = from + turn * k);
        }

        // Swings the z angle to either side, vibrato times, dying away, and ends where it began.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato)
        {
            var from = target.localEulerAngles;
            // Only the z angle swings here, along a fixed fading sine, unlike DOTween's shake,
            // which picks random directions.
            return Add(target, duration, k => target.localEulerAngles = from + new Vector3(0, 0, strength * (1 - k) * (float)Math.Sin(k * vibrato * 2 * Math.PI)));
        }

        static float Short(float angle)
        {
            angle = ((angle % 360) + 540) % 360 - 180;
            return angle;
        }
    }
}
