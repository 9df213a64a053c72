// Stand-in for DOTween (DG.Tweening): linear tweens of transforms and image alpha, stepped by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal UnityEngine.Object target;
        internal string property;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action onComplete;

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly List<Tween> live = new List<Tween>();

        static ShortcutExtensions()
        {
            Host.FrameUpdate += Step;
            Host.Resetting += () => live.Clear();
        }

        static void Step()
        {
            foreach (Tween t in live.ToArray())
            {
                if (!live.Contains(t)) continue;
                if (t.target == null) { live.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Min(1, t.elapsed / t.duration);
                t.apply(k);
                if (k < 1) continue;
                live.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        static Tween To<T>(UnityEngine.Object target, string property, float duration, T start, T end, Func<T, T, float, T> lerp, Action<T> set)
        {
            // Starting a tween drops any live tween on the same target and property, so the newer
            // one wins; DOTween itself keeps both running unless DOKill is called.
            live.RemoveAll(t => ReferenceEquals(t.target, target) && t.property == property);
            var tween = new Tween { target = target, property = property, duration = duration, apply = k => set(k >= 1 ? end : lerp(start, end, k)) };
            live.Add(tween);
            return tween;
        }

        public static Tween DOMove(this Transform t, Vector3 end, float duration)
            => To(t, "position", duration, t.position, end, Vector3.Lerp, v => t.position = v);

        public static Tween DOLocalMoveY(this Transform t, float end, float duration)
            => To(t, "localPosition.y", duration, t.localPosition.y, end, Mathf.Lerp, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; });

        public static Tween DORotate(this Transform t, Vector3 endEuler, float duration)
            => DORotateQuaternion(t, Quaternion.Euler(endEuler), duration);

        public static Tween DOLocalRotate(this Transform t, Vector3 endEuler, float duration)
            => To(t, "localRotation", duration, t.localRotation, Quaternion.Euler(endEuler), Quaternion.Slerp, q => t.localRotation = q);

        public static Tween DORotateQuaternion(this Transform t, Quaternion end, float duration)
            => To(t, "rotation", duration, t.rotation, end, Quaternion.Slerp, q => t.rotation = q);

        public static Tween DOFade(this Image image, float endAlpha, float duration)
            => To(image, "color.a", duration, image.color.a, endAlpha, Mathf.Lerp, a => { Color c = image.color; c.a = a; image.color = c; });
    }
}
