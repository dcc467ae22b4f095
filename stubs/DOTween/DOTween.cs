// Stand-in for the DOTween tweening library (namespace DG.Tweening), written for this project.
// What it really does: each tween moves a value from its start to its end over its duration, one step
// per frame on UnityEngine.EngineHost.FrameUpdate (Time.deltaTime), with DOTween's ease curves for the
// eases the game uses (default OutQuad), delays, loops (Restart/Yoyo, -1 = endless), relative and
// From() tweens, ids, and the OnStart/OnUpdate/OnComplete callbacks. As in DOTween, a tween takes its
// start value when it starts (on its first frame, after any delay); From() and SetRelative are applied
// then: relative adds the end to the start, From swaps them. A tween whose target was destroyed stops
// without callbacks. Kill(complete: true) jumps to the end and runs OnComplete (endless loops are not
// completed, only killed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        InExpo,
        OutExpo,
        OutBack,
        /// <summary>DOTween's default ease.</summary>
        OutQuad,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool isFrom;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;

        bool started;
        float delayElapsed;
        float elapsed;

        /// <summary>Reads the start value and applies relative/From.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target to the value at the eased position (0 = start, 1 = end).</summary>
        internal abstract void Apply(float easedPosition);

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        internal void Update(float dt)
        {
            if (TargetDestroyed)
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            Start();
            elapsed += dt;
            if (loops >= 0 && (duration <= 0f || elapsed >= duration * loops))
            {
                Finish();
                return;
            }
            int loop = (int)(elapsed / duration);
            GoTo(loop, (elapsed - loop * duration) / duration);
            if (onUpdate != null) onUpdate();
        }

        /// <summary>Jumps to the end and completes, as Kill(true) does. Endless tweens are only stopped.</summary>
        internal void Complete()
        {
            if (!active) return;
            if (loops < 0 || TargetDestroyed)
            {
                active = false;
                return;
            }
            Start();
            Finish();
        }

        void Start()
        {
            if (started) return;
            started = true;
            Startup();
            if (onStart != null) onStart();
        }

        void Finish()
        {
            active = false;
            GoTo(Math.Max(loops, 1) - 1, 1f);
            if (onUpdate != null) onUpdate();
            if (onComplete != null) onComplete();
        }

        void GoTo(int loop, float position)
        {
            // Yoyo runs every second loop backwards.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) position = 1f - position;
            Apply(Evaluate(easeType, position));
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T startValue;
        T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            this.target = target;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative) endValue = add(startValue, endValue);
            if (isFrom)
            {
                T from = endValue;
                endValue = startValue;
                startValue = from;
            }
        }

        internal override void Apply(float easedPosition)
        {
            setter(lerp(startValue, endValue, easedPosition));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
            // Re-subscribing each time keeps exactly one subscription, even if the host cleared its events.
            EngineHost.FrameUpdate -= Update;
            EngineHost.FrameUpdate += Update;
            EngineHost.ResetState -= OnReset;
            EngineHost.ResetState += OnReset;
        }

        /// <summary>Kills every tween (on EngineHost.Reset).</summary>
        static void OnReset()
        {
            foreach (Tween tween in tweens) tween.active = false;
            tweens.Clear();
        }

        static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active) continue;
                // As DOTween's safe mode: an error in a tween is logged and that tween is killed.
                try
                {
                    tween.Update(deltaTime);
                }
                catch (Exception e)
                {
                    tween.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Lerp.Float, (a, b) => a + b, null);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, Lerp.Int, (a, b) => a + b, null);
        }

        /// <summary>Kills the tweens whose id or target is targetOrId; with complete, they jump to their end first.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active) continue;
                if (Equals(tween.id, targetOrId) || ReferenceEquals(tween.target, targetOrId))
                {
                    Stop(tween, complete);
                    count++;
                }
            }
            return count;
        }

        static void Stop(Tween tween, bool complete)
        {
            if (complete) tween.Complete();
            tween.active = false;
        }
    }

    internal static class Lerp
    {
        internal static float Float(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static int Int(int a, int b, float t)
        {
            return (int)Math.Round(a + (b - a) * (double)t);
        }

        internal static Vector2 V2(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Float(a.x, b.x, t), Float(a.y, b.y, t));
        }

        internal static Vector3 V3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>loops: number of runs, -1 for endless.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>The tween runs from its end value back to the value the target has when it starts.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.isFrom = true;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(() => target.localPosition, v => target.localPosition = v,
                endValue, duration, Lerp.V3, (a, b) => a + b, target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<float>(() => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, duration, Lerp.Float, (a, b) => a + b, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<float>(() => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, duration, Lerp.Float, (a, b) => a + b, target);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(() => target.position, v => target.position = v,
                endValue, duration, Lerp.V3, (a, b) => a + b, target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.position.y, v =>
            {
                Vector3 p = target.position;
                p.y = v;
                target.position = p;
            }, endValue, duration, Lerp.Float, (a, b) => a + b, target);
        }

        /// <summary>Tweens the local Euler angles (the game uses it relative, for full turns).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new TweenerCore<Vector3>(() => target.localEulerAngles, v => target.localEulerAngles = v,
                endValue, duration, Lerp.V3, (a, b) => a + b, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v,
                endValue, duration, Lerp.V3, (a, b) => a + b, target);
        }
    }
}
