// Small replacement for DOTween (DG.Tweening): the tweens the scripts call (DOColor, DOScaleX,
// DOKill, OnComplete), run on the game clock by a driver object in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return TweenDriver.Add(target, duration, t => target.color = Color.Lerp(from, endValue, t));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.x;
            return TweenDriver.Add(target, duration, t => target.localScale = new Vector3(from + (endValue - from) * t, target.localScale.y, target.localScale.z));
        }

        /// <summary>Stops the target's tweens where they are, without their callbacks.</summary>
        public static int DOKill(this Component target)
        {
            // Takes no complete argument, unlike DOTween's DOKill(bool complete = false); the
            // effect matches that default.
            return TweenDriver.tweens.RemoveAll(tw => tw.target == (object)target);
        }
    }

    // Advances the running tweens each frame, as DOTween's own scene object does.
    class TweenDriver : MonoBehaviour
    {
        internal static List<Tweener> tweens = new List<Tweener>();
        static TweenDriver driver;

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]", typeof(TweenDriver)).GetComponent<TweenDriver>();
            }
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                tween.elapsed += Time.deltaTime;
                // Progress here is linear, while DOTween's default ease is OutQuad, so in-between
                // values differ even though the end value matches.
                tween.apply(Math.Min(1, tween.elapsed / tween.duration));
                if (tween.elapsed >= tween.duration - 1e-4f)
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null) tween.onComplete();
                }
            }
        }
    }
}
