// Replacement for DOTween (DG.Tweening): a small tween engine of our own that really moves values over time
// with the standard ease curves; Host.Run advances it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
    public enum Ease { Linear, OutQuad, OutSine, InOutSine, InBack, OutBack, OutBounce }

    public delegate void TweenCallback();

    public abstract class Tween {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal object target;
        internal bool started, paused;
        internal TweenCallback onComplete;
        public bool isComplete { get; private set; }

        public Tween SetEase(Ease value) {
            ease = value;
            return this;
        }

        /// <summary>-1 loops for ever; each loop restarts from the start value.</summary>
        public Tween SetLoops(int value) {
            loops = value;
            return this;
        }

        public Tween OnComplete(TweenCallback action) {
            onComplete = action;
            return this;
        }

        internal virtual void Begin() { }
        internal abstract void Apply(float progress);

        internal void Goto(float time) {
            if (!started) {
                started = true;
                Begin();
            }
            if (time < duration) Apply(time / duration);
            else Complete();
        }

        /// <summary>Advances a playing tween; true once it is complete.</summary>
        internal bool Step(float deltaTime) {
            if (isComplete || paused) return isComplete;
            elapsed += deltaTime;
            while (loops != 1 && duration > 0 && elapsed >= duration) {
                elapsed -= duration;
                if (loops > 1) loops--;
            }
            Goto(elapsed);
            return isComplete;
        }

        public void Complete() {
            if (isComplete) return;
            if (!started) {
                started = true;
                Begin();
            }
            Apply(1);
            isComplete = true;
            onComplete?.Invoke();
        }

        internal static float Evaluate(Ease ease, float t) {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1) / 2;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * MathF.Pow(t - 1, 3) + c1 * MathF.Pow(t - 1, 2);
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (t < 1 / d1) return n1 * t * t;
                    if (t < 2 / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
                    if (t < 2.5 / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
                    return n1 * (t -= 2.625f / d1) * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>Tweens one value from where it is when the tween starts to its end value.</summary>
    public class Tweener : Tween {
        private readonly Func<bool, Action<float>> _begin;
        private Action<float> _apply;

        /// <summary>begin(isFrom) reads the start value and returns the setter for a progress.</summary>
        internal Tweener(object target, float duration, Func<bool, Action<float>> begin) {
            this.target = target;
            this.duration = duration;
            _begin = begin;
            DOTween.Active.Add(this);
        }

        internal static Tweener Of<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) =>
            new(target, duration, isFrom => {
                T start = get(), to = end;
                if (isFrom) {
                    (start, to) = (end, start);
                    set(start);
                }
                return t => set(lerp(start, to, t));
            });

        /// <summary>The value jumps to the end value now and tweens back to where it was.</summary>
        public Tweener From() {
            started = true;
            _apply = _begin(true);
            return this;
        }

        internal override void Begin() => _apply ??= _begin(false);
        internal override void Apply(float progress) => _apply(Evaluate(ease, progress));
    }

    public class Sequence : Tween {
        private readonly List<(float at, Tween tween)> _items = new();
        private float _lastInsert;

        internal Sequence() {
            DOTween.Active.Add(this);
        }

        public Sequence Append(Tween tween) => Insert(duration, tween);
        public Sequence Join(Tween tween) => Insert(_lastInsert, tween);

        public Sequence AppendInterval(float interval) {
            _lastInsert = duration;
            duration += interval;
            return this;
        }

        private Sequence Insert(float at, Tween tween) {
            DOTween.Active.Remove(tween);
            _items.Add((at, tween));
            _lastInsert = at;
            duration = Math.Max(duration, at + tween.duration);
            return this;
        }

        internal override void Apply(float progress) {
            foreach ((float at, Tween tween) in _items) {
                if (progress * duration >= at) tween.Goto(progress * duration - at);
            }
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> Active = new();

        public static Sequence Sequence() => new();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Tweener.Of(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        internal static void Update(float deltaTime) {
            foreach (Tween tween in Active.ToArray()) {
                if (tween.Step(deltaTime)) Active.Remove(tween);
            }
        }

        internal static void Clear() => Active.Clear();
    }

    public static class DOVirtual {
        /// <summary>
        /// Advances by the same step as every tween here, whereas DOTween's DelayedCall ignores
        /// Time.timeScale by default.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback) => DOTween.Sequence().AppendInterval(delay).OnComplete(callback);
    }

    public static class ShortcutExtensions {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration) =>
            Tweener.Of(transform, () => transform.position, v => transform.position = v, endValue, duration, Lerp);

        public static Tweener DOMove(this Rigidbody rigidbody, Vector3 endValue, float duration) =>
            Tweener.Of(rigidbody, () => rigidbody.transform.position, rigidbody.MovePosition, endValue, duration, Lerp);

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration) =>
            Tweener.Of(transform, () => transform.localScale, v => transform.localScale = v, endValue, duration, Lerp);

        public static Tweener DOScale(this Transform transform, float endValue, float duration) =>
            transform.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOSizeDelta(this RectTransform transform, Vector2 endValue, float duration) =>
            Tweener.Of(transform, () => transform.sizeDelta, v => transform.sizeDelta = v, endValue, duration, (a, b, t) => a + (b - a) * t);

        /// <summary>Arcs numJumps times, jumpPower high, while moving to the end position.</summary>
        public static Tweener DOJump(this Transform transform, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            Tweener.Of(transform, () => transform.position, v => transform.position = v, endValue, duration,
                (a, b, t) => Lerp(a, b, t) + Vector3.up * (jumpPower * MathF.Abs(MathF.Sin(t * numJumps * MathF.PI)))).SetEase(Ease.Linear) as Tweener;

        /// <summary>Shakes the scale by punch, fading out, and ends where it started.</summary>
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Tweener.Of(transform, () => transform.localScale, v => transform.localScale = v, transform.localScale, duration,
                (a, _, t) => a + punch * (MathF.Sin(t * vibrato * MathF.PI) * (1 - t))).SetEase(Ease.Linear) as Tweener;

        /// <summary>Sends every playing tween of this transform to its end.</summary>
        public static int DOComplete(this Transform transform) {
            Tween[] tweens = DOTween.Active.Where(t => ReferenceEquals(t.target, transform)).ToArray();
            foreach (Tween tween in tweens) {
                DOTween.Active.Remove(tween);
                tween.Complete();
            }
            return tweens.Length;
        }
    }

    /// <summary>A component holding one tween of its own transform, made when first played.</summary>
    public class DOTweenAnimation : MonoBehaviour {
        public enum AnimationType { Move, Scale }

        public AnimationType animationType = AnimationType.Scale;
        public Vector3 endValue = Vector3.one;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        private Tween _tween;
        private Vector3 _start;

        /// <summary>Plays or resumes the tween; a completed one plays again from where it first started.</summary>
        public void DOPlay() {
            bool move = animationType == AnimationType.Move;
            if (_tween == null) _start = move ? transform.position : transform.localScale;
            if (_tween == null || _tween.isComplete) {
                if (move) transform.position = _start;
                else transform.localScale = _start;
                // The tween is built only by the first DOPlay, so nothing plays by itself;
                // DOTween's component builds its tween at start and, with autoPlay on by default,
                // plays it then.
                _tween = (move ? transform.DOMove(endValue, duration) : transform.DOScale(endValue, duration)).SetEase(easeType).SetLoops(loops);
            }
            _tween.paused = false;
        }

        public void DOPause() {
            if (_tween != null) _tween.paused = true;
        }
    }
}
