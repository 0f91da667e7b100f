// Stand-in for the DOTween tween library: the shortcut tweens on transforms and UI components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Tweens a float from its value when the tween first plays to endValue.
        internal static Tweener To(object target, float endValue, float duration, Func<float> get, Action<float> set)
        {
            return DOTween.Play(new Tweener(target, duration, () =>
            {
                float from = get();
                return p => set(from + (endValue - from) * p);
            }));
        }

        internal static Tweener To(object target, Vector3 endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            return DOTween.Play(new Tweener(target, duration, () =>
            {
                Vector3 from = get();
                return p => set(from + (endValue - from) * p);
            }));
        }

        // Kills the running tweens whose target is this component; returns how many.
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag; this stub has none.
            return DOTween.Kill(target);
        }

        /// <summary>
        /// DOTween's DOMove, DOLocalMove and DOLocalMoveX also take an optional snapping flag that
        /// rounds to whole numbers; these stubs have none and never round.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, endValue, duration, () => target.position, v => target.position = v);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                v.x = x;
                target.localPosition = v;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, new Vector3(endValue, endValue, endValue), duration, () => target.localScale, v => target.localScale = v);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, endValue, duration, () => target.alpha, a => target.alpha = a);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, endValue, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            });
        }
    }
}
