// Stand-in for the DOTween tweening plug-in (DG.Tweening): transform tweens with ease, delay, loops,
// id and completion callback, advanced on Time.deltaTime by a MonoBehaviour that the first tween creates.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, InOutBounce }

    public enum LoopType { Restart, Yoyo }

    // Fast turns the shortest way; FastBeyond360 turns the whole amount, so 1695 is 4.7 turns.
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal Transform target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 endValue, startValue, change;
        internal bool isShortestRotation, started, killed;
        internal float duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease;
        internal object id;
        internal Action onComplete;

        internal void Update(float deltaTime)
        {
            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0)
                    return;
                deltaTime = -delay;
            }
            if (!started)
            {
                started = true;
                startValue = getter();
                change = endValue - startValue;
                if (isShortestRotation)
                    change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    killed = true;
                    setter(ValueAt(1, completedLoops - 1));
                    onComplete?.Invoke();
                    return;
                }
                elapsed -= duration;
            }
            setter(ValueAt(elapsed / duration, completedLoops));
        }

        Vector3 ValueAt(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            return startValue + change * Evaluate(t);
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (1 - (float)Math.Cos(t * Math.PI)) / 2;
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f)
                return 7.5625f * t * t;
            if (t < 2 / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }

        static float Shortest(float angle) => ((angle % 360) + 540) % 360 - 180;
    }

    public static class DOTween
    {
        static DOTweenComponent runner;

        /// <summary>
        /// Returns nothing here, while DOTween's Kill returns how many tweens it killed.
        /// </summary>
        public static void Kill(object id) => Kill(t => Equals(t.id, id));

        internal static void Kill(Func<Tween, bool> match)
        {
            if (runner != null)
                foreach (Tween tween in runner.tweens.Where(match))
                    tween.killed = true;
        }

        internal static Tween Play(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            // A new tween keeps the Linear ease until SetEase is called, unlike DOTween, whose
            // default ease is OutQuad.
            var tween = new Tween { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            runner.tweens.Add(tween);
            return tween;
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        // A tween whose target is destroyed is killed, as DOTween's safe mode does.
        void Update()
        {
            foreach (Tween tween in tweens.ToList())
                if (tween.target == null)
                    tween.killed = true;
                else if (!tween.killed)
                    tween.Update(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOKill(this Transform target) => DOTween.Kill(t => t.target == target);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Play(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        /// <summary>
        /// The snapping argument is ignored in this stub; DOTween rounds the tweened values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Play(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tween tween = DOTween.Play(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            tween.isShortestRotation = mode == RotateMode.Fast;
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tween SetEase(this Tween tween, Ease ease)
        {
            tween.ease = ease;
            return tween;
        }

        public static Tween SetDelay(this Tween tween, float delay)
        {
            tween.delay = delay;
            return tween;
        }

        // -1 loops forever.
        public static Tween SetLoops(this Tween tween, int loops, LoopType loopType = LoopType.Restart)
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static Tween SetId(this Tween tween, object id)
        {
            tween.id = id;
            return tween;
        }

        public static Tween OnComplete(this Tween tween, Action action)
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
