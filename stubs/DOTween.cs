// A small replacement for DOTween, not DOTween itself: linear tweens that advance with the
// engine's frames and call OnComplete once at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal GameObject target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal Action onComplete;

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(Action<float> setter, float startValue, float endValue, float duration)
        {
            // Values move at an even rate here, whereas DOTween eases with OutQuad unless told
            // otherwise.
            return Add(null, duration, k => setter(startValue + (endValue - startValue) * k));
        }

        internal static Tween Add(GameObject target, float duration, Action<float> apply)
        {
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances every tween; one whose target was destroyed stops without its callback.
        /// </summary>
        public static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target != null && tween.target.destroyed)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                // A small allowance keeps the frames' rounding from adding a frame to the tween.
                float k = tween.elapsed >= tween.duration - 0.0001f ? 1 : tween.elapsed / tween.duration;
                tween.apply(k);
                if (k >= 1)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            Vector3 start = transform.localScale;
            return DOTween.Add(transform.gameObject, duration, k => transform.localScale = start + (endValue - start) * k);
        }

        public static Tween DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            float start = transform.localPosition.y;
            return DOTween.Add(transform.gameObject, duration, k =>
            {
                Vector3 position = transform.localPosition;
                transform.localPosition = new Vector3(position.x, start + (endValue - start) * k, position.z);
            });
        }

        public static Tween DOFade(this Graphic graphic, float endValue, float duration)
        {
            float start = graphic.color.a;
            return DOTween.Add(graphic.gameObject, duration, k =>
            {
                Color color = graphic.color;
                graphic.color = new Color(color.r, color.g, color.b, start + (endValue - start) * k);
            });
        }
    }
}
