// Stand-in for DOTween (DG.Tweening): transform tweens that run over the engine stand-in's frames.
// Every ease runs linear.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InBounce, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Func<float> length;
        internal TweenCallback onComplete;
        internal int loops = 1, done;
        internal LoopType loopType;
        internal bool independent;

        internal Tween(Transform target, float duration, Action<float> apply, Func<float> length = null)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            this.length = length;
            Engine.updaters.Add(Update);
        }

        void Update(float scaled, float unscaled)
        {
            if (!target) { Engine.updaters.Remove(Update); return; }
            elapsed += independent ? unscaled : scaled;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(loopType == LoopType.Yoyo && done % 2 == 1 ? 1 - t : t);
            if (t < 1) return;
            done++;
            if (loops < 0 || done < loops) { elapsed = 0; return; }
            Engine.updaters.Remove(Update);
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, Action<float> apply, Func<float> length = null) : base(target, duration, apply, length) { }
    }

    public class Sequence : Tween
    {
        internal Sequence(Transform target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            if (t.length != null) t.duration = t.length() / t.duration;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        /// <summary>
        /// snapping is ignored here, unlike DOTween, which rounds the tweened values to whole
        /// numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var from = target.position;
            return new Tweener(target, duration, t => target.position = Lerp(from, endValue, t), () => Vector3.Distance(from, endValue));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // Takes y and z as they are now and moves all three axes toward them, unlike DOTween,
            // which tweens x alone.
            var p = target.position;
            return target.DOMove(new Vector3(endValue, p.y, p.z), duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var p = target.position;
            return target.DOMove(new Vector3(p.x, endValue, p.z), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return new Tweener(target, duration, t => target.localScale = Lerp(from, endValue, t), () => Vector3.Distance(from, endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// mode is ignored and the Euler angles are lerped one by one, so 0 to 350 degrees turns
        /// the long way, unlike DOTween's Fast mode, which takes the shortest path.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var from = target.rotation.euler;
            return new Tweener(target, duration, t => target.rotation = Quaternion.Euler(Lerp(from, endValue, t)), () => Vector3.Distance(from, endValue));
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var from = target.position;
            return new Sequence(target, duration, t =>
            {
                float arc = (float)Math.Abs(Math.Sin(t * numJumps * Math.PI)) * jumpPower;
                target.position = Lerp(from, endValue, t) + new Vector3(0, arc, 0);
            });
        }

        /// <summary>
        /// vibrato, randomness and fadeOut are ignored here: each frame picks a fresh random offset
        /// in x and y, and it always fades to zero.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            var from = target.position;
            return new Tweener(target, duration, t =>
            {
                float s = t >= 1 ? 0 : strength * (1 - t);
                target.position = from + new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), 0);
            });
        }
    }
}
